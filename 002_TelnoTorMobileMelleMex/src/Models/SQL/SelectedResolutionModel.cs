/*
 * Stores a chosen resolution for a job and employee in the "SelectedResolutions" table under its
 * own "_id" key.
 */
namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using JetBrains.Annotations;
    using SQLite;
    using TechPortal.Common.Models;

    [Table("SelectedResolutions")]
    [UsedImplicitly]
    public class SelectedResolutionModel : Resolution, ISqlModel
    {
        /// <summary>
        /// Local row key, distinct from SelectedResolutionId.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        // ReSharper disable once InconsistentNaming
        [Column("_id")]
        public int Id { get; set; }

        public int SelectedResolutionId { get; set; }

        public int JobNo { get; set; }

        public int EmpNo { get; set; }
    }
}
