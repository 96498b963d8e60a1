namespace TelnoTor.Mobile.MelleMex.Models
{
    using System.Collections.Generic;
    using TelnoTor.Mobile.MelleMex.Models.SQL;

    /// <summary>
    /// What the server adds to a job when it is opened: the site's contacts, the technicians
    /// assigned, the comments, the parts and the resolutions chosen for the job. Each list may be null.
    /// </summary>
    public class AdditionalJobInfoModel
    {
        public List<SiteContactModel> SiteContacts { get; set; }

        public List<AssignedEmployeeModel> AssignedEmployees { get; set; }

        public List<JobCommentModel> JobComments { get; set; }

        public List<JobPartModel> JobParts { get; set; }

        public List<SelectedJobResolutionModel> JobResolutions { get; set; }
    }
}
