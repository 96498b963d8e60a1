namespace TelnoTor.Mobile.MelleMex.Models.ClientOptions
{
    /// <summary>
    /// Days from today that bound the jobs whose COC forms are synced: PastTab back (negative),
    /// FutureTab ahead.
    /// </summary>
    public class CocFormsSyncDaysCountModel
    {
        public CocFormsSyncDaysCountModel(int fromDaysCount, int toDaysCount)
        {
            PastTab = fromDaysCount;
            FutureTab = toDaysCount;
        }

        public int PastTab { get; }
        public int FutureTab { get; }
    }
}
