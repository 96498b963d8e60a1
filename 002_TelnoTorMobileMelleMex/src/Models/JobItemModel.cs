using SQLite;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// One item of the catalogue that a job part is made of, kept by its server id.
    /// </summary>
    public class JobItemModel : JobItem, ISqlModel
    {
        [PrimaryKey, Column("_id")]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }
    }
}
