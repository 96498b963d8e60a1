using TelnoTor.Mobile.MelleMex.ChainOfResponsibility;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain
{
    /// <summary>
    /// An extension no link knows (or none) is shown as the not-supported text label.
    /// </summary>
    public class DocPreviewChain : Chain<string, DocumentViewType>, IDocPreviewChain
    {
        public DocPreviewChain(IChainRegistrator<string, DocumentViewType> registrator) : base(registrator)
        {
        }

        protected override DocumentViewType DefaultValue => DocumentViewType.Label;
    }
}
