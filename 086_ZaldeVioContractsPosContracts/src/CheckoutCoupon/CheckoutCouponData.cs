/*
 * Carries one checkout coupon record both as a data contract and as XML, where every value except
 * the date becomes an attribute of a CheckoutCoupon root element. The string forms wrap the XML
 * serializer: ToXml() writes into memory through ToXml(Stream), and FromXml reads that text back.
 * ToDictionary and FromDictionary use reflection to map each public property by name to text and
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    [XmlRoot(ElementName = "CheckoutCoupon")]
    public class CheckoutCouponData
    {
        [DataMember]
        [XmlAttribute("couponCode")]
        public string CouponCode { get; set; }

        [DataMember]
        [XmlAttribute("posId")]
        public int PosId { get; set; }
        [DataMember]
        [XmlAttribute("orderKey")]
        public string OrderKey { get; set; }

        [DataMember]
        [XmlAttribute("promotionId")]
        public int PromotionId { get; set; }

        [DataMember]
        [XmlAttribute("promotionName")]
        public string PromotionName { get; set; }

        [DataMember]
        [XmlAttribute("storeId")]
        public int StoreId { get; set; }

        /// <summary>
        /// XmlSerializer skips this DateTime, so XML carries it only through CreationDateInternal,
        /// while the data contract carries the full value.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Only XML uses this day-only string, so the time of day is lost: a value read back by
        /// FromXml falls at midnight of the same day.
        /// </summary>
        [IgnoreDataMember]
        [XmlAttribute("creationDate")]
        public string CreationDateInternal
        {
            get
            {
                // Must always return the same... as the Serialization will call it.
                return CreationDate.ToString("yyyy-MM-dd");
            }
            set
            {
                // Text not in the four-digit year, dash, two-digit month, dash, two-digit day form
                // makes ParseExact throw a FormatException.
                CreationDate = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }

        [DataMember]
        [XmlAttribute("startDays")]
        public int StartDays { get; set; }

        [DataMember]
        [XmlAttribute("expirationDays")]
        public int ExpirationDays { get; set; }

        [DataMember]
        [XmlAttribute("redemptionLimit")]
        public int RedemptionLimit { get; set; }

        [DataMember]
        [XmlAttribute("redeemedQty")]
        public int RedeemedQty { get; set; }


        [DataMember]
        [XmlAttribute("anyStore")]
        public bool AnyStore { get; set; }

        [DataMember]
        [XmlAttribute("businessDay")]
        public int BusinessDay { get; set; }

        [DataMember]
        [XmlAttribute("couponType")]
        public CouponType CouponType { get; set; }



        /// <summary>
        /// Serializes current object into an XML document and place it in the stream.
        /// </summary>
        public void ToXml(Stream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            var serializer = new XmlSerializer(typeof(CheckoutCouponData));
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
                // The serializer has written bytes into the memory stream, and they are decoded as
                // UTF-8 to build the returned string.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public IDictionary<string, string> ToDictionary()
        {
            var dictionary = new Dictionary<string, string>();
            // Boxed int, bool and enum values are never null, so only null strings are left out.
            // CreationDate and CreationDateInternal are both public, so the date appears under two
            // keys.
            GetType().GetProperties().Each(property =>
                {
                    var value = property.GetValue(this, null);
                    if (value != null)
                        dictionary.Add(property.Name, value.ToString());
                });
            return dictionary;
        }
        /// <summary>
        /// Deserializes an XML string into an object.
        /// </summary>
        /// <returns>The deserialized object.</returns>
        public static CheckoutCouponData FromXml(string xml)
        {
            // Null, empty and whitespace text is rejected before any serializer is built.
            if (String.IsNullOrWhiteSpace(xml)) throw new ArgumentException("Parameter cannot be null, empty or white spaces.", "xml");

            using (var stringReader = new StringReader(xml))
            {
                var serializer = new XmlSerializer(typeof(CheckoutCouponData));
                var result = serializer.Deserialize(stringReader);
                return (CheckoutCouponData)result;
            }
        }

        public static CheckoutCouponData FromDictionary(IDictionary<string, string> dictionary)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            var result = new CheckoutCouponData();

            result.GetType().GetProperties().Each(property =>
            {
                string value;
                // A key that is missing leaves the property at its default, such as 0 or null.
                if (dictionary.TryGetValue(property.Name, out value))
                {
                    // Convert.ChangeType cannot turn a string into an enum, so enum properties go
                    // through Enum.Parse. For example, "Barcode" or "1" both give
                    // CouponType.Barcode, while "42" for an int property gives 42. Text that does
                    // not parse throws.
                    property.SetValue(result, typeof(Enum).IsAssignableFrom(property.PropertyType)
                        ? Enum.Parse(property.PropertyType, value)
                        : Convert.ChangeType(value, property.PropertyType), null);
                }
            });

            return result;
            
        }

    }
}
