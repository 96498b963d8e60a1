namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// A list view that reloads its content a second time, after a delay, so rows take their
    /// measured height.
    /// </summary>
    public interface IAutoSizeableListView
    {
        bool IsDoubleReloadRequired { get; set; }

        int DoubleReloadDelay { get; set; }
    }
}
