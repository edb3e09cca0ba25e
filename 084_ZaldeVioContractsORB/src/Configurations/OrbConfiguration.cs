/*
 * Declares the settings section named "ORB" for the full order board. It covers display and
 * animation settings, promo-area switches, language sections and a list of per-schedule layouts.
 * Each field is a readonly parameter or nested section created by its initializer, with defaults
 * taken mostly from DefaultOrbConfig. Each item in the Schedules list is a ScheduleConfig that
 * carries its own title, promo, footer and column settings, so most of the visual layout sits
 * below this section rather than in it.
 */
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class OrbConfiguration : ConfigurationSectionHolder
    {
        public readonly StringParameter RestaurantArea = new StringParameter("RestaurantArea", "Area of the restaurant")
        {
            DefaultValue = DefaultOrbConfig.RestaurantArea
        };

        /// <summary>
        /// Stored under the key "ListOfSchedules", not "Schedules"; each element is a
        /// ScheduleConfig whose own section name is "Schedule".
        /// </summary>
        public readonly ListSectionHolder<ScheduleConfig> Schedules = new ListSectionHolder<ScheduleConfig>("ListOfSchedules", "list of the schedules");

        /// <summary>
        /// Its description expects "Left" or "Right", but as a plain string parameter nothing here
        /// limits it to those two values.
        /// </summary>
        public readonly StringParameter Side = new StringParameter("Side", "Side of main area schedule is configured, Left or Right")
        {
            DefaultValue = DefaultOrbConfig.Side
        };

        public readonly IntParameter PixelsPerFrame = new IntParameter("PixelsPerFrame", "Show Pixels Pe rFrame")
        {
            DefaultValue = DefaultOrbConfig.PixelsPerFrame
        };

        public readonly IntParameter PromoMessageDelayUpdateInSeconds = new IntParameter("PromoMessageDelayUpdateInSeconds", "Show Promo Message Delay Update In Seconds")
        {
            DefaultValue = DefaultOrbConfig.PromoMessageDelayUpdateInSeconds
        };

        public readonly BooleanParameter MarqueeAnimation = new BooleanParameter("MarqueeAnimation", "Show Marquee Animation")
        {
            DefaultValue = DefaultOrbConfig.MarqueeAnimation
        };

        public readonly IntParameter HeightChangeDurationInMilliseconds = new IntParameter("HeightChangeDurationInMilliseconds", "Show Height Change Duration In Milliseconds")
        {
            DefaultValue = DefaultOrbConfig.HeightChangeDurationInMilliseconds
        };

        public readonly BooleanParameter PromoAreaEnabled = new BooleanParameter("PromoAreaEnabled", "Show Promo Area Enabled")
        {
            DefaultValue = DefaultOrbConfig.PromoAreaEnabled
        };

        public readonly IntParameter DefaultSlideTimeInSeconds = new IntParameter("DefaultSlideTimeInSeconds", "Show Default Slide Time In Seconds")
        {
            DefaultValue = DefaultOrbConfig.DefaultSlideTimeInSeconds
        };

        public readonly IntParameter DesiredFrameRateProperty = new IntParameter("DesiredFrameRateProperty", "Show Desired Frame Rate Property")
        {
            DefaultValue = DefaultOrbConfig.DesiredFrameRateProperty
        };

        public readonly IntParameter DesiredScreenIndex = new IntParameter("DesiredScreenIndex", "Show Desired Screen Index")
        {
            DefaultValue = DefaultOrbConfig.DesiredScreenIndex
        };

        public readonly BooleanParameter ShowMouseCursor = new BooleanParameter("ShowMouseCursor", "Show Mouse Cursor")
        {
            DefaultValue = DefaultOrbConfig.ShowMouseCursor
        };

        /// <summary>
        /// Its default comes from DefaultLanguage, not from DefaultOrbConfig like its neighbours.
        /// </summary>
        public readonly StringParameter DisplayAlternateLanguage = new StringParameter("DisplayAlternateLanguage", "Show Display Alternate Language")
        {
            DefaultValue = DefaultLanguage.DisplayAlternateLanguage
        };

        public readonly StringParameter ServiceOrbHeader = new StringParameter("ServiceOrbHeader", "Service ORB Header")
        {
            DefaultValue = ""
        };

        /// <summary>
        /// Language and EnhancedBumpByTouch are nested sections built only with a name and a
        /// description, so any defaults they have are set inside their own types.
        /// </summary>
        public readonly Language Language = new Language("Language", "Language Display");
        public readonly EnhancedBumpByTouch EnhancedBumpByTouch = new EnhancedBumpByTouch("EnhancedBumpByTouch", "EnhancedBumpByTouch");

        /// <summary>
        /// Uses the same key, default of 2 and minimum of 1 as MiniOrbConfiguration. The two copies
        /// sit under different section names, "ORB" and "MINIORB", and are set independently.
        /// </summary>
        public readonly IntParameter OrderIdDigits = new IntParameter("OrderIdDigits", "Quantity of the rightmost digits of the order number to be displayed on ORB")
        {
            DefaultValue = 2,
            MinValue = 1
        };

        /// <summary>
        /// Built without a DefaultValue, as in the mini-board section.
        /// </summary>
        public readonly StringParameter RegisterMapping = new StringParameter("RegisterMapping", "This parameter relates a register number to a register ID. The register ID is part of the order number shown in ORB");

        public OrbConfiguration() : base("ORB", "ORB Configurations")
        {
        }

    }
}
