namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// Minutes after the first send at which a pending local entity moves on to its next attempt
    /// state: First from Pending, Second from two attempts left, Third from one attempt left.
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
