// Stand-in for PCLStorage (package PCLStorage): a file.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFile
    {
        Task<Stream> OpenAsync(FileAccess fileAccess);
    }
}
