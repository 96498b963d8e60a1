using System.Collections.Generic;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.ChainOfResponsibility
{
    /// <summary>
    /// Passes a key along the registered links; the first that can handle it gives the value,
    /// and DefaultValue answers when none can.
    /// </summary>
    public abstract class Chain<TKey, TValue>
    {
        private readonly List<IChainItem<TKey, TValue>> _items;

        protected Chain(IChainRegistrator<TKey, TValue> registrator)
        {
            _items = registrator.GetChainItems().ToList();
        }

        protected abstract TValue DefaultValue { get; }

        public TValue GetChainValue(TKey key)
        {
            var item = _items.FirstOrDefault(i => i.CanHandle(key));
            return item != null ? item.Value : DefaultValue;
        }
    }
}
