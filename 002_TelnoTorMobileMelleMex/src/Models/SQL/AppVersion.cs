namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// What the server tells of one app version, kept on the device with the time it was read.
    /// </summary>
    public class AppVersion : AppVersionInfo, ISqlModel
    {
        public AppVersion()
        {
        }

        public AppVersion(AppVersionInfo info)
        {
            Version = info.Version;
            VersionCode = info.VersionCode;
            LatestVersionCode = info.LatestVersionCode;
            Description = info.Description;
            IsActive = info.IsActive;
        }

        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        /// <summary>
        /// When the server was last asked about this version.
        /// </summary>
        public DateTime ActualDate { get; set; }

        /// <summary>
        /// A later version than this one is out.
        /// </summary>
        public bool IsUpdateAvailable => LatestVersionCode > VersionCode;
    }
}
