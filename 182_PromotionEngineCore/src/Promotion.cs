/*
 * Models one promotion as an object that both XmlSerializer and DataContract serialization can
 * read and write, holding its settings, descriptive text, condition lists, actions and languages.
 * The FromXml overloads build an instance from a string, a stream or a reader, each passing the
 * input through a no-namespace wrapper before deserializing. ToXml writes the instance back out,
 * dropping namespace declarations by default. RecursiveConditions flattens nested condition groups
 * so callers can inspect the leaf conditions. Equality and hashing use only Id, so two instances
 * with the same Id compare equal whatever their other contents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PromotionEngine.Core.Actions;
using PromotionEngine.Core.Conditions;

namespace PromotionEngine.Core
{
    [Serializable]
    [DataContract(Name = "Promotion")]
    [XmlRoot(ElementName = "Promotion")]
    public class Promotion
    {
        /// <summary>
        /// Raw stored value behind AllowedQty; it may hold zero or negatives, which the getter maps
        /// to 1.
        /// </summary>
        private int _allowedQty;
        /// <summary>
        /// XmlSerializer runs this constructor, so elements or attributes missing from the XML keep
        /// these defaults; DataContract serialization does not run constructors, so there the lists
        /// stay null when absent from the input.
        /// </summary>
        public Promotion()
        {
            Conditions = new List<PromotionCondition>();
            PunchCardConditions = new List<PromotionCondition>();
            Actions = new List<PromotionAction>();
            Languages = new List<Language>();
            // Both flags start true, so a promotion read without these attributes shows individual
            // prices and counts toward the limit.
            ShowIndividualPrices = true;
            CountTowardsPromotionLimit = true;
        }
        [DataMember(Name = "id", IsRequired = true)]
        [XmlAttribute("id")]
        public long Id { get; set; }

        [DataMember(Name = "exclusive", IsRequired = false)]
        [XmlAttribute("exclusive")]
        public bool Exclusive { get; set; }

        [DataMember(Name = "priority", IsRequired = false)]
        [XmlAttribute("priority")]
        public int Priority { get; set; }

        [DataMember(Name = "advertisable", IsRequired = false)]
        [XmlAttribute("advertisable")]
        public bool Advertisable { get; set; }

        [DataMember(Name = "i18n", IsRequired = false)]
        [XmlAttribute("i18n")]
        public string I18N { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        [XmlElement("name")]
        public string Name { get; set; }
        [DataMember(Name = "ShortDescription", IsRequired = true)]
        [XmlElement("ShortDescription")]
        public string ShortDescription { get; set; }
        [DataMember(Name = "LongDescription", IsRequired = true)]
        [XmlElement("LongDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Reading never yields less than 1: a stored 0 or -3 reads as 1, while 5 reads as 5.
        /// Serialization goes through the getter, so a stored 0 is written out as 1.
        /// </summary>
        [DataMember(Name = "allowedQty", IsRequired = false)]
        [XmlAttribute("allowedQty")]
        public int AllowedQty
        {
            get
            {
                return _allowedQty > 0 ? _allowedQty : 1;
            }
            set
            {
                _allowedQty = value;
            }
        }

        [DataMember(Name = "redemptionMode", IsRequired = false)]
        [XmlAttribute("redemptionMode")]
        public RedemptionMode RedemptionMode { get; set; }

        /// <summary>
        /// XmlSerializer skips writing this attribute when Kind equals PromotionKind.Promotion.
        /// </summary>
        [DataMember(Name = "kind")]
        [DefaultValue(PromotionKind.Promotion)]
        [XmlAttribute("kind")]
        public PromotionKind Kind { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// Neither serializer stores this flag, because it has XmlIgnore and no DataMember, so it
        /// exists only in memory.
        /// </summary>
        [XmlIgnore]
        public bool Preprocessed { get; set; }

        [DataMember(Name = "showIndividualPrices", IsRequired = false)]
        [XmlAttribute("showIndividualPrices")]
        public bool ShowIndividualPrices { get; set; }

        /// <summary>
        /// With DefaultValue(true), XmlSerializer omits the attribute when the value is true, and
        /// the constructor restores true on reading, so the value round-trips.
        /// </summary>
        [DataMember(Name = "countTowardsPromotionLimit", IsRequired = false)]
        [DefaultValue(true)]
        [XmlAttribute("countTowardsPromotionLimit")]
        public bool CountTowardsPromotionLimit { get; set; }

        [XmlAttribute("image")]
        [DataMember(Name = "image", IsRequired = false)]
        public string Image { get; set; }

        [XmlAttribute("barcode")]
        [DataMember(Name = "barcode", IsRequired = false)]
        public string Barcode { get; set; }

        /// <summary>
        /// Each XmlArrayItem maps an element name to a condition subtype; XmlSerializer can write a
        /// subtype stored here only if it is listed.
        /// </summary>
        [DataMember(Name = "Conditions")]
        [XmlArray("Conditions")]
        [XmlArrayItem("or", typeof(OrCondition))]
        [XmlArrayItem("and", typeof(AndCondition))]
        [XmlArrayItem("not", typeof(NotCondition))]
        [XmlArrayItem("HourOfDay", typeof(HourOfDayCondition))]
        [XmlArrayItem("DayOfWeek", typeof(DayOfWeekCondition))]
        [XmlArrayItem("ProductSet", typeof(ProductSetCondition))]
        [XmlArrayItem("Date", typeof(DateCondition))]
        [XmlArrayItem("DateSet", typeof(DateSetCondition))]
        [XmlArrayItem("Pod", typeof(PodCondition))]
        [XmlArrayItem("SaleAmount", typeof(SaleAmountCondition))]
        [XmlArrayItem("Store", typeof(StoreCondition))]
        [XmlArrayItem("OrderTakerPlatform", typeof(OrderTakerPlatformCondition))]
        [XmlArrayItem("SaleType", typeof(SaleTypeCondition))]
        [XmlArrayItem("DayPart", typeof(DayPartCondition))]
        [XmlArrayItem("ItemsQuantity", typeof(ItemsQuantityCondition))]
        [XmlArrayItem("SaleDiscount", typeof(SaleDiscountCondition))]
        [XmlArrayItem("TransactionCount", typeof(TransactionCountCondition))]
        [XmlArrayItem("TenderType", typeof(TenderTypeCondition))]
        public List<PromotionCondition> Conditions { get; set; }

        /// <summary>
        /// Uses the same element-to-type mapping as Conditions; RecursiveConditions does not walk
        /// this list.
        /// </summary>
        [DataMember(Name = "PunchCardConditions")]
        [XmlArray("PunchCardConditions")]
        [XmlArrayItem("or", typeof(OrCondition))]
        [XmlArrayItem("and", typeof(AndCondition))]
        [XmlArrayItem("not", typeof(NotCondition))]
        [XmlArrayItem("HourOfDay", typeof(HourOfDayCondition))]
        [XmlArrayItem("DayOfWeek", typeof(DayOfWeekCondition))]
        [XmlArrayItem("ProductSet", typeof(ProductSetCondition))]
        [XmlArrayItem("Date", typeof(DateCondition))]
        [XmlArrayItem("DateSet", typeof(DateSetCondition))]
        [XmlArrayItem("Pod", typeof(PodCondition))]
        [XmlArrayItem("SaleAmount", typeof(SaleAmountCondition))]
        [XmlArrayItem("Store", typeof(StoreCondition))]
        [XmlArrayItem("OrderTakerPlatform", typeof(OrderTakerPlatformCondition))]
        [XmlArrayItem("SaleType", typeof(SaleTypeCondition))]
        [XmlArrayItem("DayPart", typeof(DayPartCondition))]
        [XmlArrayItem("ItemsQuantity", typeof(ItemsQuantityCondition))]
        [XmlArrayItem("SaleDiscount", typeof(SaleDiscountCondition))]
        [XmlArrayItem("TransactionCount", typeof(TransactionCountCondition))]
        [XmlArrayItem("TenderType", typeof(TenderTypeCondition))]
        public List<PromotionCondition> PunchCardConditions { get; set; }

        /// <summary>
        /// Walks Conditions only, lazily, descending into every MultipleCondition. For [And(A,
        /// Or(B, C)), D] it yields A, B, C, D; with includeMultipleConditions it yields A, B, C,
        /// Or, And, D, each group after its children.
        /// </summary>
        public IEnumerable<PromotionCondition> RecursiveConditions(bool includeMultipleConditions = false)
        {
            return RecursiveConditions(this.Conditions, includeMultipleConditions);
        }
        private static IEnumerable<PromotionCondition> RecursiveConditions(
            IEnumerable<PromotionCondition> conditions, bool includeMultipleConditions = false)
        {
            // Work is deferred until the caller iterates, and every list on the way down must be
            // non-null at that point.
            foreach (var condition in conditions)
            {
                var multiCondition = condition as MultipleCondition;
                if (multiCondition != null)
                {
                    foreach (var subCondition in RecursiveConditions(multiCondition.Conditions, includeMultipleConditions))
                    {
                        yield return subCondition;
                    }
                    if (includeMultipleConditions)
                    {
                        yield return condition;
                    }
                }
                else
                {
                    yield return condition;
                }
            }
        }

        /// <summary>
        /// As with conditions, XmlSerializer can write only the action subtypes listed here.
        /// </summary>
        [DataMember(Name = "Actions")]
        [XmlArray("Actions")]
        [XmlArrayItem("AddItem", typeof(AddItemAction))]
        [XmlArrayItem("SetItemPrice", typeof(SetItemPriceAction))]
        [XmlArrayItem("SetItemQuantity", typeof(SetItemQuantityAction))]
        [XmlArrayItem("PromoItem", typeof(PromoItemAction))]
        [XmlArrayItem("ReplaceItem", typeof(ReplaceItemAction))]
        [XmlArrayItem("SetSaleDiscount", typeof(SetSaleDiscountAction))]
        [XmlArrayItem("MoneyBack", typeof(MoneyBackAction))]
        [XmlArrayItem("GenerateCheckoutCoupon", typeof(GenerateCheckoutCouponAction))]
        public List<PromotionAction> Actions { get; set; }

        [DataMember(Name = "Languages")]
        [XmlArray("Languages")]
        [XmlArrayItem("Language")]
        public List<Language> Languages { get; set; }

        /// <summary>
        /// Writes the string into an in-memory stream with StreamWriter's default UTF-8 encoding,
        /// then reads it back as UTF-8.
        /// </summary>
        public static Promotion FromXml(string xmlString)
        {
            var streamWriter = new StreamWriter(new MemoryStream());
            streamWriter.Write(xmlString);
            streamWriter.Flush();
            // Rewinds after flushing; otherwise the reader would start at the end of the stream
            // and find no XML.
            streamWriter.BaseStream.Position = 0;
            // Each overload builds a new serializer on every call.
            var serializer = new XmlSerializer(typeof(Promotion));
            return (Promotion)serializer.Deserialize(new NoNamespaceTextReader(new StreamReader(streamWriter.BaseStream, Encoding.UTF8)));
        }

        public static Promotion FromXml(Stream xmlStream)
        {
            var serializer = new XmlSerializer(typeof(Promotion));
            return (Promotion)serializer.Deserialize(new NoNamespaceTextReader(xmlStream));
        }

        public static Promotion FromXml(TextReader xmlStream)
        {
            var serializer = new XmlSerializer(typeof(Promotion));
            return (Promotion)serializer.Deserialize(new NoNamespaceTextReader(xmlStream));
        }

        public static Promotion FromXml(XmlReader xmlStream)
        {
            var serializer = new XmlSerializer(typeof(Promotion));
            return (Promotion)serializer.Deserialize(new NoNamespaceXmlReader(xmlStream));
        }

        /// <summary>
        /// By default the XML declaration is omitted and indentation is on; without an encoding,
        /// UTF-8 with no byte-order mark is used.
        /// </summary>
        public void ToXml(Stream stream, bool omitXmlDeclaration = true, bool indent = true
                        , Encoding encoding = null, bool removeXmlNamespaces = true)
        {
            var serializer = new XmlSerializer(this.GetType());
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = omitXmlDeclaration,
                Indent = indent,
                Encoding = encoding ?? new UTF8Encoding(false)
            };
            // Disposing the XmlWriter flushes everything into stream but leaves stream open, since
            // CloseOutput stays false.
            using (var streamWriter =
                       XmlWriter.Create(stream, xmlWriterSettings))
            {
                if (removeXmlNamespaces)
                {
                    // Mapping the empty prefix to the empty namespace stops the serializer from
                    // adding its default xsi and xsd namespace declarations to the root element.
                    var ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);
                    serializer.Serialize(streamWriter, this, ns);
                }
                else
                {
                    serializer.Serialize(streamWriter, this);
                }
            }
        }

        /// <summary>
        /// Keeps the XML declaration, because omitXmlDeclaration is passed as false, and keeps
        /// indentation; the default encoding writes no byte-order mark, so the returned string does
        /// not start with one.
        /// </summary>
        public string ToXml()
        {
            var ms = new MemoryStream();
            ToXml(ms, false);
            // The writer was disposed inside ToXml, so all output is already in ms.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// Two promotions are equal when their exact runtime types match and their Ids match; an
        /// instance of a subclass never equals a plain Promotion with the same Id.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (GetType() != obj.GetType())
                return false;

            var item = (Promotion)obj;

            return item.Id == Id;
        }

        public override int GetHashCode()
        {
            // Keeps only the low 32 bits of Id, so Ids such as 1 and 4294967297 share a hash code;
            // Equals still tells them apart.
            return (int)Id;
        }
    }
}
