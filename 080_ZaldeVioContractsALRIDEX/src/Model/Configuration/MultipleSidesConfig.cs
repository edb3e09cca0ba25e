/*
 * Settings for multiple sides: flags for enabling and for showing text or images, the list of
 * sides, and a font and color.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class MultipleSidesConfig
    {
        public MultipleSidesConfig()
        {
            // Sides starts empty rather than null, so a new instance enumerates to nothing; the
            // setter still accepts null.
            Sides = Enumerable.Empty<MultipleSideConfig>();
        }

        public bool Enabled { get; set; }

        public bool ShowText { get; set; }

        public bool ShowImage { get; set; }

        public IEnumerable <MultipleSideConfig> Sides { get; set; }

        public Font Font { get; set; }

        public string FontColor { get; set; }
    }
}
