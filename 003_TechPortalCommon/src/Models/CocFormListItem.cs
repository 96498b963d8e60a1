/*
 * One item of a COC form list, with group and language ids, sort sequence, active and required
 * flags, and change date.
 */
using System;

namespace TechPortal.Common.Models
{
    public class CocFormListItem
    {
        public int Id { get; set; }

        public int GroupId { get; set; }
        public int LangId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A double, so a value can fall between two whole numbers, such as 1.5 between 1 and 2.
        /// </summary>
        public double SeqNo { get; set; }
        public bool IsActive { get; set; }
        public bool IsRequired { get; set; }
        public DateTime ChangeDate { get; set; }
    }
}
