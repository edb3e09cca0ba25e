/*
 * Describes a plugin hosted on a remote instance and gives it value equality: text fields match
 * regardless of case, the address is compared on host, path and query only, and a missing
 * WebHostPath or Alias counts as empty. RemoteInstance relies on this equality and hash when it
 * compares plugin sets.
 */
using System;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Network {
  [Serializable]
  public class RemotePlugin : IEquatable<RemotePlugin> {
    public string ShortName { get; set; }

    public string AssemblyFile { get; set; }

    public Version Version { get; set; }

    public string NodeName { get; set; }

    public string ServiceLogicalName { get; set; }

    public string ServiceContractFullName { get; set; }

    public Uri RemoteHttpUri { get; set; }

    public PluginState? State { get; set; }

    public string WebHostPath { get; set; }

    public string Alias { get; set; }

    #region Equality Members

    public bool Equals(RemotePlugin other) {
      if (ReferenceEquals(null, other)) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return string.Equals(this.ShortName, other.ShortName, StringComparison.InvariantCultureIgnoreCase) &&
        string.Equals(this.AssemblyFile, other.AssemblyFile, StringComparison.InvariantCultureIgnoreCase) &&
        Equals(this.Version, other.Version) &&
        string.Equals(this.NodeName, other.NodeName, StringComparison.InvariantCultureIgnoreCase) &&
        string.Equals(this.ServiceLogicalName, other.ServiceLogicalName, StringComparison.InvariantCultureIgnoreCase) &&
        string.Equals(this.ServiceContractFullName, other.ServiceContractFullName, StringComparison.InvariantCultureIgnoreCase) &&
        Uri.Compare(RemoteHttpUri, other.RemoteHttpUri, UriComponents.Host | UriComponents.Path | UriComponents.Query, UriFormat.SafeUnescaped, StringComparison.InvariantCultureIgnoreCase) == 0 &&
        this.State == other.State &&
        string.Equals(this.WebHostPath ?? string.Empty, other.WebHostPath ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) &&
        string.Equals(this.Alias ?? string.Empty, other.Alias ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) {
        return false;
      }
      if (ReferenceEquals(this, obj)) {
        return true;
      }
      if (obj.GetType() != GetType()) {
        return false;
      }
      return Equals((RemotePlugin) obj);
    }

    /// <summary>
    /// Mixes the fields with the multiply-by-397-and-XOR pattern inside unchecked, so overflow
    /// wraps instead of throwing. Strings are lower-cased, and an absolute address is reduced to
    /// the same host, path and query that Equals compares (a relative one uses its original text).
    /// WebHostPath is not part of the hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        return ((((((((((((((((ShortName != null ? ShortName.ToLowerInvariant().GetHashCode() : 0) * 397) ^
          (AssemblyFile != null ? AssemblyFile.ToLowerInvariant().GetHashCode() : 0)) * 397) ^
          (Version != null ? Version.GetHashCode() : 0)) * 397) ^
          (NodeName != null ? NodeName.ToLowerInvariant().GetHashCode() : 0)) * 397) ^
          (ServiceLogicalName != null ? ServiceLogicalName.ToLowerInvariant().GetHashCode() : 0)) * 397) ^
          (ServiceContractFullName != null ? ServiceContractFullName.ToLowerInvariant().GetHashCode() : 0)) * 397) ^
          (RemoteHttpUri != null ? (RemoteHttpUri.IsAbsoluteUri ? RemoteHttpUri.GetComponents(UriComponents.Host | UriComponents.Path | UriComponents.Query, UriFormat.SafeUnescaped) : RemoteHttpUri.OriginalString).ToLowerInvariant().GetHashCode() : 0)) * 397) ^
          (State.HasValue ? State.GetHashCode() : 0)) * 397) ^
          (Alias != null ? Alias.ToLowerInvariant().GetHashCode() : 0);
      }
    }

    /// <summary>
    /// Goes through static object.Equals, so two nulls are equal and a single null is not.
    /// </summary>
    public static bool operator ==(RemotePlugin left, RemotePlugin right) {
      return Equals(left, right);
    }

    public static bool operator !=(RemotePlugin left, RemotePlugin right) {
      return !Equals(left, right);
    }

    #endregion
  }
}
