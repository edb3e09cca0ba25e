/*
 * Wraps a pipe-separated list of promotion ids held in the ids attribute and exposes them as
 * integers through IdsInt, which is recomputed on every read and never serialized.
 */
namespace ZaldeVio.Contracts.PosContracts.Promotion{
	using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Linq;

	[DataContract(Name = "Promotion")]
    [System.Serializable]
    public class PromotionTagOnRequest
    {
        
        #region Attributes

        [DataMember(Name = "ids", IsRequired = true)] 
        [XmlAttribute("ids")]
        public string Ids { get; set; }

        #endregion

        #region Non Serialized Properties

        [XmlIgnore]
        public IEnumerable<int> IdsInt
        {
            get
            {
                // "12|7" yields 12 and 7; a null Ids, or an empty or non-numeric segment such as
                // the one in "12||7", throws.
                return Ids.Split('|').Select(c => System.Convert.ToInt32(c)).ToArray();
            }
        }
        #endregion
	}
}
