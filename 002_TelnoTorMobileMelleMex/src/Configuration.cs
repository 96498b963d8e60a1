/*
 * Holds app-wide settings as constants and static members: endpoints, the local database file and
 * version, the date format, timer intervals, request timeouts keyed by request name, time windows,
 * code lists and accepted file types. Most values are const or readonly and fixed at compile time.
 * The DateTime properties are recomputed from the clock on each read, and UpdateLink is chosen by
 * the runtime platform.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Models;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex
{
    public static class Configuration
    {
        public const bool IsAppReportingEnabled = true;

        public const string MtMGuid = "32AD5A16-6C79-4579-B4CB-68A195D60545";

        public const string DefaultEnvUrl = "https://techportal.example/TechPortalGEN2/";


        public const string DefaultEnvName = "GPLAYPROD";

        public const string AppCenterIosSecretKey = "<APP_CENTER_IOS_SECRET>";
        public const string AppCenterAndroidSecretKey = "<APP_CENTER_ANDROID_SECRET>";

        public const string CocFormUrl = "http://wcf.example/COCTest/coc/details/{0}?empNo={1}";

        public const int DatabaseVersion = 97;
        public const string DatabaseFileName = "TechPortalLocalData.db3";

        public const string DateUiFormat = "MM/dd/yyyy";

        public const string DocumentPortalUrl = "http://docs.example/internal/DocPortal/";

        public const string SerialIsRequiredEquipmentType = "SERREQ";

        /// <summary>
        /// TechPortalBackgroundJob waits this long between raises of its event, which is 20
        /// seconds.
        /// </summary>
        public const int BackgroundTimerIntervalMilliSeconds = 20000;

        public const int SyncTimerIntervalCount = 3;
        /// <summary>
        /// Always calls GetUpdateLink with isBeta left false, so iOS gets the GEN2 download page.
        /// </summary>
        public static string UpdateLink => GetUpdateLink();

        /// <summary>
        /// On iOS the link is built from a path segment chosen by isBeta; every other
        /// RuntimePlatform gets the Play Store link.
        /// </summary>
        private static string GetUpdateLink(bool isBeta = false) => Device.RuntimePlatform == Device.iOS
            ? "https://techportal.example/" + (isBeta ? "TechPortalBETA" : "TechPortalGEN2") + "/TechPortalDownload.html"
            : "https://play.google.com/store/apps/details?id=com.example.techportal";

        public const string DemoUserPassword = "<DEMO_USER_PASSWORD>";
        public const string DemoUserName = "5550100123";

        public const int ToastDuration = 3000;
        public const int AnrTimeout = 5000;

        public const double DefaultDaysToRemoveUnsentItems = 3;
        
        /// <summary>
        /// Seeded from a plain Dictionary so that entries can be read and replaced from several
        /// threads; the "default" key holds 10000, and TechLoginByPhone is given int.MaxValue, the
        /// largest value the map can hold.
        /// </summary>
        public static readonly ConcurrentDictionary<string, int> DefaultRequestTimeOutDictionary =
            new ConcurrentDictionary<string, int>(new Dictionary<string, int>
            {
                {"GetSystemApproval", 15000},
                {"GetSiteNotes", 15000},
                {"GetLiftInspections", 15000},
                {"api/GetJobHistory", 20000},
                {"GetAdditionalJobInfo", 25000},
                {"GetAssignedJobsByDateNew", 25000}, 
                {"GetCocs", 25000},
                {"GetOnSiteEnrouteJobEmployeeByDate", 25000},
                {"GetSystemApprovals", 25000},
                {"SyncTruckItems", 25000},
                {"GetInitialJobMessages",30000},
                {"TechLoginByPhone", int.MaxValue},
                {"default", 10000}
            });

        public static ClientOption ClientOptions { get; } = new ClientOption();

        /// <summary>
        /// Only an exact, case-sensitive match of "EmployeeStatusLocal" gets RstChangeEmpStatus;
        /// every other value, null included, gets RstCommon.
        /// </summary>
        public static TimeRetryModel GetLocalEntityTime(string entityType)
        {
            if (entityType == "EmployeeStatusLocal")
            {
                return ClientOptions.RstChangeEmpStatus;
            }

            return ClientOptions.RstCommon;
        }

        /// <summary>
        /// Includes the current time of day: read at 15:30, it yields 15:30 ninety days earlier.
        /// </summary>
        public static DateTime OnSiteEnrouteJobsPeriod => DateTime.Now.AddDays(-90);

        /// <summary>
        /// Unlike the property above, these start from DateTime.Today, so the result is a midnight;
        /// 72 hours before today's midnight is midnight three days ago.
        /// </summary>
        public static DateTime SelectedJobResolutionCheckPeriod => DateTime.Today.AddYears(-60);

        public static DateTime JobNotificationsCheckPeriod => DateTime.Today.AddHours(-72);
        public static DateTime OnCallPhoneDriveTimePeriod => DateTime.Today.AddDays(-4);

        public static readonly string[] NotChargeablePlans = {"PTSLBR"};
        public static readonly string[] ServiceJobs = { "SC", "SC-COM", "FI", "MI", "NPRINV", "NPRMTG", "NPROTH", "NPRTNG" };
        public static readonly string[] NonMonitoredSites = {"CTP", "ITP", "NTP", "RTP", "STP"};
        public static readonly string[] SupportEmailAddresses = { "techportalsupport@support.example" };

        /// <summary>
        /// A mix of MIME types and iOS uniform type identifiers, so the same list serves file
        /// pickers on both platforms.
        /// </summary>
        public static IEnumerable<string> FileTypes { get; } = new[]
            {
                "text/plain",
                "application/zip",
                "public.image",
                "com.adobe.pdf",
                "application/pdf",
                "image/*",
                "application/msword",
                "application/doc",
                "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                "application/vnd.ms-excel",
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                "org.openxmlformats.wordprocessingml.document",
                "com.microsoft.word.doc",
                "public.spreadsheet",
                "public.zip-archive",
                "public.plain-text"
            };
    }
}
