/*
 * Shows a job's work order report as a PDF, lets the user print it through an Android print
 * service, and lets them email it to customer addresses. Init fetches the report from the misc
 * service, saves it to a local file and sets ReportUri. It also computes the printer readiness
 * state and, outside iOS, polls it every ten seconds until the service is ready or the page is
 * left. Sending mode loads the site's customer addresses into Emails, and the user ticks existing
 * addresses or adds new ones. SendEmailCommand then posts the job number, report type and
 * comma-joined addresses to the post data service. IsBusy is shared by the PDF download, the
 * address load and sending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Pages.Print;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Pages;
using Xamarin.Forms;
using static TelnoTor.Mobile.MelleMex.Helpers.FileHelper;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    class PrintReportViewModel : JobStateBaseViewModel
    {
        #region membervariables

        /// <summary>
        /// Set from the constructor: jobNo names the PDF and selects the report, while custNo and
        /// siteNo select the customer addresses in LoadData.
        /// </summary>
        private int jobNo;
        private int siteNo;
        private int custNo;
        private ICommand _printCommand;        
        private bool _isServiceInstalledAndEnabled;
        /// <summary>
        /// Button texts chosen by SetPrinterSettingsUi, where a later check overrides an earlier
        /// one.
        /// </summary>
        private const string NEED_TO_INSTALL = "Click to install required software";
        private const string NEED_TO_ENABLE = "Click to enable required permissions";
        private const string NEED_TO_VERIFY = "Click to verify required permissions";        
        private string _settingText;
        private string _title;
        private string _uri;
        private bool _pdfIssue;
        private bool _sendingIsEnabled;
        /// <summary>
        /// sdkVersion keeps 4 when the OS version has fewer than two parts, and 4.4 &gt;= 4, so the
        /// verify text is then chosen.
        /// </summary>
        private readonly double minSdkVersion = 4.4;
        private double sdkVersion = 4;
        private ObservableCollection<EmailForReceipt> _emails;
        private string _newEmail;
        private bool _selectedEmailsAreAvailable;

        #endregion

        #region inits

        /// <summary>
        /// Uses job, customer and site numbers of zero, so the report and address requests run for
        /// job 0.
        /// </summary>
        public PrintReportViewModel()
        {
            Init(0, 0, 0);
        }

        public PrintReportViewModel(int jobno, int custno, int siteno)
        {
            Init(jobno, custno, siteno);
        }

        #endregion

        #region props

        public ICommand PrintCommand
        {
            get
            {
                return _printCommand;
            }
            set
            {
                if (Equals(_printCommand, value)) return;
                _printCommand = value;
                NotifyPropertyChanged($"{nameof(PrintCommand)}");
            }
        }

        /// <summary>
        /// A new command is built on every read; IsServiceInstalledAndEnabled raises a change for
        /// this property so bindings fetch it again.
        /// </summary>
        public ICommand SettingsCommand => GetThrottledCommand(Print);

        #region bool

        public bool IsServiceInstalledAndEnabled
        {
            get
            {
                return _isServiceInstalledAndEnabled;
            }
            set
            {
                if (_isServiceInstalledAndEnabled == value) return;
                _isServiceInstalledAndEnabled = value;
                NotifyPropertyChanged($"{nameof(SettingsCommand)}");
                NotifyPropertyChanged($"{nameof(ServiceNotReady)}");
                NotifyPropertyChanged($"{nameof(IsServiceInstalledAndEnabled)}");
            }
        }

        public bool ServiceNotReady => !IsServiceInstalledAndEnabled;

        /// <summary>
        /// Both checks query the platform info service for the same print service package on each
        /// read, so nothing is cached.
        /// </summary>
        public bool IsPrintingServiceInstalled => DependencyService.Get<IInfoService>().IsPrintingServiceInstalled("com.hp.android.printservice");

        public bool IsPrintingServiceEnabled => DependencyService.Get<IInfoService>().IsPrintingServiceEnabled("com.hp.android.printservice");

        #endregion

        #region strings

        public string SettingsText
        {
            get
            {
                return _settingText;
            }
            set
            {
                if (String.Equals(_settingText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _settingText = value;
                NotifyPropertyChanged($"{nameof(SettingsText)}");
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (String.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                NotifyPropertyChanged($"{nameof(Title)}");
            }
        }

        public string ReportUri
        {
            get
            {
                return _uri;
            }
            set
            {
                if (String.Equals(_uri, value, StringComparison.Ordinal))
                {
                    return;
                }

                _uri = value;
                NotifyPropertyChanged($"{nameof(ReportIsVisible)}");
                NotifyPropertyChanged($"{nameof(ReportUri)}");

            }
        }

        /// <summary>
        /// Becomes true once GetPdf has saved the file and set ReportUri; the ReportUri setter
        /// announces this change.
        /// </summary>
        public bool ReportIsVisible => !String.IsNullOrEmpty(ReportUri);

        #endregion

        #region pdf

        public bool PdfIssue
        {
            get
            {
                return _pdfIssue;
            }
            set
            {
                if (_pdfIssue == value) return;
                _pdfIssue = value;
                NotifyPropertyChanged($"{nameof(PdfIssue)}");
            }
        }
        #endregion

        #region email



        /// <summary>
        /// The page is in PDF mode whenever sending is off; the SendingIsEnabled setter raises both
        /// properties.
        /// </summary>
        public bool PdfMode => !SendingIsEnabled;

        public bool SendingIsEnabled
        {
            get
            {
                return _sendingIsEnabled;
            }
            set
            {
                if (_sendingIsEnabled == value) return;
                _sendingIsEnabled = value;
                NotifyPropertyChanged($"{nameof(PdfMode)}");
                NotifyPropertyChanged($"{nameof(SendingIsEnabled)}");
            }
        }

        /// <summary>
        /// Addresses are fetched only when the list is empty, so reopening sending keeps the user's
        /// ticks and added entries. LoadData is not awaited, so sending mode opens at once while
        /// the list fills in.
        /// </summary>
        public ICommand EnableSendingCommand => GetThrottledCommand(() =>
        {
            if(Emails == null || Emails.Count == 0)
            LoadData();

            SendingIsEnabled = true;

            
        });

        public ICommand SendCommand => GetThrottledCommand(() => {
            
        });

        public ICommand CancelSendCommand => GetThrottledCommand(() =>
        {
            SendingIsEnabled = false;
        });

        public ObservableCollection<EmailForReceipt> Emails
        {
            get
            {
                return _emails;
            }
            set
            {
                if (Equals(Emails, value)) return;
                _emails = value;
                // These commands are rebuilt on each read, so announcing them makes bindings pick
                // up fresh instances.
                NotifyPropertyChanged($"{nameof(EnableSendingCommand)}");
                NotifyPropertyChanged($"{nameof(AddEmailCommand)}");
                NotifyPropertyChanged($"{nameof(Emails)}");
            }
        }

        public string NewEmail
        {
            get
            {
                return _newEmail;
            }
            set
            {
                if (string.Equals(_newEmail, value, StringComparison.Ordinal))
                    return;

                _newEmail = value;
                // IsNewEmailValid is derived from this text, so it is announced with it.
                NotifyPropertyChanged($"{nameof(AddEmailCommand)}");
                NotifyPropertyChanged($"{nameof(IsNewEmailValid)}");
                NotifyPropertyChanged($"{nameof(NewEmail)}");
            }
        }

        public bool SelectedEmailsAreAvailable
        {
            get
            {
                return _selectedEmailsAreAvailable;
            }
            set
            {
                if (_selectedEmailsAreAvailable == value) return;
                _selectedEmailsAreAvailable = value;
                NotifyPropertyChanged($"{nameof(SendEmailEnabled)}");
                NotifyPropertyChanged($"{nameof(SelectedEmailsAreAvailable)}");
            }
        }

        public ICommand AddEmailCommand => GetThrottledCommand(() =>
        {
            // New entries start checked so they join the next send. CheckSelectedEmails then
            // recomputes whether anything is selected, and clearing NewEmail makes IsNewEmailValid
            // false again.
            Emails.Add(new EmailForReceipt { Email = NewEmail, IsChecked = true });
            CheckSelectedEmails();
            NewEmail = string.Empty;
        });

        /// <summary>
        /// Requires both a non-empty value and a match against the shared email address pattern.
        /// </summary>
        public bool IsNewEmailValid => !string.IsNullOrEmpty(NewEmail) && EmailValidationHelper.EmailAddress.IsMatch(NewEmail);

        /// <summary>
        /// False while any busy work is running, even if addresses are ticked.
        /// </summary>
        public bool SendEmailEnabled => !IsBusy && SelectedEmailsAreAvailable;

        public ICommand SendEmailCommand => GetThrottledCommand(async () => {
            // Deferred query: it is evaluated by Any and again by Join, and both read the current
            // IsChecked flags.
            var emailsToSend = Emails.Where(el => el.IsChecked);

            if (emailsToSend.Any())
            {
                var answer = await PopupService.ShowDialogYesNo("Do you want to send the work order to the selected recipient?");

                if (answer)
                {
                    // The ticked addresses are joined with commas, e.g. entries "a" and "b" become
                    // "a,b".
                    EmailForReceiptLocal emailObject = new EmailForReceiptLocal
                    {
                        JobNo = techJob.JobNo,
                        ReportType = ReportType,
                        Emails = string.Join(",", emailsToSend.Select(el => el.Email))
                    };

                    IsBusy = true;
                    var resultObject = await DependencyResolutionManager.Resolve<Services.IPostDataServiceClient>().PostObjectTask(emailObject,
                        PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);

                    // Navigation back to the job list root happens before the result alert, so the
                    // alert appears over the job list whether or not the post succeeded.
                    GoToJobListRoot();
                    IsBusy = false;

                    if (resultObject)
                    {
                        await PopupService.ShowAlert("Emails have been sent successfully");
                    }
                    else
                    {
                        await PopupService.ShowAlert("Emails have not been sent. Please try again later");
                    }
                }
            }
        });

        #endregion
        #endregion

        #region methodhandlers

        /// <summary>
        /// Emails must exist before LoadData or AddEmailCommand add to it. The IsBusy flag set here
        /// stays on until GetPdf, started without awaiting, clears it in its finally block.
        /// </summary>
        private void Init(int jobno, int custno, int siteno)
        {
            setSdkVersion();
            IsBusy = true;
            Emails = new ObservableCollection<EmailForReceipt>();
            NewEmail = String.Empty;

            jobNo = jobno;
            custNo = custno;
            siteNo = siteno;

            GetPdf(jobNo);
            Title = $"CCI work order; job #: {jobNo}";
            PrintCommand = GetThrottledCommand(Print);
            // Sets the printer texts once right away; MonitorPrinterSettingsUi then repeats the
            // check.
            SetPrinterSettingsUi();

            MonitorPrinterSettingsUi();

        }

        private void setSdkVersion()
        {
            // Takes the first two parts of the OS version, e.g. "4.4.2" gives 4.4 and "9.0" gives
            // 9; if parsing fails, TryParse sets sdkVersion to 0.
            var versions = DependencyService.Get<IInfoService>().OsVersion.Split('.');
            if (versions.Length >= 2)
            {
                double.TryParse(versions[0] + "." + versions[1], out sdkVersion);
            }
        }

        private void MonitorPrinterSettingsUi()
        {
            // Polling is skipped entirely when the platform reports iOS.
            if (DependencyService.Get<IInfoService>().OsSdk.ToLower().Equals("ios")) return;
            var timeSpan = TimeSpan.FromSeconds(10);
            Device.BeginInvokeOnMainThread(() => {
                // The timer repeats every ten seconds while its callback returns true. That holds
                // only while the print page is on top of the navigation stack and the service is
                // not yet ready, so leaving the page or finishing install and enable stops it.
                Device.StartTimer(timeSpan, () => {
                    Page lastPage = null;
                    try
                    {
                        lastPage = contentPage.Navigation.NavigationStack.LastOrDefault();
                    }
                    catch (Exception e)
                    {
                        // A failed lookup leaves lastPage null, which ends the timer.
                        ReportService.Report(e);
                    }

                    return lastPage is PrintReportPage && !SetPrinterSettingsUi();
                });
            });
        }

        private void Download()
        {
            var pdfView = contentPage.FindByName<PdfView>("PdfDocView");
            if (IsServiceInstalledAndEnabled)
            {
                var index = pdfView.Uri?.LastIndexOf("/", StringComparison.Ordinal);
                string fileName = index > 0 ? pdfView.Uri.Substring(index.Value, pdfView.Uri.Length - index.Value) : String.Empty;

                DependencyService.Get<ISystemService>().Print(fileName, pdfView.Uri);
            }
        }

        /// <summary>
        /// Navigate to Play store and Download required App Support App
        /// </summary>
        private void Print()
        {
            var pdfView = contentPage.FindByName<PdfView>("PdfDocView");
            // When ready, prints the displayed PDF; otherwise it sends the user to the next
            // missing step, with install checked before enable.
            if (IsServiceInstalledAndEnabled)
            {
                // The file name starts at the last slash and keeps it, e.g. ".../files/cci42.PDF"
                // gives "/cci42.PDF". A null Uri, or a slash only at position 0, gives an empty
                // name.
                var index = pdfView.Uri?.LastIndexOf("/", StringComparison.Ordinal);
                string fileName = index > 0 ? pdfView.Uri.Substring(index.Value, pdfView.Uri.Length - index.Value): String.Empty;

                DependencyService.Get<ISystemService>().Print(fileName, pdfView.Uri);
            }
            else
            {
                if (!IsPrintingServiceInstalled)
                {
                    // Not installed: opens the print service's store page.
                    DependencyService.Get<ISystemService>()
                        .StartIntent("https://play.google.com/store/apps/details?id=com.hp.android.printservice", true);

                }
                else if (!IsPrintingServiceEnabled)
                {
                    // Installed but disabled: opens the system print settings so the user can turn
                    // the service on.
                    DependencyService.Get<ISystemService>()
                        .StartIntent("android.settings.ACTION_PRINT_SETTINGS", false);
                }
            }
        }

        /// <summary>
        /// Sets the ui button text depending on needed actions
        /// </summary>
        /// <returns>
        /// true when Service is enabled and running
        /// false when Service is not enabled or not installed
        /// </returns>
        private bool SetPrinterSettingsUi()
        {
            // The checks run from lowest to highest priority, each overwriting the text, so a
            // missing install beats a disabled service, which beats the OS version check. For
            // example, installed but disabled on OS 9 gives the enable text, while installed and
            // enabled on OS 9 leaves an empty string.
            IsServiceInstalledAndEnabled = IsPrintingServiceInstalled && IsPrintingServiceEnabled;

            string settingsText = string.Empty;

            if (minSdkVersion >= sdkVersion)
            {
                settingsText = NEED_TO_VERIFY;
            }

            if (!IsPrintingServiceEnabled)
            {
                settingsText = NEED_TO_ENABLE;
            }

            if (!IsPrintingServiceInstalled)
            {
                settingsText = NEED_TO_INSTALL;
            }

            SettingsText = settingsText;
            return IsServiceInstalledAndEnabled;
        }

        protected async Task GetPdf(params object[] arg)
        {
            try
            {
                // For example, jobNo 42 is stored as cci42.PDF.
                string fileName = $"cci{jobNo}.PDF";

                await FileHelper.ExistsAsync(fileName);
                // Requests the client template of the service invoice PDF and saves its bytes to
                // the local file before exposing its path.
                var stream = new MemoryStream(
                    await DependencyResolutionManager.Resolve<Services.IMiscServiceClient>()
                        .GetSsrsReport(jobNo, SsrsReportType.ServiceInvoice_Pdf, ServiceReceiptTemplate.Client.ToString())
                );

                await FileHelper.SaveFileAsync(fileName, stream);
                ReportUri = GetFilePathFromRoot(fileName);
            }
            catch (Exception e)
            {
                ReportService.Report(e);
                // Any failure in fetching or saving flags PdfIssue and leaves ReportUri unset, so
                // the report stays hidden.
                PdfIssue = true;
            }
            finally
            {
                // Clears the busy flag set in Init whether or not the download worked.
                IsBusy = false;
            }
        }
        #endregion

        private async Task LoadData()
        {
            IsBusy = true;
            try
            {
                List<string> emailsFromServer = await DependencyResolutionManager.Resolve<Services.IMiscServiceClient>().GetCustomerEmailAddressesBySiteNo(custNo, siteNo);

                foreach (string el in emailsFromServer)
                {
                    // A single address is pre-checked; with two or more, none are, so the user
                    // must choose.
                    Emails.Add(new EmailForReceipt
                    {
                        Email = el,
                        IsChecked = emailsFromServer.Count == 1
                    });
                }
            }
            catch (Exception e)
            {
                // Errors are reported, including a null address list that makes the loop throw,
                // and entries added so far are kept.
                ReportService.Report(e);
            }

            IsBusy = false;
            // Runs after failures too, so the selection state matches whatever the list now holds.
            CheckSelectedEmails();
        }

        public void CheckSelectedEmails()
        {
            // SendEmailEnabled also depends on IsBusy, so it is raised here even when
            // SelectedEmailsAreAvailable does not change and its setter stays silent.
            SelectedEmailsAreAvailable = Emails.Any(x => x.IsChecked);
            NotifyPropertyChanged($"{nameof(SendEmailEnabled)}");
        }
    }
}
