/*
 * Describes one board layout selected by a schedule: an active flag, a time window, colours, a
 * font, and nested title, main, promo, footer and column sections. OrbConfiguration keeps these in
 * its "ListOfSchedules" list. The nested style sections get their colour defaults here, from
 * DefaultScheduleConfig constants passed to their constructors.
 */
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ORB.Configurations
{
    public class ScheduleConfig : ConfigurationSectionHolder
    {
        /// <summary>
        /// Each new schedule starts with an id of 0 unless a different value is stored.
        /// </summary>
        public readonly IntParameter Id = new IntParameter("Id", "Index value of Schedule")
        {
            DefaultValue = 0
        };

        public readonly BooleanParameter IsActive = new BooleanParameter("IsActive", "Schedule is Active")
        {
            DefaultValue = DefaultScheduleConfig.IsActive
        };

        public readonly Program Program = new Program("Program", "Program value schedule");

        /// <summary>
        /// ScheduleConfig derives from ConfigurationSectionHolder, not BaseStyleSectionHolder, so
        /// it declares its own BackgroundColor.
        /// </summary>
        public readonly ColorParameter BackgroundColor = new ColorParameter("BackgroundColor", "Background Color of the Schedule")
        {
            DefaultValue = DefaultScheduleConfig.BackgroundColor
        };

        public readonly ColorParameter ArrowColor = new ColorParameter("ArrowColor", "Arrow Color of the Schedule")
        {
            DefaultValue = DefaultScheduleConfig.ArrowColor
        };

        public readonly StringParameter Font = new StringParameter("Font", "ORB Font of the Schedule")
        {
            DefaultValue = DefaultScheduleConfig.Font
        };

        /// <summary>
        /// The field ColumnsBackgroundColor is stored under the key "OrderListBackgroundColor".
        /// </summary>
        public readonly ColorParameter ColumnsBackgroundColor = new ColorParameter("OrderListBackgroundColor", "Order List Background Color of the Schedule")
        {
            DefaultValue = DefaultScheduleConfig.ColumnsBackgroundColor
        };

        public readonly TitleSection Title = new TitleSection("Title", "Title Section", DefaultScheduleConfig.TitleBackgroundColor, DefaultScheduleConfig.TitleColor);
        public readonly MainArea MainArea = new MainArea("MainArea", "Main area for images");
        public readonly PromoSection PromoArea = new PromoSection("PromoArea", "Promo Section - Promo Image Area", DefaultScheduleConfig.PromoSectionMessageBackgroundColor, DefaultScheduleConfig.PromoSectionMessageColor);
        public readonly FooterMessageSection FooterMessage = new FooterMessageSection("FooterMessage", "In Store Message Section");

        /// <summary>
        /// Each element of this list is a ColumnConfig section.
        /// </summary>
        public readonly ListSectionHolder<ColumnConfig> Columns = new ListSectionHolder<ColumnConfig>("Columns", "List of the columns");

        public ScheduleConfig() : base("Schedule", "ORB Schedule")
        {
        }
    }
}
