namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using Base;
    using Enums;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A note on a site, kept with its send status so it can be sent again.
    /// </summary>
    public class SiteNoteModel : SiteNote, ISqlModel, IResendModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int SiteNo
        {
            get => base.SiteNo;
            set => base.SiteNo = value;
        }

        public EntityStatus EntityStatus { get; set; }

        public DateTime FirstSendTime { get; set; }
    }
}
