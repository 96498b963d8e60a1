/*
 * Implements the Essentials service without a UI dispatcher: every Invoke method runs the delegate
 * at once on the calling thread and returns its result or task.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class XamarinEssentialsServiceStub : IXamarinEssentialsService
    {
#pragma warning disable CS0067
        public event EventHandler<EventArgs> ConnectivityChanged;
#pragma warning restore CS0067

        public Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return funcTask.Invoke();
        }

        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            return funcTask.Invoke();
        }

        public void InvokeOnMainThread(Action action)
        {
            action.Invoke();
        }

        public T InvokeOnMainThread<T>(Func<T> func)
        {
            return func.Invoke();
        }
    }
}
