using Autofac;

using AutoMapper;

using Newtonsoft.Json;

using TelnoTor.Mobile.BusinessObjects.Enums;
using static TelnoTor.Mobile.MelleMex.Configuration;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Views;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;


using Xamarin.Essentials;
using Xamarin.Forms;

using FileSystem = Xamarin.Essentials.FileSystem;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    /// <summary>
    /// Base for the app's screens: throttled commands, busy, refresh and progress state, navigation
    /// helpers and a local-then-remote data load. Several virtual members throw
    /// NotImplementedException until a derived class overrides them.
    /// </summary>
    public abstract class BaseViewModel : BottomNavigationBarViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true so that GetAdditionalRemoteDataSafelyAsync clears busy and progress itself
        /// when no synced load has started.
        /// </summary>
        private bool _dataIsLoaded = true;
        private bool _isProcessing;
        private bool _goesFromHomePage;
        private List<LiftInspectionDocModel> _liftInspectionDoc;
        private ToolbarItemStatus _toolbarItemButtonStatus;
        private ICommand _goToActionCommand;
        private double _progress;
        private const double ProgressStep = 0.2;
        private bool _isProgress;
        private bool _additionalDataIsLoading;
        private TechJobModel _techJob;
        private bool _isRefreshing;
        private bool _isBusy;
        /// <summary>
        /// One protector per view model, shared by every throttled command it creates.
        /// </summary>
        protected MultiTapProtector _multiTapProtector = new MultiTapProtector(); //Temporary Hack to prevent crash

        protected BaseViewModel(IContainerProvider containerProvider = null) : base(containerProvider)
        {

        }


        private async Task WrapInIsBusyAsync<T>(Func<T, Task> func, T param = default(T), [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            bool isBusyOrRefreshing() => IsBusy || IsRefreshing;

            async Task createBusyFlag(bool isNotException)
            {
                var isTimeout = false;

                // IsBusy stays on only if the command left busy or refresh set and did not throw.
                // After an exception both are dropped. Setting IsBusy also clears _isRefreshing.
                IsBusy = isBusyOrRefreshing() && isNotException;
                // From here on, only IsBusy and IsRefreshing turn away new taps.
                _isProcessing = false;
                _ = Task.Delay(7000).ContinueWith(a =>
                {
                    isTimeout = true;
                });
                // Polls every 300 ms until busy and refresh both clear, for about 7 seconds at
                // most (7000 ms plus one last 300 ms step). A flag the command leaves on therefore
                // cannot keep the screen busy indefinitely.
                while (isBusyOrRefreshing() && !isTimeout)
                {
                    // ConfigureAwait(false) may resume off the main thread, which is why the final
                    // flag change is dispatched.
                    await Task.Delay(300).ConfigureAwait(false);
                }

                // Setting IsRefreshing first also sets _isBusy, so the IsBusy = false that follows
                // is not skipped by its equality check. When the setters' dispatches run inline on
                // the main thread, both flags end false and IsBusy, IsRefreshing and IsActivity
                // are all notified.
                EssentialsService.InvokeOnMainThread(() =>
                {
                    IsRefreshing = true;
                    IsBusy = false;
                });
            }

            async Task runAsync(T o)
            {
                try
                {
                    // Exceptions from the command body never reach the caller. Cancellation is
                    // silent, and any other exception is reported after the flags are reset.
                    await func(o);
                    await createBusyFlag(true);
                }
                catch (OperationCanceledException)
                {
                    // do nothing            
                    await createBusyFlag(false);
                }
                catch (Exception ex)
                {
                    await createBusyFlag(false);
                    ReportService.Report(ex);
                }
            }

            // Early exit before entering the protector. The same checks run again inside, because
            // the flags can change before the protector calls the delegate.
            if (_isProcessing)
            {
                return;
            }

            if (IsBusy || IsRefreshing)
            {
                return;
            }
#pragma warning disable 4014
            //Fire&Forget is needed here to let ThrottleCommand know that we are not trying to sync
            await _multiTapProtector.ExecuteAsync(o =>
            {
                if (_isProcessing)
                {
                    return Task.CompletedTask;
                }

                if (IsBusy || IsRefreshing)
                {
                    return Task.CompletedTask;
                }

                // Set before dispatching, so a second tap that arrives before runAsync starts is
                // turned away.
                _isProcessing = true;

                // The command body runs on the main thread and is not awaited. The delegate
                // returns at once, so the protector never waits for the work itself.
                EssentialsService.InvokeOnMainThread(() =>
                {
                    _ = runAsync(o);
                });

                return Task.CompletedTask;
            }, param);
#pragma warning restore 4014
        }


        /// <summary>
        /// Throttles command. Normally this wouldn't be needed as XF command disables the button until it finished executing.
        /// But if task takes long to perform, in case of slow internet or some UI performance task issue it might cause crashes for users
        /// that are impatient
        /// </summary>
        public Xamarin.Forms.Command<T> GetThrottledCommand<T>(Func<T, Task> func, Func<T, bool> canExecute = null, [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            // A null canExecute means the command can always execute. A tap is ignored while any
            // throttled command of this view model is processing, or while the view model is busy
            // or refreshing.
            return new Xamarin.Forms.Command<T>(async o => await WrapInIsBusyAsync(func, o, callingMethod, callerFilePath, callerLineNumber), o => canExecute?.Invoke(o) ?? true);
        }

        /// <summary>
        /// See  <see cref="GetThrottledCommand"/>
        /// </summary>
        public Xamarin.Forms.Command GetThrottledCommand(Func<Task> func, Func<bool> canExecute = null, [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            return GetThrottledCommand<object>(async _ => await func(), _ => canExecute?.Invoke() ?? true, callingMethod, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// See  <see cref="GetThrottledCommand"/>
        /// </summary>
        public Xamarin.Forms.Command GetThrottledCommand(Func<object, Task> func, Func<bool> canExecute = null, [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            return GetThrottledCommand<object>(async o => await func(o), _ => canExecute?.Invoke() ?? true, callingMethod, callerFilePath, callerLineNumber);
        }


        public Xamarin.Forms.Command GetThrottledCommand<T>(Action<T> action, Func<bool> canExecute = null, [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            return GetThrottledCommand<T>(o =>
            {
                action(o);
                return Task.CompletedTask;
            }, _ => canExecute?.Invoke() ?? true, callingMethod, callerFilePath, callerLineNumber);
        }

        public Xamarin.Forms.Command GetThrottledCommand(Action action, Func<bool> canExecute = null, [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            return GetThrottledCommand<object>(_ => action(), canExecute, callingMethod, callerFilePath, callerLineNumber);
        }

        public Xamarin.Forms.Command GetThrottledCommand(Action<object> action, Func<bool> canExecute = null, [CallerMemberName] string callingMethod = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
            return GetThrottledCommand<object>(o => action(o), canExecute, callingMethod, callerFilePath, callerLineNumber);
        }

        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        protected SQLiteClient StorageClient => _containerProvider.Resolve<SQLiteClient>();

        protected bool GoesFromHomePage
        {
            get { return _goesFromHomePage; }
            set
            {
                if (_goesFromHomePage == value)
                {
                    return;
                }
                _goesFromHomePage = value;
                NotifyPropertyChanged();
            }
        }
        [Obsolete("StorageClient should be used instead")]
        protected SQLiteClient _db => App.DataClient;

        public bool isOnline => App.isOnline;

        protected int empNo => App.empNo;

        protected int empBranchNo => App.empBranchNo;

        public new Models.SQL.TechnicianModel Tech => App.Tech;

        public TechJobModel techJob
        {
            get { return _techJob; }
            set
            {
                if (Equals(_techJob, value))
                {
                    return;
                }
                _techJob = value;
                // ReportType and GetDefaultCommentsPublicValue are computed from techJob, so they
                // are notified as well. A null job is still stored and is only tracked.
                NotifyPropertyChanged(nameof(ReportType));
                NotifyPropertyChanged(nameof(GetDefaultCommentsPublicValue));
                NotifyPropertyChanged();
                if (_techJob == null)
                    ReportService.TrackWithStackTrace($"{nameof(techJob)} is set to null");
            }
        }

        /// <summary>
        /// A null job or a null IsCciCustomer counts as billable.
        /// </summary>
        public SsrsReportType ReportType => techJob?.IsCciCustomer == true ? SsrsReportType.CCIReport : SsrsReportType.BillableReport;

        public List<LiftInspectionDocModel> LiftInspectionDoc
        {
            get
            {
                return _liftInspectionDoc;
            }

            set
            {
                if (Equals(LiftInspectionDoc, value))
                {
                    return;
                }
                _liftInspectionDoc = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True only for a busy state that is not a refresh.
        /// </summary>
        public bool IsActivity => IsBusy && !IsRefreshing;

        public virtual bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (value == _isRefreshing)
                {
                    return;
                }

                // Both fields are written only inside the main-thread action, so the equality
                // check above compares against the value from before any pending dispatch.
                // Refreshing always implies busy: true sets both fields and false clears both.
                EssentialsService.InvokeOnMainThread(() =>
                {
                    _isBusy = _isRefreshing = value;
                    NotifyPropertyChanged(nameof(IsRefreshing));
                    NotifyPropertyChanged(nameof(IsBusy));
                    NotifyPropertyChanged(nameof(IsActivity));
                });

                NotifyPropertyChanged(nameof(IsActivity));
                NotifyPropertyChanged(nameof(IsRefreshing));

            }
        }

        public virtual bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value == _isBusy)
                {
                    return;
                }


                // Any assignment to IsBusy ends a refresh. Setting IsBusy = true during a refresh
                // turns it into a plain busy state, which makes IsActivity true.
                EssentialsService.InvokeOnMainThread(() =>
                    {
                        _isBusy = value;
                        _isRefreshing = false;
                        NotifyPropertyChanged(nameof(IsRefreshing));
                        NotifyPropertyChanged(nameof(IsBusy));
                        NotifyPropertyChanged(nameof(IsActivity));
                    });

                NotifyPropertyChanged(nameof(IsActivity));
                NotifyPropertyChanged(nameof(IsBusy));

            }
        }

        /// <summary>
        /// Throws unless a derived class overrides it.
        /// </summary>
        public virtual bool IsValid => throw new NotImplementedException();

        public virtual ToolbarItemStatus ToolbarItemButtonStatus
        {
            get
            {
                return _toolbarItemButtonStatus;
            }

            set
            {
                if (_toolbarItemButtonStatus == value)
                {
                    return;
                }
                _toolbarItemButtonStatus = value;
                NotifyPropertyChanged();
            }
        }

        public bool GetDefaultCommentsPublicValue
        {
            get
            {
                // Example: with DefaultCommentsPublicValue true, a customer type listed in
                // CommentPublicToCustomerTypes gives true and any other type gives false. A null
                // techJob passes a null customer type to the lookup.
                var isPublic = ClientOptions.CommentPublicToCustomerTypes.Contains(techJob?.CustomerType);
                return isPublic ? ClientOptions.DefaultCommentsPublicValue : !ClientOptions.DefaultCommentsPublicValue;
            }
        }

        /// <summary>
        /// Created once, on first access. The parameter must be an ActionItem, and its Text selects
        /// both the action and its close callback.
        /// </summary>
        public ICommand GoToActionCommand => _goToActionCommand ?? (_goToActionCommand = GetThrottledCommand(async action => await ActionSheetService.GoToAction(((ActionItem)action).Text, GetOnClosePageAction(((ActionItem)action).Text, techJob), techJob)));

        /// <summary>
        /// Creates the actions for the action sheet when pressing the hamburger menu in the Job Page views.
        /// </summary>
        /// <returns>A <see cref="List{string}"/> of all the action items for the action sheet.</returns>
        /// <exception cref="NotImplementedException">Throws if called when not implemented in the derived class</exception>
        protected virtual List<string> CreateMainMenuActions()
        {
            throw new NotImplementedException("You have to implement this method before using.");
        }

        /// <summary>
        /// Shows the action sheet for the hamburger menu in the Job Page views.
        /// </summary>
        /// <param name="actions">The action items created from the <see cref="CreateMainMenuActions"/> method.</param>
        /// <returns>The <see cref="string"/> of the selected action.</returns>
        protected virtual Task<string> ShowMainMenuActions(List<ActionItem> actions)
        {
            return PopupService.DisplayActionSheet("Actions", actions);
        }

        /// <summary>
        /// Processes which action should be taken depending on which action item was selected in the hamburger menu in the Job Page views.
        /// </summary>
        /// <param name="answer">The <see cref="string"/> of which action was selected.</param>
        /// <exception cref="NotImplementedException">Throws if called when not implemented in the derived class</exception>
        protected virtual Task ProcessMainMenuAction(string answer)
        {
            throw new NotImplementedException("You have to implement this method before using.");
        }

        /// <summary>
        /// Shows the hamburger button menu for all the Job Page views.
        /// </summary>
        public async Task ShowMainMenu()
        {
            // Derived classes must override CreateMainMenuActions and ProcessMainMenuAction,
            // because the base versions throw. The answer is passed on exactly as the action sheet
            // returns it.
            var actions = CreateMainMenuActions();
            var answer = await ShowMainMenuActions(actions.ToActions());
            await ProcessMainMenuAction(answer);
        }

        public void GoToJobListRoot()
        {
            GoToTabRoot();
        }

        public virtual void GoToTabRoot()
        {
            throw new NotImplementedException("You have to implement this method before using.");
        }

        public void GoToItemsOnTruck()
        {
            this.ShowViewModel<ViewModels.Inventory.TruckItemsViewModel>();
        }

        public virtual Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job = null)
        {
            // Null means no action runs after the page closes.
            return null;
        }

        /// <summary>
        /// Creates a command to show the modal nav view.  
        /// TViewModelType is the type of the view model to show.
        /// The TViewModelType must have OnCloseJobPopUp() in the constructor to be passed in to work properly.
        /// </summary>
        /// <typeparam name="TViewModelType">The <see cref="BaseViewModel"/> to pass to the modal nav view.</typeparam>
        /// <param name="callbackName">The callback name of the action to process after the popup is closed.  Can be left null if there is no action after popup is closed.</param>
        /// <param name="args">The args to pass to the modal nav view.</param>
        /// <returns>A <see cref="ICommand"/> to show the modal nav view.</returns>
        protected ICommand CreateShowModalVmCommand<TViewModelType>(string callbackName = null, params object[] args) where TViewModelType : BaseViewModel
        {
            // techJob and the close callback are read when the command runs, not when it is
            // created.
            return GetThrottledCommand(async() => await this.ShowModalNavViewModelAsync<TViewModelType>(GetOnClosePageAction(callbackName, techJob), args));
        }

        /// <summary>
        /// Creates a command with param to show the modal nav view.  
        /// TViewModelType is the type of the view model to show.
        /// The TViewModelType must have OnCloseJobPopUp() in the constructor to be passed in to work properly.
        /// </summary>
        /// <typeparam name="TViewModelType">The <see cref="BaseViewModel"/> to pass to the modal nav view.</typeparam>
        /// <typeparam name="TParam">The param type to be passed in to the view model constructor.</typeparam>
        /// <param name="callbackName">The callback name of the action to process after the popup is closed.  Can be left null if there is no action after popup is closed.</param>
        /// <returns>A <see cref="ICommand"/> with param to show the modal nav view.</returns>
        protected ICommand CreateShowModalVmParamCommand<TViewModelType, TParam>(string callbackName = null) where TViewModelType : BaseViewModel
        {
            // The command parameter must be a TParam; any other type throws inside the command and
            // is reported. The close callback, techJob and the parameter are passed in that order.
            return GetThrottledCommand(async(param) => await this.ShowModalNavViewModelAsync<TViewModelType>(GetOnClosePageAction(callbackName, techJob), techJob, (TParam)param));
        }

        /// <summary>
        /// Creates a command to show the view with the BaseViewModel.
        /// </summary>
        /// <typeparam name="TViewModelType">The view model type to pass to the view constructor.</typeparam>
        /// <param name="args">The args to pass to the view.</param>
        /// <returns>A <see cref="ICommand"/> to show the view.</returns>
        protected ICommand CreateShowVmCommand<TViewModelType>(params object[] args) where TViewModelType : BaseViewModel
        {
            return GetThrottledCommand(async () => await this.ShowViewModelAsync<TViewModelType>(args));
        }

        /// <summary>
        /// Creates a command to to show the view with the BaseViewModel and the additional args
        /// </summary>
        /// <typeparam name="TViewModelType">The view model type to pass to the view constructor.</typeparam>
        /// <typeparam name="TParam">The additional param to pass into the view constructor.</typeparam>
        /// <param name="args">The args to pass to the view constructor.</param>
        /// <returns>A <see cref="ICommand"/> to show the view with the BaseViewModel and the additional args.</returns>
        protected ICommand CreateShowVmParamCommand<TViewModelType, TParam>(params object[] args) where TViewModelType : BaseViewModel
        {
#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.
            var parameters = new object[args.Length + 1];
#pragma warning restore CS8625 // Cannot convert null literal to non-nullable reference type.
            for (var i = 0; i < args.Length; i++)
            {
                parameters[i] = args[i];
            }

            // The parameters array is created once per command and reused by every run, with its
            // last slot overwritten by the current command parameter. Example: args (a, b) and
            // parameter p give (a, b, p).
            return GetThrottledCommand(async (param) => { parameters[parameters.Length - 1] = (TParam) param; await this.ShowViewModelAsync<TViewModelType>(parameters); });
        }

        public virtual bool HandleBackButton(Type type)
        {
            return false;
        }

        protected virtual void ReleaseResources()
        {
            throw new NotImplementedException("You have to implement this method before using.");
        }

        protected FilePickerFileType GetFileTypeListForPicker()
        {
            // iOS and Android use the same extension list; other platforms get no entry.
            return new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                { DevicePlatform.iOS, Configuration.FileTypes },
                { DevicePlatform.Android, Configuration.FileTypes }
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                // A failing handler is reported and swallowed, so the setter that raised the event
                // still completes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        #region Async progress bar

        public double Progress
        {
            get
            {
                return _progress;
            }

            set
            {
                if (_progress == value)
                {
                    return;
                }
                _progress = value;
                NotifyPropertyChanged();
            }
        }

        public virtual bool IsProgress
        {
            get
            {
                return _isProgress;
            }
            set
            {
                if (_isProgress == value)
                {
                    return;
                }
                _isProgress = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// This property should return true if there are no data for the function GetSyncedDataInternal to sync. 
        ///
        /// Ideally this property should check dependent on collections that are going to be initialized
        /// 
        /// For NotifyProperties there is <see cref="SyncedPropertyNameAttribute"/> to let the framework synchronize the state of 
        /// IEnumerable fields
        /// </summary>
        protected virtual bool ShouldStartSyncProgress => throw new NotImplementedException("You have to implement this property by checking that a collection of synced data has items");

        protected bool AdditionalDataIsLoading
        {
            get { return _additionalDataIsLoading; }
            set
            {
                if (_additionalDataIsLoading == value) return;
                _additionalDataIsLoading = value;
                NotifyPropertyChanged(nameof(AdditionalDataIsLoading));
            }
        }

        protected void InvokeOnMainThread(Action action) => EssentialsService.InvokeOnMainThread(action);

        protected Task InvokeOnMainThreadAsync(Func<Task> func) => EssentialsService.InvokeOnMainThreadAsync(func);

        protected virtual void StartSyncProgress()
        {
            // Example: Progress rises in 0.2 steps every half second (0.2, 0.4, ...) and goes back
            // to 0.2 once it exceeds 1. The timer stops on the first tick after IsProgress turns
            // false, so IsProgress must already be true when this is called.
            Progress = ProgressStep;
            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                InvokeOnMainThread(() =>
                {
                    try
                    {
                        if (IsProgress)
                        {
                            Progress += ProgressStep;
                            if (Progress > 1)
                                Progress = ProgressStep;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception ends the progress display, which also stops the timer.
                        ReportService.Report(ex);
                        IsProgress = false;
                    }
                });

                return IsProgress;
            });
        }

        #endregion


        protected void GetSyncedData(params object[] args)
        {
            // Runs the load on the thread pool without awaiting it. Errors are handled inside
            // GetSyncedDataAsync.
            _ = Task.Run(async () => await GetSyncedDataAsync(args).ConfigureAwait(false));
        }

        protected virtual async Task GetSyncedDataAsync(params object[] args)
        {
            try
            {
                // Cancellation is ignored and other exceptions are reported, so the
                // fire-and-forget call in GetSyncedData never leaves a faulted task.
                _dataIsLoaded = false;
                IsBusy = true;
                await GetSyncedDataInternal(args).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            catch (Exception exception)
            {
                ReportService.Report(exception);
            }
            finally
            {
                // Whichever of this load and GetAdditionalRemoteDataSafelyAsync finishes last
                // clears IsBusy and IsProgress. This branch skips them while additional data is
                // loading, and the other clears them only once _dataIsLoaded is true again.
                EssentialsService.InvokeOnMainThread(() =>
                {
                    if (!AdditionalDataIsLoading)
                    {
                        IsBusy = false;
                        IsProgress = false;
                    }

                    _dataIsLoaded = true;
                });
            }


        }


        /// <summary>
        /// This function should retrieve cashed data, if connected to the internet get server data and cache it. Ideally a bedrock for another for StaticServices
        /// </summary>
        protected virtual async Task GetSyncedDataInternal(params object[] arg)
        {
            // Local data loads first, so cached data appears offline and before the server
            // answers. When online, the remote step runs and the local load then runs again. An
            // exception in any step propagates after its timing is tracked and skips the steps
            // after it.
            var classifier = GetType().Name;
            var watch1 = EventTrackWatch.GetNewStarted();
            try
            {
                await GetLocalData(arg).ConfigureAwait(false);
            }
            finally
            {
                // The "1" and "2" prefixes tell the first and second local loads apart in
                // tracking.
                watch1.StopAndTrack($"1 {nameof(GetLocalData)} {classifier}");
            }

            if (isOnline)
            {
                // Evaluated only when online. The base property throws, so in a class that does
                // not override it an online load is reported by GetSyncedDataAsync and never
                // reaches GetRemoteData. When true, the plain busy indicator is swapped for the
                // progress bar.
                if (ShouldStartSyncProgress)
                {
                    InvokeOnMainThread(() =>
                    {
                        IsBusy = false;
                        IsProgress = true;
                        StartSyncProgress();
                    });
                }

                var watch2 = EventTrackWatch.GetNewStarted();
                try
                {
                    await GetRemoteData(arg).ConfigureAwait(false);
                }
                finally
                {
                    watch2.StopAndTrack($"{nameof(GetRemoteData)} {classifier}");
                }


                var watch3 = EventTrackWatch.GetNewStarted();
                try
                {
                    await GetLocalData(arg).ConfigureAwait(false);
                }
                finally
                {
                    watch3.StopAndTrack($"2 {nameof(GetLocalData)} {classifier}");
                }                
            }
        }

        protected virtual Task GetRemoteData(params object[] arg)
        {
            throw new System.NotImplementedException("You need to override this method and retrieve remote data");
        }

        protected virtual Task GetLocalData(params object[] arg)
        {
            throw new System.NotImplementedException("You need to override this method and retrieve local data");
        }

        protected Task GetRemoteDataAsync(params object[] arg)
        {
            return Task.Run(() => GetRemoteData(arg));
        }

        protected Task GetLocalDataAsync(params object[] arg)
        {
            return Task.Run(() => GetLocalData(arg));
        }

        protected void GetAdditionalRemoteDataSafely(params object[] args)
        {
            // Not awaited. The async method catches and reports every exception, cancellation
            // included.
            GetAdditionalRemoteDataSafelyAsync(args);
        }

        protected async Task GetAdditionalRemoteDataSafelyAsync(params object[] args)
        {
            try
            {
                AdditionalDataIsLoading = true;
                await GetAdditionalRemoteDataAsync(args).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                AdditionalDataIsLoading = false;
                // Leaves busy and progress alone while a synced load is running, since
                // GetSyncedDataAsync clears them when it ends.
                if (_dataIsLoaded)
                {
                    IsBusy = false;
                    IsProgress = false;
                }
            }
        }

        protected virtual Task GetAdditionalRemoteDataAsync(params object[] args)
        {
            throw new System.NotImplementedException("You need to override this method and retrieve local data");
        }
    }
}
