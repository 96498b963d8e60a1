/*
 * Resolution lookup entry with type and id as strings, plus description and change date.
 */
using System;

namespace TechPortal.Common.Models
{
    public class Resolution
    {
        public int Id { get; set; }
        public string ResType { get; set; }
        public string ResId { get; set; }
        public string Description { get; set; }
        public DateTime ChangeDate { get; set; }
    }
}
