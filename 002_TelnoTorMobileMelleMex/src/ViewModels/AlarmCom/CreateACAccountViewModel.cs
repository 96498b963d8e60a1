/*
 * Holds the form state for an account setup page: modem serial number, login email, a Yes/No
 * integration choice and the details of one system. The constructor fills the two choices and then
 * starts GetSystems. GetSystems resolves the systems service, fetches every system of the site in
 * siteId and keeps the one whose SystemNo equals systemNo. The constructor returns before that
 * lookup ends, so SystemDetail can still be null just after construction.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.AlarmCom
{
    class CreateACAccountViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Lookup key for GetSystems: the site whose systems are fetched, and the system number
        /// that must match one of them.
        /// </summary>
        int siteId = 1937084;
        int systemNo = 200098170;

        /// <summary>
        /// Ordinal comparison: an identical string, such as one differing only by nothing at all,
        /// raises no change, while "abc" to "ABC" does notify.
        /// </summary>
        public string ModemSerialNumber { get => modemSerialNumber; set {if(string.Equals(modemSerialNumber,value,StringComparison.Ordinal)) return; modemSerialNumber = value; NotifyPropertyChanged(); } }
        string modemSerialNumber;
        public string LoginEmail { get => loginEmail; set {if(string.Equals(loginEmail,value,StringComparison.Ordinal)) return; loginEmail = value; NotifyPropertyChanged(); } }
        string loginEmail;
        /// <summary>
        /// Equals here is the static object.Equals, so the result depends on whether
        /// SystemDetailItem overrides equality.
        /// </summary>
        public SystemDetailItem SystemDetail { get => systemDetail; set { if (Equals(SystemDetail, value)) return; systemDetail = value; NotifyPropertyChanged(); } }
        SystemDetailItem systemDetail;
        public List<string> NESTintegrations { get => nestIntegrations; set { if (Equals(NESTintegrations, value)) return; nestIntegrations = value; NotifyPropertyChanged(); } }
        List<string> nestIntegrations;
        public string NESTintegration { get => nestIntegration; set {if(string.Equals(nestIntegration,value,StringComparison.Ordinal)) return; nestIntegration = value; NotifyPropertyChanged(); } }
        string nestIntegration;

        public CreateACAccountViewModel()
        {
            // These two strings are the only choices offered; NESTintegration itself stays null
            // until one is picked.
            NESTintegrations = new List<string>();
            NESTintegrations.Add("Yes");
            NESTintegrations.Add("No");

            GetSystems();
        }


        async Task GetSystems()
        {
            // IsBusy is set before the try so that the finally block always clears it, even when
            // resolving the client throws.
            IsBusy = true;
            try
            {
                var servClient = DependencyResolutionManager.Resolve<ISystemsServiceClient>();
                var list = await servClient.GetSystemsForSiteAsync(siteId);

                // Null when the site has no system with this number or no list is returned.
                SystemDetail = list?.FirstOrDefault(s => s.SystemNo == systemNo);
            }
            catch (Exception ex)
            {
                // A failed fetch is only written to debug output; SystemDetail keeps its earlier
                // value.
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
