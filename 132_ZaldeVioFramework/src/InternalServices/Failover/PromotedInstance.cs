/*
 * Holds a value describing a promoted instance: a local flag, an instance name and a base address.
 * Two instances are equal when all three values match, and the hash code is built from the same
 * three values so that equal objects hash alike.
 */
using System;

namespace ZaldeVio.Framework.InternalServices.Failover
{
    [Serializable]
    public class PromotedInstance : IEquatable<PromotedInstance>
    {
        public bool Equals(PromotedInstance other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Compares names ordinally and case-sensitively; the address goes through static
            // object.Equals, so two null addresses count as equal.
            return IsLocal.Equals(other.IsLocal) && string.Equals(InstanceName, other.InstanceName) &&
                   Equals(BaseAddress, other.BaseAddress);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check means a subclass instance is never equal to a base instance,
            // even with identical values.
            if (obj.GetType() != GetType()) return false;
            return Equals((PromotedInstance) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The properties are settable, so the hash follows their current values; an
                // instance changed while it is a key in a hashed collection cannot be found again
                // there.
                int hashCode = IsLocal.GetHashCode();
                hashCode = (hashCode*397) ^ (InstanceName != null ? InstanceName.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (BaseAddress != null ? BaseAddress.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(PromotedInstance left, PromotedInstance right)
        {
            // Static object.Equals handles nulls: two nulls are equal and one null is unequal, and
            // otherwise it calls the type-checked Equals(object).
            return Equals(left, right);
        }

        public static bool operator !=(PromotedInstance left, PromotedInstance right)
        {
            return !Equals(left, right);
        }

        public bool IsLocal { get; set; }
        public string InstanceName { get; set; }
        public Uri BaseAddress { get; set; }
    }
}
