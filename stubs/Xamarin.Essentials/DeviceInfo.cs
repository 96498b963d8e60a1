// Stand-in for Xamarin.Essentials (package Xamarin.Essentials): DeviceInfo and DevicePlatform. The
// device is an Android phone.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Always Android in this stub, unlike Xamarin.Essentials, where DeviceInfo.Platform
        /// reports the platform the app is actually running on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => string.Equals(devicePlatform, other.devicePlatform);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform?.GetHashCode() ?? 0;

        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
