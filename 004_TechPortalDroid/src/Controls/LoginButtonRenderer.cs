/*
 * Renderer registered for LoginButton. After each IsEnabled change, it copies the element's
 * current background and text colors onto the native button.
 */
using System.ComponentModel;
using Android.Content;
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelnoTor.Mobile.MelleMex.Controls.LoginButton), typeof(TechPortal.Droid.Controls.LoginButtonRenderer))]
namespace TechPortal.Droid.Controls
{
	public class LoginButtonRenderer : ButtonRenderer
	{
		public LoginButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Only IsEnabled changes trigger the copy, and only when the element really is a
			// LoginButton.
			if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
			{
				if (Element is LoginButton checkBoxElementEntry)
				{
					Control.SetBackgroundColor(checkBoxElementEntry.BackgroundColor.ToAndroid());
					Control.SetTextColor(checkBoxElementEntry.TextColor.ToAndroid());
				}
			}
		}
	}
}
