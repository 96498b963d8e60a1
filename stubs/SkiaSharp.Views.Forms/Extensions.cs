// Stand-in for SkiaSharp.Views.Forms (package SkiaSharp.Views.Forms): Xamarin.Forms colours as SkiaSharp colours.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        // Color.Default carries -1 in each part; it comes out as 0.
        static byte ToByte(double part) => (byte)(System.Math.Max(0, System.Math.Min(1, part)) * 255);
    }
}
