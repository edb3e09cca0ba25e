/*
 * One text message for the promo area, with defaults for its display time and text colour.
 */
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class PromoMessage : BaseStyleSectionHolder
    {
        /// <summary>
        /// Stored under the key "Name" with a media-style description, which is the same key Media
        /// uses for its name or URL.
        /// </summary>
        public readonly StringParameter Text = new StringParameter("Name", "Name/Url of media")
        {
            DefaultValue = DefaultPromoMessage.Text
        };

        /// <summary>
        /// Its default is the same constant that OrbConfiguration.PromoMessageDelayUpdateInSeconds
        /// uses.
        /// </summary>
        public readonly IntParameter Seconds = new IntParameter("Seconds", "Seconds to time delay")
        {
            DefaultValue = DefaultOrbConfig.PromoMessageDelayUpdateInSeconds
        };

        public PromoMessage() : base("Message", "Message of promo area")
        {
            TextColor.DefaultValue = DefaultPromoMessage.Color;
        }
    }
}
