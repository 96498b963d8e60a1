/*
 * Gives phone entries value equality over number, type and sequence number, so matching entries
 * compare equal and hash alike.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace TelnoTor.Mobile.BusinessObjects
{
    public class PhoneInfo : IEquatable<PhoneInfo>
    {
        public string Phone { get; set; }

        public string PhoneType { get; set; }

        public int Seqno { get; set; }

        public override bool Equals(object obj)

        {
            var other = obj as PhoneInfo;
            if (other != null)
                return Equals(other);

            // Here obj is not a PhoneInfo, so this is a plain reference comparison, true only for
            // this same instance.
            return obj == this;
        }

        public static bool operator ==(PhoneInfo first, PhoneInfo second)
        {
            // ReferenceEquals tests for null without calling this operator again.
            if (ReferenceEquals(first, null))
                return ReferenceEquals(second, null);

            return first.Equals(second);
        }

        public static bool operator !=(PhoneInfo first, PhoneInfo second)
        {
            return !(first == second);
        }

        public bool Equals(PhoneInfo other)
        {
            // This uses the overloaded operator, which handles a null argument through
            // ReferenceEquals.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            // The static Equals also counts two null strings as equal.
            return Equals(Phone, other.Phone) && Equals(PhoneType, other.PhoneType) && Seqno.Equals(other.Seqno);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 47;
                if (Phone != null)
                    hashCode = hashCode * 53 ^ EqualityComparer<string>.Default.GetHashCode(Phone);
                if (PhoneType != null)
                    hashCode = hashCode * 53 ^ EqualityComparer<string>.Default.GetHashCode(PhoneType);
                hashCode = hashCode * 53 ^ Seqno.GetHashCode();
                return hashCode;
            }
        }
    }
}
