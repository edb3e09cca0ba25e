/*
 * Settings for a consumer monitor promotion: start and end dates and times kept as strings, a
 * counter font, three thresholds each with its own font and background colors, a timeout and a
 * column count.
 */
using System.Xml.Serialization;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class DTConsumerMonitor
    {
        /// <summary>
        /// Dates and times are not parsed here, so any text is accepted.
        /// </summary>
        public string PromotionStartDate { get; set; }

        public string PromotionEndDate { get; set; }

        public string PromotionStartTime { get; set; }

        public string PromotionEndTime { get; set; }

        public Font TimeCounterFont { get; set; }

        /// <summary>
        /// Thresholds are independent ints; nothing here requires First below Second below Third.
        /// </summary>
        public int FirstPromotionThreshold { get; set; }

        public string FirstPromotionThresholdFontColor { get; set; }
        
        public string FirstPromotionThresholdBackgroundColor { get; set; }

        public int SecondPromotionThreshold { get; set; }

        public string SecondPromotionThresholdFontColor { get; set; }

        public string SecondPromotionThresholdBackgroundColor { get; set; }

        public int ThirdPromotionThreshold { get; set; }

        public string ThirdPromotionThresholdFontColor { get; set; }
        
        public string ThirdPromotionThresholdBackgroundColor { get; set; }

        public int Timeout { get; set; }
        
        public int Columns { get; set; }
    }
}
