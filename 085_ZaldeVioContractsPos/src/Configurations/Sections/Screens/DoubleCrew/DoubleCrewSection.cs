/*
 * Holds the settings of a panel with next, previous and serve buttons, a normal and an alert
 * display mode, and an automatic serve timeout. Each button reuses ButtonSection and overrides
 * only its default image, so colors and font keep ButtonSection's defaults.
 */
using System;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Sections;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.DoubleCrew
{
    public class DoubleCrewSection : ConfigurationSectionHolder
    {

        public readonly ButtonSection ButtonNext;
        public readonly ButtonSection ButtonPrevious;
        public readonly ButtonSection ButtonServe;

        public readonly DoubleCrewModeSection Normal;
        public readonly DoubleCrewModeSection Alert;

        public readonly IntParameter MaxTimeToAutoServe;



        public DoubleCrewSection(string name, string description)
            : base(name, description)
        {
            // The nested initializer sets DefaultValue on the Image parameter that ButtonSection's
            // constructor has just created; it does not replace that parameter.
            this.ButtonNext = new ButtonSection("ButtonNext", "Defines the button next configuration") { Image = { DefaultValue = "bt_next.png" } };
            this.ButtonPrevious = new ButtonSection("ButtonPrevious", "Defines the button previous configuration") { Image = { DefaultValue = "bt_previous.png" } };
            this.ButtonServe = new ButtonSection("ButtonServe", "Defines the button serve configuration") { Image = { DefaultValue = "bt_served.png" } };

            this.Normal = new DoubleCrewModeSection("Normal", "Defines the Normal state");
            this.Alert = new DoubleCrewModeSection("Alert", "Defines the Alert state");

            // 0 is both the default and MinValue. By the description, 0 disables auto-serve, and
            // 90 would serve an order after 90 seconds on the panel.
            this.MaxTimeToAutoServe = new IntParameter("MaxTimeToAutoServe", "This parameter defines the maximum number of seconds that an order can stay on the Double Crew Panel before being automatically served. The default value for this parameter is \"0\" (disabled). Any positive number is accepted as a valid value.") { DefaultValue = 0, MinValue=0 };

        }

    }
}
