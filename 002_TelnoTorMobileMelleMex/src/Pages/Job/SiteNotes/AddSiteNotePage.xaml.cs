/*
 * A SingleEditorPage subclass whose content comes entirely from its XAML markup.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Job.SiteNotes
{
    public partial class AddSiteNotePage : SingleEditorPage
    {
        public AddSiteNotePage ()
        {
            // Builds the XAML-declared controls, which stay null until this call runs.
            InitializeComponent ();
        }

    }
}
