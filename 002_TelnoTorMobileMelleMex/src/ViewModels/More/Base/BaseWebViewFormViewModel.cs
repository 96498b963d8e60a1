/*
 * Abstract base for web-view form view models; Title and Url have no backing value here, so both
 * read null unless a subclass overrides them.
 */
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.ViewModels.More;
using static System.Net.WebUtility;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Base
{
    public abstract class BaseWebViewFormViewModel : BaseViewModel
    {
        protected BaseWebViewFormViewModel() : base() { }

        public virtual string Title { get; }

        public virtual string Url { get; }

    }
}
