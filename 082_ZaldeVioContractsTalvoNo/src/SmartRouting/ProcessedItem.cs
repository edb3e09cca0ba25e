/*
 * Serializable tree node for a product item with names, level, quantity, timings and LANRAREL
 * flags; its children nest recursively as the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.SmartRouting
{
  [DataContract, System.Serializable]
  public class ProcessedItem
  {
	private IList<ProcessedItem> _children;
	private long _productCode;

	[DataMember]
	public long ProductCode
	{
	  get { return _productCode; }
	  set
	  {
		// Zero or negative codes are silently ignored and the previous value stays, which is 0 for
		// a new item; assigning -5 leaves ProductCode unchanged.
		if (value <= 0)
		  return;

		_productCode = value;
	  }
	}

	[DataMember]
	public string LongName { get; set; }
	[DataMember]
	public string ShortName { get; set; }
	[DataMember]
	public string DtName { get; set; }
	[DataMember]
	public int Level { get; set; }
	[DataMember]
	public int Quantity { get; set; }
	[DataMember]
	public IList<ProcessedItem> Children
	{
	  get { return _children; }
	  set
	  {
		// A null assignment is dropped and the existing list is kept, so an item created with new
		// never has null Children.
		if (value == null)
		  return;

		_children = value;
	  }
	}
	[DataMember]
	public int CookTime { get; set; }
	[DataMember]
	public int DressPrepTime { get; set; }
	[DataMember]
	public bool IsLanrarel { get; set; }
	[DataMember]
	public bool IsConfiguredLanrarel { get; set; }

	public ProcessedItem()
	{
	  Children = new List<ProcessedItem>();
	}
  }
}
