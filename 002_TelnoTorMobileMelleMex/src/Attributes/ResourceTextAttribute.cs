/*
 * Attribute carrying a resource key name, stored unchanged from its constructor argument.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Attributes
{
    public class ResourceTextAttribute : Attribute
    {
        public string KeyName { get; }

        public ResourceTextAttribute(string keyName)
        {
            KeyName = keyName;
        }
    }
}
