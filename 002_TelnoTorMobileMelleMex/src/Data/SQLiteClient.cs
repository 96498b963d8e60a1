using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TechDocCode = TechPortal.Common.Enums.TechDocCode;

namespace TelnoTor.Mobile.MelleMex.Data
{
    /// <summary>
    /// The app's local database: the technician, the sign-ins, jobs, appointments, parts, truck
    /// stock, site notes, reference data and every record that waits to be sent. Opening starts
    /// on a worker thread; IsDataBaseReady tells when the tables are there.
    /// </summary>
    public class SQLiteClient : SQLiteClientBase
    {
        /// <summary>
        /// Every table the app stores, created (or brought up to the model) on open.
        /// </summary>
        private static readonly Type[] StoredTypes =
        {
            typeof(TechnicianModel), typeof(LastLoginModel), typeof(TechJobModel), typeof(TimeOffAppointmentModel),
            typeof(LocallyStoredEntity), typeof(OfflineModeLocal), typeof(NotificationModel), typeof(UnshownMessageModel),
            typeof(JobPartModel), typeof(JobItemModel), typeof(TruckItemModel), typeof(SiteNoteModel), typeof(SiteJobModel),
            typeof(LocallyStoredDocPointerModel), typeof(LiftInspectionDocSqlModel), typeof(CocFormSqlModel),
            typeof(CocFormListItemModel), typeof(SystemApprovalSqlModel), typeof(SystemInfoModel), typeof(SystemTypeModel),
            typeof(SystemConfigurationModel), typeof(SelectedResolutionModel), typeof(SelectedJobResolutionModel),
            typeof(ResolutionModel), typeof(JobResolutionModel), typeof(JobCommentModel), typeof(JobPaymentModel),
            typeof(JobHistoryModel), typeof(JobDateModel), typeof(JobRequestModel), typeof(JobMessage), typeof(SignatureModel),
            typeof(TimeOffTypeModel), typeof(TimeOffSubTypeModel), typeof(TechPortalConfigModel), typeof(DocumentCodeModel),
            typeof(EquipmentLocationModel), typeof(ContactTypeModel), typeof(ContactRelationModel),
            typeof(ContactAuthorityLevelModel), typeof(PhoneTypeModel), typeof(ImageCategoryModel),
            typeof(ImageDescriptionModel), typeof(JhaFormModel), typeof(JhaFormEquipmentItemModel), typeof(FireWatchModel),
            typeof(JhaFormEquipmentItemGroupModel), typeof(JhaTaskHazardItemModel),
            typeof(EnvironmentSettingsModel), typeof(AppVersion), typeof(TechMessageModel), typeof(VendorSupportLinkModel),
            typeof(UpcomingNotificationShowPermissionModel), typeof(RequestTrackRecordModel),
            typeof(JobRecalculationModel)
        };

        private static readonly EntityStatus[] PendingStatuses =
        {
            EntityStatus.Pending, EntityStatus.PendingRemains2Attempts, EntityStatus.PendingRemains1Attempt
        };

        private readonly string _databasePath;

        private volatile bool _isDataBaseReady;

        private List<JobItemModel> _jobItemsCache;

        public SQLiteClient(string databasePath)
        {
            _databasePath = databasePath;
            Task.Run(OpenAsync);
        }

        public bool IsDataBaseReady => _isDataBaseReady;

        public SQLiteAsyncConnection Connection { get; private set; }

        protected override int DatabaseVersion => Configuration.DatabaseVersion;

