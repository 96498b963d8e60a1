/*
 * Three lookup tables turn a string key into localized notification text for one of three
 * outcomes: success, retry later, or failure. Most keys are a model type's simple name taken with
 * nameof, so a caller can look up by the name of the type it handled. JobPartLocal and
 * ContactLocal instead need a suffix that picks the new or update wording. The tables share their
 * keys, except that StatusMessageLocal appears only in the retry and failure tables. Each text is
 * read from Texts once, when the class is first used, and kept for the life of the process.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    /// <summary>
    /// The static fields are filled by the type initializer. An exception there, such as a
    /// duplicate key in one of the dictionary initializers, surfaces as TypeInitializationException
    /// on first use and again on every later access.
    /// </summary>
    public static class NotificationMessagesConst
    {
        /// <summary>
        /// Suffixes are appended straight after a type name with no separator, so
        /// nameof(JobPartLocal) + AdditionalKeyNew gives JobPartLocalnew. These fields must stay
        /// declared above the dictionaries, because static initializers run in textual order. If
        /// the dictionaries were built first, both suffixes would still be null. Both JobPartLocal
        /// keys would then collapse to JobPartLocal, and the second Add would throw, failing the
        /// type initializer.
        /// </summary>
        public static readonly string
            AdditionalKeyNew = "new",
            AdditionalKeyUpdate = "update";

        /// <summary>
        /// Texts for the success outcome. The dictionary uses the default ordinal, case-sensitive
        /// comparer, so a caller's key must match exactly. nameof yields only the simple name,
        /// without namespace, so the Models.SQL and Models.Local types share one key space.
        /// MdnCompleteOfferLocal derives from MdnUpgradeOfferLocal but still gets its own entry
        /// because nameof takes the class's own name. SiteNoteModel is a plain literal that the
        /// compiler does not tie to any type. Some keys share one message: both email entries give
        /// the receipt text, and both job document entries give the document text. readonly fixes
        /// only the field reference, so any code can still add or remove entries, and every caller
        /// sees the change.
        /// </summary>
        public static readonly Dictionary<string, string> SuccessMessages = new Dictionary<string, string>()
        {
            { nameof(Models.Local.SetToTestLocal), Texts.NotificationsSetToTestSuccess },
            { nameof(Models.Local.ClearTestsLocal), Texts.NotificationsClearTestSuccess },
            { nameof(Models.Local.JobResolutionLocal), Texts.NotificationsResolutionSuccess },
            { nameof(Models.Local.JobCommentLocal), Texts.NotificationsJobCommentSuccess },
            { nameof(Models.Local.JobSignatureLocal), Texts.NotificationsSignatureSuccess },
            { nameof(Models.Local.JobPartLocal)+AdditionalKeyNew, Texts.NotificationsNewJobPartSuccess },
            { nameof(Models.Local.JobPartLocal)+AdditionalKeyUpdate, Texts.NotificationsUpdateJobPartSuccess },
            { nameof(Models.Local.JobDocumentLocal), Texts.NotificationsDocumentSuccess },
            { nameof(Models.Local.JhaFormLocal), Texts.NotificationsJhaFormSuccess },
            { nameof(Models.Local.JobDocumentEntityLocal), Texts.NotificationsDocumentSuccess },
            { nameof(Models.Local.ContactLocal) + AdditionalKeyNew, Texts.NotificationsNewContactSuccess },
            { nameof(Models.Local.ContactLocal) + AdditionalKeyUpdate, Texts.NotificationsUpdateContactSuccess },
            { nameof(Models.Local.SiteLocal), Texts.NotificationsSiteLocationSuccess },
            { nameof(Models.Local.EmailForReceiptLocal), Texts.NotificationsEmailForReceiptSuccess },
            { nameof(Models.Local.EmailForJobDocLocal), Texts.NotificationsEmailForReceiptSuccess },
            { nameof(Models.Local.EmployeeStatusLocal), Texts.NotificationsJobStatusSuccess },
            { nameof(Models.Local.LiftInspectionLocal), Texts.NotificationsLiftInspectionSuccess },
            { nameof(Models.Local.RmrCommissionLocal), Texts.NotificationsRMRSuccess },
            { nameof(Models.Local.TrainerTimeLocal), Texts.NotificationsTrainerTimeSuccess },
            { nameof(Models.SQL.TimeOffAppointmentModel), Texts.NotificationsTimeRecordSuccess },
            { nameof(Models.SQL.CocFormSqlModel), Texts.NotificationsCocFormSuccess },
            { nameof(Models.Local.ZoneTemplateItemLocal), Texts.NotificationsZoneTemplateSuccess },
            { nameof(Models.Local.LiftInspectionSendEmailLocal), Texts.NotificationsLiftInspectionToEmailSuccess },
            { nameof(Models.Local.JobStatusLevelLocal), Texts.NotificationsUpdateJobStatusLevelSuccess },
            { nameof(Models.Local.MdnUpgradeOfferLocal), Texts.NotificationsMdnUpgradeOfferSuccess },
            { nameof(Models.Local.MdnCompleteOfferLocal), Texts.NotificationsMdnCompletedOfferSuccess},
            { "SiteNoteModel", Texts.NotificationsSiteNoteCompletedSuccessfully },
            { nameof(Models.Local.SystemTypeChangeRequestLocal), Texts.NotificationsSystemTypeUpdatedSuccessfully },
        };

        /// <summary>
        /// Texts for the will-retry-later outcome, with the same keys as SuccessMessages plus
        /// StatusMessageLocal, which has no success entry. A lookup through the indexer with an
        /// absent key throws KeyNotFoundException, while TryGetValue returns false instead.
        /// </summary>
        public static readonly Dictionary<string, string> WillRetryLaterMessages = new Dictionary<string, string>()
        {
            { nameof(Models.Local.SetToTestLocal), Texts.NotificationsSetToTestWillRetry },
            { nameof(Models.Local.ClearTestsLocal), Texts.NotificationsClearTestWillRetry },
            { nameof(Models.Local.JobResolutionLocal), Texts.NotificationsResolutionWillRetry },
            { nameof(Models.Local.JobCommentLocal), Texts.NotificationsJobCommentWillRetry },
            { nameof(Models.Local.JobSignatureLocal), Texts.NotificationsSignatureWillRetry },
            { nameof(Models.Local.JobPartLocal)+AdditionalKeyNew, Texts.NotificationsNewJobPartWillRetry },
            { nameof(Models.Local.JobPartLocal)+AdditionalKeyUpdate, Texts.NotificationsUpdateJobPartWillRetry },
            { nameof(Models.Local.JobDocumentLocal), Texts.NotificationsDocumentWillRetry },
            { nameof(Models.Local.JhaFormLocal), Texts.NotificationsJhaFormWillRetry },
            { nameof(Models.Local.JobDocumentEntityLocal), Texts.NotificationsDocumentWillRetry },
            { nameof(Models.Local.ContactLocal)+AdditionalKeyNew, Texts.NotificationsNewContactWillRetry },
            { nameof(Models.Local.ContactLocal)+AdditionalKeyUpdate, Texts.NotificationsUpdateContactWillRetry },
            { nameof(Models.Local.SiteLocal), Texts.NotificationsSiteLocationWillRetry },
            { nameof(Models.Local.EmailForReceiptLocal), Texts.NotificationsEmailForReceiptWillRetry },
            { nameof(Models.Local.EmailForJobDocLocal), Texts.NotificationsEmailForReceiptWillRetry },
            { nameof(Models.Local.EmployeeStatusLocal), Texts.NotificationsJobStatusWillRetry },
            { nameof(Models.Local.LiftInspectionLocal), Texts.NotificationsLiftInspectionWillRetry },
            { nameof(Models.Local.RmrCommissionLocal), Texts.NotificationsRMRWillRetry },
            { nameof(Models.Local.TrainerTimeLocal), Texts.NotificationsTrainerTimeWillRetry },
            { nameof(Models.SQL.TimeOffAppointmentModel), Texts.NotificationsTimeRecordWillRetry },
            { nameof(Models.SQL.CocFormSqlModel), Texts.NotificationsCocFormWillRetry },
            { nameof(Models.Local.ZoneTemplateItemLocal), Texts.NotificationsZoneTemplateWillRetry },
            { nameof(Models.Local.LiftInspectionSendEmailLocal), Texts.NotificationsSendLiftInspectionToEmailWillRetry },
            { nameof(Models.Local.JobStatusLevelLocal), Texts.NotificationsUpdateJobStatusLevelWillRetry },
            { nameof(Models.Local.MdnUpgradeOfferLocal), Texts.NotificationsMdnUpgradeOfferWillRetry },
            { nameof(Models.Local.MdnCompleteOfferLocal), Texts.NotificationsMdnCompletedOfferWillRetry },
            { "SiteNoteModel", Texts.NotificationsSiteNoteWillRetryLater },
            { nameof(Models.Local.SystemTypeChangeRequestLocal), Texts.NotificationsSystemTypeUpdateWillRetryLater },

            { nameof(Models.Local.StatusMessageLocal), Texts.NotificationsJobNotificationsWillRetry },
        };

        /// <summary>
        /// Texts for the failed outcome, keyed exactly like WillRetryLaterMessages. A key added to
        /// one of the three tables is found for the other outcomes only if it is added to those
        /// tables as well.
        /// </summary>
        public static readonly Dictionary<string, string> FailedMessages = new Dictionary<string, string>()
        {
            { nameof(Models.Local.SetToTestLocal), Texts.NotificationsSetToTestFailed },
            { nameof(Models.Local.ClearTestsLocal), Texts.NotificationsClearTestFailed },
            { nameof(Models.Local.JobResolutionLocal), Texts.NotificationsResolutionFailed },
            { nameof(Models.Local.JobCommentLocal), Texts.NotificationsJobCommentFailed },
            { nameof(Models.Local.JobSignatureLocal), Texts.NotificationsSignatureFailed },
            { nameof(Models.Local.JobPartLocal)+AdditionalKeyNew, Texts.NotificationsNewJobPartFailed },
            { nameof(Models.Local.JobPartLocal)+AdditionalKeyUpdate, Texts.NotificationsUpdateJobPartFailed },
            { nameof(Models.Local.JobDocumentLocal), Texts.NotificationsDocumentFailed },
            { nameof(Models.Local.JhaFormLocal), Texts.NotificationsJhaFormFailed },
            { nameof(Models.Local.JobDocumentEntityLocal), Texts.NotificationsDocumentFailed },
            { nameof(Models.Local.ContactLocal)+AdditionalKeyNew, Texts.NotificationsNewContactFailed },
            { nameof(Models.Local.ContactLocal)+AdditionalKeyUpdate, Texts.NotificationsUpdateContactFailed },
            { nameof(Models.Local.SiteLocal), Texts.NotificationsSiteLocationFailed },
            { nameof(Models.Local.EmailForReceiptLocal), Texts.NotificationsEmailForReceiptFailed },
            { nameof(Models.Local.EmailForJobDocLocal), Texts.NotificationsEmailForReceiptFailed },
            { nameof(Models.Local.EmployeeStatusLocal), Texts.NotificationsJobStatusFailed },
            { nameof(Models.Local.LiftInspectionLocal), Texts.NotificationsLiftInspectionFailed },
            { nameof(Models.Local.RmrCommissionLocal), Texts.NotificationsRMRFailed },
            { nameof(Models.Local.TrainerTimeLocal), Texts.NotificationsTrainerTimeFailed },
            { nameof(Models.SQL.TimeOffAppointmentModel), Texts.NotificationsTimeRecordFailed },
            { nameof(Models.SQL.CocFormSqlModel), Texts.NotificationsCocFormFailed },
            { nameof(Models.Local.ZoneTemplateItemLocal), Texts.NotificationsZoneTemplateFailed },
            { nameof(Models.Local.LiftInspectionSendEmailLocal), Texts.NotificationsSendLiftInspectionToEmailFailed },
            { nameof(Models.Local.JobStatusLevelLocal), Texts.NotificationsUpdateJobStatusLevelFailed },
            { nameof(Models.Local.MdnUpgradeOfferLocal), Texts.NotificationsMdnUpgradeOfferFailed },
            { nameof(Models.Local.MdnCompleteOfferLocal), Texts.NotificationsMdnCompleteOfferFailed },
            { "SiteNoteModel", Texts.NotificationsSiteNoteFailed },
            { nameof(Models.Local.SystemTypeChangeRequestLocal), Texts.NotificationsSystemTypeUpdateFailed },

            { nameof(Models.Local.StatusMessageLocal), Texts.NotificationsJobNotificationsFailed },
        };
    }
}
