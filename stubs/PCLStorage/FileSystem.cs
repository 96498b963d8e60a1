// Stand-in for PCLStorage (package PCLStorage): the file system over System.IO.
namespace PCLStorage
{
    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DesktopFileSystem();
    }
}
