/*
 * Customer site with the inherited name and address plus site, customer and branch numbers, cross
 * street and subdivision.
 */
namespace TechPortal.Common.Models
{
    public class Site : BaseEntityWithAddress
    {
        public int SiteNo { get; set; }

        public int CustNo { get; set; }

        public int BranchNo { get; set; }
        public string CrossStreet { get; set; }
        public string SubDivision { get; set; }
    }
}
