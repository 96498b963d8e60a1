namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled value with a side button whose counter is shown as important (bold, red); its own
    /// type lets the theme style it.
    /// </summary>
    public class FixedTitleWithLabelImportantCounterAndButton : FixedTitleWithBoldRedCounterControl
    {
    }
}
