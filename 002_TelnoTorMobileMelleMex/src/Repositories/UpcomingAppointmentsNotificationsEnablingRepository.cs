/*
 * Keeps, for the technician in App.empNo, a flag saying whether upcoming-appointment notifications
 * may be shown, backed by a row read and written through App.DataClient. The constructor and the
 * private Permission getter each build a model stamped with the current EmpNo, then block while
 * the stored Id and flag, if a row exists, are copied into it. The public property and
 * ChangeShowPermissionAsync go through Permission, so a changed empNo reloads before the flag is
 * read or set. With no stored row the flag keeps the model's default.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Repositories.Base;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.Repositories
{
    public class UpcomingAppointmentsNotificationsEnablingRepository : IUpcomingAppointmentsNotificationsEnablingRepository
    {
        private UpcomingNotificationShowPermissionModel _notificationsShowPermissionModel;
        public UpcomingAppointmentsNotificationsEnablingRepository()
        {
            // EmpNo is stamped here so that Permission can later notice that App.empNo has
            // changed.
            _notificationsShowPermissionModel = new UpcomingNotificationShowPermissionModel() { EmpNo = App.empNo };
            // RunSync blocks until the load finishes, so the first read already sees the stored
            // flag.
            AsyncHelper.RunSync(LoadPermissionFromDbAsync);
        }

        public bool AreUpcomingNotificationsAllowedToShow
        {
            get => Permission.AreUpcomingNotificationsAllowedToShow;
            set => Permission.AreUpcomingNotificationsAllowedToShow = value;
        }

        /// <summary>
        /// The row of the technician logged in: after a log out the next one's is read before use.
        /// </summary>
        private UpcomingNotificationShowPermissionModel Permission
        {
            get
            {
                if (_notificationsShowPermissionModel.EmpNo != App.empNo)
                {
                    _notificationsShowPermissionModel = new UpcomingNotificationShowPermissionModel() { EmpNo = App.empNo };
                    AsyncHelper.RunSync(LoadPermissionFromDbAsync);
                }

                return _notificationsShowPermissionModel;
            }
        }

        public async Task ChangeShowPermissionAsync(bool value)
        {
            // Setting through the property runs Permission's empNo check first, so the field saved
            // next belongs to the current technician.
            AreUpcomingNotificationsAllowedToShow = value;
            await App.DataClient.Save(_notificationsShowPermissionModel, x => x.EmpNo == App.empNo).ConfigureAwait(false);
        }

        private async Task LoadPermissionFromDbAsync()
        {
            var permission = await App.DataClient.FirstOrDefault<UpcomingNotificationShowPermissionModel>(x => x.EmpNo == App.empNo).ConfigureAwait(false);
            if (permission != null)
            {
                // Only Id and the flag are copied, into the same instance; its EmpNo stays as
                // stamped by the caller.
                _notificationsShowPermissionModel.Id = permission.Id;
                _notificationsShowPermissionModel.AreUpcomingNotificationsAllowedToShow = permission.AreUpcomingNotificationsAllowedToShow;
            }
        }
    }
}
