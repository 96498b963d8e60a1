/*
 * Runs the form for adding a new contact to the site of a technician's job. Input properties raise
 * change notifications, and only LastName controls whether saving is allowed. Saving can first
 * check that the PIN is free at the site. It then turns the chosen descriptions into ids using the
 * lookup lists from ContactsBaseViewModel, builds a ContactLocal through GetContact, posts it and
 * navigates back. Title, Init, IsPinToCheck and GetContact are virtual, and firstPhoneSeqNo is
 * protected, so a derived view model can reuse the same flow with other behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class AddContactViewModel : ContactsBaseViewModel
    {
        public virtual string Title => Texts.AddContactPageNewContact;

        public string FirstName
        {
            get => firstName;
            set
            {
                if (string.Equals(firstName, value)) return;

                firstName = value;
                NotifyPropertyChanged();
            }
        }

        public string LastName
        {
            get => lastName;
            set
            {
                if (string.Equals(lastName, value)) return;

                lastName = value;
                // LastName is the only input that IsValid reads. So only this setter raises
                // IsValid and CanSubmitContact and refreshes the save command's CanExecute.
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(CanSubmitContact));
                NotifyPropertyChanged();
                (SaveContactCommand as Xamarin.Forms.Command)?.ChangeCanExecute();
            }
        }

        public string ContactType
        {
            get => contactType;
            set
            {
                if (string.Equals(contactType, value)) return;

                contactType = value;
                NotifyPropertyChanged();
            }
        }

        public string Relationship
        {
            get => relationship;
            set
            {
                if (string.Equals(relationship, value)) return;

                relationship = value;
                NotifyPropertyChanged();
            }
        }

        public string PIN
        {
            get => pin;
            set
            {
                if (string.Equals(pin, value)) return;

                pin = value;
                NotifyPropertyChanged();
            }
        }

        public string AuthorityLevel
        {
            get => authorityLevel;
            set
            {
                if (string.Equals(authorityLevel, value)) return;

                authorityLevel = value;
                NotifyPropertyChanged();
            }
        }

        public string FirstPhone
        {
            get => firstPhone;
            set
            {
                // Uses plain == on strings, which compares the text the same way string.Equals
                // does above.
                if (firstPhone == value) return;
                firstPhone = value;
                NotifyPropertyChanged();
                (AddPhoneCommand as Xamarin.Forms.Command)?.ChangeCanExecute();
            }
        }

        public string FirstPhoneType
        {
            get => firstPhoneType;
            set
            {
                if (string.Equals(firstPhoneType, value)) return;

                firstPhoneType = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the phones after the first one. The list instance never changes, and a List raises
        /// no change notifications, so edits are announced through AdditionalPhonesChanged.
        /// </summary>
        public List<PhoneInfoMobileModel> AdditionalPhones { get; }

        public event EventHandler AdditionalPhonesChanged;

        protected void OnAdditionalPhonesChanged()
        {
            AdditionalPhonesChanged?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// A last name that is empty or only whitespace makes the form invalid. No other field is
        /// required.
        /// </summary>
        public override bool IsValid => !string.IsNullOrWhiteSpace(LastName);

        public bool CanSubmitContact => !IsBusy && IsValid;

        public override bool IsBusy => base.IsBusy;

        /// <summary>
        /// Init runs before AdditionalPhones is created, so an override of Init sees
        /// AdditionalPhones as null. GetContact copies the -1 in firstPhoneSeqNo into the first
        /// phone's Seqno.
        /// </summary>
        public AddContactViewModel(TechJobModel job) : base(job)
        {
            Init();

            AdditionalPhones = new List<PhoneInfoMobileModel>();
            firstPhoneSeqNo = -1;
        }

        protected virtual void Init()
        {
            // The throttled command can only run while CanSubmitContact is true, which means not
            // busy and LastName not blank.
            SaveContactCommand = GetThrottledCommand(() =>
            {
                OnSaveContact();
            }, () => CanSubmitContact);
        }

        public ICommand SaveContactCommand
        {
            get => saveContactCommand;
            set
            {
                if (Equals(saveContactCommand, value)) return;
                saveContactCommand = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Sets the busy flag and checks the PIN when IsPinToCheck is true. It maps the lookups,
        /// builds and posts the contact, then goes back. Any exception is passed to ReportService
        /// and not rethrown. The finally block clears IsBusy on every path, including the early
        /// return after a taken PIN.
        /// </summary>
        protected async Task OnSaveContact()
        {
            try
            {
                IsBusy = true;
                var contactService = new ContactServiceClient();
                // A new PIN must be free at this job's site. On failure, the busy flag is cleared
                // and the alert is shown on the main thread, and nothing is posted.
                if (IsPinToCheck && !await contactService.CheckContactPin(PIN, techJob.SiteNo))
                {
                    EssentialsService.InvokeOnMainThread(async () =>
                    {
                        IsBusy = false;
                        await PopupService.ShowAlert(Texts.AddContactPagePinAlreadyInUse);
                    });
                    return;
                }

                // Each lookup turns a display description into its id. If the list is null or no
                // description matches, the raw text is sent instead. For example, a ContactType of
                // "Owner" with no matching descr is sent as "Owner", and a null ContactType
                // becomes an empty string.
                string contactTypeId = ContactTypes?.FirstOrDefault(x => x.descr == ContactType)?.ctactype_id ??
                                       ContactType ?? string.Empty;
                string relationId = Relationships?.FirstOrDefault(x => x.descr == Relationship)?.relation_id ??
                                    Relationship ?? string.Empty;
                string authorityId = AuthorityLevels?.FirstOrDefault(x => x.descr == AuthorityLevel)?.auth_id ??
                                     AuthorityLevel ?? string.Empty;

                ContactLocal contact = GetContact(contactTypeId, relationId, authorityId);

                // The posting call's result is not awaited. It asks for both a notification and a
                // toast, and navigation back follows at once.
                DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(contact,
                    Models.Enums.PostObjectNotifyOption.Notification | Models.Enums.PostObjectNotifyOption.Toast);

                await BackAsync();
            }
            catch (System.Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Whether the PIN is checked for use at the site before saving.
        /// </summary>
        protected virtual bool IsPinToCheck => true;

        /// <summary>
        /// Builds the contact with the first phone always listed first, even when FirstPhone is
        /// empty, followed by any additional phones. Phone type descriptions are replaced by their
        /// ids, and an unmatched type becomes an empty string rather than keeping its text. The
        /// additional entries are the same objects as in AdditionalPhones, so after a call those
        /// entries hold ids in PhoneType.
        /// </summary>
        protected virtual ContactLocal GetContact(string contactType, string relation, string authority)
        {
            var additionalPhones = new List<PhoneInfoModel>
            {
                new PhoneInfoModel
                {
                    Phone = FirstPhone,
                    PhoneType = FirstPhoneType,
                    Seqno = firstPhoneSeqNo
                }
            };
            if (AdditionalPhones?.Any() ?? false) additionalPhones.AddRange(AdditionalPhones);

            foreach (var item in additionalPhones)
            {
                item.PhoneType = PhoneTypes?.FirstOrDefault(x => x.descr == item.PhoneType)?.phonetype_id ??
                                 string.Empty;
            }

            // A ContactNo of -1 and empty Phones and DeletedPhones lists describe a brand-new
            // contact, so every phone goes into InsertedPhones. Text fields are trimmed, and JobNo
            // falls back to 0 when techJob is null.
            return new ContactLocal
            {
                ContactNo = -1,
                SiteNo = techJob.SiteNo,
                FirstName = FirstName?.Trim(),
                LastName = LastName?.Trim(),
                ContactType = contactType?.Trim(),
                Relationship = relation?.Trim(),
                PIN = PIN?.Trim(),
                AuthorityLevel = authority?.Trim(),
                Phones = new List<PhoneInfoModel>(),
                DeletedPhones = new List<PhoneInfoModel>(),
                InsertedPhones = additionalPhones,
                JobNo = techJob?.JobNo ?? 0,
            };
        }

        public ICommand AddPhoneCommand
        {
            get => addPhoneCommand;
            set
            {
                if (Equals(addPhoneCommand, value)) return;
                addPhoneCommand = value;
                NotifyPropertyChanged();
            }
        }

        private string firstName;
        private string lastName;
        private string contactType;
        private string relationship;
        private string pin;
        private string authorityLevel;
        private string firstPhone;
        private string firstPhoneType;
        /// <summary>
        /// Protected so a derived view model can supply the sequence number of an existing first
        /// phone instead of -1.
        /// </summary>
        protected int firstPhoneSeqNo;
        private ICommand saveContactCommand;
        private ICommand addPhoneCommand;
    }
}
