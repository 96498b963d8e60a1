/*
 * Declares asynchronous initialization that takes any number of untyped arguments.
 */
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
    public interface IInitializable
    {
        Task InitializeAsync(params object[] args);
    }
}
