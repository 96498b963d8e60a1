/*
 * Preview link that marks the PDF extension as a PDF document.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain.PreviewChainItem.PdfPreview
{
    public class PdfPreviewChainItem : ExtensionPreviewChainItem
    {
        public PdfPreviewChainItem() : base(DocumentViewType.Pdf, "PDF")
        {
        }
    }
}
