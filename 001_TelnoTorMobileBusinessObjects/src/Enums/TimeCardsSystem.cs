namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    /// <summary>
    /// Kronos is 0, so it is the default for an unset value.
    /// </summary>
    public enum TimeCardsSystem
    {
        Kronos,
        As400,
        // The name the app reads for Kronos (the app's own punch screens).
        TechPortal = Kronos
    }
}
