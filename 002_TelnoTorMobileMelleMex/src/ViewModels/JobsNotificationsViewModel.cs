/*
 * View model for a three-tab notifications screen covering job messages, local data entries and
 * tech messages. Each tab's list is read from local storage through StorageClient, mapped to UI
 * models and published through change-notifying properties. Changing SelectedTabIndex reloads only
 * the newly selected tab, while OnPageLoadAsync loads all three in turn. Loading data
 * notifications also flags unseen stored notification records as new, updates or deletes those
 * records while the Data tab is active, and refreshes the badge counters. The data list also
 * decides whether sending unsynchronized data is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class JobsNotificationsViewModel : NotificationsStateBaseViewModel, ITabRootViewModel
    {
        ICommand _sendDebugDataCommand;
        TechMessageUiModel _selectedTechMessage;
        NotificationTabType _selectedTab;
        List<IGrouping<Tuple<int, int, string>, JobMessageUiModel>> _jobNotifications;
        List<DataNotificationUiModel> _dataNotifications;
        List<TechMessageUiModel> _techMessages;
        ICommand _showBadgeCommand;

        /// <summary>
        /// At most one of these three flags is true at a time, since each compares SelectedTab with
        /// a different tab value.
        /// </summary>
        public bool IsJobNotificationVisible => SelectedTab is NotificationTabType.Job;

        public bool IsDataNotificationVisible => SelectedTab is NotificationTabType.Data;

        public bool IsTechMessagesVisible => SelectedTab is NotificationTabType.Message;

        protected NotificationTabType SelectedTab
        {
            get => _selectedTab;
            set
            {
                // The three visibility flags and SelectedTabIndex are computed from this field, so
                // the setter raises their notifications as well as its own.
                if( _selectedTab == value )
                    return;

                _selectedTab = value;
                NotifyPropertyChanged( nameof( IsJobNotificationVisible ) );
                NotifyPropertyChanged( nameof( IsDataNotificationVisible ) );
                NotifyPropertyChanged( nameof( IsTechMessagesVisible ) );
                NotifyPropertyChanged( nameof( SelectedTabIndex ) );
                NotifyPropertyChanged( nameof( SelectedTab ) );
            }
        }

        public int SelectedTabIndex
        {
            // The index is the enum's integer value, so the tab order in the view must match the
            // enum's numeric order; index 1 becomes (NotificationTabType)1.
            get { return (int)SelectedTab; }
            set
            {
                if( SelectedTabIndex == value )
                    return;

                SelectedTab = (NotificationTabType)value;
                // OnTabChanged is async void, so this setter returns before the reload finishes.
                OnTabChanged();
                NotifyPropertyChanged( nameof( SelectedTabIndex ) );
            }
        }

        /// <summary>
        /// A null list gives false, because `is true` on a null result fails.
        /// </summary>
        public bool IsShowSendDebugData =>
            DataNotifications?.Any( x => x.EntityStatus != EntityStatus.Synchronized ) is true;

        public List<IGrouping<Tuple<int, int, string>, JobMessageUiModel>> JobNotifications
        {
            get { return _jobNotifications; }
            set
            {
                // Equals compares list references, so assigning a new list always notifies, while
                // changing the current list in place notifies nothing.
                if( Equals( JobNotifications, value ) )
                    return;

                _jobNotifications = value;
                NotifyPropertyChanged( nameof( JobNotifications ) );
            }
        }

        public List<DataNotificationUiModel> DataNotifications
        {
            get { return _dataNotifications; }
            set
            {
                if( Equals( DataNotifications, value ) )
                    return;

                _dataNotifications = value;
                // IsShowSendDebugData is derived from this list, so it is notified whenever the
                // list is replaced.
                NotifyPropertyChanged( nameof( IsShowSendDebugData ) );
                NotifyPropertyChanged( nameof( DataNotifications ) );
            }
        }

        public List<TechMessageUiModel> TechMessages
        {
            get { return _techMessages; }
            set
            {
                if( Equals( TechMessages, value ) )
                    return;

                _techMessages = value;
                NotifyPropertyChanged( nameof( TechMessages ) );
            }
        }

        public TechMessageUiModel SelectedTechMessage
        {
            get { return _selectedTechMessage; }
            set
            {
                if( Equals( _selectedTechMessage, value ) )
                    return;

                _selectedTechMessage = value;
                NotifyPropertyChanged( nameof( SelectedTechMessage ) );
                // Choosing the same message again returns early above and opens no popup; setting
                // null raises the notification but ShowTechMessage shows nothing.
                ShowTechMessage();
            }
        }

        public ICommand SendDebugDataCommand => _sendDebugDataCommand ?? ( _sendDebugDataCommand = GetThrottledCommand( OnSendDebugData ) );

        /// <summary>
        /// Assigned from outside; MarkNotificationAsNew executes it, so it must be set before data
        /// notifications load.
        /// </summary>
        public ICommand ShowBadgeCommand
        {
            get { return _showBadgeCommand; }
            set
            {
                if( Equals( _showBadgeCommand, value ) )
                    return;

                _showBadgeCommand = value;
                NotifyPropertyChanged( nameof( ShowBadgeCommand ) );
            }
        }

        /// <summary>
        /// Only the badge counters are refreshed here; the lists stay empty until OnPageLoadAsync
        /// or a tab change.
        /// </summary>
        public JobsNotificationsViewModel()
        {
            OnPageLoad();
        }

        public async Task OnPageLoadAsync()
        {
            // Each loader also sets IsBusy itself and clears it in its finally block, so the flag
            // can briefly be false between loads.
            IsBusy = true;
            await LoadJobNotifications();
            await LoadDataNotifications();
            await LoadTechMessages();
            IsBusy = false;
        }

        public void OnPageLoad()
        {
            BadgesService.Instance.UpdateNotificationBadgesCounter();
        }

        private async void OnTabChanged()
        {
            // Any other tab value leaves all lists unchanged.
            switch( SelectedTab )
            {
                case NotificationTabType.Job:
                    await LoadJobNotifications();
                    break;
                case NotificationTabType.Data:
                    await LoadDataNotifications();
                    break;
                case NotificationTabType.Message:
                    await LoadTechMessages();
                    break;
            }
        }

        private async void OnSendDebugData()
        {
            // One line is appended per unsynchronized entry; two pending entries titled A and B
            // give the base text plus " \n - A" and " \n - B".
            string message = Texts.NotificationsDataCouldNotBeSubmitted;
            DataNotifications?.Where( x => x.EntityStatus != EntityStatus.Synchronized ).ForEach( x => message += $" \n - {x.Title}" );

            await this.ShowViewModelAsync<SendLocalDataViewModel>( message );
        }

        private async Task MarkNotificationAsNew( List<DataNotificationUiModel> dataList )
        {
            // Becomes true when at least one matched, unsynchronized record has not been seen; the
            // result goes to the badge command.
            bool isMarket = false;

            //Mark new data
            var notificationsDb = await StorageClient.Get<NotificationModel>( x => x.EmpNo == App.empNo, false );
            // Each stored record for the current employee is matched to a list entry whose
            // LocalEntityId equals the record's Id.
            foreach( var notify in notificationsDb )
            {
                var data = dataList.FirstOrDefault( x => x.LocalEntityId == notify.Id );

                // Records with no matching entry, or whose entry is already Synchronized, are
                // neither flagged nor changed.
                if( data is null || data.EntityStatus == EntityStatus.Synchronized )
                    continue;

                if( notify.IsSeen is false )
                {
                    data.IsNewNotification = isMarket = true;
                }
                // Seen state is persisted only while the Data tab is active, so loading from
                // another tab flags new items without consuming them.
                if( SelectedTab is NotificationTabType.Data )
                {
                    // An already seen record whose entity passes IsSynchronized() is deleted; any
                    // other record is marked seen and saved, so an unseen record shows as new
                    // once.
                    if( data.EntityStatus.IsSynchronized() && notify.IsSeen is true )
                    {
                        await StorageClient.Delete<NotificationModel>( notify.Id );
                    }
                    else
                    {
                        notify.IsSeen = true;
                        await StorageClient.Save( notify, x => x.EmpNo == App.empNo && x.Id == notify.Id );
                    }
                }
            }
            // The tuple (1, isMarket) is passed to the externally supplied badge command.
            ShowBadgeCommand.Execute( ( 1, isMarket ) );
            await BadgesService.Instance.UpdateNotificationBadgesCounter();
        }

        private async Task LoadDataNotifications()
        {
            try
            {
                // The awaits below use ConfigureAwait(false) and may resume off the UI thread, so
                // IsBusy and DataNotifications are set through InvokeOnMainThread.
                InvokeOnMainThread( () => IsBusy = true );
                var dbNotifications = await StorageClient.GetDataNotificationEntitiesAsync( App.empNo, Configuration.JobNotificationsCheckPeriod ).ConfigureAwait( false );

                // Entries where IsSynchronized() is false come first, then those not equal to
                // Synchronized, then the highest Id.
                var notificationsList = dbNotifications.OrderByDescending( x => !x.EntityStatus.IsSynchronized() )
                    .ThenByDescending( x => x.EntityStatus != EntityStatus.Synchronized )
                    .ThenByDescending( x => x.Id ) //latest first
                    .Select( x => new DataNotificationUiModel( x ) )
                    .ToList();

                // Marking runs before the list is published, so the view receives the models with
                // IsNewNotification already set.
                await MarkNotificationAsNew( notificationsList ).ConfigureAwait( false );
                InvokeOnMainThread( () => DataNotifications = notificationsList );
            }
            catch( Exception e )
            {
                // Errors are reported and swallowed; DataNotifications keeps its previous list.
                ReportService.Report( e );
            }
            finally
            {
                InvokeOnMainThread( () => IsBusy = false );
            }
        }

        private async Task LoadJobNotifications()
        {
            try
            {
                IsBusy = true;

                // Only messages for the current employee received on or after the configured check
                // period are loaded.
                var units = AutoMapper.Map<List<JobMessageUiModel>>(
                    await StorageClient.Get<JobMessage>( x => x.EmpNo == App.empNo && x.DateReceived >= Configuration.JobNotificationsCheckPeriod, false ) );
                // Sorting oldest first before grouping keeps every job number, sequence number and
                // status group in date order, since GroupBy keeps source order within groups.
                var jobNotifications = units.OrderBy( x => x.DateReceived )
                    .GroupBy( m => new Tuple<int, int, string>( m.JobNo, m.SeqNo, m.Status ) )
                    .ToList();
                foreach( var group in jobNotifications )
                {
                    // Within a group, the first message of each calendar day becomes a header:
                    // messages on day 1 at 09:00 and 15:00 and day 2 at 08:00 flag the 09:00 and
                    // 08:00 ones.
                    var currentDate = DateTime.MinValue;
                    foreach( var jobNotification in group )
                    {
                        if( jobNotification.DateReceived.Date != currentDate.Date )
                        {
                            currentDate = jobNotification.DateReceived;
                            jobNotification.IsHeader = true;
                        }
                    }
                }

                JobNotifications = jobNotifications;
            }
            catch( Exception e )
            {
                ReportService.Report( e );
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadTechMessages()
        {
            try
            {
                IsBusy = true;

                // Tech messages are filtered only by employee number, with no date limit, and are
                // listed newest first.
                var techMessages = AutoMapper.Map<List<TechMessageUiModel>>(
                       await StorageClient.Get<TechMessageModel>( t => t.EmpNo == empNo, false ) );
                TechMessages = techMessages.OrderByDescending( x => x.DateReceived ).ToList();
            }
            catch( Exception e )
            {
                ReportService.Report( e );
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ShowTechMessage()
        {
            if( SelectedTechMessage is null )
                return;

            // The selected message's title, HTML text and height percent are passed to a popup
            // with a single OK button.
            await PopupService.ShowPopupWithHtmlAsync( SelectedTechMessage.ContentTitle,
                                                       SelectedTechMessage.ContentText,
                                                       SelectedTechMessage.PopupHeightPercent,
                                                       Texts.ButtonOK );
        }
    }
}
