using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the different supervisor and password dialog mode.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum ScPwdDialogMode {
    /// <summary>
    /// A supervisor dialog.
    /// </summary>
    [EnumMember()]
    Sc,

    /// <summary>
    /// A password dialog.
    /// </summary>
    [EnumMember()]
    Pwd
  }
}
