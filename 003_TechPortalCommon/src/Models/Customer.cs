/*
 * Customer record with the inherited name and address fields plus number, branch and a decimal
 * sequence.
 */
namespace TechPortal.Common.Models
{
    public class Customer : BaseEntityWithAddress
    {
        public int CustNo { get; set; }
        public int BranchNo { get; set; }

        public decimal SeqNo { get; set; }
    }
}
