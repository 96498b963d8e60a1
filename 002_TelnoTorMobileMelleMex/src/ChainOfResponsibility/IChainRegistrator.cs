using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.ChainOfResponsibility
{
    /// <summary>
    /// Gives a chain its links, in the order they are asked.
    /// </summary>
    public interface IChainRegistrator<TKey, TValue>
    {
        IEnumerable<IChainItem<TKey, TValue>> GetChainItems();
    }
}
