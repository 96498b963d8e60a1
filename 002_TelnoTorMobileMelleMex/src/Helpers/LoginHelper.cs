/*
 * Logs a technician in by phone and password, either online against the login service or offline
 * from the stored LastLoginModel, and keeps that record's active flag and timestamps current. A
 * successful online login stores the technician, resets the service token and loads client
 * options. It also saves a copy of those options under employee number -100, so
 * InitClientOptionsForLoginScreenAsync can apply them before anyone logs in. ReLoginAsync replays
 * the stored credentials, while the log-out methods clear the technician and the active flag and
 * can return to the login page. GetLoginFailMessage chooses the lockout or attempts-left text from
 * failed-attempt counts.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class LoginHelper
    {
        public static async Task<bool> ReLoginAsync(SQLiteClient dbClient, ILoginServiceClient remoteClient, IAppService appService, IInfoService infoService)
        {
            // Expiry is ignored here, so a stored active login is replayed however old its last
            // manual login is, and the replay counts as an automatic login.
            var lastLogin = await GetLastLoginAsync(dbClient, allowExpired: true).ConfigureAwait(false);
            if (lastLogin == null) return false;

            return await LoginUserByPhoneAsync(lastLogin.UserPhone, lastLogin.Password, dbClient, remoteClient, appService, infoService).ConfigureAwait(false);
        }

        public static async Task<LastLoginModel> GetLastLoginAsync(SQLiteClient dbClient, bool allowExpired = false)
        {
            var lastLogin = await dbClient.GetActiveLoginAsync().ConfigureAwait(false);
            // A login is current when its last manual login falls within ActiveSessionHours of
            // now; with 12 hours, a login made 13 hours ago gives null unless allowExpired is set.
            // A null record or time compares false and also gives null.
            return allowExpired || (lastLogin?.ManualLastLogin > DateTime.Now.AddHours(-1 * Configuration.ClientOptions.ActiveSessionHours)) ? lastLogin : null;
        }

        public static async Task<bool> LoginUserByPhoneAsync(string userPhone, string password, SQLiteClient dbClient, ILoginServiceClient remoteClient, IAppService appService, IInfoService infoService, bool autoLogin = true)
        {
            // This starts as the phone number, so an attempt that yields no employee number still
            // sets the AppCenter user id to the phone.
            string empNoString = userPhone;
            // The record is looked up before branching: online it is updated or created, and
            // offline it is the only check that the credentials are right.
            var lastLogin = await dbClient.GetLastLoginByPhoneAndPwd(userPhone, password).ConfigureAwait(false);
            bool loginSuccess;

            if (appService.IsOnline)
            {
                var tech = await remoteClient.TechLoginByPhone(userPhone, password, infoService.AppVersionCode).ConfigureAwait(false);

                // A response counts as a login only when it names a positive employee and branch
                // and a set pay period. Otherwise the attempt fails even though the service
                // answered, and the stored credentials are not consulted.
                if (tech != null && tech.emp_no > 0 && tech.branch_no > 0 && tech.CurrentPayPerid > DateTime.MinValue)
                {
                    // The options are stored under the placeholder technician before the real one
                    // is set, for the login screen on later starts.
                    await SaveDummyTechForClientOptionsOnLoginScreenAsync(tech, dbClient).ConfigureAwait(false);

                    await appService.SetTech(tech, dbClient).ConfigureAwait(false);
                    BaseClient.UpdateToken("");
                    ClientOptionHelper.InitClientOptions(tech.ClientOptions);
                    appService.RegisterPunchOutPage();

                    loginSuccess = true;

                    // This is the first login with these credentials on this device, so both
                    // timestamps start at now.
                    if (lastLogin == null)
                    {
                        lastLogin = new LastLoginModel
                        {
                            EmployeeNumber = tech.emp_no,
                            UserPhone = userPhone,
                            Password = password,
                            ManualLastLogin = DateTime.Now,
                            AutoLastLogin = DateTime.Now
                        };
                    }

                    lastLogin.IsActive = true;
                    lastLogin.BranchNo = tech.branch_no;
                    lastLogin.CurrentPayPerid = tech.CurrentPayPerid;
                    lastLogin.TimeCardsSystemState = tech.TimeCardsSystemState;

                    // Only the timestamp for the kind of login made is moved, and
                    // GetLastLoginAsync judges expiry by the manual one alone.
                    if (autoLogin)
                        lastLogin.AutoLastLogin = DateTime.Now;
                    else
                        lastLogin.ManualLastLogin = DateTime.Now;

                    await dbClient.Save(lastLogin).ConfigureAwait(false);

                    empNoString = tech.emp_no.ToString();
                    ReportService.Track($"login_{userPhone}");
                }
                else
                {
                    loginSuccess = false;
                }
            }
            else if (lastLogin != null)
            {
                // Offline, a matching stored record is accepted as success, and the technician is
                // restored from local data by employee number.
                loginSuccess = true;
                empNoString = lastLogin.EmployeeNumber.ToString();

                await appService.RestoreTech(lastLogin.EmployeeNumber);

                if (autoLogin)
                    lastLogin.AutoLastLogin = DateTime.Now;
                else
                    lastLogin.ManualLastLogin = DateTime.Now;

                lastLogin.IsActive = true;
                await dbClient.Save(lastLogin);
            }
            else
            {
                loginSuccess = false;
            }
            if (!string.IsNullOrWhiteSpace(empNoString))
            {
                AppCenter.SetUserId(empNoString);
            }

            // This is set on every attempt, including failed ones, from the entered credentials
            // alone.
            Configuration.ClientOptions.IsDemoUser = userPhone == "5550100000" && password == "0004";
            return loginSuccess;
        }

        public static async Task LogOutAsync(SQLiteClient dbClient, IAppService appService)
        {
            // The technician is cleared before the stored login is deactivated; the record keeps
            // its phone, password and timestamps, and only IsActive becomes false.
            appService.ResetTech();

            var lastLogin = await dbClient.GetActiveLoginAsync();
            if (lastLogin != null)
            {
                lastLogin.IsActive = false;
                await dbClient.Save(lastLogin);
            }
        }

        public static async Task LogOutAndRedirectAsync(SQLiteClient dbClient, IAppService appService)
        {
            await LogOutAsync(dbClient, appService);
            // The login page replaces the main page (and with it the tabs of the one logged out).
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new NavigationPage(ViewFactory.CreatePage<LoginViewModel>()));
        }

        public static string GetLoginFailMessage(int failAttempt, int minutesToLock, int maxLoginAttempts, int showLoginExceedWarning)
        {
            // The lock check comes first. With maxLoginAttempts 5 and showLoginExceedWarning 3,
            // attempt 5 or more gives the locked text, attempts 3 and 4 give 2 and 1 attempts
            // left, and fewer attempts give an empty string.
            if (failAttempt >= maxLoginAttempts)
            {
                return string.Format(Resources.Texts.LoginAccountIsLocked, minutesToLock);
            }
            if (failAttempt >= showLoginExceedWarning)
            {
                return string.Format(Resources.Texts.LoginNAttemptsLeft, maxLoginAttempts - failAttempt);
            }
            return string.Empty;
        }

        public static async Task InitClientOptionsForLoginScreenAsync(SQLiteClient dbClient)
        {
            // -100 is the employee number that SaveDummyTechForClientOptionsOnLoginScreenAsync
            // writes, so the two must stay equal.
            var tech = await dbClient.GetTechByEmpNo(-100);

            if (!tech.IsAnyClientOptions())
            {
                return;
            }

            ClientOptionHelper.InitClientOptionsForLoginScreen(tech.ClientOptions);
        }

        public static async Task SaveDummyTechForClientOptionsOnLoginScreenAsync(TechnicianModel existingTech, SQLiteClient dbClient)
        {
            // Without client options nothing is saved, and any copy saved by an earlier login
            // remains.
            if (!existingTech.IsAnyClientOptions())
            {
                return;
            }

            // Only the options are carried over; the placeholder has no branch, pay period or
            // other technician data.
            var dummyTech = new TechnicianModel
            {
                emp_no = -100,
                ClientOptions = existingTech.ClientOptions
            };

            await dbClient.SetTech(dummyTech);
        }
    }
}
