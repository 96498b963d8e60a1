using System;
using System.IO;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    /// <summary>
    /// Binary helper.
    /// </summary>
    public static class BinaryHelper
    {
        /// <summary>
        /// Streams to bytes.
        /// </summary>
        /// <returns>The to bytes.</returns>
        /// <param name="input">Input.</param>
        public static byte[] StreamToBytes(this Stream input)
        {
            using (var ms = input.StreamToMemoryStream())
            {
                // ToArray ignores the stream position, so no rewind is needed here.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Streams to memory stream.
        /// </summary>
        /// <returns>The to memory stream.</returns>
        /// <param name="input">Input.</param>
        public static MemoryStream StreamToMemoryStream(this Stream input)
        {
            var ms = new MemoryStream();
            // An unreadable stream yields an empty result instead of an exception.
            if (!input.CanRead)
            {
                return ms;
            }

            byte[] buffer = new byte[16 * 1024]; // 16 KB
            int bytesRead;

            try
            {
                // Copying starts at the input's current position, not its beginning.
                while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, bytesRead);
                }
            }
            catch (Exception e)
            {
                // Read errors are reported rather than thrown, so the caller gets whatever bytes
                // arrived before the failure.
                ReportService.Report(e, null);
            }

            // The returned stream is positioned at the end of the written data, so callers reading
            // it must seek to 0 first.
            return ms;
        }

        /// <summary>
        /// The to base64 string.
        /// </summary>
        /// <returns>The to base64 string.</returns>
        /// <param name="bytes">Bytes to be converted.</param>
        public static string BytesToBase64String(this byte[] bytes)
        {
            string base64 = Convert.ToBase64String(bytes);
            return base64;
        }

        /// <summary>
        /// Streams to base64 string.
        /// </summary>
        /// <returns>The to base64 string.</returns>
        /// <param name="input">Input.</param>
        public static string StreamToBase64String(Stream input)
        {
            byte[] bytes = StreamToBytes(input);
            return BytesToBase64String(bytes);
        }


        /// <summary>
        /// Base64s the encode.
        /// </summary>
        /// <returns>The encode.</returns>
        /// <param name="plainText">Plain text.</param>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// The bas e64 path.
        /// </summary>
        /// <returns>The base64.</returns>
        /// <param name="path">Path.</param>
        public static string GetBase64FromPath(string path)
        {
            // Unlike the stream routines, file read errors propagate to the caller.
            var bytes = System.IO.File.ReadAllBytes(path);
            return bytes.BytesToBase64String();
        }
    }
}
