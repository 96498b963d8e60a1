/*
 * Hides its image when built and shows it on the first tap; nothing here hides it again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckImageTextCell : BaseCheckImageTextCell
	{
		public CheckImageTextCell()
		{
			InitializeComponent();
			ImageView.Opacity = 0;
		}

		protected override void OnTapped()
		{
			base.OnTapped();
			ImageView.Opacity = 1;
		}
	}
}
