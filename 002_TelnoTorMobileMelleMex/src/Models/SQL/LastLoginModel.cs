namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects.Enums;

    /// <summary>
    /// A sign-in on this device by phone and PIN; the active one is the technician signed in.
    /// </summary>
    public class LastLoginModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        public int EmployeeNumber { get; set; }

        [Indexed]
        public string UserPhone { get; set; }

        public string Password { get; set; }

        public bool IsActive { get; set; }

        public DateTime ManualLastLogin { get; set; }

        public DateTime AutoLastLogin { get; set; }

        public int BranchNo { get; set; }

        public DateTime CurrentPayPerid { get; set; }

        public TimeCardsSystemState TimeCardsSystemState { get; set; }
    }
}
