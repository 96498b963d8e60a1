namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using Base;
    using Enums;
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A time off of the technician, kept with its send status so it can be sent again.
    /// </summary>
    public class TimeOffAppointmentModel : TimeOffAppointment, ISqlModel, IResendModel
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
        /// What the appointment is about, as the notifications list shows it.
        /// </summary>
        public string Details { get; set; }

        public EntityStatus EntityStatus { get; set; }

        public DateTime FirstSendTime { get; set; }
    }
}
