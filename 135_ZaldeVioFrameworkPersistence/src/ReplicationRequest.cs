/*
 * Holds the assembly file name, node name and database name of a replication request and gives it
 * value equality on those three, ignoring case under the invariant culture, so equal requests can
 * match as keys in hash-based collections.
 */
using System;

namespace ZaldeVio.Framework.Persistence
{
    public class ReplicationRequest : IEquatable<ReplicationRequest>
    {
        public string AssemblyFileName { get; set; }
        public string NodeName { get; set; }
        public string DatabaseName { get; set; }
        public bool Equals(ReplicationRequest other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Null and empty strings are unequal here, though both hash to zero.
            return string.Equals(AssemblyFileName, other.AssemblyFileName, StringComparison.InvariantCultureIgnoreCase) && string.Equals(NodeName, other.NodeName, StringComparison.InvariantCultureIgnoreCase) && string.Equals(DatabaseName, other.DatabaseName, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a derived instance never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ReplicationRequest) obj);
        }

        public override int GetHashCode()
        {
            // Hash depends on settable properties; changing one while the object is a hash key
            // makes it unfindable.
            unchecked
            {
                int hashCode = (!string.IsNullOrWhiteSpace(AssemblyFileName) ? AssemblyFileName.ToLowerInvariant().GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (!string.IsNullOrWhiteSpace(NodeName) ? NodeName.ToLowerInvariant().GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (!string.IsNullOrWhiteSpace(DatabaseName) ? DatabaseName.ToLowerInvariant().GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(ReplicationRequest left, ReplicationRequest right)
        {
            // Static object.Equals returns true for two nulls and false for one before calling the
            // override.
            return Equals(left, right);
        }

        public static bool operator !=(ReplicationRequest left, ReplicationRequest right)
        {
            return !Equals(left, right);
        }
    }
}
