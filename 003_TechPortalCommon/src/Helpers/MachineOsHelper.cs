/*
 * Turns text into a MachineOs, treating null or empty as All and any text that cannot be parsed as
 * Unknown.
 */
using System;
using TechPortal.Common.Enums;

namespace TechPortal.Common.Helpers
{
    public static class MachineOsHelper
    {
        public static MachineOs Parse(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return MachineOs.All;
            }

            // Enum.TryParse is case-sensitive and accepts numbers, so "ios" gives Unknown, "2"
            // gives Android, and "7" gives an unnamed value 7.
            return Enum.TryParse<MachineOs>(input, out var result)
                ? result
                : MachineOs.Unknown;
        }
    }
}
