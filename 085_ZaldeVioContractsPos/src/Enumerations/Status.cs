using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the different departament status.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum Status {
    /// <summary>
    /// The departament is not initialized.
    /// </summary>
    [EnumMember()]
    NotInitialized = 0,

    /// <summary>
    /// The departament was opened.
    /// </summary>
    [EnumMember()]
    Opened,

    /// <summary>
    /// The operator was logged.
    /// </summary>
    [EnumMember()]
    OperatorLogged,

    /// <summary>
    /// The operator was blocked for number of attempts.
    /// </summary>
    [EnumMember()]
    OperatorTimeBlocked,

    /// <summary>
    /// The departament was blocked.
    /// </summary>
    [EnumMember()]
    Blocked,

    /// <summary>
    /// The departament was closed.
    /// </summary>
    [EnumMember()]
    Closed,
    // The names the screen driver (100) gives these states, after NP6's pos status words.
    NotInit = NotInitialized,
    Oper = OperatorLogged,
    Block = Blocked,
    OperBlk = OperatorTimeBlocked
  }
}
