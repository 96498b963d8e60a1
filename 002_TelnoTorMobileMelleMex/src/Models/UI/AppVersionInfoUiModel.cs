namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// Version notes shown on the about and update pages.
    /// </summary>
    public class AppVersionInfoUiModel : AppVersionInfo
    {
        /// <summary>
        /// The server knows the build's code but gives it no version name.
        /// </summary>
        public bool IsNotVersioned => string.IsNullOrWhiteSpace(Version);
    }
}
