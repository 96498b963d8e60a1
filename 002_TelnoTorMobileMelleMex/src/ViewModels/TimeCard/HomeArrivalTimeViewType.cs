/*
 * Defines two view kinds; HomeArrivalTime holds the default value zero.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    public enum HomeArrivalTimeViewType
    {
        HomeArrivalTime,
        EndOfToday
    }
}
