namespace TelnoTor.Mobile.MelleMex.Models
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A contact's phone number with its type.
    /// </summary>
    public class PhoneInfoModel : PhoneInfo
    {
        /// <summary>
        /// The number an additional phone shows on the contact page; none when it is the only
        /// one.
        /// </summary>
        public int? Sequence { get; set; }
    }
}
