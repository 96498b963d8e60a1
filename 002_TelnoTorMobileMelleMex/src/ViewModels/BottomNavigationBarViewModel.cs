/*
 * Lets code switch the app's home tab bar to a given tab by its index. The notifications tab is
 * index 3 and the time card tab is index 1. If there is no home page or no page at that index,
 * nothing happens, and any exception is reported rather than thrown.
 */
using System;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    public class BottomNavigationBarViewModel : BaseNavigationViewModel
    {
        protected BottomNavigationBarViewModel(IContainerProvider containerProvider = null) : base(containerProvider)
        {
        }

        public void SelectNotificationsTab()
        {
            SelectTab(3);
        }

        public void SelectTimeCardTab()
        {
            SelectTab(1);
        }

        private void SelectTab(int index)
        {
            try
            {
                // The null-conditional covers the case where the home page has not been created
                // yet. A missing page at that index also ends in a silent return.
                var page = App.HomePage?.GetPageByIndex(index);
                if (page == null)
                {
                    return;
                }

                App.HomePage.CurrentPage = page;
            }
            catch (Exception e)
            {
                // Errors are sent to the report service and swallowed, so a failed switch leaves
                // the current tab selected.
                ReportService.Report(e);
            }
        }
    }
}
