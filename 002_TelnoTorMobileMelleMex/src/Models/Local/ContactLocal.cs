using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued new or edited site contact with its phones; ContactNo is above zero for an edit.
    /// </summary>
    public class ContactLocal : LocallyStoredEntity
    {
        public int SiteNo { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Relationship { get; set; }

        public string PIN { get; set; }

        public string AuthorityLevel { get; set; }

        public string ContactType { get; set; }

        public int ContactNo { get; set; }

        public int ContactLinkNo { get; set; }

        public List<PhoneInfoModel> Phones { get; set; }

        public List<PhoneInfoModel> DeletedPhones { get; set; }

        public List<PhoneInfoModel> InsertedPhones { get; set; }
    }
}
