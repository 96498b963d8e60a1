/*
 * Declares page-load hooks in both asynchronous and synchronous forms.
 */
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
    internal interface ITabRootViewModel
    {
        Task OnPageLoadAsync();

        void OnPageLoad();
    }
}
