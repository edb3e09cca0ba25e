/*
 * Turns WebBrowser sections found in the integrator's STO services into WebBrowser plugin
 * configuration at start-up. For each enabled section it derives a node name from the section key
 * and adds the WebBrowser plugin to the topology under that name. It then reads the existing
 * WebBrowserConfig for that node, overwrites the parameters named in _configNames and the Servers
 * list from the section's values, and writes the result back. Each section is handled inside its
 * own try block, so a failing section is logged and the rest still run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("WebBrowser")]
    public class WebBrowserExtension : Np6IntegratorExtensionBase
    {
        #region Imports

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IConfigurationManager ConfigurationManager { get; set; }

        #endregion

        #region Fields

        private INp6IntegratorPlugin _instance;
        /// <summary>
        /// Parameter names copied from a service section into the configuration. A name absent from
        /// the section resets that parameter to its default.
        /// </summary>
        private readonly List<string> _configNames = new List<string>
        {
            "PluginName",
            "UsePreConfiguredServers",
            "ServicePath",
            "Width",
            "Height",
            "HorizontalPosition",
            "VerticalPosition",
            "ServerVerificationPeriod",
            "RequestWaitTime",
            "ResourcesPath",
            "NodeName",
            "HideCursor",
            "BringToFrontAfterLoad",
            "RenderFullScreen",
            "startHidden"
        };

        private const string SectionName = "WebBrowser";
        private const string ConfigSectionName = "WebBrowserConfig";

        #endregion

        #region OnStarting/OnStopping

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;
            // With no STO services there is nothing to configure, so the method returns at once.
            var services = _instance.GetServices("STO").ToList();

            if(services.Count == 0)
                return;

            foreach (var serviceName in services)
            {
                foreach (var section in _instance.GetServiceSections(serviceName, SectionName))
                {
                    try
                    {
                        var sectionValues = section.Value;

                        // A section without isEnabled is processed. One whose isEnabled is
                        // anything other than exactly "true", such as "True" or "false", is
                        // skipped.
                        if (sectionValues.ContainsKey("isEnabled") && !sectionValues["isEnabled"].Equals("true"))
                            continue;

                        // The node name is the text after the last underscore, so
                        // "WebBrowser_Kiosk1" gives "Kiosk1". A key without underscores is used
                        // whole.
                        var sectionToRead = section.Key.Split('_')
                            .LastOrDefault();

                        // The plugin is added to the topology under the node name before that
                        // node's configuration is read.
                        Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.WebBrowser.dll", sectionToRead, true, false);
                        var configSection = ReadSection(sectionToRead);
                        var servers =
                            configSection.ListSubSections.FirstOrDefault(c => c.Name.Equals("Servers"));

                        // Servers are cleared up front so servers from the previous configuration
                        // do not remain when the section supplies no Servers value.
                        if (servers is object)
                            servers.Elements.Clear();

                        foreach(var item in _configNames)
                        {
                            string value = null;
                            // A missing value leaves value null, and SetParameter turns null into
                            // the parameter's default.
                            if (!sectionValues.TryGetValue(item, out value))
                                Logger.WriteDebug("Configuration {0} was not found in section {1}. Using default value.".Fmt(item, sectionToRead));

                            SetParameter(configSection, item, value);
                        }

                        if (sectionValues.ContainsKey("Servers"))
                        {
                            // Parsing errors, such as an entry without a colon, throw here and are
                            // caught below, so nothing is written for this section.
                            var parsedServers =
                            ParseToServersConfigSection(sectionValues["Servers"]);

                            var serversSection =
                            configSection.ListSubSections.FirstOrDefault(c => c.Name == "Servers");

                            if (serversSection is object)
                            {
                                serversSection.Elements.Clear();
                                foreach (var parsedServer in parsedServers)
                                {
                                    var serverSection = serversSection.Add();

                                    SetParameter(serverSection, "ServerIP", parsedServer.Item1);
                                    SetParameter(serverSection, "ServerPort", parsedServer.Item2);
                                }
                            }
                        }

                        // Writes to the root section when the node name is blank, otherwise to the
                        // node section.
                        UpdateSection(configSection, sectionToRead);

                    }
                    catch(Exception)
                    {
                        // The section is skipped after logging, and the remaining sections and
                        // services continue.
                        Logger.WriteDebug("An exception ocurred while reading this WebBrowser Configuration Section. Please check the section {0}.".Fmt(section.Key));
                    }
                }
            }
        }

        private void SetParameter(Section configSection, string name, string value)
        {
            // Names that are not among the section's parameters are ignored silently.
            var param = configSection.Parameters.FirstOrDefault(c => c.Name == name);

            if (param == null)
                return;

            try
            {
                // A null value falls back to DefaultValueString. A value the parameter rejects
                // throws InvalidParameterValueException, which is only logged so the loop in
                // OnStarting keeps going.
                param.ValueString = value ?? param.DefaultValueString;
            }
            catch(InvalidParameterValueException)
            {
                Logger.WriteDebug("Invalid value \"{0}\" for parameter \"{1}\".".Fmt(value, name));
            }
        }

        private Section ReadSection(string nodeName)
        {
            // An empty node name, as from a key ending in an underscore, reads the root
            // WebBrowserConfig instead of a node section.
            if (string.IsNullOrEmpty(nodeName))
                return ConfigurationManager.ReadSection(ConfigSectionName);

            return ConfigurationManager.ReadNodeSection(ConfigSectionName, nodeName);
        }

        private void UpdateSection(Section section, string nodeName)
        {
            if (string.IsNullOrWhiteSpace(nodeName))
                ConfigurationManager.UpdateSection(section, false, true, true);
            else
                ConfigurationManager.UpdateNodeSection(section, nodeName, false, true, true);
        }

        private IEnumerable<Tuple<string, string>> ParseToServersConfigSection(string rawServers)
        {
            // Expects host:port pairs separated by '|', so "hostA:8080|hostB:9090" gives
            // ("hostA","8080") and ("hostB","9090"). Only the first two colon-separated parts are
            // used, and an entry without a colon throws IndexOutOfRangeException.
            var urls = rawServers.Split('|');
            // ToArray parses eagerly, so a malformed entry fails inside OnStarting's try block
            // rather than later, when the result is enumerated.
            return urls.Select(url => url.Split(':'))
                .Select(parsedUrl => Tuple.Create(parsedUrl[0], parsedUrl[1]))
                .ToArray();
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {

        }

        #endregion
    }
}
