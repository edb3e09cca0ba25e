using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations {
  /// <summary>
  /// Enumerates the different types of promotion message area.
  /// </summary>
  [Serializable]
  [DataContract()]
  public enum PromotionMessageAreaType {
    /// <summary>
    /// The promotion message area type.
    /// </summary>
    [EnumMember()]
    Promotion,

    /// <summary>
    /// The loyalty message area type.
    /// </summary>
    [EnumMember()]
    Loyalty
  }
}
