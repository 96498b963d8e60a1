using SQLite;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// One part line of a job, as the app keeps it.
    /// </summary>
    public class JobPartModel : JobPart, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int job_no
        {
            get => base.job_no;
            set => base.job_no = value;
        }

        [Indexed]
        public int EmpNo { get; set; }

        /// <summary>
        /// Equipment type of the catalogue item the part is made of.
        /// </summary>
        public string ItemEquipmentTypeId { get; set; }

        public bool CanBeSaved => !PartBehaviorOptions.HasFlag(JobPartBehaviorOptions.SavePartDenied);

        public bool CanBeDeleted => !PartBehaviorOptions.HasFlag(JobPartBehaviorOptions.DeletePartDenied);

        /// <summary>
        /// A part that is to be completed and is not yet.
        /// </summary>
        public bool ShouldBeCompleted => IsCompleted == false;

        /// <summary>
        /// Parts that take stock from the truck.
        /// </summary>
        public bool UseInInventoryCalculation => RequiresInventory;
    }
}
