/*
 * Places the systems of a job on test. The user picks a test category and a number of hours from
 * lists built from enums, then the view model posts a SetToTestLocal and closes the modal.
 * Categories are shown by resource text and mapped back to a short name on submit; hours are shown
 * by description and parsed as an integer. SetIsBusy keeps IsBusy, IsValid and the command's
 * CanExecute in step, so the submit command is disabled while a post runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class PlaceOnTestViewModel : JobStateBaseViewModel
    {

	    /// <summary>
	    /// Public field set once by the constructor, with no change notification; SystemNo and CsNo
	    /// enumerate it on each read, e.g. systems "A" and "B" give "A, B".
	    /// </summary>
	    public IEnumerable<SystemDetailUiModel> Systems;

	    private List<string> _categories;
	    public List<string> Categories
        {
            get => _categories;
            set
            {
                if (Equals(Categories, value)) return;
                _categories = value;
                NotifyPropertyChanged();
            }
        }

        private string _selectedCategory;
        public string SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                if (string.Equals(_selectedCategory, value, StringComparison.Ordinal)) return;
                _selectedCategory = value;
                NotifyPropertyChanged();
            }
        }

        private string _selectedHour;
        public string SelectedHour
        {
            get => _selectedHour;
            set
            {
                if (string.Equals(_selectedHour, value, StringComparison.Ordinal)) return;
                _selectedHour = value;
                NotifyPropertyChanged();
            }
        }

        private List<string> _hours;
		public List<string> Hours
		{
			get => _hours;
			set
			{
				if (Equals(Hours, value)) return;
				_hours = value;
				NotifyPropertyChanged();
			}
		}

	    public string SystemNo => string.Join(", ", Systems.Select(s => s.SystemNo));

        public string CsNo => string.Join(", ", Systems.Select(s => s.CsNo));

        /// <summary>
        /// Submission is allowed whenever no post is running.
        /// </summary>
        public override bool IsValid => !IsBusy;

        public override bool IsBusy => base.IsBusy;

        public ICommand SubmitTestCommand { get; }

        public PlaceOnTestViewModel(TechJobModel job, IEnumerable<SystemDetailUiModel> systemDetails)
		{
            techJob = job;
            Systems = systemDetails;
			// Categories follow enum declaration order, with service selected by default.
			Categories = Enum.GetValues(typeof(TestCategories))
				.Cast<TestCategories>()
				.Select(x => x.GetResourceText())
				.ToList();
			SelectedCategory = TestCategories.service.GetResourceText();
			// SubmitTest parses SelectedHour with int.Parse, so a description that is not integer
			// text throws there; the exception is reported and the modal stays open.
			Hours = Enum.GetValues(typeof(TestHours))
				.Cast<TestHours>()
				.Select(x => x.GetDescription())
				.ToList();
			SelectedHour = TestHours.Two.GetDescription();
            // Created after the defaults are set; its can-execute delegate reads IsValid, which
            // SetIsBusy refreshes.
            SubmitTestCommand = GetThrottledCommand(async () => await SubmitTest(), () => IsValid);
        }

        private async Task SubmitTest()
        {
            try
            {
                SetIsBusy(true);
                // Maps the displayed text back to the enum; if no text matches, FirstOrDefault
                // yields the enum's default value, whose short name is then sent.
                var categoryShortName = Enum.GetValues(typeof(TestCategories))
                                                .Cast<TestCategories>().FirstOrDefault(v => v.GetResourceText() == SelectedCategory).GetShortName();
                var postService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
                var test = new SetToTestLocal()
                {
                    SystemNo = Systems.Select(s => s.SystemNo).ToArray(),
                    testCategory = categoryShortName,
                    testHours = int.Parse(SelectedHour),
                    JobNo = techJob?.JobNo ?? 0
                };
                // The object sent carries every system number, the category short name, the parsed
                // hours and the JobNo, which is 0 when there is no job.
                await postService.PostObjectTask(test,
                    PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification);
                await CloseModalAsync();
            }
            catch (Exception exception)
            {
                ReportService.Report(exception);
            }
            finally
            {
                SetIsBusy(false);
            }
        }

        /// <summary>
        /// Raises IsValid and refreshes CanExecute together with IsBusy, because IsValid is derived
        /// from IsBusy.
        /// </summary>
        private void SetIsBusy(bool value)
        {
            IsBusy = value;
            NotifyPropertyChanged(nameof(IsValid));
            (SubmitTestCommand as Command)?.ChangeCanExecute();
        }
	}
}
