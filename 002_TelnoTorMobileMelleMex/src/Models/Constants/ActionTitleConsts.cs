/*
 * Supplies the titles of action items as static members. Each member builds an ActionItem whose
 * Text comes from the Texts resource class and whose Icon is an empty string. Nearly every member
 * is an expression-bodied property, so each read constructs a fresh ActionItem and looks up its
 * Text again at that moment. Callers can change the object they get without touching anyone else's
 * copy. The one exception is HaveToFinishStartedAppointment, a field built once and shared by
 * every reader.
 */
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    /// <summary>
    /// Instances carry no state; all members are static and are read through the class name.
    /// </summary>
    internal class ActionTitleConsts
    {
        /// <summary>
        /// The =&gt; makes this a getter, so two reads return two distinct objects, and a change
        /// made to one does not appear in the next read.
        /// </summary>
        public static ActionItem AddImage => new ActionItem
        {
            Text = Texts.AddImageTitle,
            Icon = string.Empty
        };

        /// <summary>
        /// Because Text is resolved on every read, an item obtained before the resource values
        /// change keeps its old title, while a fresh read picks up the new one.
        /// </summary>
        public static ActionItem CreateJob => new ActionItem
        {
            Text = Texts.CreateJobTitle,
            Icon = string.Empty
        };

        public static ActionItem PlaceClearTest => new ActionItem
        {
            Text = Texts.ActionTitleConstPlaceClearTest,
            Icon = string.Empty
        };

        public static ActionItem ChangeEmployeeStatus => new ActionItem
        {
            Text = Texts.ActionTitleConstChangeEmployeeStatus,
            Icon = string.Empty
        };

        public static ActionItem ViewEventHistory => new ActionItem
        {
            Text = Texts.ActionTitleConstViewEventHistory,
            Icon = string.Empty
        };

        public static ActionItem SystemZoneTemplate => new ActionItem
        {
            Text = Texts.ActionTitleConstSystemZoneTemplate,
            Icon = string.Empty
        };

        /// <summary>
        /// The Texts member name contains a Cyrillic С in place of the Latin C, so this reference
        /// resolves only while the resource key is spelled with that same character.
        /// </summary>
        public static ActionItem Comments => new ActionItem
        {
            Text = Texts.ActionTitleConstСomments,
            Icon = string.Empty
        };

        public static ActionItem AddComment => new ActionItem
        {
            Text = Texts.ActionTitleConstAddComment,
            Icon = string.Empty
        };

        public static ActionItem JobComment => new ActionItem
        {
            Text = Texts.ActionTitleConstJobComment,
            Icon = string.Empty
        };

        /// <summary>
        /// The property name and its resource key differ: this title reads the OtherComments text.
        /// </summary>
        public static ActionItem PreviousJobComments => new ActionItem
        {
            Text = Texts.ActionTitleConstOtherComments,
            Icon = string.Empty
        };

        /// <summary>
        /// Several titles, such as this one, read resource keys ending in Required while the
        /// property name leaves that word out, so searching by property name will not find the key.
        /// </summary>
        public static ActionItem CompleteCocForm => new ActionItem
        {
            Text = Texts.ActionTitleConstCompleteCocFormRequired,
            Icon = string.Empty
        };

        public static ActionItem CompleteWorkOrderSummary => new ActionItem
        {
            Text = Texts.ActionTitleConstCompleteWosRequired,
            Icon = string.Empty
        };

        public static ActionItem Signature => new ActionItem
        {
            Text = Texts.ActionTitleConstGetJobSignature,
            Icon = string.Empty
        };

        public static ActionItem PaymentSignature => new ActionItem
        {
            Text = Texts.ActionTitleConstGetPaymentSignature,
            Icon = string.Empty
        };

        /// <summary>
        /// Signature and this item read separate keys, GetJobSignature and GetJobSignatureRequired,
        /// so their texts can be changed independently.
        /// </summary>
        public static ActionItem ClearedStatusRequiredSignature => new ActionItem
        {
            Text = Texts.ActionTitleConstGetJobSignatureRequired,
            Icon = string.Empty
        };

        public static ActionItem ArrivalSignature => new ActionItem
        {
            Text = Texts.ActionTitleConstArrivalSignature,
            Icon = string.Empty
        };

        /// <summary>
        /// Named for viewing job parts but titled from the ConsumeJobPartsRequired key.
        /// </summary>
        public static ActionItem ViewJobParts => new ActionItem
        {
            Text = Texts.ActionTitleConstConsumeJobPartsRequired,
            Icon = string.Empty
        };

        /// <summary>
        /// Named SelectLabor but titled from the SelectBillingCode key.
        /// </summary>
        public static ActionItem SelectLabor => new ActionItem
        {
            Text = Texts.ActionTitleConstSelectBillingCode,
            Icon = string.Empty
        };

        public static ActionItem SelectJobPartItem => new ActionItem
        {
            Text = Texts.ActionTitleConstSelectPartItem,
            Icon = string.Empty
        };

        /// <summary>
        /// Reads a Texts key without the ActionTitleConst prefix. SiteNotes, MdnUpgradeOffer,
        /// Inventory, FireWatch and the entries from StartByCurrentTime through EnterSystemType do
        /// the same.
        /// </summary>
        public static ActionItem SerialNumbers => new ActionItem
        {
            Text = Texts.SerialNumbers,
            Icon = string.Empty
        };

        public static ActionItem BillingSummary => new ActionItem
        {
            Text = Texts.ActionTitleConstBillingSummary,
            Icon = string.Empty
        };

        public static ActionItem Contacts => new ActionItem
        {
            Text = Texts.ActionTitleConstContacts,
            Icon = string.Empty
        };

        public static ActionItem SiteNotes => new ActionItem
        {
            Text = Texts.SiteNotes,
            Icon = string.Empty
        };

        public static ActionItem AddContact => new ActionItem
        {
            Text = Texts.ActionTitleConstAddContact,
            Icon = string.Empty
        };

        public static ActionItem EditContact => new ActionItem
        {
            Text = Texts.ActionTitleConstEditContact,
            Icon = string.Empty
        };

        public static ActionItem Resolutions => new ActionItem
        {
            Text = Texts.ActionTitleConstResolutions,
            Icon = string.Empty
        };

        public static ActionItem AddResolutions => new ActionItem
        {
            Text = Texts.ActionTitleConstAddResolutionsRequired,
            Icon = string.Empty
        };

        public static ActionItem GenerateCsNo => new ActionItem
        {
            Text = Texts.ActionTitleConstGenerateCsNo,
            Icon = string.Empty
        };

        /// <summary>
        /// Named for a PDF but titled from the SendServiceReceipt key.
        /// </summary>
        public static ActionItem ServiceReceiptPdf => new ActionItem
        {
            Text = Texts.ActionTitleConstSendServiceReceipt,
            Icon = string.Empty
        };

        public static ActionItem ViewJobHistory => new ActionItem
        {
            Text = Texts.ActionTitleConstViewJobHistory,
            Icon = string.Empty
        };

        public static ActionItem SystemConfiguration => new ActionItem
        {
            Text = Texts.ActionTitleConstSystemConfiguration,
            Icon = string.Empty
        };

        public static ActionItem ESign => new ActionItem
        {
            Text = Texts.ActionTitleConstESign,
            Icon = string.Empty
        };

        public static ActionItem GenerateApNo => new ActionItem
        {
            Text = Texts.ActionTitleConstGenerateApNo,
            Icon = string.Empty
        };

        public static ActionItem JhaForm => new ActionItem
        {
            Text = Texts.ActionTitleConstCompleteJhaFormRequired,
            Icon = string.Empty
        };

        public static ActionItem OnCallDriveTime => new ActionItem
        {
            Text = Texts.ActionTitleConstOnCallDriveTime,
            Icon = string.Empty
        };

        /// <summary>
        /// The property name begins with a Cyrillic С, as does the resource key it reads, so code
        /// referencing it must use that same character; typing a Latin C gives a compile error.
        /// </summary>
        public static ActionItem СciWorkOrder => new ActionItem
        {
            Text = Texts.ActionTitleConstСciWorkOrder,
            Icon = string.Empty
        };

        public static ActionItem UploadDocument => new ActionItem
        {
            Text = Texts.ActionTitleConstUploadDocument,
            Icon = string.Empty
        };

        public static ActionItem UploadSiteDocument => new ActionItem
        {
            Text = Texts.ActionTitleConstUploadSiteDocument,
            Icon = string.Empty
        };

        public static ActionItem LiftInspection => new ActionItem
        {
            Text = Texts.ActionTitleConstLiftInspection,
            Icon = string.Empty
        };

        public static ActionItem EditCrossStreet => new ActionItem
        {
            Text = Texts.ActionTitleConstEditCrossStreet,
            Icon = string.Empty
        };

        public static ActionItem EditSubdivision => new ActionItem
        {
            Text = Texts.ActionTitleConstEditSubdivision,
            Icon = string.Empty
        };

        public static ActionItem AssignedEmployees => new ActionItem
        {
            Text = Texts.ActionTitleConstAssignedEmployees,
            Icon = string.Empty
        };

        public static ActionItem CocFormOrSignature => new ActionItem
        {
            Text = Texts.ActionTitleConstCocFormOrSignature,
            Icon = string.Empty
        };

        /// <summary>
        /// This item and AppointmentInOut read separate keys, so their titles can differ.
        /// </summary>
        public static ActionItem TimeRecordInOut => new ActionItem
        {
            Text = Texts.ActionTitleConstTimeRecordInOut,
            Icon = string.Empty
        };

        public static ActionItem AppointmentInOut => new ActionItem
        {
            Text = Texts.ActionTitleConstAppointmentInOut,
            Icon = string.Empty
        };

        public static ActionItem AddPayment => new ActionItem
        {
            Text = Texts.ActionTitleConstAddPayment,
            Icon = string.Empty
        };

        /// <summary>
        /// Declared with = rather than =&gt;, so this is a static field holding one ActionItem.
        /// That object is created when the class is initialized and returned to every reader. Text
        /// is not assigned here, so it keeps ActionItem's default unless a caller sets it, and any
        /// such change is seen by all later readers.
        /// </summary>
        public static ActionItem HaveToFinishStartedAppointment = new ActionItem
        {
            Icon = string.Empty
        };

        public static ActionItem MdnUpgradeOffer => new ActionItem
        {
            Text = Texts.MdnUpgradeOffer,
            Icon = string.Empty
        };

        public static ActionItem Inventory => new ActionItem
        {
            Text = Texts.InventoryTitle,
            Icon = string.Empty
        };

        public static ActionItem FireWatch => new ActionItem
        {
            Text = Texts.FireWatch,
            Icon = string.Empty
        };

        public static ActionItem StartByCurrentTime => new ActionItem
        {
            Text = Texts.StartByCurrentTime,
            Icon = string.Empty
        };

        public static ActionItem OpenTimeRecord => new ActionItem
        {
            Text = Texts.OpenTimeRecord,
            Icon = string.Empty
        };

        public static ActionItem EndByCurrentTime => new ActionItem
        {
            Text = Texts.EndByCurrentTime,
            Icon = string.Empty
        };

        public static ActionItem Skip => new ActionItem
        {
            Text = Texts.Skip,
            Icon = string.Empty
        };

        public static ActionItem SelectCustomer => new ActionItem
        {
            Text = Texts.SelectCustomer,
            Icon = string.Empty
        };

        public static ActionItem SelectSite => new ActionItem
        {
            Text = Texts.SelectSite,
            Icon = string.Empty
        };

        public static ActionItem ViewSiteSystemsList => new ActionItem
        {
            Text = Texts.SiteSystemsListTitle,
            Icon = string.Empty
        };

        /// <summary>
        /// Named EnterSystemType but titled from the FreeEntrySystemTypePageTitle key.
        /// </summary>
        public static ActionItem EnterSystemType => new ActionItem
        {
            Text = Texts.FreeEntrySystemTypePageTitle,
            Icon = string.Empty
        };

        public static ActionItem EditPanelLocation => new ActionItem
        {
            Text = Texts.ActionTitleConstEditPanelLocation,
            Icon = string.Empty
        };
    }
}
