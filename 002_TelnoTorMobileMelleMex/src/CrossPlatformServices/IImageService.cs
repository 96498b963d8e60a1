using System.IO;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Image work that needs the platform's image codecs and pickers.
    /// </summary>
    public interface IImageService
    {
        /// <summary>
        /// Reads the image at pathName, scaled down until it fits in maxSize bytes.
        /// </summary>
        Task<MemoryStream> LoadImage(string pathName, long maxSize);

        /// <summary>
        /// Takes the images the user picked in the platform's gallery (the platform's result data).
        /// </summary>
        void HandleMultipleImageSelection(object data);
    }
}
