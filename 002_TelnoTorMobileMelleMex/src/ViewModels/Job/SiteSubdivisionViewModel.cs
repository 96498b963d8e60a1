/*
 * A single-field editor for a job site's subdivision. It follows the same save flow as the
 * cross-street editor: build a SiteLocal, send it, then return. The difference is that it calls
 * ISiteServiceClient.UpdateSiteAsync instead of posting a generic object with notifications.
 * Failures are reported and leave the page open, and IsBusy is reset in all cases.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class SiteSubdivisionViewModel : SingleEditorViewModel
    {
        public override string PageTitle => ActionTitleConsts.EditSubdivision.Text;

        public SiteSubdivisionViewModel(TechJobModel job, string subdivision) : base(job, subdivision) { }

        protected override async Task SaveAsync()
        {
            try
            {
                IsBusy = true;

                // Here only SubDivision carries the edit. As before, JobNo falls back to 0 when
                // the conditional access gives null.
                var siteLocal = new SiteLocal
                {
                    SiteNo = techJob.SiteNo,
                    SubDivision = Text,
                    JobNo = techJob?.JobNo ?? 0
                };

                await DependencyResolutionManager.Resolve<ISiteServiceClient>().UpdateSiteAsync(siteLocal);
                // This is reached only after the update finishes without an exception.
                await BackAsync(ActionTitleConsts.EditSubdivision.Text, Text);
            }
            catch (Exception e)
            {
                ReportService.Report(e, null);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
