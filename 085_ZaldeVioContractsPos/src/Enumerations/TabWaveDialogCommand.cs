using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the possible cases of a tab and wave dialog.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum TabWaveDialogCommand {
    /// <summary>
    /// Tab and wave back.
    /// </summary>
    [EnumMember()]
    Back,

    /// <summary>
    /// Tab and wave cancel wave.
    /// </summary>
    [EnumMember()]
    CancelWave,

    /// <summary>
    /// Tab and wave transfer wave.
    /// </summary>
    [EnumMember()]
    TransferWave,

    /// <summary>
    /// Tab and wave cancel adjustment.
    /// </summary>
    [EnumMember()]
    CancelAdjustment
  }
}
