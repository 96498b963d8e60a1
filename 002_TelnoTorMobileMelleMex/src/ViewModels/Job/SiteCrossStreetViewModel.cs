/*
 * A single-field editor for a job site's cross street. Saving builds a SiteLocal record with the
 * site number, the new cross street and the job number. It posts that record through the resolved
 * IPostDataServiceClient and then returns the text with the edit-cross-street title. Any exception
 * is reported rather than rethrown, and IsBusy is cleared whatever the outcome.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class SiteCrossStreetViewModel : SingleEditorViewModel
    {
        public override string PageTitle => ActionTitleConsts.EditCrossStreet.Text;

        public SiteCrossStreetViewModel(TechJobModel job, string text) : base(job, text) { }

        protected override async Task SaveAsync()
        {
            try
            {
                IsBusy = true;

                // Only the cross street is filled in among the site fields. JobNo becomes 0 when
                // the conditional access yields null.
                var siteLocal = new SiteLocal
                {
                    SiteNo = techJob.SiteNo,
                    CrossStreet = Text,
                    JobNo = techJob?.JobNo ?? 0
                };

                // The flags are OR-combined, so this post asks for both a toast and a
                // notification.
                await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(siteLocal,
                    PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);

                // This runs only if the post completed without throwing, so a failed save never
                // returns the new text.
                await BackAsync(ActionTitleConsts.EditCrossStreet.Text, Text);
            }
            catch (Exception e)
            {
                // The exception is swallowed after reporting, so the editor stays open with the
                // entered text.
                ReportService.Report(e, null);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
