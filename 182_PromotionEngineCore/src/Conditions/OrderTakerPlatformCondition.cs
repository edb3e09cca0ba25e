/*
 * Matches a sale whose order taker platform equals any pipe-separated entry of Name, ignoring
 * case.
 */
namespace PromotionEngine.Core.Conditions
{
  using System;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;

  [Serializable]
  [XmlRoot(ElementName = "OrderTakerPlatform")]
  [DataContract(Name = "OrderTakerPlatform")]
  public class OrderTakerPlatformCondition : PromotionCondition
  {
    private string _name;
    private string[] _nameSplit;

    /// <summary>
    /// _nameSplit is built only by the Name setter, so Name must be set before this runs.
    /// </summary>
    internal override bool ValidateCondition(InternalState state) =>
      this._nameSplit.Contains(state.RegisterState.Sale.OrderTakerPlatform, StringComparer.InvariantCultureIgnoreCase);

    [XmlAttribute("name")]
    [DataMember(Name = "name", IsRequired = true)]
    public string Name
    {
      get => this._name;
      set
      {
        this._name = value;
        // Empty entries are dropped and each entry trimmed; a null Name throws.
        this._nameSplit = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
      }
    }
  }
}
