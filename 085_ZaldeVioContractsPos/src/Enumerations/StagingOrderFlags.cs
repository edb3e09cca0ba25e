using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Logical grouping of possible staging order predicates or combination of predicates.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum StagingOrderFlags {
    #region Staging order flags.
    /// <summary>
    /// No flags.
    /// </summary>
    None = 0,

    /// <summary>
    /// Not auto injected order.
    /// </summary>
    NotAutoInjectedOrder = 1 << 0,

    /// <summary>
    /// Auto injected order.
    /// </summary>
    AutoInjectedOrder = 1 << 1
    #endregion
  }
}
