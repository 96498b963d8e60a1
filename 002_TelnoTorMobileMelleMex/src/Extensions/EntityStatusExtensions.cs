using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class EntityStatusExtensions
    {
        /// <summary>
        /// Sending is over: the record went through, or went through with an error and is not
        /// tried again.
        /// </summary>
        public static bool IsSynchronized(this EntityStatus status)
            => status == EntityStatus.Synchronized || status == EntityStatus.SynchronizedWithError;

        /// <summary>
        /// The record failed to go and still has attempts left.
        /// </summary>
        public static bool IsInPendingGroup(this EntityStatus status)
            => status == EntityStatus.Pending
               || status == EntityStatus.PendingRemains2Attempts
               || status == EntityStatus.PendingRemains1Attempt;
    }
}
