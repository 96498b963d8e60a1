/*
 * Checks log-in and daily-activity rules directly, without the phone's screens.
 * Configuration.ClientOptions is shared static state, so each test that changes it restores the
 * value in a finally block.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// Rules that the log-in rests on, the lock-out message and the options that set it, and the
    /// daily activities' productive hours.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The limits passed are 30, 15 and 10. Fifteen failures locks the account. Twelve gives 15
        /// - 12 = 3 attempts left. Nine is below the warning count and gives no message.
        /// </summary>
        [Theory]
        [InlineData(15, "Your account is locked. Try again in 30 minutes.")]
        [InlineData(12, "3 attempts left")]
        [InlineData(9, "")]
        public void LoginFailMessage_LocksAtTheLimitAndWarnsFromTheWarningCount(int failAttempts, string expected)
        {
            // The expected texts are English, so the language is set first.
            TelnoTor.Mobile.MelleMex.CrossPlatformServices.LanguageService.ChangeLanguage("English");
            Assert.Equal(expected, LoginHelper.GetLoginFailMessage(failAttempts, 30, 15, 10));
        }

        [Fact]
        public void LoginScreenOptions_TakeTheServersValuesAndTheDefaultForAnUnreadableOne()
        {
            var options = Configuration.ClientOptions;
            try
            {
                // "soon" cannot be read as a number, so its default is used. The warning count is
                // not sent, so it also keeps its default.
                ClientOptionHelper.InitClientOptionsForLoginScreen(new List<KeyValue>
                {
                    new KeyValue { Key = "LOGINATTEMPTSNUMBER", Value = "5" },
                    new KeyValue { Key = "LOGINDISABLEDMINUTES", Value = "soon" }
                });

                Assert.Equal(5, options.LoginAttemptsLockNumber);
                Assert.Equal(ClientOptionHelper.LoginDisabledMinutesDefault, options.LoginDisabledMinutes);
                Assert.Equal(ClientOptionHelper.LoginAttemptsWarningNumberDefault, options.LoginAttemptsWarningNumber);
            }
            finally
            {
                options.LoginAttemptsLockNumber = ClientOptionHelper.LoginAttemptsLockNumberDefault;
            }
        }

        [Fact]
        public void DailyActivities_AJobsProductiveHoursLeaveOutABreakTakenDuringIt()
        {
            var options = Configuration.ClientOptions;
            var overlapping = options.OverlapNonProdActivitiesReasonId;
            try
            {
                // Only reason 7 is treated as a break that overlaps other activities, and the
                // lunch uses that type.
                options.OverlapNonProdActivitiesReasonId = new List<int> { 7 };
                var day = new System.DateTime(2026, 12, 14);
                var job = new TechJobUiModel { enroute_date = day.AddHours(8), clear_date = day.AddHours(12) };
                var lunch = new TimeOffAppointmentUiModel { TimeOffTypeId = 7, TimeOffStart = day.AddHours(10), TimeOffEnd = day.AddHours(10.5) };

                // The job runs from 8:00 to 12:00, which is 4h. The 30-minute lunch falls inside
                // it, leaving 3h 30m.
                Assert.Equal("3h 30m", new DailyActivitiesManager().GetProdTotalHours(
                    new List<TechJobUiModel> { job }, new List<TimeOffAppointmentUiModel> { lunch }));
            }
            finally
            {
                options.OverlapNonProdActivitiesReasonId = overlapping;
            }
        }
    }
}
