/*
 * Lists the systems at the job's site that are on test, lets the user clear one system or all of
 * them after a confirmation dialog, and opens a modal page for putting systems on test. The
 * constructor starts loading the list without awaiting it. Every page that closes back here
 * triggers a reload through GetOnClosePageAction. A confirmed clear posts a ClearTestsLocal object
 * and then navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.Tests;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class PlaceOnTestMenuViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Stays false while Systems is null, whether it is still loading or the load failed, so
        /// the empty-list state shows only after a list has actually arrived.
        /// </summary>
        public bool NoSystemsInTest => Systems != null && !IsValid;

        /// <summary>
        /// A null list makes the lifted comparison null &gt; 0, which is false.
        /// </summary>
        public override bool IsValid => Systems?.Count > 0;

        private bool _systemsAreClearing;

        public bool SystemsAreClearing
        {
            get => _systemsAreClearing;
            set
            {
                if (_systemsAreClearing == value)
                {
                    return;
                }

                _systemsAreClearing = value;
                NotifyPropertyChanged(nameof(SystemsAreClearing));
            }
        }

        private List<SystemInTestModel> _systems;

        public List<SystemInTestModel> Systems
        {
            get => _systems;
            set
            {
                // List does not override Equals, so only assigning the same instance is skipped.
                // NoSystemsInTest and IsValid are raised because both are derived from this list.
                if (Equals(Systems, value))
                {
                    return;
                }

                _systems = value;
                NotifyPropertyChanged(nameof(NoSystemsInTest));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(Systems));
            }
        }

        public PlaceOnTestMenuViewModel(TechJobModel job)
        {
            techJob = job;
            // Not awaited: the constructor returns right away, Systems is filled in later, and
            // load errors are reported inside the method.
            GetSystemsOnTest();
        }

        private ICommand _clearTestCommand;

        public ICommand ClearTestCommand =>
            _clearTestCommand ?? (_clearTestCommand = GetThrottledCommand(async system => await ClearTest((SystemInTestModel)system)));

        private ICommand _placeOnTestCommand;

        public ICommand PlaceOnTestCommand =>
            _placeOnTestCommand ?? (_placeOnTestCommand = CreateShowModalVmCommand<PlaceOnTestSystemsViewModel>(null, techJob));

        private ICommand _clearAllTestCommand;

        /// <summary>
        /// The system numbers are collected when the command runs, so it clears whatever Systems
        /// holds at that moment.
        /// </summary>
        public ICommand ClearAllTestCommand => _clearAllTestCommand ?? (_clearAllTestCommand =
                                                   GetThrottledCommand(async () => await ClearTests(Texts.PutOnTestMenuClearAllTests,
                                                       Texts.PutOnTestMenuClearAllTestsConfirm, Systems.Select(s => s.system_no)
                                                           .ToArray())));

        private async Task ClearTest(SystemInTestModel system)
        {
            if (system == null)
            {
                return;
            }

            await ClearTests(Texts.PutOnTestMenuClearTest, Texts.PutOnTestMenuClearTestConfirm, system.system_no);
        }

        /// <summary>
        /// The params array lets one caller pass a single system number and another pass every
        /// number at once.
        /// </summary>
        private async Task ClearTests(string title, string message, params int[] systems)
        {
            try
            {
                var confirmed = await PopupService.ShowDialog(title, message,
                    Texts.ButtonClear, Texts.ButtonNo);
                // If the user declines, the method returns before either busy flag is set.
                if (!confirmed)
                {
                    return;
                }

                IsBusy = true;
                SystemsAreClearing = true;

                var postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
                var clearTestsObj = new ClearTestsLocal
                {
                    SiteNo = techJob.SiteNo,
                    systemNos = systems,
                    JobNo = techJob.JobNo
                };

                // The flags ask for both a toast and a notification about the post's outcome.
                await postDataService.PostObjectTask(clearTestsObj, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);
                // Navigation happens only after the post completes. If the post throws, the catch
                // reports the error and the page stays open.
                await BackAsync(ActionTitleConsts.PlaceClearTest.Text);
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                // Both flags are reset whether the clear succeeded, failed, or threw.
                SystemsAreClearing = false;
                IsBusy = false;
            }
        }

        private async Task GetSystemsOnTest()
        {
            try
            {
                IsBusy = true;
                var client = DependencyResolutionManager.Resolve<IJobServiceClient>();
                // On an exception Systems keeps its previous list, because the assignment never
                // runs.
                Systems = await client.GetActiveTestInfo(techJob.SiteNo);
            }
            catch (Exception exception)
            {
                ReportService.Report(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }


        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            // The action name is ignored, so closing any child page, such as the place-on-test
            // modal, reloads the list.
            return async args => await GetSystemsOnTest()
                .ConfigureAwait(false);
        }
    }
}
