/*
 * Vendor support entry with a parent id, vendor name and active flag; VendorAction holds JSON text
 * that GetVendorAction parses.
 */
using System;

namespace TechPortal.Common.Models
{
    public class VendorSupportLink
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string VendorName { get; set; }

        public string VendorAction { get; set; }

        public bool IsActive { get; set; }

        public DateTime ChangeDate { get; set; }
    }
}
