namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A contact's relationship to the site, kept on the device and matched on relation_id.
    /// </summary>
    public class ContactRelationModel : Relation, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
    }
}
