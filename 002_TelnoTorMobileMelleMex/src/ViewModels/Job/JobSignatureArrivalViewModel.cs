/*
 * Arrival variant of the job signature page. It fixes the signature type to ARV, uses the arrival
 * title and hides the can't-sign switch. Its terms and conditions step returns true at once,
 * without showing anything.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    class JobSignatureArrivalViewModel : JobSignatureViewModel
    {
        public override JobSignatureTypeEnum JobSignatureType => JobSignatureTypeEnum.ARV;

        public override string PageTitle => Texts.ActionTitleConstArrivalSignature;

        public override bool IsCanNotSignSwitchVisible => false;

        public JobSignatureArrivalViewModel(TechJobModel job) : base(job)
        {
        }

        protected override Task<bool> ShowTermsAndConditions()
        {
            return Task.FromResult(true);
        }
    }
}
