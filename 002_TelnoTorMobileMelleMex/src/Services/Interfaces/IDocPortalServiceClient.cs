using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Services.Interfaces
{
    public interface IDocPortalServiceClient
    {
        /// <summary>
        /// Gets url for direct login to the DocPortal app
        /// </summary>
        /// <returns>Url for DocPortal</returns>
        Task<string> GetDocPortalUrlAsync();
    }
}
