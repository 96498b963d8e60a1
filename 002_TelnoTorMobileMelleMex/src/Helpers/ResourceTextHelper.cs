/*
 * Gets display text for an enum value from the ResourceText attribute on its field, looked up in
 * the Texts resources for the current culture. Without the attribute, the value's name is
 * returned.
 */
using System.Linq;
using System.Reflection;
using TelnoTor.Mobile.MelleMex.Attributes;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class ResourceTextHelper
    {
        public static string GetResourceText(this System.Enum value)
        {
            var attribute = value.GetType().GetRuntimeField(value.ToString())
                .GetCustomAttributes(typeof(ResourceTextAttribute), false).SingleOrDefault() as ResourceTextAttribute;
            return attribute != null ? Texts.ResourceManager.GetString(attribute.KeyName) : value.ToString();
        }
    }
}
