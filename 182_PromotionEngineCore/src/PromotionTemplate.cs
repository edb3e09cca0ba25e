/*
 * A Promotion extended with a list of Parameter entries. It can only be read from XML whose root
 * element is PromotionTemplate in the namespace named on its XmlRoot attribute.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
    [DataContract(Name = "PromotionTemplate", Namespace = "http://belnodor.com")]
    [Serializable]
    [XmlRoot(ElementName = "PromotionTemplate", Namespace = "http://belnodor.com")]
    public class PromotionTemplate : Promotion
    {
        /// <summary>
        /// Parameters starts empty, so a template with no parameters still has a list to enumerate.
        /// </summary>
        public PromotionTemplate()
        {
            Parameters = new List<Parameter>();
        }

        /// <summary>
        /// All parameters sit inside one Parameters wrapper element, with each item written as a
        /// Parameter child.
        /// </summary>
        [DataMember(Name = "Parameters")]
        [XmlArray(ElementName = "Parameters")]
        [XmlArrayItem("Parameter", typeof(Parameter))]
        public List<Parameter> Parameters { get; set; }


        public static PromotionTemplate FromXml(System.IO.Stream xmlStream)
        {
            // A root element outside the declared namespace makes Deserialize throw
            // InvalidOperationException.
            var serializer = new XmlSerializer(typeof(PromotionTemplate));
            return (PromotionTemplate)serializer.Deserialize(xmlStream);
        }

        public static PromotionTemplate FromXml(System.IO.TextReader xmlStream)
        {
            var serializer = new XmlSerializer(typeof(PromotionTemplate));
            return (PromotionTemplate)serializer.Deserialize(xmlStream);
        }

    }

    

}
