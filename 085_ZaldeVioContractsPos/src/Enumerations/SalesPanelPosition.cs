using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the different ways a sales panel position.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum SalesPanelPosition {
    /// <summary>
    /// The sales panel is position on the left side of the screen.
    /// </summary>
    [EnumMember()]
    Left,

    /// <summary>
    /// The sales panel is position on the right side of the screen.
    /// </summary>
    [EnumMember()]
    Right
  }
}
