namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;
    using Xamarin.Forms;

    /// <summary>
    /// A back-end environment the app can point at (name and service URL), kept on the device;
    /// the active one is the one in use.
    /// </summary>
    public class EnvironmentSettingsModel : EnvironmentSettings, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        public string Status => IsActive ? "Active" : "Inactive";

        public Color StatusColor => IsActive ? Color.Green : Color.Gray;

        /// <summary>
        /// The active environment cannot be switched off; another one is switched on instead.
        /// </summary>
        public bool IsEnabled => !IsActive;
    }
}
