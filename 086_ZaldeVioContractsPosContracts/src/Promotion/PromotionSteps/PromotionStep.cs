namespace ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Data Contract for Promotion Steps.
    /// </summary>
    [Serializable]
    [DataContract(Name = "PromotionStep")]
    public class PromotionStep : IEquatable<PromotionStep>
    {
        /// <summary>
        /// Gets or sets the step numbers.
        /// </summary>
        /// <value>The step numbers.</value>
        [XmlElement("StepNumber")]
        [DataMember(Name = "StepNumber", IsRequired = true, EmitDefaultValue = true, Order = 0)]
        public int StepNumber { get; set; }

        /// <summary>
        /// Gets or sets product codes.
        /// </summary>
        /// <value>
        /// The product codes.
        /// </value>
        [XmlElement("ProductCodes")]
        [DataMember(Name = "ProductCodes", IsRequired = true, EmitDefaultValue = true, Order = 1)]
        public List<int> ProductCodes { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        [XmlElement("Quantity")]
        [DataMember(Name = "Quantity", IsRequired = true, EmitDefaultValue = true, Order = 2)]
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the minimum unit price.
        /// </summary>
        /// <value>The minimum unit price.</value>
        [XmlElement("MinUnitPrice")]
        [DataMember(Name = "MinUnitPrice", IsRequired = false, EmitDefaultValue = false, Order = 3)]
        public decimal MinUnitPrice { get; set; }

        /// <summary>
        /// Gets or sets the minimum unit price step.
        /// </summary>
        /// <value>The minimum unit price step.</value>
        [XmlElement("MinUnitPriceStep")]
        [DataMember(Name = "MinUnitPriceStep", IsRequired = false, EmitDefaultValue = false, Order = 4)]
        public int? MinUnitPriceStep { get; set; }

        /// <summary>
        /// Gets or sets the maximum unit price.
        /// </summary>
        /// <value>The maximum unit price.</value>
        [XmlElement("MaxUnitPrice")]
        [DataMember(Name = "MaxUnitPrice", IsRequired = false, EmitDefaultValue = false, Order = 5)]
        public decimal MaxUnitPrice { get; set; }

        /// <summary>
        /// Gets or sets the maximum unit price step.
        /// </summary>
        /// <value>The maximum unit price step.</value>
        [XmlElement("MaxUnitPriceStep")]
        [DataMember(Name = "MaxUnitPriceStep", IsRequired = false, EmitDefaultValue = false, Order = 6)]
        public int? MaxUnitPriceStep { get; set; }

        /// <summary>
        /// Gets or sets the same code.
        /// </summary>
        /// <value>The same code.</value>
        [XmlElement("SameCode")]
        [DataMember(Name = "SameCode", IsRequired = false, EmitDefaultValue = false, Order = 7)]
        public bool SameCode { get; set; }

        /// <summary>
        /// Gets or sets the codes step.
        /// </summary>
        /// <value>The codes step.</value>
        [XmlElement("CodesStep")]
        [DataMember(Name = "CodesStep", IsRequired = false, EmitDefaultValue = false, Order = 8)]
        public int? CodesStep { get; set; }

        /// <summary>
        /// Gets or sets the minimum quantity.
        /// </summary>
        /// <value>The minimum quantity.</value>
        [XmlElement("MinQuantity")]
        [DataMember(Name = "MinQuantity", IsRequired = false, EmitDefaultValue = false, Order = 9)]
        public int? MinQuantity { get; set; }

        /// <summary>
        /// Gets or sets the Set Item Price.
        /// </summary>
        /// <value>The Set Item Price.</value>
        [XmlElement("SetItemPrice")]
        [DataMember(Name = "SetItemPrice", IsRequired = false, EmitDefaultValue = false, Order = 10)]
        public SetItemPriceInfo SetItemPrice { get; set; }

        /// <summary>
        /// Determines whether the specified <see cref="PromotionStep" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="PromotionStep" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="PromotionStep" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(PromotionStep other)
        {
            // A null argument is never equal, so callers can pass the result of an "as" cast
            // straight in.
            if (other == null)
            {
                return false;
            }

            // A null list only matches another null list. Checking this first keeps the
            // SequenceEqual call below from running on a null list.
            if ((this.ProductCodes == null && other.ProductCodes != null) || (this.ProductCodes != null && other.ProductCodes == null))
            {
                return false;
            }

            // Product codes must match in the same order, so [1, 2] and [2, 1] are unequal.
            // SetItemPrice is compared by its three string values rather than by reference, and a
            // null SetItemPrice matches another null one. A null SetItemPrice also matches one
            // whose three values are all null.
            return ((this.ProductCodes == null && other.ProductCodes == null) || this.ProductCodes.SequenceEqual(other.ProductCodes))
                                     && this.StepNumber == other.StepNumber
                                     && this.Quantity == other.Quantity
                                     && this.MinUnitPrice == other.MinUnitPrice
                                     && this.MinUnitPriceStep == other.MinUnitPriceStep
                                     && this.MaxUnitPrice == other.MaxUnitPrice
                                     && this.MaxUnitPriceStep == other.MaxUnitPriceStep
                                     && this.SameCode == other.SameCode
                                     && this.CodesStep == other.CodesStep
                                     && this.MinQuantity == other.MinQuantity
                                     && this.SetItemPrice?.Price == other.SetItemPrice?.Price
                                     && this.SetItemPrice?.PriceFromCode == other.SetItemPrice?.PriceFromCode
                                     && this.SetItemPrice?.DiscountLimit == other.SetItemPrice?.DiscountLimit;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Objects of other types, and null, fall through to false rather than throwing.
            if (obj == null)
            {
                return false;
            }

            // Subclasses of PromotionStep pass this cast, so they are compared only on the fields
            // declared here.
            var other = obj as PromotionStep;
            return other != null && this.Equals(other);
        }

        public override int GetHashCode() =>
                    this.StepNumber.GetHashCode() +
                    (2 * (this.ProductCodes?.Aggregate(0, (sum, code) => unchecked(sum + code.GetHashCode())) ?? 0)) +
                    (3 * this.Quantity.GetHashCode()) +
                    (4 * this.MinUnitPrice.GetHashCode()) +
                    (5 * this.MinUnitPriceStep?.GetHashCode()) ??
                    (6 * this.MaxUnitPrice.GetHashCode()) +
                    (7 * this.MaxUnitPriceStep?.GetHashCode()) ??
                    (8 * this.SameCode.GetHashCode()) +
                    (9 * this.CodesStep?.GetHashCode()) ??
                    (10 * this.MinQuantity?.GetHashCode()) ??
                    (11 * this.SetItemPrice?.Price?.GetHashCode()) ??
                    (12 * this.SetItemPrice?.PriceFromCode?.GetHashCode()) ??
                    (13 * this.SetItemPrice?.DiscountLimit?.GetHashCode()) ??
                    0;
    }
}
