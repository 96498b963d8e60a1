namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System.Collections.Generic;
    using SQLite;
    using SQLiteNetExtensions.Attributes;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A job of the same site, kept on the device with its comments (stored as JSON text).
    /// </summary>
    public class SiteJobModel : SiteJob
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [TextBlob(nameof(CommentsBlobbed))]
        public List<JobCommentModel> Comments { get; set; }

        public string CommentsBlobbed { get; set; }
    }
}
