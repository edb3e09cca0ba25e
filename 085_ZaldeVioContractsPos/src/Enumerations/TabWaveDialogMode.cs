using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the possible modes of a TabWaveDialog.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum TabWaveDialogMode {
    /// <summary>
    /// The dialog types is tab.
    /// </summary>
    [EnumMember()]
    Tab,

    /// <summary>
    /// The dialog types is wave.
    /// </summary>
    [EnumMember()]
    Wave
  }
}
