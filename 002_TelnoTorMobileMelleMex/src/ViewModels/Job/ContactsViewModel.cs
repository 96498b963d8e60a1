/*
 * Loads the site's contacts for a job, replaces their code fields with display descriptions,
 * tidies their phone lists and publishes the result through the Contacts property. GetJobContacts
 * does the loading. It runs from GetSyncedDataAsync after the base sync step, and again whenever
 * the add or edit flow calls back. The add and edit commands are created only when the client
 * options allow contact updates; otherwise both properties stay null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using SQLite;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Managers;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    class ContactsViewModel : ContactsBaseViewModel
    {
        List<ContactModel> gnp;

        public ContactsViewModel(TechJobModel job) : base(job)
        {
            if (Configuration.ClientOptions.AllowUpdateContact)
            {
                AddContactCommand = GetThrottledCommand(async () =>
                {
                    // When the add-contact action calls back, the list is reloaded so the new
                    // entry shows up.
                    await ActionSheetService.GoToAction(Models.Constants.ActionTitleConsts.AddContact.Text, async (args) =>
                    {
                        await GetJobContacts();
                    }, techJob);
                });

                EditContactCommand = GetThrottledCommand(async (p) =>
                {
                    // The command parameter p is passed to the edit page after the job. The
                    // callback reloads the list so edits show up.
                    await ShowModalNavViewModelAsync<EditContactViewModel>(async (args) =>
                    {
                        await GetJobContacts();
                    }, techJob, p);
                });
            }
        }

        public List<ContactModel> Contacts
        {
            get => gnp;
            set
            {
                // For lists this is a reference comparison. Assigning the same instance raises no
                // notification, while a newly built list does.
                if (Equals(Contacts, value))
                {
                    return;
                }

                gnp = value;

                NotifyPropertyChanged();
            }
        }
        async Task GetJobContacts()
        {
            InvokeOnMainThread(() => IsBusy = true);
            try
            {
                // Contacts are fetched by the job's site number. Any failure here or in the
                // mapping below is reported and leaves Contacts unchanged.
                var contacts = await DependencyResolutionManager.Resolve<IEventHistoryServiceClient>().GetSiteContactsWithAdditionalPhones(techJob.SiteNo);

                for (int i = 0; i < contacts.Count; i++)
                {
                    ContactModel contact = contacts[i];
                    // Maps the authority code to its description in AuthorityLevels. Both sides
                    // are trimmed and compared ignoring case, and a null code on either side
                    // counts as no match. With no match, the original code is kept.
                    contact.AuthorityLevel = AuthorityLevels?.FirstOrDefault(l =>
                        l.auth_id?.Trim().Equals(contact.AuthorityLevel?.Trim(),
                            StringComparison.OrdinalIgnoreCase) ?? default)?.descr ?? contact.AuthorityLevel;

                    // Unlike the authority level, Relationship becomes null when RelationID has no
                    // match. ContactType below is overwritten with null in the same way.
                    contact.Relationship = Relationships?.FirstOrDefault(l =>
                        l.relation_id?.Trim().Equals(contact.RelationID?.Trim(),
                            StringComparison.OrdinalIgnoreCase) ?? default)?.descr;

                    contact.ContactType = ContactTypes?.FirstOrDefault(l =>
                        l.ctactype_id?.Trim().Equals(contact.ContactType?.Trim(),
                            StringComparison.OrdinalIgnoreCase) ?? default)?.descr;

                    // Drops entries whose Phone is blank, then gives each remaining entry without
                    // a type the default phone label.
                    List<PhoneInfoModel> phones = contact.PhoneNumbers?.Where(p =>
                        !string.IsNullOrWhiteSpace(p.Phone)).ToList();
                    if (phones != null && phones.Any())
                    {
                        foreach (PhoneInfoModel phone in phones)
                        {
                            if (string.IsNullOrWhiteSpace(phone.PhoneType))
                                phone.PhoneType = Texts.PhoneNo;
                        }
                    }

                    // Always assigns a list sorted by Seqno, which is empty when PhoneNumbers was
                    // null. Example: (blank phone, Seqno 1), (Seqno 3), (Seqno 2, no type) become
                    // (Seqno 2, default label), (Seqno 3).
                    contact.PhoneNumbers = (phones ?? new List<PhoneInfoModel>()).OrderBy(p => p.Seqno).ToList();
                }


                // Assigned on the main thread because the change notification drives bound UI.
                InvokeOnMainThread(() => Contacts = contacts);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                InvokeOnMainThread(() => IsBusy = false);
            }

        }

        public ICommand AddContactCommand { get; }

        public ICommand EditContactCommand { get; }

        protected override async Task GetSyncedDataAsync(params object[] arg)
        {
            try
            {
                // IsBusy is set on the caller's thread. GetJobContacts clears it in its own
                // finally, and this finally clears it again together with IsProgress.
                IsBusy = true;
                await GetSyncedDataInternal(arg).ConfigureAwait(false);
                await GetJobContacts().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsProgress = false;
                InvokeOnMainThread(() => IsBusy = false);
            }
        }

    }

}
