// Stand-in for PCLStorage (package PCLStorage): IFileSystem, IFolder and IFile over System.IO. The local
// storage is the user's local application-data folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    class DesktopFileSystem : IFileSystem
    {
        public IFolder LocalStorage { get; } =
            new FileSystemFolder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));

        public Task<IFile> GetFileFromPathAsync(string path)
        {
            return Task.FromResult<IFile>(File.Exists(path) ? new FileSystemFile(path) : null);
        }
    }

    class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// The collision option is ignored here: FileMode.Create always empties an existing file.
        /// PCLStorage instead fails, opens, renames or replaces it, as the option asks.
        /// </summary>
        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            Directory.CreateDirectory(Path);
            var path = System.IO.Path.Combine(Path, desiredName);
            using (new FileStream(path, FileMode.Create, System.IO.FileAccess.Write)) { }
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            var result = File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                : ExistenceCheckResult.NotFound;
            return Task.FromResult(result);
        }
    }

    class FileSystemFile : IFile
    {
        readonly string path;

        public FileSystemFile(string path)
        {
            this.path = path;
        }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            Stream stream = fileAccess == FileAccess.Read
                ? new FileStream(path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read)
                : new FileStream(path, FileMode.Open, System.IO.FileAccess.ReadWrite);
            return Task.FromResult(stream);
        }
    }
}
