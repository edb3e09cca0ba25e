using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the possible commands produced by a numpad.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum NumpadCommand {
    #region Command.
    /// <summary>
    /// Numpad zero.
    /// </summary>
    [EnumMember()]
    Zero,

    /// <summary>
    /// Numpad one.
    /// </summary>
    [EnumMember()]
    One,

    /// <summary>
    /// Numpad two.
    /// </summary>
    [EnumMember()]
    Two,

    /// <summary>
    /// Numpad three.
    /// </summary>
    [EnumMember()]
    Three,

    /// <summary>
    /// Numpad four.
    /// </summary>
    [EnumMember()]
    Four,

    /// <summary>
    /// Numpad five.
    /// </summary>
    [EnumMember()]
    Five,

    /// <summary>
    /// Numpad six.
    /// </summary>
    [EnumMember()]
    Six,

    /// <summary>
    /// Numpad seven.
    /// </summary>
    [EnumMember()]
    Seven,

    /// <summary>
    /// Numpad eight.
    /// </summary>
    [EnumMember()]
    Eight,

    /// <summary>
    /// Numpad nine.
    /// </summary>
    [EnumMember()]
    Nine,

    /// <summary>
    /// Numpad enter.
    /// </summary>
    [EnumMember()]
    Enter,

    /// <summary>
    /// Numpad back.
    /// </summary>
    [EnumMember()]
    Back,

    /// <summary>
    /// Numpad clear.
    /// </summary>
    [EnumMember()]
    Clear,
    [EnumMember()]
    Cancel,
    #endregion
  }
}
