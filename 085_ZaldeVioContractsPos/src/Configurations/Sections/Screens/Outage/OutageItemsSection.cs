/*
 * Provides two fonts for outage items, a regular one and an alert one, under the keys Font and
 * AlertFont.
 */
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Sections;
using System.Drawing;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.Outage
{
    public class OutageItemsSection : ConfigurationSectionHolder
    {
        public FontSection Font;
        public FontSection AlertFont;


        public OutageItemsSection(string name, string description) : base(name, description)
        {
            this.Font = new FontSection("Font", "outageItemsFont")
            {
                Family = { DefaultValue = "ARIAL" },
                Size = { DefaultValue = "12px" },
                Weight  = {
                    DefaultValue = FontWeight.Bold.ToString()
                },
            };
            // The alert font has the same defaults as the regular font, ARIAL 12px bold, so alerts
            // look the same until configuration changes one of them.
            this.AlertFont = new FontSection("AlertFont", "outageItemsAlertFont")
            {
                Family = { DefaultValue = "ARIAL" },
                Size = { DefaultValue = "12px" },
                Weight = {
                    DefaultValue = FontWeight.Bold.ToString()
                },
            };
        }
    }
}
