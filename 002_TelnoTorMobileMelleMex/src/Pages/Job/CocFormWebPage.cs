/*
 * Builds a Xamarin.Forms job page from compiled XAML and leaves the base template step empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CocFormWebPage : BaseJobPage
    {
        public CocFormWebPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty override, so this page sets no template of its own.
        /// </summary>
        protected override void SetTemplate()
        {
            
        }
    }
}
