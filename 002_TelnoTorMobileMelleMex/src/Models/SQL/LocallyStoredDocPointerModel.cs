namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;
    using TechPortal.Common.Enums;

    /// <summary>
    /// Points at the file of a job document kept on the device, one per job and document type.
    /// </summary>
    public class LocallyStoredDocPointerModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        public TechDocCode FileType { get; set; }

        public string FileName { get; set; }

        public string FileExtension { get; set; }

        public DateTime ChangeDate { get; set; }
    }
}
