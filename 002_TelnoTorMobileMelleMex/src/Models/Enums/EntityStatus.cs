/*
 * Sync states carried by IResendModel. They run from New, through pending states with a falling
 * number of remaining attempts, to synchronized or postponed.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum EntityStatus
    {
        New = 0,
        Pending = 1,
        PendingRemains2Attempts = 2,
        PendingRemains1Attempt = 3,
        Synchronized = 4,
        SynchronizedWithError = 5,
        Postponed = 6
    }
}
