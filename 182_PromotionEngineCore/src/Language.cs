/*
 * Holds one language's display texts for a promotion. Code, LanguageName and Parent are XML
 * attributes, while the name, descriptions, question and image name are child elements. Both
 * serializers use the same member set, though some member names differ between them.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [DataContract(Name = "Language")]
    [Serializable]
	public class Language
	{
        [XmlAttribute("code")]
        [DataMember(Name = "code")]
        public string Code { get; set; }

        /// <summary>
        /// In XML this is written as the "name" attribute, which is separate from the "Name" child
        /// element below. The data contract calls it "languageName".
        /// </summary>
        [XmlAttribute("name")]
        [DataMember(Name = "languageName")]
		public string LanguageName { get; set; }

        [XmlAttribute("parent")]
        [DataMember(Name = "parent")]
		public string Parent { get; set; }

        [XmlElement("Name")]
        [DataMember(Name = "Name")]
		public string Name { get; set; }

        [XmlElement("ShortDescription")]
        [DataMember(Name = "ShortDescription")]
		public string ShortDescription { get; set; }

        [XmlElement("LongDescription")]
        [DataMember(Name = "LongDescription")]
		public string LongDescription { get; set; }

		[XmlElement("Question")]
		[DataMember(Name = "Question", IsRequired = false)]
		public string Question { get; set; }

		[XmlElement("ImageName")]
        [DataMember(Name = "ImageName")]
		public string ImageName { get; set; }
	}
}
