/*
 * Describes a promotion the engine did not apply: its id, name, short and long text, free-text
 * causes, language entries and a PromotionRejectionCause value. PromotionResponse lists these
 * under repeated RejectedPromotion elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{

   [Serializable]
   [DataContract(Name = "RejectedPromotion")]
   public class RejectedPromotion
   {
      /// <summary>
      /// Both lists start empty, so causes and languages can be added without null checks.
      /// </summary>
      public RejectedPromotion()
      {
         Causes = new List<string>();
         Languages = new List<Language>();
      }

      /// <summary>
      /// The id is written as an attribute, and the texts as child elements.
      /// </summary>
      [DataMember(Name = "id", IsRequired = true)]
      [XmlAttribute("id")]
      public long Id { set; get; }

      [DataMember(Name = "Name", IsRequired = true)]
      [XmlElement("Name")]
      public string Name { set; get; }


      [DataMember(Name = "ShortDescription", IsRequired = true)]
      [XmlElement("ShortDescription")]
      public string ShortDescription { set; get; }


      [DataMember(Name = "LongDescription", IsRequired = true)]
      [XmlElement("LongDescription")]
      public string LongDescription { set; get; }


      /// <summary>
      /// XmlArray puts every cause inside one Cause element, with each string as a child element
      /// named "string", XmlSerializer's default item name for strings.
      /// </summary>
      [DataMember(Name = "Cause", IsRequired = false)]
      [XmlArray("Cause")]
      public List<string> Causes { get; set; }


      /// <summary>
      /// All languages are likewise wrapped in a single Languages element.
      /// </summary>
      [DataMember(Name = "Languages")]
      [XmlArray("Languages")]
      public List<Language> Languages { set; get; }


      [DataMember(Name = "PromotionRejectionCause")]
      [XmlElement("PromotionRejectionCause")]
      public PromotionRejectionCause PromotionRejectionCause { get; set; }
   }

}
