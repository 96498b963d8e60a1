namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A comment on a job, kept on the device under the job's number.
    /// </summary>
    public class JobCommentModel : JobComment, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        /// <summary>
        /// The app's own comment kinds, which its screens name.
        /// </summary>
        public new Enums.CommentTypes CommentType { get; set; }
    }
}
