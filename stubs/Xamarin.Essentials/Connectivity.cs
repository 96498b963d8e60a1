// Stand-in for Xamarin.Essentials (package Xamarin.Essentials): Connectivity. The device stays online,
// so its network access never changes and the event is not raised.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
#pragma warning disable CS0067
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
#pragma warning restore CS0067
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public NetworkAccess NetworkAccess { get; }
    }

    /// <summary>
    /// Values as in the package the app compiles against.
    /// </summary>
    public enum NetworkAccess
    {
        None = 1
    }
}
