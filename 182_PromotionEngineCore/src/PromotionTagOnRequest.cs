/*
 * Carries a request's promotion ids as one pipe-separated attribute and exposes them as integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [DataContract(Name = "Promotion")]
    [Serializable]
    public class PromotionTagOnRequest
    {
        [DataMember(Name = "ids", IsRequired = true)]
        [XmlAttribute("ids")]
        public string Ids { get; set; }

        /// <summary>
        /// Parsed on every read: "3|7" gives [3, 7]. An empty segment such as a trailing pipe
        /// throws FormatException, and a null Ids throws NullReferenceException.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<int> IdsInt { get { return Ids.Split('|').Select(c => Convert.ToInt32(c)).ToArray(); } }
    }

}
