using System.Collections.Generic;

namespace ZaldeVio.Plugin.ORB.Configuration.ViewModel
{
    /// <summary>
    /// The screen settings that ORBConfigurationController returns, written from ConfigurationParser.
    /// </summary>
    public abstract class ConfigurationViewModel
    {
        public string MonitorType { get; set; }
    }

    public class ORBConfigurationViewModel : ConfigurationViewModel
    {
        public string Side { get; set; }
        public int PixelsPerFrame { get; set; }
        public int PromoMessageDelayUpdateInSeconds { get; set; }
        public bool MarqueeAnimation { get; set; }
        public double HeightChangeDurationInMilliseconds { get; set; }
        public bool PromoAreaEnabled { get; set; }
        public int DefaultSlideTimeInSeconds { get; set; }
        public int DesiredFrameRateProperty { get; set; }
        public int DesiredScreenIndex { get; set; }
        public bool ShowMouseCursor { get; set; }
        public string DisplayAlternateLanguage { get; set; }
        public ScheduleViewModel Schedule { get; set; }
        public List<string> Images { get; set; }
        public string AlternativeLanguageHorizontalAlignment { get; set; }
        public bool EnhancedBumpByTouchEnable { get; set; }
        public int EnhancedBumpByTouchCellFreeze { get; set; }
    }

    public class MiniORBConfigurationViewModel : ConfigurationViewModel
    {
        public int ORBTotalVisible { get; set; }
        public int OrderReadyWarningInSeconds { get; set; }
        public int OrderReadyRemovalDelayInSeconds { get; set; }
        public int CheckDigitLength { get; set; }
        public bool DisplayTimeFeature { get; set; }
        public int DesiredScreenIndex { get; set; }
        public bool ShowMouseCursor { get; set; }
        public string OrderStatus { get; set; }
    }
}
