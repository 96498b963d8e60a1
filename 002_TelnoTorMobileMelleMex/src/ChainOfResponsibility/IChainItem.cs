namespace TelnoTor.Mobile.MelleMex.ChainOfResponsibility
{
    /// <summary>
    /// One link of a chain: answers with Value for the keys it can handle.
    /// </summary>
    public interface IChainItem<in TKey, out TValue>
    {
        bool CanHandle(TKey key);

        TValue Value { get; }
    }
}
