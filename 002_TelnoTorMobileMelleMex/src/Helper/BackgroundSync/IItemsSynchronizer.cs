using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    /// <summary>
    /// Brings one kind of reference item up to date: GetItems fetches those changed since a date,
    /// SaveItems stores them locally. Code names the kind.
    /// </summary>
    public interface IItemsSynchronizer<T>
    {
        string Code { get; }

        Task<List<T>> GetItems(DateTime date);

        Task SaveItems(List<T> items);
    }
}
