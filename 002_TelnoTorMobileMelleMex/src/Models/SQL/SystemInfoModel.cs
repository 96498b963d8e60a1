/*
 * SQLite row for a site system that adds checks for a requested system-type change and for
 * uploaded images.
 */
namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using JetBrains.Annotations;
    using SQLite;
    using TechPortal.Common.Models;

    [UsedImplicitly]
    public class SystemInfoModel : SystemInfo, ISqlModel, IEquatable<SystemInfoModel>
    {
        [PrimaryKey][AutoIncrement][Column("_id")]
        public int Id { get; set; }

        /// <summary>
        /// True when any new system type id has been requested.
        /// </summary>
        public bool IsSysTypeUpdated => !string.IsNullOrEmpty(this.NewSysTypeRequestedId);

        public bool AreSystemImagesUploaded => this.UploadedImagesCount > 0;

        /// <summary>
        /// Matches on SiteNo and SystemNo only and ignores Id; other must not be null.
        /// </summary>
        public bool Equals(SystemInfoModel other)
        {
            return this.SiteNo == other.SiteNo && this.SystemNo == other.SystemNo;
        }
    }
}
