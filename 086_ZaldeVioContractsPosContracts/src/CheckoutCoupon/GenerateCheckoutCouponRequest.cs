/*
 * Holds the input for generating a checkout coupon, sent as a data contract and also convertible
 * to XML and to a string dictionary. With no XmlRoot or XmlAttribute marks, XmlSerializer writes a
 * GenerateCheckoutCouponRequest root element with one child element per property. The XML and
 * dictionary helpers work the same way as those of CheckoutCouponData, but over this type's
 * properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.CheckoutCoupon
{
    [DataContract]
    [Serializable]
    public class GenerateCheckoutCouponRequest
    {
        [DataMember]
        public int StoreId { get; set; }

        [DataMember]
        public int PosId { get; set; }

        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public int PromotionId { get; set; }

        [DataMember]
        public int StartDays { get; set; }

        [DataMember]
        public int ExpirationDays { get; set; }

        [DataMember]
        public int RedemptionLimit { get; set; }

        [DataMember]
        public int BusinessDay { get; set; }

        [DataMember]
        public bool AnyStore { get; set; }

        /// <summary>
        /// This is the only property here with no counterpart on CheckoutCouponData.
        /// </summary>
        [DataMember]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Serializes current object into an XML document and place it in the stream.
        /// </summary>
        public void ToXml(Stream stream)
        {
            // A null stream throws ArgumentNullException before any serializer is created.
            if(stream == null)
                throw new ArgumentNullException("stream");
            var serializer = new XmlSerializer(typeof(GenerateCheckoutCouponRequest));
            serializer.Serialize(stream, this);
        }

        /// <summary>
        /// Serializes current object into a string.
        /// </summary>
        /// <returns>A string containing the serialized data.</returns>
        public string ToXml()
        {
            using (var stream = new MemoryStream())
            {
                ToXml(stream);
                // ToArray copies only the bytes written, so the string holds exactly the
                // serialized document.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public IDictionary<string, string> ToDictionary()
        {
            var dictionary = new Dictionary<string, string>();
            GetType().GetProperties().Each(property =>
                {
                    var value = property.GetValue(this, null);
                    // Value-type properties are never null once boxed, so every int and bool is
                    // listed, while a null OrderKey or LanguageCode is left out.
                    if (value != null)
                        dictionary.Add(property.Name, value.ToString());
                });
            return dictionary;
        }
        /// <summary>
        /// Deserializes an XML string into an object.
        /// </summary>
        /// <returns>The deserialized object.</returns>
        public static GenerateCheckoutCouponRequest FromXml(string xml)
        {
            // Null, empty or whitespace text is rejected with an ArgumentException that names xml.
            if (String.IsNullOrWhiteSpace(xml)) throw new ArgumentException("Parameter cannot be null, empty or white spaces.", "xml");

            using (var stringReader = new StringReader(xml))
            {
                var serializer = new XmlSerializer(typeof(GenerateCheckoutCouponRequest));
                var result = serializer.Deserialize(stringReader);
                return (GenerateCheckoutCouponRequest)result;
            }
        }

        public static GenerateCheckoutCouponRequest FromDictionary(IDictionary<string, string> dictionary)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            var result = new GenerateCheckoutCouponRequest();

            result.GetType().GetProperties().Each(property =>
            {
                string value;
                // Keys must match property names under the dictionary's own comparer. Missing keys
                // leave defaults such as 0, false or null.
                if (dictionary.TryGetValue(property.Name, out value))
                {
                    // No property here is an enum, so each value goes through Convert.ChangeType.
                    // For example, "12" becomes the int 12 and "true" sets AnyStore to true, while
                    // unparseable text throws.
                    property.SetValue(result, typeof(Enum).IsAssignableFrom(property.PropertyType)
                        ? Enum.Parse(property.PropertyType, value)
                        : Convert.ChangeType(value, property.PropertyType), null);
                }
            });

            return result;
            
        }

    }
}
