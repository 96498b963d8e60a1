/*
 * A job page that loads its compiled XAML layout and adds one Save toolbar button wired to the
 * page's SaveCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SystemConfigurationPage : BaseJobPage
	{
		public SystemConfigurationPage() : base()
		{
			InitializeComponent();
		}

		protected override void SetToolbarItems()
		{
			var saveItem = new ToolbarItem { Text = MelleMex.Resources.Texts.ButtonSave };
			// The command is looked up by name on the page's BindingContext, so the bound view
			// model needs a SaveCommand property.
			saveItem.SetBinding(MenuItem.CommandProperty, "SaveCommand");
			ToolbarItems.Add(saveItem);
		}

	}
}
