/*
 * System type lookup entry keyed by a string id, with description, active flag and change date.
 */
using System;

namespace TechPortal.Common.Models
{
    public class SystemType
    {
        public string SysTypeId { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public DateTime ChangeDate { get; set; }
    }
}
