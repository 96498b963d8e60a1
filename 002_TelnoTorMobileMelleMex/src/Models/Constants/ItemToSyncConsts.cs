/*
 * Lists lowercase snake_case key strings, one per kind of synced data, plus All, whose value is
 * all.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    /// <summary>
    /// As public const values, these are copied into any assembly that references them at build
    /// time, so changing one requires rebuilding those callers.
    /// </summary>
    public class ItemToSyncConsts
    {
        public const string All = "all";

        public const string PhoneType = "phone_type";

        public const string ContactType = "contact_type";

        public const string EquipmentLocations = "equipment_location";

        public const string AuthorityLevels = "authority";

        public const string Relations = "relation";

        public const string JobItems = "item";

        public const string Resolutions = "resolution";
        public const string JhaFormEquipmentItems = "jha_form_item";
        public const string JhaFormEquipmentItemsGroups = "jha_form_item_group";
        public const string JhaTaskHazardItems = "jha_task_hazard_item";
        public const string ManufacturerIssueType = "manufacturer_issue_type";
        public const string DocumentCodes = "doc_code";

        /// <summary>
        /// The value must stay exactly as written, spelling included, for lookups by this key to
        /// keep matching.
        /// </summary>
        public const string BusinessOptions = "bussiness_option";

        public const string TimeZones = "timezone";
        public const string ResolutionOf3G = "3g_resolution";

        public const string JobRequest = "job_request";

        public const string CocFormListItems = "coc_form_list_item";

        public const string TimeOffTypes = "time_off_types";

        public const string TimeOffSubTypes = "time_off_subtypes";

        public const string SystemTypes = "system_types";

        public const string VendorSupportLinks = "vendor_support_links";
    }
}
