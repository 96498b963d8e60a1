/*
 * Platform service contract that opens the device's map at an address.
 */
namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public interface IMapService
    {
        void OpenMap(string address);
    }
}
