/*
 * Exposes a job's site name and a one-line address for a map view, joining street, city, state and
 * zip with single spaces.
 */
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Map
{
    internal class MapViewViewModel : JobStateBaseViewModel
    {
        public MapViewViewModel(TechJobModel job)
        {
            techJob = job;
        }

        public string Address => $"{techJob.SiteAddress} {techJob.siteCity} {techJob.siteState} {techJob.siteZip}";

        public string SiteName => techJob.Sitename;
    }
}
