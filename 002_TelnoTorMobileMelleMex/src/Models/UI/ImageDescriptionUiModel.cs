namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// Image description of one category, chosen for a photo before it is sent; the picker shows
    /// the item's text.
    /// </summary>
    public class ImageDescriptionUiModel : ImageDescription
    {
        public override string ToString() => Description;
    }
}