        /// <summary>
        /// The key of an encrypted database. Empty opens a plain file.
        /// </summary>
        protected virtual Task<string> GetDbKey()
        {
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Runs when the file holds no database yet, before the tables are made. No database
        /// asset ships with the app, so there is nothing to restore here.
        /// </summary>
        protected virtual Task RestoreDatabaseWithAssetsAsync()
        {
            return Task.CompletedTask;
        }

        private async Task OpenAsync()
        {
            var key = await GetDbKey().ConfigureAwait(false);
            if (!string.IsNullOrEmpty(key))
            {
                // The SQLite served with sqlite-net-pcl cannot encrypt; the key would be ignored.
                throw new NotSupportedException("An encrypted database needs an SQLite build with encryption.");
            }

            Connection = new SQLiteAsyncConnection(_databasePath);

            var version = await Connection.ExecuteScalarAsync<int>("PRAGMA user_version").ConfigureAwait(false);
            if (version == 0)
            {
                await RestoreDatabaseWithAssetsAsync().ConfigureAwait(false);
            }

            await Connection.CreateTablesAsync(CreateFlags.None, StoredTypes).ConfigureAwait(false);

            if (version != DatabaseVersion)
            {
                // PRAGMA takes no parameters; the value is the client's own integer.
                await Connection.ExecuteAsync($"PRAGMA user_version = {DatabaseVersion}").ConfigureAwait(false);
            }

            _isDataBaseReady = true;
        }

        #region Generic reads and writes

        public override Task<List<T>> Get<T>(Expression<Func<T, bool>> criteria = null, bool recursive = false)
        {
            if (recursive)
            {
                return Connection.GetAllWithChildrenAsync(criteria, true);
            }

            var query = Connection.Table<T>();
            return (criteria == null ? query : query.Where(criteria)).ToListAsync();
        }

        public Task<T> FirstOrDefault<T>(Expression<Func<T, bool>> predicate) where T : class, new()
        {
            return Connection.Table<T>().Where(predicate).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The stored record of the given id.
        /// </summary>
        public Task<LocallyStoredEntity> FirstOrDefault(int id)
        {
            return Connection.Table<LocallyStoredEntity>().Where(x => x.Id == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Stores the item in the table of T: a new row when it has no key yet (the key is then
        /// set on it), else the row of its key. Returns the row's key. A record of a *Local kind
        /// is stored as a row of the LocallyStoredEntity table that holds it in JsonString; the
        /// key of that row is returned and the record itself is left as it is.
        /// </summary>
        public async Task<int> Save<T>(T item) where T : class
        {
            if (item is LocallyStoredEntity entity && entity.GetType() != typeof(LocallyStoredEntity))
            {
                var row = ToStoredRow(entity);
                await SaveRow(row, typeof(LocallyStoredEntity)).ConfigureAwait(false);
                return row.Id;
            }

            return await SaveRow(item, item is LocallyStoredEntity ? typeof(LocallyStoredEntity) : typeof(T)).ConfigureAwait(false);
        }

        private async Task<int> SaveRow(object item, Type type)
        {
            var map = await Connection.GetMappingAsync(type).ConfigureAwait(false);
            if (map.PK != null && map.PK.IsAutoInc && Convert.ToInt64(map.PK.GetValue(item)) == 0)
            {
                await Connection.InsertAsync(item, type).ConfigureAwait(false);
            }
            else
            {
                await Connection.InsertOrReplaceAsync(item, type).ConfigureAwait(false);
            }

            return map.PK == null ? 0 : Convert.ToInt32(map.PK.GetValue(item));
        }

        private static LocallyStoredEntity ToStoredRow(LocallyStoredEntity entity)
        {
            entity.SerializeObject();
            return new LocallyStoredEntity(entity.EntityStatus)
            {
                Id = entity.Id,
                EmpNo = entity.EmpNo,
                EntityType = entity.EntityType,
                JobNo = entity.JobNo,
                Offline = entity.Offline,
                JsonString = entity.JsonString,
                Message = entity.Message,
                NotifyOptions = entity.NotifyOptions,
                TimeStamp = entity.TimeStamp
            };
        }

        /// <summary>
        /// Stores the item in place of the row that matches, or as a new row when none does.
        /// </summary>
        public async Task<int> Save<T>(T item, Expression<Func<T, bool>> match) where T : class, new()
        {
            var existing = await Connection.Table<T>().Where(match).FirstOrDefaultAsync().ConfigureAwait(false);
            if (existing != null)
            {
                var map = await Connection.GetMappingAsync(typeof(T)).ConfigureAwait(false);
                map.PK.SetValue(item, map.PK.GetValue(existing));
            }

            return await Save(item).ConfigureAwait(false);
        }

        /// <summary>
        /// Like Save, with the item's related and text-blob members (SQLiteNetExtensions).
        /// </summary>
        public async Task SaveAsync<T>(T item) where T : class
        {
            var map = await Connection.GetMappingAsync(typeof(T)).ConfigureAwait(false);
            if (map.PK != null && map.PK.IsAutoInc && Convert.ToInt64(map.PK.GetValue(item)) == 0)
            {
                await Connection.InsertWithChildrenAsync(item).ConfigureAwait(false);
            }
            else
            {
                await Connection.InsertOrReplaceWithChildrenAsync(item).ConfigureAwait(false);
            }
        }

        public async Task SaveAllAsync<T>(IEnumerable<T> items) where T : class
        {
            foreach (var item in items)
            {
                await SaveAsync(item).ConfigureAwait(false);
            }
        }

        public async Task SaveAll<T>(IEnumerable<T> items) where T : class
        {
            foreach (var item in items.ToList())
            {
                await Save(item).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Part lines are the same when job and line number are.
        /// </summary>
        public async Task SaveAll(IEnumerable<JobPartModel> items)
        {
            foreach (var item in items.ToList())
            {
                await Save(item, x => x.job_no == item.job_no && x.jobline_no == item.jobline_no).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A truck holds one row per item and technician.
        /// </summary>
        public async Task SaveAll(IEnumerable<TruckItemModel> items)
        {
            foreach (var item in items.ToList())
            {
                await Save(item, x => x.EmpNo == item.EmpNo && x.Item_No == item.Item_No).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A sub-kind of time off is stored once per SubTypeId.
        /// </summary>
        public async Task SaveAll(IEnumerable<TimeOffSubTypeModel> items)
        {
            foreach (var item in items.ToList())
            {
                await Save(item, x => x.SubTypeId == item.SubTypeId).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A lift inspection document is known by its job, visit and document number.
        /// </summary>
        public async Task SaveAll(IEnumerable<LiftInspectionDocSqlModel> items)
        {
            foreach (var item in items.ToList())
            {
                await Save(item, x => x.JobNo == item.JobNo && x.JobSeqNo == item.JobSeqNo && x.DocSeqNo == item.DocSeqNo)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The items become the rows that match: an equal row keeps its key, the rows with no
        /// equal item are removed.
        /// </summary>
        public async Task SaveAll<T>(IEnumerable<T> items, Expression<Func<T, bool>> match)
            where T : class, ISqlModel, IEquatable<T>, new()
        {
            var local = await Connection.Table<T>().Where(match).ToListAsync().ConfigureAwait(false);
            await ReplaceAsync(items.ToList(), local).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves the items (which carry the keys of their local rows) and removes the given local
        /// rows that none of them kept.
        /// </summary>
        public async Task SaveAll<T>(List<T> items, List<T> localItems) where T : class, ISqlModel, new()
        {
            await SaveAll(items).ConfigureAwait(false);
            foreach (var old in localItems.Where(l => items.All(i => i.Id != l.Id)))
            {
                await Connection.DeleteAsync<T>(old.Id).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The items become the technician's jobs assigned from fromDate to toDate (whole days):
        /// a job already stored (same job, visit and technician) keeps its row, jobs of those
        /// days that are no longer there are removed.
        /// </summary>
        public async Task SaveAll(IEnumerable<TechJobModel> data, DateTime fromDate, DateTime toDate, int empNo)
        {
            var jobs = data.ToList();
            var from = fromDate.Date;
            var to = toDate.Date.AddDays(1);
            var inRange = await Connection.Table<TechJobModel>()
                .Where(x => x.EmpNo == empNo && x.assign_date >= from && x.assign_date < to)
                .ToListAsync().ConfigureAwait(false);

            foreach (var job in jobs)
            {
                job.EmpNo = empNo;
                await Save(job, x => x.EmpNo == job.EmpNo && x.JobNo == job.JobNo && x.seqNo == job.seqNo).ConfigureAwait(false);
            }

            foreach (var old in inRange.Where(o => jobs.All(j => j.Id != o.Id)))
            {
                await Connection.DeleteAsync<TechJobModel>(old.Id).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The items become the technician's appointments starting from fromDate up to toDate: a
        /// stored one (same server id) keeps its row, those no longer there are removed, unless
        /// they still wait to be sent.
        /// </summary>
        public async Task SaveAll(IEnumerable<TimeOffAppointmentModel> appointments, int empNo, DateTime fromDate, DateTime toDate)
        {
            var items = appointments.ToList();
            var inRange = await Connection.Table<TimeOffAppointmentModel>()
                .Where(x => x.EmpNo == empNo && x.TimeOffStart >= fromDate && x.TimeOffStart < toDate)
                .ToListAsync().ConfigureAwait(false);

            foreach (var item in items)
            {
                item.EmpNo = empNo;
                await Save(item, x => x.EmpNo == item.EmpNo && x.ServerId == item.ServerId).ConfigureAwait(false);
            }

            foreach (var old in inRange.Where(o => items.All(i => i.Id != o.Id) && !PendingStatuses.Contains(o.EntityStatus)))
            {
                await Connection.DeleteAsync<TimeOffAppointmentModel>(old.Id).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The items become the resolutions chosen for the job by the technician.
        /// </summary>
        public async Task SaveAll(IEnumerable<SelectedJobResolutionModel> items, int jobNo, int empNo)
        {
            var list = items.ToList();
            await Connection.Table<SelectedJobResolutionModel>().DeleteAsync(x => x.JobNo == jobNo && x.EmpNo == empNo)
                .ConfigureAwait(false);
            await InsertAll(list).ConfigureAwait(false);
        }

        /// <summary>
        /// The active items become the table: an equal row keeps its key, the others are removed.
        /// </summary>
        public async Task SaveAllAndRemoveInactiveAsync<T>(List<T> items) where T : class, ISqlModel, IEquatable<T>, new()
        {
            var local = await Connection.Table<T>().ToListAsync().ConfigureAwait(false);
            await ReplaceAsync(items, local).ConfigureAwait(false);
        }

        private async Task ReplaceAsync<T>(List<T> items, List<T> local) where T : class, ISqlModel, IEquatable<T>, new()
        {
            foreach (var item in items)
            {
                var equal = local.FirstOrDefault(l => l.Equals(item));
                item.Id = equal?.Id ?? 0;
                await Save(item).ConfigureAwait(false);
            }

            foreach (var old in local.Where(l => items.All(i => i.Id != l.Id)))
            {
                await Connection.DeleteAsync<T>(old.Id).ConfigureAwait(false);
            }
        }

        public Task<int> InsertAll<T>(IEnumerable<T> items) where T : class
        {
            return Connection.InsertAllAsync(items, typeof(T));
        }

        public Task<int> UpdateAll<T>(IEnumerable<T> items) where T : class
        {
            return Connection.UpdateAllAsync(items);
        }

        /// <summary>
        /// The items replace every row of T (or every row that matches).
        /// </summary>
        public async Task ReinsertAll<T>(IEnumerable<T> items, Expression<Func<T, bool>> match = null) where T : class, new()
        {
            var list = items?.ToList() ?? new List<T>();
            if (match == null)
            {
                await Connection.DeleteAllAsync<T>().ConfigureAwait(false);
            }
            else
            {
                await Connection.Table<T>().DeleteAsync(match).ConfigureAwait(false);
            }

            await Connection.InsertAllAsync(list, typeof(T)).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds the item unless a row matches.
        /// </summary>
        public async Task SaveIfNotExist<T>(T item, Expression<Func<T, bool>> match) where T : class, new()
        {
            var count = await Connection.Table<T>().Where(match).CountAsync().ConfigureAwait(false);
            if (count == 0)
            {
                await Connection.InsertAsync(item, typeof(T)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes the item only when it is new or differs from its stored row.
        /// </summary>
        public async Task<SqlResult> SaveOrSkip<T>(T item) where T : class, new()
        {
            var map = await Connection.GetMappingAsync(typeof(T)).ConfigureAwait(false);
            var existing = await Connection.FindAsync<T>(map.PK.GetValue(item)).ConfigureAwait(false);
            if (existing == null)
            {
                await Connection.InsertAsync(item, typeof(T)).ConfigureAwait(false);
                return SqlResult.Insert;
            }

            if (map.Columns.All(c => Equals(c.GetValue(existing), c.GetValue(item))))
            {
                return SqlResult.Skip;
            }

            await Connection.UpdateAsync(item, typeof(T)).ConfigureAwait(false);
            return SqlResult.Update;
        }

        /// <summary>
        /// Like SaveOrSkip, telling a failed write as OperationError.
        /// </summary>
        public async Task<SqlResult> SaveOrSkipNotifiable<T>(T item) where T : class, new()
        {
            try
            {
                return await SaveOrSkip(item).ConfigureAwait(false);
            }
            catch (SQLiteException)
            {
                return SqlResult.OperationError;
            }
        }

        public Task<int> Delete<T>(object primaryKey) where T : class, new()
        {
            return Connection.DeleteAsync<T>(primaryKey);
        }

        public Task<int> Delete<T>(Expression<Func<T, bool>> match) where T : class, new()
        {
            return Connection.Table<T>().DeleteAsync(match);
        }

        /// <summary>
        /// Removes from the named table the rows whose key column holds the value of one of the
        /// items (all rows that share it).
        /// </summary>
        public async Task DeleteAll<T>(IEnumerable<T> items, string tableName, string keyColumn) where T : class
        {
            var list = items?.ToList() ?? new List<T>();
            if (!list.Any())
            {
                return;
            }

            var map = await Connection.GetMappingAsync(typeof(T)).ConfigureAwait(false);
            var key = map.FindColumn(keyColumn);
            var keys = list.Select(i => key.GetValue(i)).Distinct().ToArray();
            var marks = string.Join(",", keys.Select(_ => "?"));
            await Connection.ExecuteAsync($"DELETE FROM \"{tableName}\" WHERE \"{keyColumn}\" IN ({marks})", keys)
                .ConfigureAwait(false);
        }

        #endregion

        #region Technician and sign-in

        /// <summary>
        /// Stores the technician in place of the stored one with the same employee number.
        /// </summary>
        public async Task<TechnicianModel> SetTech(TechnicianModel technician)
        {
            await Save(technician, x => x.emp_no == technician.emp_no).ConfigureAwait(false);
            return technician;
        }

        public Task<TechnicianModel> GetTechByEmpNo(int empNo)
        {
            return FirstOrDefault<TechnicianModel>(x => x.emp_no == empNo);
        }

        /// <summary>
        /// The latest sign-in that was not signed out.
        /// </summary>
        public async Task<LastLoginModel> GetActiveLoginAsync()
        {
            var active = await Get<LastLoginModel>(x => x.IsActive).ConfigureAwait(false);
            return active
                .OrderByDescending(x => x.AutoLastLogin > x.ManualLastLogin ? x.AutoLastLogin : x.ManualLastLogin)
                .FirstOrDefault();
        }

        public Task<LastLoginModel> GetLastLoginByPhoneAndPwd(string userPhone, string password)
        {
            return FirstOrDefault<LastLoginModel>(x => x.UserPhone == userPhone && x.Password == password);
        }

        public Task<OfflineModeLocal> GetOfflineByEmpNoAsync(int empNo)
        {
            return FirstOrDefault<OfflineModeLocal>(x => x.Id == empNo);
        }

        public Task<TechPortalConfigModel> GetTechPortalConfigAsync(string name)
        {
            return FirstOrDefault<TechPortalConfigModel>(x => x.Name == name);
        }

        #endregion

        #region Jobs

        /// <summary>
        /// The technician's job that is on site, else the one en route.
        /// </summary>
        public async Task<TechJobModel> GetActiveJobAsync(int empNo)
        {
            var jobs = await GetActiveJobsAsync(empNo).ConfigureAwait(false);
            return jobs.FirstOrDefault(x => x.EmployeeStatus == JobStatus.OnSite.Name) ?? jobs.FirstOrDefault();
        }

        /// <summary>
        /// The technician's jobs under way: en route or on site.
        /// </summary>
        public Task<List<TechJobModel>> GetActiveJobsAsync(int empNo)
        {
            return GetJobsOnSiteEnroute(JobStatus.OnSite.Name, JobStatus.EnRoute.Name, empNo);
        }

        public Task<List<TechJobModel>> GetJobsOnSiteEnroute(string status, string otherStatus, int empNo)
        {
            return Get<TechJobModel>(x => x.EmpNo == empNo && (x.EmployeeStatus == status || x.EmployeeStatus == otherStatus));
        }

        /// <summary>
        /// Jobs assigned from fromDate to toDate, whole days.
        /// </summary>
        public Task<List<TechJobModel>> GetJobsByDatesRangeAsync(DateTime fromDate, DateTime toDate, int empNo)
        {
            var from = fromDate.Date;
            var to = toDate.Date.AddDays(1);
            return Get<TechJobModel>(x => x.EmpNo == empNo && x.assign_date >= from && x.assign_date < to);
        }

        /// <summary>
        /// Jobs cleared from fromDate to toDate, whole days.
        /// </summary>
        public Task<List<TechJobModel>> GetJobsByClearDatesRangeAsync(DateTime fromDate, DateTime toDate, int empNo)
        {
            DateTime? from = fromDate.Date;
            DateTime? to = toDate.Date.AddDays(1);
            return Get<TechJobModel>(x => x.EmpNo == empNo && x.clear_date >= from && x.clear_date < to);
        }

        /// <summary>
        /// Jobs still assigned (not started) that were assigned from fromDate up to before
        /// toDate.
        /// </summary>
        public Task<List<TechJobModel>> GetPastAssignedJobsAsync(DateTime fromDate, DateTime toDate, int empNo)
        {
            return Get<TechJobModel>(x => x.EmpNo == empNo && x.EmployeeStatus == JobStatus.Assigned.Name
                                          && x.assign_date >= fromDate && x.assign_date < toDate);
        }

        /// <summary>
        /// Numbers of the jobs under way and of those assigned from fromDate to toDate.
        /// </summary>
        public async Task<List<int>> GetJobNoActiveAndAssignedJobsAsync(int empNo, DateTime fromDate, DateTime toDate)
        {
            var active = await GetActiveJobsAsync(empNo).ConfigureAwait(false);
            var assigned = await Get<TechJobModel>(x => x.EmpNo == empNo && x.EmployeeStatus == JobStatus.Assigned.Name
                                                        && x.assign_date >= fromDate && x.assign_date <= toDate)
                .ConfigureAwait(false);
            return active.Concat(assigned).Select(x => x.JobNo).Distinct().ToList();
        }

        /// <summary>
        /// Jobs the technician set en route, on site or cleared today.
        /// </summary>
        public async Task<List<TechJobModel>> GetTodayCompletedOrStartedJobsAsync(int empNo)
        {
            DateTime? today = DateTime.Today;
            DateTime? tomorrow = DateTime.Today.AddDays(1);
            return await Get<TechJobModel>(x => x.EmpNo == empNo
                                                && (x.enroute_date >= today && x.enroute_date < tomorrow
                                                    || x.onsite_date >= today && x.onsite_date < tomorrow
                                                    || x.clear_date >= today && x.clear_date < tomorrow))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// When the technician last set the job (visit) to the status on this device, as the
        /// status changes kept to be sent tell; else the given date.
        /// </summary>
        public async Task<DateTime?> GetStatusLastDateAsync(int empNo, int jobNo, string statusName, short seqNo, DateTime? defaultDate = null)
        {
            var changes = await Get<LocallyStoredEntity>(x => x.EmpNo == empNo && x.JobNo == jobNo
                                                              && x.EntityType == nameof(EmployeeStatusLocal))
                .ConfigureAwait(false);
            var last = changes
                .Select(x => x.GetEntity<EmployeeStatusLocal>())
                .Where(x => x.seqNo == seqNo && x.newStatus == statusName && x.sendDate.HasValue)
                .OrderByDescending(x => x.sendDate)
                .FirstOrDefault();
            return last?.sendDate ?? defaultDate;
        }

        #endregion

        #region Appointments

        /// <summary>
        /// Appointments the technician started and did not end.
        /// </summary>
        public Task<List<TimeOffAppointmentModel>> GetActiveAppointments(int empNo)
        {
            var started = (byte)ETimeOffAppointmentState.Started;
            return Get<TimeOffAppointmentModel>(x => x.EmpNo == empNo && x.TimeOffState == started);
        }

        public Task<List<TimeOffAppointmentModel>> GetUnSentAppointments(int empNo)
        {
            return Get<TimeOffAppointmentModel>(x => x.EmpNo == empNo
                                                     && (x.EntityStatus == EntityStatus.Pending
                                                         || x.EntityStatus == EntityStatus.PendingRemains2Attempts
                                                         || x.EntityStatus == EntityStatus.PendingRemains1Attempt));
        }

        public Task<List<TimeOffAppointmentModel>> GetTodayCompletedAppointmentsAsync(int empNo)
        {
            var finished = (byte)ETimeOffAppointmentState.Finished;
            var today = DateTime.Today;
            var tomorrow = today.AddDays(1);
            return Get<TimeOffAppointmentModel>(x => x.EmpNo == empNo && x.TimeOffState == finished
                                                     && x.TimeOffStart >= today && x.TimeOffStart < tomorrow);
        }

        public Task<List<TimeOffAppointmentModel>> GetTodayCompletedOrStartedAppointmentsAsync(int empNo)
        {
            var started = (byte)ETimeOffAppointmentState.Started;
            var finished = (byte)ETimeOffAppointmentState.Finished;
            var today = DateTime.Today;
            var tomorrow = today.AddDays(1);
            return Get<TimeOffAppointmentModel>(x => x.EmpNo == empNo
                                                     && (x.TimeOffState == started || x.TimeOffState == finished)
                                                     && x.TimeOffStart >= today && x.TimeOffStart < tomorrow);
        }

        public Task<TimeOffAppointmentModel> GetLatestCompletedNonProdAppointment(int empNo)
        {
            var finished = (byte)ETimeOffAppointmentState.Finished;
            return Connection.Table<TimeOffAppointmentModel>()
                .Where(x => x.EmpNo == empNo && x.TimeOffState == finished)
                .OrderByDescending(x => x.TimeOffEnd)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Appointments starting from fromDate to toDate, whole days.
        /// </summary>
        public Task<List<TimeOffAppointmentModel>> GetTimeOffAppointmentsByDateRangeAsync(DateTime fromDate, DateTime toDate, int empNo)
        {
            var from = fromDate.Date;
            var to = toDate.Date.AddDays(1);
            return Get<TimeOffAppointmentModel>(x => x.EmpNo == empNo && x.TimeOffStart >= from && x.TimeOffStart < to);
        }

        /// <summary>
        /// Appointments in the given state that start from fromDate to toDate.
        /// </summary>
        public Task<List<TimeOffAppointmentModel>> GetTimeOffAppointmentsByDateRangeAndStateAsync(DateTime fromDate, DateTime toDate, int empNo, ETimeOffAppointmentState state)
        {
            var timeOffState = (byte)state;
            return Get<TimeOffAppointmentModel>(x => x.EmpNo == empNo && x.TimeOffState == timeOffState
                                                     && x.TimeOffStart >= fromDate && x.TimeOffStart <= toDate);
        }

        public Task<List<TimeOffTypeModel>> GetActiveTimeOffTypes()
        {
            return Get<TimeOffTypeModel>(x => x.IsActive);
        }

        #endregion

        #region Records waiting to be sent

        /// <summary>
        /// Ids of the technician's records that still wait to be sent, oldest first. Plain
        /// records (of no *Local kind, such as the notice of a customer form) are not sent.
        /// </summary>
        public Task<List<LocallyStoredEntitySyncItem>> GetPendingEntityIds(int empNo)
        {
            return Connection.QueryAsync<LocallyStoredEntitySyncItem>(
                "SELECT \"_id\" AS Id, TimeStamp FROM LocallyStoredEntity WHERE EmpNo = ? AND EntityType <> ? " +
                "AND EntityStatus IN (?, ?, ?) ORDER BY TimeStamp, \"_id\"",
                empNo, nameof(LocallyStoredEntity),
                (int)EntityStatus.Pending, (int)EntityStatus.PendingRemains2Attempts, (int)EntityStatus.PendingRemains1Attempt);
        }

        /// <summary>
        /// The technician's records of one kind, sent or not, newest first.
        /// </summary>
        public Task<List<LocallyStoredEntity>> GetEntitiesByType(string entityType, int empNo)
        {
            return Connection.Table<LocallyStoredEntity>().Where(x => x.EntityType == entityType && x.EmpNo == empNo)
                .OrderByDescending(x => x.Id).ToListAsync();
        }

        /// <summary>
        /// The technician's records made since the date, for the notifications list.
        /// </summary>
        public Task<List<LocallyStoredEntity>> GetDataNotificationEntitiesAsync(int empNo, DateTime since)
        {
            return Get<LocallyStoredEntity>(x => x.EmpNo == empNo && x.TimeStamp >= since);
        }

        /// <summary>
        /// Rows of T that still wait to be sent, with their text-blob members.
        /// </summary>
        public Task<List<T>> GetNotSentItemsAsync<T>() where T : class, IResendModel, new()
        {
            return Get<T>(x => x.EntityStatus == EntityStatus.Pending
                               || x.EntityStatus == EntityStatus.PendingRemains2Attempts
                               || x.EntityStatus == EntityStatus.PendingRemains1Attempt, true);
        }

        /// <summary>
        /// Removes the sent records that are older than the notifications list shows.
        /// </summary>
        public Task<int> DeleteOldSentItemsAsync()
        {
            var before = Configuration.JobNotificationsCheckPeriod;
            return Connection.Table<LocallyStoredEntity>()
                .DeleteAsync(x => x.EntityStatus == EntityStatus.Synchronized && x.TimeStamp < before);
        }

        public Task<int> CompactDatabaseAsync()
        {
            return Connection.ExecuteAsync("VACUUM");
        }

        #endregion

        #region Sites

        public Task<List<SiteNoteModel>> GetAllSiteNotesForSiteAsync(int siteNo)
        {
            return Get<SiteNoteModel>(x => x.SiteNo == siteNo);
        }

        public Task<List<SiteNoteModel>> GetNotSentSiteNotes()
        {
            return GetNotSentItemsAsync<SiteNoteModel>();
        }

        /// <summary>
        /// The server's notes become the site's notes; notes still waiting to be sent stay.
        /// Returns the site's notes.
        /// </summary>
        public async Task<List<SiteNoteModel>> SyncSiteNotesAsync(List<SiteNoteModel> remoteNotes, int siteNo)
        {
            var notSent = (await GetAllSiteNotesForSiteAsync(siteNo).ConfigureAwait(false))
                .Where(x => PendingStatuses.Contains(x.EntityStatus))
                .ToList();
            await Connection.Table<SiteNoteModel>().DeleteAsync(x => x.SiteNo == siteNo).ConfigureAwait(false);
            await Connection.InsertAllAsync(remoteNotes.Concat(notSent), typeof(SiteNoteModel)).ConfigureAwait(false);
            return await GetAllSiteNotesForSiteAsync(siteNo).ConfigureAwait(false);
        }

        public Task<List<SiteJobModel>> GetSiteJobs(int siteNo)
        {
            return Get<SiteJobModel>(x => x.SiteNo == siteNo, true);
        }

        /// <summary>
        /// The jobs, with their comments, become the site's jobs.
        /// </summary>
        public async Task SaveSiteJobs(List<SiteJobModel> siteJobs, int siteNo)
        {
            await Connection.Table<SiteJobModel>().DeleteAsync(x => x.SiteNo == siteNo).ConfigureAwait(false);
            await Connection.InsertAllWithChildrenAsync(siteJobs).ConfigureAwait(false);
        }

        public async Task<SystemApproval> GetSystemApprovalForJob(TechJob techJob)
        {
            return await FirstOrDefault<SystemApprovalSqlModel>(x => x.JobNo == techJob.JobNo && x.SystemNo == techJob.systemNo)
                .ConfigureAwait(false);
        }

        #endregion

        #region Parts and stock

        public Task<List<JobPartModel>> GetJobPartsAsync(int jobNo)
        {
            return Get<JobPartModel>(x => x.job_no == jobNo);
        }

        public Task<int> DeleteJobPartAsync(int jobNo, short joblineNo)
        {
            return Connection.Table<JobPartModel>().DeleteAsync(x => x.job_no == jobNo && x.jobline_no == joblineNo);
        }

        /// <summary>
        /// Part lines of the technician's jobs that took a serial number from the truck.
        /// </summary>
        public Task<List<JobPartModel>> GetUsedSerialNumbersFromJobParts(int empNo)
        {
            return Connection.QueryAsync<JobPartModel>(
                "SELECT * FROM JobPartModel WHERE newItemSerialNo IS NOT NULL AND newItemSerialNo <> '' " +
                "AND (EmpNo = ? OR job_no IN (SELECT JobNo FROM TechJobModel WHERE EmpNo = ?))",
                empNo, empNo);
        }

        public Task<List<TruckItemModel>> GetTruckItemsAsync(int empNo)
        {
            return Get<TruckItemModel>(x => x.EmpNo == empNo);
        }

        public Task<TruckItemModel> GetLastUpdatedTruckItem(int empNo)
        {
            return Connection.Table<TruckItemModel>()
                .Where(x => x.EmpNo == empNo)
                .OrderByDescending(x => x.ActualDate)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// The job item catalogue, read once and kept in memory until ResetJobItemsCache.
        /// </summary>
        public async Task<IEnumerable<JobItemModel>> GetJobItemsCachedAsync(Func<JobItemModel, bool> predicate = null, int? itemsToTake = null)
        {
            var items = _jobItemsCache ?? (_jobItemsCache = await Get<JobItemModel>().ConfigureAwait(false));
            IEnumerable<JobItemModel> result = predicate == null ? items : items.Where(predicate);
            return itemsToTake.HasValue ? result.Take(itemsToTake.Value) : result;
        }

        public Task ResetJobItemsCache()
        {
            _jobItemsCache = null;
            return Task.CompletedTask;
        }

        public Task<List<SelectedJobResolutionModel>> GetSelectedJobResolutionByJobNoAsync(int jobNo, int empNo)
        {
            return Get<SelectedJobResolutionModel>(x => x.JobNo == jobNo && x.EmpNo == empNo);
        }

        #endregion

        #region Documents

        public Task<LocallyStoredDocPointerModel> GetDocPointerModelAsync(int jobNo, TechDocCode docCode)
        {
            return FirstOrDefault<LocallyStoredDocPointerModel>(x => x.JobNo == jobNo && x.FileType == docCode);
        }

        public async Task<CocFormSqlModel> GetCocFormAsync(int jobNo)
        {
            return (await Get<CocFormSqlModel>(x => x.JobNo == jobNo, true).ConfigureAwait(false))
                .OrderByDescending(x => x.Id)
                .FirstOrDefault();
        }

        public Task<List<LiftInspectionDocSqlModel>> GetLiftInspectionsRelatedToJob(int jobNo, int jobSeqNo)
        {
            return Get<LiftInspectionDocSqlModel>(x => x.JobNo == jobNo && x.JobSeqNo == jobSeqNo);
        }

        /// <summary>
        /// The highest document number of the job's lift inspections, 0 when none.
        /// </summary>
        public Task<int> GetMaxDocSequenceNoForJob(int jobNo, int jobSeqNo)
        {
            return Connection.ExecuteScalarAsync<int>(
                "SELECT IFNULL(MAX(DocSeqNo), 0) FROM LiftInspectionDocSqlModel WHERE JobNo = ? AND JobSeqNo = ?",
                jobNo, jobSeqNo);
        }

        #endregion
    }
}
