/*
 * Holds constant string keys for converters, so every lookup of a given converter uses one shared
 * spelling.
 */
using System;
namespace TelnoTor.Mobile.MelleMex.Styles
{
    public static class ConverterKeys
    {
        /// <summary>
        /// Inside this class, the names DateTime and TimeSpan refer to these constants rather than
        /// to the System types. Because the members are const, their values are compiled into
        /// callers, so changing one needs dependents rebuilt.
        /// </summary>
        public const string DateTime = "cnvDateTime";
        public const string Date = "cnvDate";
        public const string Time = "cnvTime";
        public const string TimeSpan = "cnvTimeSpan";
        public const string NullableBoolToYesNo = "cnvNullableBoolToYesNo";
        public const string BoolToYesNo = "cnvBoolToYesNo";
        public const string InvBool = "cnvInvBool";
        public const string DecimalPrice = "cnvDecimalPrice";
        public const string ZoneTestColor = "cnvZoneTestColor";
        public const string BoolToHidden = "cnvBoolToHidden";
        public const string BoolToOpacity = "cnvBoolToOpacity";
        public const string DisabledControl = "cnvDisabledControl";
        public const string InactiveJob = "cnvInactiveJob";
        public const string EmptyStringToBool = "cnvEmptyStringToBool";
        public const string JobStatusTranslation = "cnvJobStatusTranslation";
        public const string TimeCardSystem = "cnvTimeCardSystem";
        public const string FileFormatToImage = "cnvFileFormatToImage";
        public const string ListToEmptyStateVisible = "cnvListToEmptyStateVisible";
        /// <summary>
        /// Unlike most keys, this one and the two keys for trunk item color and past date lack the
        /// cnv prefix, so lookups must use the constant rather than an assumed pattern.
        /// </summary>
        public const string BoolToStatusMarkerConverter = "boolToStatusMarkerConverter";
        public const string NullToBool = "cnvNullToBool";
        public const string TrunkItemToColor = "trunkItemToColor";
        public const string IsPastDateConverter = "isPastDate";
        public const string DocumentViewType = "cnvDocumentView";
    }
}
