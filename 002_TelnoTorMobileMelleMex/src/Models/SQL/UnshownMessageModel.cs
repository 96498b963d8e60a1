namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using Enums;
    using SQLite;

    /// <summary>
    /// A message kept while the keyboard was open, to be shown later.
    /// </summary>
    public class UnshownMessageModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmpNo { get; set; }

        public string Text { get; set; }

        public PostObjectNotifyOption MessageType { get; set; }
    }
}
