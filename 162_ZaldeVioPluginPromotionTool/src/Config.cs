/*
 * Declares the "PromotionTool" configuration section, with two string parameters that name the XML
 * files for the global and restaurant promotion databases, defaulting to promotion-db.xml and
 * restaurant-promotion-db.xml.
 */
using ZaldeVio.Framework.Configuration;


namespace ZaldeVio.Plugin.PromotionTool
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly StringParameter PromotionDbFileName;
        public readonly StringParameter RestaurantPromotionDbFileName;

        /// <summary>
        /// The base arguments give the section's name and its description.
        /// </summary>
        public Config() : base("PromotionTool", "Promotion Tool configuration section")
        {
            PromotionDbFileName = new StringParameter("PromotionDbFileName", "Name of the global promotion db XML file")
            {
                DefaultValue = "promotion-db.xml"
            };
            RestaurantPromotionDbFileName = new StringParameter("RestaurantPromotionDbFileName", "Name of the restaurant promotion db XML file")
            {
                DefaultValue = "restaurant-promotion-db.xml"
            };
        }
    }
}
