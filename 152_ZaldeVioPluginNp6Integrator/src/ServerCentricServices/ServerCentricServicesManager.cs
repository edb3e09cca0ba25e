/*
 * Moves HTML-type services out of the plugin's pos-db XML documents into generated pos-db files,
 * then runs one npApp process per generated file and restarts each process when it exits. Prepare
 * groups and splits the removed services, adds STO services and WAY adaptor settings for them, and
 * registers the new files in the plugin's catalogs. RestartServices relies on the fields Prepare
 * sets: it starts nothing unless Prepare removed services and recorded the generated file names.
 * Stop, the failover Demoting event and RestartServices kill the running process groups by
 * cancelling their token. The Exited handlers then remove each group from the shared list under a
 * lock, and a new group starts only once that list is empty.
 */
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Runtime.CompilerServices;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Failover;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Np6Integrator.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.Np6Integrator.ServerCentricServices
{
    /// <summary>
    /// Exported through MEF, so the container sets the [Import] properties below after the
    /// constructor has run; the constructor therefore reads no system property.
    /// </summary>
    [Export(typeof(IServerCentricServicesManager))]
    public class ServerCentricServicesManager : IServerCentricServicesManager
    {
        /// <summary>
        /// Default number of seconds to wait before restarting an npApp that exited, used when
        /// ServerCentricNpAppRestartDelay is not set.
        /// </summary>
        private const int NpAppRestartDelay = 10;
        /// <summary>
        /// First number tried as the name of an added STO service; numbers the WAY service already
        /// uses are skipped.
        /// </summary>
        private const int ScStoNameStartIdx = 9000;
        /// <summary>
        /// Default number of seconds between checks that the previous process groups are gone, used
        /// when ServerCentricCheckNpAppStoppedDelay is not set.
        /// </summary>
        private const int CheckNpAppStoppedDelay = 10;
        /// <summary>
        /// Default number of checks made before giving up on starting a new group.
        /// </summary>
        private const int TentativesCheckNpAppStopped = 6;
        /// <summary>
        /// Separates the two-digit file index from the group name in split keys, as in "01_POS".
        /// </summary>
        private const char HtmlKeySeparator = '_';

        // Environment and system variables.
        private const string ServerCentricEnvVariable = "SERVER_CENTRIC";
        /// <summary>
        /// Keys of system properties read through SystemProperties.Get; the code that reads each
        /// key also supplies a default.
        /// </summary>
        public static readonly string ServerCentricPosDbNamePrefix = "Np6Integrator.ServerCentricPosDbNamePrefix";
        public static readonly string ServerCentricNp61OutputFolder = "Np6Integrator.ServerCentricNp61OutputFolder";
        public static readonly string ServerCentricNp61TempFolder = "Np6Integrator.ServerCentricNp61TempFolder";
        public static readonly string Np61LogConfigFileName = "Np6Integrator.Np61LogConfigFileName";
        public static readonly string ServerCentricNpAppRestartDelay = "Np6Integrator.ServerCentricNpAppRestartDelay";
        public static readonly string ServerCentricCheckNpAppStoppedDelay = "Np6Integrator.ServerCentricCheckNpAppStoppedDelay";
        public static readonly string ServerCentricTentativesToCheckNpAppStopped = "Np6Integrator.ServerCentricTentativesToCheckNpAppStopped";
        public static readonly string ServerCentricGroupServicesDefinition = "Np6Integrator.ServerCentricGroupServicesDefinition";

        // Attributes used 
        private const string AttributeName = "name";
        /// <summary>
        /// Service types and XML attribute names used when reading services and building the STO
        /// service and the npApp arguments.
        /// </summary>
        private const string ServiceTypeWay = "WAY";
        private const string ServiceTypeSto = "STO";
        private const string AttributeType = "type";
        private const string NpLogXml = "nplog.xml";
        private const string PosLog61 = "pos-log61.properties";
        private const string OriginalPosDbNameId = "PosDbNameId";

        /// <summary>
        /// The generated file suffix is the prefix property (default "sc_") followed by these two
        /// parts, giving "sc_zaldevio_pos-db.xml" with the defaults.
        /// </summary>
        private const string PosDbSufixConvention = "pos-db.xml";
        private const string ZaldeVioSufixConvention = "zaldevio_";

        /// <summary>
        /// Lazy, so the properties are read on first use and not in the constructor, where the
        /// imported SystemProperties is still unset.
        /// </summary>
        private readonly Lazy<TimeSpan> _npAppRestartDelay;
        private readonly Lazy<TimeSpan> _checkNpAppStoppedDelay;

        /// <summary>
        /// Service types treated as HTML services, with the section and parameter that mark a
        /// service as HTML; Group is filled in by SetGroupsOnHtmlServices.
        /// </summary>
        private readonly IEnumerable<ServerCentricHtmlServiceData> _htmlServices;
        /// <summary>
        /// Id given to the next started group; read before the group is added and incremented when
        /// it is added.
        /// </summary>
        private int _lastNpAppGroupId;
        /// <summary>
        /// Set by Prepare; when false, RestartServices starts no process.
        /// </summary>
        private bool _anyHtmlServiceRemoved;
        /// <summary>
        /// Keeps repeated Prepare calls from attaching the failover handlers more than once.
        /// </summary>
        private bool _subscribedToEvents;
        /// <summary>
        /// Suffix shared by every generated file name; also stripped from a file name to build its
        /// log folder name.
        /// </summary>
        private string _serverCentricPosDbFileNameSufix;
        /// <summary>
        /// File names, not full paths, of the generated pos-db files; replaced on each registration
        /// and walked when a group starts.
        /// </summary>
        private List<string> _serverCentricPosDbFilesPaths;
        /// <summary>
        /// One entry per started group of npApp processes; an entry leaves only through an Exited
        /// handler, and new groups start only once the list is empty.
        /// </summary>
        private List<NpAppProcessesGroup> _npAppProcessesGroup;
        // Guards _npAppProcessesGroup and each group's Processes list, which the Exited handlers
        // change on thread-pool threads.
        private readonly object _npAppProcessesGroupLock = new object();
        

        [Import]
        public IProcessWrapper Process { set; get; }

        [Import]
        internal ILogger Logger { set; get; }

        [Import]
        internal ISystemProperties SystemProperties { set; get; }

        [Import]
        internal IFailoverService FailoverService { set; get; }


        public ServerCentricServicesManager()
        {
            // Each entry gives a service type, the section name, parameter and value that mark an
            // HTML service of that type, and the default cap on such services per generated file.
            _htmlServices =
                new List<ServerCentricHtmlServiceData>()
                {
                    new ServerCentricHtmlServiceData()
                    {
                        Type = "ALRIDEX",
                        MaxServicesPerFile = 10,
                        Name = "OperationMode",
                        ParameterAttribute = "isHtmlUi",
                        ParameterValue = "true"
                    },
                    new ServerCentricHtmlServiceData()
                    {
                        Type = "GPR",
                        MaxServicesPerFile = 12,
                        Name = "main",
                        ParameterAttribute = "isZaldeVio",
                        ParameterValue = "true"
                    },
                    new ServerCentricHtmlServiceData()
                    {
                        Type = "POS",
                        MaxServicesPerFile = 3,
                        Name = "OperationMode",
                        ParameterAttribute = "isHtmlUi",
                        ParameterValue = "true"
                    },
                    new ServerCentricHtmlServiceData()
                    {
                        Type = "RPR",
                        MaxServicesPerFile = 7,
                        Name = "main",
                        ParameterAttribute = "isZaldeVio",
                        ParameterValue = "true"
                    },
                    new ServerCentricHtmlServiceData()
                    {
                        Type = "COD",
                        MaxServicesPerFile = 5,
                        Name = "OperationMode",
                        ParameterAttribute = "isHtmlUi",
                        ParameterValue = "true"
                    }
                };

            // Both delays are converted from seconds to TimeSpan when first used.
            _npAppRestartDelay = new Lazy<TimeSpan>(GetNpAppRestartDelay);
            _checkNpAppStoppedDelay = new Lazy<TimeSpan>(GetCheckNpAppStoppedDelay);
        }
        
        /// <summary>
        /// The first call only creates the group list. Later calls kill the running groups first;
        /// the kills finish asynchronously, so the start below polls until the Exited handlers have
        /// emptied the list.
        /// </summary>
        public void RestartServices()
        {
            if (_npAppProcessesGroup == null)
            {
                _npAppProcessesGroup = new List<NpAppProcessesGroup>();
            }
            else
            {
                StopServices();
            }

            // Nothing was moved out of the shared pos-db files, or Prepare stopped before it
            // registered the generated files, so no generated file exists to run.
            if (!_anyHtmlServiceRemoved || _serverCentricPosDbFilesPaths == null)
                return;

            // The npApp executable is taken from this folder, "..\bin" by default.
            var np6BinPath = SystemProperties.Get(Np6IntegratorPlugin.Np6BinPathSystemProperty, "..\\bin");
            // This is async void, so the caller gets control back at its first await and does not
            // wait for the processes to start.
            WaitThenStartServerCentricServices(np6BinPath);
        }

        /// <summary>
        /// Held under the lock because the Exited handlers remove groups from the same list on
        /// other threads.
        /// </summary>
        public void StopServices()
        {
            lock (_npAppProcessesGroupLock)
                _npAppProcessesGroup?.ForEach(KillServerCentricNpAppsIfStarted);
        }

        /// <summary>
        /// The order matters: the group names must be set before services are removed, since
        /// removed services are keyed by group. Old generated files are deleted before new ones are
        /// built.
        /// </summary>
        public void Prepare(INp6IntegratorPlugin instance)
        {
            // Lets failover promotion restart the processes and demotion stop them.
            SubscribeToEvents();

            // Set on this process, so npApp processes started later inherit it.
            SetServerCentricEnvironmentVariable();

            SetGroupsOnHtmlServices();

            // Data folder where generated files are deleted and registered, "..\PosData" by
            // default.
            var fileStoragePath = SystemProperties.Get(DefaultSystemProperties.DataFolder, "..\\PosData");
            try
            {
                // With the default prefix this yields "sc_zaldevio_pos-db.xml".
                _serverCentricPosDbFileNameSufix =
                    SystemProperties.Get(ServerCentricPosDbNamePrefix, "sc_") + ZaldeVioSufixConvention +
                    PosDbSufixConvention;
                // Clears files from an earlier run so that stale splits are not left in the data
                // folder.
                DeleteOldServerCentricGeneratedFiles(_serverCentricPosDbFileNameSufix, fileStoragePath);

                // Remove HTML services from all pos-db's.
                _anyHtmlServiceRemoved = TryRemoveHtmlServicesFromPosDbs(instance, out var removedServices,
                    out var firstPosDbs);
                if (_anyHtmlServiceRemoved)
                    Logger.WriteDebug(
                        $"HTML services were removed from {removedServices.Count} pos-db files.");

                // Checks that the template pos-db of the first recorded group still has a Services
                // element, into which the split services are later placed.
                var anyServiceWereRemoved = firstPosDbs.Values.FirstOrDefault()
                    .Elements("Services")
                    .Any();
                // If nothing was removed, or the template has no Services element, no file is
                // generated; _anyHtmlServiceRemoved still blocks RestartServices in the first
                // case.
                if (!_anyHtmlServiceRemoved || !anyServiceWereRemoved)
                    return;

                // Flattens the services removed from every source pos-db into one sequence.
                var htmlServices = removedServices
                    .SelectMany(c => c.Value);

                // Split HTML services among several pos-db's.
                var splittedHtmlServices = SplitHtmlServicesInMultiplePosDbs(htmlServices);

                // The WAY node name is the WAY service name after its first three characters;
                // names of three characters or fewer, or a missing WAY service, leave it empty.
                var wayService = instance.GetServices(ServiceTypeWay).FirstOrDefault();
                var wayNodeName = "";
                if (wayService?.Length > 3)
                    wayNodeName = wayService.Substring(3);

                // validStoIndex holds one unused numeric STO name per split service; it is empty
                // when there is no WAY service or no matching STO node.
                ConfigApplyUpdateForServerCentric(wayService, instance, splittedHtmlServices, out var validStoIndex);

                // Build the split pos-db's, each one based on the original pos-db of its group.
                var mountServerCentricPosDbs = MountServerCentricPosDbs(splittedHtmlServices, firstPosDbs, wayNodeName, validStoIndex);

                // Register new pos-db's in the catalog.
                RegisterHtmlServicesInPosDbCollection(instance, mountServerCentricPosDbs, _serverCentricPosDbFileNameSufix,
                    fileStoragePath);

                // Marks each source pos-db as modified, comparing keys case-insensitively so that
                // a key already listed is not added twice.
                removedServices.ForEach(removedService =>
                {
                    // to no add on duplicate situation.
                    if (instance.ModifiedPosDbKeys.Any(modifiedPosDbKey =>
                        modifiedPosDbKey.Equals(removedService.Key, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        return;
                    }

                    instance.AddToModifiedPosDb(removedService.Key);
                    Logger.WriteDebug(
                        $"{removedService.Key} was registered in the pos-db's modified catalog because HTML service(s) was(were) moved to server centric pos-db in runtime.");
                });
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so fields set before the failure stay
                // set and RestartServices decides from them.
                Logger.Write(Logs.ErrorCreatingServerCentricPosDb, new object[] { ex.Message });
            }
        }

        /// <summary>
        /// Unsubscribes first so that a failover promotion arriving later cannot start the
        /// processes again after they are killed.
        /// </summary>
        public void Stop()
        {
            // Just stop the npApps
            UnsubscribeFromEvents();
            StopServices();
        }

        /// <summary>
        /// Parses "GROUP=TYPE,TYPE|GROUP=..." into groups. With the default, the ALRIDEX group
        /// holds ALRIDEX and GPR, and the POS group holds POS, RPR and COD.
        /// </summary>
        private void SetGroupsOnHtmlServices()
        {
            var groups = SystemProperties.Get(ServerCentricGroupServicesDefinition, "ALRIDEX=ALRIDEX,GPR|POS=POS,RPR,COD");

            List<Tuple<string, string[]>> groupServicesMap;

            try
            {
                // An entry without '=' makes infos[1] throw, which sends control to the fallback
                // below.
                groupServicesMap = groups.Split('|').Select(c =>
                {
                    var infos = c.Split('=');
                    return new
                               Tuple<string, string[]>(
                                   infos[0], infos[1].Split(','));
                }).ToList();
            }
            catch
            {
                Logger.WriteDebug(
                    $"Error parsing {ServerCentricGroupServicesDefinition}: {groups} . Will use default config instead: ALRIDEX=ALRIDEX,GPR|POS=POS,RPR.");

                // Parses the same default string used above.
                groupServicesMap = "ALRIDEX=ALRIDEX,GPR|POS=POS,RPR,COD".Split('|').Select(c => new Tuple<string, string[]>(
                    c.Split('=')[0],
                    c.Split('=')[1]
                        .Split(','))).ToList();
            }

            // A type listed in several groups gets the first; a type listed in none keeps its
            // current Group.
            foreach (var service in _htmlServices)
            {
                var group = groupServicesMap.FirstOrDefault(c => c.Item2.Contains(service.Type));

                if (group != null)
                    service.Group = group.Item1;
            }
        }

        /// <summary>
        /// Points the WAY service's apply-update settings at the split services: each one is
        /// registered as a used STO service twice, under its model name and under a free number,
        /// and its formatted name is appended to the nodes and images lists.
        /// </summary>
        private static void ConfigApplyUpdateForServerCentric(string wayService, INp6IntegratorPlugin instance,
            IDictionary<string, IEnumerable<XElement>> splittedHtmlServices, out List<int> validStoServicesIndex)
        {
            // Starts empty so that every early return hands back an empty list, and then no STO
            // service is added to the generated pos-dbs.
            validStoServicesIndex = new List<int>();
            if (string.IsNullOrWhiteSpace(wayService))
            {
                return;
            }

            // STO services whose main section has NodeType equal to "WAY"; the first one names the
            // STO node.
            var stoServices = instance.GetServicesBySectionAndParameter(ServiceTypeSto, "main", "NodeType",
                ServiceTypeWay, StringComparer.InvariantCulture);
            var stoService = stoServices.FirstOrDefault();
            var stoNodeName = "";
            if (stoService?.Length > 3)
                stoNodeName = stoService.Substring(3);

            var nodes = new List<string>();
            var images = new List<string>();
            // Without an STO node name nothing is changed on the WAY service.
            if (string.IsNullOrWhiteSpace(stoNodeName))
                return;
            
            var nodesConfig = instance.GetServiceAdaptorParam(wayService, "npAdpApplyUpdate",
                "NonMandatoryTransaction", "nodes", "");
            var imagesConfig = instance.GetServiceAdaptorParam(wayService, "npAdpApplyUpdate",
                "NonMandatoryTransaction", "images", "");

            // Existing '|' separated values are kept and new names are appended after them.
            if (nodesConfig.Any())
                nodes.AddRange(nodesConfig.Split('|'));

            if (imagesConfig.Any())
                images.AddRange(imagesConfig.Split('|'));

            var usedServices = instance.GetUsedServices(wayService, ServiceTypeSto);

            var splittedHtmlServicesNames =
                splittedHtmlServices.SelectMany(c => c.Value).ToList();

            // Numeric names already taken by STO services on the WAY service.
            var storedStoSrv = usedServices.Keys.ToList();

            var additionalStoNecessaryOnWay = 0;
            var startIdxStoAux = ScStoNameStartIdx;

            // Picks one free number per split service, counting up from 9000. With 9000 and 9002
            // taken and three services, this gives 9001, 9003 and 9004.
            while (validStoServicesIndex.Count < splittedHtmlServicesNames.Count)
            {
                if (!storedStoSrv.Contains(startIdxStoAux.ToString()))
                {
                    validStoServicesIndex.Add(startIdxStoAux);
                }

                startIdxStoAux++;
            }

            var index = 0;

            // Walks the services in the same order as the index list, so the n-th service gets the
            // n-th free number.
            foreach (var htmlService in splittedHtmlServices.SelectMany(c => c.Value))
            {
                // Stops at the first service lacking a name or type; registrations already made
                // stay, but the nodes and images settings are not written.
                if (!htmlService.HasAttribute(AttributeName) || !htmlService.HasAttribute(AttributeType))
                {
                    return;
                }

                var modelName = htmlService.Attribute(AttributeName).Value;
                // Formatted type-and-model name, followed by "|" and the STO node name.
                var serviceName = htmlService.Attribute(AttributeType).Value.FormatServiceName(modelName) + "|" +
                                  stoNodeName;
                instance.AddOrUpdateUsedService(wayService, ServiceTypeSto, modelName, serviceName);

                instance.AddOrUpdateUsedService(wayService, ServiceTypeSto, validStoServicesIndex[index].ToString(),
                    serviceName);
                nodes.Add(htmlService.Attribute(AttributeType).Value.FormatServiceName(modelName));
                images.Add(htmlService.Attribute(AttributeType).Value.FormatServiceName(modelName));
                index++;
            }

            // Writes both lists back as '|' separated strings.
            instance.SetAdaptorConfigurationParam(wayService, "npAdpApplyUpdate", "NonMandatoryTransaction", "nodes",
                nodes.Join("|"));
            instance.SetAdaptorConfigurationParam(wayService, "npAdpApplyUpdate", "NonMandatoryTransaction", "images",
                images.Join("|"));
        }

        /// <summary>
        /// Value of the property in seconds, default NpAppRestartDelay.
        /// </summary>
        private TimeSpan GetNpAppRestartDelay()
        {
            return TimeSpan.FromSeconds(SystemProperties.Get(ServerCentricNpAppRestartDelay, NpAppRestartDelay));
        }

        /// <summary>
        /// Value of the property in seconds, default CheckNpAppStoppedDelay.
        /// </summary>
        private TimeSpan GetCheckNpAppStoppedDelay()
        {
            return TimeSpan.FromSeconds(SystemProperties.Get(ServerCentricCheckNpAppStoppedDelay, CheckNpAppStoppedDelay));
        }

        /// <summary>
        /// Delete all pos-db.xml created by the server centric manager to split the HTML services.
        /// </summary>
        private static void DeleteOldServerCentricGeneratedFiles(string serverCentricFileNameSufix, string dataFolder)
        {
            // Matches names like "_01_POSsc_zaldevio_pos-db.xml": a '_', digits, word characters,
            // then the suffix. Since \w includes '_', "01_POS" fits the digits-then-word part.
            var reg = new Regex("_(\\d)+(\\w)+" + serverCentricFileNameSufix);
            Directory.GetFiles(dataFolder, $"*_*{serverCentricFileNameSufix}").Where(path => reg.IsMatch(path))
                .ForEach(File.Delete);
        }

        /// <summary>
        /// Removed HTML services from pos-db's that contain it and return these services in a Dictionary with the pos-db key as key.
        /// </summary>
        /// <returns>True if any HTML service was removed.</returns>
        private bool TryRemoveHtmlServicesFromPosDbs(INp6IntegratorPlugin instance,
            out Dictionary<string, IEnumerable<XElement>> removedServices, out Dictionary<string, XElement> firstPosDbs)
        {
            // all variables to get HML service from predefined groups.
            var removedServicesLists = _htmlServices.SelectMany(s =>
                    instance.RemoveActiveServicesBySectionAndParameter(s.Type, s.Name, s.ParameterAttribute,
                        s.ParameterValue, StringComparer.InvariantCultureIgnoreCase))
                .ToList();

            // Maps each group name to the pos-db of the first removed service found for that
            // group; it is the template copied for that group's generated files.
            firstPosDbs = new Dictionary<string, XElement>();

            foreach (var removedService in removedServicesLists)
            {
                var firstRemovedService = removedService.Value.FirstOrDefault();
                // The group is looked up from the type of the first removed service in each entry.
                var serviceType = firstRemovedService.Attribute(AttributeType).Value;
                var serviceGroup = _htmlServices.Where(c => c.Type == serviceType)
                    .Select(c => c.Group)
                    .FirstOrDefault();
                
                // The first pos-db seen for a group wins; later ones of the same group are
                // ignored.
                if (!firstPosDbs.ContainsKey(serviceGroup))
                {
                    firstPosDbs.Add(serviceGroup, instance.PosDbXmls[removedService.Key]);
                }
            }

            // Merges entries with the same pos-db key, one per HTML type, into one sequence per
            // pos-db.
            removedServices = removedServicesLists.GroupBy(
                    (d) => d.Key)
                .ToDictionary(d => d.Key, d => d.SelectMany(c => c.Value));

            // Empty when no pos-db held any HTML service.
            return removedServices.Any();
        }

        /// <summary>
        /// Cuts each type's removed services into chunks of at most its cap, keyed by chunk index
        /// and group, so that each chunk becomes one generated pos-db.
        /// </summary>
        private IDictionary<string, IEnumerable<XElement>> SplitHtmlServicesInMultiplePosDbs(IEnumerable<XElement> removedServices)
        {
            var splittedRemovedServices = new Dictionary<string, IEnumerable<XElement>>();
            // Ordered by group so that keys of one group are produced together.
            _htmlServices.OrderBy(c => c.Group).ForEach(htmlService =>
            {
                // Services without a type attribute match no entry and are dropped here.
                var templateRemovedServices = removedServices.Where(c => c.HasAttribute(AttributeType) && c.Attribute(AttributeType).Value == htmlService.Type).ToList();
                if (templateRemovedServices.Count == 0)
                {
                    return;
                }

                // A per-type system property can override the default cap.
                var maxService = SystemProperties.Get(htmlService.MaxNumberPerFileSystemProperty, htmlService.MaxServicesPerFile);
                // Ceiling of count divided by cap: 7 services with a cap of 3 give floor(6 / 3) +
                // 1 = 3 files, holding 3, 3 and 1 services. A cap of 0 throws
                // DivideByZeroException, which Prepare's catch logs.
                var quantityOfPosFiles =
                    Convert.ToInt32(Math.Floor(Convert.ToDecimal(templateRemovedServices.Count - 1) /
                                               Convert.ToDecimal(maxService))) + 1;
                for (var currentPos = 0; currentPos < quantityOfPosFiles; currentPos++)
                {
                    // Copy of the loop variable, used in the key.
                    var currentPosFixed = currentPos;
                    // The key is a two-digit file index, a '_' and the group name, for example
                    // "01_POS". MountServerCentricPosDbs reads the group back by taking the
                    // characters from 3 on, so this layout is required.
                    splittedRemovedServices.AddOrUpdate(
                        $"{currentPosFixed:D2}{HtmlKeySeparator}{htmlService.Group}",
                        templateRemovedServices.Count > maxService * currentPos
                            ? templateRemovedServices
                                .Skip(currentPos * maxService).Take(maxService)
                            : templateRemovedServices.Skip(currentPos * maxService));
                }
            });

            return splittedRemovedServices;
        }

        /// <summary>
        /// Builds one pos-db per split key by deep-copying its group's template, naming it after
        /// the key, and replacing its Service elements with an optional STO service plus that
        /// chunk's services.
        /// </summary>
        private static IDictionary<string, XElement> MountServerCentricPosDbs(
            IDictionary<string, IEnumerable<XElement>> splittedHtmlServices, Dictionary<string, XElement> basePosDbs,
            string wayNode, IList<int> validStoServiceIndex)
        {
            var mountedServerCentricPosDbs = new Dictionary<string, XElement>();
            // Counts generated pos-dbs in key order; it picks the STO number for each one.
            var i = 0;
            splittedHtmlServices.ForEach(htmlService =>
            {
                // Copies the original pos-db of the group named from character 3 of the key on.
                // The key lookup throws when no pos-db was recorded for that group.
                var posDb = new XElement(basePosDbs[htmlService.Key.Substring(3)]);
                // Sets or adds the name attribute so each copy is named after its key.
                if (!posDb.HasAttribute(AttributeName))
                {
                    posDb.Add(new XAttribute(AttributeName, htmlService.Key));
                }
                else
                {
                    posDb.Attribute(AttributeName).Value = htmlService.Key;
                }

                var servicesInNode = posDb.Elements("Services").FirstOrDefault();
                // The text after the last '_' of the key, the group name, e.g. "POS" for "01_POS";
                // it becomes the NodeType of the STO service.
                var stoName = htmlService.Key.Split(HtmlKeySeparator).LastOrDefault();
                RemoveAndCreateSlaveStoOnServerCentricPosDbs(servicesInNode, stoName, wayNode, validStoServiceIndex, i);
                servicesInNode.Add(htmlService.Value);
                // Adding a key twice throws, but keys come from a dictionary and are distinct.
                mountedServerCentricPosDbs.Add(htmlService.Key, posDb);
                i++;
            });

            return mountedServerCentricPosDbs;
        }

        /// <summary>
        /// Clears every Service element from the copied template; when a WAY node and free numbers
        /// exist, it adds an STO service named with number i, whose NodeType is the group and whose
        /// WayNode is the WAY node name.
        /// </summary>
        private static void RemoveAndCreateSlaveStoOnServerCentricPosDbs(XElement services, string posDbNodeType,
            string wayNode, IList<int> serviceIndexes, int i)
        {
            services.Elements("Service").Remove();
            // Without a WAY node or free numbers, the generated pos-db holds only the HTML
            // services.
            if (string.IsNullOrWhiteSpace(wayNode) || serviceIndexes.Count <= 0)
            {
                return;
            }

            var stoXmlModel = $@"<Service type=""STO"" classname=""npUpdtRcv.dll"" startonload=""true"" quitOnFail=""true"" name=""{serviceIndexes[i]}"">" +
                         "<Configuration imports=\"STO\">" +
                         "<Section name=\"main\">" +
                         $"<Parameter name=\"NodeType\" value=\"{posDbNodeType}\" />" +
                         $"<Parameter name=\"WayNode\" value=\"{wayNode}\" />" +
                         "<Parameter name=\"applyUpdateOperationMode\" value=\"1\" />" +
                         "</Section></Configuration></Service>";
            services.Add(XElement.Parse(stoXmlModel));
        }

        /// <summary>
        /// Replaces the list of generated file names and adds each mounted pos-db to both catalogs
        /// under its full path in the data folder.
        /// </summary>
        private void RegisterHtmlServicesInPosDbCollection(INp6IntegratorPlugin instance,
            IDictionary<string, XElement> serverCentricXElements,
            string serverCentricPosDbFileNameSufix, string dataFolder)
        {
            _serverCentricPosDbFilesPaths = new List<string>();
            serverCentricXElements.ForEach(serverCentricXElement =>
            {
                // Key "01_POS" with the default suffix gives "_01_POSsc_zaldevio_pos-db.xml", the
                // form DeleteOldServerCentricGeneratedFiles matches.
                var newPosDb = $"_{serverCentricXElement.Key}{serverCentricPosDbFileNameSufix}";
                _serverCentricPosDbFilesPaths.Add(newPosDb);
                var serverCentricFilePath = $@"{Path.Combine(dataFolder, newPosDb)}";
                instance.PosDbXmls.Add(serverCentricFilePath, serverCentricXElement.Value);
                instance.ModifiedPosDbKeys.Add(serverCentricFilePath);
                Logger.WriteDebug($"{serverCentricFilePath} was registered in the pos-db's modified and regular catalogs.");
            });
        }

        /// <summary>
        /// Groups are killed only after cancelling their token, so their Exited handlers do not
        /// restart them.
        /// </summary>
        private void KillServerCentricNpAppsIfStarted(NpAppProcessesGroup processGroup)
        {
            if (AreAllServerCentricNpAppStopped(processGroup))
                return;

            Logger.WriteDebug("Server Centric NpApps will be stopped in this machine.");

            // Also cancels any pending restart delay, which then removes the group instead of
            // starting a new process.
            processGroup.CancelationTokenSource.Cancel();

            // Each process is killed together with the processes it started.
            processGroup.Processes.ForEach(npAppProcess =>
            {
                KillProcessAndItsChildren(npAppProcess.Id);
            });
        }

        /// <summary>
        /// True when the group has no token or the group list is empty; in both cases nothing is
        /// killed.
        /// </summary>
        private bool AreAllServerCentricNpAppStopped(NpAppProcessesGroup processGroup)
        {
            return processGroup.CancelationTokenSource == null || _npAppProcessesGroup.Count == 0;
        }


        /// <summary>
        /// Since we are killing the NpApps ungracefully, we have to wait some time until these processes really terminate.
        /// </summary>
        private async void WaitThenStartServerCentricServices(string np6BinPath)
        {
            // Number of checks before giving up, from the property or TentativesCheckNpAppStopped.
            var tentativesToCheckNpAppStopped = 
                SystemProperties.Get(ServerCentricTentativesToCheckNpAppStopped, TentativesCheckNpAppStopped);

            var tentativesCheckNpAppStopped = 0;
            // Polls until the Exited handlers have emptied the group list. With the defaults this
            // is at most 6 checks 10 seconds apart, 60 seconds in all.
            while (!IsServerCentricNpAppProcessesStopped() && tentativesCheckNpAppStopped < tentativesToCheckNpAppStopped)
            {
                Logger.WriteDebug(
                    $"Server Centric NpApp was not stopped yet. Waiting {NpAppRestartDelay} seconds to start it. Will re-check more {tentativesToCheckNpAppStopped - tentativesCheckNpAppStopped} times.");
                await TaskEx.Delay(_checkNpAppStoppedDelay.Value);
                tentativesCheckNpAppStopped++;
            }

            // Checked again after the loop, since the loop also ends when the checks run out.
            if (IsServerCentricNpAppProcessesStopped())
            {
                // One token source is shared by every process of the new group, so a single Cancel
                // stops them all.
                var npAppCancellationTokenSource = new CancellationTokenSource();

                var npAppProcesses = new List<Process>();

                _serverCentricPosDbFilesPaths.ForEach(serverCentricPosDbFilePath =>
                {
                    Logger.WriteDebug($"Server Centric NpApp for {serverCentricPosDbFilePath} will be started in this machine.");
                    // Strips the suffix from the file name, so "_01_POSsc_zaldevio_pos-db.xml"
                    // gives "_01_POS", which becomes the PosDbNameId value for that process.
                    var logFolder = serverCentricPosDbFilePath.Replace(_serverCentricPosDbFileNameSufix, "");
                    var npAppProcess = StartAndManageServerCentricFile(
                        Path.Combine(np6BinPath, "npApp.exe"), logFolder, serverCentricPosDbFilePath,
                        npAppCancellationTokenSource, _lastNpAppGroupId);

                    // Processes that failed to start are not added to the group.
                    if (npAppProcess != null)
                        npAppProcesses.Add(npAppProcess);
                });

                lock (_npAppProcessesGroupLock)
                {
                    _npAppProcessesGroup.Add(new NpAppProcessesGroup()
                    {
                        CancelationTokenSource = npAppCancellationTokenSource,
                        Processes = npAppProcesses,
                        Id = _lastNpAppGroupId++
                    });
                }
            }
            else
            {
                // The old groups were still listed after every check, so no new group is started.
                Logger.Write(Logs.ServerCentricNpAppCanNotBeKilled);
            }
        }

        /// <summary>
        /// Groups leave the list only through the Exited handlers, so an empty list means every
        /// cancelled group has reported its exit.
        /// </summary>
        private bool IsServerCentricNpAppProcessesStopped() => _npAppProcessesGroup.Count == 0;

        /// <summary>
        /// Uses WMI to find processes whose ParentProcessID is pid, and recurses depth-first so
        /// children are killed before their parent.
        /// </summary>
        private void KillProcessAndItsChildren(int pid)
        {
            var processSearcher = new ManagementObjectSearcher(
                "Select * From Win32_Process Where ParentProcessID=" + pid);
            var processCollection = processSearcher.Get();

            foreach (var mo in processCollection)
            {
                KillProcessAndItsChildren(Convert.ToInt32(mo["ProcessID"]));
            }

            try
            {
                // GetProcessById throws ArgumentException when no process with that id is running;
                // that case is logged as already killed.
                Process.GetProcessById(pid).Kill();
                Logger.WriteDebug(
                    $"Server Centric NpApp killed PID ={pid} that contain(s) {processCollection.Count} child(ren) process(es).");
            }
            catch (ArgumentException ex)
            {
                Logger.WriteDebug($"Server Centric NpApp PID ={pid} was already killed.");
            }
        }

        /// <summary>
        /// Starts one npApp and attaches an Exited handler that chooses between three cases:
        /// cleanup after cancellation, giving up on the listed exit codes, or a delayed restart
        /// with the same token and group id.
        /// </summary>
        private Process StartAndManageServerCentricFile(string npAppPath, string logFolder,
            string serverCentricPosDbFileName,
            CancellationTokenSource cancellationTokenSource, int groupId)
        {
            // Null when the start threw or produced no process.
            var npAppProcess = TryStartServerCentricFile(npAppPath, serverCentricPosDbFileName, logFolder);
            // It could be an incorrect config or something came wrong on NpApp's start.
            if (npAppProcess == null)
                return null;

            // Will watch if the NP6 ended by any reason OK or not,  and start a new NP when it was done.
            npAppProcess.EnableRaisingEvents = true;
            // Runs on a thread-pool thread when the process ends, so changes to the shared group
            // list are made under the lock.
            npAppProcess.Exited += async (sender, args) =>
            {
                // Read first; the cancellation branch disposes the process and the restart branch
                // replaces it.
                var exitCode = npAppProcess.ExitCode;
                
                // Set only by KillServerCentricNpAppsIfStarted, so this branch handles a
                // deliberate stop.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    Logger.Write(Logs.ServerCentricNpAppExecutionWasCanceled, exitCode);
                    // clean the cancellation token, and dispose objects to clean resources.
                    cancellationTokenSource.Dispose();
                    cancellationTokenSource = null;
                    // Removes the whole group, which is what the restart wait in
                    // WaitThenStartServerCentricServices polls for.
                    lock (_npAppProcessesGroupLock)
                        _npAppProcessesGroup.RemoveAll(c => c.Id == groupId);
                    npAppProcess.Dispose();
                    npAppProcess = null;
                    // We could not restart NPP if the cancellation token have requested it, because we need to abort the processes in early failover procedure.
                    return;
                }

                // These exit codes are not recoverable, so the NpApp is not restarted.
                if (new[] { 88, 89, 90, 93, 94, 97, 6, 98, 99, 100, 101, 104, 105 }.Contains(
                    npAppProcess.ExitCode))
                {
                    // The process stays in its group's list and the group stays registered.
                    Logger.Write(Logs.ServerCentricNpAppHasExitedAndWillNotBeRestarted,
                        npAppProcess.ExitCode);
                    return;
                }

                Logger.Write(Logs.ServerCentricNpAppHasExitedAndWillBeRestarted, npAppPath,
                    npAppProcess.Id, exitCode, NpAppRestartDelay);
                
                try
                {
                    // Waits the restart delay; a Cancel during the wait throws
                    // OperationCanceledException.
                    await TaskEx.Delay(_npAppRestartDelay.Value, cancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    // The group was stopped during the wait, so it is removed and nothing is
                    // restarted.
                    lock (_npAppProcessesGroupLock)
                        _npAppProcessesGroup.RemoveAll(c => c.Id == groupId);
                    return;
                }

                // The restarted process gets its own handler and takes the exited one's place in
                // the group's Processes list, so that a later kill walks it.
                lock (_npAppProcessesGroupLock)
                {
                    // Looked up by group id, since the group may already have been removed.
                    var processes = (List<Process>)_npAppProcessesGroup.FirstOrDefault(c => c.Id == groupId)?.Processes;
                    processes?.Remove(npAppProcess);
                    // The recursive call attaches a new handler to the new process, so every later
                    // exit is handled the same way.
                    npAppProcess =
                        StartAndManageServerCentricFile(npAppPath, logFolder, serverCentricPosDbFileName,
                            cancellationTokenSource, groupId);
                    if (npAppProcess != null)
                        processes?.Add(npAppProcess);
                }
            };

            return npAppProcess;
        }

        /// <summary>
        /// Builds the arguments, sets the environment variable and starts npApp; any exception is
        /// logged and turned into a null result.
        /// </summary>
        private Process TryStartServerCentricFile(string npAppPath, string serverCentricPosDbFileName,
            string logFolder)
        {
            Process process;
            try
            {
                var argument = GetServerCentricNpAppArgs(serverCentricPosDbFileName);

                Logger.WriteDebug($"Starting Server Centric NpApp with args={argument}");

                // The variable is process-wide and is inherited at start, so it must be set just
                // before each start; every start overwrites the previous value.
                SetPosDbIdOnEnvironmentVariable(logFolder);
                process = Process.Start(npAppPath, argument);
            }
            catch (Exception ex)
            {
                Logger.Write(Logs.ServerCentricNpAppHasFailedToStart, ex.Message);
                return null;
            }

            // Null when Start did not start a process, which is logged as not an executable.
            if (process != null)
            {
                Logger.WriteDebug($"Server Centric NpApp with PID={process.Id} is started.");
                return process;
            }

            Logger.Write(Logs.ServerCentricFileInformedIsNotAnExecutable, npAppPath);

            return null;
        }

        /// <summary>
        /// Sets PosDbNameId on this process, so the npApp started next inherits it.
        /// </summary>
        private void SetPosDbIdOnEnvironmentVariable(string name)
        {
            Environment.SetEnvironmentVariable(OriginalPosDbNameId, name);
            Logger.WriteDebug(
                "Environment variable [{0}] set to [{1}]".Fmt(OriginalPosDbNameId, name));
        }

        private void SetServerCentricEnvironmentVariable()
        {
            // Stores "True", the text of true.ToString().
            Environment.SetEnvironmentVariable(ServerCentricEnvVariable, true.ToString());
            Logger.WriteDebug(
                "Environment variable [{0}] set to true".Fmt(ServerCentricEnvVariable));
        }

        /// <summary>
        /// Builds four space-separated arguments: the full path of the generated pos-db, the output
        /// folder, the temp folder and the log configuration file name.
        /// </summary>
        private string GetServerCentricNpAppArgs(string serverCentricPosDbFileName)
        {
            var args = new string[4];
            var fileStoragePath = SystemProperties.Get(DefaultSystemProperties.DataFolder, "..\\PosData");
            var outputPath = SystemProperties.Get(ServerCentricNp61OutputFolder, "..\\Out\\NP61\\OUT_SC");
            var tempPath = SystemProperties.Get(ServerCentricNp61TempFolder, "..\\Out\\NP61\\TEMP_SC");
            args[0] = Path.Combine(fileStoragePath, serverCentricPosDbFileName);
            args[1] = outputPath;
            args[2] = tempPath;
            // The property wins; otherwise nplog.xml if it exists in the data folder, then
            // pos-log61.properties, else an empty last argument.
            args[3] = SystemProperties.Get(Np61LogConfigFileName,
                File.Exists(Path.Combine(fileStoragePath, NpLogXml))
                    ? NpLogXml
                    : File.Exists(Path.Combine(fileStoragePath, PosLog61))
                        ? PosLog61
                        : "");

            return string.Join(" ", args);
        }

        /// <summary>
        /// The flag keeps the two handlers from being added twice.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_subscribedToEvents)
                return;

            FailoverService.Promoting += FailoverServiceOnPromoting;
            FailoverService.Demoting += FailoverServiceOnDemoting;
            _subscribedToEvents = true;
        }

        /// <summary>
        /// Does nothing when not subscribed, so Stop can be called more than once.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (!_subscribedToEvents)
                return;

            FailoverService.Promoting -= FailoverServiceOnPromoting;
            FailoverService.Demoting -= FailoverServiceOnDemoting;
            _subscribedToEvents = false;
        }

        /// <summary>
        /// Promotion of this instance restarts the server centric processes.
        /// </summary>
        private void FailoverServiceOnPromoting(object sender, InstancePromotingEventArgs eventArgs)
        {
            Logger.WriteDebug(
                $"{nameof(FailoverService)}.{nameof(FailoverService.Promoting)} event received, instance being promoted: {eventArgs.InstanceName}");
            RestartServices();
        }

        /// <summary>
        /// Demotion kills the processes but keeps the subscription, so a later promotion can start
        /// them again.
        /// </summary>
        private void FailoverServiceOnDemoting(object sender, InstanceDemotingEventArgs eventArgs)
        {
            Logger.WriteDebug(
                $"{nameof(FailoverService)}.{nameof(FailoverService.Demoting)} event received, instance being demoted: {eventArgs.InstanceName}");
            StopServices();
        }
    }
}
