namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    /// <summary>
    /// NotAvailable is 0, so it is the default for an unset value.
    /// </summary>
    public enum TimeCardsSystemState
    {
        NotAvailable,
        Available,
        SubContractorMode,
        // The name the app reads for Available.
        Online = Available
    }
}
