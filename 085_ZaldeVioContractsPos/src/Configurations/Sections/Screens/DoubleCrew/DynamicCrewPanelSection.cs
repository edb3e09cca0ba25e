/*
 * Configures a panel made of a text message and a single button, with a visibility flag that
 * defaults to true, so the panel shows unless configuration turns it off.
 */
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Sections;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.DoubleCrew
{
    public class DynamicCrewPanelSection : ConfigurationSectionHolder
    {
        public readonly BooleanParameter Visible;

        public readonly TextContainerSection Message;
        public readonly ButtonSection Button;

        public DynamicCrewPanelSection(string name, string description)
            : base(name, description)
        {
            this.Visible = new BooleanParameter("Visible", "Defines if the dynamic crew panel must be visible") { DefaultValue = true };

            this.Message = new TextContainerSection("Message", "Defines the message configuration");
            // No defaults are overridden here, so the button takes all of ButtonSection's
            // defaults.
            this.Button = new ButtonSection("Button", "Defines the button configuration");
        }
    }
}
