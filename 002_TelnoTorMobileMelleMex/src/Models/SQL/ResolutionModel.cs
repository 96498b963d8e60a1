namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;
    using TechPortal.Common.Models;

    /// <summary>
    /// A 3G/MDN upgrade offer (a resolution of type "mdn"), kept on the device so it can be
    /// offered offline. Id stays the server's resolution id, which the selected answer points to;
    /// the row has a key of its own.
    /// </summary>
    public class ResolutionModel : Resolution, ISqlModel, IEquatable<ResolutionModel>
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int RowId { get; set; }

        int ISqlModel.Id
        {
            get => RowId;
            set => RowId = value;
        }

        /// <summary>
        /// The same offer is the same resolution id; a null argument throws.
        /// </summary>
        public bool Equals(ResolutionModel other)
        {
            return Id == other.Id;
        }
    }
}
