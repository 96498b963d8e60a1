/*
 * SQLite row for a system type; equality compares SysTypeId alone.
 */
namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using JetBrains.Annotations;
    using SQLite;
    using TechPortal.Common.Models;

    [UsedImplicitly]
    public class SystemTypeModel : SystemType, ISqlModel, IEquatable<SystemTypeModel>
    {
        [PrimaryKey][AutoIncrement][Column("_id")]
        public int Id { get; set; }

        /// <summary>
        /// Id is ignored, and other must not be null.
        /// </summary>
        public bool Equals(SystemTypeModel other)
        {
            return this.SysTypeId == other.SysTypeId;
        }
    }
}
