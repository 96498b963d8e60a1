// Stand-in for Xam.Plugin.Media (assembly Plugin.Media): with no phone gallery here, the gallery is the
// user's Pictures folder, and picking takes its newest photo.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    class PicturesFolderMedia : IMedia
    {
        static readonly string[] PhotoExtensions = { ".jpg", ".jpeg", ".png" };

        static string Folder => Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        public bool IsPickPhotoSupported => !string.IsNullOrEmpty(Folder) && Directory.Exists(Folder);

        public Task<MediaFile> PickPhotoAsync()
        {
            var newest = IsPickPhotoSupported
                ? new DirectoryInfo(Folder).GetFiles()
                    .Where(f => PhotoExtensions.Contains(f.Extension.ToLowerInvariant()))
                    .OrderByDescending(f => f.LastWriteTimeUtc)
                    .FirstOrDefault()
                : null;
            return Task.FromResult(newest == null ? null : new MediaFile(newest.FullName));
        }
    }
}
