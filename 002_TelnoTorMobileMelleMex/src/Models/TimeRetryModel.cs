namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// The three thresholds, in minutes, at which a record that was not sent steps down its
    /// attempts: First leaves Pending, Second leaves two attempts left, Third leaves the last one.
    /// </summary>
    public class TimeRetryModel
    {
        public TimeRetryModel(int numberRetry, int timeRetry1, int timeRetry2)
        {
            First = numberRetry;
            Second = timeRetry1;
            Third = timeRetry2;
        }

        public int First { get; }

        public int Second { get; }

        public int Third { get; }
    }
}
