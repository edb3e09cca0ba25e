/*
 * Reads store-wide smart routing settings from the plugin instance and writes them, normalized,
 * into the "SmartRouting" configuration section, which is then saved. OnStart stores the plugin
 * instance and queue name; Merge then reads the section and calls ReadAlridex, which builds one
 * entry per grill monitor side and creates the expo, dress and UHC alert queues. Merge then adds
 * the flags, the pod and bypass lists, the KS groups, the table locator and per-device settings,
 * and the cooking methods to that same section object, and saves it a second time.
 * CreateQueueFromAlridexUsedServices and CreateLanrarelQueue create a QUE service for the monitors
 * that share an alias, attach those monitors and matching grill printers to it, and store its id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Extension.Np6Integrator.Routing.Extensions;
using ZaldeVio.Extension.Np6Integrator.Routing.Helpers;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
	/// <summary>
	/// Exported through MEF as the smart routing configuration; OnStart must run before Merge or
	/// ReadAlridex, since both read the plugin instance and queue it stores.
	/// </summary>
	[Export(typeof (ISmartRoutingConfig))]
	public class SmartRoutingConfig : ISmartRoutingConfig
	{
		/// <summary>
		/// Null until OnStart runs; Merge, ReadAlridex and the queue helpers all dereference it.
		/// </summary>
		private INp6IntegratorPlugin _instance;
		private string _smartRoutingQueue;
		
		/// <summary>
		/// Both groups are greedy, so "a=b=c" splits at the last '=': the key is "a=b" and the
		/// value is "c".
		/// </summary>
		private static readonly Regex CookingMethodFormat = new Regex(@"(.*)=(.*)");
		
		[Import]
		public IParameterExtensionClass ParameterExtension { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IConfigurationManager ConfigurationManager { get; set; }

		[Import]
		public IRouteOrdersPerDevice RouteOrdersPerDevice { get; set; }

		[Import]
		public IDraviDexConfig DraviDexConfig { get; set; }

		[Import]
		public ITableLocatorConfig TableLocatorConfig { get; set; }

		[Import]
		public II18N I18N { get; set; }

		public void OnStart(INp6IntegratorPlugin instance, string smartRoutingQueue)
		{
			_instance = instance;
			_smartRoutingQueue = smartRoutingQueue;
		}

		public void Merge()
		{
			// The table locator needs the instance before ReadTableLocatorConfiguration is called
			// further down.
			TableLocatorConfig.OnStart(_instance);

			var section = ConfigurationManager.ReadSection("SmartRouting");
			// Without the SmartRouting section nothing is read or saved, not even the grill sides
			// and queues that ReadAlridex would write.
			if (section == null)
			{
				Logger.WriteDebug("[Smart Routing] Section 'SmartRouting' not found on Configuration Manager");
				return;
			}
			// ReadAlridex saves the section once itself; the values below are added on top and saved
			// again at the end of Merge.
			ReadAlridex(section);

			// Only the exact lowercase "true" turns this on; "True" or any other text leaves it
			// false.
			var removeAlertOnlyOnBump = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "removeAlertOnlyOnBump", "false").Equals("true");
			var showGrillOnExpoString = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "showGrillOnExpo", "true");
			// The reverse of the line above: anything but the exact "false", including "False",
			// keeps the grill shown.
			var showGrillOnExpo = !showGrillOnExpoString.Equals("false");
			var timerToChangeAlridexCellColor = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "timeToChangeCellColor", string.Empty);
			int timeToChangeCellColor;
			// The raw string, e.g. "30", is stored only if it parses as an int of 0 or more;
			// otherwise the parameter keeps whatever value the section already had.
			if (int.TryParse(timerToChangeAlridexCellColor, out timeToChangeCellColor) && timeToChangeCellColor >= 0)
			{
				ParameterExtension.SetParameter(section.Parameters, "TimeToChangeAlridexCellColor", timerToChangeAlridexCellColor);
			}
			var routeOrders = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "routeOrders", "ONPAID");
			
			// keeping old settings available to preserve existing merchants' configs
			var routeOrdersIsOnTotal = routeOrders == "ONTOTAL";
			var routeOrdersIsAfterPaid = routeOrders == "AFTERPAID";
			var routeOrdersIsNotAfterTotalNorOnPaid = routeOrders != "AFTERTOTAL" && routeOrders != "ONPAID";

			// After this mapping the value is always AFTERTOTAL or ONPAID: ONTOTAL becomes
			// AFTERTOTAL, and AFTERPAID or any unknown value becomes ONPAID.
			routeOrders =   routeOrdersIsOnTotal ? "AFTERTOTAL" :
			                routeOrdersIsAfterPaid ? "ONPAID" : 
							routeOrdersIsNotAfterTotalNorOnPaid ? "ONPAID" : 
							routeOrders;

			// These strings are stored as read, without validation; only routingMode is lowercased
			// when it is written.
			var routingModeString = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "routingMode", "load_balance");
			var showLanrarelTakeOutOnOrbString = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "showLanrarelTakeOutOnOrb", "false");
			var segmentationEnabledString = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "segmentationEnabled", "false");
			var applySmartRoutingForOrders = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "applySmartRoutingForOrders", "ALL");
			var acceptGlobalServeOnDressMonitor = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "acceptGlobalServeOnDressMonitor", "false");
			var enableDtOrdersOnLanrarelExpo = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "enableDTOrdersonLANRARELExpo", "false");
			var persistCookTimeAdjustments = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "persistCookTimeAdjustments", "false");
			var enableDiscardLocalProteinAdjustments = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "enableDiscardLocalProteinAdjustments", "false");
			var triggerDressMonitorRouting = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "triggerDressMonitorRouting", "LAST_PROTEIN_STARTED");
			var cookingMethodString = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "clamshellProteinCookingMethod", string.Empty);
			var persistProteinAssignment = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "persistProteinAssignment", "false");
			// Read from the TableService section, not SmartRouting, with an empty default.
			var tableServiceOrdersAllowedToBeLoadedInORBAfterPayment = _instance.GetConfigurationParam("Store.wide", "TableService", "tableServiceOrdersToDisplayOnORB", "");



			// Each call replaces a list's contents with the pipe-separated setting; PodBlockList
			// falls back to "HOT|CSO" when nothing is configured.
			ConfigureSectionHolders(section, "PodBlackList", "PodName", "podBlackList");
			ConfigureSectionHolders(section, "PodBlockList", "PodName", "podBlockList", "HOT|CSO");
			ConfigureSectionHolders(section, "BypassReleaseTimerByPod", "PodName", "bypassReleaseTimerbyPOD");
			ConfigureSectionHolders(section, "BypassReleaseTimerByPosGroups", "PosName", "bypassReleaseTimerbyPOSGroups");
			ConfigureSectionHolders(section, "BypassReleaseTimerByFamilyGroups", "ProductFamilyName", "bypassReleaseTimerbyFamilyGroups");

			// Each KSGroups entry maps its id to its comma-split path, e.g. path "POS1, POS2"
			// gives ["POS1", " POS2"]; a repeated id makes ToDictionary throw.
			var parameters = _instance.GetProductionSectionParameters("KSGroups");
			var ksGroupsDictionary = parameters.Select(p => new
			{
				Id = p.GetAttribute("id"),
				Locations = p.GetAttribute("path").Split(',').ToList()
			}).ToDictionary(p => p.Id, p => p.Locations);

			var ksGroupsListSection = section.ListSubSections.FirstOrDefault(p => p.Name.Equals("KsGroups"));
			ksGroupsDictionary.Keys.ForEach(key =>
			{
				// One element per group, holding ExpoGroupName and a PosNames child list with one
				// trimmed PosName per location.
				var setting = ksGroupsListSection?.Add();
				ParameterExtension.SetParameter(setting?.Parameters, "ExpoGroupName", key);
				var posDataListSection = setting?.ListSubSections.FirstOrDefault(p => p.Name.Equals("PosNames"));
				ksGroupsDictionary[key].ForEach(posName =>
				{
					var loc = posDataListSection?.Add();
					ParameterExtension.SetParameter(loc?.Parameters, "PosName", posName.Trim());
				});
			});

			// Both write into the same section object, so they are included in the save at the
			// end.
			TableLocatorConfig.ReadTableLocatorConfiguration(section);
			RouteOrdersPerDevice.Read(section);

			ParameterExtension.SetParameter(section.Parameters, "RemoveAlertOnlyOnBump", removeAlertOnlyOnBump.ToString());
			ParameterExtension.SetParameter(section.Parameters, "ShowGrillOnExpo", showGrillOnExpo.ToString());
			ParameterExtension.SetParameter(section.Parameters, "RouteOrders", routeOrders);
			ParameterExtension.SetParameter(section.Parameters, "RoutingMode", routingModeString.ToLower());
			ParameterExtension.SetParameter(section.Parameters, "ShowLanrarelTakeOutOnOrb", showLanrarelTakeOutOnOrbString);
			ParameterExtension.SetParameter(section.Parameters, "SegmentationEnabled", segmentationEnabledString);
			ParameterExtension.SetParameter(section.Parameters, "ApplySmartRoutingForOrders", applySmartRoutingForOrders);
			ParameterExtension.SetParameter(section.Parameters, "AcceptGlobalServeOnDressMonitor", acceptGlobalServeOnDressMonitor);
			ParameterExtension.SetParameter(section.Parameters, "PersistCookTimeAdjustments", persistCookTimeAdjustments);
			ParameterExtension.SetParameter(section.Parameters, "EnableDtOrdersOnLanrarelExpo", enableDtOrdersOnLanrarelExpo);
			ParameterExtension.SetParameter(section.Parameters, "EnableDiscardLocalProteinAdjustments", enableDiscardLocalProteinAdjustments);
			ParameterExtension.SetParameter(section.Parameters, "TriggerDressMonitorRouting", triggerDressMonitorRouting);
			ParameterExtension.SetParameter(section.Parameters, "PersistProteinAssignment", persistProteinAssignment);
			ParameterExtension.SetParameter(section.Parameters, "tableServiceOrdersToDisplayOnORB", tableServiceOrdersAllowedToBeLoadedInORBAfterPayment);

			var cookingMethodsListSection = section.ListSubSections.FirstOrDefault(p => p.Name == "CookingMethods");
			if (cookingMethodsListSection != null)
			{
				// The list is rebuilt on every merge. An empty setting splits to one blank piece,
				// which the parser drops, so the list ends up empty.
				cookingMethodsListSection.Elements.Clear();
				var cookingMethods = CookingMethodParser(cookingMethodString);
				foreach (var cookingMethod in cookingMethods)
				{
					var cookingMethodSection = cookingMethodsListSection.Add();
					ParameterExtension.SetParameter(cookingMethodSection.Parameters, "ProteinType", cookingMethod.Key);
					ParameterExtension.SetParameter(cookingMethodSection.Parameters, "CookingMethod", cookingMethod.Value);
				}
			}

			// This second save includes everything ReadAlridex wrote, because both work on the
			// same section object.
			ConfigurationManager.UpdateSection(section, false, true, true);
		}

		public static IEnumerable<KeyValuePair<string, string>> CookingMethodParser(string cookingMethods)
		{
			// Each pipe-separated piece is matched against the regex; a piece without '=' gets an
			// empty key. Two pieces that produce the same key, including two pieces without '=',
			// make ToDictionary throw, and a null input throws on Split. Nothing is trimmed, so "
			// beef = grill" gives the key " beef ".
			var result = cookingMethods.Split('|').ToDictionary(p => CookingMethodFormat.Matches(p).Count == 0 ? string.Empty : CookingMethodFormat.Matches(p)[0].Groups[1].Value, p => CookingMethodFormat.Matches(p).Count == 0 ? string.Empty : CookingMethodFormat.Matches(p)[0].Groups[2].Value);
			// Drops the empty-key entries, e.g. "beef=grill||chicken=fry" yields beef→grill and
			// chicken→fry.
			result = result.Where(p => p.Key != string.Empty).ToDictionary(p => p.Key, p => p.Value);
			return result;
		}

		/// <summary>
		/// Fills the named list subsection from one pipe-separated SmartRouting parameter, e.g.
		/// "HOT|CSO" gives two elements, with PodName "HOT" and PodName "CSO". The values are not
		/// trimmed. A blank value leaves an empty list, and a missing subsection is only logged.
		/// </summary>
		private void ConfigureSectionHolders(Section section, string pluginListSectionName, string pluginSubSectionParameterName, string np6ParameterName, string defaultValue = "")
		{
			var listSection = section.ListSubSections.FirstOrDefault(p => p.Name.Equals(pluginListSectionName));
			if (listSection != null)
			{
				var paramValue = _instance.GetConfigurationParam("Store.wide", "SmartRouting", np6ParameterName, defaultValue);
				if (!string.IsNullOrWhiteSpace(paramValue))
				{
					listSection.Elements = null;
					paramValue.Split('|').Each(p =>
					{
						var locationSection = listSection.Add();
						ParameterExtension.SetParameter(locationSection.Parameters, pluginSubSectionParameterName, p);
					});
				}
				else
				{
					listSection.Elements = new List<Section>();
				}
			}
			else
			{
				Logger.WriteDebug("Could not find list sub-section '{0}' on SmartRouting plugin configuration".Fmt(pluginListSectionName));
			}
		}

		/// <summary>
		/// Builds one DraviDexConfig entry per grill monitor side, then creates the expo, dress and
		/// UHC alert queues, and saves the section.
		/// </summary>
		public void ReadAlridex(Section section)
		{
			// hasSelectAll limits side1 to one bare monitor. galleDorPluginEnable keeps only the
			// result of the last monitor processed.
			var hasSelectAll = false;
			var galleDorPluginEnable = false;
			var draviDexSides = "";
			DraviDexConfig.OnStart(_instance);

			var displayOnlyNumbersInOrderString = _instance.GetConfigurationParam("ALRIDEXRedesign", "UserInterface", "displayOnlyNumbersInOrderIdentification", "false");
			// A null or blank value becomes "false"; any other text is passed on unchanged.
			if (string.IsNullOrEmpty(displayOnlyNumbersInOrderString) ||
				string.IsNullOrWhiteSpace(displayOnlyNumbersInOrderString))
			{
				displayOnlyNumbersInOrderString = "false";
			}

			var numberOfDigitsInOrderNumberString = _instance.GetConfigurationParam("ALRIDEXRedesign", "UserInterface",
				"maskOrderNumbers", "true");

			// "false" maps to "0", and "1" and "3" are kept. Anything else, including the default
			// "true" and "2", maps to "2".
			switch (numberOfDigitsInOrderNumberString)
			{
				case "false":
					numberOfDigitsInOrderNumberString = "0";
					break;
				case "1":
					break;
				case "3":
					break;
				default:
					numberOfDigitsInOrderNumberString = "2";
					break;
			}

			// Keys are service ids, later used in "ALRIDEX" + key and parsed as ints for queue
			// ids; values are monitor names or aliases such as "dravidex|side2".
			var usedServices = _instance.GetUsedServices(_smartRoutingQueue, "ALRIDEX");
			var alridexListSection = section.ListSubSections.FirstOrDefault(p => p.Name.Equals("DraviDexConfig"));
			// Clearing list so in case of monitor change, outdated and inconsistent configuration does not persist.
			if (alridexListSection != null)
			{
				alridexListSection.Elements.Clear();
			}

			foreach (var usedAlridexName in usedServices)
			{
				// Lowercasing makes "DraviDex|Side2" give side "side2". A value such as
				// "dravidexfoo" starts with "dravidex" but matches neither branch, so it gets no
				// entry.
				var mon = usedAlridexName.Value.ToLower();
				if (mon.StartsWith("dravidex"))
				{
					var side = "";
					var alridexName = "";

					// Only the first bare "dravidex" monitor is taken as side1; later bare ones
					// are skipped, because no side is set for them.
					if (mon.Equals("dravidex") && hasSelectAll == false)
					{
						side = "side1";
						alridexName = usedAlridexName.Key;
						hasSelectAll = true;
						// Sides build up "|"-terminated, e.g. "side1|side2|"; a bare monitor and a
						// "dravidex|side1" monitor both add "side1".
						draviDexSides += "side1|";
					}
					else if (mon.StartsWith("dravidex|"))
						try
						{
							// Only the second segment is used, e.g. "dravidex|side2|x" gives
							// "side2". For "dravidex|" the side is empty, so no entry is added,
							// though a bare "|" is still appended to the sides.
							var splitted = mon.Split('|');
							side = splitted.Count() > 1 ? splitted[1] : "Side1";
							alridexName = usedAlridexName.Key;
							draviDexSides += side + "|";
						}
						catch
						{
							Logger.WriteDebug("[Smart Routing] DraviDex is not configured correctly. [" + mon + "]");
						}

					if (!string.IsNullOrEmpty(side) && alridexListSection != null)
					{
						// Per-monitor settings come from that monitor's own "ALRIDEX" + key
						// service configuration, with the defaults shown.
						var useRecallerId = _instance.GetServiceConfigurationParam("ALRIDEX" + alridexName, "UserInterface", "useRecallerId", "HOT");
						var acceptGlobalServe = _instance.GetServiceConfigurationParam("ALRIDEX" + alridexName, "GalleDor", "acceptGlobalServe", "false");
						var listSection = alridexListSection.Add();

						galleDorPluginEnable = DraviDexConfig.StartGalleDorPlugin(side, usedAlridexName.Key);

						var config = ClamshellConfigReader.GetClamshellConfig(usedAlridexName.Key);
						// Sums rows × columns of enabled platens only, e.g. two enabled 2×3
						// platens and one disabled 4×4 platen give 12.
						var cellCount = config.Platens.Aggregate(0, (current, platen) => current + (platen.IsEnabled ? platen.PlatenRows * platen.PlatenColumns : 0));
						var platenPriority = config.PlatenPriority;
						var isClamShellMode = config.IsClamShellMode.ToString();
						var skipOrdersStalled = config.MaxNumberOfOrdersToSkip.ToString();

						ParameterExtension.SetParameter(listSection.Parameters, "Side", side);
						ParameterExtension.SetParameter(listSection.Parameters, "UseRecallerId", useRecallerId);
						ParameterExtension.SetParameter(listSection.Parameters, "AcceptGlobalServe", acceptGlobalServe);
						ParameterExtension.SetParameter(listSection.Parameters, "CellCount", cellCount.ToString(NumberFormatInfo.InvariantInfo));
						ParameterExtension.SetParameter(listSection.Parameters, "PlatenPriority", platenPriority);
						ParameterExtension.SetParameter(listSection.Parameters, "MonitorIsInClamshellMode", isClamShellMode);
						ParameterExtension.SetParameter(listSection.Parameters, "MaxNumberOfOrdersToSkip", skipOrdersStalled);

						// Adds the monitor's clamshell data under the "MonitorSegment" name in the
						// same list element.
						ClamshellConfigParser.PassClamshellDataToSmartRouting(config, ParameterExtension, listSection, "MonitorSegment");
					}
				}
			}

			// Each queue is created only if some used monitor's value equals the alias, compared
			// case-insensitively; otherwise its parameter is set to an empty string.
			CreateQueueFromAlridexUsedServices(section, usedServices, "LanrarelExpo", ProductionQueueType.LanrarelExpo, "LanrarelExpoQueue", "LANRAREL_EXPO_ALRIDEX_NAME");
			CreateQueueFromAlridexUsedServices(section, usedServices, "LanrarelDress", ProductionQueueType.LanrarelDress, "LanrarelDressQueue", "LANRAREL_DRESS_ALRIDEX_NAME");
			// The UHC alert queue is built with the LanrarelDress queue type, under its own alias and
			// name.
			CreateQueueFromAlridexUsedServices(section, usedServices, "UhcAlert", ProductionQueueType.LanrarelDress, "UhcAlertQueue", "LANRAREL_UHC_ALRIDEX_NAME");

			// For example "side1|side2|", with a trailing pipe.
			ParameterExtension.SetParameter(section.Parameters, "DraviDexSides", draviDexSides);
			ParameterExtension.SetParameter(section.Parameters, "GalleDorPluginEnable", galleDorPluginEnable.ToString());
			ParameterExtension.SetParameter(section.Parameters, "DisplayOnlyNumbersInOrder", displayOnlyNumbersInOrderString);
			ParameterExtension.SetParameter(section.Parameters, "NumberOfDigitsInOrderNumber", numberOfDigitsInOrderNumberString);

			ConfigurationManager.UpdateSection(section, false, true, true);
		}

		/// <summary>
		/// Collects every monitor key whose value equals the alias and writes the new queue's
		/// service id into pluginQueueParameter. With no such monitor, the parameter is overwritten
		/// with an empty string.
		/// </summary>
		private void CreateQueueFromAlridexUsedServices(Section cfg,
		                                            Dictionary<string, string> usedServices,
		                                            string monitorAlias,
		                                            ProductionQueueType queueType,
		                                            string pluginQueueParameter,
		                                            string i18NKey)
		{
			var expoKeys = (from alridex in usedServices
							where alridex.Value.Equals(monitorAlias, StringComparison.InvariantCultureIgnoreCase)
						   select alridex.Key).ToList();

			if (expoKeys.Count > 0)
			{
				var lanrarelExpoServiceId = CreateLanrarelQueue(expoKeys, monitorAlias, queueType, i18NKey);
				ParameterExtension.SetParameter(cfg.Parameters, pluginQueueParameter, lanrarelExpoServiceId);
			}
			else
				ParameterExtension.SetParameter(cfg.Parameters, pluginQueueParameter, "");
		}

		/// <summary>
		/// Builds a QUE service for the given monitors, attaches them and any grill printers with
		/// the same alias to it, and registers a translated queue name.
		/// </summary>
		private string CreateLanrarelQueue(IList<string> monitorKeys,string monitorAlias, ProductionQueueType destination, string i18NKey)
		{
			//Needed for creation of QUE
			var queueConfigurations = new XElement("Configuration");

			// Add Service Configurations to lanrarel expo/lanrarel dress/lanrarel uhc queues from np6
			var grillDictionaries = (from prt in _instance.GetUsedServices(_smartRoutingQueue, "GPR") where prt.Value.Equals(monitorAlias, StringComparison.InvariantCultureIgnoreCase) select prt).ToList();

			var autoGrill = grillDictionaries.Count > 0;

			// Section keys are cut to their last dot segment, e.g. "LanrarelExpo.GrillPrinter"
			// becomes "GrillPrinter"; two keys with the same last segment make ToDictionary throw.
			var serviceConfigurationDictionary = _instance.GetServiceSections(_smartRoutingQueue, monitorAlias + ".").ToDictionary(kv => kv.Key.Split('.').Last(), kv => kv.Value);

			//Need to add master grill printed configuration to the exp dress, exp uhc or exp queues and set auto grill enabled to true.
			if (autoGrill)
			{
				// With any matching grill printer, the GrillPrinter section is created if needed
				// and its enabled and autoGrillEnabled flags are set to "true", overriding
				// configured values.
				if (!serviceConfigurationDictionary.ContainsKey("GrillPrinter"))
				{
					serviceConfigurationDictionary.Add("GrillPrinter", new Dictionary<string, string>());
				}
				serviceConfigurationDictionary["GrillPrinter"]["autoGrillEnabled"] = "true";
				serviceConfigurationDictionary["GrillPrinter"]["enabled"] = "true";
			}

			serviceConfigurationDictionary.ForEach(config =>
			{
				var name = config.Key;
				// Produces for example <Section name="GrillPrinter"><Parameter name="enabled"
				// value="true"/></Section>.
				var section = new XElement("Section", new XAttribute("name", name), config.Value.Select(parameter => new XElement("Parameter", new XAttribute("name", parameter.Key), new XAttribute("value", parameter.Value))));
				queueConfigurations.Add(section);
			});

			var alridexName = monitorKeys.First();
			// The first monitor key must be numeric, or int.Parse throws. "D4" pads to at least
			// four digits: "7" gives "QUE0007" and "12345" gives "QUE12345".
			var serviceId = "QUE{0:D4}".Fmt(int.Parse(alridexName));
			// The production queue type is chosen by appending the enum name, e.g.
			// ProductionQueueType.LanrarelDress, to the fixed class prefix.
			_instance.CreateService("QUE", alridexName, true, true, "com.ngpos.newprod.core.{0}".Fmt(destination), queueConfigurations);

			// Every matching monitor, not just the first, is attached to the queue as a used
			// ALRIDEX service.
			foreach (var key in monitorKeys)
			{
				_instance.AddUsedService(serviceId, "ALRIDEX", key, monitorAlias);
			}

			foreach (var key in grillDictionaries)
			{
				_instance.AddUsedService(serviceId, "GPR", key.Key, monitorAlias);
			}

			var queueName = I18N.GetTranslation(i18NKey);
			_instance.AddNameTableQueue(serviceId, queueName, monitorAlias);

			return serviceId;
		}
	}
}
