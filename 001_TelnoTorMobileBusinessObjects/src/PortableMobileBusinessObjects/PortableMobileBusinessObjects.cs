/*
 * Declares plain data-transfer classes in two namespaces. Almost every class holds only
 * auto-properties. Classes are composed by reference: AdditionalJobInfo bundles contacts,
 * comments, resolutions, employees, parts and site jobs, and JhaForm and JhaFormDto share
 * JhaFormBase. Real behavior exists in only two places. ClientLogItem uses data-contract callbacks
 * to write its two DateTime values as invariant "O" strings and parse them back. JhaFormTaskHazard
 * computes two emptiness flags. ApiResponse and TpApiResponse each pair a success flag and a
 * key/value error list with a typed payload.
 */
using System;
using System.Collections.Generic;
namespace PortableMobileBusinessObjects
{
    /// <summary>
    /// A name paired with an integer count; TimeCardDay keeps a list of these in ActivityInfo.
    /// </summary>
    public class TimeOffActivityInfoItem
    {
        public string Name { get; set; }
        public Int32 Count { get; set; }
    }

    /// <summary>
    /// Holds the day twice, as the string TCDate and as the DateTime TimeCardDate, and nothing here
    /// keeps the two in step. The totals are strings, so any arithmetic on them needs parsing
    /// first.
    /// </summary>
    public class TimeCardDay
    {
        public string TCDate { get; set; }
        public DateTime TimeCardDate { get; set; }
        public string TotalJobs { get; set; }
        public string TotalHours { get; set; }
        public string OtherHours { get; set; }
        /// <summary>
        /// No constructor creates this list, so it is null until a caller assigns one.
        /// </summary>
        public List<TimeOffActivityInfoItem> ActivityInfo { get; set; }
    }

    /// <summary>
    /// A zone row keyed by the integer SystemNo plus the string ZoneID; every other column is a
    /// string.
    /// </summary>
    public class ZoneTemplateItem
    {
        public Int32 SystemNo { get; set; }
        public string ZoneID {get;set;}
        public string 	State {get;set;}
        public string 	EventID {get;set;}
        public string 	ZoneComment {get;set;}
        public string 	ZoneEquipmentLocationId {get;set;}
    }
}
namespace TelnoTor.Mobile.BusinessObjects
{
    /// <summary>
    /// Ties a job number and system number to a CS_NO and its format, given both as FormatName and
    /// the numeric FormatID. It also carries the monitoring center, branch and two receiver phone
    /// strings.
    /// </summary>
    public class AccountNumberDetail
    {
        public Int32 JobNumber { get; set; }
        public string CS_NO { get; set; }
        public string FormatName { get; set; }
        public Int32 FormatID { get; set; }
        public Int32 MonitoringCenterID { get; set; }
        public string SystemTypeID { get; set; }
        public Int32 BranchNumber { get; set; }
        public string PrimaryReceiverPhone { get; set; }
        public string BackupReceiverPhone { get; set; }
        public Int32 SystemNo { get; set; }
    }

    /// <summary>
    /// Aggregate for one job, identified by JobNo and JobSeqNo, that gathers its related
    /// collections into a single object. The collections are typed as IEnumerable, so consumers
    /// cannot index them. Any of them is null unless the producer assigns it.
    /// </summary>
    public class AdditionalJobInfo
    {
        public int Version { get; set; }
        public int JobNo { get; set; }
        public int JobSeqNo { get; set; }
        public int EmpNo { get; set; }
        public int EmpId { get; set; }
        public string JobName { get; set; }
        public IEnumerable<MobileContactInfo> SiteContacts { get; set; }
        public IEnumerable<JobComment> JobComments { get; set; }
        public IEnumerable<JobResolution> JobResolutions { get; set; }
        public IEnumerable<AssignedEmployee> AssignedEmployees { get; set; }
        public IEnumerable<JobPart> JobParts { get; set; }
        public IEnumerable<SiteJob> SiteJobs { get; set; }

        /// <summary>
        /// Nullable to support old versions of protocol.
        /// </summary>
        public int? UploadedImages { get; set; }
        /// <summary>
        /// Nullable to support old versions of protocol.
        /// </summary>
        public int? UploadedImagesOverall { get; set; }

        /// <summary>
        /// These two flags are nullable like the image counts above, so each has three states, and
        /// callers must treat null separately from false.
        /// </summary>
        public bool? HasArrivalSignature { get; set; }
        public bool? HasMmcSignature { get; set; }
    }

