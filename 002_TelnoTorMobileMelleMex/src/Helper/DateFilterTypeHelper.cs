/*
 * Turns a stored integer into a DateFilterType, and falls back to Today for any value the enum
 * does not define.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;
using System;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class DateFilterTypeHelper
    {
        public static DateFilterType ConvertFromInt(int value)
        {
            if (Enum.IsDefined(typeof(DateFilterType), value))
            {
                return (DateFilterType)value;
            }
            return DateFilterType.Today; // Default
        }
    }
}
