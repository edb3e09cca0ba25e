/*
 * When started, the extension finds ALRIDEX services that start on load in every posdb file,
 * registers those with an HTML user interface as plugins on the topology, and merges settings from
 * the posdb and store XML into each one's node configuration. OnStarting must assign _instance
 * first, because every helper reads posdb, store and service parameters through it. Port selection
 * keeps state across services: _alridexUiPortsConfigured holds ports that are already taken, and
 * _nextAlridexUiPort only grows. This way, services that get a new port in one run receive
 * distinct values. While merging, the service element is also completed in its posdb XML and that
 * file is marked as modified.
 */
using Microsoft.Practices.ObjectBuilder2;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ZaldeVio.Extension.Np6Integrator.ALRIDEX
{
    /// <summary>
    /// The properties marked [Import] are filled by composition, and OnStarting relies on all of
    /// them being set.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("ALRIDEX")]
    public class AlridexExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// This is the candidate for the next newly assigned UI port. It starts at 8504 and is only
        /// ever incremented, so two services without a port get, for example, 8504 and then 8505
        /// when both are free.
        /// </summary>
        private int _nextAlridexUiPort = DefaultAlridexUiPort;
        /// <summary>
        /// The values are kept as the raw text of the adaptor parameter and are compared as text
        /// with the candidate port's decimal string.
        /// </summary>
        private readonly IList<string> _alridexUiPortsConfigured = new List<string>();
        private const string AlridexPluginDllName = "ZaldeVio.Plugin.ALRIDEX.dll";
        private const string ConfigSectionName = "AlridexPluginConfig";
        private const StringComparison IgnoreCase = StringComparison.InvariantCultureIgnoreCase;
        private const int DefaultAlridexUiPort = 8504;
        /// <summary>
        /// A service whose WayOfWork monitorType equals one of these, ignoring case, is not
        /// started.
        /// </summary>
        private static readonly string[] InvalidMonitorTypes = { "orb", "miniorb" };

        private INp6IntegratorPlugin _instance;

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IMediaDb MediaDb { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IFile File { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // This is assigned before anything else, because GetAlridexServices and every later
            // helper read the posdb and store XML from it.
            _instance = instance;
            // Materialized once, so the port scan and the HTML filter both work on the same list
            // of service elements.
            var alridexServices = GetAlridexServices().ToList();
            // ToArray evaluates IsHtmlUi and ServiceName once. Both StartupAlridexPlugins and
            // MergeConfiguration then iterate these identifiers, such as "ALRIDEX0007".
            var htmlAlridexServices = GetHtmlAlridexServices(alridexServices).ToArray();
            // Ports configured on every started ALRIDEX service, including non-HTML ones, are
            // collected before any port is assigned, so a newly assigned port never collides with
            // them.
            LoadAllAlridexUiPortsConfigured(alridexServices.Select(ServiceName).ToArray());
            // Each HTML service is added to the topology before its configuration is merged below.
            StartupAlridexPlugins(htmlAlridexServices);
            MergeConfiguration(htmlAlridexServices);
        }

        /// <summary>
        /// For each padded identifier, this reads the npAdpAlridexUI/main/alridexUIPort adaptor
        /// value. Blank values are skipped and duplicates are kept.
        /// </summary>
        private void LoadAllAlridexUiPortsConfigured(IEnumerable<string> alridexServices)
        {
            alridexServices.Each(e =>
            {
                var adaptorSection = _instance.GetServiceAdaptorParam(e, "npAdpAlridexUI", "main", "alridexUIPort");
                if (!string.IsNullOrWhiteSpace(adaptorSection))
                {
                    _alridexUiPortsConfigured.Add(adaptorSection);
                }
            });
            Logger.WriteDebug("ALRIDEX UI ports configured: '" + _alridexUiPortsConfigured.JoinStrings(",") + "'");
        }

        private void StartupAlridexPlugins(IEnumerable<string> alridexServices)
        {
            // A single options object is reused for every service. Alias is reassigned before each
            // AddPluginOnTopology call, so each call carries that service's alias, which may be
            // null.
            var options = new PluginTopologyOptions(false, false, true);
            alridexServices.ForEach(alridexService =>
            {
                options.Alias = GetAlridexServiceAlias(alridexService);
                Microkernel.AddPluginOnTopology(AlridexPluginDllName, alridexService, true, options);
            });
        }

        /// <summary>
        /// Finds a QUE service in any posdb that uses this ALRIDEX member. It then reads the name
        /// of the Queue whose id is "QUE" plus that service's name, first from the store XML and
        /// then from the posdb files. Null is returned when no queue or alias is found.
        /// </summary>
        private string GetAlridexServiceAlias(string alridexService)
        {
            string alias = null;
            try
            {
                // Assumes the identifier built by ServiceName: the type's letters followed by
                // four name digits, e.g. "ALRIDEX0007" gives "ALRIDEX" and "0007". A shorter string throws
                // and is caught below, giving a null alias.
                var usedServiceType = new string(alridexService.TakeWhile(char.IsLetter).ToArray());
                var memberName = alridexService.Substring(usedServiceType.Length, 4);

                string queName = null;
                foreach (var posDbXml in _instance.PosDbXmls)
                {
                    // memberName is inserted without quotes, so XPath compares @name as a number.
                    // For example, "0007" matches name="7", which undoes the padding added by
                    // ServiceName.
                    var selectQue = $"//Services/Service[@type='QUE' and UsedServices/UsedService[@serviceType='{usedServiceType}']/Member[@name={memberName}]]";
                    var names = posDbXml.Value
                        .XPathSelectElements(selectQue)
                        .ToList();
                    if (names.Any())
                    {
                        // The first QUE match in the first posdb that has one wins, and the
                        // remaining files are not searched.
                        queName = names.First().GetAttribute("name");
                        break;
                    }
                }

                // No queue uses this member, so there is no alias; this case is not logged.
                if (string.IsNullOrWhiteSpace(queName))
                {
                    return null;
                }

                // For example, a QUE service named "3" gives the id 'QUE3'.
                var queExpr = $"//Production/NameTable/Queue[@id='QUE{queName}']";
                var queueElement = _instance.StoreDbXml.XPathSelectElement(queExpr);
                const string queAlias = "name";
                // A missing Queue element or name attribute leaves alias null, and the search
                // falls through to the posdb files.
                alias = queueElement?.GetAttribute(queAlias);

                if (!string.IsNullOrWhiteSpace(alias))
                {
                    return alias;
                }

                // The fallback stops at the first posdb whose Queue element has a non-blank name.
                foreach (var posDbXml in _instance.PosDbXmls)
                {
                    queueElement = posDbXml.Value.XPathSelectElement(queExpr);
                    if (queueElement != null)
                    {
                        alias = queueElement.GetAttribute(queAlias);
                        if (!string.IsNullOrWhiteSpace(alias))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is only logged at debug level. The method then returns whatever
                // alias had been assigned before the exception, usually null.
                Logger.WriteDebug($"Unable to find an alias to {alridexService}", e);
            }

            return alias;
        }

        private IEnumerable<string> GetHtmlAlridexServices(IEnumerable<XElement> alridexServices)
        {
            // Lazy; the caller's ToArray runs IsHtmlUi once per service.
            return alridexServices.Where(IsHtmlUi).Select(ServiceName);
        }

        private IEnumerable<XElement> GetAlridexServices()
        {
            // Services from all posdb files are concatenated without removing duplicates.
            return _instance.PosDbXmls.SelectMany(ServicesThatShouldRun);
        }

        private IEnumerable<XElement> ServicesThatShouldRun(KeyValuePair<string, XElement> posdb)
        {
            // A posdb without a Services element contributes nothing instead of throwing.
            // Descendants also finds Service elements nested deeper below it.
            return posdb.Value.Element("Services")?.Descendants("Service").Where(IsValidAlridexService) ?? Enumerable.Empty<XElement>();
        }

        private bool IsValidAlridexService(XElement service)
        {
            // Order matters: the type and name attributes must exist before IsAlridexType and
            // HasExpectedMonitorType read them, and && stops at the first failing check.
            return IsToStartOnLoad(service) && HasTypeAndNameAttributes(service) && IsAlridexType(service) && HasExpectedMonitorType(service);
        }

        private static bool IsToStartOnLoad(XElement service)
        {
            // Compared ignoring case, so "TRUE" passes; a missing attribute fails.
            return HasExpectedAttribute(service, "startonload", "true");
        }

        private static bool HasTypeAndNameAttributes(XElement service)
        {
            return service.HasAttribute("type") && service.HasAttribute("name");
        }

        private static bool IsAlridexType(XElement service)
        {
            return HasExpectedAttribute(service, "type", "alridex");
        }

        private bool HasExpectedMonitorType(XElement service)
        {
            // This name is type plus raw name without padding, e.g. "ALRIDEX7", unlike
            // ServiceName's "ALRIDEX0007".
            var serviceName = service.Attribute("type").Value + service.Attribute("name").Value;
            var monitorTypeParameter = _instance.GetServiceConfigurationParam(serviceName, "WayOfWork", "monitorType");
            // An absent parameter keeps the service. "ORB" or "MiniOrb" reject it, because the
            // comparison ignores case.
            return monitorTypeParameter == null || InvalidMonitorTypes.All(monitorType => !string.Equals(monitorType, monitorTypeParameter, IgnoreCase));
        }

        private bool IsHtmlUi(XElement service)
        {
            var serviceName = service.Attribute("type").Value + service.Attribute("name").Value;
            // Falls back to "False" when the parameter is absent. Convert.ToBoolean accepts "true"
            // in any case and throws FormatException for text such as "yes".
            return Convert.ToBoolean(_instance.GetServiceConfigurationParam(serviceName, "OperationMode", "isHtmlUi", bool.FalseString));
        }

        private static bool HasExpectedAttribute(XElement element, string attributeName, string value)
        {
            var attribute = element.Attribute(attributeName);
            return attribute != null && string.Equals(attribute.Value, value, IgnoreCase);
        }

        private static string ServiceName(XElement service)
        {
            // The name attribute is parsed as an integer and zero-padded to four digits, so type
            // "ALRIDEX" with name "7" gives "ALRIDEX0007"; a non-numeric name throws here.
            return service.Attribute("type").Value + int.Parse(service.Attribute("name").Value).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0');
        }

        private void MergeConfiguration(IEnumerable<string> alridexServices)
        {
            // Each step is null-conditional, so a store XML without this path leaves both parts
            // null.
            var localization = _instance.StoreDbXml.Element("StoreDB")?.Element("StoreProfile")?.Element("Localization");
            var language = localization?.Element("Language")?.Value;
            var countryId = localization?.Element("CountryId")?.Value;
            // TakeWhile stops at the first blank part: "en" and "US" give "en-US", language alone
            // gives "en", and a missing language gives "" even when a country is set.
            string locale = new[] { language, countryId }.TakeWhile(part => !string.IsNullOrWhiteSpace(part)).JoinStrings("-");

            alridexServices.ForEach(alridexService =>
            {
                // A section specific to this node is preferred; otherwise the general
                // AlridexPluginConfig section is used, and the service is skipped when neither exists.
                var configSection = ConfigurationManager.ReadNodeSection(ConfigSectionName, alridexService) ?? ConfigurationManager.ReadSection(ConfigSectionName);
                if (configSection == null)
                {
                    return;
                }

                // Only an existing Locale parameter is overwritten, possibly with "". None is
                // added when it is absent.
                var parameter = configSection.Parameters.FirstOrDefault(e => e.Name == "Locale");
                if (parameter != null)
                {
                    parameter.ValueString = locale;
                }
                // This runs first because it fills the Port parameter. All the setters below
                // change configSection in place before it is written back.
                SetHtmlAlridexAdaptor(alridexService, configSection);
                // Called for every service, each time with the same data folder.
                SetPosDataSource();
                SetImagesSource(alridexService);
                SetBumpBarChromeExtensionsConfigs(alridexService, configSection);
                SetKeyboardConfigs(alridexService, configSection);
                SetSoundConfigs(alridexService, configSection);
                SetPerformanceConfiguration(alridexService, configSection);
                DisableAdaptors(alridexService);
                // Stores the fully modified section as this service's node section.
                ConfigurationManager.UpdateNodeSection(configSection, alridexService);
            });
        }

        private void SetPerformanceConfiguration(string serviceIdentifier, Section section)
        {
            // Get service TestHelper parameters that's been modified on parent service and on this serviceIdentifier.
            var serviceTestHelperSection = _instance.GetServiceSectionParameters(serviceIdentifier, "TestHelper");

            // PerformanceEnabled changes only when TestHelper defines "load", and the text is
            // copied as is. The section must contain PerformanceEnabled, or Find returns null and
            // the assignment throws.
            if (serviceTestHelperSection.TryGetValue("load", out var shouldEnabledBasedOnLoadValue))
            {
                // Set the service PerformanceConfiguration per "load" value.
                var performanceEnabled = section.Parameters.ToList().Find(x => x.Name == "PerformanceEnabled");
                performanceEnabled.ValueString = shouldEnabledBasedOnLoadValue;
            }
        }

        private void SetSoundConfigs(string serviceIdentifier, Section section)
        {
            // Get service Beep parameters that's been modified on parent service and on this serviceIdentifier.
            var serviceBeepSection = _instance.GetServiceSectionParameters(serviceIdentifier, "Beep");

            // Get SoundConfig section in the xml service config file.
            var soundConfigSection = section.SubSections.ToList().First(e => e.Name == "SoundConfig");
            // First throws InvalidOperationException when the section has no SoundConfig
            // subsection.
            var soundConfigSectionParameters = soundConfigSection.Parameters.ToList();

            // Each Beep entry is copied to the SoundConfig parameter of the same name.
            // SetParameter ignores blank values and unknown names.
            serviceBeepSection.ForEach(p => SetParameter(soundConfigSectionParameters, p.Key, p.Value));
        }

        private void SetPosDataSource()
        {
            var dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder);
            // The data folder is registered as a media repository with an empty second argument.
            MediaDb.AddMediaRepository(dataFolder, string.Empty);
        }

        private void DisableAdaptors(string alridexService)
        {
            // Both adaptors are disabled for every configured HTML service, after their settings
            // have been copied by SetKeyboardConfigs and SetSoundConfigs.
            _instance.DisableAdaptor(alridexService, "npAdpKeyboardBumpBar");
            _instance.DisableAdaptor(alridexService, "npAdpAlridexSound");
        }

        private void SetImagesSource(string serviceIdentifier)
        {
            var uiSection = _instance.GetServiceSectionParameters(serviceIdentifier, "UserInterface");
            // Without an imagesSource parameter, no image repository is added.
            if (uiSection.TryGetValue("imagesSource", out var imagesSource))
            {
                AddImageSource(imagesSource);
            }
        }

        private void AddImageSource(string path)
        {
            var dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder);
            // A relative value such as "images" becomes dataFolder\images, while a rooted path is
            // used unchanged.
            var imagesFolder = Path.IsPathRooted(path) ? path : Path.Combine(dataFolder, path);
            MediaDb.AddMediaRepository(imagesFolder, string.Empty);
        }

        private void SetHtmlAlridexAdaptor(string alridexService, Section configSection)
        {
            SetUiPort(alridexService, configSection);
            // Reads back the port that SetUiPort just stored, so the XML adaptor gets the same
            // value. This needs a Port parameter, or Find returns null and this line throws.
            var alridexUiPort = configSection.Parameters.ToList().Find(x => x.Name == "Port").ValueString;
            VerifyAndComplementXmlHtmlAlridexUiAdaptorStructure(alridexService, alridexUiPort);
        }

        private void SetUiPort(string serviceIdentifier, Section configSection)
        {
            // The same adaptor lookup as LoadAllAlridexUiPortsConfigured, so a service with a
            // configured port keeps it.
            var uiPort = _instance.GetServiceAdaptorParam(serviceIdentifier, "npAdpAlridexUI", "main", "alridexUIPort");
            // An existing alridexUIPort adaptor value is kept; only services without one get a newly
            // picked port.
            configSection.Parameters.ToList().Find(x => x.Name == "Port").ValueString = string.IsNullOrWhiteSpace(uiPort) ? GetAvailableTcpPort().ToString() : uiPort;
        }

        private int GetAvailableTcpPort()
        {
            // The connection list is a snapshot taken once per call, so connections opened during
            // the loop are not seen.
            var tcpConnInfoArray = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();

            // Skips ports held by active TCP connections and ports configured on other ALRIDEX
            // services. Listening-only sockets are not part of GetActiveTcpConnections.
            while (tcpConnInfoArray.Any(e => e.LocalEndPoint.Port == _nextAlridexUiPort) || _alridexUiPortsConfigured.Any(e => e == _nextAlridexUiPort.ToString()))
            {
                Logger.Write(Logs.TcpPortInUse, _nextAlridexUiPort);
                _nextAlridexUiPort++;
                // Past 65535 the default 8504 is returned even though it was found in use;
                // _nextAlridexUiPort stays above the maximum, so later calls return the default at
                // once.
                if (_nextAlridexUiPort > IPEndPoint.MaxPort)
                {
                    Logger.Write(Logs.TcpPortUnavailable);
                    return DefaultAlridexUiPort;
                }
            }

            // Returns the free candidate, then advances past it, so the next call starts one
            // higher. For example, it returns 8504 and the next search begins at 8505; assigned
            // ports are not added to _alridexUiPortsConfigured.
            return _nextAlridexUiPort++;
        }

        private void VerifyAndComplementXmlHtmlAlridexUiAdaptorStructure(string alridexService, string alridexUiPort)
        {
            // The pair's Key identifies the posdb that holds the service and is later passed to
            // AddToModifiedPosDb; a null Key means no file has the service.
            var posDbXmlAndServiceElement = _instance.GetService(alridexService);
            if (posDbXmlAndServiceElement.Key == null)
            {
                // Can't do nothing as no service element was found on any of the posdb.xml files
                return;
            }

            // Get Service/Adaptors element or create it if it doesn't exists.
            var adaptors = GetOrCreateAlridexServiceAdaptorsElement(posDbXmlAndServiceElement.Value);
            // Get Service/Adaptors/AlridexUI element or create it if it doesn't exists.
            var alridexUiAdaptor = GetOrCreateAlridexUiAdaptorElement(adaptors);
            // Get Service/Adaptors/AlridexUI/Section (name=main) element or create it if it doesn't exists.
            var alridexUiAdaptorMainSection = GetOrCreateAlridexUiAdaptorMainSectionElement(alridexUiAdaptor);
            // Create AlridexHtmlUiPort parameter if it doesn't exists.
            CreateAlridexUiPortParameterIfItDoesntExists(alridexUiAdaptorMainSection, alridexUiPort);
            // Create AlridexViewProcess parameter if it doesn't exists.
            CreateAlridexViewProcessParameterIfItDoesntExists(alridexUiAdaptorMainSection, GetAlridexViewProcessAvailableOnDisk());
            // Tell the environment that this posdb.xml must be saved.
            _instance.AddToModifiedPosDb(posDbXmlAndServiceElement.Key);
        }

        private static XElement GetOrCreateAlridexServiceAdaptorsElement(XContainer serviceElement)
        {
            // Adds the element only when it is missing, then reads it back, so the element
            // returned is always the one attached to the service.
            if (serviceElement.Element("Adaptors") == null)
            {
                serviceElement.Add(new XElement("Adaptors"));
            }
            return serviceElement.Element("Adaptors");
        }

        private static XElement GetOrCreateAlridexUiAdaptorElement(XContainer adaptorsElement)
        {
            // The name match is exact and case-sensitive, unlike the case-insensitive checks on
            // service attributes. A created adaptor imports npAdpAlridexUI and starts on load.
            if (adaptorsElement.Elements("Adaptor").FirstOrDefault(e => e.HasAttribute("name") && e.Attribute("name").Value == "npAdpAlridexUI") == null)
            {
                adaptorsElement.Add(new XElement("Adaptor",
                    new XAttribute("name", "npAdpAlridexUI"),
                    new XAttribute("imports", "npAdpAlridexUI"),
                    new XAttribute("startonload", "true")));
            }
            return adaptorsElement.Elements("Adaptor").First(e => e.HasAttribute("name") && e.Attribute("name").Value == "npAdpAlridexUI");
        }

        private static XElement GetOrCreateAlridexUiAdaptorMainSectionElement(XContainer alridexUiAdaptor)
        {
            if (alridexUiAdaptor.Elements("Section").FirstOrDefault(e => e.HasAttribute("name") && e.Attribute("name").Value == "main") == null)
            {
                alridexUiAdaptor.Add(new XElement("Section", new XAttribute("name", "main")));
            }
            // Cannot be null here, because the section was added just above when it was missing.
            return alridexUiAdaptor.Elements("Section").FirstOrDefault(e => e.HasAttribute("name") && e.Attribute("name").Value == "main");
        }

        private static void CreateAlridexUiPortParameterIfItDoesntExists(XContainer alridexMainSectionElement, string alridexUiPort)
        {
            if (alridexMainSectionElement.Elements("Parameter").FirstOrDefault(e => e.HasAttribute("name") && e.Attribute("name").Value == "alridexUIPort") == null)
            {
                // An existing alridexUIPort is left unchanged even when it differs from the port in
                // the configuration.
                alridexMainSectionElement.Add(new XElement("Parameter",
                    new XAttribute("name", "alridexUIPort"),
                    new XAttribute("value", alridexUiPort)));
            }
        }

        private static void CreateAlridexViewProcessParameterIfItDoesntExists(XContainer alridexMainSectionElement, string driverName)
        {
            // driverName is evaluated by the caller even when the parameter already exists. An
            // existing alridexViewProcess value is kept.
            if (alridexMainSectionElement.Elements("Parameter").FirstOrDefault(e => e.HasAttribute("name") && e.Attribute("name").Value == "alridexViewProcess") == null)
            {
                alridexMainSectionElement.Add(new XElement("Parameter",
                    new XAttribute("name", "alridexViewProcess"),
                    new XAttribute("value", driverName)));
            }
        }

        private string GetAlridexViewProcessAvailableOnDisk()
        {
            // Falls back to "..\\bin" when the Np6BinPath system property is not set.
            string binaryFolderPath = SystemProperties.Get("Np6BinPath", "..\\bin");
            var alridexProcesses = new [] { "zaldevio.kvshtml.aux.ui.exe", "zaldevio.ksvhtml.aux.ui.exe", "dummy.exe" };
            // The executable names are checked in the listed order through the imported IFile. The
            // first one found on disk wins, and when none is found the first name is still
            // returned.
            return alridexProcesses.FirstOrDefault(e =>
            {
                var exePath = Path.Combine(binaryFolderPath, e);
                return File.Exists(exePath);
            }) ?? alridexProcesses[0];
        }

        private void SetBumpBarChromeExtensionsConfigs(string serviceIdentifier, Section section)
        {
            // Get service adaptors parameters that's been modified on parent service and on this serviceIdentifier.
            var npAdpBumpBarServiceAdaptor = _instance.GetServiceAdaptorByType(serviceIdentifier, "npAdpBumpBar");

            // A service without an npAdpBumpBar adaptor leaves both bump bar parameter lists
            // unchanged. When the adaptor exists, both subsections must be present, or First
            // throws.
            if (npAdpBumpBarServiceAdaptor != null)
            {
                // Get BumpBarChromeExtensionConfig section in the xml service config file.
                var bumpBarChromeExtensionConfigSection = section.SubSections.ToList().First(e => e.Name == "BumpBarChromeExtensionConfig");
                var bumpBarChromeExtensionConfigSectionParameters = bumpBarChromeExtensionConfigSection.Parameters.ToList();
                // Get BumpBarChromeExtensionCommand (under BumpBarChromeExtensionConfig section) section in the xml service config file.
                var bumpBarChromeExtensionCommandParameters = bumpBarChromeExtensionConfigSection.SubSections.ToList().First(e => e.Name == "BumpBarChromeExtensionCommand").Parameters.ToList();
                foreach (var serviceSection in npAdpBumpBarServiceAdaptor)
                {
                    // Only the adaptor's "main" section is copied; other sections are ignored.
                    if (serviceSection.Key == "main")
                    {
                        // Get service adaptors section parameters for the given serviceIdentifier.
                        foreach (var param in serviceSection.Value)
                        {
                            // Each value is offered to both lists. It lands wherever a parameter
                            // of that exact name exists, possibly in both.
                            SetParameter(bumpBarChromeExtensionConfigSectionParameters, param.Key, param.Value);
                            SetParameter(bumpBarChromeExtensionCommandParameters, param.Key, param.Value);
                        }
                    }
                }
            }
        }

        private void SetKeyboardConfigs(string serviceIdentifier, Section section)
        {
            // Get service keyboard adaptors parameters that's been modified on parent service and on this serviceIdentifier.
            var npAdpKeyboardBumpBarServiceAdaptor = _instance.GetServiceAdaptorByType(serviceIdentifier, "npAdpKeyboardBumpBar");

            // Without an npAdpKeyboardBumpBar adaptor nothing changes. With one, KeyboardCommand
            // must exist, or First throws.
            if (npAdpKeyboardBumpBarServiceAdaptor != null)
            {
                // Get KeyboardCommand section in the xml service config file.
                var keyboardSection = section.SubSections.ToList().First(e => e.Name == "KeyboardCommand");
                var keyboardSectionParameters = keyboardSection.Parameters.ToList();

                foreach (var serviceSection in npAdpKeyboardBumpBarServiceAdaptor)
                {
                    if (serviceSection.Key == "main")
                    {
                        // Get service keyboard adaptors parameters for the given serviceIdentifier.
                        foreach (var param in serviceSection.Value)
                        {
                            SetParameter(keyboardSectionParameters, param.Key, param.Value);
                        }
                    }
                }
            }
        }

        private static void SetParameter(IEnumerable<Parameter> parameters, string parameterName, string parameterValue)
        {
            // Blank or null values never overwrite a setting. Only the first parameter with an
            // exactly equal name is changed, and unknown names are ignored.
            if (!string.IsNullOrWhiteSpace(parameterValue))
            {
                var paramToChange = parameters.FirstOrDefault(x => x.Name == parameterName);
                if (paramToChange != null)
                {
                    paramToChange.ValueString = parameterValue;
                }
            }
        }

        /// <summary>
        /// Nothing is undone on stop: the plugins that were added and the XML changes remain.
        /// </summary>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }
    }

    /// <summary>
    /// The ids are passed to Logger.Write. Table pairs each id with its message and level, and {0}
    /// receives the port number.
    /// </summary>
    static internal class Logs
    {
        internal const int TcpPortInUse = 1;
        internal const int TcpPortUnavailable = 2;

        internal static readonly LogDescriptor[] Table =
        {
            new LogDescriptor(TcpPortInUse, "TCP port {0} is already in use or configured to another ALRIDEX. Trying to connect to another one.", LogType.Warning),
            new LogDescriptor(TcpPortUnavailable, "Unable to find an available TCP port.", LogType.Warning)
        };
    }
}
