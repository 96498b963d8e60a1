// Stand-in for Xam.Plugin.Media (assembly Plugin.Media): a picked photo.
using System;

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public void Dispose() { }
    }
}
