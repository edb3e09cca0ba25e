/*
 * Builds a grill-slip order from a view map. ViewReduce gives the order's header data, such as
 * pod, preparation area, time stamp, kind and mobile-order status. GrillItemReduce gives its item
 * lines. Order-wide flags are then derived from those items. For each item, GetModifier picks a
 * message key from its quantities, and GetDescription builds the slip text of at most 18
 * characters. That text depends on the order's flags and pod.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.GrillSlip.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.GrillSlip
{
    public class Grill
    {
        private readonly View _view;

        public Grill(IViewRootMap mapper)
        {
            // The view must be reduced first, because PodType.Create and the header properties
            // below read from it.
            _view = mapper.Reduce<ViewReduce>().Value;
            PodType = PodType.Create(_view);
            POD = _view.Pod;
            PreparationArea = _view.PreparationArea;
            TimeStamp = _view.TimeStamp;
            // Items must be assigned before the three flags below, because each flag scans it with
            // Any.
            Items = mapper.ItemView().Reduce<GrillItemReduce>().Value;
            // The match is exact and case-sensitive: "ALL" or "MONITORS" on any item makes
            // GetDescription use DtName.
            IsChefCrafted = Items.Any(c => c.ForceComponentDisplay == "ALL" || c.ForceComponentDisplay == "MONITORS");
            // Only top-level items (Level 0) set this flag and the next one. Nested components do
            // not.
            IsChoseYourTaste = Items.Any(c => c.IsChoseYourTaste && c.Level == 0);
            DisplayNumbersInsteadofModifiers = Items.Any(c => c.DisplayNumbersInsteadof && c.Level == 0);
            Kind = _view.Kind;
            MobileOrderStatus = _view.MobileOrderStatus;
        }

        /// <summary>
        /// Treats a view as a mobile order unless OrderSrc is null, empty or "0".
        /// </summary>
        private bool CheckIsMobileOrder(View view)
        {
            var src = view.OrderSrc;
            return !(string.IsNullOrEmpty(src) || src == "0");
        }

        public PodType PodType { get; }
        public int POD { get; }
        public string PreparationArea { get; }
        public string Number { get; }
        public System.DateTime TimeStamp { get; }
        public IEnumerable<GrillItem> Items { get; }
        public int Kind { get; }
        public bool IsChefCrafted { get; }
        public bool IsChoseYourTaste { get; }
        public bool DisplayNumbersInsteadofModifiers { get; }
        public int MobileOrderStatus { get; }
    }

    /// <summary>
    /// One slip line with its product data and quantities. All values are set once, by the
    /// constructor.
    /// </summary>
    public class GrillItem
    {
        public GrillItem(
            bool isChoseYourtaste,
            int level,
            string lanraRelIngredientGroup,
            int productCode,
            int productType,
            string dtName,
            string description,
            string longName,
            int quantity,
            int grilledQuantity,
            bool grillLine,
            int componentMaxQtd,
            int specialModifiers,
            int componentDefaultQtd,
            string forceComponentDisplay,
            bool displayNumbersInsteadof
        )
        {

            IsChoseYourTaste = isChoseYourtaste;
            Level = level;
            LANRARELIngredientGroup = lanraRelIngredientGroup;
            ProductCode = productCode;
            ProductType = productType;
            DtName = dtName;
            Description = description;
            LongName = longName;
            Quantity = quantity;
            GrilledQuantity = grilledQuantity;
            GrillLine = grillLine;
            ComponentMaxQtd = componentMaxQtd;
            SpecialModifiers = specialModifiers;
            ComponentDefaultQtd = componentDefaultQtd;
            ForceComponentDisplay = forceComponentDisplay;
            DisplayNumbersInsteadof = displayNumbersInsteadof;
        }

        public bool IsChoseYourTaste { get; }
        public int Level { get; }
        public string LANRARELIngredientGroup { get; }
        public int ProductCode { get; }
        public int ProductType { get; }
        public string DtName { get; }
        public string Description { get; }
        public string LongName { get; }
        public int Quantity { get; }
        public int GrilledQuantity { get; }
        public bool GrillLine { get; }
        public int ComponentMaxQtd { get; }
        public int SpecialModifiers { get; }
        public int ComponentDefaultQtd { get; }
        public string ForceComponentDisplay { get; }
        public bool DisplayNumbersInsteadof { get; }

        /// <summary>
        /// Special modifiers 1 to 3 map straight to qualifier keys, whatever the quantities are.
        /// Any other value falls through to the quantity rules below.
        /// </summary>
        public string GetModifier()
        {
            switch (SpecialModifiers)
            {
                case 1:
                    return "LMSG_SL_QUALIFIER01";
                case 2:
                    return "LMSG_SL_QUALIFIER02";
                case 3:
                    return "LMSG_SL_QUALIFIER03";
                default:
                    // A component with no default quantity is an addition. It gets the ADD key
                    // only for a choose-your-taste item and otherwise gets no modifier.
                    if (ComponentDefaultQtd == 0)
                    {
                        if (IsChoseYourTaste)
                        {
                            return "LMSG_SL_ADD";
                        }
                        return string.Empty;
                    }
                    // A grilled quantity of zero on a component that has a default quantity
                    // means the component was removed.
                    if (GrilledQuantity == 0)
                    {
                        return "LMSG_SL_NO";
                    }
                    // This applies only when the default exceeds 2. With default 3 and grilled 4,
                    // the key is MORE. With default 4 and grilled 2, it is LESS. Defaults of 1 or
                    // 2 with a non-zero grilled quantity give no modifier.
                    if (ComponentDefaultQtd > 2)
                    {
                        if ((ComponentMaxQtd == 3 && GrilledQuantity == 3) || GrilledQuantity == (ComponentDefaultQtd + 1))
                        {
                            return "LMSG_SL_MORE";
                        }
                        return "LMSG_SL_LESS";
                    }
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the slip text in three steps: choose a name, optionally put the grilled quantity
        /// in front, then optionally put msgModifier in front of that.
        /// </summary>
        public string GetDescription(Grill order, string msgModifier = null)
        {
            var description = string.Empty;
            // && binds tighter than ||, so Description is used only for nested items (Level != 0).
            // That holds when both the order and the item are choose-your-taste, or when the
            // order's POD is the drive-thru pod.
            if (order.IsChoseYourTaste && IsChoseYourTaste && Level != 0 || order.POD == Model.PodType.DRIVE_THRU.Pod && Level != 0)
            {
                description = Description;
            }
            else
            {
                description = order.IsChefCrafted ? DtName : LongName;
            }
            // By the same precedence, the Kind == -1 test applies only to nested items. A grilled
            // quantity above 1 always adds the number.
            if (order.DisplayNumbersInsteadofModifiers || GrilledQuantity > 1 || Level != 0 && order.Kind == -1)
            {
                description = GrilledQuantity + " " + description;
            }
            if (!string.IsNullOrEmpty(msgModifier))
            {
                description = msgModifier + " " + description;
            }            
            // For example, "EXTRA" with 2 grilled and "CHEESE SLICE" gives "EXTRA 2 CHEESE SLICE"
            // (20 characters). That is cut to "EXTRA 2 CHEESE SLI".
            return description.Length > 18 ? description.Substring(0, 18) : description;
        }
    }
}
