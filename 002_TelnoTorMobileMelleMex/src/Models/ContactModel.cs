namespace TelnoTor.Mobile.MelleMex.Models
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A site contact as the contacts page shows it, mapped from the server's MobileContactInfo.
    /// AuthorityLevel, Relationship and ContactType arrive as codes and are replaced by their
    /// descriptions for display.
    /// </summary>
    public class ContactModel
    {
        public int Id { get; set; }

        public int ContactNo { get; set; }

        public int CtacLinkNo { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Pin { get; set; }

        public string RelationID { get; set; }

        public string AuthorityLevel { get; set; }

        public string Relationship { get; set; }

        public string ContactType { get; set; }

        public List<PhoneInfoModel> PhoneNumbers { get; set; }

        public string ContactName => string.Join(" ", new[] { FirstName?.Trim(), LastName?.Trim() }.Where(n => !string.IsNullOrEmpty(n)));

        /// <summary>
        /// Phone rows follow the contact's fields.
        /// </summary>
        public bool IsWithPhoneNumbers => PhoneNumbers?.Any(p => !string.IsNullOrWhiteSpace(p.Phone)) == true;

        /// <summary>
        /// The server's name for AuthorityLevel; mapping fills AuthorityLevel through it.
        /// </summary>
        public string Authority
        {
            get => AuthorityLevel;
            set => AuthorityLevel = value;
        }

        /// <summary>
        /// The server's name for ContactType; mapping fills ContactType through it.
        /// </summary>
        public string Type
        {
            get => ContactType;
            set => ContactType = value;
        }
    }
}
