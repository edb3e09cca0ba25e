/*
 * Models one order line read from an XML item element, plus display flags that a view can bind to.
 * Parse fills the stored values, including three private fields used only by the quantity and
 * arrow flags. It also looks up the item's display group in the list passed in. The Previous*,
 * Next*, LastLevelZero* and MarginLevel properties are never set by Parse and must be assigned
 * from outside. ShouldOpenNewDisplayGroup, ShouldOpenMissingDisplayGroup and IsLastItem are only
 * meaningful once Parse has run and those properties have been set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using ZaldeVio.Contracts.ALRIDEX.Extensions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class OrderItem
    {
        private static readonly XName QuantityTag = "qty";
        private static readonly XName NameTag = "name";
        private static readonly XName PromoTag = "Promo";
        private static readonly XName CodeTag = "code";
        private static readonly XName TypeTag = "type";
        private static readonly XName LevelTag = "level";
        private static readonly XName PromoQtyTag = "promoQty";
        private static readonly XName GrillQtyTag = "grillQty";
        private static readonly XName DisplayGroupTag = "displayGroup";
        private static readonly XName GrillInProgressTag = "grillInProgress";
        private static readonly XName HasGrillTag = "hasGrill";
        private static readonly XName GrillTypeTag = "grillType";
        private static readonly XName ColorTag = "color";
        private static readonly XName IsSelectedTag = "isSelected";
        private static readonly XName IsNewItemTag = "isNewItem";
        private static readonly XName IsModifiedTag = "isModified";
        private static readonly XName IsSkipCarTag = "isSkipCar";
        private static readonly XName HideQuantityTag = "hideQuantity";
        private static readonly XName ChgAfterTotalTag = "chgAfterTotal";
        private static readonly XName QtyUpdatedTag = "qtyUpdated";
        private static readonly XName IsDeliveryEarlyTag = "isDeliveryEarly";


        /// <summary>
        /// IsGrill compares Type to this value exactly, so "grill" in another case does not count
        /// as a grill.
        /// </summary>
        private const string GrillTypeDescription = "Grill";


        /// <summary>
        /// Read from chgAfterTotal in Parse. It gates the arrow flags and the positive-update path
        /// of ShowQuantity.
        /// </summary>
        private bool _hasChangedAfterTotal;

        /// <summary>
        /// Signed change read from qtyUpdated. Above zero means an up arrow, below zero a down
        /// arrow, and zero neither.
        /// </summary>
        private int _quantityUpdated;

        private bool _hideQuantity;

        /// <summary>
        /// Reassigned by no member of this class; Parse clears it and refills it, so Promos always
        /// reflects the latest parse.
        /// </summary>
        private readonly List<Promo> _promos;
        public OrderItem()
        {
            _promos = new List<Promo>();
        }
        public string Code { get; set; }
        public string Type { get; set; }

        public int Quantity { get; set; }

        public bool IsVoid { get; set; }

        public int Level { get; set; }

        public int PromoQuantity { get; set; }

        public int GrillQuantity { get; set; }

        public int DisplayGroupNumber { get; set; }

        public ColoredHighlight DisplayGroup { get; set; }

        public bool IsGrill => Type == GrillTypeDescription;

        public bool IsGrillInProgress { get; set; }

        public bool HasGrill { get; set; }

        public string Name { get; set; }

        public string GrillType { get; set; }

        public string Color { get; set; }

        public bool IsSelected { get; set; }

        public bool IsNewItem { get; set; }

        public bool IsModified { get; set; }

        /// <summary>
        /// Newtonsoft leaves this out of the JSON output, but Parse still uses it to force Quantity
        /// to 0.
        /// </summary>
        [JsonIgnore]
        public bool IsSkipCar { get; set; }

        public bool IsDeliveryEarly { get; set; }
        
        public string PpgImage { get; set; }


        /// <summary>
        /// Grills never show a quantity. Other items show it unless hidden, or, when hidden, if
        /// changed after total with a positive update: hidden, changed, qtyUpdated 2 gives true.
        /// </summary>
        public bool ShowQuantity => !IsGrill && (_hasChangedAfterTotal && _quantityUpdated > 0 || !_hideQuantity);

        public bool ShowArrowUp => _hasChangedAfterTotal && !IsGrill && _quantityUpdated > 0;

        public bool ShowArrowDown => _hasChangedAfterTotal && !IsGrill && _quantityUpdated < 0;

        /// <summary>
        /// Unlike the up and down arrows, this ignores the sign and size of the quantity update.
        /// </summary>
        public bool ShowArrowRight => IsGrill && _hasChangedAfterTotal;

        public string ModifierImage { get; set; }

       public IEnumerable<Promo> Promos => _promos;

        public int MarginLevel { get; set; }

        public int? PreviousItemDisplayGroupNumber { get; set; }

        public bool? PreviousItemHasDisplayGroup { get; set; }

        public int? PreviousItemLevel { get; set; }

        public bool HasPreviousItem { get; set; }

        public bool HasNextItem { get; set; }

        public int? NextItemDisplayGroupNumber { get; set; }

        public bool? NextItemHasDisplayGroup { get; set; }

        public int? NextItemLevel { get; set; }

        public int? LastLevelZeroItemDisplayGroupNumber { get; set; }

        public bool HasDisplayGroupDefinition => DisplayGroup != null;

        /// <summary>
        /// &amp;&amp; binds before ||, so this is true when there is no next item, or the next item
        /// is level 0 in another display group, or the next item is level 0 while this one is a
        /// non-zero-level grill.
        /// </summary>
        public bool IsLastItem => !HasNextItem || NextItemLevel == 0 && NextItemDisplayGroupNumber != DisplayGroupNumber || NextItemLevel == 0 && Level != 0 && IsGrill;


        public bool ShouldOpenNewDisplayGroup
        {
            get
            {
                if(!HasDisplayGroupDefinition || IsGrill)
                {
                    return false;
                }

                // True when this top-margin item belongs to the same group as the last level-zero
                // item; while true, neither check below returns true, so the method ends with
                // false.
                var shouldOpenNewDisplayGroup = MarginLevel == 0 && LastLevelZeroItemDisplayGroupNumber == DisplayGroup.Group;
                var level = false;
                // With no previous item, level stays false and the next check returns true unless
                // the margin condition holds.
                if(PreviousItemLevel != null)
                {
                    level = Level == PreviousItemLevel;
                }

                // Example: Level 2 after a level-1 item with MarginLevel 1 gives true here without
                // comparing groups.
                if(!level && !shouldOpenNewDisplayGroup)
                {
                    return true;
                }

                var sameAsPreviousDisplayGroup = false;
                if(HasDisplayGroupDefinition)
                {
                    // A previous item without a display group leaves sameAsPreviousDisplayGroup
                    // false, so a new group is opened.
                    if(PreviousItemHasDisplayGroup != null && PreviousItemHasDisplayGroup.Value)
                    {
                        sameAsPreviousDisplayGroup = DisplayGroup.Group == PreviousItemDisplayGroupNumber;
                    }
                }

                // Example: same level, group 5 after group 4 gives true; same level and group 5
                // after group 5 falls through to false.
                if(!sameAsPreviousDisplayGroup && !shouldOpenNewDisplayGroup)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ShouldOpenMissingDisplayGroup
        {
            get
            {
                // A header is needed for a top-margin, non-grill item that has no matching group
                // definition, but only when both the previous item's and the last level-zero
                // item's group numbers are known and both differ from this item's number.
                return MarginLevel == 0
                       && !HasDisplayGroupDefinition                 
                       && (PreviousItemDisplayGroupNumber != null && (DisplayGroupNumber != PreviousItemDisplayGroupNumber) 
                       && LastLevelZeroItemDisplayGroupNumber != null && (DisplayGroupNumber != LastLevelZeroItemDisplayGroupNumber)
                       && !IsGrill);
            }
        }

        public void Parse(XElement itemElement, IList<ColoredHighlight> displayGroups)
        {
            // Clearing first makes a repeated Parse replace promos rather than append to them.
            _promos.Clear();

            DisplayGroupNumber = itemElement.GetAttribute(DisplayGroupTag, 0);
            // The first definition whose Group matches is used; with no match DisplayGroup is
            // null, so HasDisplayGroupDefinition is false.
            DisplayGroup = displayGroups.FirstOrDefault(dg => dg.Group == DisplayGroupNumber);
            Code = itemElement.GetAttribute(CodeTag);
            Type = itemElement.GetAttribute(TypeTag);
            Level = itemElement.GetAttribute(LevelTag, 0);
            PromoQuantity = itemElement.GetAttribute(PromoQtyTag, 0);
            GrillQuantity = itemElement.GetAttribute(GrillQtyTag, 0);
            IsGrillInProgress = itemElement.GetAttribute(GrillInProgressTag).ToAlridexBoolean();
            HasGrill = itemElement.GetAttribute(HasGrillTag).ToAlridexBoolean();
            Name = itemElement.GetAttribute(NameTag);
            GrillType = itemElement.GetAttribute(GrillTypeTag);
            Color = itemElement.GetAttribute(ColorTag);
            IsSelected = itemElement.GetAttribute(IsSelectedTag).ToAlridexBoolean();
            IsNewItem = itemElement.GetAttribute(IsNewItemTag).ToAlridexBoolean();
            IsModified = itemElement.GetAttribute(IsModifiedTag).ToAlridexBoolean();
            IsSkipCar = itemElement.GetAttribute(IsSkipCarTag).ToAlridexBoolean();
            // IsSkipCar is read first because it decides whether the qty attribute is used at all.
            Quantity = IsSkipCar ? 0 : itemElement.GetAttribute(QuantityTag, 0);
            IsDeliveryEarly = itemElement.GetAttribute(IsDeliveryEarlyTag).ToAlridexBoolean();
            // Depends on Level and Quantity set above; a level-0 skip-car item therefore always
            // counts as void.
            IsVoid = Level == 0 && Quantity == 0;
            _hideQuantity = itemElement.GetAttribute(HideQuantityTag).ToAlridexBoolean();
            _hasChangedAfterTotal = itemElement.GetAttribute(ChgAfterTotalTag).ToAlridexBoolean();
            _quantityUpdated = itemElement.GetAttribute(QtyUpdatedTag, 0);

            // Select is lazy, but AddRange below enumerates it at once, creating and parsing one
            // Promo per Promo child.
            var insidePromos = itemElement.Elements(PromoTag).Select(promoElement =>
            {
                var promo = new Promo();
                promo.Parse(promoElement);
                return promo;
            });

            _promos.AddRange(insidePromos);
        }
    }
}
