namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System.Collections.Generic;
    using System.Linq;
    using Base;
    using Newtonsoft.Json;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// One item in the technician's truck stock, with what the jobs need of it.
    /// </summary>
    public class TruckItemModel : TruckItem, ISqlModel, IInventoryItem, ISearchModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int EmpNo
        {
            get => base.EmpNo;
            set => base.EmpNo = value;
        }

        /// <summary>
        /// Kept in SerialNumbersSerialized, as a list is no column.
        /// </summary>
        [Ignore]
        public new List<string> SerialNumbers
        {
            get => base.SerialNumbers;
            set => base.SerialNumbers = value;
        }

        [JsonIgnore]
        public string SerialNumbersSerialized
        {
            get => SerialNumbers == null ? null : JsonConvert.SerializeObject(SerialNumbers);
            set => SerialNumbers = value == null ? null : JsonConvert.DeserializeObject<List<string>>(value);
        }

        public bool AreSerialNumbersPresent => SerialNumbers?.Any() == true;

        /// <summary>
        /// Quantity the jobs need of this item, summed by the inventory check.
        /// </summary>
        [Ignore]
        public int QtyRequired { get; set; }

        /// <summary>
        /// Enough on the truck for this job, but not once the other jobs take theirs.
        /// </summary>
        [Ignore]
        public bool QtySubtracted { get; set; }

        [Ignore]
        public string SelectedSerialNumber { get; set; }

        public bool Required => QtyRequired > 0;

        public bool Missing => QtyRequired > Qty;

        public string QtyLbl => Required ? $"{QtyRequired}/{Qty}" : Qty.ToString();

        public string SearchItem1 => Item_No;

        public string SearchItem2 => Descr;
    }
}
