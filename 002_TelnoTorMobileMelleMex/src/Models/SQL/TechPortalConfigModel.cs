namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;

    /// <summary>
    /// When a named set of reference data was last brought up to date from the server.
    /// </summary>
    public class TechPortalConfigModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public string Name { get; set; }

        public DateTime LastUpdate { get; set; }
    }
}
