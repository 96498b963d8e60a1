/*
 * Builds one row per phone entry of a contact model into cellView. Each row gets a mail or phone
 * icon and a throttled command, taken from the parent page's view model, that sends mail or dials.
 * On iOS, the cell height comes from a binding.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactCell
    {
        public ContactCell()
		{
			InitializeComponent();

			if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
			{
				// Only on iOS is the height bound, to IosCellHeight on the cell's binding context.
				cellView.SetBinding(Xamarin.Forms.VisualElement.HeightRequestProperty, nameof(Configuration.ClientOptions.IosCellHeight));
			}

			// Rows are built through AsyncHelper with a check on BindingContext and Parent, since
			// AddContact reads both.
			AsyncHelper.WaitForConditionAsync(() => BindingContext == null || Parent == null, () => AddContact(BindingContext as Models.ContactModel));
		}

        private void AddContact(Models.ContactModel contactModel)
        {
			// A null model or null list leaves the cell with no rows.
			if (contactModel?.PhoneNumbers == null) return;

			var phoneCount = contactModel.PhoneNumbers.Count;

			for (int i = 0; i < phoneCount; i++)
			{
				var phone = contactModel.PhoneNumbers[i];

				if (string.IsNullOrWhiteSpace(phone.Phone)) continue;

				// A value matching the email pattern gets the mail icon and the email service; any
				// other value is dialed.
				bool isEmail = Helpers.EmailValidationHelper.EmailAddress.IsMatch(phone.Phone ?? string.Empty);

				// Rows are added in list order.
				cellView.Children.Add(
					new Controls.FixedTitleWithLabelAndButton
						{
							Title = phone.PhoneType,
							Text = phone.Phone,
							Image = (Xamarin.Forms.FileImageSource)(isEmail ? Styles.ImageKeys.SendMail.ThemizeImage() : Styles.ImageKeys.Phone.ThemizeImage()),
							Command = isEmail
								? Parent.GetParentPageViewModel().GetThrottledCommand(
										() => Xamarin.Forms.DependencyService.Get<IEmailService>().Send(
												string.Empty,
												string.Empty,
												new[] { phone.Phone }))
								: Parent.GetParentPageViewModel().GetThrottledCommand(
										async () => await DialHelper.Dial(phone.Phone)),
							IsUnderlined = i < phoneCount - 1
						});
			}
		}
    }
}
