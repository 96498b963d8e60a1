// Stand-in for Xam.Plugin.Media (assembly Plugin.Media): the device's photo gallery.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new PicturesFolderMedia();
    }
}
