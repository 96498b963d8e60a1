namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;

    /// <summary>
    /// The points of a signature drawn on the device for a job visit, kept so it can be drawn
    /// again. JobSignatureType names the kind of signature (JobSignatureTypeEnum).
    /// </summary>
    public class SignatureModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        public int SeqNo { get; set; }

        public string JobSignatureType { get; set; }

        /// <summary>
        /// The drawn points as JSON.
        /// </summary>
        public string PointsSerialized { get; set; }
    }
}
