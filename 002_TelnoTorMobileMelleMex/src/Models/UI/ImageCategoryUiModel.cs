namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// Image category offered in the photo upload picker, which shows the item's text.
    /// </summary>
    public class ImageCategoryUiModel : ImageCategory
    {
        public override string ToString() => Name;
    }
}
