// Stand-in for PCLStorage (package PCLStorage): the app's storage and files reached by path.
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFileSystem
    {
        IFolder LocalStorage { get; }

        /// <summary>
        /// Null when no file is at the path.
        /// </summary>
        Task<IFile> GetFileFromPathAsync(string path);
    }
}
