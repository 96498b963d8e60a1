/*
 * Shared name and address fields, inherited by Customer and Site.
 */
namespace TechPortal.Common.Models
{
    public abstract class BaseEntityWithAddress
    {
        public string Name { get; set; }

        public string City { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
    }
}
