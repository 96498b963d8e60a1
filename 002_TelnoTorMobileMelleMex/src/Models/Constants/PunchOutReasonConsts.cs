/*
 * Holds punch-out reason names as string constants, plus two numeric ids, and groups some of the
 * names into two shared collections.
 */
using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    public static class PunchOutReasonConsts
    {
        public const string Lunch = "Lunch";
        public const string Training = "Training";
        public const string Meeting = "Meeting";
        public const string Inventory = "Inventory";
        public const string Miscellaneous = "Miscellaneous";
        public const string Parts = "Parts";
        public const string PartsPickup = "Parts Pickup";
        public const string VehicleService = "Vehicle Service";
        public const string UWaste = "U-Waste";
        public const string InstallPartsPickup = "Install Parts Pickup";
        public const string OnCallDriveTime = "On Call Drive Time";
        /// <summary>
        /// The value says Phone Time although the name says PhoneCall; comparisons use the value.
        /// </summary>
        public const string OnCallPhoneCall = "On Call Phone Time";
        public const string BusinessCall = "Business Call";
        public const string Other = "Other";
        public const string CertifiedTrainerBonus = "Certified Trainer Bonus";
        public const int OnCallDriveTimeId = 18;
        public const string DriveInBusinessCall = "Drive In Business Call";
        public const string DriveHomeBusinessCall = "Drive Home Business Call";
        /// <summary>
        /// Has the same value as BusinessCall, so a string comparison cannot tell the two apart.
        /// </summary>
        public const string AfterHoursBusinessCall = "Business Call";
        public const string Misc = "Misc";
        public const int InstallPartsPickupId = 16;

        /// <summary>
        /// This array and the list below are static fields, not readonly, so every caller shares
        /// one instance and any change is seen by all.
        /// </summary>
        public static string[] PunchTimeOutAndInReasons = { BusinessCall, OnCallPhoneCall };

        public static List<string> ShownInTheListAppointments = new List<string>
        {
            Inventory, Meeting, Miscellaneous, PartsPickup, VehicleService, UWaste
        };
    }
}
