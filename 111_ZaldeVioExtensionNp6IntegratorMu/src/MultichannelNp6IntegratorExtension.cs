/*
 * Plugs a Multichannel feature into the Np6 integrator: on start it registers an XML command
 * handler and, if a FOE service exists, adds the Multichannel plugin to the microkernel topology
 * and writes a "Multichannel" configuration section. That section holds the store ID, a customer
 * info layout and a list of channels. Channels come from "Multichannel" sections in store-wide and
 * POS configuration, or from FOE adaptor parameters if none are found there. Store ID, FOE service
 * and layout are lazily read through Integrator, so OnStarting must set Integrator before any of
 * them is touched. The command handler turns a request message into a GenericValleroRequest call
 * and its result back into XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.Multichannel.Extensions;
using ZaldeVio.Extension.Np6Integrator.Multichannel.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Multichannel
{
	/// <summary>
	/// Exported through MEF as an integrator extension and tied to the plugin named by
	/// MultichannelShortName.
	/// </summary>
	[Export(typeof(INp6IntegratorExtension))]
	[RequirePlugin(MultichannelShortName)]
	public class MultichannelNp6IntegratorExtension : Np6IntegratorExtensionBase
	{
		private const string Name = "name";
		private const string Value = "value";
		private const string Parameter = "Parameter";
		private const string MultichannelShortName = "Multichannel";
		private const string MultichannelAssemblyName = "ZaldeVio.Plugin.Multichannel.dll";
		/// <summary>
		/// Used for section names and parameter names, so " loyalty " and "Loyalty" end up under
		/// one key once trimmed.
		/// </summary>
		private static readonly IEqualityComparer<string> IgnoreCase = StringComparer.InvariantCultureIgnoreCase;
		/// <summary>
		/// Each of these lazies runs its getter once, on first read, and keeps that value for the
		/// life of the instance; the getters dereference Integrator.
		/// </summary>
		private readonly Lazy<string> _lazyStoreId;
		private readonly Lazy<string> _lazyFoeService;
		private readonly Lazy<string> _lazyCustomerInfoLayout;
		/// <summary>
		/// Maps command names to handlers; OnStarting registers each pair and OnStopping
		/// unregisters the same pairs.
		/// </summary>
		private readonly IDictionary<string, ZaldeVioCommand> _commands;

		public MultichannelNp6IntegratorExtension()
		{
			// Gives Logger a value before any import replaces it, so the constructor and getters
			// can log unconditionally.
			Logger = EmptyLogger.Instance;
			_lazyStoreId = new Lazy<string>(GetStoreId);
			_lazyFoeService = new Lazy<string>(GetFoeService);
			_lazyCustomerInfoLayout = new Lazy<string>(GetCustomerInfoLayout);
			_commands = new Dictionary<string, ZaldeVioCommand>
			{
				{ "MultichannelGenericValleroRequest", MultichannelGenericValleroRequest }
			};
		}

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IMicrokernel Microkernel { get; set; }

		[Import]
		public IMultichannel Multichannel { get; set; }

		private INp6IntegratorPlugin Integrator { get; set; }
		private string StoreId => _lazyStoreId.Value;
		private string FoeService => _lazyFoeService.Value;
		private string CustomerInfoLayout => _lazyCustomerInfoLayout.Value;

		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			Integrator = instance;

			// Registration happens before the FOE check, so the command stays registered even when
			// Multichannel is not loaded.
			_commands.Each(kvp => Integrator.RegisterZaldeVioCommand(kvp.Key, kvp.Value));

			if (string.IsNullOrWhiteSpace(FoeService))
			{
				Logger.WriteDebug("FOE Service was not detected. Multichannel will NOT be loaded.");
				return;
			}

			Logger.WriteDebug("FOE Service name {0} was detected. Loading Multichannel plugin...".Fmt(FoeService));

			// A missing parameter falls back to "False"; Convert.ToBoolean accepts only true/false
			// text, ignoring case.
			var isFailoverEnabled = Convert.ToBoolean(instance.GetConfigurationParam("Store.wide", "Offers", "isFailoverEnabled", bool.FalseString));
			if (isFailoverEnabled)
			{
				Logger.WriteDebug("Loading Multichannel feature with failover options enabled.");
			}

			// The two option sets differ only in their first two flags, which failover swaps.
			var topologyOptions = isFailoverEnabled ? new PluginTopologyOptions(false, true, true) : new PluginTopologyOptions(true, false, true);
			Microkernel.AddPluginOnTopology(MultichannelAssemblyName, null, true, topologyOptions);

			// BuildChannels is handed over as a callback for the "Channels" list; the parameters
			// set here read the lazy StoreId and CustomerInfoLayout.
			var builder = Integrator.CreateConfigurationSectionBuilder(MultichannelShortName, null);
			builder.SetParameter("CustomerInfoLayout", CustomerInfoLayout)
				   .SetParameter("StoreId", StoreId)
				   .ForListSubSection("Channels", BuildChannels);
			builder.Commit();
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
			_commands.Each(kvp => instance.UnregisterZaldeVioCommand(kvp.Key, kvp.Value));
		}

		/// <summary>
		/// Expects Parameters/Parameter elements, each with name and value attributes and distinct
		/// names, one of them named "Action", plus an optional Payload element; the handler always
		/// returns 0.
		/// </summary>
		private int MultichannelGenericValleroRequest(XElement message, out string response)
		{
			var parameters = new Dictionary<string, string>();
			string payload = null;

			var xmlParametersSection = message.Element("Parameters");
			var xmlPayloadSection = message.Element("Payload");

			if (xmlParametersSection != null && xmlParametersSection.Elements(Parameter).Any())
			{
				xmlParametersSection.Elements(Parameter).Each(parameter => parameters.Add(parameter.Attribute(Name).Value, parameter.Attribute(Value).Value));
			}

			if (xmlPayloadSection != null)
			{
				payload = xmlPayloadSection.Value;
			}

			// The lookup is case-sensitive, and Action is removed so it is passed as the action
			// rather than forwarded with the other parameters; e.g. {Action=Get, Id=5} calls
			// GenericValleroRequest("Get", {Id=5}, payload).
			var action = parameters["Action"];
			parameters.Remove("Action");
			var genericResponse = Multichannel.GenericValleroRequest(action, parameters, payload);

			// A bool added to an XElement is written as lowercase "true" or "false".
			var responseXmlContents = new XElement("GenericResponse", new XElement("Success", genericResponse.Success));

			if (genericResponse.Parameters != null && genericResponse.Parameters.Any())
			{
				// The Parameter elements are added as children of the "Parameters" element under
				// GenericResponse.
				responseXmlContents.Add(new XElement("Parameters", genericResponse.Parameters.Select(parameter => new XElement(Parameter, new XAttribute(Name, parameter.Key), new XAttribute(Value, parameter.Value)))));
			}

			if (!string.IsNullOrWhiteSpace(genericResponse.Payload))
			{
				// Wrapped in CDATA so markup in the payload is kept as text in the response.
				responseXmlContents.Add(new XElement("Payload", new XCData(genericResponse.Payload)));
			}

			response = responseXmlContents.ToString();
			return 0;
		}

		private string GetStoreId()
		{
			// Absolute path, so only a StoreId at exactly this place in the store DB counts; when
			// absent, null is returned and later written as the StoreId parameter.
			var xStoreId = Integrator.StoreDbXml.XPathSelectElement("/StoreDB/StoreProfile/StoreDetails/StoreId");

			if (xStoreId == null)
			{
				Logger.WriteDebug("Could not find element '{0}' in store-db.xml".Fmt("/StoreDB/StoreProfile/StoreDetails/StoreId"));
				return null;
			}

			var storeId = xStoreId.Value;
			Logger.WriteDebug("Using '{0}' as Store ID.".Fmt(storeId));
			return storeId;
		}

		private string GetFoeService()
		{
			// The first service listed for "FOE", or null if none, which makes OnStarting skip
			// loading.
			return Integrator.GetServices("FOE").FirstOrDefault();
		}

		private string GetCustomerInfoLayout()
		{
			// Uses the first Configurations element in the store DB, then its first Configuration
			// typed Store.wide, ignoring case.
			var configurations = Integrator.StoreDbXml.Descendants("Configurations").FirstOrDefault();
			var storeWideConfiguration = configurations != null
				? configurations.Elements("Configuration").FirstOrDefault(node => node.HasAttributeSetTo("type", "Store.wide", StringComparison.InvariantCultureIgnoreCase))
				: null;
			// From each POS DB, the first Configuration that imports Store.wide; POS DBs without
			// one give null, filtered out below.
			var posSpecificConfiguration = Integrator.PosDbXmls.Values
													 .Select(posDb => posDb.Descendants("Configuration")
																		   .FirstOrDefault(node => node.HasAttributeSetTo("imports", "Store.wide", StringComparison.InvariantCultureIgnoreCase)));

			// Sections whose name contains "Loyalty" are grouped by trimmed name, ignoring case,
			// and each group's parameters merged by ToParameters, so store-wide and POS sections
			// of the same name become one dictionary.
			var loyaltySectionNamesAndParameters = new[] { storeWideConfiguration }.Concat(posSpecificConfiguration)
																					.Where(config => config != null)
																					.Elements("Section")
																					.Where(node => node.HasAttributeThatContains(Name, "Loyalty", StringComparison.InvariantCultureIgnoreCase))
																					.GroupBy(sec => sec.Attribute(Name).Value.Trim(), IgnoreCase)
																					.ToDictionary(group => group.Key, ToParameters, IgnoreCase);

			IDictionary<string, string> parameters;
			// Only the section named exactly "Loyalty", ignoring case, is used; "LoyaltyExtra" was
			// collected but is not matched here.
			if (!loyaltySectionNamesAndParameters.TryGetValue("Loyalty", out parameters))
			{
				Logger.WriteDebug("No section named '{0}' was found.".Fmt("Loyalty"));
				// Returns an empty string rather than null when nothing is configured.
				return string.Empty;
			}

			string layout;
			if (!parameters.TryGetValue("customerInfoLayout", out layout) || string.IsNullOrWhiteSpace(layout))
			{
				Logger.WriteDebug("No parameter named '{0}' was found.".Fmt("customerInfoLayout"));
				return string.Empty;
			}

			Logger.WriteDebug("Using '{0}' as Customer Info Layout.".Fmt(layout));
			return layout;
		}

		private IEnumerable<ChannelConfiguration> GetChannelsConfiguration()
		{
			// Materialised so the length test and the returned sequence share one evaluation.
			var multichannelConfigurationFromStoreWide = GetChannelsConfigurationFromStoreWide().ToArray();
			if (multichannelConfigurationFromStoreWide.Length != 0)
			{
				Logger.WriteDebug("Using channels configuration from Store.wide configuration.");
				return multichannelConfigurationFromStoreWide;
			}

			Logger.WriteDebug("Could not find Multichannel Configuration Sections in Store.wide Configuration. Falling back to FOE Adaptors.");
			return GetChannelsConfigurationFromFoeAdaptors();
		}

		private IEnumerable<ChannelConfiguration> GetChannelsConfigurationFromStoreWide()
		{
			var configurations = Integrator.StoreDbXml.Descendants("Configurations").FirstOrDefault();
			var storeWideConfiguration = configurations != null
				? configurations.Elements("Configuration").FirstOrDefault(node => node.HasAttributeSetTo("type", "Store.wide", StringComparison.InvariantCultureIgnoreCase))
				: null;
			var posSpecificConfiguration = Integrator.PosDbXmls.Values
													 .Select(posDb => posDb.Descendants("Configuration")
																		   .FirstOrDefault(node => node.HasAttributeSetTo("imports", "Store.wide", StringComparison.InvariantCultureIgnoreCase)));

			// Same collection as the loyalty lookup. "Multichannel" picks up both the main
			// "Multichannel" section and per-channel ones such as "Multichannel.valleRo".
			var multichannelSectionNamesAndParameters = new [] { storeWideConfiguration }.Concat(posSpecificConfiguration)
																						 .Where(config => config != null)
																						 .Elements("Section")
																						 .Where(node => node.HasAttributeThatContains(Name, MultichannelShortName, StringComparison.InvariantCultureIgnoreCase))
																						 .GroupBy(sec => sec.Attribute(Name).Value.Trim(), IgnoreCase)
																						 .ToDictionary(group => group.Key, ToParameters, IgnoreCase);

			IDictionary<string, string> multichannelParameters;
			// Without the main "Multichannel" section, the empty result sends the caller to the
			// FOE adaptor fallback.
			if (!multichannelSectionNamesAndParameters.TryGetValue(MultichannelShortName, out multichannelParameters))
			{
				Logger.WriteDebug("No section named '{0}' was found.".Fmt(MultichannelShortName));
				return Enumerable.Empty<ChannelConfiguration>();
			}

			string channelNames;
			if (!multichannelParameters.TryGetValue("channels", out channelNames) || string.IsNullOrWhiteSpace(channelNames))
			{
				Logger.WriteDebug("No parameter named '{0}' was found.".Fmt("channels"));
				return Enumerable.Empty<ChannelConfiguration>();
			}

			// The "channels" value is a comma list of bare names. Each is trimmed and prefixed, so
			// "valleRo, Web" becomes "Multichannel.valleRo" and "Multichannel.Web", matching per-channel
			// section names.
			var qualifiedChannelNames = channelNames.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)
													.Select(channelName => "{0}.{1}".Fmt(MultichannelShortName, channelName.Trim()))
													.ToArray();

			// Listed channels without a matching section are logged below and dropped; Except also
			// removes duplicate names.
			var channelsWithConfig = qualifiedChannelNames.Where(name => multichannelSectionNamesAndParameters.ContainsKey(name)).ToArray();
			var channelsWithoutConfig = qualifiedChannelNames.Except(channelsWithConfig).ToArray();
			// Both sides of the Zip come from channelsWithConfig, so each dictionary is paired
			// with its own name in order.
			var channelsConfiguration = channelsWithConfig
				.Select(channelName => multichannelSectionNamesAndParameters[channelName])
				.Zip(channelsWithConfig,
					(parameters, name) => new
					{
						Name = name,
						Parameters = parameters
					}).ToArray();
			// channelType is required; sections lacking it are logged and dropped.
			var channelsWithChannelType = channelsConfiguration
				.Where(s => s.Parameters.ContainsKey("channelType"))
				.ToArray();
			// Anonymous-type equality compares Name and the same Parameters reference, so Except
			// removes exactly the entries kept above.
			var namedSectionsWithoutChannelType = channelsConfiguration
				.Except(channelsWithChannelType)
				.Select(s => s.Name).ToArray();

			// Logs every requested name, including ones dropped for missing sections or
			// channelType.
			Logger.WriteDebug("Using the following channels: [{0}]".Fmt(string.Join(", ", qualifiedChannelNames)));
			if (channelsWithoutConfig.Length > 0)
			{
				Logger.WriteDebug("The following channels do not have a configuration: [{0}]".Fmt(string.Join(", ", channelsWithoutConfig)));
			}
			if (namedSectionsWithoutChannelType.Length > 0)
			{
				Logger.WriteDebug("The following channels do not have a required parameter named '{0}': [{1}]".Fmt("channelType", string.Join(", ", namedSectionsWithoutChannelType)));
			}

			// Parameters is the dictionary built above, not a copy, so keys added later by
			// BuildChannel land in it.
			return channelsWithChannelType
				.Select(s => new ChannelConfiguration()
				{
					ChannelType = s.Parameters["channelType"],
					Parameters = s.Parameters
				});
		}

		/// <summary>
		/// Reads every value from the FOE service's "foe.xmlrpc" adaptor: the Multichannel group
		/// gives the server settings and the OffersChannel group gives the offers server settings.
		/// </summary>
		private IEnumerable<ChannelConfiguration> GetChannelsConfigurationFromFoeAdaptors()
		{
			var serviceName = FoeService;

			var appName = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", MultichannelShortName, "AppName");
			var marketId = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", MultichannelShortName, "MarketId");
			var languageName = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", MultichannelShortName, "LanguageName");
			var mChannelServerEndpoint = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", MultichannelShortName, "ServerEndpoint");
			var mChannelServerAccessTimeout = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", MultichannelShortName, "ServerAccessTimeout").ToTimeSpanStringFromSeconds();

			var offersChannelServerUser = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", "OffersChannel", "ServerUser");
			var offersChannelServerPassword = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", "OffersChannel", "ServerPassword");
			var offersChannelServerEndpoint = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", "OffersChannel", "ServerEndpoint");
			var offersChannelMaxPayloadSize = Integrator.GetServiceAdaptorParam(serviceName, "foe.xmlrpc", "OffersChannel", "MaxPayloadSize").ToIntString(1048576);

			// The adaptor fallback always yields exactly one "valleRo" channel, even when all of
			// its parameters are empty.
			return new[]
			{
				new ChannelConfiguration()
				{
					// The adaptor fallback always yields exactly one "valleRo" channel, even when all
					// of its parameters are empty.
					ChannelType = "valleRo",
					Parameters = new Dictionary<string, string>
					{
						{ "AppName", appName },
						{ "MarketId", marketId },
						{ "LanguageName", languageName },
						{ "ServerEndpoint", mChannelServerEndpoint },
						{ "ServerAccessTimeout", mChannelServerAccessTimeout },
						{ "OffersServerUser", offersChannelServerUser },
						{ "OffersServerPassword", offersChannelServerPassword },
						{ "OffersServerEndpoint", offersChannelServerEndpoint },
						{ "MaxPayloadSize", offersChannelMaxPayloadSize }
					}
				}
			};
		}

		private void BuildChannels(IConfigurationListSectionBuilder channelsBuilder)
		{
			// GetChannelsConfiguration is passed as a delegate, so the store-wide versus FOE
			// decision is made by the builder when it calls it.
			channelsBuilder.FromCustomEntity(GetChannelsConfiguration, BuildChannel);
		}

		/// <summary>
		/// Writes the channel type, then a "Parameters" list with one Key/Value entry per
		/// dictionary pair.
		/// </summary>
		private void BuildChannel(IConfigurationSectionBuilder channelBuilder, ChannelConfiguration configuration)
		{
			channelBuilder.SetParameter("ChannelType", configuration.ChannelType)
						  .ForListSubSection("Parameters", parametersBuilders => parametersBuilders.FromCustomEntity(() =>
						  {
						  	// Mutates the channel's own dictionary: StoreId and CustomerInfoLayout
						  	// overwrite any same-named channel parameters, matched ignoring case
						  	// for store-wide dictionaries and exactly for the adaptor one.
						  	var parameters = configuration.Parameters;
							parameters["StoreId"] = StoreId;
							parameters["CustomerInfoLayout"] = CustomerInfoLayout;
							return parameters;
						  }, BuildParameter));
		}

		/// <summary>
		/// Parameters lacking a name or value attribute are skipped; names are trimmed and matched
		/// ignoring case, and the last occurrence wins, so value "a" then " b " for one name gives
		/// "b".
		/// </summary>
		private static IDictionary<string, string> ToParameters(IEnumerable<XElement> sections)
		{
			return sections.Merge()
						   .Elements(Parameter)
						   .Where(parameter => parameter.Attribute(Name) != null && parameter.Attribute(Value) != null)
						   .GroupBy(parameter => parameter.Attribute(Name).Value.Trim(), IgnoreCase)
						   .ToDictionary(group => group.Key, group => group.Last().Attribute(Value).Value.Trim(), IgnoreCase);
		}

		/// <summary>
		/// Each dictionary pair becomes an entry with a "Key" and a "Value" parameter.
		/// </summary>
		private static void BuildParameter(IConfigurationSectionBuilder parameterBuilder, KeyValuePair<string, string> pair)
		{
			parameterBuilder.SetParameter("Key", pair.Key)
							.SetParameter("Value", pair.Value);
		}
	}
}
