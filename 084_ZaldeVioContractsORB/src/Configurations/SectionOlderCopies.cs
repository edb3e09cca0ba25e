using System.Drawing;
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    /// <summary>
    /// These fields are not readonly, so a derived class or caller can replace the parameter
    /// objects, not only their values.
    /// </summary>
    public class BaseStyleSectionHolder : ConfigurationSectionHolder
    {
        public ColorParameter BackgroundColor = new ColorParameter("BackgroundColor", "Background Color value");
        /// <summary>
        /// Stored under the key "Color", not "TextColor".
        /// </summary>
        public ColorParameter TextColor = new ColorParameter("Color", "echnicalText Color value");

        public BaseStyleSectionHolder(string name, string description) : base(name, description)
        {
        }
    }

    public class MainArea : ConfigurationSectionHolder
    {
        public readonly ListSectionHolder<Media> Images = new ListSectionHolder<Media>("Images", "List of Images/Videos/Text to Show in Main area");

        public readonly Footer Footer = new Footer("Footer", "Footer Enabled in main area");

        public MainArea(string name, string description) : base(name, description)
        {
        }
    }
}
