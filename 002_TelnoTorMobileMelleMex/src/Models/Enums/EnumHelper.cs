/*
 * Reads the DisplayAttribute on an enum member through reflection and returns its Description or
 * ShortName, falling back to the member name when the attribute is absent. The extension methods
 * only forward to the static versions.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public static class EnumHelper
    {
        public static string GetDescriptionFromEnumValue(Enum value)
        {
            // The field is found by the value's ToString name. A number with no named member, or
            // combined flags, yields no field, so the chained call throws. If the attribute exists
            // but leaves Description or ShortName unset, null is returned rather than the name.
            DisplayAttribute attribute = value.GetType()
                .GetRuntimeField(value.ToString())
                .GetCustomAttributes(typeof(DisplayAttribute), false)
                .SingleOrDefault() as DisplayAttribute;

            return attribute == null ? value.ToString() : attribute.Description;
        }

        public static string GetShortNameFromEnumValue(Enum value)
        {
            DisplayAttribute attribute = value.GetType()
                .GetRuntimeField(value.ToString())
                .GetCustomAttributes(typeof(DisplayAttribute), false)
                .SingleOrDefault() as DisplayAttribute;

            return attribute == null ? value.ToString() : attribute.ShortName;
        }

        public static string GetShortName(this Enum value)
        {
            return GetShortNameFromEnumValue(value);
        }

        public static string GetDescription(this Enum value)
        {
            return GetDescriptionFromEnumValue(value);
        }
    }
}
