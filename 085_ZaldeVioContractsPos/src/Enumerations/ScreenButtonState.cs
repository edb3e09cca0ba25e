using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the screen responses for pressing a button.
  /// </summary>
  [DataContract()]
  public enum ScreenButtonState {
    /// <summary>
    /// Button was pressed.
    /// </summary>
    [EnumMember()]
    Valid = 0,

    /// <summary>
    /// Button was not pressed.
    /// </summary>
    [EnumMember()]
    Invalid
  }
}
