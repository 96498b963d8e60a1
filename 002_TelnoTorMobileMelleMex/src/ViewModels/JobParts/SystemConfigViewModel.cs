/*
 * Shows a system's configuration rows for a job and lets the technician set each row's serial
 * number by typing or barcode scanning, then saves the row locally and posts it to the server. The
 * constructor starts InitData. When online, InitData fetches the remote rows, deletes local rows
 * for that system with no remote match on SystemNo and SyscfgSeqno, and saves the remote rows; it
 * then reads the list from the local database. EnableAddRow, CancelSerialNo and SaveSerialNo share
 * _serialNo across all rows, so it holds the serial of the row most recently put into edit mode.
 * Every change reassigns SystemConfigs with a new list so that the setter raises its
 * notifications.
 */
using TelnoTor.Mobile.BusinessObjects;
using static TelnoTor.Mobile.MelleMex.Configuration;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Mobile;

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobParts
{
    class SystemConfigViewModel : JobStateBaseViewModel
    {
        public ICommand SaveSerialNoCommand { get; }
        public ICommand CancelSerialNoCommand { get; }
        public ICommand ScanSerialNoCommand { get; }
        public ICommand EnableAddRowCommand { get; }
        public ICommand SelectedCommand { get; }
        /// <summary>
        /// Serial number a row had when editing began; CancelSerialNo puts it back and SaveSerialNo
        /// clears it.
        /// </summary>
        private string _serialNo = string.Empty;
        public SystemConfigViewModel(TechJobModel job, int systemNo)
        {
            techJob = job;
            // Each row command casts its parameter, so the view must bind the row's
            // SystemConfigurationModel as the command parameter.
            EnableAddRowCommand = GetThrottledCommand(arg => EnableAddRow((SystemConfigurationModel)arg));
            ScanSerialNoCommand = GetThrottledCommand(arg => ScanSerialNo((SystemConfigurationModel)arg));
            SaveSerialNoCommand = GetThrottledCommand(arg => SaveSerialNo((SystemConfigurationModel)arg));
            CancelSerialNoCommand = GetThrottledCommand(arg => CancelSerialNo((SystemConfigurationModel)arg));
            SelectedCommand = GetThrottledCommand(arg => Back(ActionTitleConsts.SystemConfiguration.Text, arg));
            InitData(systemNo);
        }

        /// <summary>
        /// Backing field for SystemConfigs, null until the finally block in InitData assigns it.
        /// </summary>
        List<SystemConfigurationModel> fdx;
        private SystemConfigurationModel _selectedItem;

        void CancelSerialNo(SystemConfigurationModel sysConfig)
        {
            sysConfig.AddSerialEnabled = false;
            sysConfig.SerialNo = _serialNo;
            UpdateList();
        }
        void EnableAddRow(SystemConfigurationModel sysConfig)
        {
            sysConfig.AddSerialEnabled = true;
            _serialNo = sysConfig.SerialNo ?? string.Empty;
            UpdateList();
        }
        /// <summary>
        /// Copies the rows into a new list because the SystemConfigs setter returns early on an
        /// equal reference. Reassigning the same list would raise no PropertyChanged event, and the
        /// view would not show row edits.
        /// </summary>
        void UpdateList()
        {
            List<SystemConfigurationModel> sc = new List<SystemConfigurationModel>();
            SystemConfigs.ForEach(el => sc.Add(el));
            SystemConfigs = sc;
        }
        /// <summary>
        /// Clears the edit flag before saving, so the stored row is not in edit mode. The row is
        /// saved to the local database before it is posted.
        /// </summary>
        async Task SaveSerialNo(SystemConfigurationModel sysConfig)
        {
            sysConfig.AddSerialEnabled = false;
            await _db.Save(sysConfig);
            await PostSystemConfig(sysConfig);
            _serialNo = string.Empty;
            UpdateList();
        }
        async Task ScanSerialNo(SystemConfigurationModel sysConfig)
        {
            var scanner = new MobileBarcodeScanner();

            scanner.AutoFocus();

            //Start scanning
            var result = await scanner.Scan();
            // A cancelled or empty scan leaves the serial number unchanged, but the list is still
            // refreshed.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                sysConfig.SerialNo = result.Text;
            }
            UpdateList();
        }
        async Task PostSystemConfig(BusinessObjects.SystemConfiguration sysConfig)
        {
            IsBusy = true;
            // Wraps the row in a packet; JobNo falls back to 0 when sysConfig is null.
            var packet = new SystemConfigurationLocal()
            {
                Model = sysConfig,
                JobNo = sysConfig?.JobNo ?? 0
            };
            await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(packet, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification);
            IsBusy = false;
        }

        public List<SystemConfigurationModel> SystemConfigs
        {
            get => fdx;
            set
            {
                // For lists, Equals compares references, so only the same list instance is
                // skipped.
                if (Equals(SystemConfigs, value))
                    return;
                fdx = value;
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(SystemConfigs));
            }
        }

        public bool IsCciCustomer => techJob.IsCciCustomer;

        /// <summary>
        /// True once at least one configuration row is loaded.
        /// </summary>
        protected override bool ShouldStartSyncProgress => SystemConfigs.Any();

        protected async Task InitData(int systemNo)
        {
            IsBusy = true;
            try
            {
                if (isOnline)
                {
                    var remoteSysConfig = await DependencyResolutionManager.Resolve<IJobPartsServiceClient>().GetSystemConfiguration(systemNo).ConfigureAwait(true);
                    // Example: remote rows have sequence numbers 1 and 2 and local rows have 1, 2
                    // and 3; only local row 3 is deleted, then rows 1 and 2 are saved with a
                    // predicate on the same key.
                    var unsyncSysConfig = (await _db.Get<SystemConfigurationModel>(x => x.SystemNo == systemNo))
                        .Where(lp => !remoteSysConfig.Exists(rp => rp.SystemNo == lp.SystemNo && rp.SyscfgSeqno == lp.SyscfgSeqno)).ToList();
                    foreach (var unsyncSc in unsyncSysConfig)
                        await _db.Delete<SystemConfigurationModel>(unsyncSc.Id).ConfigureAwait(true);

                    foreach (var config in remoteSysConfig)
                        await _db.Save(config, x => x.SystemNo == config.SystemNo && x.SyscfgSeqno == config.SyscfgSeqno).ConfigureAwait(true);
                }
            }
            finally
            {
                // Runs in finally, so the list is read from local storage when offline or when the
                // remote call throws; an exception still propagates afterwards.
                SystemConfigs = await _db.Get<SystemConfigurationModel>(x => x.SystemNo == systemNo);
                IsBusy = false;
            }
        }
    }
}
