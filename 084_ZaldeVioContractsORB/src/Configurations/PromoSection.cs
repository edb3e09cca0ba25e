/*
 * Style section for a schedule's promo area. It holds a list of promo messages, a list of media
 * items and a footer, and ScheduleConfig supplies its background and text colour defaults through
 * the constructor.
 */
using System.Drawing;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class PromoSection : BaseStyleSectionHolder
    {
        public readonly ListSectionHolder<PromoMessage> Messages = new ListSectionHolder<PromoMessage>("Messages", "Messages of the Promo Area");
        public readonly ListSectionHolder<Media> Medias = new ListSectionHolder<Media>("Medias", "List of images/videos/message to show in promo area");
        public readonly Footer Footer = new Footer("Footer", "Footer Area - Promo Area Enable");

        public PromoSection(string name, string description, Color backgroundColor, Color textColor) : base(name, description)
        {
            // Replaces the defaults of the colour parameters inherited from BaseStyleSectionHolder
            // with the constructor arguments.
            BackgroundColor.DefaultValue = backgroundColor;
            TextColor.DefaultValue = textColor;
        }
    }
}
