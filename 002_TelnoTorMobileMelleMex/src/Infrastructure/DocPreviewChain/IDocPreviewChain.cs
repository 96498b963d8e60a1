using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain
{
    /// <summary>
    /// Picks how a document is shown from its upper-case file extension without the dot.
    /// </summary>
    public interface IDocPreviewChain
    {
        DocumentViewType GetChainValue(string key);
    }
}
