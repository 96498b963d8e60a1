// Stand-in for Xam.Plugin.Media (assembly Plugin.Media): picking a photo.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }

        /// <summary>
        /// Null when no photo was picked.
        /// </summary>
        Task<MediaFile> PickPhotoAsync();
    }
}
