/*
 * Holds three small sections used by the board layout: a media entry, a separator line style and a
 * title style. SeparatorSection has no defaults of its own; every value comes from its
 * constructor, so callers such as OrderItemSection decide them. TitleSection takes its colour
 * defaults from its caller in the same way.
 */
using System.Drawing;
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class Media : ConfigurationSectionHolder
    {
        public readonly StringParameter Name = new StringParameter("Name", "Name/Url of media")
        {
            DefaultValue = DefaultMedia.Name
        };

        public readonly IntParameter Seconds = new IntParameter("Seconds", "Time of media")
        {
            DefaultValue = DefaultMedia.Seconds
        };

        /// <summary>
        /// nameof yields the string "Empty", so a new media entry defaults to that type name rather
        /// than to Image, Video or Text.
        /// </summary>
        public readonly StringParameter Type = new StringParameter("Type", "Type of Media, Image/Video/Text")
        {
            DefaultValue = nameof(MediaType.Empty)
        };

        /// <summary>
        /// The parameterless constructor gives every such entry the section name "Media"; the
        /// second constructor lets the caller choose the name and description.
        /// </summary>
        public Media() : base("Media", "Image of area")
        {
        }

        public Media(string name, string description) : base(name, description)
        {
        }
    }

    public class SeparatorSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// None of these parameters has a default in its initializer; the constructor below sets
        /// each one from its arguments.
        /// </summary>
        public readonly DoubleParameter Opacity = new DoubleParameter("Opacity", "Value of PathOpacity");
        public readonly ColorParameter BorderColor = new ColorParameter ("BorderColor", "Value of BorderColor");
        public readonly ColorParameter Color = new ColorParameter("Color", "Value of BorderColor");
        public readonly StringParameter Style = new StringParameter("Style", "Value of PathDashArray");
        public readonly DoubleParameter Thickness = new DoubleParameter("Thickness", "Value of PathThickness");
        public readonly DoubleParameter Width = new DoubleParameter("Width", "Value of PathWidth");
        public readonly StringParameter VerticalAlignment = new StringParameter("VerticalAlignment", "Value PathVerticalAlignment");

        public SeparatorSection(string name, string description, double opacity, Color borderColor, Color color, string style, double thickness, double width, string verticalAlignment) : base(name, description)
        {
            Opacity.DefaultValue = opacity;
            BorderColor.DefaultValue = borderColor;
            Color.DefaultValue = color;
            Style.DefaultValue = style;
            Thickness.DefaultValue = thickness;
            Width.DefaultValue = width;
            VerticalAlignment.DefaultValue = verticalAlignment;
        }
    }

    public class TitleSection : BaseStyleSectionHolder
    {
        /// <summary>
        /// The stored key is "DefaultTitle", while the field is named Message.
        /// </summary>
        public readonly StringParameter Message = new StringParameter("DefaultTitle", "Default title of schedule")
        {
            DefaultValue = DefaultScheduleConfig.TitleText
        };

        /// <summary>
        /// The colour defaults come from the caller; ScheduleConfig passes the title colours from
        /// DefaultScheduleConfig.
        /// </summary>
        public TitleSection(string name, string description, Color backgroundColor, Color textColor) : base(name, description)
        {
            BackgroundColor.DefaultValue = backgroundColor;
            TextColor.DefaultValue = textColor;
        }
    }
}
