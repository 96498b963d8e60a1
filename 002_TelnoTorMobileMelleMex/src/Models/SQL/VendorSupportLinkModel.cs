namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;
    using TechPortal.Common.Models;

    /// <summary>
    /// A vendor support link kept on the device so it can be read offline. Id stays the server's
    /// id; the row has a key of its own.
    /// </summary>
    public class VendorSupportLinkModel : VendorSupportLink, ISqlModel, IEquatable<VendorSupportLinkModel>
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int RowId { get; set; }

        int ISqlModel.Id
        {
            get => RowId;
            set => RowId = value;
        }

        /// <summary>
        /// The same link is the same server id; a null argument throws.
        /// </summary>
        public bool Equals(VendorSupportLinkModel other)
        {
            return Id == other.Id;
        }
    }
}
