/*
 * Supplies the chain of links that maps a file extension to the DocumentViewType used for
 * previewing.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.ChainOfResponsibility;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain.PreviewChainItem.ImagePreview;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain.PreviewChainItem.PdfPreview;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain
{
    /// <summary>
    /// The document preview links: PDF first, then images.
    /// </summary>
    public class DocChainRegistrator : IChainRegistrator<string, DocumentViewType>
    {
        /// <summary>
        /// The links are yielded lazily, in order. Their extension sets do not overlap, so the
        /// order does not change which link accepts a key.
        /// </summary>
        public IEnumerable<IChainItem<string, DocumentViewType>> GetChainItems()
        {
            yield return new PdfPreviewChainItem();
            yield return new ImagePreviewChainItem();
        }
    }
}
