using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the possible commands produced by a screen numpad.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum ScreenNumpadCommand {
    #region Command.
    /// <summary>
    /// Screen numpad zero.
    /// </summary>
    [EnumMember()]
    Zero,

    /// <summary>
    /// Screen numpad one.
    /// </summary>
    [EnumMember()]
    One,

    /// <summary>
    /// Screen numpad two.
    /// </summary>
    [EnumMember()]
    Two,

    /// <summary>
    /// Screen numpad three.
    /// </summary>
    [EnumMember()]
    Three,

    /// <summary>
    /// Screen numpad four.
    /// </summary>
    [EnumMember()]
    Four,

    /// <summary>
    /// Screen numpad five.
    /// </summary>
    [EnumMember()]
    Five,

    /// <summary>
    /// Screen numpad six.
    /// </summary>
    [EnumMember()]
    Six,

    /// <summary>
    /// Screen numpad seven.
    /// </summary>
    [EnumMember()]
    Seven,

    /// <summary>
    /// Screen numpad eight.
    /// </summary>
    [EnumMember()]
    Eight,

    /// <summary>
    /// Screen numpad nine.
    /// </summary>
    [EnumMember()]
    Nine,

    /// <summary>
    /// Screen numpad clear.
    /// </summary>
    [EnumMember()]
    Clear,

    /// <summary>
    /// Screen numpad enter.
    /// </summary>
    [EnumMember()]
    Enter,
    [EnumMember()]
    Cancel,
    [EnumMember()]
    Timeout
    #endregion
  }
}
