/*
 * Builds the configuration view model returned to the display, choosing one of two builders by the
 * configured monitor type. ParseConfig finds the builder in a case-insensitive table, runs it and
 * stamps the upper-cased type on the result. The ORB builder copies OrbConfiguration settings,
 * derives a few values, parses the current schedule and collects the non-video image URLs of every
 * schedule. The mini builder copies MiniOrbConfiguration values as they are.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net.Http;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Plugin.ORB.Configuration.ViewModel;
using ZaldeVio.Plugin.ORB.Helpers;
using ZaldeVio.Plugin.ORB.Services;
using Media = ZaldeVio.Contracts.ORB.Configurations.Media;

namespace ZaldeVio.Plugin.ORB.Configuration
{
    [Export(typeof(IConfigurationParse))]
    public class ConfigurationParser : IConfigurationParse
    {
        [Import]
        internal OrbConfiguration OrbConfiguration;

        [Import]
        internal MiniOrbConfiguration MiniOrbConfiguration;

        [Import]
        internal WayOfWorkConfig WayOfWorkConfig;

        [Import]
        internal IScheduleParser ScheduleParser;

        [Import]
        internal IScheduleService ScheduleService;

        [Import]
        internal IHttpMediaDb HttpMediaDb;

        [Import]
        internal IMediaPathConverter MediaPathConverter;

        /// <summary>
        /// Keys ignore case, so "orb" and "Orb" pick the same builder; the delegates read the
        /// imported fields only when invoked, so building the table in the constructor, before MEF
        /// fills those fields, works.
        /// </summary>
        private readonly IDictionary<string, Func<ConfigurationViewModel>> _parserMonitorTypeStrategy;

        public ConfigurationParser()
        {
            _parserMonitorTypeStrategy = new Dictionary<string, Func<ConfigurationViewModel>>(StringComparer.InvariantCultureIgnoreCase)
            {
                {"MINIORB", ParseMiniOrbConfiguration},
                {"ORB", ParseOrbConfiguration}
            };
        }

        public ConfigurationViewModel ParseConfig()
        {
            if (!ExistsMonitorTypeStrategy(WayOfWorkConfig.MonitorType.Value))
            {
                throw new NotImplementedException(string.Format("Invalid monitor type: Monitor type '{0}' is not recognized and will be ignored.", WayOfWorkConfig.MonitorType.Value));
            }

            var configurationViewModel = _parserMonitorTypeStrategy[WayOfWorkConfig.MonitorType.Value]();

            // The lookup ignores case, so a configured "miniorb" is reported as "MINIORB".
            configurationViewModel.MonitorType = WayOfWorkConfig.MonitorType.Value.ToUpperInvariant();

            return configurationViewModel;
        }

        private bool ExistsMonitorTypeStrategy(string monitorType)
        {
            return _parserMonitorTypeStrategy.ContainsKey(monitorType);
        }

        private ORBConfigurationViewModel ParseOrbConfiguration()
        {
            // Marquee animation is on only when the side is anything but "right", in any case, and
            // the configured flag is set; Schedule comes from parsing the schedule service's
            // current schedule.
            return new ORBConfigurationViewModel
            {
                Side = OrbConfiguration.Side.Value,
                PixelsPerFrame = CalculatePixelPerFrame(OrbConfiguration.PixelsPerFrame.Value),
                PromoMessageDelayUpdateInSeconds = OrbConfiguration.PromoMessageDelayUpdateInSeconds.Value,
                MarqueeAnimation = IsNotRightSide(OrbConfiguration.Side.Value) && OrbConfiguration.MarqueeAnimation.Value,
                HeightChangeDurationInMilliseconds = CalculateHeightChangeDuration(),
                PromoAreaEnabled = OrbConfiguration.PromoAreaEnabled.Value,
                DefaultSlideTimeInSeconds = OrbConfiguration.DefaultSlideTimeInSeconds.Value,
                DesiredFrameRateProperty = OrbConfiguration.DesiredFrameRateProperty.Value,
                DesiredScreenIndex = OrbConfiguration.DesiredScreenIndex.Value,
                ShowMouseCursor = OrbConfiguration.ShowMouseCursor.Value,
                DisplayAlternateLanguage = OrbConfiguration.DisplayAlternateLanguage.Value,
                Schedule = ScheduleParser.Parser(ScheduleService.CurrentSchedule),
                Images = GetImagesORB(),
                AlternativeLanguageHorizontalAlignment = OrbConfiguration.Language.AlternativeLanguageHorizontalAlignment.Value,
                EnhancedBumpByTouchEnable = OrbConfiguration.EnhancedBumpByTouch.Enable.Value,
                EnhancedBumpByTouchCellFreeze = OrbConfiguration.EnhancedBumpByTouch.CellFreeze.Value
            };
        }

        private static bool IsNotRightSide(string side)
        {
            return !side.Equals("right", StringComparison.InvariantCultureIgnoreCase);
        }

        private List<string> GetImagesORB()
        {
            var images = new List<string>();

            // Each schedule contributes its main-area medias, promo-area medias, footer logo and
            // footer images; the logo is wrapped in a one-element array so it goes through the
            // same filter.
            foreach (ScheduleConfig schedule in OrbConfiguration.Schedules)
            {
                images.AddRange(GetImagesFromConfig(schedule.MainArea.Medias));
                images.AddRange(GetImagesFromConfig(schedule.PromoArea.Medias));
                images.AddRange(GetImagesFromConfig(new Media[] { schedule.PromoArea.Footer.Logo }));
                images.AddRange(GetImagesFromConfig(schedule.PromoArea.Footer.Images));
            }

            // Distinct drops repeated URLs, so an image used by several schedules or areas is
            // listed once.
            return images.Distinct().ToList();
        }

        private IEnumerable<string> GetImagesFromConfig(IEnumerable<Media> configMedias)
        {
            // Any media whose type is not "Video", ignoring case, is kept and turned into a URL
            // using the media database and the path converter.
            return configMedias
                .Where(media => !media.Type.Value.Equals("Video", StringComparison.InvariantCultureIgnoreCase))
                .Select(media => StringParameterHelper.GetMediaUrl(HttpMediaDb, MediaPathConverter, media));
        }

        private double CalculateHeightChangeDuration()
        {
            // Divides by 1000 in decimal, then converts to double: 1500 becomes 1.5 and 250
            // becomes 0.25.
            return Convert.ToDouble(((decimal)OrbConfiguration.HeightChangeDurationInMilliseconds.Value)/1000);
        }

        private MiniORBConfigurationViewModel ParseMiniOrbConfiguration()
        {
            return new MiniORBConfigurationViewModel
            {
                ORBTotalVisible = MiniOrbConfiguration.TotalVisibleOrders.Value,
                OrderReadyWarningInSeconds = MiniOrbConfiguration.OrderReadyWarningInSeconds.Value,
                OrderReadyRemovalDelayInSeconds = MiniOrbConfiguration.OrderReadyRemovalDelayInSeconds.Value,
                CheckDigitLength = MiniOrbConfiguration.CheckDigitLength.Value,
                DisplayTimeFeature = MiniOrbConfiguration.DisplayTimeFeature.Value,
                DesiredScreenIndex = MiniOrbConfiguration.DesiredScreenIndex.Value,
                ShowMouseCursor = MiniOrbConfiguration.ShowMouseCursor.Value,
                OrderStatus = MiniOrbConfiguration.OrderStatus.Value
            };
        }

        private static int CalculatePixelPerFrame(int pixels)
        {
            // Inverse mapping: 1 gives (10 - 0) * 3 = 30, 5 gives 18 and 10 gives 3, so each step
            // up lowers the result by 3; 11 gives 0.
            return (10 - (pixels - 1)) * 3;
        }
    }
}
