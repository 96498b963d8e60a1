using Android.App;
using TechPortal.Droid.Listeners;

namespace TechPortal.Droid.Renderers
{
    internal partial class ModalNavigationPageRenderer
    {
        /// <summary>
        /// At the root of the modal stack the toolbar gets a back arrow that acts as the device Back
        /// button, so the page's own back handling runs before the modal closes. Deeper pages keep
        /// the arrow and handler that the base renderers set.
        /// </summary>
        private void UpdateToolbar()
        {
            if (_toolbar == null || IsNotRoot)
                return;

            _toolbar.SetNavigationIcon(Resource.Drawable.abc_ic_ab_back_material);
            _toolbar.SetNavigationOnClickListener(new GenericClickListener(() => (Context as Activity)?.OnBackPressed()));
        }
    }
}
