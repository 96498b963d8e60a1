/*
 * Records when an employee goes offline. When the employee is back online, it sends the offline
 * period to the utilities service and clears the local record. It does nothing if offline logging
 * is disabled or the employee number is not positive. Any exception is reported instead of thrown.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public class OfflineLogHelper
    {
        public static async Task TrackOfflineAsync(SQLiteClient dbClient, bool offline, int empNo, IUtilitiesServiceClient utilitiesService)
        {
            try
            {
                if (!Configuration.ClientOptions.LogOfflineTime || empNo <= 0)
                    return;

                if (offline)
                {
                    var model = await dbClient.GetOfflineByEmpNoAsync(empNo).ConfigureAwait(false);
                    // A record is created only when none exists, so repeated offline calls keep
                    // the first start time; its Id is the employee number.
                    if (model == null)
                    {
                        model = new OfflineModeLocal { Id = empNo, EmpNo = empNo, OfflineStartDate = DateTime.Now };
                        await dbClient.Save(model).ConfigureAwait(false);
                    }
                }
                else
                {
                    var model = await dbClient.GetOfflineByEmpNoAsync(empNo).ConfigureAwait(false);
                    if (model != null &&
                        model.OfflineStartDate != default(DateTime) &&
                        (model?.OfflineEndDate == null || model?.OfflineEndDate == default(DateTime)))
                    {
                        // Only a record with a start date and no end date is closed, and the local
                        // row is deleted after the log call returns.
                        model.OfflineEndDate = DateTime.Now;
                        await utilitiesService.LogOfflineAsync(model).ConfigureAwait(false);
                        await dbClient.Delete<OfflineModeLocal>(el => el.Id == model.Id).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
        }
    }
}
