using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the Pinpad possible command product by pinpad.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum PinpadCommand : int {
    #region Command.
    /// <summary>
    /// Pinpad zero.
    /// </summary>
    [EnumMember()]
    Zero = '0',

    /// <summary>
    /// Pinpad one.
    /// </summary>
    [EnumMember()]
    One = '1',

    /// <summary>
    /// Pinpad two.
    /// </summary>
    [EnumMember()]
    Two = '2',

    /// <summary>
    /// Pinpad three.
    /// </summary>
    [EnumMember()]
    Three = '3',

    /// <summary>
    /// Pinpad four.
    /// </summary>
    [EnumMember()]
    Four = '4',

    /// <summary>
    /// Pinpad five.
    /// </summary>
    [EnumMember()]
    Five = '5',

    /// <summary>
    /// Pinpad six.
    /// </summary>
    [EnumMember()]
    Six = '6',

    /// <summary>
    /// Pinpad seven.
    /// </summary>
    [EnumMember()]
    Seven = '7',

    /// <summary>
    /// Pinpad eight.
    /// </summary>
    [EnumMember()]
    Eight = '8',

    /// <summary>
    /// Pinpad nine.
    /// </summary>
    [EnumMember()]
    Nine = '9',

    /// <summary>
    /// Pinpad enter.
    /// </summary>
    [EnumMember()]
    Enter = ':',

    /// <summary>
    /// Pinpad clear.
    /// </summary>
    [EnumMember()]
    Clear = ';',

    /// <summary>
    /// Pinpad cancel.
    /// </summary>
    [EnumMember()]
    Cancel = '<',

    /// <summary>
    /// Pinpad space.
    /// </summary>
    [EnumMember()]
    Space = ' ',

    /// <summary>
    /// Pinpad bacspace.
    /// </summary>
    [EnumMember()]
    BackSpace = '!',

    /// <summary>
    /// Pinpad characther a.
    /// </summary>
    [EnumMember()]
    A = 'A',

    /// <summary>
    /// Pinpad characther b.
    /// </summary>
    [EnumMember()]
    B,

    /// <summary>
    /// Pinpad characther c.
    /// </summary>
    [EnumMember()]
    C,

    /// <summary>
    /// Pinpad characther d.
    /// </summary>
    [EnumMember()]
    D,

    /// <summary>
    /// Pinpad characther e.
    /// </summary>
    [EnumMember()]
    E,

    /// <summary>
    /// Pinpad characther f.
    /// </summary>
    [EnumMember()]
    F,

    /// <summary>
    /// Pinpad characther g.
    /// </summary>
    [EnumMember()]
    G,

    /// <summary>
    /// Pinpad characther h.
    /// </summary>
    [EnumMember()]
    H,

    /// <summary>
    /// Pinpad characther i.
    /// </summary>
    [EnumMember()]
    I,

    /// <summary>
    /// Pinpad characther j.
    /// </summary>
    [EnumMember()]
    J,

    /// <summary>
    /// Pinpad characther k.
    /// </summary>
    [EnumMember()]
    K,

    /// <summary>
    /// Pinpad characther l.
    /// </summary>
    [EnumMember()]
    L,

    /// <summary>
    /// Pinpad characther m.
    /// </summary>
    [EnumMember()]
    M,

    /// <summary>
    /// Pinpad characther n.
    /// </summary>
    [EnumMember()]
    N,

    /// <summary>
    /// Pinpad characther o.
    /// </summary>
    [EnumMember()]
    O,

    /// <summary>
    /// Pinpad characther p.
    /// </summary>
    [EnumMember()]
    P,

    /// <summary>
    /// Pinpad characther q.
    /// </summary>
    [EnumMember()]
    Q,

    /// <summary>
    /// Pinpad characther r.
    /// </summary>
    [EnumMember()]
    R,

    /// <summary>
    /// Pinpad characther s.
    /// </summary>
    [EnumMember()]
    S,

    /// <summary>
    /// Pinpad characther t.
    /// </summary>
    [EnumMember()]
    T,

    /// <summary>
    /// Pinpad characther u.
    /// </summary>
    [EnumMember()]
    U,

    /// <summary>
    /// Pinpad characther v.
    /// </summary>
    [EnumMember()]
    V,

    /// <summary>
    /// Pinpad characther w.
    /// </summary>
    [EnumMember()]
    W,

    /// <summary>
    /// Pinpad characther x.
    /// </summary>
    [EnumMember()]
    X,

    /// <summary>
    /// Pinpad characther y.
    /// </summary>
    [EnumMember()]
    Y,

    /// <summary>
    /// Pinpad characther z.
    /// </summary>
    [EnumMember()]
    Z
    #endregion
  }
}
