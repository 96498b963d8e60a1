/*
 * Lists the current employee's request track records that have not been sent yet, newest first,
 * and sends them to the server as client log items. A successful send marks the records as synced,
 * saves them and reloads the list. Because the load query keeps only unsynced records, the sent
 * records then drop out of the list. IsBusy is set while loading and while sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;


namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    class RequestTrackRecordsViewModel : MoreStateBaseViewModel
    {
        private List<RequestTrackRecordModel> trackrecords;

        public RequestTrackRecordsViewModel()
        {
            this.SendCommand = this.GetThrottledCommand(async () =>
            {
                // With a null or empty list the command does nothing and shows no message.
                if (this.Trackrecords != null && this.Trackrecords.Count > 0)
                {
                    try
                    {
                        this.IsBusy = true;
                        var pService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
                        
                        // The whole list goes in one call, after being mapped to ClientLogItem
                        // objects.
                        var result = await pService.SubmitClientLog(TelnoTor.Mobile.MelleMex.AutoMapper.Map<IEnumerable<ClientLogItem>>(this.Trackrecords));

                        // A false result leaves the records unsynced and shows no alert, so they
                        // can be sent again.
                        if (result)
                        {
                            foreach (var item in this.Trackrecords)
                            {
                                item.IsSynch = true;
                            }
                            // Sync flags are saved before the reload, so the reload no longer
                            // finds these records.
                            await this._db.UpdateAll(this.Trackrecords);
                            await this.LoadTrackRecords();
                            await PopupService.ShowAlert("Success", "Records have been sent");
                        }
                    }
                    catch (Exception ex) {
                        ReportService.Report(ex);
                    }
                    finally
                    {
                        // Runs on errors too, so a failed send does not leave the page busy.
                        this.IsBusy = false;
                    }
                } 
                                
            });

            // Not awaited. The list starts null and fills in later, so the send command sends
            // nothing if it runs before the load has finished.
            this.LoadTrackRecords();

        }

        private async Task LoadTrackRecords()
        {
            this.IsBusy = true;
            // Only records whose EmployeeId matches empNo and whose IsSynch is still false are
            // loaded.
            var records = await this._db.Get<RequestTrackRecordModel>(x => x.EmployeeId == this.empNo && x.IsSynch == false);
            this.Trackrecords = records.OrderByDescending(x => x.StartTime).ToList();
            this.IsBusy = false;
        }

        public List<RequestTrackRecordModel> Trackrecords
        {
            get
            {
                return this.trackrecords;
            }
            set
            {
                if (Equals(this.Trackrecords, value))
                {
                    return;
                }
                this.trackrecords = value;
                this.NotifyPropertyChanged();
            }
        }
        private ICommand sendCommand;
        public ICommand SendCommand
        {
            get
            {
                return this.sendCommand;
            }
            private set
            {
                if (Equals(this.SendCommand, value))
                {
                    return;
                }

                this.sendCommand = value;

                this.NotifyPropertyChanged();
            }
        }
    }
}
