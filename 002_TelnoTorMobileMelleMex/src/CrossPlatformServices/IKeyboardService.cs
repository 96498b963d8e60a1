/*
 * Platform service contract that tells whether the on-screen keyboard is showing.
 */
namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public interface IKeyboardService
    {
        bool IsKeyboardShown();
    }
}