    /// <summary>
    /// Declares no members; an instance carries nothing but its type.
    /// </summary>
    public class AlarmComShortSystem
    {
    }

    /// <summary>
    /// Pairs a numeric FormatNo and name with a numeric type ID and type name; TypeIDs is one plain
    /// string, not a collection.
    /// </summary>
    public class AngFormat
    {
        public int FormatNo { get; set; }
        public string FormatName { get; set; }
        public int FormatTypeID { get; set; }
        public string FormatTypeName { get; set; }
        public string TypeIDs { get; set; }
    }

    /// <summary>
    /// Max_number is stored as a string, not as a number.
    /// </summary>
    public class AngTypeAccount
    {
        public int Type_ID { get; set; }
        public string Type_Name { get; set; }
        public string Max_number { get; set; }
    }

    /// <summary>
    /// Carries a display Version string alongside two integer codes; only the integer codes can be
    /// ordered numerically.
    /// </summary>
    public class AppVersionInfo
    {
        public string Version { get; set; }
        public int VersionCode { get; set; }
        public int LatestVersionCode { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }

    public class AssignedEmployee
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int EmpNo { get; set; }
        public string Status { get; set; }
        public string PhoneNo { get; set; }
    }

    /// <summary>
    /// Column-style names, with every flag held as a string. cs_passcard_level and
    /// irregular_open_minutes are nullable. change_date and change_user are not nullable, so they
    /// default to DateTime.MinValue and 0 when unset.
    /// </summary>
    public class AuthorityLevel
    {
        public string abort_flag { get; set; }
        public string auth_id { get; set; }
        public System.DateTime change_date { get; set; }
        public int change_user { get; set; }
        public byte? cs_passcard_level { get; set; }
        public string data_change_flag { get; set; }
        public string descr { get; set; }
        public string dispage_change_flag { get; set; }
        public string irregular_close_flag { get; set; }
        public string irregular_open_flag { get; set; }
        public int? irregular_open_minutes { get; set; }
        public string on_test_flag { get; set; }
        public string print_flag { get; set; }
        public string sched_change_flag { get; set; }
        public string service_flag { get; set; }
    }

    /// <summary>
    /// All amounts are decimal. No member derives TotalAmountDue from the other amounts, so it
    /// holds whatever the producer supplied.
    /// </summary>
    public class BillingSummary
    {
        public decimal TotalParts { get; set; }
        public decimal OtherCharges { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalAmountDue { get; set; }
        public decimal PrepayAmount { get; set; }
    }

    /// <summary>
    /// A generic option row with two nullable integer slots and two string slots, classified by
    /// three enum values. ChangeDate is non-nullable and defaults to DateTime.MinValue when unset.
    /// </summary>
    public class BusinessOption
    {
        public Int32 Id { get; set; }
        public Int32? ItemInt1 { get; set; }
        public Int32? ItemInt2 { get; set; }
        public string ItemStr1 { get; set; }
        public string ItemStr2 { get; set; }
        public Enums.BusinessOptionItemArea ItemArea { get; set; }
        public Enums.BusinessOptionItemType ItemType { get; set; }
        public Enums.BusinessOptionItemRange ItemRange { get; set; }
        public bool IsActive { get; set; }
        public bool IsSyncToClient { get; set; }
        public System.DateTime ChangeDate { get; set; }
    }

    /// <summary>
    /// The date is held both as the DateTime BonusDate and as the string BonusDateString. Hours are
    /// decimal, and TimeUnit is a free string.
    /// </summary>
    public class CertifiedTraining
    {
        public Int32 EmpNo { get; set; }
        public Int32 EmpId { get; set; }
        public DateTime BonusDate { get; set; }
        public string BonusDateString { get; set; }
        public decimal PunchHours { get; set; }
        public string TrainerType { get; set; }
        public string TimeUnit { get; set; }
    }

    /// <summary>
    /// Employee's act sent to Management module
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ClientLogItem
    {
        /// <summary>
        /// Under DataContract rules only members marked DataMember are serialized. StartTime and
        /// EndTime therefore never travel themselves; they travel only through the private string
        /// properties below.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int EmployeeId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string MethodName { get; set; }

        /// <summary>
        /// Not a data member: set this in code, and OnSerializing copies it into
        /// StartTimeSerialized before writing.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Not a data member either; it is mirrored through EndTimeSerialized the same way
        /// StartTime is.
        /// </summary>
        public DateTime EndTime { get; set; }


        /// <summary>
        /// A private property written under the name "StartTime". The payload keeps the public
        /// property's name, while this class controls the text format.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "StartTime")]
        string StartTimeSerialized { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "EndTime")]
        string EndTimeSerialized { get; set; }


