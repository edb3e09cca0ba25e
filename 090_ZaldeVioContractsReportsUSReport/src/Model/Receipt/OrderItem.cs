/*
 * Models one receipt line with its nested details and computes, at construction, the derived
 * values the printout needs. The main constructor stores the raw fields, may rebuild a grill
 * line's quantity, and adjusts the level. For a root item it then multiplies each detail's
 * quantity by its own, sums eligible detail prices into _totalPrice and collapses plain grill
 * details into one PlainOrderItem. Hide is decided last from that finished state. Total price,
 * quantity text and amount visibility are delegated to OrderItemType, and the internal copy
 * constructor rebuilds an item with new details through the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.OrderItemSpecialization;
using ProductAction = ZaldeVio.Contracts.PosContracts.OrdersDb.Objects.ProductAction;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class OrderItem
    {
        /// <summary>
        /// Level of a top-level item; the constructor also compares Quantity against it, so only a
        /// parent quantity above zero multiplies its details.
        /// </summary>
        public const int ItemRootLevel = 0;

        /// <summary>
        /// Running total that starts at the item's own price and, for a root item, gains the
        /// TotalPrice of each eligible detail during construction; it is internal so other types in
        /// the assembly can read it.
        /// </summary>
        internal readonly decimal _totalPrice;

        /// <summary>
        /// Own price as given to the constructor, before any detail is summed in; a copy starts
        /// from it.
        /// </summary>
        private readonly decimal _price;

        public OrderItemType ItemType { get; }
        public FamilyGroupEnum FamilyGroup { get; }
        public int ProductCode { get; }
        public int QuantityToShow { get; }
        public int DefaultQtd { get; }

        /// <summary>
        /// Gets the type of the product.
        /// </summary>
        public ProductType ProductType { get; }

        public ProductAction ProductAction { get; }
        public int Quantity { get; set; }
        public int QuantityPromo { get; set; }
        public string Name { get; }

        /// <summary>
        /// Computed by ItemType on every read rather than stored; virtual so a specialized item can
        /// supply its own total.
        /// </summary>
        public virtual decimal TotalPrice
        {
            get { return ItemType.GetTotalPrice(this); }
        }

        public decimal ReferencePrice { get; }
        public int Level { get; private set; }

        public bool IsUpcharge { get; }

        public int PromotionId { get; }

        public int PromotionCounter { get; }

        public IEnumerable<OrderItem> Details { get; protected set; }

        public virtual bool Hide { get; }

        /// <summary>
        /// True only when the item carries an exclusive promo, its family group is NonProduct,
        /// GiftCoupon or Undefined, it is not a NonPhysicalItem, and it is not a NonProduct whose
        /// name contains "Surcharge"; for example, a physical GiftCoupon item with an exclusive
        /// promo qualifies.
        /// </summary>
        public bool IsZeroLevelItem
        {
	        get
	        {
                bool hasValidFamilyGroup = this.FamilyGroup != FamilyGroupEnum.NonProduct && this.FamilyGroup != FamilyGroupEnum.GiftCoupon && this.FamilyGroup != FamilyGroupEnum.Undefined;
                bool isNonPhysicalItem = this.ProductType == ProductType.NonPhysicalItem || (this.FamilyGroup == FamilyGroupEnum.NonProduct && this.Name.Contains("Surcharge"));

                return this.ContainsExclusivePromo && !(hasValidFamilyGroup || isNonPhysicalItem);
	        }
        }

        public bool IsGrillLine { get; }

        public virtual GrillReason GrillReason { get; }

        /// <summary>
        /// Returns the quantity followed by one space, e.g. 2 gives "2 " and 0 gives "0 "; a
        /// negative quantity gives an empty string.
        /// </summary>
        public string GetQuantityDescriptionforZeroGrill()
        {
            if (this.Quantity < 0)
                return string.Empty;

            return this.Quantity + " ";
        }

        public decimal BpTotalPrice { get; }

        public ForceCompDisplay ForceCompDisplay { get; }

        public bool QuantityResolved { get; set; }

        public string RawSellSequence { get; }

        /// <summary>
        /// Leaves every member at its default, including a null Details where the main constructor
        /// would put an empty array; no level adjustment, price sum or Hide is computed.
        /// </summary>
        public OrderItem()
        {
        }

        /// <summary>
        /// Copies an item but swaps in new details and promo flag; the copy starts from the item's
        /// own price and its constructor runs again, so root details are summed into it once and
        /// multiplied unless QuantityResolved is set.
        /// </summary>
        internal OrderItem(OrderItem orderItem, IEnumerable<OrderItem> details, int donationProductCode, bool containsExclusivePromo)
            : this(
                orderItem.FamilyGroup,
                orderItem.QuantityPromo,
                orderItem.Quantity,
                orderItem.Name,
                orderItem._price,
                orderItem.ReferencePrice,
                orderItem.Level,
                orderItem.ProductAction,
                orderItem.ProductType,
                orderItem.ProductCode,
                orderItem.ItemType,
                orderItem.QuantityToShow,
                orderItem.DefaultQtd,
                donationProductCode,
                orderItem.IsUpcharge,
                orderItem.PromotionId,
                orderItem.PromotionCounter,
                containsExclusivePromo,
                orderItem.IsGrillLine,
                orderItem.GrillReason,
                details,
                orderItem.BpTotalPrice,
                orderItem.ForceCompDisplay.ToString(),
                orderItem.RawSellSequence,
                orderItem.QuantityResolved)
        {
        }

        /// <summary>
        /// The order of steps matters: plain fields first, then the grill quantity rebuild, then
        /// Level, then the detail pass, then ForceCompDisplay, and Hide last, because each step
        /// reads values set by the earlier ones.
        /// </summary>
        public OrderItem(
            FamilyGroupEnum familyGroup,
            int quantityPromo,
            int quantity,
            string name,
            decimal totalPrice,
            decimal referencePrice,
            int level,
            ProductAction productAction,
            ProductType productType,
            int productCode,
            OrderItemType itemType,
            int quantityToShow,
            int defaultQtd,
            int donationProductCode = -1,
            bool isUpcharge = false,
            int promotionId = 0,
            int promotionCounter = 0,
            bool containsExclusivePromo = false,
            bool isGrillLine = false,
            GrillReason grillReason = GrillReason.Off,
            IEnumerable<OrderItem> details = null,
            decimal bpTotalPrice = 0,
            string forceCompDisplay = "",
            string rawSellSequence = null,
            bool quantityResolved = false)
        {
            this.RawSellSequence = rawSellSequence;
            this.FamilyGroup = familyGroup;
            this.QuantityPromo = quantityPromo;
            this.Quantity = quantity;
            this.QuantityToShow = quantityToShow;
            this.DefaultQtd = defaultQtd;
            this.Name = name;
            this._price = totalPrice;
            this._totalPrice = totalPrice;
            this.ReferencePrice = referencePrice;
            this.ItemType = itemType;
            this.ProductAction = productAction;
            this.ProductType = productType;
            this.ProductCode = productCode;
            this.IsUpcharge = isUpcharge;
            this.PromotionId = promotionId;
            this.PromotionCounter = promotionCounter;
            this.IsGrillLine = isGrillLine;
            this.GrillReason = grillReason;
            // A null details argument becomes an empty array, so the Any and ToList calls below
            // and in GetHide need no null check.
            this.Details = details ?? new OrderItem[] { };
            this.BpTotalPrice = bpTotalPrice;
            
            // A grill line of type DisplayNumbersInsteadOfModifiers has its quantity rebuilt
            // before the detail pass, so its details are multiplied by the rebuilt value.
            var isExtraGrillQuantityResolved = isGrillLine && itemType == OrderItemTypes.DisplayNumbersInsteadOfModifiers && !this.QuantityResolved;
            if (isExtraGrillQuantityResolved)
                this.UpdateQuantity();

            // GetLevel reads ProductAction and ProductType, so it must follow their assignment;
            // since it only lowers levels above 1, the root test below gives the same answer with
            // the raw level argument.
            this.Level = GetLevel(level);

            // Only a root item processes its details, so quantities and prices move up one level
            // only: grandchildren are neither multiplied nor summed here.
            if (this.Details.Any() && level == ItemRootLevel)
            {
                // Materializing once means the quantity changes below land on the same instances
                // that are stored back into Details.
                var items = this.Details.ToList();
                for (var itemIndex = 0; itemIndex < items.Count(); itemIndex++)
                {
                    var detail = items[itemIndex];
                    // ExtraGrill and AddedGrill details, and grill lines, bypass the multiplication.
                    var bypassQuantitySum = detail.ItemType == OrderItemTypes.ExtraGrill || detail.ItemType == OrderItemTypes.AddedGrill || detail.IsGrillLine;

                    // Example: a parent with Quantity 2 and a detail with Quantity 3 leaves the
                    // detail at 6; the detail object itself is changed, so any other holder of
                    // that instance sees 6 as well.
                    if ((this.Quantity > ItemRootLevel) && !bypassQuantitySum && !detail.QuantityResolved)
                        detail.Quantity = this.Quantity * detail.Quantity;

                    // Upcharges and grill-type details stay out of the sum; e.g. own price 5.00
                    // with details priced 1.00 and 0.50, neither upcharge nor grill, gives 6.50.
                    // Each detail's TotalPrice is read after its quantity was updated.
                    if (!(detail.IsUpcharge || detail.ItemType.IsGrill))
                        this._totalPrice += detail.TotalPrice;
                }
                this.Details = items;

                var plains = this.Details.ToList();
                // All details with GrillReason.Plain are replaced by one PlainOrderItem at the
                // end, e.g. [A, Plain1, B, Plain2] becomes [A, B, PlainOrderItem]; this runs after
                // the price sum, so eligible plain details are already counted.
                if (this.Details.Any(c => c.GrillReason == GrillReason.Plain))
                {
                    plains.RemoveAll(c => c.GrillReason == GrillReason.Plain);
                    plains.Add(new PlainOrderItem());
                    this.Details = plains;
                }
            }

			this.ContainsExclusivePromo = containsExclusivePromo;
            
            ForceCompDisplay outFC;
            // Case-insensitive parse whose result flag is not checked, so text that names no
            // member leaves the enum's default value; the copy constructor passes
            // ForceCompDisplay.ToString(), which parses back to the same member.
            Enum.TryParse(forceCompDisplay, true, out outFC);
            this.ForceCompDisplay = outFC;

            // Computed last because GetHide reads Level, ForceCompDisplay and Details as finalized
            // above.
            this.Hide = GetHide(productAction, itemType.IsGrill, productType, donationProductCode, productCode, isGrillLine, grillReason);
        }

		public bool IsRootLevel { get { return this.Level == 0; } }

        private void ResolveQuantity()
        {
            var rawSellSequenceLen = 0;
            if (!string.IsNullOrWhiteSpace(this.RawSellSequence))
                rawSellSequenceLen = this.RawSellSequence.Trim('|').Split('|').Length;

            if (this.Quantity > 0 && this.Quantity < rawSellSequenceLen)
                this.Quantity = rawSellSequenceLen;

            this.QuantityResolved = true;
        }

        /// <summary>
        /// Sets Quantity to DefaultQtd + QuantityToShow when either is positive, e.g. 1 and 2 give
        /// 3; when both are zero or negative the quantity is left unchanged.
        /// </summary>
        private void UpdateQuantity()
        {
            if (this.DefaultQtd > 0 || this.QuantityToShow > 0)
                this.Quantity = this.DefaultQtd + this.QuantityToShow;
        }

		public bool ContainsExclusivePromo { get; protected set; }

        /// <summary>
        /// The text comes from ItemType for the current Quantity, which for a detail may already
        /// have been multiplied by its parent's quantity.
        /// </summary>
        public virtual string GetQuantityDescription() { return this.ItemType.GetQuantityDescription(this.Quantity); }

        /// <summary>
        /// ItemType must allow the amount, and a NoCharge item shows it only when it is an upcharge
        /// or a grill line.
        /// </summary>
        public virtual bool ShowAmount()
        {
            return ItemType.ShowAmount(this) &&
                   (ProductAction != ProductAction.NoCharge || IsUpcharge || IsGrillLine);
        }

        /// <summary>
        /// Only root items with a nonzero QuantityPromo get text: QuantityPromo 2 gives " 2P"
        /// followed by three spaces.
        /// </summary>
        public string GetQuantityPromoDescription()
        {
            if(QuantityPromo == 0 || Level != ItemRootLevel)
                return string.Empty;

            return string.Format(" {0}P", QuantityPromo) + new string(' ', 3);
        }

        /// <summary>
        /// Checks run in priority order: the donation product or a UserAction grill reason hides
        /// any item, even a root one; any other root item is shown; a non-root item with product
        /// code above 100000 that is not a grill line is hidden; POS_EXPO forces display; otherwise
        /// only a non-root, Normal, non-grill Choice item without grill details is hidden.
        /// </summary>
        private bool GetHide(ProductAction productionAction, bool isGrill, ProductType productType, int donationProductCode, int productCode, bool isGrillLine, GrillReason grillReason)
        {
            if (this.ProductCode == donationProductCode || grillReason == GrillReason.UserAction)
                return true;

            if (Level == ItemRootLevel)
                return false;

            if (productCode > 100000 && !isGrillLine)
                return true;

            if (this.ForceCompDisplay == ForceCompDisplay.POS_EXPO)
                return false;

            return (Level > ItemRootLevel && 
					productType == ProductType.Choice && 
					productionAction == ProductAction.Normal && 
					!isGrill &&
                    !Details.Any(c => c.ItemType.IsGrill));

        }

        /// <summary>
        /// Splits the text on '|' after trimming outer bars, e.g. "|3|5|" gives 3 and 5; blank text
        /// gives an empty array, and an empty or non-numeric piece, as in "3||5", makes int.Parse
        /// throw FormatException.
        /// </summary>
        public IEnumerable<int> GetSellSequence()
        {
            if (string.IsNullOrWhiteSpace(RawSellSequence))
                return new int[0];

            var rawSellSequences = RawSellSequence.Trim('|').Split('|');
            var sellSequence = new int[rawSellSequences.Count()];
            for (int itemIndex = 0; itemIndex < rawSellSequences.Count(); itemIndex++)
            {
                sellSequence[itemIndex] = int.Parse(rawSellSequences[itemIndex]);
            }

            return sellSequence;
        }

        /// <summary>
        /// Moves a NoCharge Choice item one level up when it sits deeper than level 1, e.g. level 3
        /// becomes 2 while levels 0 and 1 stay; the step is applied once only.
        /// </summary>
        private int GetLevel(int level)
        {
            if (this.ProductAction == ProductAction.NoCharge &&
                this.ProductType == ProductType.Choice &&
                level > 1)
            {
                level--;
            }
            return level;
        }
    }
}
