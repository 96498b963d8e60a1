namespace TelnoTor.Mobile.MelleMex.Helpers
{
    /// <summary>
    /// How a field is shown. Default and Normal: shown and editable. Readonly: shown, not
    /// editable. Inactive: dimmed and not editable. Invisible: keeps its space but is not seen.
    /// Hidden: takes no space.
    /// </summary>
    public enum ViewStatus
    {
        Default,
        Normal,
        Readonly,
        Inactive,
        Invisible,
        Hidden
    }
}
