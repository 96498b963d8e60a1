/*
 * Supplies a web form page with its localized title and a lead form URL taken from client options.
 */
using static TelnoTor.Mobile.MelleMex.Configuration;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More
{
    public class PardotLeadFormViewModel : BaseWebViewFormViewModel
    {
        public override string Title => Texts.PardotLeadForm;
        public override string Url => ClientOptions.PardotLeadFormUrl;
    }
}
