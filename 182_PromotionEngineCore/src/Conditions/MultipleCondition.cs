/*
 * Base for conditions that combine child conditions: it holds the Conditions list that derived
 * classes evaluate. The XML attributes map each element name to a condition type, so a serialized
 * tree can nest or, and and not groups around leaf conditions.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    public abstract class MultipleCondition : PromotionCondition
    {
        protected MultipleCondition()
            : base()
        {
            // Starts with an empty list so derived classes can iterate Conditions without a null
            // check when there are no children.
            this.Conditions = new List<PromotionCondition>();
        }

        /// <summary>
        /// Only the element names listed here are read into Conditions by XmlSerializer; a new
        /// condition type must be added here to be nestable inside a group.
        /// </summary>
        [XmlElement(ElementName = "or", Type = typeof(OrCondition))]
        [XmlElement(ElementName = "and", Type = typeof(AndCondition))]
        [XmlElement(ElementName = "not", Type = typeof(NotCondition))]
        [XmlElement(ElementName = "HourOfDay", Type = typeof(HourOfDayCondition))]
        [XmlElement(ElementName = "DayOfWeek", Type = typeof(DayOfWeekCondition))]
        [XmlElement(ElementName = "ProductSet", Type = typeof(ProductSetCondition))]
        [XmlElement(ElementName = "Date", Type = typeof(DateCondition))]
        [XmlElement(ElementName = "DateSet", Type = typeof(DateSetCondition))]
        [XmlElement(ElementName = "Pod", Type = typeof(PodCondition))]
        [XmlElement(ElementName = "SaleAmount", Type = typeof(SaleAmountCondition))]
        [XmlElement(ElementName = "Store", Type = typeof(StoreCondition))]
        [XmlElement(ElementName = "OrderTakerPlatform", Type = typeof(OrderTakerPlatformCondition))]
        [XmlElement(ElementName = "SaleType", Type = typeof(SaleTypeCondition))]
        [XmlElement(ElementName = "DayPart", Type = typeof(DayPartCondition))]
        [XmlElement(ElementName = "ItemsQuantity", Type = typeof(ItemsQuantityCondition))]
        [XmlElement(ElementName = "SaleDiscount", Type = typeof(SaleDiscountCondition))]
        [XmlElement(ElementName = "TransactionCount", Type = typeof(TransactionCountCondition))]
        [XmlElement(ElementName = "TenderType", Type = typeof(TenderTypeCondition))]
        [DataMember(Name = "conditions")]
        public List<PromotionCondition> Conditions { get; set; }
    }
}
