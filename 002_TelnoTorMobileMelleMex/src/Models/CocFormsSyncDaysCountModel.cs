namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// Range of job assign dates, in days from today, whose COC forms are kept in sync: PastTab
    /// (e.g. -4) for the past jobs tab and FutureTab (e.g. 4) for the future jobs tab.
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
