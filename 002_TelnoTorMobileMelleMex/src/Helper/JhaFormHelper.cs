/*
 * Builds, loads, checks and compares JHA forms for the current employee's jobs. Copy flattens an
 * edited JhaFormModel into a JhaFormDto wrapped in a JhaFormLocal, keeping only checked equipment,
 * custom equipment text and non-empty task hazards. CheckJhaFormAsync finds the employee's On-site
 * job, asks the server (when online) whether its form is submitted, and otherwise falls back to
 * the form stored locally. GetJhaFormModelAsync reads stored rows from SQLite and deserializes
 * their JSON, and GetPreparedJhaForm fills in defaults and equipment groups for editing.
 * GetIsJhaFormConflict uses IsEqualContent to detect differing forms from different employees.
 */
using AutoMapper;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helpers.Translation;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class JhaFormHelper
    {
        /// <summary>
        /// Header fields are copied as they are, while equipment and hazards are filtered below.
        /// The returned JhaFormLocal already has SerializeObject called on it.
        /// </summary>
        internal static JhaFormLocal Copy(this JhaFormModel form)
        {
            var jhaForm = new JhaFormDto
            {
                JobNo = form.JobNo,
                EmpNo = form.EmpNo,
                SeqNo = form.SeqNo,
                AdtDepartment = form.AdtDepartment,
                CreateDate = form.CreateDate,
                EmployeeName = form.EmployeeName,
                JobComments = form.JobComments,
                JobDescription = form.JobDescription,
                PersonalInjury = form.PersonalInjury
            };

            // The equipment lists are created only when the form has groups. Each group adds its
            // free-text CustomItems as one custom entry, plus the Ids of its checked items.
            if (form.RequiredEquipmentItems != null && form.RequiredEquipmentItems.Any())
            {
                jhaForm.RequiredEquipmentItemsIds = new List<int>();
                jhaForm.OtherRequiredEquipmentItems = new List<JhaFormCustomEquipmentItem>();

                foreach (JhaFormProtectiveEquipmentModel group in form.RequiredEquipmentItems)
                {
                    if (!string.IsNullOrWhiteSpace(group.CustomItems))
                    {
                        jhaForm.OtherRequiredEquipmentItems.Add(
                        new JhaFormCustomEquipmentItem
                        {
                            GroupId = group.GroupId,
                            Name = group.CustomItems
                        });
                    }

                    // A group with null Items can still add a custom entry (done above) before it
                    // is skipped.
                    if (group.Items == null)
                        continue;

                    foreach (JhaFormEquipmentItemUiModel item in group.Items)
                    {
                        if (item.Checked)
                        {
                            jhaForm.RequiredEquipmentItemsIds.Add(item.Id);
                        }
                    }
                }

                // Empty lists are replaced by null, so the DTO holds either at least one entry or
                // null, never an empty list. Example: two groups with nothing checked and no
                // custom text leave both properties null.
                if (!jhaForm.RequiredEquipmentItemsIds.Any())
                {
                    jhaForm.RequiredEquipmentItemsIds = null;
                }

                if (!jhaForm.OtherRequiredEquipmentItems.Any())
                {
                    jhaForm.OtherRequiredEquipmentItems = null;
                }
            }

            // Hazard rows whose IsNotEmpty is false are dropped. If every row is empty,
            // TasksHazards is never assigned on the DTO.
            if (form.TasksHazards != null && form.TasksHazards.Any(x => x.IsNotEmpty))
            {
                jhaForm.TasksHazards = new List<JhaFormTaskHazard>();
                foreach (JhaFormTaskHazardModel th in form.TasksHazards)
                {
                    if (th.IsNotEmpty)
                    {
                        jhaForm.TasksHazards.Add(th);
                    }
                }
            }

            var res = new JhaFormLocal
            {
                Model = jhaForm
            };

            // JobNo is also set on the wrapper itself, next to the DTO in Model.
            res.JobNo = jhaForm?.JobNo ?? 0;
            res.SerializeObject();

            return res;
        }

        /// <summary>
        /// Checks that the JHA form is available and not submitted
        /// </summary>
        /// <returns></returns>
        public static async Task<((bool available, bool isSubmitted), TechJobModel job)> CheckJhaFormAsync()
        {
            // The job is found in one of two ways. A pending local On-site status change for this
            // employee takes priority. Otherwise the first non-read-only job whose stored
            // EmployeeStatus is already On-site and whose assign date falls after the configured
            // period start is used.
            try
            {
                var statusToCheck = "On-site";
                // A result above zero is treated as the job number of the pending On-site change.
                var jobOnSiteNo = await SetStatusService.CheckLocalPendingStatusChanges(-1, -1, App.empNo, statusToCheck).ConfigureAwait(false);
                if (jobOnSiteNo > 0)
                {
                    // Several rows can share the job number; read-only rows are excluded and the
                    // one with the highest seqNo is checked.
                    var job = (await App.DataClient
                            .Get<TechJobModel>(x => x.JobNo == jobOnSiteNo
                            && x.EmpNo == App.empNo
                            && !x.ReadOnly, false)).OrderByDescending(y => y.seqNo).FirstOrDefault();

                    if (job != null)
                    {
                        return await CheckJobJhaFormAsync(job);
                    }
                }
                else
                {
                    DateTime startDate = Configuration.OnSiteEnrouteJobsPeriod;
                    var job = await App.DataClient.FirstOrDefault<TechJobModel>(x => x.EmployeeStatus == statusToCheck
                        && x.assign_date > startDate
                        && x.EmpNo == App.empNo
                        && !x.ReadOnly);

                    if (job != null)
                    {
                        return await CheckJobJhaFormAsync(job);
                    }

                }
            }
            catch (Exception exp)
            {
                // A failure is reported and then falls through to the negative result instead of
                // propagating to the caller.
                ReportService.Report(exp);
            }

            // Reached when no job matches or an exception occurred: the form is not available, not
            // submitted, and there is no job.
            return ((false, false), null);

            // Pairs the per-job result with the job itself, so the caller knows which job was
            // checked.
            async Task<((bool available, bool isSubmitted), TechJobModel job)> CheckJobJhaFormAsync(TechJobModel job)
            {
                var (available, isSubmitted) = await CheckJhaFormAsync(job.JobNo, job.seqNo, job.EmpNo);
                return ((available, isSubmitted), job);
            }
        }

        /// <summary>
        /// Compares only the editable content, not job, employee or sequence numbers; a null
        /// DocumentBytes compares equal to an empty array. If either form is null the result is
        /// false, so two null forms do not count as equal.
        /// </summary>
        public static bool IsEqualContent(this JhaFormModel jhaFormModel, JhaFormModel other)
        {
            if (jhaFormModel != null && other != null)
            {
                return Equals(jhaFormModel.JobDescription, other.JobDescription)
                    && Enumerable.SequenceEqual(jhaFormModel.DocumentBytes ?? new byte[] { }, other.DocumentBytes ?? new byte[] { })
                    && Equals(jhaFormModel.JobComments, other.JobComments)
                    && jhaFormModel.PersonalInjury.Equals(other.PersonalInjury)
                    && jhaFormModel.RequiredEquipmentItems.CompareTo(other.RequiredEquipmentItems)
                    && Equals(jhaFormModel.CustomEquipmentItems, other.CustomEquipmentItems)
                    && jhaFormModel.TasksHazards.CompareTo(other.TasksHazards);
            }

            return false;
        }

        /// <summary>
        /// Checks that jha form is available and not submitted
        /// </summary>
        /// <param name="jobNo"></param>
        /// <param name="seqNo"></param>
        /// <param name="empNo"></param>
        /// <returns></returns>
        public static async Task<(bool available, bool isSubmitted)> CheckJhaFormAsync(int jobNo, int seqNo, int empNo)
        {
            (JhaFormModel formModel, bool isSubmitted) = await IsJhaFormSubmittedAsync(jobNo, seqNo)
               .ConfigureAwait(false) ?
               (null, true) :
               await GetNotSubmittedJhaForm(jobNo, seqNo, empNo)
               .ConfigureAwait(false);

            // If the server reports the form as submitted, the local lookup is skipped and the
            // result is (false, true), because no model was loaded. Otherwise available means a
            // stored form exists, and isSubmitted comes from that form's own flag.
            return (formModel != null, isSubmitted);

            async Task<bool> IsJhaFormSubmittedAsync(int _jobNo, int _seqNo)
            {
                // Offline the server cannot be asked, so the form is treated as not submitted and
                // the local copy decides.
                if (!App.isOnline)
                {
                    return false;
                }

                IJhaFormServiceClient jhaFormServiceClient = DependencyResolutionManager.Resolve<IJhaFormServiceClient>();
                return await jhaFormServiceClient.JhaFormIsSubmitted(_jobNo, _seqNo)
                    .ConfigureAwait(false);
            }

            async Task<(JhaFormModel formModel, bool isSubmitted)> GetNotSubmittedJhaForm(int _jobNo, int _seqNo, int _empNo)
            {
                // No date is passed, so the first stored row for this job, sequence and employee
                // is used; if none is found the result is (null, false).
                JhaFormModel formModel = await GetJhaFormModelAsync(App.DataClient, _jobNo, _seqNo, _empNo);
                return (formModel, formModel?.IsSubmitted ?? false);
            }
        }

        /// <summary>
        /// Rows hold the form as JSON in JsonString. The returned model is deserialized from that
        /// string rather than being the row object itself.
        /// </summary>
        public static async Task<JhaFormModel> GetJhaFormModelAsync(SQLiteClient dataClient, int jobNo, int seqNo, int empNo, DateTime? dateTime = null)
        {
            var jhaFormModels = await dataClient.Get<JhaFormModel>(x => x.JobNo == jobNo
                && x.EmpNo == empNo
                && x.SeqNo == seqNo, false)
            .ConfigureAwait(false);

            // With no dateTime every row matches, so the first row returned is taken. With a
            // dateTime, the row whose CreateDate equals it is preferred; if none matches, the
            // first row is still returned instead of null. Example: rows A and B, neither matching
            // the date, give A.
            var jhaFormModel = jhaFormModels
                ?.FirstOrDefault(x => x.CreateDate == dateTime || !dateTime.HasValue)
                ?? jhaFormModels?.FirstOrDefault(); // If no form matches the create date, take first available form data

            if (jhaFormModel != null)
            {
                return TelnoTor.Mobile.MelleMex.Helper.ObjectHelper.DeserializeObject<JhaFormModel>(jhaFormModel.JsonString);
            }

            return null;
        }

        /// <summary>
        /// Readies a form for editing. A null form becomes a new one, missing collections are
        /// created, and item names are translated when the app language is not the default. A
        /// non-null jhaForm passed in is changed in place.
        /// </summary>
        public static JhaFormModel GetPreparedJhaForm(
            JhaFormModel jhaForm,
            IEnumerable<JhaFormEquipmentItemGroupModel> equipmentGroups,
            IEnumerable<JhaFormEquipmentItemModel> equipmentItems,
            IEnumerable<JhaFormEquipmentItemModel> translations = null)
        {
            jhaForm = GetInitializedJhaForm(jhaForm);

            TranslateRequiredEquipmentItems(jhaForm);

            return jhaForm;

            JhaFormModel GetInitializedJhaForm(JhaFormModel f)
            {
                if (f == null)
                {
                    f = new JhaFormModel();
                }

                f.RequiredEquipmentItems = f.RequiredEquipmentItems ?? new ObservableCollectionEx<JhaFormProtectiveEquipmentModel>();
                f.DocumentBytes ??= Array.Empty<byte>();

                // Equipment groups are built from the catalog only when the form has none yet, so
                // a stored form keeps its own groups and checked states. Groups are ordered by Id
                // and the items in each by SeqNo, and required items get Texts.Asterisk added to
                // their name.
                if (!f.RequiredEquipmentItems.Any())
                {
                    foreach (JhaFormEquipmentItemGroupModel group in equipmentGroups.OrderBy(x => x.Id))
                    {
                        f.RequiredEquipmentItems.Add(
                            new JhaFormProtectiveEquipmentModel
                            {
                                GroupId = group.Id,
                                GroupName = group.Name,
                                Items = new ObservableCollectionEx<JhaFormEquipmentItemUiModel>(
                                    equipmentItems.Where(x => x.GroupId == group.Id)
                                    .OrderBy(x => x.SeqNo)
                                    .Select(x => new JhaFormEquipmentItemUiModel
                                    {
                                        Id = x.Id,
                                        Name = x.Name + (x.IsRequired ? Texts.Asterisk : string.Empty),
                                        IsRequired = x.IsRequired,
                                        SeqNo = x.SeqNo,
                                        GroupId = x.GroupId
                                    }))
                            });
                    }
                }

                // Stored groups may come back without Items; each gets an empty collection so the
                // translation loop and the UI can iterate it.
                foreach (JhaFormProtectiveEquipmentModel jhaFormProtectiveEquipment in f.RequiredEquipmentItems.Where(x => x.Items == null))
                {
                    jhaFormProtectiveEquipment.Items = new ObservableCollectionEx<JhaFormEquipmentItemUiModel>();
                }

                f.TasksHazards = f.TasksHazards ?? new ObservableCollectionEx<JhaFormTaskHazardModel>();

                // A form with no hazard rows gets one blank row to edit.
                if (!f.TasksHazards.Any())
                {
                    f.TasksHazards.Add(new JhaFormTaskHazardModel());
                }

                // Only an unset department gets the default; an existing value is kept.
                f.AdtDepartment = f.AdtDepartment ?? Texts.JhaServiceInstall;

                return f;
            }

            void TranslateRequiredEquipmentItems(JhaFormModel i)
            {
                if (!LanguageHelper.AppUseDefaultLanguage())
                {
                    // When no translation list is given, names are looked up in equipmentItems
                    // itself.
                    if (translations == null)
                    {
                        translations = equipmentItems;
                    }

                    foreach (JhaFormProtectiveEquipmentModel item in i.RequiredEquipmentItems)
                    {
                        foreach (JhaFormEquipmentItemUiModel p in item.Items)
                        {
                            // Each item's name is replaced by the name of the entry with the same
                            // Id; the asterisk added during initialization is not added again
                            // here.
                            p.Name = translations
                                .Where(e => e.Id == p.Id)
                                .FirstOrDefault().Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether jha form assigned to user one are different then jha form from other user by job
        /// </summary>
        /// <param name="jhaForm1"></param>
        /// <param name="jhaForm2"></param>
        public static bool GetIsJhaFormConflict(JhaFormModel jhaForm1, JhaFormModel jhaForm2)
        {
            // No conflict is reported unless both forms exist and are valid.
            if (jhaForm1?.IsValid != true || jhaForm2?.IsValid != true)
            {
                return false;
            }

            // A conflict needs both different employees and differing content. Forms from the same
            // employee, or with equal content, never conflict.
            return !(jhaForm1.EmpNo == jhaForm2.EmpNo) && (!jhaForm1.IsEqualContent(jhaForm2));
        }
    }
}
