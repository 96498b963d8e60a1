// Stand-in for Xamarin.Essentials (package Xamarin.Essentials): FilePicker and the file it returns. The
// user picks by typing a file path on the input (an empty line cancels the pick).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        public static async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var types = options?.FileTypes?.Value;
            Console.WriteLine($"[device] pick a file: {options?.PickerTitle} ({string.Join(" ", types ?? Enumerable.Empty<string>())}); type its path, empty to cancel");

            // Read off the main thread, so the app goes on drawing while the user picks.
            var path = await Task.Run(() => Console.ReadLine()).ConfigureAwait(false);
            if (string.IsNullOrWhiteSpace(path))
                return null;

            return new FileResult(path.Trim());
        }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public class FilePickerFileType
    {
        readonly IDictionary<DevicePlatform, IEnumerable<string>> fileTypes;

        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            this.fileTypes = fileTypes;
        }

        internal IEnumerable<string> Value =>
            fileTypes.TryGetValue(DeviceInfo.Platform, out var types) ? types : Enumerable.Empty<string>();
    }

    public abstract class FileBase
    {
        readonly string fullPath;

        internal FileBase(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public string FileName => Path.GetFileName(fullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(fullPath));
    }

    public class FileResult : FileBase
    {
        internal FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }
}
