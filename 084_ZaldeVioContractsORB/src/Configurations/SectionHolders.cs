/*
 * Defines configuration section holders for display settings: shared background and text colours,
 * per-column layout, footer message, allowed types, main-area media and footer media. Sections
 * nest by holding other section holders or ListSectionHolder fields as members, and most starting
 * values come from DefaultParameters. PodTypeAlloweds stands apart as a static lookup that turns
 * alias strings into PodType values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.ORB.Configurations {
    /// <summary>
    /// Base for sections that carry a background and text colour pair. InstructionAreaSection sets
    /// both in its constructor, while FooterMessageSection leaves them at whatever the parameters
    /// start with.
    /// </summary>
    public abstract class BaseStyleSectionHolder : ConfigurationSectionHolder
    {
        public readonly ColorParameter BackgroundColor = new ColorParameter("BackgroundColor", "Background Color");
        public readonly ColorParameter TextColor = new ColorParameter("TextColor", "Text Color");

        protected BaseStyleSectionHolder(string name, string description) : base(name, description)
        {
        }
    }

    /// <summary>
    /// Every instance gets the same section name, ColumnConfig, and Id starts at 0 unless
    /// configured.
    /// </summary>
    public class ColumnConfig : ConfigurationSectionHolder
    {
        public readonly IntParameter Id = new IntParameter("Id", "Index value of Column") { DefaultValue =  0};
        public readonly StringParameter Name = new StringParameter("Name", "Name of Column") { DefaultValue = DefaultParameters.DefaultColumnConfig.Name };
        /// <summary>
        /// OrderStatus, DoubleColumn and the height parameters are seeded through Value, while Id
        /// and Name are seeded through DefaultValue.
        /// </summary>
        public readonly StringParameter OrderStatus = new StringParameter("OrderStatus", "Order Status") { Value = DefaultParameters.DefaultColumnConfig.OrderStatus };
        public readonly BooleanParameter DoubleColumn = new BooleanParameter("DoubleColumn", "Order is Double") { Value = DefaultParameters.DefaultColumnConfig.DoubleColumn };
        /// <summary>
        /// The visible-order count also declares MinValue and MaxValue bounds, both taken from
        /// DefaultParameters.DefaultColumnConfig.
        /// </summary>
        public readonly IntParameter QuantityVisibleOrders = new IntParameter("QuantityVisibleOrders", "Quantity Visible Orders") { Value = DefaultParameters.DefaultColumnConfig.QuantityVisibleOrders, MinValue = DefaultParameters.DefaultColumnConfig.QuantityVisibleOrdersMin, MaxValue = DefaultParameters.DefaultColumnConfig.QuantityVisibleOrdersMax };
        public readonly IntParameter ItemHeight = new IntParameter("ItemHeight", "Order Item Height") { Value = DefaultParameters.DefaultColumnConfig.ItemHeight };
        public readonly IntParameter HighlightItemHeight = new IntParameter("HighlightItemHeight", "Order Highlight Item Height") { Value = DefaultParameters.DefaultColumnConfig.HighlightItemHeight };
        public readonly InstructionAreaSection InstructionArea = new InstructionAreaSection("InstructionArea", "Instruction Area Section", DefaultParameters.DefaultInstructionArea.BackgroundColor, DefaultParameters.DefaultInstructionArea.TextColor);
        public readonly OrderItemSection OrderItem = new OrderItemSection("OrderItem", "Order Separator Item", DefaultParameters.DefaultOrderItemSection.BackgroundColor, DefaultParameters.DefaultOrderItemSection.TextColor);
        /// <summary>
        /// The three separators share every default and differ only in section name:
        /// OrderSeparatorTop, OrderSeparatorBottom and OrderSeparatorRight.
        /// </summary>
        public readonly SeparatorSection SeparatorTop = new SeparatorSection("OrderSeparatorTop", "Order Separator Top", DefaultParameters.DefaultSeparator.Opacity, DefaultParameters.DefaultSeparator.BorderColor, DefaultParameters.DefaultSeparator.Color, DefaultParameters.DefaultSeparator.Style, DefaultParameters.DefaultSeparator.Thickness, DefaultParameters.DefaultSeparator.Width, DefaultParameters.DefaultSeparator.VerticalAlignment);
        public readonly SeparatorSection SeparatorBottom = new SeparatorSection("OrderSeparatorBottom", "Order Separator Bottom", DefaultParameters.DefaultSeparator.Opacity, DefaultParameters.DefaultSeparator.BorderColor, DefaultParameters.DefaultSeparator.Color, DefaultParameters.DefaultSeparator.Style, DefaultParameters.DefaultSeparator.Thickness, DefaultParameters.DefaultSeparator.Width, DefaultParameters.DefaultSeparator.VerticalAlignment);
        public readonly SeparatorSection SeparatorRight = new SeparatorSection("OrderSeparatorRight", "Order Separator Right", DefaultParameters.DefaultSeparator.Opacity, DefaultParameters.DefaultSeparator.BorderColor, DefaultParameters.DefaultSeparator.Color, DefaultParameters.DefaultSeparator.Style, DefaultParameters.DefaultSeparator.Thickness, DefaultParameters.DefaultSeparator.Width, DefaultParameters.DefaultSeparator.VerticalAlignment);

        public ColumnConfig() : base("ColumnConfig", "OrbConfig of the column")
        {
        }
    }

    public class FooterMessageSection : BaseStyleSectionHolder
    {
        public readonly StringParameter Message = new StringParameter("Message", "Message of the footer");

        public FooterMessageSection(string name, string description) : base(name, description)
        {
        }
    }

    /// <summary>
    /// No alias appears in more than one list, so any input matches at most one PodType.
    /// </summary>
    public class PodTypeAlloweds
    {
        /// <summary>
        /// The keys are List&lt;string&gt; instances, so the dictionary is never looked up by key.
        /// Both methods scan every entry and test membership with List.Contains, which compares
        /// strings case-sensitively.
        /// </summary>
        private static readonly Dictionary <List<string>, PodType> PodTypeAllowed = new Dictionary<List<string>, PodType>
                                                                              {
                                                                                  { new List<string> { "FC", "FRONT_COUNTER" }, PodType.FC },
                                                                                  { new List<string> { "DT", "DRIVE_THRU", "DRIVE_THROUGH" }, PodType.DT },
                                                                                  { new List<string> { "WT", "WALK_THRU", "WALK_THROUGH" }, PodType.WT },
                                                                                  { new List<string> { "DLV", "DELIVERY" }, PodType.DLV },
                                                                                  { new List<string> { "MCC", "GALVEREL" }, PodType.MCC },
                                                                                  { new List<string> { "CK", "COLDKIOSK", "COLD_KIOSK" }, PodType.CK },
                                                                                  { new List<string> { "LORREVEX" }, PodType.LORREVEX },
                                                                                  { new List<string> { "MCE", "OBVIRIO" }, PodType.MCE },
                                                                                  { new List<string> { "CKD", "COLDKIOSKDRINK", "COLDKIOSK_DRINK","COLD_KIOSK_DRINK" }, PodType.CKD },
                                                                                  { new List<string> { "CSO" }, PodType.CSO },
                                                                                  { new List<string> { "HOT" }, PodType.HOT },
                                                                              };

        /// <summary>
        /// Returns the enum name for the alias, or the input unchanged when no list contains it.
        /// For example, "DRIVE_THRU" gives "DT", while "drive_thru" or null comes back as given.
        /// </summary>
        public static string GetPodTypeName(string allowed)
        {
            foreach (var pair in PodTypeAllowed.Where(it => it.Key.Contains(allowed)))
            {
                return pair.Value.ToString();
            }

            return allowed;
        }
        /// <summary>
        /// Unlike GetPodTypeName, an alias that matches nothing makes First throw
        /// InvalidOperationException. For example, "GALVEREL" returns PodType.MCC.
        /// </summary>
        public static PodType GetPodType(string allowed)
        {
            return (PodTypeAllowed.First(it => it.Key.Contains(allowed))).Value;
        }
    }

    /// <summary>
    /// The parameterless constructor leaves Type unset, and the other constructor stores the given
    /// string as Type's value.
    /// </summary>
    public class TypeAllowed : ConfigurationSectionHolder
    {
        public readonly StringParameter Type = new StringParameter("Type", "Type Allowed");

        public TypeAllowed() : base("TypeAllowed","Type Allowed")
        {
        }

        public TypeAllowed(string type) : base("TypeAllowed", "Type Allowed")
        {
            Type.Value = type;
        }
    }

    public class InstructionAreaSection : BaseStyleSectionHolder
    {
        /// <summary>
        /// Copies the given colours into the inherited parameters; ColumnConfig passes
        /// DefaultParameters.DefaultInstructionArea colours this way.
        /// </summary>
        public InstructionAreaSection(string name, string description, Color backgroundColor, Color textColor) : base(name, description)
        {
            BackgroundColor.Value = backgroundColor;
            TextColor.Value = textColor;
        }
    }

    public class MainArea : ConfigurationSectionHolder
    {
        /// <summary>
        /// Holds the list of Media entries for the main area, each of which may be an image, a
        /// video or a message.
        /// </summary>
        public readonly ListSectionHolder<Media> Medias = new ListSectionHolder<Media>("Medias", "List of images/videos/message to show in main area");

        public MainArea(string name, string description) : base(name, description)
        {
        }
    }

    public class Footer : ConfigurationSectionHolder
    {
        public readonly ListSectionHolder<Media> Images;
        public readonly Media Logo;
        public readonly BooleanParameter IsActive;

        /// <summary>
        /// The media list, logo and active flag are built in the constructor, and IsActive defaults
        /// to DefaultParameters.DefaultScheduleConfig.IsActive.
        /// </summary>
        public Footer(string name, string description) : base(name, description)
        {
            Images = new ListSectionHolder<Media>("Images", "List of images to show in 'Promo Area Enable'");
            Logo = new Media("Logo", "Logo image to show in 'Promo Area Enable'");
            IsActive = new BooleanParameter("IsActive", "'Promo Area Enable' is Active") { DefaultValue = DefaultParameters.DefaultScheduleConfig.IsActive };
        }
    }
}
