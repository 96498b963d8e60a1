// Stand-in for Xamarin.Essentials (package Xamarin.Essentials): Launcher, Browser and Clipboard. The
// host has no other apps: what the phone would hand to another app is printed for the user.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[device] open {uri}");
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine($"[device] open {uri}");
            return Task.FromResult(true);
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"[device] browser {uri}");
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Console.WriteLine($"[device] clipboard: {text}");
            return Task.CompletedTask;
        }
    }
}
