/*
 * Locally stored entity with a ResId; the complete variant adds only a distinct type name.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    public class MdnUpgradeOfferLocal : LocallyStoredEntity
    {
        public string ResId { get; set; }
    }

    public class MdnCompleteOfferLocal : MdnUpgradeOfferLocal
    {
    }
}
