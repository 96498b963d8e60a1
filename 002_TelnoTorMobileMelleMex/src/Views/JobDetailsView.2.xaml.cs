/*
 * Loads the JobDetailsView markup at runtime and binds the requiredItems field to the StackLayout
 * of that name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Converters;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Views
{
	public partial class JobDetailsView : ScrollView
	{
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::TelnoTor.Mobile.MelleMex.Views.JobDetailsView));
            // This must follow LoadFromXaml, because the named element exists only once the markup
            // has been loaded.
            requiredItems = this.FindByName<global::Xamarin.Forms.StackLayout>("requiredItems");
        }
    }
}
