/*
 * Builds the configuration sections for one order-display monitor of a service from the plugin's
 * stored settings, choosing how to build them by monitor type. Setup must run first: it stores the
 * plugin and media repository manager, and every later method reads them. BuildConfiguration
 * writes and commits a WAYOFWORK section, merges filter permissions, then fills a second builder
 * through the ORB or MINIORB strategy and commits it. The ORB strategy also builds a lazily
 * produced list of schedules from numbered "Schedule.N" sections, each with numbered columns,
 * media lists, a logo and promo messages. Commit finally commits the merged filter permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Configurations.DefaultParameters;
using ZaldeVio.Contracts.ORB.Extensions;
using ZaldeVio.Contracts.ORB.Helpers;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.ORB.Extensions;
using ZaldeVio.Extension.Np6Integrator.ORB.Services;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices.I18N;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Configurations
{
    /// <summary>
    /// Exported through MEF as the IConfigurationParser; its I18N and FilterPermission imports are
    /// filled by composition, not by the constructor.
    /// </summary>
    [Export(typeof(IConfigurationParser))]
    public class ConfigurationParser : IConfigurationParser
    {
        #region Private Attributes

        /// <summary>
        /// Plugin handed over in Setup; it stays null until then, and almost every build path
        /// dereferences it.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Supplies the service header text and the promo message texts.
        /// </summary>
        [Import]
        internal II18N I18N;

        /// <summary>
        /// Prepared in Setup, merged for each built service and committed by Commit, so the three
        /// calls must come in that order.
        /// </summary>
        [Import]
        internal IFilterPermission FilterPermission;

        /// <summary>
        /// Maps a monitor type to the method that fills its section builder; the case-insensitive
        /// comparer lets "orb", "Orb" and "ORB" all select ParseOrbConfiguration.
        /// </summary>
        private readonly IDictionary<string, Action<ICommitableConfigurationSectionBuilder, string>> _parserMonitorTypeStrategy;
        /// <summary>
        /// Set in Setup; CreateMedia registers each media file's directory with it.
        /// </summary>
        private IMediaDbManager _mediaDbManager;

        #endregion Private Attributes

        public ConfigurationParser()
        {
            // Only these two monitor types have a strategy; any other type makes
            // BuildConfiguration throw.
            _parserMonitorTypeStrategy = new Dictionary<string, Action<ICommitableConfigurationSectionBuilder, string>>(StringComparer.InvariantCultureIgnoreCase)
            {
                { "MINIORB", ParseMiniOrbConfiguration },
                { "ORB", ParseOrbConfiguration }
            };
        }

        #region Methods

        /// <summary>
        /// The WAYOFWORK section is written and committed, and permissions merged, before the
        /// monitor type is checked, so an unknown type still leaves those behind and throws
        /// NotImplementedException without committing the monitor section.
        /// </summary>
        public void BuildConfiguration(string monitorType, string service)
        {
            CreateWayOfWorkConfiguration(_instance, service);
            FilterPermission.Merge(service, monitorType);

            // The builder is created before validation; when the type is unknown it is dropped
            // without Commit.
            var mediaConfigurationBuilder = _instance.CreateConfigurationSectionBuilder(monitorType, service);

            if (!ExistsMonitorTypeStrategy(monitorType))
            {
                throw new NotImplementedException(string.Format("Invalid monitor type: Monitor type '{0}' is not recognized and will be ignored.", monitorType));
            }

            // The strategy only fills the builder; nothing it sets is written until the Commit
            // below.
            _parserMonitorTypeStrategy[monitorType].Invoke(mediaConfigurationBuilder, service);

            mediaConfigurationBuilder.Commit();
        }

        private bool ExistsMonitorTypeStrategy(string monitorType)
        {
            return _parserMonitorTypeStrategy.ContainsKey(monitorType);
        }

        /// <summary>
        /// Fills the ORB monitor section: the schedule list, the ORB and UserInterface service
        /// sections, the Language subsection, the header translation and the EnhancedBumpByTouch
        /// subsection.
        /// </summary>
        private void ParseOrbConfiguration(ICommitableConfigurationSectionBuilder builder, string service)
        {
            // The list callback runs SetScheduleConfig, which reads the numbered Schedule sections
            // of the service and builds one list entry per schedule.
            builder.ForListSubSection(
                "ListOfSchedules",
                sectionBuilder => SetScheduleConfig(sectionBuilder, service, _instance));

            // Copies the parameters listed in MapOrbSection out of the service's "ORB" section,
            // matching the section name without regard to case.
            builder.FromServiceConfigurationUsingSectionComparer(
                service,
                "ORB",
                MapOrbSection,
                StringComparer.InvariantCultureIgnoreCase);

            builder.FromServiceConfigurationUsingSectionComparer(
                service,
                "UserInterface",
                MapUserInterfaceSection,
                StringComparer.InvariantCultureIgnoreCase);

            // Language is built from ALRIDEXRedesign and Store.wide settings rather than from the
            // service sections mapped above.
            MapLanguage(builder, service);
            MapTranslantions(builder);
            CreateEnhancedBumpByTouch(builder);
        }

        /// <summary>
        /// Fills the MINIORB monitor section: it has no schedules, language or bump-by-touch parts,
        /// only the two mapped service sections, the auto-bump interval and the header translation.
        /// </summary>
        private void ParseMiniOrbConfiguration(ICommitableConfigurationSectionBuilder builder, string service)
        {
            builder.FromServiceConfigurationUsingSectionComparer(
                service,
                "MINIORB",
                MapMiniOrbSection,
                StringComparer.InvariantCultureIgnoreCase);

            builder.FromServiceConfigurationUsingSectionComparer(
                service,
                "UserInterface",
                MapUserInterfaceSection,
                StringComparer.InvariantCultureIgnoreCase);

            SetAutoBumpInterval(builder);
            MapTranslantions(builder);
        }

        /// <summary>
        /// Must be called before BuildConfiguration; it stores the plugin and media manager and
        /// hands the plugin to FilterPermission.
        /// </summary>
        public void Setup(INp6IntegratorPlugin instance, IMediaDbManager mediaDbManager)
        {
            _instance = instance;
            FilterPermission.Setup(instance);
            _mediaDbManager = mediaDbManager;
        }

        /// <summary>
        /// Only the filter permissions are committed here; monitor and WAYOFWORK sections are
        /// committed inside BuildConfiguration.
        /// </summary>
        public void Commit()
        {
            FilterPermission.Commit();
        }

        /// <summary>
        /// Reads autoBumpTime from the Presentation/AlridexOptions settings, falling back to the
        /// default as a string when absent, and stores it divided by
        /// DefaultMiniOrbConfig.TimeConstant.
        /// </summary>
        private void SetAutoBumpInterval(IConfigurationSectionBuilder builder)
        {
            int autoBumpConfig;
            // A value that does not parse as an int leaves autoBumpConfig at 0, so the parameter
            // becomes "0".
            int.TryParse(_instance.GetConfigurationParam("Presentation", "AlridexOptions", "autoBumpTime", DefaultMiniOrbConfig.AutoBumpOrdersInMinutes.ToString()), out autoBumpConfig);
            // Integer division drops the remainder: with a divisor of 60, a stored 130 would give
            // "2".
            string miniOrbUnit = (autoBumpConfig/ DefaultMiniOrbConfig.TimeConstant).ToString();
            builder.SetParameter("AutoBumpOrdersInMinutes", miniOrbUnit);
        }

        /// <summary>
        /// Takes the ORB section of the service under ALRIDEXRedesign, builds a Language object
        /// from it and copies that object's parameters into a "Language" subsection.
        /// </summary>
        private void MapLanguage(IConfigurationSectionBuilder builder, string service)
        {
            var orbSection = _instance.GetConfigurationSectionParametersFromService(service, "ALRIDEXRedesign", "ORB");
            var language = CreateLanguage(orbSection);
            builder.ForSubSection("Language",
                                  build =>
                                  {
                                      build.CopyParametersFrom(language);
                                  });
        }

        /// <summary>
        /// Combines the Localization language and country into the main language, takes the
        /// alternate-language flag from the ORB section, and picks the alternate text alignment.
        /// </summary>
        private Language CreateLanguage(IDictionary<string, string> orbSection)
        {
            var countryLanguage = _instance.GetConfigurationParam("ALRIDEXRedesign", "Localization", "countryId", "");
            var languageLanguage = _instance.GetConfigurationParam("ALRIDEXRedesign", "Localization", "language", "");
            var alternativeLanguage = _instance.GetConfigurationParam("Store.wide", "Localization", "alternativeLanguage", DefaultLanguage.AlternativeLanguageHorizontalAlignment);

            // MainLanguage is "language_country" when a country is set, e.g. "en" and "US" give
            // "en_US"; with a blank country it is the language alone.
            Language language = new Language
             {
                 MainLanguage =
                 {
                     Value = string.IsNullOrWhiteSpace(countryLanguage) ? languageLanguage : string.Format("{0}_{1}", languageLanguage, countryLanguage)
                 },
                 DisplayAlternateLanguage =
                 {
                     ValueString = orbSection != null ? orbSection.GetValueOrDefault("displayAlternateLanguage", DefaultLanguage.DisplayAlternateLanguage) : null
                 },
                AlternativeLanguageHorizontalAlignment =
                {
                    ValueString =  alternativeLanguage == "ar" ? "Right" : DefaultLanguage.AlternativeLanguageHorizontalAlignment
                }
            };

            return language;
        }

        /// <summary>
        /// Fills an "EnhancedBumpByTouch" subsection from the ALRIDEXRedesign settings section of
        /// the same name, using the defaults given in MapEnhancedByTouchSection.
        /// </summary>
        private static void CreateEnhancedBumpByTouch(IConfigurationSectionBuilder builder)
        {
            builder.ForSubSection("EnhancedBumpByTouch",
                                  sectionBuilder =>
                                  {
                                      sectionBuilder.FromConfiguration(
                                          "ALRIDEXRedesign",
                                          "EnhancedBumpByTouch",
                                          MapEnhancedByTouchSection);
                                  });
        }

        /// <summary>
        /// Writes a separate section under the fixed type "WAYOFWORK" for the service and commits
        /// it at once, independent of the monitor section built afterwards.
        /// </summary>
        private static void CreateWayOfWorkConfiguration(INp6IntegratorPlugin instance, string service)
        {
            var mediaConfigurationBuilder = instance.CreateConfigurationSectionBuilder("WAYOFWORK", service);
            mediaConfigurationBuilder.FromServiceConfigurationUsingSectionComparer(
                service,
                "WayOfWork",
                MapWayOfWork,
                StringComparer.InvariantCultureIgnoreCase);

            mediaConfigurationBuilder.Commit();
        }

        /// <summary>
        /// Copies the stored "monitorType" value into the "MonitorType" parameter.
        /// </summary>
        internal static void MapWayOfWork(IConfigurationSectionMapper sectionMapper)
        {
            sectionMapper.MapParameter(
                "monitorType",
                "MonitorType");
        }

        /// <summary>
        /// Sets ServiceOrbHeader from the translation of RES_SERVICE_ORB_HEADER, with an empty
        /// string passed as the fallback.
        /// </summary>
        internal void MapTranslantions(IConfigurationSectionBuilder builder)
        {
            builder.SetParameter(
                    "ServiceOrbHeader",
                    I18N.GetTranslation("RES_SERVICE_ORB_HEADER", ""));
        }

        /// <summary>
        /// Maps MINIORB source parameter names (first) to section parameter names (second); only
        /// ORBTotalVisible is renamed, to TotalVisibleOrders.
        /// </summary>
        internal static void MapMiniOrbSection(IConfigurationSectionMapper sectionMapper)
        {
            sectionMapper.MapParameter(
                "ORBTotalVisible",
                "TotalVisibleOrders");

            sectionMapper.MapParameter(
                "OrderReadyWarningInSeconds",
                "OrderReadyWarningInSeconds");

            sectionMapper.MapParameter(
                "OrderReadyRemovalDelayInSeconds",
                "OrderReadyRemovalDelayInSeconds");

            sectionMapper.MapParameter(
                "CheckDigitLength",
                "CheckDigitLength");

            sectionMapper.MapParameter(
                "DisplayTimeFeature",
                "DisplayTimeFeature");

            sectionMapper.MapParameter(
                "DesiredScreenIndex",
                "DesiredScreenIndex");

            sectionMapper.MapParameter(
                "ShowMouseCursor",
                "ShowMouseCursor");

            sectionMapper.MapParameter(
                "MiniORBGroup",
                "MiniORBGroup");
        }

        /// <summary>
        /// Maps ORB source parameter names to section names; StyleName becomes Side and
        /// displayAlternateLanguage is recased, the rest keep their names.
        /// </summary>
        internal static void MapOrbSection(IConfigurationSectionMapper sectionMapper)
        {
            sectionMapper.MapParameter(
                "StyleName",
                "Side");

            sectionMapper.MapParameter(
                "PixelsPerFrame",
                "PixelsPerFrame");

            sectionMapper.MapParameter(
                "PromoMessageDelayUpdateInSeconds",
                "PromoMessageDelayUpdateInSeconds");

            sectionMapper.MapParameter(
                "MarqueeAnimation",
                "MarqueeAnimation");

            sectionMapper.MapParameter(
                "HeightChangeDurationInMilliseconds",
                "HeightChangeDurationInMilliseconds");

            sectionMapper.MapParameter(
                "PromoAreaEnabled",
                "PromoAreaEnabled");

            sectionMapper.MapParameter(
                "DefaultSlideTimeInSeconds",
                "DefaultSlideTimeInSeconds");

            sectionMapper.MapParameter(
                "DesiredFrameRateProperty",
                "DesiredFrameRateProperty");

            sectionMapper.MapParameter(
                "DesiredScreenIndex",
                "DesiredScreenIndex");

            sectionMapper.MapParameter(
                "ShowMouseCursor",
                "ShowMouseCursor");

            sectionMapper.MapParameter(
                "displayAlternateLanguage",
                "DisplayAlternateLanguage");
        }

        /// <summary>
        /// Third arguments are fallbacks: bump by touch is off ("false") and CellFreeze is "5" when
        /// the settings section lacks these keys.
        /// </summary>
        internal static void MapEnhancedByTouchSection(IConfigurationSectionMapper sectionMapper)
        {
            sectionMapper.MapParameter(
                "enhancedBumpByTouchEnable",
                "Enable",
                "false");

            sectionMapper.MapParameter(
                "enhancedBumpByTouchCellFreeze",
                "CellFreeze",
                "5");
        }

        /// <summary>
        /// Copies the UserInterface values used by both monitor types; OrderIDDigits is recased to
        /// OrderIdDigits.
        /// </summary>
        internal static void MapUserInterfaceSection(IConfigurationSectionMapper sectionMapper)
        {
            sectionMapper.MapParameter(
                "OrderIDDigits",
                "OrderIdDigits");

            sectionMapper.MapParameter(
                "RegisterMapping",
                "RegisterMapping");
        }

        /// <summary>
        /// Builds the main area: a "Medias" list with one entry per media, then the area's own
        /// parameters.
        /// </summary>
        private static void BuildMainArea(IConfigurationSectionBuilder build, ScheduleConfig schedule)
        {
            build.ForListSubSection("Medias",
                builder => builder.FromCustomEntity(() => schedule.MainArea.Medias,
                                                    (buildinto, media) => buildinto.CopyParametersFrom(media)));

            build.CopyParametersFrom(schedule.MainArea);
        }

        /// <summary>
        /// Builds the promo area: its own parameters, the "Footer" subsection, then the "Messages"
        /// and "Medias" lists.
        /// </summary>
        private static void BuildPromoArea(IConfigurationSectionBuilder build, ScheduleConfig schedule)
        {
            build.CopyParametersFrom(schedule.PromoArea);
            build.ForSubSection("Footer",
                              buildFooter =>
                              {
                                  BuildPromoAreaFooter(schedule, buildFooter);
                              });

            build.ForListSubSection("Messages",
                                    builder => builder.FromCustomEntity(
                                               () => schedule.PromoArea.Messages,
                                               (buildinto, message) => buildinto.CopyParametersFrom(message)));
            build.ForListSubSection("Medias",
                                    builder => builder.FromCustomEntity(
                                               () => schedule.PromoArea.Medias,
                                               (buildinto, media) => buildinto.CopyParametersFrom(media)));
        }

        /// <summary>
        /// Builds the footer: its parameters, a "Logo" subsection and an "Images" list filled from
        /// the footer images.
        /// </summary>
        private static void BuildPromoAreaFooter(ScheduleConfig schedule, IConfigurationSectionBuilder build)
        {
            build.CopyParametersFrom(schedule.PromoArea.Footer);
            build.ForSubSection("Logo",
                                buildLogo =>
                                {
                                    buildLogo.CopyParametersFrom(schedule.PromoArea.Footer.Logo);
                                });
            build.ForListSubSection("Images",
                                    builder => builder.FromCustomEntity(
                                               () => schedule.PromoArea.Footer.Images,
                                               (buildinto, media) => buildinto.CopyParametersFrom(media)));
        }

        /// <summary>
        /// Supplies the schedule list through a factory, so CreateNewScheduleConfigList runs when
        /// the builder asks for the entities; each schedule then gets its own parameters and the
        /// subsections Title, FooterMessage, Program, MainArea, PromoArea and the Columns list.
        /// </summary>
        private void SetScheduleConfig(IConfigurationListSectionBuilder sectionBuilder, string service, INp6IntegratorPlugin instance)
        {
            sectionBuilder.FromCustomEntity(
                () => CreateNewScheduleConfigList(service, instance),
                (builder, schedule) =>
                {
                    builder.CopyParametersFrom(schedule);
                    builder.ForSubSection("Title",
                                          build =>
                                          {
                                              build.CopyParametersFrom(schedule.Title);
                                          });

                    builder.ForSubSection("FooterMessage",
                                          build =>
                                          {
                                              build.CopyParametersFrom(schedule.FooterMessage);
                                          });

                    builder.ForSubSection("Program",
                                          build =>
                                          {
                                              build.CopyParametersFrom(schedule.Program);
                                          });

                    builder.ForSubSection("MainArea",
                                          build =>
                                          {
                                              BuildMainArea(build, schedule);
                                          });

                    builder.ForSubSection("PromoArea",
                                          build =>
                                          {
                                              BuildPromoArea(build, schedule);
                                          });

                    // Each column entry is built by SetColumnConfig.
                    builder.ForListSubSection("Columns",
                                              listSectionBuilder =>
                                              {
                                                  listSectionBuilder.FromCustomEntity(
                                                      () => schedule?.Columns,
                                                      SetColumnConfig);
                                              });
                });
        }

        /// <summary>
        /// Copies a column's parameters and its nested sections; SeparatorSection sits inside
        /// OrderItem, while the bottom, right and top separators are direct subsections of the
        /// column.
        /// </summary>
        private static void SetColumnConfig(IConfigurationSectionBuilder configurationSectionBuilder, ColumnConfig column)
        {
            configurationSectionBuilder.CopyParametersFrom(column);
            configurationSectionBuilder.ForSubSection("InstructionArea",
                                                      builder =>
                                                      {
                                                          builder.CopyParametersFrom(column.InstructionArea);
                                                      });

            configurationSectionBuilder.ForSubSection("OrderItem",
                                                      builder =>
                                                      {
                                                          builder.CopyParametersFrom(column.OrderItem);
                                                          builder.ForSubSection("SeparatorSection",
                                                              sectionBuilder =>
                                                              {
                                                                  sectionBuilder.CopyParametersFrom(column.OrderItem.Separator);
                                                              });
                                                      });

            configurationSectionBuilder.ForSubSection("OrderSeparatorBottom",
                                builder =>
                                {
                                    builder.CopyParametersFrom(column.SeparatorBottom);
                                });

            configurationSectionBuilder.ForSubSection("OrderSeparatorRight",
                                builder =>
                                {
                                    builder.CopyParametersFrom(column.SeparatorRight);
                                });

            configurationSectionBuilder.ForSubSection("OrderSeparatorTop",
                                builder =>
                                {
                                    builder.CopyParametersFrom(column.SeparatorTop);
                                });
        }

        /// <summary>
        /// Reads "Schedule.0", "Schedule.1" and onward until a section is missing or empty, so
        /// numbering must have no gaps: with Schedule.0 and Schedule.2 only Schedule.0 is read. The
        /// ORB section is read once and shared by every schedule and column.
        /// </summary>
        private IEnumerable<ScheduleConfig> CreateNewScheduleConfigList(string service, INp6IntegratorPlugin instance)
        {
            var countSchedule = 0;
            var listScheduleConfig = new List<ScheduleConfig>();
            var orbSection = instance.GetServiceSectionParametersUsingSectionComparer(service, "ORB", StringComparer.InvariantCultureIgnoreCase);

            var scheduleSection = instance.GetServiceSectionParametersUsingSectionComparer(
                service,
                string.Format("Schedule.{0}", countSchedule),
                StringComparer.InvariantCultureIgnoreCase);

            // No first schedule section means no schedules are read; ValidateDefaultSchedule then
            // supplies one default schedule with one default column.
            if (scheduleSection == null || scheduleSection.Count <= 0)
            {
                return ValidateDefaultSchedule(listScheduleConfig);
            }

            do
            {
                var scheduleConfig =
                    CreateNewScheduleConfigItem(scheduleSection, orbSection, countSchedule, service);
                var column = 0;

                // Columns are counted from 0 while any key of the schedule section starts with
                // "Column.N"; the first index with no such key ends the scan.
                while (scheduleSection.Keys.Any(key => key.StartsWith(string.Format("Column.{0}", column))))
                {
                    var columnConfig = CreateNewColumnConfig(column, scheduleSection, orbSection);
                    scheduleConfig.Columns.Elements.Add(columnConfig);
                    column++;
                }

                listScheduleConfig.Add(scheduleConfig);
                countSchedule++;
                scheduleSection = instance.GetServiceSectionParametersUsingSectionComparer(
                    service,
                    string.Format("Schedule.{0}", countSchedule),
                    StringComparer.InvariantCultureIgnoreCase);
            } while (scheduleSection != null && scheduleSection.Count > 0);

            // Every result passes through ValidateDefaultSchedule, so callers always receive at
            // least one schedule.
            return ValidateDefaultSchedule(listScheduleConfig);
        }

        /// <summary>
        /// Guarantees a non-empty list whose first schedule has at least one column: an empty list
        /// gets a new schedule with one default column, a first schedule with no columns gets one
        /// default column, and a valid list is returned unchanged. The collection passed in is
        /// modified and returned.
        /// </summary>
        private static IEnumerable<ScheduleConfig> ValidateDefaultSchedule(ICollection<ScheduleConfig> listScheduleConfig)
        {
            if (listScheduleConfig.Any() && listScheduleConfig.First().Columns.Any())
            {
                return listScheduleConfig;
            }

            if (listScheduleConfig.Count > 0)
            {
                listScheduleConfig.First().Columns.Elements.Add(new ColumnConfig());
            }
            else
            {
                var scheduleConfig = new ScheduleConfig();
                scheduleConfig.Columns.Elements.Add(new ColumnConfig());
                listScheduleConfig.Add(scheduleConfig);
            }

            return listScheduleConfig;
        }

        /// <summary>
        /// Builds one schedule from its section, taking each value by key with a default from
        /// DefaultScheduleConfig; the Id is the schedule's index in the Schedule.N numbering.
        /// </summary>
        private ScheduleConfig CreateNewScheduleConfigItem(IDictionary<string, string> scheduleSection, IDictionary<string, string> orbSection, int countSchedule, string service)
        {
            var scheduleConfig = new ScheduleConfig
            {
                Id =
                {
                    Value = countSchedule
                },
                BackgroundColor =
                {
                    ValueString = scheduleSection.GetValueOrDefault("BackgroundColor", DefaultScheduleConfig.BackgroundColor.Name)
                },
                ArrowColor =
                {
                    ValueString = scheduleSection.GetValueOrDefault("ArrowColor", DefaultScheduleConfig.ArrowColor.Name)
                },
                Font =
                {
                    ValueString = scheduleSection.GetValueOrDefault("ORBFont", DefaultScheduleConfig.Font)
                },
                ColumnsBackgroundColor =
                {
                    ValueString = scheduleSection.GetValueOrDefault("OrderListBackgroundColor", DefaultScheduleConfig.ColumnsBackgroundColor.Name)
                },
                IsActive =
                {
                    ValueString = scheduleSection.GetValueOrDefault("isActive", DefaultScheduleConfig.IsActive)
                }
            };

            // Fills Program from the schedule's "value" key.
            SetScheduleProgram(scheduleSection, scheduleConfig);

            // The promo delay is read from the ORB section and applied only to the footer images
            // and the promo messages; main and promo area media get no shared delay, so their
            // seconds come from each entry or the media default.
            var promoMessageDelayUpdateInSeconds = orbSection.GetValueOrDefault("PromoMessageDelayUpdateInSeconds", DefaultOrbConfig.PromoMessageDelayUpdateInSeconds.ToString());

            // Each of these media calls reads the localized image section again, as does SetLogo.
            SetImagesArea(scheduleSection, countSchedule, scheduleConfig.MainArea.Medias.Elements, service, "MainImageArea");
            SetImagesArea(scheduleSection, countSchedule, scheduleConfig.PromoArea.Medias.Elements, service, "PromoImageArea");
            SetImagesArea(scheduleSection, countSchedule, scheduleConfig.PromoArea.Footer.Images.Elements, service, "PromoImages", promoMessageDelayUpdateInSeconds);
            SetLogo(scheduleConfig.PromoArea.Footer.Logo, service, scheduleSection, countSchedule);

            // The logo type comes from the schedule's plain "Type" key, not from the logo's name.
            scheduleConfig.PromoArea.Footer.Logo.Type.ValueString = scheduleSection.GetValueOrDefault("Type", DefaultMedia.Type);
            // The footer's active flag comes from PromoAreaEnabled in the ORB section, the same
            // key MapOrbSection copies into the monitor section.
            scheduleConfig.PromoArea.Footer.IsActive.ValueString = orbSection.GetValueOrDefault("PromoAreaEnabled", DefaultFooter.IsActive);
            // PromoMessageTextColor feeds both each message's colour and the promo area's text
            // colour below, but with different defaults when the key is absent.
            SetPromoAreaMessages(scheduleConfig, promoMessageDelayUpdateInSeconds, countSchedule, scheduleSection.GetValueOrDefault("PromoMessageTextColor", DefaultPromoMessage.Color.Name));
            scheduleConfig.PromoArea.BackgroundColor.ValueString = scheduleSection.GetValueOrDefault("PromoBackgroundColor", DefaultScheduleConfig.PromoSectionMessageBackgroundColor.Name);
            scheduleConfig.PromoArea.TextColor.ValueString = scheduleSection.GetValueOrDefault("PromoMessageTextColor", DefaultScheduleConfig.PromoSectionMessageColor.Name);
            scheduleConfig.Title.BackgroundColor.ValueString = scheduleSection.GetValueOrDefault("DefaultTitleBackgroundColor", DefaultScheduleConfig.TitleBackgroundColor.Name);
            scheduleConfig.Title.TextColor.ValueString = scheduleSection.GetValueOrDefault("DefaultTitleTextColor", DefaultScheduleConfig.TitleColor.Name);
            scheduleConfig.Title.Message.ValueString = scheduleSection.GetValueOrDefault("DefaultTitle", DefaultScheduleConfig.TitleText);
            scheduleConfig.FooterMessage.BackgroundColor.ValueString = scheduleSection.GetValueOrDefault("InstoreMessageBackgroundColor", DefaultScheduleConfig.FooterBackgroundColor.Name);
            scheduleConfig.FooterMessage.TextColor.ValueString = scheduleSection.GetValueOrDefault("InstoreMessageTextColor", DefaultScheduleConfig.FooterTextColor.Name);
            return scheduleConfig;
        }

        /// <summary>
        /// Builds a column from keys prefixed "Column.N." in the schedule section, e.g.
        /// "Column.1.doubleColumn" for column 1, falling back to the default classes per value,
        /// then adds per-column values from the ORB section.
        /// </summary>
        private static ColumnConfig CreateNewColumnConfig(int column, IDictionary<string, string> scheduleSection, IDictionary<string, string> orbSection)
        {
            var col = string.Format("Column.{0}", column);
            var columnConfig = new ColumnConfig
            {
                Id =
                {
                    Value = column
                }
            };

            // The name is set only when the key exists; otherwise the column keeps the name it was
            // created with.
            TrySetColumnName(columnConfig.Name, scheduleSection, col);

            // Hyphens and underscores are stripped from the status, e.g. "in-progress" becomes
            // "inprogress" and "READY_TO_SERVE" becomes "READYTOSERVE".
            columnConfig.OrderStatus.ValueString = scheduleSection
                .GetValueOrDefault(string.Format("{0}.orderStatus", col), DefaultColumnConfig.OrderStatus)
                .Replace("-", "")
                .Replace("_", "");

            columnConfig.DoubleColumn.ValueString = scheduleSection.GetValueOrDefault(
                   string.Format("{0}.doubleColumn", col),
                   DefaultColumnConfig.DoubleColumn);

            columnConfig.InstructionArea.BackgroundColor.ValueString = scheduleSection.GetValueOrDefault
                   (string.Format("{0}.InstructionAreaBackgroundColor", col),
                    DefaultInstructionArea.BackgroundColor);

            columnConfig.InstructionArea.TextColor.ValueString = scheduleSection.GetValueOrDefault
                   (string.Format("{0}.InstructionAreaTextColor", col),
                    DefaultInstructionArea.TextColor);

            columnConfig.OrderItem.BackgroundColor.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListItemBackgroundColor", col),
                    DefaultOrderItemSection.BackgroundColor);

            columnConfig.OrderItem.TextColor.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListItemTextColor", col),
                    DefaultOrderItemSection.TextColor);

            columnConfig.OrderItem.Opacity.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListItemBackgroundOpacity", col),
                    DefaultOrderItemSection.Opacity);

            columnConfig.OrderItem.Separator.Style.ValueString = scheduleSection.GetValueOrDefault(
                   string.Format("{0}.OrderListItemPathDashArray", col),
                   DefaultOrderSeparator.Style);

            columnConfig.OrderItem.Separator.Opacity.ValueString = scheduleSection.GetValueOrDefault(
                   string.Format("{0}.OrderListItemPathOpacity", col),
                   DefaultOrderSeparator.Opacity);

            columnConfig.OrderItem.Separator.Thickness.ValueString = scheduleSection.GetValueOrDefault(
                   string.Format("{0}.OrderListItemPathThickness", col),
                   DefaultOrderSeparator.Thickness);

            columnConfig.OrderItem.Separator.Width.ValueString = scheduleSection.GetValueOrDefault(
                   string.Format("{0}.OrderListItemPathWidth", col),
                   DefaultOrderSeparator.Width);

            columnConfig.OrderItem.Separator.VerticalAlignment.ValueString = scheduleSection.GetValueOrDefault(
                   string.Format("{0}.OrderListItemPathVerticalAlignment", col),
                   DefaultOrderSeparator.VerticalAlignment);

            columnConfig.OrderItem.Separator.BorderColor.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListItemBorderColor", col),
                    DefaultOrderSeparator.BorderColor);

            columnConfig.SeparatorRight.BorderColor.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderSeparatorColor", col),
                    DefaultSeparator.Color);

            columnConfig.SeparatorRight.Style.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderSeparatorPathDashArray", col),
                    DefaultSeparator.Style);

            columnConfig.SeparatorRight.Thickness.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderSeparatorPathThickness", col),
                    DefaultSeparator.Thickness);

            columnConfig.SeparatorRight.Width.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderSeparatorPathWidth", col),
                    DefaultSeparator.Width);

            columnConfig.SeparatorRight.Opacity.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderSeparatorPathOpacity", col),
                    DefaultSeparator.Opacity);

            columnConfig.SeparatorBottom.BorderColor.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListBottomBorderColor", col),
                    DefaultSeparator.Color);

            columnConfig.SeparatorBottom.Style.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListBottomPathDashArray", col),
                    DefaultSeparator.Style);

            columnConfig.SeparatorBottom.Thickness.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListBottomPathThickness", col),
                    DefaultSeparator.Thickness);

            columnConfig.SeparatorBottom.Width.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListBottomPathWidth", col),
                    DefaultSeparator.Width);

            columnConfig.SeparatorBottom.Opacity.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListBottomPathOpacity", col),
                    DefaultSeparator.Opacity);

            columnConfig.SeparatorTop.BorderColor.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListTopBorderColor", col),
                    DefaultSeparator.Color);

            columnConfig.SeparatorTop.Style.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListTopPathDashArray", col),
                    DefaultSeparator.Style);

            columnConfig.SeparatorTop.Thickness.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListTopPathThickness", col),
                    DefaultSeparator.Thickness);

            columnConfig.SeparatorTop.Width.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListTopPathWidth", col),
                    DefaultSeparator.Width);

            columnConfig.SeparatorTop.Opacity.ValueString = scheduleSection.GetValueOrDefault(
                    string.Format("{0}.OrderListTopPathOpacity", col),
                    DefaultSeparator.Opacity);

            // ORB keys carry the column index with no separator, e.g. OrdersPerColumn0 and
            // BackgroundItemHeightColumn0 for column 0.
            SetOrbConfiguration(column, orbSection, columnConfig);
            return columnConfig;
        }

        /// <summary>
        /// Leaves the parameter untouched when "Column.N.Name" is absent, so no empty or default
        /// name overwrites it.
        /// </summary>
        private static void TrySetColumnName(StringParameter name, IDictionary<string, string> scheduleSection, string col)
        {
            string nameValue;

            if (scheduleSection.TryGetValue(string.Format("{0}.Name", col), out nameValue))
            {
                name.ValueString = nameValue;
            }
        }

        /// <summary>
        /// Sets visible-order count and the background and foreground item heights from ORB keys
        /// suffixed with the column index, with column defaults when a key is absent.
        /// </summary>
        private static void SetOrbConfiguration(int column, IDictionary<string, string> orb, ColumnConfig config)
        {
            config.QuantityVisibleOrders.ValueString = orb.GetValueOrDefault(
                    string.Format("OrdersPerColumn{0}", column),
                    DefaultColumnConfig.QuantityVisibleOrders);

            config.ItemHeight.ValueString = orb.GetValueOrDefault(
                    string.Format("BackgroundItemHeightColumn{0}", column),
                    DefaultColumnConfig.ItemHeight);

            config.HighlightItemHeight.ValueString = orb.GetValueOrDefault(
                    string.Format("ForegroundItemHeightColumn{0}", column),
                    DefaultColumnConfig.HighlightItemHeight);
        }

        /// <summary>
        /// Passes the key pattern and the schedule index to I18N with the default messages as
        /// fallback, splits the result on '|' and adds one message per part, e.g. "A|B" gives two
        /// messages.
        /// </summary>
        private void SetPromoAreaMessages(ScheduleConfig scheduleConfig, string promoMessageDelayUpdateInSeconds, int countSchedule, string textColor)
        {
            var messages = I18N.GetTranslation("RES_ORB_PROMO_MESSAGES_{0}", DefaultScheduleConfig.PromoSectionMessage, countSchedule)
                                .Split('|')
                                .Select(item => new PromoMessage { Text = { ValueString = item } });

            // Every message gets the same delay and text colour; an empty part still becomes a
            // message with empty text.
            foreach (var item in messages)
            {
                item.Seconds.ValueString = promoMessageDelayUpdateInSeconds;
                item.TextColor.ValueString = textColor;
                scheduleConfig.PromoArea.Messages.Elements.Add(item);
            }
        }

        /// <summary>
        /// Parses the schedule's "value" as start, end and day split on '-' and '|', e.g. "S-E|D"
        /// gives start "S", end "E" and day "D".
        /// </summary>
        private static void SetScheduleProgram(IDictionary<string, string> scheduleSection, ScheduleConfig scheduleConfig)
        {
            const char formatProgramPeriodSeparator = '-';
            const char programPeriodSeparator = '|';

            var programValue = scheduleSection.GetValueOrDefault(
                    "value",
                    DefaultScheduleConfig.ProgramValue);

            // An empty value marks the program as the default one and leaves start, end and days
            // unset.
            if (string.IsNullOrEmpty(programValue))
            {
                scheduleConfig.Program.IsDefault.Value = true;
                return;
            }

            var scheduleSectionValue = programValue.Split(formatProgramPeriodSeparator, programPeriodSeparator);

            // Any other number of parts, such as a value with only one separator, leaves the
            // program unset and not marked as default.
            if (scheduleSectionValue.Length != 3)
            {
                return;
            }

            scheduleConfig.Program.Start.ValueString = scheduleSectionValue[0];
            scheduleConfig.Program.End.ValueString = scheduleSectionValue[1];

            DaysOfWeek day;
            // The day part is expanded by StringHelper.GetFullDayName before parsing; if parsing
            // fails, day keeps the enum's default value and that value is written.
            Enum.TryParse(StringHelper.GetFullDayName(scheduleSectionValue[2]), out day);
            scheduleConfig.Program.Days.ValueString = day.ToString();
        }

        /// <summary>
        /// Chooses the media source for one area: when the localized image section has any entries,
        /// only it is used, even if it has no key for this area; otherwise the schedule section is
        /// used.
        /// </summary>
        private void SetImagesArea(IDictionary<string, string> scheduleSection, int countSchedule, ICollection<Media> mediaList, string service, string imageArea, string seconds = null)
        {
            var storeLocationImages = GetImageDbSection(service);

            if (storeLocationImages.Any())
            {
                SetImagesByStoreDb(storeLocationImages, countSchedule, mediaList, imageArea, seconds);
            }
            else
            {
                SetImageByScheduleSection(scheduleSection, countSchedule, mediaList, imageArea, seconds);
            }
        }

        /// <summary>
        /// Returns the localized image section of Store.wide for the service, or an empty
        /// dictionary when no section of that name exists.
        /// </summary>
        private Dictionary<string, string> GetImageDbSection(string service)
        {
            string sectionName = GetLocalizedImageDb();
            var sections = _instance.GetConfigurationSections(service, "Store.wide", sectionName);
            return sections.ContainsKey(sectionName) ?
                sections[sectionName] :
                new Dictionary<string, string>();
        }

        /// <summary>
        /// Builds the section name as "ImageDB", then "_language", then "_country", each only when
        /// set: "en" and "US" give "ImageDB_en_US", language alone gives "ImageDB_en".
        /// </summary>
        private string GetLocalizedImageDb()
        {
            var countryId = _instance.GetStoreProfileConfig("Localization", "CountryId");
            var language = _instance.GetStoreProfileConfig("Localization", "Language");

            var locatizationSuffix = new StringBuilder("ImageDB");

            if (!string.IsNullOrWhiteSpace(language))
                locatizationSuffix.Append("_").Append(language);

            if (!string.IsNullOrWhiteSpace(countryId))
                locatizationSuffix.Append("_").Append(countryId);

            return locatizationSuffix.ToString();
        }

        /// <summary>
        /// Looks up "Schedule.N.area" in the image section, e.g. "Schedule.0.PromoImages"; a
        /// missing key adds nothing, otherwise each '|' part becomes one media.
        /// </summary>
        private void SetImagesByStoreDb(IDictionary<string, string> imageDb, int countSchedule, ICollection<Media> mediaList, string imageArea, string seconds)
        {
            if (!imageDb.ContainsKey(string.Format("Schedule.{0}.{1}", countSchedule, imageArea)))
            {
                return;
            }

            var images = imageDb[string.Format("Schedule.{0}.{1}", countSchedule, imageArea)].Split('|');

            foreach (var item in images)
            {
                mediaList.Add(CreateMedia(seconds, item));
            }
        }

        /// <summary>
        /// Tries the plain area key first and then "Schedule.N.area"; when both are blank the list
        /// is left empty.
        /// </summary>
        private void SetImageByScheduleSection(IDictionary<string, string> scheduleSection, int countSchedule, ICollection<Media> mediaList, string imageArea, string seconds = null)
        {
            var imageNames = scheduleSection.GetValueOrDefault(
                                    imageArea,
                                    "");

            if (string.IsNullOrWhiteSpace(imageNames))
            {
                imageNames = scheduleSection.GetValueOrDefault(
                            string.Format("Schedule.{0}.{1}", countSchedule, imageArea),
                            "");

                if (string.IsNullOrWhiteSpace(imageNames))
                {
                    return;
                }
            }

            var images = imageNames.Split('|');

            foreach (var item in images)
            {
                mediaList.Add(CreateMedia(seconds, item));
            }
        }

        /// <summary>
        /// With a non-empty image section the logo name is set only from "Schedule.N.Logo" and left
        /// as is when that key is missing; without one it comes from the schedule's "Logo" key or
        /// the media default.
        /// </summary>
        private void SetLogo(Media logo, string service, IDictionary<string, string> scheduleSection, int countSchedule)
        {
            var storeLocationImages = GetImageDbSection(service);

            if (storeLocationImages.Any())
            {
                if (storeLocationImages.ContainsKey(string.Format("Schedule.{0}.Logo", countSchedule)))
                {
                    logo.Name.ValueString = storeLocationImages[string.Format("Schedule.{0}.Logo", countSchedule)];
                }
            }
            else
            {
                logo.Name.ValueString = scheduleSection.GetValueOrDefault(
                                        "Logo",
                                        DefaultMedia.Name);
            }
        }

        /// <summary>
        /// Builds one media from an entry of the form "path#seconds"; when the path has a
        /// directory, the directory is registered with the media manager and only the file name is
        /// kept, e.g. "ads\promo.png#8" registers "ads" and names the media "promo.png".
        /// </summary>
        private Media CreateMedia(string seconds, string item)
        {
            var media = new Media();

            var mediaName = item.Split('#')[0];

            if (!string.IsNullOrEmpty(mediaName)) {
                var mediaDirectory = Path.GetDirectoryName(mediaName);
                if (!string.IsNullOrWhiteSpace(mediaDirectory))
                {
                    _mediaDbManager.AddRepository(mediaDirectory);
                    mediaName = Path.GetFileName(mediaName);
                }
            }

            media.Name.ValueString = mediaName;
            // The media type is derived from the kept file name through StringHelper.
            media.Type.ValueString = StringHelper.GetMediaType(mediaName);
            // A non-empty seconds argument wins; otherwise the part after the first '#' is used,
            // and with no '#' the media default, e.g. "x.png#8" gives "8" and "x.png" gives the
            // default. Parts after the second '#' are ignored.
            media.Seconds.ValueString = string.IsNullOrEmpty(seconds) ? (item.Split('#').Length >= 2 ? item.Split('#')[1] : DefaultMedia.Seconds.ToString()) : seconds;
            return media;
        }

        #endregion Methods
    }
}
