/*
 * Builds the confirmation text for choosing a system type from a resource format, filled with the
 * update info, job number and system number.
 */
using System;
using TelnoTor.Mobile.MelleMex.Models.SQL;

[assembly: CLSCompliant(false)]
namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class SystemTypeUpdateHelper
    {
        public static string GenerateConfirmationMessage(SystemInfoModel system, string updateInfo, int jobNo)
        {
            var message = string.Format(Resources.Texts.SelectSystemTypeConfirmation,
                updateInfo, jobNo, system.SystemNo);

            if (!system.IsSysTypeUpdated)
                return message;

            // If a type update was already requested, its id plus any description, as in "12 -
            // Desc", wraps the base message.
            var newSysType = system.NewSysTypeRequestedId + (!string.IsNullOrEmpty(system.NewSysTypeRequestedDesc) ? " - " + system.NewSysTypeRequestedDesc : string.Empty);
            return string.Format(Resources.Texts.SelectSystemTypeSecondUpdateConfirmation, newSysType, message);
        }
    }
}
