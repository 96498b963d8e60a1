using SQLite;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.Base;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// One item of the catalogue that a job part is made of, kept by its server id; the active
    /// flag is stored as 0 or 1 in IsActiveSqlInt.
    /// </summary>
    [Table("SqliteJobItem")]
    public class JobItemModel : JobItem, ISqlModel, ISearchModel, IInventoryItem
    {
        [PrimaryKey, Column("_id")]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }

        [Ignore]
        public new bool IsActive
        {
            get => base.IsActive;
            set => base.IsActive = value;
        }

        [Indexed]
        public int IsActiveSqlInt
        {
            get => IsActive ? 1 : 0;
            set => IsActive = value != 0;
        }

        public string Item_No => Code;

        public string Descr => Description;

        /// <summary>
        /// Catalogue items carry no serial numbers; those are on the truck.
        /// </summary>
        public bool AreSerialNumbersPresent => false;

        public string SearchItem1 => Code;

        public string SearchItem2 => Description;
    }
}
