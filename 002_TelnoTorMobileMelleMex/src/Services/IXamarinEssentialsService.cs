/*
 * Declares main-thread dispatch in synchronous and awaitable forms, with and without a result,
 * along with a connectivity change event.
 */
using System;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IXamarinEssentialsService
    {
        Task InvokeOnMainThreadAsync(Func<Task> funcTask);

        Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask);

        void InvokeOnMainThread(Action action);

        T InvokeOnMainThread<T>(Func<T> func);

        event EventHandler<EventArgs> ConnectivityChanged;
    }
}
