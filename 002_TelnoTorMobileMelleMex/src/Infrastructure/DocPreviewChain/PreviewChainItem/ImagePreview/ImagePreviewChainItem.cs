/*
 * Preview link that marks JPG, JPEG, PNG, BMP and GIF extensions as image documents.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain.PreviewChainItem.ImagePreview
{
    public class ImagePreviewChainItem : ExtensionPreviewChainItem
    {
        public ImagePreviewChainItem() : base(DocumentViewType.Image, "JPG", "JPEG", "PNG", "BMP", "GIF")
        {
        }
    }
}
