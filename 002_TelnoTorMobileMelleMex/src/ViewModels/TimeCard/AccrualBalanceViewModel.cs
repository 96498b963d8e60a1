/*
 * Loads the employee's latest PTO balance through the time card service and exposes it as two
 * display strings, plus a command to navigate back. The constructor starts the load without
 * awaiting it, so both strings are null until the service call completes. IsBusy is set for the
 * duration of the load. A failed call is reported and leaves the strings unchanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    class AccrualBalanceViewModel : TimeCardStateBaseViewModel
    {
        string accBalanceString;
        string effectiveDateString;

        public ICommand ReturnCommand { get; }
        public string AccBalanceString
        {
            get => accBalanceString;
            set
            {
                // Ordinal comparison skips the change notification when the text is identical.
                if (string.Equals(accBalanceString, value, StringComparison.Ordinal))
                    return;
                accBalanceString = value;
                NotifyPropertyChanged(nameof(AccBalanceString));
            }
        }
        public string EffectiveDateString
        {
            get => effectiveDateString;
            set
            {
                if (string.Equals(effectiveDateString, value, StringComparison.Ordinal))
                    return;
                effectiveDateString = value;
                NotifyPropertyChanged(nameof(EffectiveDateString));
            }
        }

        public AccrualBalanceViewModel()
        {
            // The load is not awaited, so the constructor returns before any data arrives.
            // Exceptions are caught inside the method, not here.
            GetAccrualBalance();
            ReturnCommand = GetThrottledCommand(async () => await BackAsync());
        }

        public async Task GetAccrualBalance()
        {
            try
            {
                IsBusy = true;
                ITimeCardServiceClient timeCardDataService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
                EmployeePtoBalance ptoBalance = await timeCardDataService.GetLatestPtoBalanceForEmployee();
                // A null result, or an effective date left at DateTime.MinValue, counts as no data
                // and takes the fallback branch.
                if (ptoBalance != null && ptoBalance.EffectiveDate != DateTime.MinValue)
                {
                    AccBalanceString = TimeHelper.FormatHours(ptoBalance.PtoBalance);
                    // The format gives an abbreviated month name, the day without a leading zero
                    // and a four-digit year, using the current culture.
                    EffectiveDateString = ptoBalance.EffectiveDate.Date.ToString("MMM d, yyyy");
                }
                else
                {
                    AccBalanceString = Texts.AccrualBalanceNoData;
                    // The fallback shows today's date so the date field is never blank, even when
                    // no balance exists.
                    EffectiveDateString = DateTime.Today.ToString("MMM d, yyyy");
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
