/*
 * Shows the punches recorded on one time card day. The constructor stores the day model first and
 * then starts an unawaited fetch keyed by that day's TCDate. The fetch therefore needs TimeCardDay
 * to be set beforehand. IsBusy is set for the duration of the fetch. If the fetch fails, the
 * exception is reported and TimeCardPunches stays at its previous value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    class TimeCardDayDetailViewModel : TimeCardStateBaseViewModel
    {
        TimeCardDayModel timeCardDay;
        List<TimeCardPunchModel> timeCardPunches;

        public TimeCardDayModel TimeCardDay
        {
            get => timeCardDay;
            set
            {
                if (Equals(timeCardDay, value))
                    return;
                timeCardDay = value;
                NotifyPropertyChanged(nameof(TimeCardDay));
            }
        }

        public List<TimeCardPunchModel> TimeCardPunches
        {
            get => timeCardPunches;
            set
            {
                // For lists, Equals is reference equality. Assigning the same instance raises
                // nothing, but a new list with the same contents does raise a notification.
                if (Equals(TimeCardPunches, value))
                    return;
                timeCardPunches = value;
                NotifyPropertyChanged(nameof(TimeCardPunches));
            }
        }

        public TimeCardDayDetailViewModel(TimeCardDayModel tcDay)
        {
            TimeCardDay = tcDay;
            // Not awaited, so the view model is returned while the punches are still loading.
            GetTimeCardDayDataAsync();
        }

        private async Task GetTimeCardDayDataAsync()
        {
            try
            {
                IsBusy = true;
                ITimeCardServiceClient timeCardDataService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
                // The await resumes on the calling context, so the property is set, and its change is
                // raised, on the UI thread.
                TimeCardPunches = await timeCardDataService.GetTimeCardDayDataForEmployee(TimeCardDay.TCDate);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                // Cleared in finally so the busy state ends after both success and failure.
                IsBusy = false;
            }
        }
    }
}
