/*
 * Dials a phone number given as a string and returns a bool.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Interfaces
{
    public interface IDialer
    {
        bool Dial(string number);
    }
}