        /// <summary>
        /// Runs before each serialization and rebuilds both strings from the current DateTime
        /// values. Without it the strings would stay null, or keep stale values from an earlier
        /// pass.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        void OnSerializing(System.Runtime.Serialization.StreamingContext ctx)
        {
            StartTimeSerialized = SerializeDateTime(StartTime);
            EndTimeSerialized = SerializeDateTime(EndTime);
        }

        /// <summary>
        /// Runs after deserialization and fills the DateTime properties from the strings. Both
        /// members must be present in the payload, because DateTime.Parse throws on a null string.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext ctx)
        {
            StartTime = DeserializeDateTimeString(StartTimeSerialized);
            EndTime = DeserializeDateTimeString(EndTimeSerialized);
        }

        /// <summary>
        /// The one provider used by both SerializeDateTime and DeserializeDateTimeString. Its
        /// initializer sets the invariant culture, so written text does not vary with regional
        /// settings.
        /// </summary>
        System.Globalization.CultureInfo FormatProvider { get; set; } = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// "O" is the round-trip pattern. It gives ISO 8601 text with seven fractional-second
        /// digits and, for Utc or Local values, a time-zone designator.
        /// </summary>
        string SerializeDateTime(DateTime dt) => dt.ToString("O", FormatProvider);

        /// <summary>
        /// Parses with the same provider; DateTime.Parse accepts the ISO 8601 text that the "O"
        /// pattern produces.
        /// </summary>
        DateTime DeserializeDateTimeString(string dtString) => DateTime.Parse(dtString, FormatProvider);
    }

    /// <summary>
    /// Column-style names; the medical, monitoring and multiple-site flags are strings rather than
    /// booleans.
    /// </summary>
    public class ContactType
    {
        public System.DateTime change_date { get; set; }
        public int change_user { get; set; }
        public string color { get; set; }
        public string ctactype_id { get; set; }
        public string descr { get; set; }
        public string medical_flag { get; set; }
        public string monitoring_flag { get; set; }
        public string multiple_site_flag { get; set; }
    }

    /// <summary>
    /// Both dates are strings. zone_list is a single string that sits beside all_zones_flag and
    /// cleared_flag.
    /// </summary>
    public class CurrentTestItem
    {
        public int system_no { get; set; }
        public int seqno { get; set; }
        public string effective_date { get; set; }
        public string expire_date { get; set; }
        public string all_zones_flag { get; set; }
        public string cleared_flag { get; set; }
        public string zone_list { get; set; }
        public string CSNO { get; set; }
        public string Systype_ID { get; set; }
    }

