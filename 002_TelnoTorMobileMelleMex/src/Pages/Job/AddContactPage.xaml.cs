/*
 * Keeps one editable row per additional phone of the bound view model on a contact-entry page,
 * holding the model list and the on-screen rows in step. Adding a phone appends both a model and a
 * row. Removing one first asks for confirmation in an action sheet, then drops the model and the
 * row at the same index. After either change, every phone's display number and last-row flag are
 * recomputed. All rows are rebuilt when the view model raises its phones-changed event, or when a
 * new binding context arrives with a phone count that differs from the row count.
 */
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

using Texts = TelnoTor.Mobile.MelleMex.Resources.Texts;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddContactPage : BaseJobPage
    {
        /// <summary>
        /// Row views kept in the same order as ViewModel.AdditionalPhones; removal relies on index
        /// i here matching index i of the model list.
        /// </summary>
        private readonly List<View> additionalPhonesContainerList;

        private AddContactViewModel ViewModel => BindingContext as AddContactViewModel;

        public void AddPhone()
        {
            if (ViewModel is null)
            {
                return;
            }

            List<PhoneInfoMobileModel> phones = ViewModel.AdditionalPhones;

            if (phones.Count > 0)
            {
                phones.Last().IsNotLast = true;
            }

            var newPhone = new PhoneInfoMobileModel
            {
                Seqno = -1,
                Sequence = phones.Count + 1,
                IsNotLast = false
            };

            phones.Add(newPhone);

            for (var i = 0; i < phones.Count; i++)
            {
                var phone = phones[i];
                // With a single phone, Sequence is null, so its title shows no number; with three
                // phones, they get 1, 2 and 3, and only the third has IsNotLast false.
                phone.Sequence = i == 0 && phones.Count == 1 ? null : (int?)i + 1;
                phone.IsNotLast = i < phones.Count - 1;
            }

            AddPhoneContainer(newPhone);
        }

        private void AddPhoneContainer(PhoneInfoMobileModel phone)
        {
            var container = new AreaLayout
            {
                BindingContext = phone,
                ActionsCommand = ViewModel.GetThrottledCommand(() => RemoveAdditionalPhone(phone.Sequence))
            };
            container.SetBinding(AreaLayout.TitleProperty, "Sequence", stringFormat: Texts.AddContactPageAdditionalPhone);

            var phoneTypePicker = new FixedTitleBindablePicker
            {
                Title = Texts.AddContactPagePhoneType
            };
            // The explicit page source is needed because the row's binding context is the phone,
            // while the type list lives on the page's view model.
            phoneTypePicker.SetBinding(FixedTitleBindablePicker.ItemsSourceProperty, new Binding("BindingContext.PhoneTypeDescriptions", source: this));
            phoneTypePicker.SetBinding(FixedTitleBindablePicker.SelectedItemProperty, "PhoneType", BindingMode.TwoWay);

            var phoneNumberEntry = new FixedTitleEntry
            {
                Title = Texts.PhoneNo,
                IsUnderlined = false,
                MaxLength = 16
            };

            container.Children.Add(phoneTypePicker);
            phoneNumberEntry.SetBinding(FixedTitleEntry.TextProperty, "Phone", BindingMode.TwoWay);
            container.Children.Add(phoneNumberEntry);
            additionalPhonesContainerList.Add(container);
            // The tracking list is updated at once, but the visual child is only queued for the
            // main thread.
            Device.BeginInvokeOnMainThread(() => additionalPhonesContainer.Children.Add(container));
        }

        public async Task RemoveAdditionalPhone(object p)
        {
            // A null argument becomes "1"; text that fails to parse leaves the index at 0, which
            // fails the range check below and removes nothing. Example: p = 2 with three phones
            // gives listIndex 1.
            int.TryParse(p?.ToString() ?? "1", out int additionalPhoneIndex);
            List<PhoneInfoMobileModel> additionalPhones = ViewModel.AdditionalPhones;

            if (additionalPhones?.Count > 0 && additionalPhoneIndex <= additionalPhones.Count && additionalPhoneIndex > 0)
            {
                // With one phone, the caption carries no number, matching its unnumbered title.
                string suffix = additionalPhones?.Count < 2 ? string.Empty : $" {additionalPhoneIndex}";
                string deleteCaption = string.Format(Texts.AddContactPageDeleteAdditionalPhone, suffix);
                var actionItems = new List<ActionItem> { new ActionItem { Text = deleteCaption } };

                // Any answer other than the delete caption, including dismissing the sheet, leaves
                // the phones untouched.
                if (await PopupService.DisplayActionSheet(null, actionItems) != deleteCaption)
                {
                    return;
                }

                int listIndex = additionalPhoneIndex - 1;
                additionalPhones.RemoveAt(listIndex);
                for (var i = 0; i < additionalPhones.Count; i++)
                {
                    additionalPhones[i].Sequence = i == 0 && additionalPhones.Count == 1 ? null : (int?)i + 1;
                    additionalPhones[i].IsNotLast = i < additionalPhones.Count - 1;
                }

                var container = additionalPhonesContainerList[listIndex];
                additionalPhonesContainerList.RemoveAt(listIndex);
                Device.BeginInvokeOnMainThread(() => additionalPhonesContainer.Children.Remove(container));
            }
        }

        public AddContactPage()
        {
            InitializeComponent();
            additionalPhonesContainerList = new List<View>();
        }

        protected override void SetToolbarItems()
        {
            base.SetToolbarItems();

            var addButton = new ToolbarItem
            {
                Text = Texts.ButtonSave
            };

            addButton.SetBinding(MenuItem.CommandProperty, "SaveContactCommand");
            ToolbarItems.Add(addButton);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (ViewModel is null)
            {
                return;
            }

            if (ViewModel.AddPhoneCommand == null)
            {
                // The command is only created when missing, so rebinding the same view model keeps
                // its existing command; adding is enabled only while the first phone has
                // non-whitespace text.
                ViewModel.AddPhoneCommand = ViewModel.GetThrottledCommand(AddPhone, () => !string.IsNullOrWhiteSpace(ViewModel.FirstPhone));
            }

            ResubscribeAdditionalPhonesChanged();

            // Rows are rebuilt only when the counts differ, for example when a view model arrives
            // with two phones while the page shows none.
            if (ViewModel.AdditionalPhones?.Count != additionalPhonesContainerList.Count)
            {
                RefreshAdditionalPhones();
            }
        }

        private void ResubscribeAdditionalPhonesChanged()
        {
            // Removing before adding keeps a single subscription, even though this runs from both
            // OnBindingContextChanged and OnAppearing.
            ViewModel.AdditionalPhonesChanged -= AdditionalPhonesChanged;
            ViewModel.AdditionalPhonesChanged += AdditionalPhonesChanged;
        }

        private void AdditionalPhonesChanged(object sender, EventArgs e)
        {
            RefreshAdditionalPhones();
        }

        private void RefreshAdditionalPhones()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Both collections are cleared first; each AddPhoneContainer call then queues its
                // own Add, so the rows are appended after the clear.
                additionalPhonesContainer.Children.Clear();
                additionalPhonesContainerList.Clear();
                foreach (var phone in ViewModel.AdditionalPhones)
                {
                    AddPhoneContainer(phone);
                }
            });
        }

        protected override void OnAppearing()
        {
            ResubscribeAdditionalPhonesChanged();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.AdditionalPhonesChanged -= AdditionalPhonesChanged;
        }
    }
}
