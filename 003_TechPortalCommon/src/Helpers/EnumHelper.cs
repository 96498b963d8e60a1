/*
 * Formats an enum value as TypeName.MemberName, for example MachineOs.Android; a value with no
 * named member gives just the type name and a dot.
 */
using System;

namespace TechPortal.Common.Helpers
{
    public static class EnumHelper
    {
        public static string GetFullName(this Enum value)
        {
            return $"{value.GetType().Name}.{Enum.GetName(value.GetType(), value)}";
        }
    }
}
