/*
 * Backs a form that collects a new prospect's contact and site details, reports whether the
 * required fields are filled, and sends them as one lead record. The editable property setters
 * ignore a value equal to the stored one, store the new value and raise change notifications; most
 * also raise HasValidInput so bound controls re-read that computed flag. The constructor runs
 * Init, which builds the send command and fills the site type and state choice lists. Sending
 * copies the current field values into a local lead object, posts it through a resolved service,
 * then returns to the tab root and clears IsBusy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    /// <summary>
    /// NotifyPropertyChanged, GetThrottledCommand, IsBusy and GoToTabRoot are inherited members
    /// used here without being defined in this class.
    /// </summary>
    internal class AddProspectViewModel : MoreStateBaseViewModel
    {
        private string _name;
        
        public string Name
        {
            get { return this._name; }
            set
            {
                // The comparison is ordinal, so a change only in letter case, such as "main st" to
                // "Main St", still counts as a change and is stored and announced.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._name = value;
                // HasValidInput has no backing field and is recomputed on every read, so it must
                // be announced whenever a field it checks changes; here it is raised before Name
                // itself.
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("Name");
            }
        }

        private string _address;

        public string Address
        {
            get { return this._address; }
            set
            {
                if (string.Equals(this._address, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._address = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("Address");
            }
        }

        private string _city;
        
        public string City
        {
            get { return this._city; }
            set
            {
                if (string.Equals(this._city, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._city = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("City");
            }
        }

        private string _zipCode;

        public string ZipCode
        {
            get { return this._zipCode; }
            set
            {
                if (string.Equals(this._zipCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._zipCode = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("ZipCode");
            }
        }

        private string _phone;

        public string Phone
        {
            get { return this._phone; }
            set
            {
                if (string.Equals(this._phone, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._phone = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("Phone");
            }
        }

        private string _selectedSiteType;

        public string SelectedSiteType
        {
            get
            {
                return this._selectedSiteType;
            }
            set
            {
                if (string.Equals(this._selectedSiteType, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._selectedSiteType = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("SelectedSiteType");
            }
        }

        private IEnumerable _siteTypes;

        public IEnumerable SiteTypes
        {
            get { return this._siteTypes; }
            set
            {
                // object.Equals compares the collection instances, not their items, so assigning a
                // new list with the same entries still replaces the old one and raises the
                // notification.
                if (Equals(this._siteTypes, value))
                {
                    return;
                }

                this._siteTypes = value;
                this.NotifyPropertyChanged("SiteTypes");
            }
        }

        private string _comment;
        /// <summary>
        /// Comment is one of the fields HasValidInput requires, and it ends up after the previous
        /// company name inside the lead's single comment text.
        /// </summary>
        public string Comment
        {
            get
            {
                return this._comment;
            }
            set
            {
                if (string.Equals(this._comment, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._comment = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("Comment");
            }
        }

        private string _selectedState;

        public string SelectedState
        {
            get
            {
                return this._selectedState;
            }
            set
            {
                if (string.Equals(this._selectedState, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._selectedState = value;
                this.NotifyPropertyChanged("HasValidInput");
                this.NotifyPropertyChanged("SelectedState");
            }
        }

        private IEnumerable _states;

        public IEnumerable States
        {
            get { return this._states; }
            set
            {
                if (Equals(this._states, value))
                {
                    return;
                }

                this._states = value;
                this.NotifyPropertyChanged("States");
            }
        }

        private string _email;

        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if (string.Equals(this._email, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._email = value;
                // Email raises only its own notification because HasValidInput does not check it,
                // so it may stay empty when sending.
                this.NotifyPropertyChanged("Email");
            }
        }

        private ICommand _sendCommand;

        public ICommand SendCommand
        {
            get { return this._sendCommand; }
            // The setter is private; Init is the only place in this class that assigns the
            // command.
            private set
            {
                if (Equals(this._sendCommand, value))
                {
                    return;
                }

                this._sendCommand = value;
                this.NotifyPropertyChanged("SendCommand");
            }
        }

        public bool HasValidInput
        {
            get
            {
                // All eight fields must contain at least one non-whitespace character; for example
                // a City of "   " makes the result false. Email and OldAlarmCompanyNameValue are
                // not checked.
                return !string.IsNullOrWhiteSpace(this.Name)
                    && !string.IsNullOrWhiteSpace(this.Address)
                    && !string.IsNullOrWhiteSpace(this.City)
                    && !string.IsNullOrWhiteSpace(this.ZipCode)
                    && !string.IsNullOrWhiteSpace(this.Phone)
                    && !string.IsNullOrWhiteSpace(this.SelectedSiteType)
                    && !string.IsNullOrWhiteSpace(this.SelectedState)
                    && !string.IsNullOrWhiteSpace(this.Comment);
            }
        }

        /// <summary>
        /// This value is never sent as its own field; Init folds it into the lead's comment text.
        /// </summary>
        private string _oldAlarmCompanyNameValue;

        public string OldAlarmCompanyNameValue
        {
            get
            {
                return this._oldAlarmCompanyNameValue;
            }
            set
            {
                if (String.Equals(this._oldAlarmCompanyNameValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._oldAlarmCompanyNameValue = value;
                this.NotifyPropertyChanged("OldAlarmCompanyNameValue");
            }
        }
        
        public AddProspectViewModel()
        {
            // Init runs during construction, so the command and both choice lists already exist
            // when bindings first read them.
            this.Init();
        }

        protected void Init()
        {
            // IsBusy is set before the lead is built and stays true until navigation has been
            // requested.
            SendCommand = GetThrottledCommand(async () =>
            {
                this.IsBusy = true;
                // String concatenation treats null as empty: with OldAlarmCompanyNameValue null
                // and Comment "Call after 5", leadComment becomes "Previous Alarm Company: ; Other
                // Comments: Call after 5".
                var lead = new Models.Local.LeadEntryLocal
                {
                    leadAddress = this.Address,
                    leadCity = this.City,
                    leadComment = "Previous Alarm Company: " + this.OldAlarmCompanyNameValue + "; Other Comments: " + this.Comment,
                    leadName = this.Name,
                    leadPhone = this.Phone,
                    leadSiteType = this.SelectedSiteType,
                    leadState = this.SelectedState,
                    leadZipCode = this.ZipCode,
                    leadEmail = this.Email
                };
                // The two notify flags are combined with bitwise OR so both options reach the
                // service. Navigation and clearing IsBusy run only after this await completes; an
                // exception from the post leaves both unrun.
                await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(lead, PostObjectNotifyOption.Notification | PostObjectNotifyOption.Toast, false);
                this.GoToTabRoot();
                this.IsBusy = false;
            });

            // The site type choices are fixed to these two entries.
            this.SiteTypes = new List<string>
            {
                "Commercial",
                "Residential"
            };

            // The pipe-separated codes are upper-cased, split on '|' with empty pieces dropped,
            // then sorted with the default string comparer; for example "wa|or" becomes "OR",
            // "WA". The result is a lazy ordered sequence, so the split and sort run again each
            // time it is enumerated.
            this.States = "wa|or|ca|ak|nv|id|ut|az|hi|mt|wy|co|nm|nd|sd|ne|ks|ok|tx|mn|ia|mo|ar|la|wi|il|ms|mi|in|ky|tn|al|fl|ga|sc|nc|oh|wv|va|pa|ny|vt|me|nh|ma|ri|ct|nj|de|md|dc".ToUpper().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(x => x);

        }
    }
}
