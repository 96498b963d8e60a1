namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Separator drawn in the lighter control colour; its look comes from the theme.
    /// </summary>
    public class LightSeparatorLine : SeparatorLine
    {
    }
}
