/*
 * Loads four lookup tables from local storage (contact types, relationships, authority levels and
 * phone types) and exposes each one both as a model list and as an observable collection of its
 * descr texts. Setting a list raises change notices for its description collection and for
 * ShouldStartSyncProgress. Each description getter then reconciles its collection in place through
 * RefreshDescriptions. GetRemoteData downloads missing contact and phone types into storage. The
 * constructor creates the description collections before loading begins, and because the list
 * setters are private, the lists are assigned only in GetLocalData.
 */
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal abstract class ContactsBaseViewModel : JobStateBaseViewModel
    {
        private List<ContactTypeModel> contactTypesValue;

        public List<ContactTypeModel> ContactTypes
        {
            get => contactTypesValue;
            private set
            {
                // Equals on two lists compares references, so assigning any new list counts as a
                // change, even one with equal contents. The description collection and
                // ShouldStartSyncProgress are notified before the list itself.
                if (Equals(ContactTypes, value))
                    return;

                contactTypesValue = value;

                NotifyPropertyChanged(nameof(ContactTypeDescriptions));
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));

                NotifyPropertyChanged(nameof(ContactTypes));
            }
        }

        private ObservableCollection<string> contactTypeDescriptions;
        public ObservableCollection<string> ContactTypeDescriptions
        {
            get
            {
                // Each read reconciles the same collection instance with the current list instead
                // of replacing it, so a bound view keeps its collection. The notice sent from the
                // list setter is what prompts bound views to read this property again and so
                // reconcile it.
                RefreshDescriptions(contactTypeDescriptions, ContactTypes?.Select(c => c.descr));
                return contactTypeDescriptions;
            }
        }

        private List<ContactRelationModel> relationshipsValue;

        public List<ContactRelationModel> Relationships
        {
            get => relationshipsValue;
            private set
            {
                if (Equals(Relationships, value))
                    return;

                relationshipsValue = value;

                NotifyPropertyChanged(nameof(RelationshipDescriptions));
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));

                NotifyPropertyChanged(nameof(Relationships));
            }
        }

        public ObservableCollection<string> relationshipDescriptions;
        public ObservableCollection<string> RelationshipDescriptions
        {
            get
            {
                RefreshDescriptions(relationshipDescriptions, Relationships?.Select(c => c.descr));
                return relationshipDescriptions;
            }
        }

        private List<ContactAuthorityLevelModel> authorityLevelsValue;
        public List<ContactAuthorityLevelModel> AuthorityLevels
        {
            get => authorityLevelsValue;
            private set
            {
                if (Equals(AuthorityLevels, value))
                    return;

                authorityLevelsValue = value;

                NotifyPropertyChanged(nameof(AuthorityLevelDescriptions));
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));

                NotifyPropertyChanged(nameof(AuthorityLevels));
            }
        }

        private ObservableCollection<string> authorityLevelDescriptions;
        public ObservableCollection<string> AuthorityLevelDescriptions
        {
            get
            {
                RefreshDescriptions(authorityLevelDescriptions, AuthorityLevels?.Select(c => c.descr));
                return authorityLevelDescriptions;
            }
        }
        private List<PhoneTypeModel> phoneTypesValue;
        public List<PhoneTypeModel> PhoneTypes
        {
            get => phoneTypesValue;
            private set
            {
                if (Equals(PhoneTypes, value))
                    return;

                phoneTypesValue = value;

                NotifyPropertyChanged(nameof(PhoneTypeDescriptions));
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));

                NotifyPropertyChanged(nameof(PhoneTypes));
            }
        }

        private ObservableCollection<string> phoneTypeDescriptions;
        public ObservableCollection<string> PhoneTypeDescriptions
        {
            get
            {
                RefreshDescriptions(phoneTypeDescriptions, PhoneTypes?.Select(c => c.descr));
                return phoneTypeDescriptions;
            }
        }

        /// <summary>
        /// The four collections must exist before any description getter runs, because
        /// RefreshDescriptions throws on a null collection.
        /// </summary>
        protected ContactsBaseViewModel(TechJobModel job)
        {
            techJob = job;
            contactTypeDescriptions = new ObservableCollection<string>();
            relationshipDescriptions = new ObservableCollection<string>();
            authorityLevelDescriptions = new ObservableCollection<string>();
            phoneTypeDescriptions = new ObservableCollection<string>();

            // Loading starts from the constructor, once techJob is set.
            GetSyncedData();
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // The lists start empty rather than null so that, after a failed read,
            // ShouldStartSyncProgress sees an empty table instead of ignoring it.
            var contactTypes = new List<ContactTypeModel>();
            var relationships = new List<ContactRelationModel>();
            var authorityLevels = new List<ContactAuthorityLevelModel>();
            var phoneTypes = new List<PhoneTypeModel>();

            try
            {
                contactTypes = await StorageClient.Get<ContactTypeModel>()
                    .ConfigureAwait(false);

                relationships = await StorageClient.Get<ContactRelationModel>()
                    .ConfigureAwait(false);

                authorityLevels = await StorageClient.Get<ContactAuthorityLevelModel>()
                    .ConfigureAwait(false);

                phoneTypes = await StorageClient.Get<PhoneTypeModel>()
                    .ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
            }
            finally
            {
                // The lists are assigned on the main thread even when a read fails, and awaited, so
                // they are in place when the load goes on. Any table not yet read stays an empty
                // list, which makes ShouldStartSyncProgress true.
                await InvokeOnMainThreadAsync(() =>
                {
                    ContactTypes = contactTypes;
                    Relationships = relationships;
                    AuthorityLevels = authorityLevels;
                    PhoneTypes = phoneTypes;
                    return Task.CompletedTask;
                });
            }
        }

        /// <summary>
        /// A null list makes the comparison null == false, which is false. So a table counts as
        /// missing only once it has been loaded and found empty. For example, before GetLocalData
        /// assigns anything, all four lists are null and this is false.
        /// </summary>
        protected override bool ShouldStartSyncProgress =>
            ContactTypes?.Any() == false ||
            PhoneTypes?.Any() == false ||
            AuthorityLevels?.Any() == false ||
            Relationships?.Any() == false;

        /// <summary>
        /// Only contact types and phone types are fetched here. Each fetch has its own try, so a
        /// failure on one still lets the other run. The fetched rows go to storage, and this method
        /// does not update the lists on this view model.
        /// </summary>
        protected override async Task GetRemoteData(params object[] arg)
        {
            var client = new ContactServiceClient();

            try
            {
                // A null list, meaning not loaded yet, skips the fetch, and so does a non-empty
                // list.
                if (ContactTypes?.Any() == false)
                {
                    var contactTypes = await client.GetContactTypes()
                      .ConfigureAwait(false);

                    await StorageClient.InsertAll(contactTypes)
                       .ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
            }
            try
            {
                if (PhoneTypes?.Any() == false)
                {
                    var phoneTypes = await client.GetPhoneTypes()
                        .ConfigureAwait(false);

                    await StorageClient.InsertAll(phoneTypes)
                        .ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
            }
        }

        /// <summary>
        /// Brings an existing collection in line with a new list of descriptions by removing and
        /// adding items rather than clearing it. Matches compare trimmed text and ignore case. A
        /// null source is treated as empty, so every item is removed.
        /// </summary>
        private void RefreshDescriptions(ObservableCollection<string> descriptionsObservable,
            IEnumerable<string> enumerable)
        {
            if (descriptionsObservable == null)
                throw new ArgumentException($"{nameof(descriptionsObservable)} is null.", nameof(descriptionsObservable));

            var descriptions = enumerable?.ToList() ?? new List<string>();

            // This is materialised with ToList because removing from the collection while
            // enumerating it would throw.
            var descriptionsToRemove = descriptionsObservable.Where(d => descriptions.All(d2 => (d?.Trim() ?? string.Empty)
                                                                    .Equals(d2?.Trim(), StringComparison.OrdinalIgnoreCase) == false)).ToList();

            // This is left lazy, so each candidate is checked against the collection as it stands
            // at that moment, including items added earlier in the loop. As a result, duplicates
            // within the new list are added only once.
            var descriptionsToAdd = descriptions.Where(d => descriptionsObservable.All(d2 => (d?.Trim() ?? string.Empty)
                                                                    .Equals(d2?.Trim(), StringComparison.OrdinalIgnoreCase) == false));

            foreach (var description in descriptionsToRemove)
                descriptionsObservable.Remove(description);

            // New items are appended at the end, so the order can differ from the source. For
            // example, current ["Home"] and new [" home ", "Work"] keep "Home", skip " home " as a
            // match and append "Work", giving ["Home", "Work"].
            foreach (var description in descriptionsToAdd)
                descriptionsObservable.Add(description);
        }
    }
}
