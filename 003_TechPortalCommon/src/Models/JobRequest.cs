/*
 * Lookup entry for a kind of job request: id, code, description, active flag, and last change user
 * and date.
 */
using System;

namespace TechPortal.Common.Models
{
    public class JobRequest
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public int ChangeUser { get; set; }
        public DateTime ChangeDate { get; set; }
    }
}
