/*
 * Describes one promotion applied to a sale. It carries identity and flags as XML attributes,
 * localized texts, and one or more action sets, each pairing actions with the items they touch.
 * The Actions property is a shortcut to the first action set and creates that set when the list is
 * empty. Code that only deals with a single set can therefore add actions without building an
 * ActionSetItem itself.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
	[DataContract(Name = "AppliedPromotion"), System.Serializable]
	public class AppliedPromotion
	{
		/// <summary>
		/// A new instance has empty lists and CountTowardsPromotionLimit set to true. Every other
		/// flag starts false, and Id and TotalCount start at 0.
		/// </summary>
		public AppliedPromotion()
		{
			this.ActionSet = new List<ActionSetItem>();
			this.Languages = new List<Language>();
			this.CountTowardsPromotionLimit = true;
		}

		[DataMember(Name = "Language")]
		[XmlArrayItem("Language")]
		public List<Language> Languages { get; set; }

		[DataMember(Name = "id", IsRequired = true)]
		[XmlAttribute("id")]
		public long Id { get; set; }

		[DataMember(Name = "totalCount", IsRequired = false)]
		[XmlAttribute("totalCount")]
		public long TotalCount { get; set; }

		[DataMember(Name = "type", IsRequired = false)]
		[XmlAttribute("type")]
		public string Type { get; set; }

		[DataMember(Name = "exclusivePromotion", IsRequired = false)]
		[XmlAttribute("exclusivePromotion")]
		public bool ExclusivePromotion { get; set; }

		[DataMember(Name = "ActionSet")]
		[XmlArray("ActionSet")]
		public List<ActionSetItem> ActionSet { get; set; }

		[DataMember(Name = "showIndividualPrices", IsRequired = false)]
		[XmlAttribute("showIndividualPrices")]
		public bool ShowIndividualPrices { get; set; }

		[DataMember(Name = "dependsOnOtherProducts", IsRequired = false)]
		[XmlAttribute("dependsOnOtherProducts")]
		public bool DependsOnOtherProducts { get; set; }

		/// <summary>
		/// DefaultValue only affects XML output, where a true value is left out. The constructor
		/// initialises the property to true to match.
		/// </summary>
		[DataMember(Name = "countTowardsPromotionLimit", IsRequired = false)]
		[DefaultValue(true)]
		[XmlAttribute("countTowardsPromotionLimit")]
		public bool CountTowardsPromotionLimit { get; set; }

		[DataMember(Name = "appliedOnlyOnTotal", IsRequired = false)]
		[XmlAttribute("appliedOnlyOnTotal")]
		public bool AppliedOnlyOnTotal { get; set; }

		/// <summary>
		/// This property is not serialized; its contents reach the output through ActionSet.
		/// Reading it has a side effect: when ActionSet is empty, it appends a new ActionSetItem,
		/// so even a read-only access leaves ActionSet non-empty.
		/// </summary>
		[XmlIgnore]
		public List<PromotionActionResponse> Actions
		{
			get
			{
				// With no sets, the first read adds one set and returns its empty Actions list.
				// With three sets, only the first set's actions are returned and the other two are
				// untouched.
				if (!ActionSet.Any())
					ActionSet.Add(new ActionSetItem());
				return ActionSet[0].Actions;
			}
		}
	}
}
