using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates upon how to interpret the screen numpad button identifiers.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum ScreenNumpadBehavior {
    /// <summary>
    /// To interpret in a user interface context.
    /// </summary>
    [EnumMember()]
    OnUserInterface,

    /// <summary>
    /// To interpret in a core context.
    /// </summary>
    [EnumMember()]
    OnCore
  }
}
