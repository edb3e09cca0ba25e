/*
 * Declares the configuration section for a text container, with one parameter per
 * TextContainerConfig field. It holds a nested font section, font and background colours, both
 * alignments as strings, and an integer maximum length.
 */
using System;
using System.Drawing;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Configurations.Helpers;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Pos.Common.Sections
{
    public class TextContainerSection : ConfigurationSectionHolder
    {
        public FontSection Font;

        public ColorParameter FontColor;
        public ColorParameter BackgroundColor;

        /// <summary>
        /// Readonly, so these three parameters keep the objects the constructor assigns. Font and
        /// the colours are plain fields and can be replaced later.
        /// </summary>
        public readonly StringParameter VerticalAlign;
        public readonly StringParameter HorizontalAlign;

        public readonly IntParameter MaxLength;

        public TextContainerSection(String name, String description)
            : base(name, description)
        {
            Font = new FontSection("Font", "");
            FontColor = new ColorParameter("FontColor", "")
            {
                DefaultValueString = "BLACK"
            };
            // Color.Transparent is the background default here, unlike the opaque grey
            // IndicatorSection uses.
            BackgroundColor = new ColorParameter("BackgroundColor", "")
            {
                DefaultValue = Color.Transparent
            };
            VerticalAlign = StringParameterHelper.GetVerticalAlign("VerticalAlign", "");
            HorizontalAlign = StringParameterHelper.GetHorizontalAlign("HorizontalAlign", "");
            // MaxLength is given no default value here, unlike the colour and font parameters
            // above.
            MaxLength = new IntParameter("MaxLength", "");
        }
    }
}
