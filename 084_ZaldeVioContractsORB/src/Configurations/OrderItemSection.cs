/*
 * Style section for an order entry. It adds a background opacity and a nested separator to the
 * base style, and the caller supplies its colour defaults.
 */
using System.Drawing;
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class OrderItemSection : BaseStyleSectionHolder
    {
        /// <summary>
        /// The stored key is "BackgroundOpacity", while the field is named Opacity.
        /// </summary>
        public readonly DoubleParameter Opacity = new DoubleParameter("BackgroundOpacity", "Background Opacity")
        {
            DefaultValue = DefaultOrderItemSection.Opacity
        };
        public readonly SeparatorSection Separator;

        public OrderItemSection(string name, string description, Color backgroundColor, Color textColor) : base(name, description)
        {
            // Every separator default comes from DefaultOrderSeparator except the border colour,
            // which is taken from DefaultSeparator.
            Separator = new SeparatorSection("SeparatorSection",
                                             "Separator Section",
                                             DefaultOrderSeparator.Opacity,
                                             DefaultSeparator.BorderColor,
                                             DefaultOrderSeparator.Color,
                                             DefaultOrderSeparator.Style,
                                             DefaultOrderSeparator.Thickness,
                                             DefaultOrderSeparator.Width,
                                             DefaultOrderSeparator.VerticalAlignment);
            // BackgroundColor and TextColor are inherited from BaseStyleSectionHolder; setting
            // their defaults here lets each instance start with the colours passed to the
            // constructor.
            BackgroundColor.DefaultValue = backgroundColor;
            TextColor.DefaultValue = textColor;
        }
    }
}
