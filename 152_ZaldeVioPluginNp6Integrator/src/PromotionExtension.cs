/*
 * Exposes promotion features to POS clients as named commands of the integrator plugin, and keeps
 * the promotion plugins running alongside it. The command handlers all follow one pattern: they
 * pull the PromotionRequest XML out of the message Payload, deserialize it, call the promotion
 * engine or tool, and return the result as XML or JSON while logging timing and payloads. On first
 * start the extension registers its commands, checks configuration and promotion database files,
 * loads and starts the promotion plugins, and builds a price-rule configuration section. It also
 * subscribes to promotion-ended events and pushes a localized notice to every POS resource.
 * Restarts and reloads only re-register commands and reload the promotion database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Utils;
using ITP = System.Threading.Tasks.TaskEx;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using System.Xml.XPath;
  
namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Only takes effect when the PromotionEngine and PromotionTool plugins are available, and its
    /// imports for those two are used by almost every command.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("PromotionEngine")]
    [RequirePlugin("PromotionTool")]
    internal class PromotionExtension : Np6IntegratorExtensionBase
    {
        #region Constants

        private const string PosResourceType = "POS";
        private const string StoreDbLocalizationPath = "/StoreDB/StoreProfile/Localization";
        /// <summary>
        /// Command code sent to every POS resource by NotifyPromotionEndedToPos when a promotion
        /// ends.
        /// </summary>
        private const short CmdPosPromotionNotAvailable = 19051;

        #endregion

        #region Members

        /// <summary>
        /// Set only on the first OnStarting call and then read by the message hub handler, which
        /// has no instance argument of its own.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Pairs of command names and handlers. They are registered on every OnStarting and
        /// unregistered in OnStopping, so the same delegates must be passed both times.
        /// </summary>
        internal readonly IList<KeyValuePair<string, ZaldeVioCommand>> Commands;
        /// <summary>
        /// Set only after a start that found promotions enabled. A start that finds them disabled
        /// leaves it false, so the next OnStarting runs the full setup again.
        /// </summary>
        private bool _hasStartedOnce;

        #endregion

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        internal IPromotionEngine PromotionEngine { get; set; }

        [Import]
        internal IPromotionTool PromotionTool { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal IMessageHub MessageHub { get; set; }

        [Import]
        internal IPluginMonitor PluginMonitor { get; set; }

        [Import]
        internal IPluginController PluginController { get; set; }

        public PromotionExtension()
        {
            // Gives the command handlers a working logger until the import replaces it.
            Logger = new EmptyLogger();

            Commands = new List<KeyValuePair<string, ZaldeVioCommand>> { 
                new KeyValuePair<string, ZaldeVioCommand>("RunPromotionOnTotal", RunPromotionOnTotal),
                new KeyValuePair<string, ZaldeVioCommand>("RunPromotionOnItemSold", RunPromotionOnItemSold),
                new KeyValuePair<string, ZaldeVioCommand>("RunPromotionByTenderType", RunPromotionByTenderType),
                new KeyValuePair<string, ZaldeVioCommand>("RunPromotionById", RunPromotionById),
                new KeyValuePair<string, ZaldeVioCommand>("GetProductCodesForOnItemSoldPromotions", GetProductCodesForOnItemSoldPromotions),
                new KeyValuePair<string, ZaldeVioCommand>("GetPromotionByBarcode", GetPromotionByBarcode),
                new KeyValuePair<string, ZaldeVioCommand>("CreateOffersReport", CreateOffersReport),
                new KeyValuePair<string, ZaldeVioCommand>("GetGeneralPromotions", GetGeneralPromotions),
                new KeyValuePair<string, ZaldeVioCommand>("ValidateBarcodeOffer", ValidateBarcodeOffer),
                new KeyValuePair<string, ZaldeVioCommand>("GetPromotionSteps", GetPromotionSteps),
                new KeyValuePair<string, ZaldeVioCommand>("RunActivePromotionById", RunActivePromotionById)
            };
        }

        #region Command Methods

        /// <summary>
        /// Returns the engine's report text directly as the response. A businessDay that is not an
        /// integer, or any engine failure, is turned into an error text and InternalError rather
        /// than thrown.
        /// </summary>
        private int CreateOffersReport(XElement zaldeviomessage, out string response)
        {
            try
            {
                var businessDay = int.Parse(zaldeviomessage.GetMessageParameter("businessDay"),
                    CultureInfo.InvariantCulture);

                // posId is optional and defaults to "0" when the message does not carry it.
                var posId = int.Parse(zaldeviomessage.GetMessageParameter("posId", "0"),
                    CultureInfo.InvariantCulture);
                
                string report = PromotionEngine.CreatePromotionAndOffersReport(businessDay, posId);

                response = report;
            }
            catch (Exception ex)
            {
                response = "Error on CreateOffersReport. Unable to create offers report: {0} Request: {1}".Fmt(ex.Message, zaldeviomessage);
                Logger.WriteDebug(response);
                return CommandResults.InternalError;
            }

            return CommandResults.Success;
        }

        /// <summary>
        /// Joins the codes with "|". For example, codes 10, 20 and 30 give "10|20|30", and an empty
        /// list gives an empty string.
        /// </summary>
        private int GetProductCodesForOnItemSoldPromotions(XElement zaldeviomessage, out string response)
        {
            var codes = PromotionEngine.GetProductCodesForOnItemSoldPromotions();
            response = string.Join("|", codes);

            return CommandResults.Success;
        }

        private int RunPromotionOnTotal(XElement zaldeviomessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();
            // The request is read from the Payload twice per command: once here for
            // deserialization and again below only to log its raw XML.
            var promoRequestObj = ParsePromotionRequest(zaldeviomessage);
          
            var result = PromotionEngine.ApplyPromotionByRedemptionMode(RedemptionMode.OnTotal,promoRequestObj);

            response = result.ToXml();
            string promotionRequest = GetPromotionRequest(zaldeviomessage).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("RunPromotionOnTotal took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequest, response));

            return CommandResults.Success;
        }

        private int RunPromotionOnItemSold(XElement zaldeviomessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();
            var promotionRequest = ParsePromotionRequest(zaldeviomessage);

            // A SoldItem of 0 means no specific item is named, so the whole request goes through
            // the OnItemSold redemption mode. Any other value goes to the engine's item-sold path.
            var result = promotionRequest.SoldItem == 0
                ? PromotionEngine.ApplyPromotionByRedemptionMode(RedemptionMode.OnItemSold, promotionRequest)
                : PromotionEngine.ApplyItemSoldPromotions(promotionRequest);

            response = result.ToXml();
            string promotionRequestLog = GetPromotionRequest(zaldeviomessage).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("RunPromotionOnItemSold took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequestLog, response));

            return CommandResults.Success;
        }

        private int RunPromotionByTenderType(XElement message, out string response)
        {
            var stopwatch = Stopwatch.StartNew();
            var promotionRequest = ParsePromotionRequest(message);

            var result = PromotionEngine.ApplyTenderTypePromotions(promotionRequest);

            response = result.ToXml();
            string promotionRequestLog = GetPromotionRequest(message).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("RunPromotionByTenderType took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequestLog, response));
            return CommandResults.Success;
        }

        private int RunPromotionById(XElement zaldeVioMessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();

            var promotionRequest = ParsePromotionRequest(zaldeVioMessage);

            // Ids come as a "|"-separated list, and empty pieces are dropped. For example,
            // "3|7||12" gives [3, 7, 12], and a missing parameter gives an empty array. A
            // non-numeric piece makes Convert.ToInt32 throw.
            var ids = Array.ConvertAll<string, int>(zaldeVioMessage.GetMessageParameter("ids", "")
                .Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries), Convert.ToInt32);

            var result = PromotionEngine.ApplyPromotionByPromotionId(ids, promotionRequest);
            response = result.ToXml();

            string promotionRequestLog = GetPromotionRequest(zaldeVioMessage).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("RunPromotionById took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequestLog, response));

            return CommandResults.Success;
        }

        private int RunActivePromotionById(XElement zaldeVioMessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();

            var promotionRequest = ParsePromotionRequest(zaldeVioMessage);

            // Uses the same id parsing as RunPromotionById. Only the engine call that follows
            // differs.
            var ids = Array.ConvertAll<string, int>(zaldeVioMessage.GetMessageParameter("ids", "")
                .Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries), Convert.ToInt32);

            var result = PromotionEngine.ApplyActivePromotionByPromotionId(ids, promotionRequest);

            response = result.ToXml();

            string promotionRequestLog = GetPromotionRequest(zaldeVioMessage).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("RunActivePromotionById took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequestLog, response));

            return CommandResults.Success;
        }

        /// <summary>
        /// Passes the barcode straight to the promotion tool and returns its string unchanged. Only
        /// the elapsed time is logged, not the payload.
        /// </summary>
        private int GetPromotionByBarcode(XElement message, out string response)
        {
            var stopwatch = Stopwatch.StartNew();

            var barcode = message.GetMessageParameter("barcode");
            response = PromotionTool.GetPromotionByBarcode(barcode);

            Logger.WriteDebug("GetPromotionByBarcode took {0} ms.".Fmt(stopwatch.ElapsedMilliseconds));
            return CommandResults.Success;
        }

        private int GetGeneralPromotions(XElement zaldeviomessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();

            var promotionRequestObj = ParsePromotionRequest(zaldeviomessage);

            var result = PromotionEngine.GetGeneralPromotions(promotionRequestObj);

            // This command and the two that follow answer in JSON, while the Run* commands answer
            // in XML.
            response = result.ToJson();

            string promotionRequest = GetPromotionRequest(zaldeviomessage).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("GetGeneralPromotions took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequest, response));

            return CommandResults.Success;
        }

        private int ValidateBarcodeOffer(XElement zaldeviomessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();

            var promotionRequestObj = ParsePromotionRequest(zaldeviomessage);
            // The barcode defaults to an empty string when absent, and the engine receives that
            // value as is.
            var barcode = zaldeviomessage.GetMessageParameter("barcode", "");

            var result = PromotionEngine.ValidateBarcodeOffer(promotionRequestObj, barcode);

            response = result.ToJson();

            string promotionRequest = GetPromotionRequest(zaldeviomessage).ToString(SaveOptions.DisableFormatting);
            Logger.WriteDebug("ValidateBarcodeOffer took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionRequest, response));

            return CommandResults.Success;
        }

        private int GetPromotionSteps(XElement zaldeviomessage, out string response)
        {
            var stopwatch = Stopwatch.StartNew();

            var promotionId = zaldeviomessage.GetMessageParameter("PromotionID");

            // This is the only handler that checks its input up front. A missing or empty
            // PromotionID returns IncorrectParameter with an explanatory text instead of calling
            // the engine.
            if (string.IsNullOrEmpty(promotionId))
            {
                response = "Error on GetPromotionSteps. NP# message does not contain a PromotionID parameter or it is null";
                Logger.WriteDebug(response);
                return CommandResults.IncorrectParameter;
            }

            var result = PromotionEngine.GetPromotionSteps(promotionId);

            response = result.ToJson();

            Logger.WriteDebug("GetPromotionSteps took {0} ms.\n    PromotionID: {1}\n    Steps Response: {2}"
                .Fmt(stopwatch.ElapsedMilliseconds, promotionId, response));

            return CommandResults.Success;
        }

        private static XElement GetPromotionRequest(XElement zaldeviomessage)
        {
            // The Payload element's text is itself an XML document, so it is parsed again.
            // DescendantsAndSelf accepts PromotionRequest either as that document's root or nested
            // inside it, and First throws when neither is present.
            return XElement.Parse(zaldeviomessage.Descendants("Payload").First().Value)
                                    .DescendantsAndSelf("PromotionRequest")
                                    .First();
        }

        private static PromotionRequest ParsePromotionRequest(XElement zaldeviomessage)
        {
            // A new serializer is built on each call. InitializeSerializersCacheTask runs one
            // serialization early so this setup cost is not paid by the first real command.
            var xmlSerializer = new XmlSerializer(typeof(PromotionRequest));
            var xPromotionRequest = GetPromotionRequest(zaldeviomessage);
            return (PromotionRequest)xmlSerializer.Deserialize(xPromotionRequest.CreateReader());
        }

        
        #endregion
        
        private bool IsPromotionEnabled(INp6IntegratorPlugin instance)
        {
            // Reads isEnabled from the Promotion section of the Store.wide configuration.
            var promotionIsEnabled = instance.GetConfigurationParam(
                "Store.wide",
                "Promotion",
                "isEnabled");

            if (string.IsNullOrWhiteSpace(promotionIsEnabled))
            {
                Logger.WriteDebug(
                    "[Promotion Extension] Parameter [isEnabled] on section [Promotion] on configuration [Store.wide] not found");
                return false;
            }

            // The comparison is exact and case-sensitive, so "True" or " true" counts as disabled.
            if (promotionIsEnabled != "true")
            {
                Logger.WriteDebug(
                    "[Promotion Extension] Parameter [isEnabled] on section [Promotion] on configuration [Store.wide] not true");
                return false;
            }

            // The pattern matches any data-folder file ending in promotion-db.xml, such as
            // promotion-db.xml or restaurant-promotion-db.xml. At least one is required.
            var promoFiles = Directory.GetFiles(SystemProperties.Get(DefaultSystemProperties.DataFolder), "*promotion-db.xml");

            if (!promoFiles.Any())
            {
                Logger.WriteDebug("[Promotion Extension] promotion-db and restaurant-promotion-db files not found");
                return false;
            }

            return true;
        }

        private void LoadPromotionPlugins(INp6IntegratorPlugin instance)
        {
            // Both promotion plugins are added with the same topology options, the tool before the
            // engine.
            var topologyOptions = new PluginTopologyOptions(true, false, true);
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.PromotionTool.dll", null, true, topologyOptions);
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.PromotionEngine.dll", null, true, topologyOptions);
        }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            if (_hasStartedOnce)
            {
                // Restart path: OnStopping unregistered the commands, so they are registered
                // again, and the database is reloaded instead of repeating plugin setup.
                Commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));
                ReloadPromotionDb(instance);
                return;
            }
            _instance = instance;
            // Commands are registered before the enabled check, so they stay callable even when
            // promotions are disabled.
            Commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));

            if (!IsPromotionEnabled(instance))
            {
                return;
            }
            // Order matters: the plugins must be on the topology before StartPlugins can find them
            // in the loaded list, and the configuration section is committed before they start.
            LoadPromotionPlugins(instance);
            CreatePriceRuleConfiguration(instance);
            StartPlugins();
            SubscribeMessageHubEvents();

            // Serializer warm-up runs in the background so it does not delay startup.
            ITP.Run(() => InitializeSerializersCacheTask());
            _hasStartedOnce = true;
        }

        private void CreatePriceRuleConfiguration(INp6IntegratorPlugin instance)
        {
            // Copies store-wide flags from the OperationMode, ItemDiscount and Promotion sections
            // into one section named PriceRuleConfiguration, each under a capitalized name. The
            // copy takes effect only when Commit is called.
            var configBuilder = instance.CreateConfigurationSectionBuilder("PriceRuleConfiguration");

            configBuilder
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("applyTotalPromotionalPriceRule",
                    "ApplyTotalPromotionalPriceRule"))
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("applyIndividualPromotionalPriceRule",
                    "ApplyIndividualPromotionalPriceRule"))
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("enableExtraChargeWhenOtherPromotional",
                    "EnableExtraChargeWhenOtherPromotional"))
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("enableCanAddChargeWhenOtherPromotional",
                    "EnableCanAddChargeWhenOtherPromotional"))
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("enableChargeForUpchargeWhenOtherPromotional",
                    "EnableChargeForUpchargeWhenOtherPromotional"))
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("enableChargeNonCostInclusiveChoicesWhenOtherPromotional",
                    "EnableChargeNonCostInclusiveChoicesWhenOtherPromotional"))
                .FromConfiguration("Store.wide", "OperationMode", mapper =>
                    mapper.MapParameter("enableNonCostInclusiveChoiceChargeWhenPromo",
                    "EnableNonCostInclusiveChoiceChargeWhenPromo"))
                .FromConfiguration("Store.wide", "ItemDiscount", mapper =>
                    mapper.MapParameter("enablePromotionalDiscountsforChoices",
                    "EnablePromotionalDiscountsforChoices"))
                .FromConfiguration("Store.wide", "ItemDiscount", mapper =>
                    mapper.MapParameter("allowDiscountsForCanAdd",
                    "AllowDiscountsForCanAdd"))
                .FromConfiguration("Store.wide", "ItemDiscount", mapper =>
                    mapper.MapParameter("allowDiscountsForExtra",
                    "AllowDiscountsForExtra"))
                .FromConfiguration("Store.wide", "ItemDiscount", mapper =>
                    mapper.MapParameter("allowDiscountForVMUpcharge",
                    "AllowDiscountForVMUpcharge"))
                .FromConfiguration("Store.wide", "ItemDiscount", mapper =>
                    mapper.MapParameter("allowDiscountForNonCostInclusiveChoices",
                    "AllowDiscountForNonCostInclusiveChoices"))
                .FromConfiguration("Store.wide", "Promotion", mapper =>
                    mapper.MapParameter("promoWhenFree",
                    "PromoWhenFree"));

            configBuilder.Commit();
        }

        private void StartPlugins()
        {
            // First throws if no loaded plugin has the short name Np6Integrator. The two promotion
            // plugins are looked up with FirstOrDefault and are skipped when absent.
            var np6Integrator = PluginMonitor.PluginsLoaded().First(c => c.ShortName == "Np6Integrator");
            if (np6Integrator.State != "Started")
            {
                // Do not start the plugin if Np6Integrator is not started.
                return;
            }
            var promotionEngine =
                PluginMonitor.PluginsLoaded().FirstOrDefault(c => c.ShortName == "PromotionEngine");
            var promotionTool =
                PluginMonitor.PluginsLoaded().FirstOrDefault(c => c.ShortName == "PromotionTool");

            if (promotionTool != null)
            {
                // The tool is started before the engine.
                PluginController.Start(promotionTool.Id);
            }
            if (promotionEngine != null)
            {
                PluginController.Start(promotionEngine.Id);
            }
        }

        public override void OnReloading(INp6IntegratorPlugin instance)
        {
            // Reloading goes through the same enabled check as startup, so a disabled
            // configuration or missing database files leaves the current promotion data untouched.
            ReloadPromotionDb(instance);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Removes the same delegates that OnStarting registered. The next OnStarting adds them
            // back.
            Commands.ForEach(cmd => instance.UnregisterZaldeVioCommand(cmd.Key, cmd.Value));
        }

        private void InitializeSerializersCacheTask()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The results are thrown away. Serializing an empty response and request once makes
            // the serializer setup happen here, and the log records how long it took.
            new PromotionResponse().ToXml();
            new PromotionRequest().ToXml();
            stopWatch.Stop();
            Logger.WriteDebug("PromotionExtension - Cache of serializers took: {0} ms".Fmt(stopWatch.ElapsedMilliseconds));
        }

        private void SubscribeMessageHubEvents()
        {
            // Handles promotion-ended events that arrive on the message hub, outside any command
            // call.
            MessageHub.Subscribe<PromotionEndedMessage>(PromotionEndedMessage.TopicDescription, NotifyPromotionEndedToPos);
        }

        private void NotifyPromotionEndedToPos(PromotionEndedMessage message)
        {
            var promotionName = string.Empty;
            // Asks the messaging layer for all resources of type POS, passing 3000u. With none
            // found, nothing is sent.
            var posResources = _instance.Messaging.QueryResourceByType(PosResourceType, 3000u);

            if (posResources.Length == 0)
            {
                Logger.WriteDebug("No POS was found to notify that promotion ID {0} ended.".Fmt(message.PromotionId));
                return;
            }

            var currentLanguage = GetCurrentLanguage();
            var currentLanguageSegments = currentLanguage.GetLocaleSegments();

            // Tries the most specific locale first and then drops trailing segments. With two
            // segments, such as language and country, it first compares both against each language
            // code of the promotion and then only the first. If nothing matches, promotionName
            // stays empty.
            for (var i = currentLanguageSegments.Length; i > 0; i--)
            {
                // Normalize the locale
                var localeToMatch = currentLanguageSegments.Take(i).ToArray().Normalize();

                // Finds the first match of the locale.
                var lang = message.Languages.FirstOrDefault(_ =>
                    LocaleUtils.LocaleComparer.Equals(_.Code.GetLocaleSegments().Take(i).ToArray().Normalize(), localeToMatch));

                // Nothing found, try next locale segment.
                if (lang == null)
                {
                    continue;
                }

                promotionName = lang.Name;
                break;
            }

            // Builds pipe-separated key=value pairs. The date is written as eight digits: year,
            // then month, then day.
            var parameters = "promotionId={0}|promotionName={1}|NumberOfOrders={2}|Date={3}|promotionPOD={4}"
                .Fmt(message.PromotionId, promotionName, message.OrderPlaced, "{0:yyyyMMdd}".Fmt(message.PromotionDate), message.PromotionPod);
            foreach (var posName in posResources)
            {
                // Every POS gets the same parameters, with an empty first payload, one SendReceive
                // call after another.
                _instance.Messaging.SendReceive(CmdPosPromotionNotAvailable, _instance.ResourceName, posName,
                    Encoding.ASCII.GetBytes(string.Empty), Encoding.ASCII.GetBytes(parameters));
                Logger.WriteDebug("Notified to {0} that promotion ID {1} ended.".Fmt(posName, message.PromotionId));
            }
        }

        private string GetCurrentLanguage()
        {
            // Returns "language_country" from the store database, or an empty string when either
            // element is missing. The locale loop then has nothing to match.
            var result = string.Empty;
            var localeInfo = _instance.StoreDbXml.XPathSelectElement(StoreDbLocalizationPath);
            var languageElement = localeInfo.Element("Language");
            var countryElement = localeInfo.Element("CountryId");

            if (languageElement != null && countryElement != null)
            {
                result = "{0}_{1}".Fmt(languageElement.Value, countryElement.Value);
            }
            return result;
        }

        private void ReloadPromotionDb(INp6IntegratorPlugin instance)
        {
            // Skips the reload when promotions are disabled or no promotion-db file exists, so the
            // tool is only told to reload when its database files are present.
            if (!IsPromotionEnabled(instance))
            {
                return;
            }
            PromotionTool.ReloadPromotionDb();
        }
    }
}
