using System;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// The parts of LocallyStoredEntity that read the app's state: the technician signed in and
    /// the retry times of the client options.
    /// </summary>
    public partial class LocallyStoredEntity
    {
        partial void SetCurrentEmployee()
        {
            EmpNo = App.empNo;
        }

        /// <summary>
        /// Whether the retry time of the current status has passed since the record was made:
        /// the minutes of Configuration.GetLocalEntityTime for its kind.
        /// </summary>
        public bool CheckTimeRetry()
        {
            var localEntityTime = Configuration.GetLocalEntityTime(EntityType);
            switch (EntityStatus)
            {
                case EntityStatus.Pending:
                    return DateTime.Now > TimeStamp.AddMinutes(localEntityTime.First);
                case EntityStatus.PendingRemains2Attempts:
                    return DateTime.Now > TimeStamp.AddMinutes(localEntityTime.Second);
                default:
                    return DateTime.Now > TimeStamp.AddMinutes(localEntityTime.Third);
            }
        }
    }
}
