namespace TelnoTor.Mobile.MelleMex
{
    /// <summary>
    /// How a field shows itself: Default and Normal are editable, Inactive is dimmed and disabled,
    /// Readonly shows the value without editing, Invisible and Hidden hide the field.
    /// </summary>
    public enum ViewStatus
    {
        Default,
        Normal,
        Inactive,
        Readonly,
        Invisible,
        Hidden
    }
}