    /// <summary>
    /// Returns a text message plus a file name.
    /// </summary>
    public class DocManagementResponse
    {
        public string Message { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Keeps two separate double sequence values and two separate upload flags, one of each per job
    /// and per site.
    /// </summary>
    public class DocumentCode
    {
        public int Id { get; set; }
        public int Code { get; set; }
        public string Description { get; set; }
        public bool IsAllowedToUpload { get; set; }
        public bool IsAllowedToSiteUpload { get; set; }
        public double SequenceInJob { get; set; }
        public double SequenceInSite { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The balance is a decimal, stamped with a DateTime effective date.
    /// </summary>
    public class EmployeePtoBalance
    {
        public int EmployeeNo { get; set; }
        public decimal PtoBalance { get; set; }
        public DateTime EffectiveDate { get; set; }
    }

    /// <summary>
    /// The date is a DateTime, while the time of day is a separate string.
    /// </summary>
    public class EndOfDay
    {
        public int EmpNo { get; set; }
        public DateTime EndOfDayDate { get; set; }
        public string EndOfDayTime { get; set; }
    }

    /// <summary>
    /// A named entry with a Url, a Guid string and an active flag.
    /// </summary>
    public class EnvironmentSettings
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Guid { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Column-style names; field_list_flag is a string flag.
    /// </summary>
    public class EquipmentLocation
    {
        public string equiploc_id { get; set; }
        public string descr { get; set; }
        public int change_user { get; set; }
        public System.DateTime change_date { get; set; }
        public string field_list_flag { get; set; }
    }

    /// <summary>
    /// SeqNo is decimal and EmpNo is a string here, unlike the int fields of the same names
    /// elsewhere. EventDate is a string too.
    /// </summary>
    public class EventHistoryItem
    {
        public Int32 SystemNo { get; set; }
        public Decimal SeqNo { get; set; }
        public string EventDate { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string EventID { get; set; }
        public string EventDesc { get; set; }
        public string Comments { get; set; }
        public string Match { get; set; }
        public string CSNO { get; set; }

        public string area { get; set; }
        public string userID { get; set; }
        public string zoneID { get; set; }
        public string phoneNo { get; set; }
        public string additional_info { get; set; }
    }

    /// <summary>
    /// Holds the whole file in memory as a byte array, with the name and extension kept as separate
    /// strings.
    /// </summary>
    public class FileTransferContainer
    {
        public byte[] FileBytes { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
    }

    /// <summary>
    /// Status uses the HomeArrivalReportStatus type, with a free-text Description.
    /// </summary>
    public class HomeArrivalReport
    {
        public DateTime ReportDate { get; set; }
        public DateTime DrivingStartTime { get; set; }
        public HomeArrivalReportStatus Status { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Holds three DateTime values for one report date. PersonalStopDuration is a plain int whose
    /// unit the type does not state.
    /// </summary>
    public class HomeArrivalTime
    {
        public int EmpId { get; set; }
        public int EmpNo { get; set; }
        public DateTime ReportDate { get; set; }
        public DateTime DrivingStartTime { get; set; }
        public DateTime ArrivalTime { get; set; }
        public int PersonalStopDuration { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Shares the CategoryID and LangId pair with ImageDescription, so the two can be matched per
    /// category and language.
    /// </summary>
    public class ImageCategory
    {
        public Int32 CategoryID { get; set; }
        public Int32 LangId { get; set; }
        public string Name { get; set; }
    }

    public class ImageDescription
    {
        public Int32 CategoryID { get; set; }
        public Int32 LangId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Abstract base for the fields JhaForm and JhaFormDto share. The two subclasses differ only in
    /// how required equipment is stored: JhaForm nests grouped items with their state, while
    /// JhaFormDto keeps selected item IDs plus custom entries.
    /// </summary>
    public abstract class JhaFormBase
    {
        public int EmpNo { get; set; }
        public int JobNo { get; set; }
        public int SeqNo { get; set; }

        public string AdtDepartment { get; set; }
        /// <summary>
        /// Nullable, so a form can exist without a creation date.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public string EmployeeName { get; set; }
        public string JobDescription { get; set; }

        public string JobComments { get; set; }

        public bool PersonalInjury { get; set; }

        /// <summary>
        /// A list of task rows; use JhaFormTaskHazard.IsNotEmpty or AllNotEmpty to tell blank rows
        /// from filled ones.
        /// </summary>
        public List<JhaFormTaskHazard> TasksHazards { get; set; }
    }

    public class JhaForm : JhaFormBase
    {
        public List<JhaFormProtectiveEquipment> RequiredEquipmentItems { get; set; }
    }

    public class JhaFormCustomEquipmentItem
    {
        public int GroupId { get; set; }
        public string Name { get; set; }
    }

    public class JhaFormDto : JhaFormBase
    {
        /// <summary>
        /// Integer IDs refer to equipment items by their Id. Free-text extras go in
        /// OtherRequiredEquipmentItems, each tagged with a GroupId.
        /// </summary>
        public List<int> RequiredEquipmentItemsIds { get; set; }
        public List<JhaFormCustomEquipmentItem> OtherRequiredEquipmentItems { get; set; }
    }

    /// <summary>
    /// An item with its Checked and IsRequired state; SeqNo is a double.
    /// </summary>
    public class JhaFormEquipmentItem
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public double SeqNo { get; set; }
        public string Name { get; set; }
        public bool Checked { get; set; }
        public bool IsRequired { get; set; }
    }

    /// <summary>
    /// Catalog form of an equipment item, with LangId and IsActive but no Checked state.
    /// </summary>
    public class JhaFormEquipmentItemDto
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public int LangId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public double SeqNo { get; set; } 

        public bool IsRequired { get; set; }
    }

    public class JhaFormEquipmentItemGroupDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// One equipment group: its list of items, plus CustomItems as a single string.
    /// </summary>
    public class JhaFormProtectiveEquipment
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public string CustomItems { get; set; }
        public List<JhaFormEquipmentItem> Items { get; set; }
    }

    public class JhaFormTaskHazard
    {
        public string Task { get; set; }
        public string PotentialHazards { get; set; }
        public string Solutions { get; set; }

        /// <summary>
        /// True when at least one of the three texts has non-whitespace content. For example, Task
        /// "a" with the other two null gives true, while three null, empty or whitespace values
        /// give false.
        /// </summary>
        public bool IsNotEmpty => !string.IsNullOrWhiteSpace(Task) || !string.IsNullOrWhiteSpace(PotentialHazards) || !string.IsNullOrWhiteSpace(Solutions);
        /// <summary>
        /// True only when all three texts have content, so the example above gives false. A row can
        /// therefore be IsNotEmpty without being AllNotEmpty, which separates partly filled rows
        /// from both blank and complete ones.
        /// </summary>
        public bool AllNotEmpty => !string.IsNullOrWhiteSpace(Task) && !string.IsNullOrWhiteSpace(PotentialHazards) && !string.IsNullOrWhiteSpace(Solutions);
    }

    public class JhaTaskHazardGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Catalog entry belonging to a JhaTaskHazardGroup through GroupId, with LangId, IsActive and a
    /// double SeqNo.
    /// </summary>
    public class JhaTaskHazardItem
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public int LangId { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public double SeqNo { get; set; } 
    }

    /// <summary>
    /// The moment is held both as the DateTime ClearedDateTime and as the string ClearedTime.
    /// </summary>
    public class JobClearedItem
    {
        public string Description { get; set; }
        public DateTime ClearedDateTime { get; set; }
        public string ClearedTime { get; set; }
    }

    /// <summary>
    /// Holds two DateTime values, Date and CreateDate, and nothing here relates them. The type is
    /// also reused by AdditionalJobInfo and SiteJobComment.
    /// </summary>
    public class JobComment
    {
        public DateTime Date { get; set; }
        public DateTime CreateDate { get; set; }
        public string Text { get; set; }
        public string Author { get; set; }
        public string ChangeUserName { get; set; }

        public CommentTypes CommentType { get; set; }
        public bool IsImportant { get; set; }
        public bool IsVisibleForCustomer { get; set; }
    }

    /// <summary>
    /// A date held as both a string and a DateTime, with an integer quantity.
    /// </summary>
    public class JobDate
    {
        public string strjobDate { get; set; }
        public DateTime dtJobDate { get; set; }
        public int Qty { get; set; }
    }

    /// <summary>
    /// Content travels as the string DocContentString rather than as bytes, unlike
    /// FileTransferContainer. DocChangeDate is also a string.
    /// </summary>
    public class JobDocument
    {
        public string DocContentString { get; set; }
        public string FileName { get; set; }

        public int DocCode { get; set; }
        public string DocDescr { get; set; }
        public string DocChangeDate { get; set; }
        public string Comments { get; set; }
        public int JobNo { get; set; }
        public int JobSeqNo { get; set; }
        public int DocSeqNo { get; set; }
        public int EntityCodeNo { get; set; }
        public int EntityNo { get; set; }
    }

    /// <summary>
    /// ChangeDate is nullable and sits next to its string form, ChangeDateString.
    /// </summary>
    public class JobHistory
    {
        public int JobNo { get; set; }
        public int SeqNo { get; set; }
        public int EmpNo { get; set; }
        public string EmployeeName { get; set; }
        public string Status { get; set; }
        public string ChangeDateString { get; set; }
        public DateTime? ChangeDate { get; set; }
    }

    /// <summary>
    /// Catalog item with a decimal UnitPrice and a string EquipmentTypeId.
    /// </summary>
    public class JobItem
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string BillingCode { get; set; }
        public decimal UnitPrice { get; set; }
        public string EquipmentTypeId { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Column-style names. jobline_no and syscfg_seqno are Int16, so values above 32767 cannot be
    /// held. systemNo and syscfg_seqno are nullable, and IsCompleted is nullable while IsReadOnly
    /// and RequiresInventory are not.
    /// </summary>
    public class JobPart
    {
        public Int32       job_no       { get; set; }
        public Int16     jobline_no  { get; set; }
        public string    item_no {get;set;}
        public string    description {get;set;}
        public Decimal  quantity {get;set;}
        public string    item_disposition {get;set;}
        public Decimal   charged_amount {get;set;}
        public string      billing_code    {get;set;}
        public Decimal   disc_amt {get;set;}
        public Decimal   disc_rate {get;set;}
        public string    zone_id {get;set;}
        public Int32?      systemNo {get;set;} 
        public Int16?      syscfg_seqno {get;set;}
        public bool? IsCompleted { get; set; }
        public bool IsReadOnly { get; set; }
        public string orderstat_id { get; set; }
        public string invloc_id { get; set; }
        public string sysConfigItemNo { get; set; }
        public string newItemSerialNo { get; set; }
        public string oldItemSerialNo { get; set; }
        public string mfgPartIssue { get; set; }
        public string mfgPartIssueType { get; set; }
        public bool RequiresInventory { get; set; }
        public JobPartBehaviorOptions PartBehaviorOptions { get;set; }
    }

    /// <summary>
    /// All money fields are decimal. tran_date is a non-nullable DateTime, and the status and type
    /// fields are string IDs.
    /// </summary>
    public class JobPayment
    {
        public Int32  job_no  {get;set;}
        public decimal amt  {get;set;}
        public Int32  seqno  {get;set;}
        public DateTime tran_date  {get;set;}
        public string paytype_id  {get;set;}
        public string paytype_descr  {get;set;}
        public string pre_payment_flagmt  {get;set;}
        public string jobpaystat_id  {get;set;}
        public string check_no  {get;set;}
        public string send_option  {get;set;}
        public Int32  pretran_no  {get;set;}
        public Int32  prepay_no  {get;set;}
    }

    /// <summary>
    /// IsSelected is the only bool here; active_flag and field_use_flag are strings.
    /// </summary>
    public class JobResolution
    {
        public int Id { get; set; }
        public bool IsSelected { get; set; }
        public string jobres_id { get; set; }
        public string descr { get; set; }
        public string active_flag { get; set; }
        public string field_use_flag { get; set; }
    }

    /// <summary>
    /// A string pair; ApiResponse and TpApiResponse use it for their Errors lists.
    /// </summary>
    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Form content is stored as a string, next to a file name and the job and document sequence
    /// numbers.
    /// </summary>
    public class LiftInspectionDoc
    {
        public int JobNo { get; set; }
        public int JobSeqNo { get; set; }
        public int DocSeqNo { get; set; }
        public DateTime ChangeDate { get; set; }
        public int ChangeUser { get; set; }
        public string Name { get; set; }
        public string FormContent { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// Every checklist answer is a string, including the date. Each OtherN answer has a matching
    /// OtherNComment.
    /// </summary>
    public class LiftInspectionDto
    {
        public int JobNo { get; set; }
        public int JobSeqNo { get; set; }
        public string DateofInspection { get; set; }
        public string OperatorName { get; set; }
        public string AerialLiftId { get; set; }
        public string LiftType { get; set; }
        public string LiftTypeOther { get; set; }
        public string SiteName { get; set; }
        public string Department { get; set; }
        public string Windy { get; set; }
        public string Harness { get; set; }
        public string Barriers { get; set; }
        public string WheelChock { get; set; }
        public string WorkingLevel { get; set; }
        public string Powerlines { get; set; }
        public string LoadLimits { get; set; }
        public string Outriggers { get; set; }
        public string Manual { get; set; }
        public string Other1Comment { get; set; }
        public string Other1 { get; set; }
        public string Horn { get; set; }
        public string Gauge { get; set; }
        public string Brakes { get; set; }
        public string Lights { get; set; }
        public string Steering { get; set; }
        public string Attachments { get; set; }
        public string BackupAlarm { get; set; }
        public string WarningLights { get; set; }
        public string Other2Comment { get; set; }
        public string Other2 { get; set; }
        public string OilLevel { get; set; }
        public string HydraulicLevel { get; set; }
        public string Leaks { get; set; }
        public string CoolantLevel { get; set; }
        public string TirePressure { get; set; }
        public string TireCondition { get; set; }
        public string Battery { get; set; }
        public string GroundControl { get; set; }
        public string Other3Comment { get; set; }
        public string Other3 { get; set; }
        public string LiftControls { get; set; }
        public string Placards { get; set; }
        public string Handrails { get; set; }
        public string PlatformDeck { get; set; }
        public string AttachmentPoint { get; set; }
        public string Other4Comment { get; set; }
        public string Other4 { get; set; }
        public string Comments { get; set; }
    }

    /// <summary>
    /// CommentsRequired is a per-type bool, next to IsActive and ChangeDate.
    /// </summary>
    public class ManufacturerIssueType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool CommentsRequired { get; set; }
        public bool IsActive { get; set; }
        public DateTime ChangeDate { get; set; }
    }

    /// <summary>
    /// Holds both a PhoneNumbers list and a single PhoneNumber and PhoneType pair, and nothing here
    /// keeps them consistent. StartDate and EndDate are strings.
    /// </summary>
    public class MobileContactInfo
    {
        public int CtacLinkNo { get; set; }
        public int ContactNo { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Pin { get; set; }
        public int CSSeqNo { get; set; }
        public string Authority { get; set; }
        public string Type { get; set; }
        public string Comment1 { get; set; }
        public string UserNo { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string RelationID { get; set; }
        public List<PhoneInfo> PhoneNumbers { get; set; } 
        public string PhoneNumber { get; set; } 
        public string PhoneType { get; set; } 
    }

    /// <summary>
    /// Both members are strings, so the hours need parsing before any arithmetic.
    /// </summary>
    public class NonProdHours
    {
        public string TotalHours { get; set; }
        public string PayCodeName { get; set; }
    }

    /// <summary>
    /// Maps a PanelID and systype_id to a recommended format ID, with an IsAlarmNet flag.
    /// </summary>
    public class PanelFormatMapping
    {
        public int PanelID { get; set; }
        public string systype_id { get; set; }
        public string PanelType { get; set; }
        public int RecommendFormatID { get; set; }
        public bool IsAlarmNet { get; set; }
    }

    /// <summary>
    /// Column-style names; fax_flag is a string flag.
    /// </summary>
    public class PhoneType
    {
        public System.DateTime change_date { get; set; }
        public int change_user { get; set; }
        public string descr { get; set; }
        public string fax_flag { get; set; }
        public string method { get; set; }
        public string phonetype_id { get; set; }
        public string provider_code { get; set; }
    }

    /// <summary>
    /// Column-style names; contract_signer_flag and has_key_flag are string flags.
    /// </summary>
    public class Relation
    {
        public System.DateTime change_date { get; set; }
        public int change_user { get; set; }
        public string contract_signer_flag { get; set; }
        public string descr { get; set; }
        public string has_key_flag { get; set; }
        public string relation_id { get; set; }
    }

    /// <summary>
    /// The date is held as both a DateTime and a string; RmrIncrease is decimal.
    /// </summary>
    public class RmrCommission
    {
        public int EmpNo { get; set; }
        public int EmpId { get; set; }
        public DateTime CommissionDate { get; set; }
        public string CommissionDateString { get; set; }
        public int JobNo { get; set; }
        public decimal RmrIncrease { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Base response shape. ApiResponse&lt;T&gt; derives from it, so code holding the non-generic
    /// type can read IsSuccess and Errors without knowing T.
    /// </summary>
    public class ApiResponse
    {
        public bool IsSuccess { get; set; }
        public List<KeyValue> Errors { get; set; }
    }

    public class ApiResponse<T> : ApiResponse
    {
        public T Result { get; set; }
    }

    /// <summary>
    /// A parallel wrapper that uses different member names (Success and Response) and is not
    /// related to ApiResponse by inheritance, so neither can be assigned to the other.
    /// </summary>
    public class TpApiResponse
    {
        public bool Success { get; set; }
        public List<KeyValue> Errors { get; set; }
    }

    public class TpApiResponse<T> : TpApiResponse
    {
        public T Response { get; set; }
    }

    /// <summary>
    /// Both the name and the date are strings.
    /// </summary>
    public class JobEmployeeStatus
    {
        public string Name { get; set; }
        public string Date { get; set; }
    }

    /// <summary>
    /// Links a site number to a job number, with a non-nullable DateTime.
    /// </summary>
    public class SiteJob
    {
        public int SiteNo { get; set; }
        public int JobNo { get; set; }
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// Extends SiteJob with a collection of comments, reusing the JobComment shape.
    /// </summary>
    public class SiteJobComment : SiteJob
    {
        public IEnumerable<JobComment> Comments { get; set; }
    }
}
