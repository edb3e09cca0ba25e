using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.ContentManagement;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Np6Integrator
{

    /// <summary>
    /// Extension that runs only when Store.wide ContentManagement isEnabled is exactly "true"; any
    /// other value, including a missing one, leaves topology and commands untouched.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("ContentManagement")]
    [Np6MinimunVersion("23.20.0.0")]
    public class ContentManagementExtension : Np6IntegratorExtensionBase
    {
        private const string WayServiceType = "WAY";
        private const string StoServiceType = "STO";
        private const string StartOnLoadAttribute = "startonload";
        private const string NodeNameForServer = "ContentManagementServer";
        private const string BaseNodeNameForClient = "ContentManagementClient";
        private const string PluginName = "ZaldeVio.Plugin.ContentManagement.dll";
        private const string OnBeforeReloadConfigurationCommand = "OnBeforeReloadConfiguration";

        private INp6IntegratorPlugin _instance;
        private string _wayServiceName;
        private string _applyUpdateAdaptorName;
        private string _nodeNameForClient;

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IPluginMonitor PluginMonitor { get; set; }

        [Import]
        public IPluginController PluginController { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        [Import]
        public IContentManagement ContentManagement { get; set; }
        
        [Import]
        public IServiceRouting ServiceRouting { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;
            
            // The comparison is case-sensitive, so "True" or "TRUE" counts as disabled.
            var isEnabled = instance.GetConfigurationParam("Store.wide", "ContentManagement", "isEnabled");
            if (isEnabled != "true")
            {
                Logger.WriteDebug("Content Management feature is disabled.");
                return;
            }

            Logger.WriteDebug("Content Management feature is enabled.");
            SetupExtension();
        }

        public override void OnReloading(INp6IntegratorPlugin instance)
        {
            // Runs on every reload even when the feature is disabled, so _instance must already be
            // set by OnStarting and the store database XML must have StoreDB/StoreDBSeqNumber.
            ApplyPackageIfNeeded();
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            //do nothing on stopping
        }

        private void SetupExtension()
        {   
            // Sets both _wayServiceName and _applyUpdateAdaptorName; the server setup below
            // depends on both being filled by this call.
            FindWayServiceWithApplyUpdateEnabled();
            if(!string.IsNullOrWhiteSpace(_wayServiceName))
            {
                AddPluginOnTopologyAsServer();
            }

            // A store can be both server and client: each role is added on its own condition.
            if (HasStoServiceEnabled())
            {
                AddPluginOnToplogyAsClient();
            }
        }

        private void AddPluginOnToplogyAsClient()
        {
            Logger.WriteDebug("Adding ContentManagement plugin on topology as client.");
            var topologyOptions = new PluginTopologyOptions(true, false, true);
            // Client node name is the base name plus the instance name, for example
            // "ContentManagementClient-" followed by the instance, so each node gets its own
            // section.
            _nodeNameForClient = "{0}-{1}".Fmt(BaseNodeNameForClient, SystemProperties.Get(DefaultSystemProperties.InstanceName));

            Microkernel.AddPluginOnTopology(PluginName, _nodeNameForClient, true, topologyOptions);
            // Must run before ApplyPackageIfNeeded inside it and before the command is registered,
            // because applying routes to _nodeNameForClient.
            ConfigureSectionAsClient();
            _instance.RegisterZaldeVioCommand(OnBeforeReloadConfigurationCommand, OnBeforeReloadConfiguration);
        }

        private int OnBeforeReloadConfiguration(XElement zaldeVioMessage, out string response)
        {
            response = string.Empty;
            ApplyPackageIfNeeded();
            return (int)ZaldeVioProcessingResult.Processed;
        }

        private void ConfigureSectionAsClient()
        {
            var targetNodeTypes = FindClientNodeTypes();
            var builder = _instance
                .CreateConfigurationSectionBuilder("ContentManagement", _nodeNameForClient);
            builder
                .FromConfiguration("Store.wide", "ContentManagement", mapper =>
                    mapper.MapParameter("targetNodeTypes", "TargetNodeTypes", "CSO"))
                .SetParameter("IsClientMode", "true")
                .SetParameter("MediaFolder", "MediaClient")
                .SetParameter("ServerNode", NodeNameForServer)
                .SetParameter("NodeTypes", targetNodeTypes)
                .SetParameter("ImagesRepository", FindImagesRepositoryPath());
            builder.Commit();

            Logger.WriteDebug("ContentManagement configured as client with the following NodeTypes: '{0}'.".Fmt(targetNodeTypes));
            // On first start with no stored record this only records the current sequence number
            // and applies nothing.
            ApplyPackageIfNeeded();
        }

        /// <summary>
        /// If a new package is found, apply. 
        /// If there is no last package record, create a new one withouth applying any package.
        /// 
        /// The last package applied is tracked in order to avoid other plugins applying the package and then calling the zaldeVio command OnBeforeReloadConfiguration.
        /// If the last applied package is not tracked, ContentManagement would try to apply the package on this scenario affecting the Np6 performance.
        /// </summary>
        /// <exception cref="System.NullReferenceException">Store.wide\BODatabaseAccess\Local.xml does not have StoreDB or StoreDBSeqNumber nodes.</exception>
        private void ApplyPackageIfNeeded()
        {
            // Throws if StoreDB or StoreDBSeqNumber is absent, as the summary above notes.
            var storeDbSeqNumber = _instance.StoreDbXml.XPathSelectElement("StoreDB/StoreDBSeqNumber").Value;
            using (var session = Persistence.OpenSession())
            {
                var package = session.Load<ContentManagementPackage>("ContentManagementPackage");
                // Missing record means first run: store the current sequence number as the
                // baseline instead of applying.
                if (package == null)
                {
                    package = new ContentManagementPackage() { StoreDbSeqNumber = storeDbSeqNumber };
                    session.Store(package, "ContentManagementPackage");
                    session.SaveChanges();
                    return;
                }

                if (package.StoreDbSeqNumber == storeDbSeqNumber)
                    return;

                // On failure the stored number is left unchanged, so the next reload or restart
                // tries the same package again.
                if (!TryApplyMediaPackage(storeDbSeqNumber))
                    return;

                package.StoreDbSeqNumber = storeDbSeqNumber;
                session.Store(package, "ContentManagementPackage");
                session.SaveChanges();
            }
        }

        private bool TryApplyMediaPackage(string storeDbSeqNumber)
        {
            // Kept outside the try so the failure log can still show the path when one was found
            // before the error.
            var imagesRepostoryPath = "";
            try
            {
                imagesRepostoryPath = FindImagesRepositoryPath();
                Logger.Write(Logs.ApplyingMediaPackage, storeDbSeqNumber, imagesRepostoryPath);
                StartClientPlugin();
                // StartClientPlugin must succeed first; the routed call targets the client node's
                // plugin instance.
                ServiceRouting
                    .OnNode(ContentManagement, _nodeNameForClient)
                    .ApplyMediaPackage(storeDbSeqNumber, imagesRepostoryPath);

                return true;
            }
            catch (Exception ex)
            {
                Logger.Write(Logs.ErrorApplyingMediaPackage, storeDbSeqNumber);
                // Exceptions are swallowed here; the caller only sees false.
                Logger.WriteDebug("Failed to apply media package '{0}' to destination file '{1}'. Will try again on the next restart. Error message: {2}. Stack Trace: {3}".Fmt(storeDbSeqNumber, imagesRepostoryPath, ex.Message, ex.StackTrace));
                return false;
            }
        }

        private string FindImagesRepositoryPath()
        {
            // Defaults to "repository.zip"; a relative value resolves under the data folder, e.g.
            // "repository.zip" becomes DataFolder\repository.zip.
            var imageRepositoryGen = _instance.GetConfigurationParam(StoServiceType, "main", "imageRepositoryGen", "repository.zip");
            var dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder);
            if (!Path.IsPathRooted(imageRepositoryGen))
            {
                return Path.Combine(dataFolder, imageRepositoryGen);
            }

            return imageRepositoryGen;
        }

        private void StartClientPlugin()
        {
            // First throws if no loaded ContentManagement plugin matches the client node; the
            // catch in TryApplyMediaPackage handles that.
            var pluginInformation = PluginMonitor.PluginsLoaded(false)
                            .First(c => c.ShortName == "ContentManagement" && c.Node == _nodeNameForClient);

            PluginController.Start(pluginInformation.Id);
        }

        private string FindClientNodeTypes()
        {
            var zaldeVioTypes = new[] { "POS", "COD", "ALRIDEX" };

            var zaldeVioServices = zaldeVioTypes
                .SelectMany(n => _instance.GetServices(n)).ToList();

            // Node types come from the first three characters of each service name, so names
            // shorter than three characters would throw.
            var nodeTypes = zaldeVioServices
                .Select(s => s.Substring(0, 3)).Distinct().ToList();

            // PosType defaults to "POD" when not configured.
            var posTypes = zaldeVioServices
                .Where(s => s.StartsWith("POS"))
                .Select(s => _instance.GetServiceConfigurationParam(s, "PosType", "POD", "")).ToList();

            if (posTypes.Any(p => p == "CSO"))
            {
                nodeTypes.Add("CSO");
            }

            if (posTypes.Any(p => p == "HOT"))
            {
                nodeTypes.Add("HOT");
            }

            // POS is dropped when every POS service is CSO or HOT, including when there are no POS
            // services at all. Example: PosTypes {CSO, HOT} give "COD|ALRIDEX|CSO|HOT" if those
            // services exist.
            if (!posTypes.Any(p => p != "CSO" && p != "HOT"))
            {
                nodeTypes.Remove("POS");
            }

            return string.Join("|", nodeTypes);
        }

        private bool HasStoServiceEnabled()
        {
            // Only STO services whose startonload attribute is exactly "true" count; the attribute
            // defaults to "false".
            return _instance
                .GetServices(StoServiceType)
                .Any(service => _instance.GetServiceAttributes(service, StartOnLoadAttribute, "false") == "true");
        }

        private void AddPluginOnTopologyAsServer()
        {
            Logger.WriteDebug("Adding ContentManagement plugin on topology as server.");
            // The server role does not run when demoted and is replicated on failover, while the
            // client role runs when demoted and is not replicated.
            var topologyOptions = new PluginTopologyOptions(false, true, true);
            Microkernel.AddPluginOnTopology(PluginName, NodeNameForServer, true, topologyOptions);
            ConfigureSectionAsServer();
        }

        private void ConfigureSectionAsServer()
        {
            var updateFolderPath = _instance.GetServiceAdaptorParam(_wayServiceName, _applyUpdateAdaptorName, "RFMExporter", "incomingFolder");
            // Adds "_sharp" to the incoming folder; e.g. "C:\in" becomes "C:\in_sharp". An empty
            // or blank folder gives null.
            var npUpdateFolderPath = String.IsNullOrWhiteSpace(updateFolderPath) ? null : "{0}{1}".Fmt(updateFolderPath, "_sharp");

            var builder = _instance
                .CreateConfigurationSectionBuilder("ContentManagement", NodeNameForServer);
            builder
                .FromConfiguration("Store.wide", "ContentManagement", mapper =>
                    mapper.MapParameter("targetNodeTypes", "TargetNodeTypes", "CSO"))
                .SetParameter("UpdateFolderPath", updateFolderPath)
                .SetParameter("Np6DestinationUpdateFolderPath", npUpdateFolderPath)
                .SetParameter("MediaFolder", "MediaServer")
                .SetParameter("ImagesRepository", FindImagesRepositoryPath());
            builder.Commit();

            // Points the apply-update adaptor's RFMExporter incomingFolder at the "_sharp" folder,
            // while the server section keeps the original folder as UpdateFolderPath.
            _instance.SetAdaptorConfigurationParam(_wayServiceName, _applyUpdateAdaptorName, "RFMExporter", "incomingFolder", npUpdateFolderPath);
        }

        private void FindWayServiceWithApplyUpdateEnabled()
        {
            // The first WAY service with a matching adaptor wins; null when none match, which
            // skips the server role.
            _wayServiceName = _instance
            .GetServices(WayServiceType)
            .FirstOrDefault(service =>
                _instance.GetServiceAdaptors(service, new List<string>(), true)
                .Any(adaptor => IsApplyUpdateAdaptor(service, adaptor)));
        }

        private bool IsApplyUpdateAdaptor(string service, string adaptor)
        {
            // An adaptor matches by adaptorname or by service dll; either one is enough.
            var isActiveAdaptorByName = _instance.GetServiceAdaptorParam(service, adaptor, "main", "adaptorname", string.Empty) == "npAdpApplyUpdate";
            var isActiveAdaptorByService = _instance.GetServiceAdaptorParam(service, adaptor, "main", "service", string.Empty) == "npAdpApplyUpdate.dll";

            if (!(isActiveAdaptorByName || isActiveAdaptorByService))
            {
                return false;
            }

            // Side effect: the last matching adaptor checked is remembered, and Any stops at the
            // first match within a service.
            _applyUpdateAdaptorName = adaptor;
            return true;
        }
    }    
}
