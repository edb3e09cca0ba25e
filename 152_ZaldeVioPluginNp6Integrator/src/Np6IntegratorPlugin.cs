/*
 * Connects a host plugin kernel to an NP6 point-of-sale runtime. On start it checks that the NP6
 * core library file exists, then loads the screen, store-db and pos-db XML files from the data
 * folder into memory. It derives a node resource name from a local IPv4 address, registers message
 * handlers and commands, starts each qualifying extension in a fixed order, and writes back only
 * the pos-db files that were changed. Extensions read and edit the in-memory XML through the query
 * and setter methods below, and every setter that edits a pos-db records that file's path in
 * ModifiedPosDbKeys. Most lookups search the service's own pos-db element first and then fall back
 * to a store-db Configuration or Adaptor named by an imports attribute. OnStop undoes the startup
 * in reverse: it stops the extensions, finishes the core, and removes the handlers and the
 * resource.
 */
namespace ZaldeVio.Plugin.Np6Integrator
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Xml.Linq;
    using Contracts.PosContracts;
    using Contracts.PosContracts.Exceptions;
    using Contracts.PosContracts.Multichannel;
    using Contracts.PosContracts.Np6Integrator;

    using Framework;
    using Framework.Configuration;
    using Framework.Exceptions;
    using Framework.Extensions;
    using Framework.InternalServices;
    using Framework.Logging;
    using Framework.Np6Messaging;
    using Framework.Persistence;
    using Framework.Tracing;

    using ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder;
    using ZaldeVio.Plugin.Np6Integrator.Extensions;
    using ZaldeVio.Plugin.Np6Integrator.Helpers;
    using ZaldeVio.Plugin.Np6Integrator.Messaging;
    using ZaldeVio.Plugin.Np6Integrator.ServerCentricServices;
    using ZaldeVio.Plugin.Np6Integrator.Services;

    using Microsoft.Practices.ObjectBuilder2;

    using Newtonsoft.Json;

    /// <summary>
    /// MEF exports this class as INp6IntegratorPlugin. The container fills the [Import] fields and
    /// properties after the constructor has run, so values the constructor assigns to those members
    /// can be replaced by composed parts.
    /// </summary>
    [InfrastructurePlugin]
    [Export(typeof(INp6IntegratorPlugin))]
    public class Np6IntegratorPlugin : Np6IntegratorBase, INp6IntegratorPlugin
    {
        /// <summary>
        /// Used to store file when it was modified,
        /// to run it based on config
        /// </summary>
        public class FileChangedDoc
        {
            /// <summary>
            /// Combines file name and extension into the persistence identity. For example,
            /// FileName "menu.xml" with Extension "xml" gives "FileChangedDoc/menu.xml/xml", so
            /// each file/extension pair has at most one stored record.
            /// </summary>
            [PersistenceKey]
            public string Key { get { return string.Format("FileChangedDoc/{0}/{1}", FileName, Extension); } }
            public string FileName { get; set; }

            public string Extension { get; set; }

            /// <summary>
            /// UTC last-write time of the file at the moment its action last ran.
            /// ExecuteActionIfFileChanged compares a newer file time against this value to decide
            /// whether to run the action again.
            /// </summary>
            public DateTime LastModification { get; set; }
        }

        #region Constants

        /// <summary>
        /// Prefix of the node resource name. InitializePluginExtensions appends the last byte of
        /// the chosen IPv4 address, padded to four digits.
        /// </summary>
        private const string NpsServiceName = "NPS";
        /// <summary>
        /// Name of the process environment variable that OnStart sets to the resource name just
        /// before starting the core, so child processes started after that point inherit it.
        /// </summary>
        private const string NpsResourceEnvVar = "LocalNpsResourceName";

        /// <summary>
        /// NP6 Runtime System will set Np6Integrator.UpdtMain system property with the value of -I option.
        /// </summary>
        public static readonly string UpdtMainSystemProperty = "Np6Integrator.UpdtMain";
        /// <summary>
        /// Default text for the UpdtMain option: an -I switch with a label and three quoted
        /// relative folder paths, followed by an -F start file. The relative paths resolve against
        /// the process working directory.
        /// </summary>
        public const string DefaultUpdtMainSystemProperty = @"-I NP6 ""..\Posdata"" ""..\Out"" ""..\Temp"" -F ..\bat\start.np6";

        /// <summary>
        /// Name of the system property that holds the NP6 binary folder. IsNp6Installed and
        /// HasRequiredNp6Version both read it with "..\bin" as the default.
        /// </summary>
        public static readonly string Np6BinPathSystemProperty = "Np6BinPath";

        /// <summary>
        /// Name of the Np6 file
        /// </summary>
        private const string UpdtMainCoreDllName = "UpdtMainCore.dll";

        /// <summary>
        /// Common attribute names in .posdb configuration files
        /// </summary>
        private const string AttributeName = "name";
        private const string AttributeType = "type";
        private const string AttributeAlias = "alias";        
        private const string AttributeImports = "imports";

        /// <summary>
        /// UTF-8 without a byte order mark. The same instance encodes the saved pos-db files and
        /// the bytes of every reply message, so neither carries a BOM.
        /// </summary>
        private static readonly System.Text.Encoding DefaultEncoding = new UTF8Encoding(false);        

        /// <summary>
        /// Allowed NP6.1 versions
        /// </summary>
        private static readonly string[] AllowedVersions = new[] { "0.", "1.", "2.", "6.1.0.0" };

        #endregion

        #region Dependency Injection Properties

        /// <summary>
        /// The constructor also assigns these fields. A plugin built directly with arguments keeps
        /// those values unless composition later overwrites them.
        /// </summary>
        [Import]
        private IUpdtMainCore _updtMainCore;
        [Import]
        private INp6MessagingController _np6MessagingController;
        [Import]
        private IMultichannel _multichannel;
        [Import]
        private IPersistence _persistence;

        /// <summary>
        /// Starts as EmptyMessagingInitializer.Instance from the constructor.
        /// InitializeMessagingIfNeeded calls whatever instance is present at startup.
        /// </summary>
        [Import]
        internal IMessagingInitializer MessagingInitializer { get; set; }
        [Import]
        public ITrace Trace { get; set; }
        [Import]
        public IMicrokernel Microkernel { get; set; }
        [Import]
        public Framework.InternalServices.DataProvider.IDataProviderManager DataProviderManager { get; set; }
        /// <summary>
        /// Returns the descriptors from Logs.GetTable() each time it is read. The Logs members
        /// passed to Logger.Write throughout this class belong to that table.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable { get { return Logs.GetTable(); } }

        [Import]
        public ILogger Logger { get; set; }
        /// <summary>
        /// Read-only access to the same controller field that the constructor or composition sets.
        /// All handler registration, sending and closing go through it.
        /// </summary>
        public INp6MessagingController Messaging { get { return _np6MessagingController; } }
        [Import]
        public ISystemProperties SystemProperties { get; set; }
        [Import]
        public IPluginController PluginController { get; set; }
        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }
        [Import]
        public IConfigurationSectionBuilderFactory ConfigurationSectionBuilderFactory { get; set; }
        [Import]
        public ILegacyConfigurationMananger LegacyConfigurationMananger { get; set; }

        [Import]
        public IServerCentricServicesManager ServerCentricServicesManager { get; set; }

        #endregion

        /// <summary>
        /// Maps a command name, taken from the text of the Command element, to its callback.
        /// RegisterZaldeVioCommand replaces any entry with the same name, and both command paths
        /// look names up by exact, case-sensitive key.
        /// </summary>
        public IDictionary<string, ZaldeVioCommand> Commands { get; set; }
        /// <summary>
        /// Replaced on every LoadNp6Configs. When store-db.xml is missing it holds an empty StoreDB
        /// root, so every store-db query returns null or an empty result instead of failing.
        /// </summary>
        public XElement StoreDbXml { get; private set; }
        public XElement ScreenXml { get; private set; }
        /// <summary>
        /// Keyed by the full pos-db path and compared without case, so two spellings of the same
        /// path that differ only in case are one entry. Each value is the loaded tree after
        /// RemoveServicesWithStartOnLoadFalse has run.
        /// </summary>
        public IDictionary<string, XElement> PosDbXmls { get; } = new Dictionary<string, XElement>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Paths of pos-db trees edited in memory. Being a set, many edits to one file cause only
        /// one write in CommitPosDbCollection. Each key must also be a key of PosDbXmls, because
        /// the commit reads the tree through the dictionary indexer.
        /// </summary>
        public HashSet<string> ModifiedPosDbKeys { get; } = new HashSet<string>();

        /// <summary>
        /// Per pos-db path, the command-line arguments that LoadCommandLineArgs copied from the
        /// core. It is cleared and refilled on each load.
        /// </summary>
        private readonly IDictionary<string, string[]> _posCommandLineArgs = new Dictionary<string, string[]>();
        public IDictionary<string, string[]> PosCommandLineArgs { get { return this._posCommandLineArgs; } }

        /// <summary>
        /// Installed Plugin extensions
        /// </summary>
        private IList<INp6IntegratorExtension> _installedPluginsExtensions = Enumerable.Empty<INp6IntegratorExtension>().AsList();

        /// <summary>
        /// Node name
        /// </summary>
        private string _resourceName;

        /// <summary>
        /// Null until InitializePluginExtensions picks an address. IpAddress and the resource name
        /// are only meaningful after that call.
        /// </summary>
        private System.Net.IPAddress _ipAddress;

        /// <summary>
        /// The lazy defers GetInstalledPluginsNames until InstalledPluginsNames is first read,
        /// which happens after construction when Microkernel is set. The list is then cached for
        /// the plugin's lifetime, so plugins installed later are not seen.
        /// </summary>
        private readonly Lazy<IEnumerable<string>> _installedPluginsNamesLazy;

        /// <summary>
        /// Every exported extension part found by composition. It can be null before composition
        /// runs, which GetInstalledPluginsExtensions handles.
        /// </summary>
        [ImportMany]
        public IEnumerable<INp6IntegratorExtension> Extensions { get; set; }

        internal IList<INp6IntegratorExtension> InstalledPluginsExtensions
        {
            get
            {
                return _installedPluginsExtensions;
            }
            set
            {
                // Reorders the incoming list. Extensions whose type is defined in this same
                // assembly come first, then all the others, each group keeping its original order.
                // For example, [A(other), B(this), C(other), D(this)] becomes [B, D, A, C]. Start,
                // stop and reload all iterate in this order.
                Assembly executingAssembly = typeof(Np6IntegratorPlugin).Assembly;

                // Those extensions defined by AddIn model must be the firsts ones.                
                var externalInstalledPluginsExtensions = value.Where(@extension => ((@extension.GetType().Assembly) == executingAssembly)).ToArray();
                // Except compares by default equality and returns distinct items, so an instance
                // that appears twice among the other extensions ends up in the list only once.
                var custominstalledPluginsExtensions = value.Except(externalInstalledPluginsExtensions);
                _installedPluginsExtensions = externalInstalledPluginsExtensions.Concat(custominstalledPluginsExtensions).AsList();
            }
        }

        public IEnumerable<string> InstalledPluginsNames { get { return _installedPluginsNamesLazy.Value; } }

        public string IpAddress { get { return _ipAddress.ToString(); } }
        public string ResourceName { get { return _resourceName; } }

        /// <summary>
        /// ShouldRun is applied lazily, so the plugin and version checks and their log lines run
        /// only when the result is enumerated. InitializePluginExtensions enumerates it once
        /// through ToList.
        /// </summary>
        private IEnumerable<INp6IntegratorExtension> GetInstalledPluginsExtensions()
        {
            return (Extensions ?? Enumerable.Empty<INp6IntegratorExtension>()).Where(ShouldRun);
        }

        /// <summary>
        /// Reads every RequirePlugin attribute on the extension instance through TypeDescriptor and
        /// compares the names with the installed short names, ignoring case. For example, required
        /// ["Alpha", "Beta"] with installed ["alpha"] leaves ["Beta"], which is logged, and the
        /// method returns false.
        /// </summary>
        private bool HasRequiredPlugins(INp6IntegratorExtension @extension)
        {
            var requiredPlugins = System.ComponentModel.TypeDescriptor.GetAttributes(@extension).OfType<RequirePluginAttribute>().Select(c => c.PluginShortName).Distinct();
            var notInstalledPlugins = requiredPlugins.Except(InstalledPluginsNames, StringComparer.InvariantCultureIgnoreCase).ToArray();

            if (notInstalledPlugins.Length == 0)
            {
                return true;
            }

            Logger.WriteDebug($"Extension {@extension.GetType().Name} will not be started because it depends on the following plug-ins to be installed: [{string.Join(", ", notInstalledPlugins)}]");

            return false;
        }

        private bool HasRequiredNp6Version(INp6IntegratorExtension @extension)
        {
            string currentNp6Version;
            // Only the first Np6MinimunVersion attribute is considered. An extension without this
            // attribute has no version constraint.
            var np6MinVersion = System.ComponentModel.TypeDescriptor.GetAttributes(@extension).OfType<Np6MinimunVersionAttribute>().FirstOrDefault();

            if (np6MinVersion == null)
            {
                return true;
            }

            // Builds the path to npApp.exe in the configured bin folder. IsValid receives this
            // path and reports the detected version through the out parameter even when the check
            // fails.
            var fullPathNp6 = Path.Combine(this.SystemProperties.Get(Np6IntegratorPlugin.Np6BinPathSystemProperty, @"..\bin"), "npApp.exe");

            if (np6MinVersion.IsValid(fullPathNp6, out currentNp6Version))
            {
                return true;
            }

            // A failed check is still accepted when the detected version text begins with one of
            // the AllowedVersions prefixes; the match is ordinal StartsWith on the raw text. For
            // example, "2.4.1" starts with "2." and passes with a debug note, while a version
            // matching no prefix is logged as Np6MinimunVersionRequired and rejected.
            if (AllowedVersions.Any(version => currentNp6Version.StartsWith(version)))
            {
                Logger.WriteDebug($"The NP6.1 version being used is {currentNp6Version}. Extension {@extension.GetType().Name} will run even though it is decorated with NP6 Minimum Version set to {np6MinVersion.Version}.");

                return true;
            }

            Logger.Write(Logs.Np6MinimunVersionRequired, @extension.GetType().Name, np6MinVersion.Version.ToString(), currentNp6Version);

            return false;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the version check and its file probe run only for
        /// extensions whose plugin requirements are already met.
        /// </summary>
        private bool ShouldRun(INp6IntegratorExtension @extension)
        {
            return this.HasRequiredPlugins(@extension) && this.HasRequiredNp6Version(@extension);
        }

        #region Constructor
        /// <summary>
        /// Supplies a concrete UpdtMainCore and AppDomainHelper and leaves messaging, multichannel,
        /// logger and persistence null for composition to fill.
        /// </summary>
        public Np6IntegratorPlugin()
            : this(new UpdtMainCore(), null, null, null, null, new AppDomainHelper())
        {
        }

        /// <summary>
        /// Every argument is optional. The logger falls back to EmptyLogger.Instance so logging
        /// calls made before composition do not fail, and the messaging initializer starts as the
        /// empty instance.
        /// </summary>
        public Np6IntegratorPlugin(IUpdtMainCore updtMainCore = null, INp6MessagingController messaging = null, IMultichannel multichannel = null, ILogger logger = null, IPersistence persistence = null, IAppDomainHelper appDomainHelper = null)
        {
            // Created here rather than at the field declaration because the factory is an instance
            // method of this object.
            _installedPluginsNamesLazy = new Lazy<IEnumerable<string>>(this.GetInstalledPluginsNames);

            _updtMainCore = updtMainCore;
            _np6MessagingController = messaging;
            _multichannel = multichannel;
            _persistence = persistence;
            Logger = logger ?? EmptyLogger.Instance;
            MessagingInitializer = EmptyMessagingInitializer.Instance;

            if (appDomainHelper != null)
            {
                // Hands AssemblyResolver.AssemblyResolve to the helper for the current application
                // domain. This step is skipped when no helper is given, which is the case for
                // direct construction with defaults.
                appDomainHelper.AddAssemblyResolverToCurrentDomain(AssemblyResolver.AssemblyResolve);
            }

            Commands = new Dictionary<string, ZaldeVioCommand>();
        }

        /// <summary>
        /// Short names of all installed plugins, deduplicated without case, so "Foo" and "foo"
        /// count once. HasRequiredPlugins compares against this list with the same case rule.
        /// </summary>
        private IEnumerable<string> GetInstalledPluginsNames()
        {
            IEnumerable<string> pluginNames = this.Microkernel.GetInstalledPlugins().Select(c => c.ShortName);

            return pluginNames.Distinct(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Resolved once per instance by a field initializer, which runs before any constructor
        /// body. A DNS failure here therefore surfaces as an exception from construction. The field
        /// is internal and writable, so the address list can be replaced.
        /// </summary>
        internal IPHostEntry IpHostEntry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

        /// <summary>
        /// Picks the local address used for the node name. It trims trailing dots from the base
        /// text, then returns the first IPv4 address whose text starts with it. Failing that it
        /// returns the first IPv4 address, and with no IPv4 address at all it returns loopback. An
        /// empty base matches the first IPv4 address, since every string starts with "".
        /// </summary>
        internal IPAddress GetIpAddress(string networkAdaptorBaseIp)
        {
            networkAdaptorBaseIp = networkAdaptorBaseIp.TrimEnd('.');

            var ipAddress = IpHostEntry.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork &&
                                             ip.ToString().StartsWith(networkAdaptorBaseIp));

            if (ipAddress != null)
            {
                return ipAddress;
            }

            // Second pass, reached only when no IPv4 address starts with the base text. IPv6
            // entries are still excluded.
            ipAddress = IpHostEntry.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);

            if (ipAddress == null)
            {
                ipAddress = IPAddress.Loopback;
            }

            return ipAddress;
        }

        #endregion
        #region Plugin Life-cycle

        /// <summary>
        /// Intentionally left empty; all work happens in OnStart, after composition has filled the
        /// imports.
        /// </summary>
        public override void OnLoad()
        {
        }

        /// <summary>
        /// NP6 counts as installed only when UpdtMainCore.dll exists in the configured bin folder.
        /// </summary>
        private bool IsNp6Installed()
        {
            return File.Exists(Path.Combine(this.SystemProperties.Get(Np6BinPathSystemProperty, @"..\bin"), UpdtMainCoreDllName));
        }

        /// <summary>
        /// The order inside the using block matters. The library is loaded and pos-db files are
        /// detected before InitializePluginExtensions reads the core's PosdbFileNames and
        /// PosCommandLineArgs. _resourceName is only set by InitializePluginExtensions, so the
        /// environment variable must follow it, and Start(this) runs last.
        /// </summary>
        public override void OnStart()
        {
            // Without the library the method logs and returns. No configuration is loaded, no
            // extension starts and _resourceName stays null.
            if (!IsNp6Installed())
            {
                this.Logger.Write(Logs.Np6NotInstalled);

                return;
            }

            // Start-up work runs inside a context built from RequestAdditionalTime that stays
            // alive until the using block disposes it.
            using (GetContinuouslyRequestAdditionalTimeContext())
            {
                _updtMainCore.LoadLibrary();

                _updtMainCore.DetectAndCopyPosDbs();

                InitializePluginExtensions();

                // Set here, after the resource name exists and before the core starts, so anything
                // the core launches sees the variable.
                Environment.SetEnvironmentVariable(NpsResourceEnvVar, _resourceName);

                _updtMainCore.Start(this);
            }
        }

        /// <summary>
        /// Stops the extensions in the same order they were started (same-assembly ones first),
        /// then finishes the core, unregisters the reload command, removes both handlers and the
        /// resource, and closes messaging. A throwing extension is only logged at debug level, and
        /// the loop continues.
        /// </summary>
        public override void OnStop()
        {
            using (GetContinuouslyRequestAdditionalTimeContext())
            {
                var stopWatch = new System.Diagnostics.Stopwatch();

                foreach (var pluginExtension in InstalledPluginsExtensions)
                {
                    var pluginExtensionName = pluginExtension.GetType().Name;

                    try
                    {
                        this.Logger.WriteDebug($"Stopping Np6Integrator extension '{pluginExtensionName}'...");
                        // One stopwatch is reused for every extension. It is started here and
                        // reset in the finally block, so each timing starts from zero even after a
                        // failure.
                        stopWatch.Start();

                        pluginExtension.OnStopping(this);

                        long elapsed = stopWatch.ElapsedMilliseconds;
                        this.Logger.WriteDebug($"Finished stopping Np6Integrator extension '{pluginExtensionName}'. It took {elapsed}ms.");
                    }
                    catch (Exception ex)
                    {
                        this.Logger.WriteDebug($"Error while stopping Np6Integrator extension '{pluginExtensionName}'.", ex);
                    }
                    finally
                    {
                        stopWatch.Reset();
                    }
                }

                _updtMainCore.Finish(-1);

                // Dictionary removal of a key/value pair needs the stored callback to equal this
                // one. Delegates compare by target and method, so a fresh delegate built from this
                // instance's ReloadConfiguration matches the one registered at startup.
                UnregisterZaldeVioCommand("ReloadConfiguration", this.ReloadConfiguration);

                // Handlers are removed by message code and resource name before the resource
                // itself is removed. This mirrors, in reverse, how InitializePluginExtensions
                // added them.
                Messaging.RemoveMsgHandler((short)msg_code.EXEC_VALLERO_COMMAND, _resourceName);
                Messaging.RemoveMsgHandler((short)msg_code.ZALDEVIO_COMMAND, _resourceName);
                Messaging.RemoveResource(_resourceName, true);

                Messaging.Close();
            }
        }

        /// <summary>
        /// Runs the action only when the file's UTC last-write time is newer than the stored
        /// record, or when no record exists, and returns true after it has run. For example, with a
        /// record at time T1 and the file rewritten at T2 &gt; T1, the old record is deleted, the
        /// action runs, a record with T2 is stored, and the method returns true. A second call with
        /// the file unchanged returns false.
        /// </summary>
        public bool ExecuteActionIfFileChanged(string file, string path, string extension, Action action)
        {
            using (IPersistenceSession pSession = _persistence.OpenSession())
            {
                FileChangedDoc fileChangedDoc;
                string filePath = Path.Combine(path, file);
                fileChangedDoc = new FileChangedDoc { FileName = file, Extension = extension };
                // Builds a throwaway document only to compute the key. Load returns null when the
                // file was never recorded.
                fileChangedDoc = pSession.Load<FileChangedDoc>(fileChangedDoc.Key);
                try
                {
                    var modifiedTime = new FileInfo(filePath).LastWriteTimeUtc;
                    // The comparison is strict, so an unchanged time never reruns the action, and
                    // a file whose time moves backwards does not rerun it either.
                    if (fileChangedDoc == null || fileChangedDoc.LastModification < modifiedTime)
                    {
                        if (fileChangedDoc != null)
                        {
                            // The old record is deleted and saved before the action runs. If the
                            // action throws, the catch returns false with no record left, so the
                            // next call runs the action again.
                            pSession.Delete(fileChangedDoc);
                            pSession.SaveChanges();
                        }
                        action();
                        fileChangedDoc = new FileChangedDoc()
                        {
                            FileName = file,
                            Extension = extension,
                            LastModification = modifiedTime
                        };
                        pSession.Store(fileChangedDoc);
                        pSession.SaveChanges();
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    // Failures from reading the file time, from the action or from the session go
                    // to console output rather than to Logger, and the caller only sees false.
                    Console.WriteLine("Error file[{0}]. Exception[{1}]", file, ex.ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// When a node name is given, the node-specific section is tried first and the general
        /// section with the same name second. Without a node name only the general section is read.
        /// </summary>
        public ICommitableConfigurationSectionBuilder CreateConfigurationSectionBuilder(string sectionName, string nodeName = null)
        {
            Section section;
            if (!string.IsNullOrWhiteSpace(nodeName))
            {
                section = ConfigurationManager.ReadNodeSection(sectionName, nodeName) ??
                          ConfigurationManager.ReadSection(sectionName);
            }
            else
            {
                section = ConfigurationManager.ReadSection(sectionName);
            }

            // A missing section becomes ConfigurationSectionBuilder.NullSection. The check below
            // compares references, and a builder is still created, so callers always receive a
            // builder.
            section = section ?? ConfigurationSectionBuilder.NullSection;

            if (section == ConfigurationSectionBuilder.NullSection)
            {
                Logger.WriteDebug($"Section {sectionName} has not been found. Plugin will not be configured");
            }

            return ConfigurationSectionBuilderFactory.CreateNew(section, nodeName);
        }

        #endregion

        public void RequestAdditionalTime()
        {
            PluginController.RequestAdditionalTime();
        }

        /// <summary>
        /// Wraps RequestAdditionalTime and a 400 ms span into a disposable context. OnStart and
        /// OnStop each hold one for their whole body.
        /// </summary>
        private ContinuouslyExecuteActionContext GetContinuouslyRequestAdditionalTimeContext()
        {
            return new ContinuouslyExecuteActionContext(RequestAdditionalTime, TimeSpan.FromMilliseconds(400));
        }

        /// <summary>
        /// Finds active services of a type whose section parameter, or any adaptor's section
        /// parameter, equals the given value. Each one is detached from its in-memory pos-db, and
        /// the detached elements are returned grouped by the path of the pos-db they came from. The
        /// default section comparer is InvariantCulture, which is case-sensitive. The files are not
        /// added to ModifiedPosDbKeys here.
        /// </summary>
        public IDictionary<string, IEnumerable<XElement>> RemoveActiveServicesBySectionAndParameter(string serviceType, string sectionName, string parameterAttribute, string parameterValue, StringComparer sectionComparer = null)
        {
            if (sectionComparer == null)
            {
                sectionComparer = StringComparer.InvariantCulture;
            }

            // GetServicesBySectionAndParameter returns a finished list, so detaching elements in
            // the loop below does not change the sequence being iterated.
            IEnumerable<string> servicesToRemove = GetServicesBySectionAndParameter(serviceType, sectionName, parameterAttribute, parameterValue, sectionComparer);
            Dictionary<string, IEnumerable<XElement>> posDbServices = new Dictionary<string, IEnumerable<XElement>>();

            servicesToRemove.ForEach(serviceIdentifier =>
            {
                KeyValuePair<string, XElement> serviceXml = GetService(serviceIdentifier);

                Trace.Write($"Removing service: {serviceXml.Value.Attribute(AttributeType)?.Value}{serviceXml.Value.Attribute(AttributeName)?.Value}");

                // Remove detaches the element from its parent. The element object itself lives on
                // in the returned dictionary.
                serviceXml.Value.Remove();
                // The cast below succeeds because every value placed in this dictionary is created
                // as a List in the else branch.
                if (posDbServices.ContainsKey(serviceXml.Key))
                {
                    ((List<XElement>)posDbServices[serviceXml.Key]).Add(serviceXml.Value);
                }
                else
                {
                    posDbServices.Add(serviceXml.Key, new List<XElement> { serviceXml.Value });
                }
            });

            return posDbServices;
        }

        /// <summary>
        /// Loads NP6 configuration files.
        /// </summary>
        public void LoadNp6Configs()
        {
            // The DataFolder system property must be set. With its null default, Path.Combine
            // throws ArgumentNullException before any file is read.
            string dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder, null);
            var storeDbPath = Path.Combine(dataFolder, "store-db.xml");

            // Screen, store-db, pos-db and command-line arguments are loaded in that order. Each
            // loader replaces or clears its earlier state, so calling this method again gives a
            // fresh snapshot.
            LoadScreenConfig(dataFolder);
            LoadStoreDbConfig(storeDbPath);
            LoadPosDbConfig(dataFolder);
            LoadCommandLineArgs(dataFolder);
        }

        private void LoadScreenConfig(string dataFolder)
        {
            var screenPath = Path.Combine(dataFolder, "screen.xml");
            // A missing screen.xml yields an empty Screens root instead of an exception.
            ScreenXml = File.Exists(screenPath) ? XElement.Parse(File.ReadAllText(screenPath)) : new XElement("Screens");
        }

        private void LoadStoreDbConfig(string storeDbPath)
        {
            if (File.Exists(storeDbPath))
            {
                StoreDbXml = XElement.Load(storeDbPath);
            }
            else
            {
                // A missing store-db.xml yields an empty StoreDB root, so imports and production
                // lookups find nothing.
                StoreDbXml = new XElement("StoreDB");
            }
        }

        private void LoadPosDbConfig(string dataFolder)
        {
            // Cleared first because the loop below uses Add, which would otherwise throw on paths
            // left over from an earlier load.
            PosDbXmls.Clear();

            if (!_updtMainCore.PosdbFileNames.Any())
            {
                return;
            }

            // File names from the core are resolved against the data folder, and names whose files
            // do not exist are skipped without a log entry. Two names resolving to the same path,
            // ignoring case, would make Add throw.
            foreach (var path in _updtMainCore.PosdbFileNames.Select(x => Path.Combine(dataFolder, x)).Where(File.Exists))
            {
                PosDbXmls.Add(path, RemoveServicesWithStartOnLoadFalse(XElement.Load(path)));
            }
        }

        /// <summary>
        /// Edits the loaded tree in place. It removes each Service directly under the first
        /// Services element whose startonload attribute is missing or exactly "false". The
        /// comparison is case-sensitive, so "true" and "False" stay while "false" and a missing
        /// attribute are removed. A document without a Services element is returned untouched.
        /// </summary>
        private XElement RemoveServicesWithStartOnLoadFalse(XElement posDb)
        {
            var allServices = posDb.Element("Services")?.Elements("Service");

            if (allServices == null)
            {
                return posDb;
            }

            // The LINQ to XML Remove extension copies the matched elements before detaching them,
            // so removing while filtering does not break the enumeration.
            allServices.Where(service => (service.Attribute("startonload")?.Value ?? "false") == "false").Remove();

            return posDb;
        }

        /// <summary>
        /// Copies the core's per-file arguments, with each key resolved against the data folder.
        /// Two keys resolving to the same path would make Add throw.
        /// </summary>
        private void LoadCommandLineArgs(string dataFolder)
        {
            this._posCommandLineArgs.Clear();

            if (!this._updtMainCore.PosCommandLineArgs.Any())
            {
                return;
            }

            foreach (var item in this._updtMainCore.PosCommandLineArgs.Select(x => new { Path = Path.Combine(dataFolder, x.Key), CommandLine = x.Value }))
            {
                this._posCommandLineArgs.Add(item.Path, item.CommandLine);
            }
        }

        #region StoreDb and PosDb Queries

        /// <summary>
        /// Gets the default configuration by type.
        /// </summary>
        /// <example>GetConfiguration("Handheld")</example>
        /// <param name="configurationType">Type of the configuration.</param>
        /// <returns></returns>
        private XElement GetStoreDbConfiguration(string configurationType)
        {
            // Returns the first store-db Configuration anywhere in the document whose type equals
            // the name exactly. A null name matches nothing, so callers that pass a missing
            // imports attribute get null.
            return StoreDbXml.Descendants("Configuration")
                .FirstOrDefault(x => x.HasAttribute(AttributeType) && x.Attribute(AttributeType).Value == configurationType);
        }

        /// <summary>
        /// Matches on the adaptor's type attribute, not its name. An adaptor's imports value is
        /// therefore compared with store-db adaptor types.
        /// </summary>
        private XElement GetStoreDbAdaptor(string adaptorName)
        {
            return StoreDbXml.Descendants("Adaptor")
                .FirstOrDefault(x => x.HasAttribute(AttributeType) && x.Attribute(AttributeType).Value == adaptorName);
        }

        /// <summary>
        /// Returns the first descendant with the given name under any Production element of the
        /// store-db, or null.
        /// </summary>
        public XElement GetStoreDbProduction(string elementName)
        {
            return StoreDbXml.Descendants("Production").Descendants(elementName).FirstOrDefault();
        }

        private IEnumerable<XElement> GetSectionsByName(XElement serviceConfiguration, string sectionName, StringComparer comparer)
        {
            // Only direct Section children of the configuration element are searched.
            return GetSectionsByName(serviceConfiguration.Elements("Section"), sectionName, comparer);
        }

        private IEnumerable<XElement> GetSectionsByName(IEnumerable<XElement> sectionElements, string sectionName, StringComparer comparer)
        {
            // Sections without a name attribute are skipped. The comparer decides whether a
            // section's name matches, for example case-insensitively.
            return sectionElements.Where(section => section.HasAttribute(AttributeName) && comparer.Equals(section.Attribute(AttributeName).Value, sectionName));
        }

        /// <summary>
        /// Gets, for each element of a production section defined at store-db.xml,
        /// the given attribute of the service named by the element's parameter.
        /// </summary>
        /// <param name="productionSectionName"></param>
        /// <param name="parameterName"></param>
        /// <param name="serviceAttribute"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetProductionParameters(string productionSectionName, string parameterName, string serviceAttribute)
        {
            // For each descendant of the production element, the key is the value of its
            // parameterName attribute, read as a service identifier, and the value is that
            // service's serviceAttribute, via GetServiceAttributes. For example, <Queue
            // service="KVS0001"/> with parameterName "service" and serviceAttribute "classname"
            // gives {"KVS0001": that service's classname}. Entries whose service or attribute is
            // missing or empty are dropped. Two descendants with the same key would make
            // ToDictionary throw.
            var parameters = new Dictionary<string, string>();

            var productionSection = GetStoreDbProduction(productionSectionName);

            if (productionSection != null)
            {
                var queues = productionSection.Descendants().ToList();

                if (queues.Count > 0)
                {
                    parameters = queues
                        .Select(queue => new KeyValuePair<string, string>(
                            queue.Attribute(parameterName).Value,
                            GetServiceAttributes(queue.Attribute(parameterName).Value, serviceAttribute, null)))
                        .Where(queue => queue.Value != null)
                        .ToDictionary(c => c.Key, c => c.Value);
                }
            }
            return parameters;
        }

        /// <summary>
        /// Get the configuration parameter from the default configuration of NP6.
        /// Escape hatch when the a desired configuration does not exists.
        /// </summary>
        private IEnumerable<XElement> GetConfigurationParameters(string configurationName, string sectionName, StringComparer sectionComparer, string serviceIdentifier)
        {
            // Resolves a section's Parameter elements in steps. First it chooses a pos-db: the
            // first one when no identifier is given, otherwise the first that contains that
            // service. In it, it takes the top-level Configuration whose type or imports equals
            // the name; if there is none, it uses the store-db Configuration. If the pos-db
            // configuration lacks the section, it retries in the store-db configuration, searching
            // Sections at any depth. Finally, when the chosen configuration has an imports
            // attribute, it adds store-db parameters that the local section does not already
            // define.
            Func<KeyValuePair<string, XElement>, bool> predicate;

            // A blank identifier makes the predicate accept every pos-db, so the first entry in
            // dictionary order is used.
            if (serviceIdentifier.IsNullOrWhiteSpace())
            {
                predicate = c => true;
            }
            else
            {
                // Services are matched by type and by numeric name, so name "007" matches
                // identifier "ABC7" as well as "ABC0007".
                var (type, name) = SplitServiceIdentifier(serviceIdentifier);

                predicate = c => c.Value.Descendants("Service").Any(service => service.HasAttribute(AttributeType) && service.HasAttribute(AttributeName) &&
                            service.Attribute(AttributeType).Value == type && int.Parse(service.Attribute(AttributeName).Value) == name);
            }

            // FirstOrDefault on the dictionary yields a default pair whose Value is null when
            // nothing matches, hence the null-conditional. Only top-level Configuration children
            // are considered.
            var defaultConfiguration = PosDbXmls.FirstOrDefault(predicate).Value?
                .Elements("Configuration")
                .FirstOrDefault(x => x.HasAttribute(AttributeType) && x.Attribute(AttributeType).Value == configurationName || x.HasAttribute(AttributeImports) && x.Attribute(AttributeImports).Value == configurationName);

            bool isDiscoveredFromStoreDb = false;

            // isDiscoveredFromStoreDb records that the store-db has already been tried, so the
            // retry below does not look there a second time.
            if (defaultConfiguration == null)
            {
                defaultConfiguration = GetStoreDbConfiguration(configurationName);
                isDiscoveredFromStoreDb = true;

                if (defaultConfiguration == null)
                {
                    return Enumerable.Empty<XElement>();
                }
            }

            var getServiceSectionsByName = GetSectionsByName(defaultConfiguration, sectionName, sectionComparer);
            var configurationSection = getServiceSectionsByName.FirstOrDefault();

            // This retry uses Descendants, unlike the first attempt which used direct children, so
            // a store-db section nested deeper can still be found.
            if (configurationSection == null && !isDiscoveredFromStoreDb)
            {
                defaultConfiguration = GetStoreDbConfiguration(configurationName);
                if (defaultConfiguration == null)
                {
                    return Enumerable.Empty<XElement>();
                }

                configurationSection = GetSectionsByName(defaultConfiguration.Descendants("Section"), sectionName, sectionComparer).FirstOrDefault();
            }

            if (configurationSection == null)
            {
                return Enumerable.Empty<XElement>();
            }

            // A copy of the local parameters, so the merge below can append without touching the
            // XML.
            var defaultConfigurationParameters = new List<XElement>(configurationSection.Elements("Parameter"));

            // Check for imports
            if (defaultConfiguration.HasAttribute(AttributeImports))
            {
                // The merge reads the store-db Configuration whose type is configurationName
                // itself, not the value held in the imports attribute.
                XElement importedConfiguration = GetStoreDbConfiguration(configurationName);

                if (importedConfiguration == null)
                {
                    return defaultConfigurationParameters;
                }

                XElement importedConfigurationSection = GetSectionsByName(importedConfiguration, sectionName, sectionComparer).FirstOrDefault();

                if (importedConfigurationSection == null)
                {
                    return defaultConfigurationParameters;
                }

                // Local parameters win, and store-db parameters are appended only when their name
                // is new. For example, local A=1 with store-db A=2 and B=3 gives A=1 and B=3.
                foreach (XElement parameter in importedConfigurationSection.Elements("Parameter"))
                {
                    string name = parameter.Attribute(AttributeName).Value;
                    if (defaultConfigurationParameters.All(x => x.Attribute(AttributeName).Value != name))
                    {
                        defaultConfigurationParameters.Add(parameter);
                    }
                }
            }

            return defaultConfigurationParameters;
        }

        /// <summary>A service identifier ("ALRIDEX0021", "POS0001") is its type's letters, then its number.</summary>
        private static (string type, int name) SplitServiceIdentifier(string serviceIdentifier)
        {
            // The leading letters are the type and the rest is parsed as a number, so "ABC0042"
            // gives ("ABC", 42). Leading zeros vanish, which makes "ABC42" and "ABC0042" the same
            // service. A remainder that is not an integer, such as an empty one, makes int.Parse
            // throw FormatException.
            var type = new string(serviceIdentifier.TakeWhile(char.IsLetter).ToArray());
            return (type, int.Parse(serviceIdentifier.Substring(type.Length)));
        }

        /// <summary>
        /// Scans pos-db files in dictionary order and returns the path and element of the first
        /// Service with the same type and the same numeric name. Without a match it returns the
        /// default pair, with null Key and Value, which callers detect by testing Value. Every
        /// Service name encountered along the way is parsed as an integer.
        /// </summary>
        public KeyValuePair<string, XElement> GetService(string serviceIdentifier)
        {
            var (type, name) = SplitServiceIdentifier(serviceIdentifier);

            return PosDbXmls.Select(kvp => new KeyValuePair<string, XElement>(kvp.Key, kvp.Value
                .Descendants("Service")
                .FirstOrDefault(element => element.HasAttribute(AttributeType) && element.HasAttribute(AttributeName) &&
                                           element.Attribute(AttributeType).Value == type && int.Parse(element.Attribute(AttributeName).Value) == name)))
                .FirstOrDefault(x => x.Value != null);
        }

        /// <summary>
        /// Unlike GetService, this returns every pos-db holding the service, as a map from path to
        /// element, with at most one element per file.
        /// </summary>
        public Dictionary<string, XElement> GetServices(string serviceType, int serviceName)
        {
            Dictionary<string, XElement> services = new Dictionary<string, XElement>();
            foreach (KeyValuePair<string, XElement> posDbXml in PosDbXmls)
            {
                var s = posDbXml.Value.Descendants("Service")
                    .FirstOrDefault(element => element.HasAttribute(AttributeType) && element.HasAttribute(AttributeName) &&
                                               element.Attribute(AttributeType).Value == serviceType && int.Parse(element.Attribute(AttributeName).Value) == serviceName);

                if (s != null)
                {
                    services.Add(posDbXml.Key, s);
                }
            }
            return services;
        }

        /// <summary>
        /// Works only when some pos-db has a Services element, and then targets the first pos-db
        /// whose Services element already contains a service of type "PST". If there is none, it
        /// logs that creation is not supported and does nothing. No check prevents adding a service
        /// that already exists.
        /// </summary>
        public void CreateService(string type, string name, bool startonload, bool quitOnFail, string classname = null, XElement xElement = null)
        {
            if (PosDbXmls.Any(x => x.Value.Element("Services") != null))
            {
                var posDbxml = PosDbXmls.FirstOrDefault(x => x.Value.Element("Services") != null && x.Value.Element("Services").Elements("Service").Any(c => c.Attribute(AttributeType) != null && c.Attribute(AttributeType).Value == "PST"));

                if (posDbxml.Value == null)
                {
                    Logger.Write(Logs.Services_CreationNotSupported);

                    return;
                }

                var services = posDbxml.Value.Elements("Services").First();
                var service = new XElement("Service");
                service.Add(new XAttribute(AttributeType, type));
                service.Add(new XAttribute(AttributeName, name));
                // Booleans are written lowercase ("true"/"false") because the startonload filters
                // elsewhere compare exact lowercase text.
                service.Add(new XAttribute("startonload", startonload.ToString().ToLower()));
                service.Add(new XAttribute("quitOnFail", quitOnFail.ToString().ToLower()));

                if (!string.IsNullOrWhiteSpace(classname))
                {
                    service.Add(new XAttribute("classname", classname));
                }

                if (xElement != null)
                {
                    service.Add(xElement);
                }

                services.Add(service);

                // Records the target file so CommitPosDbCollection writes it to disk.
                ModifiedPosDbKeys.Add(posDbxml.Key);
            }
        }

        /// <summary>
        /// For Handheld discount it will return:
        /// 
        /// <Queue id = "D01" name="HH_Discount_WL" shortName="HH_Discount_WL" type="HH_Discount_WL"/>
        /// <Queue id = "D02" name="HH_Discount_WLC" shortName="HH_Discount_WLC" type="HH_Discount_WLC"/> 
        /// 
        /// For this method to work Services Np6Integrator Plugin must be configured to be
        /// installed before the plugin that will be using it.
        /// That allow that the creation of the service discount to occur before the method call.
        /// </summary>

        /// <param name="productionSectionName"></param>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        public IEnumerable<XElement> GetProductionSectionParameters(string productionSectionName, string paramName = null, string paramValue = null)
        {
            // Returns every descendant of the named production element, or an empty list when the
            // element is missing. When paramName is given, only elements whose attribute, read
            // through GetAttribute with a null default, equals paramValue are kept.
            var parametersOfSection = new List<XElement>();

            var productionSection = GetStoreDbProduction(productionSectionName);

            if (productionSection == null)
            {
                return parametersOfSection;
            }

            parametersOfSection = productionSection.Descendants().ToList();

            if (paramName != null)
            {
                parametersOfSection = parametersOfSection.Where(c => c.HasAttributes && c.GetAttribute(paramName, null) == paramValue).ToList();
            }

            return parametersOfSection;
        }

        /// <summary>
        /// Ensures a StoreDB, Production and NameTable chain exists in the first pos-db that has a
        /// PST service, adding imports="all" to StoreDB when it has no imports attribute. It then
        /// appends a Queue unless one with the same id already exists; the Queue's type is copied
        /// from shortName.
        /// </summary>
        public void AddNameTableQueue(string id, string name, string shortName)
        {
            if (PosDbXmls.All(x => x.Value.Element("Services") == null)) return;

            var pstDbXmlNode = PosDbXmls.FirstOrDefault(x => x.Value.Element("Services") != null && x.Value.Element("Services").Elements("Service").Any(c => c.Attribute(AttributeType) != null && c.Attribute(AttributeType).Value == "PST"));
            if (pstDbXmlNode.Value == null)
            {
                Logger.Write(Logs.Services_CreationNotSupported);

                return;
            }

            var storeDb = pstDbXmlNode.Value.GetOrAddElement("StoreDB");
            if (storeDb.Attribute(AttributeImports) == null)
            {
                storeDb.Add(new XAttribute(AttributeImports, "all"));
            }

            var production = storeDb.GetOrAddElement("Production").GetOrAddElement("NameTable");

            if (production.Elements().All(c => c.GetAttribute("id") != id))
            {
                var nameTableQueue = new XElement("Queue");
                nameTableQueue.Add(new XAttribute("id", id));
                nameTableQueue.Add(new XAttribute(AttributeName, name));
                nameTableQueue.Add(new XAttribute("shortName", shortName));
                nameTableQueue.Add(new XAttribute(AttributeType, shortName));

                production.Add(nameTableQueue);
            }

            // The file is marked as modified even when the queue already existed or only the
            // imports attribute was added.
            ModifiedPosDbKeys.Add(pstDbXmlNode.Key);
        }

        public void RegisterZaldeVioCommand(string command, ZaldeVioCommand callback)
        {
            // The indexer replaces any callback already stored under this name.
            Commands[command] = callback;
        }

        public void UnregisterZaldeVioCommand(string command, ZaldeVioCommand callback)
        {
            // The ICollection form of Remove on a dictionary deletes the entry only when both key
            // and callback match, so passing a different callback leaves the registration in
            // place.
            Commands.Remove(new KeyValuePair<string, ZaldeVioCommand>(command, callback));
        }

        /// <summary>
        /// Reads the text of a direct child element paramName inside the first element named
        /// sectionName under the first StoreProfile. The fallback is returned when the profile, the
        /// section or the parameter is missing.
        /// </summary>
        public string GetStoreProfileConfig(string sectionName, string paramName, string fallback)
        {
            var profile = StoreDbXml.Descendants("StoreProfile").FirstOrDefault();
            if (profile == null)
            {
                return fallback;
            }

            var section = profile.Descendants(sectionName).FirstOrDefault();
            if (section != null && section.Element(paramName) != null)
            {
                return section.Element(paramName).Value;
            }

            return fallback;
        }

        /// <summary>
        /// Concatenates type and name into an identifier that is split again, so ("ABC", "0042")
        /// finds the same service as ("ABC", "42"), and the name must be numeric.
        /// </summary>
        public XElement GetService(string serviceType, string serviceName)
        {
            return this.GetService(serviceType + serviceName).Value;
        }

        public IEnumerable<string> GetServices(string serviceType)
        {
            return GetServices(serviceType, null, null);
        }

        /// <summary>
        /// Blank filters match anything. Results are built with FormatServiceName from each
        /// service's type and name. The query is lazy, so it reads PosDbXmls as it is at
        /// enumeration time.
        /// </summary>
        public IEnumerable<string> GetServices(string serviceType, string serviceName, string className)
        {
            return PosDbXmls.SelectMany(x => x.Value.Descendants("Service")).Where(x =>
                x.HasAttribute(AttributeType) && x.HasAttribute(AttributeName)
                && (string.IsNullOrWhiteSpace(serviceType) || x.Attribute(AttributeType).Value == serviceType)
                && (string.IsNullOrWhiteSpace(serviceName) || x.Attribute(AttributeName).Value == serviceName)
                && (string.IsNullOrWhiteSpace(className) || x.Attribute("classname").Value == className)
                ).Select(
                service => service.Attribute(AttributeType).Value.FormatServiceName(service.Attribute(AttributeName).Value));
        }

        /// <summary>
        /// Rebuilds each service identifier as its type followed by its number padded to four
        /// digits, and compares it exactly with the input. For example, name "42" becomes
        /// "ABC0042", so "ABC0042" is found but "ABC42" is not, unlike GetService, which parses the
        /// number. Numbers with more than four digits keep all of their digits.
        /// </summary>
        private XElement FindPosDbForService(string serviceIdentifier)
        {
            foreach (var item in PosDbXmls.Values)
            {
                var service = item.Descendants("Service").FirstOrDefault(x =>
                    x.HasAttribute(AttributeType) && x.HasAttribute(AttributeName)
                    && $"{x.Attribute(AttributeType).Value}{int.Parse(x.Attribute(AttributeName).Value).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0')}" == serviceIdentifier);

                if (service != null)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Chooses the pos-db to search: the one passed in, otherwise the file holding the service,
        /// otherwise the first file. It reads the top-level Configuration matching by type or
        /// imports, and GetSectionParameters then layers the service's parameters over the store-db
        /// ones.
        /// </summary>
        public Dictionary<string, string> GetConfigurationSectionParameters(string serviceIdentifier, string configurationName, string sectionName, XElement posDb = null)
        {
            var posDbXml = posDb ?? (!string.IsNullOrEmpty(serviceIdentifier) ? FindPosDbForService(serviceIdentifier) : PosDbXmls.Values.FirstOrDefault());

            if (posDbXml == null)
            {
                return new Dictionary<string, string>();
            }

            var configuration = posDbXml.Elements("Configuration").FirstOrDefault(
                x =>
                    x.HasAttribute(AttributeType) &&
                    x.Attribute(AttributeType).Value == configurationName
                    ||
                    x.HasAttribute(AttributeImports) &&
                    x.Attribute(AttributeImports).Value == configurationName
                );

            if (configuration == null)
            {
                return new Dictionary<string, string>();
            }

            return GetSectionParameters(sectionName, configuration, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// Looks at Configuration elements inside each matching Service, not at the top level of
        /// the pos-db, and considers only those that contain the named section. The first pos-db in
        /// dictionary order that yields one wins; with none, the result is an empty map.
        /// </summary>
        public Dictionary<string, string> GetConfigurationSectionParametersFromService(string serviceIdentifier, string configurationName, string sectionName)
        {
            if (!string.IsNullOrEmpty(serviceIdentifier))
            {
                var (type, name) = SplitServiceIdentifier(serviceIdentifier);

                foreach (KeyValuePair<string, XElement> service in GetServices(type, name))
                {
                    var configuration = service.Value.Elements("Configuration").FirstOrDefault(
                            x =>
                                (
                                    (
                                        x.HasAttribute(AttributeType) &&
                                        x.Attribute(AttributeType).Value == configurationName
                                    )
                                    ||
                                    (
                                        x.HasAttribute(AttributeImports) &&
                                        x.Attribute(AttributeImports).Value == configurationName
                                    )
                                ) &&
                                    x.Elements("Section").Any(p => p.HasAttribute(AttributeName)
                                                              && p.Attribute(AttributeName).Value == sectionName)
                        );

                    if (configuration != null)
                    {
                        return GetSectionParameters(sectionName, configuration, StringComparer.InvariantCulture);
                    }
                }
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Gathers section names that start with sectionLikeName, compared without case, from the
        /// imported store-db configuration and from this configuration. It then resolves each name
        /// in the same pos-db, which is passed on so it is not searched for again. For example,
        /// "Printer" matches both "Printer1" and "printerMain".
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetConfigurationSections(string serviceIdentifier, string configurationName, string sectionLikeName)
        {
            var posDb = !string.IsNullOrEmpty(serviceIdentifier) ? FindPosDbForService(serviceIdentifier) : PosDbXmls.Values.FirstOrDefault();

            if (posDb == null)
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }

            var configuration = posDb.Elements("Configuration").FirstOrDefault(
                x =>
                    x.HasAttribute(AttributeType) &&
                    x.Attribute(AttributeType).Value == configurationName
                    ||
                    x.HasAttribute(AttributeImports) &&
                    x.Attribute(AttributeImports).Value == configurationName
                );

            if (configuration == null)
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }

            List<string> sectionNames = GetSectionNames(sectionLikeName, configuration);

            var result = new Dictionary<string, Dictionary<string, string>>();

            sectionNames.ForEach(sectionName => result[sectionName] = GetConfigurationSectionParameters(serviceIdentifier, configurationName, sectionName, posDb));

            return result;
        }

        /// <summary>
        /// Get the configuration parameter from the default configuration of NP6.
        /// Escape hatch when the a desired configuration does not exists.
        /// </summary>
        /// <example>GetConfiguration("System", "GeneralSystemConfigurationVersion", "-@@@@@-")</example>
        /// <param name="configurationName">Configuration section name.</param>
        /// <param name="paramName">Configuration section param name.</param>
        /// <param name="fallback">The fallback value, when parameter not found.</param>
        /// <returns></returns>
        public string GetConfigurationParam(string configurationName, string sectionName, string paramName, string fallback)
        {
            // Uses the InvariantCulture comparer for section names, which is case-sensitive. No
            // service identifier is passed, so the first pos-db is used.
            return GetConfigurationParamUsingSectionComparer(configurationName, sectionName, paramName, fallback, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// The parameter name is compared exactly, and a parameter without a value attribute
        /// returns the fallback.
        /// </summary>
        public string GetConfigurationParamUsingSectionComparer(string configurationName, string sectionName, string paramName, string fallback, StringComparer sectionComparer = null)
        {
            var configParameter = GetConfigurationParameters(configurationName, sectionName, sectionComparer, string.Empty)
                .FirstOrDefault(x => x.Attribute(AttributeName).Value == paramName);

            if (configParameter == null)
            {
                return fallback;
            }

            if (!configParameter.HasAttribute("value"))
            {
                return fallback;
            }

            return configParameter.Attribute("value").Value;
        }

        /// <summary>
        /// Add-only mode: if a member with the same name already exists under that service type,
        /// nothing changes.
        /// </summary>
        public void AddUsedService(string serviceIdentifier, string usedServiceType, string memberName, string memberAlias = null)
        {
            this.InternalAddOrUpdateUsedService(serviceIdentifier, usedServiceType, memberName, memberAlias);
        }

        /// <summary>
        /// Replace mode: a matching member has its alias overwritten instead of a second member
        /// being added.
        /// </summary>
        public void AddOrUpdateUsedService(string serviceIdentifier, string usedServiceType, string memberName, string memberAlias)
        {
            this.InternalAddOrUpdateUsedService(serviceIdentifier, usedServiceType, memberName, memberAlias, replace: true);
        }

        /// <summary>
        /// Follows UsedServices, then the UsedService of the given serviceType, then the Member
        /// with the given name, and removes the first match. Any missing level ends the method
        /// quietly.
        /// </summary>
        public void RemoveUsedService(string serviceIdentifier, string usedServiceType, string memberName)
        {
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value == null)
            {
                return;
            }

            var usedServicesNode = serviceNode.Value.Element("UsedServices");
            if (usedServicesNode == null)
            {
                return;
            }

            var usedServiceTypeNode = usedServicesNode.Elements("UsedService").FirstOrDefault(x => x.Attribute("serviceType").Value == usedServiceType);
            if (usedServiceTypeNode == null)
            {
                return;
            }

            var usedMemberNode = usedServiceTypeNode.Elements("Member").FirstOrDefault(x => x.Attribute(AttributeName).Value == memberName);
            if (usedMemberNode == null)
            {
                return;
            }

            // The edit stays in memory; this method does not add the file to ModifiedPosDbKeys.
            usedMemberNode.Remove();
        }

        /// <summary>
        /// Returns a map from member name to alias; the alias can be null when the attribute is
        /// absent.
        /// </summary>
        public Dictionary<string, string> GetUsedServices(string serviceIdentifier, string serviceType)
        {
            var result = new Dictionary<string, string>();

            var serviceNode = this.GetService(serviceIdentifier);
            if (serviceNode.Value != null)
            {
                var usedServicesNode = serviceNode.Value.Element("UsedServices");

                if (usedServicesNode != null)
                {
                    // Any descendant carrying the matching serviceType attribute is accepted, not
                    // only direct UsedService children.
                    foreach (var xElement in usedServicesNode.Descendants().Where(c => c.GetAttribute("serviceType", null) == serviceType).Elements("Member"))
                    {
                        var memberName = xElement.GetAttribute(AttributeName, null);
                        var memberAlias = xElement.GetAttribute(AttributeAlias, null);
                        // For duplicate member names the first one found is kept.
                        if (!result.ContainsKey(memberName))
                        {
                            result.Add(memberName, memberAlias);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Searches the service's first Configuration for the parameter in the matching sections. A
        /// parameter that is found but has no value attribute returns the fallback without trying
        /// the import. Only when the parameter is absent does it follow the configuration's imports
        /// attribute to the store-db Configuration of that type.
        /// </summary>
        public string GetServiceConfigurationParamUsingSectionComparer(string serviceIdentifier, string sectionName, string paramName, string fallback, StringComparer sectionComparer = null)
        {
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value == null)
            {
                return fallback;
            }

            var configurationNode = serviceNode.Value.Element("Configuration");
            if (configurationNode == null)
            {
                return fallback;
            }

            var configParameter = GetSectionsByName(configurationNode, sectionName, sectionComparer ?? StringComparer.InvariantCulture)
                .SelectMany(x => x.Elements("Parameter")).FirstOrDefault(parameter =>
                    parameter.HasAttribute(AttributeName) && parameter.Attribute(AttributeName).Value == paramName);

            if (configParameter != null)
            {
                return configParameter.Attribute("value")?.Value ?? fallback;
            }

            if (!configurationNode.HasAttribute(AttributeImports))
            {
                return fallback;
            }

            var importedConfigurationNode = GetStoreDbConfiguration(configurationNode.Attribute(AttributeImports).Value);
            if (importedConfigurationNode == null)
            {
                return fallback;
            }

            var imporedConfigParameter = GetSectionsByName(importedConfigurationNode, sectionName, sectionComparer ?? StringComparer.InvariantCulture)
                .SelectMany(x => x.Elements("Parameter")).FirstOrDefault(parameter =>
                    parameter.HasAttribute(AttributeName) && parameter.Attribute(AttributeName).Value == paramName);

            if (imporedConfigParameter == null || !imporedConfigParameter.HasAttribute("value"))
            {
                return fallback;
            }

            return imporedConfigParameter.Attribute("value").Value;
        }

        public string GetServiceConfigurationParam(string serviceIdentifier, string sectionName, string paramName, string fallback)
        {
            return GetServiceConfigurationParamUsingSectionComparer(serviceIdentifier, sectionName, paramName, fallback, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// Returns the service's section parameters layered over those of its imported store-db
        /// configuration. A missing service or Configuration gives an empty map.
        /// </summary>
        public Dictionary<string, string> GetServiceSectionParametersUsingSectionComparer(string serviceIdentifier, string sectionName, StringComparer sectionComparer = null)
        {
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value == null)
            {
                return new Dictionary<string, string>();
            }

            var configurationNode = serviceNode.Value.Element("Configuration");
            if (configurationNode == null)
            {
                return new Dictionary<string, string>();
            }

            return GetSectionParameters(sectionName, configurationNode, sectionComparer ?? StringComparer.InvariantCulture);
        }

        public Dictionary<string, string> GetServiceSectionParameters(string serviceIdentifier, string sectionName)
        {
            return GetServiceSectionParametersUsingSectionComparer(serviceIdentifier, sectionName, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// Merges two layers. It starts from the store-db configuration named by the imports
        /// attribute and lets the local section's values override by name. Within each layer a
        /// repeated name keeps its last value, and parameters without a value attribute are
        /// ignored. For example, store-db Timeout=30 and Retries=3 with local Timeout=10 then
        /// Timeout=20 gives Timeout=20 and Retries=3.
        /// </summary>
        private Dictionary<string, string> GetSectionParameters(string sectionName, XElement serviceConfiguration, StringComparer sectionComparer)
        {
            Dictionary<string, string> parameters = GetStoreDbConfigurationSectionParameters(serviceConfiguration.GetAttribute(AttributeImports, null), sectionName, sectionComparer);

            Dictionary<string, string> serviceParameters = GetSectionsByName(serviceConfiguration, sectionName, sectionComparer)
                .Elements("Parameter")
                .Where(param => param.HasAttribute(AttributeName) && param.HasAttribute("value"))
                .GroupBy(element => element.Attribute(AttributeName).Value)
                .Select(c => c.Last())
                .ToDictionary(
                    param => param.Attribute(AttributeName).Value,
                    param => param.Attribute("value").Value
                );

            foreach (var kvp in serviceParameters)
            {
                parameters[kvp.Key] = kvp.Value;
            }

            return parameters;
        }


        /// <summary>
        /// An unknown or null configuration type gives an empty map rather than null.
        /// </summary>
        private Dictionary<string, string> GetStoreDbConfigurationSectionParameters(string configurationType, string sectionName, StringComparer sectionComparer)
        {
            var config = GetStoreDbConfiguration(configurationType);
            var parameters = new Dictionary<string, string>();

            if (config != null)
            {
                parameters = GetSectionsByName(config, sectionName, sectionComparer)
                    .Elements("Parameter")
                    .Where(param => param.HasAttribute(AttributeName) && param.HasAttribute("value"))
                    .GroupBy(element => element.Attribute(AttributeName).Value)
                    .Select(c => c.Last())
                    .ToDictionary(
                        param => param.Attribute(AttributeName).Value,
                        param => param.Attribute("value").Value
                    );
            }

            return parameters;
        }

        /// <summary>
        /// Collects section names by prefix from the service configuration and its import, then
        /// resolves each name with the same layering GetServiceSectionParameters uses.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetServiceSections(string serviceIdentifier, string sectionLikeName)
        {
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value == null)
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }

            var configurationNode = serviceNode.Value.Element("Configuration");
            if (configurationNode == null)
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }

            var sectionNames = GetSectionNames(sectionLikeName, configurationNode);

            var result = new Dictionary<string, Dictionary<string, string>>();
            sectionNames.ForEach(sectionName => result[sectionName] = GetServiceSectionParameters(serviceIdentifier, sectionName));

            return result;
        }

        /// <summary>
        /// Reads only the store-db: sections of the given configuration type whose names start with
        /// sectionLikeName, each mapped to its parameters.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetSectionsFromConfiguration(string configurationType, string sectionLikeName)
        {
            var sectionNames = SearchStoreDbSectionsByName(configurationType, sectionLikeName);

            var result = new Dictionary<string, Dictionary<string, string>>();
            sectionNames.ForEach(sectionName => result[sectionName] = GetStoreDbConfigurationSectionParameters(configurationType, sectionName, StringComparer.InvariantCulture));

            return result;
        }

        /// <summary>
        /// Store-db names come first, then local names. Distinct is case-sensitive, so "Printer"
        /// and "printer" are both kept.
        /// </summary>
        private List<string> GetSectionNames(string sectionLikeName, XElement serviceConfiguration)
        {
            var storeDbConfigSectionNames = SearchStoreDbSectionsByName(serviceConfiguration.GetAttribute(AttributeImports, null), sectionLikeName);
            var posDbConfigSectionNames = SearchPosDbSectionsByName(sectionLikeName, serviceConfiguration).Select(section => section.Attribute(AttributeName).Value).ToArray();

            return storeDbConfigSectionNames.Concat(posDbConfigSectionNames).Distinct().ToList();
        }

        private IEnumerable<string> SearchStoreDbSectionsByName(string configurationType, string sectionLikeName)
        {
            var config = GetStoreDbConfiguration(configurationType);
            return SearchPosDbSectionsByName(sectionLikeName, config).Select(section => section.Attribute(AttributeName).Value).ToArray();
        }

        /// <summary>
        /// Compares lowercase invariant forms with StartsWith, so the prefix test ignores case. An
        /// empty prefix matches every named section, and a null configuration gives an empty array.
        /// </summary>
        private static IEnumerable<XElement> SearchPosDbSectionsByName(string sectionLikeName, XElement configuration)
        {
            if (configuration != null)
            {
                var sections = configuration.Elements("Section").Where(section => section.HasAttribute(AttributeName) && section.Attribute(AttributeName).Value.ToLowerInvariant().StartsWith(sectionLikeName.ToLowerInvariant()));

                return sections.ToArray();
            }

            return Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// Gets service adaptor configuration parameters.
        /// <param name="serviceIdentifier"></param>
        /// <param name="adaptorName"></param>
        /// <param name="fallback"></param>
        /// <param name="startOnLoadFilter"></param>
        /// <returns></returns>
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetServiceAdaptor(string serviceIdentifier, string adaptorName, Dictionary<string, Dictionary<string, string>> fallback = null, bool? startOnLoadFilter = null)
        {
            // Finds the service's adaptor by name and returns each named Section as a map of its
            // parameters, including sections that have no valid parameters. Only when the service
            // adaptor has no Section at all does it follow imports to the store-db adaptor of that
            // type; the two sources are never merged. The fallback is returned for a missing
            // service, missing Adaptors, a missing adaptor, a failed filter or an empty result.
            var result = new Dictionary<string, Dictionary<string, string>>();

            var service = GetService(serviceIdentifier);

            if (service.Value == null)
            {
                return fallback;
            }

            if (service.Value.Element("Adaptors") == null)
            {
                return fallback;
            }

            // Descendants are searched, so any Adaptor below the service can match, not only those
            // under Adaptors.
            var serviceAdaptor = service.Value.Descendants("Adaptor").FirstOrDefault(x => x.HasAttribute(AttributeName) && x.Attribute(AttributeName).Value == adaptorName);

            if (serviceAdaptor == null)
            {
                return fallback;
            }

            // bool.ToString gives "True" or "False", and both sides are lowercased before
            // comparing. A filter of true therefore matches "TRUE" or "true". A missing
            // startonload attribute fails the filter for either value.
            if (startOnLoadFilter != null)
            {
                if (!serviceAdaptor.HasAttribute("startonload"))
                {
                    return fallback;
                }
                if (serviceAdaptor.HasAttribute("startonload") && serviceAdaptor.Attribute("startonload").Value.ToLower() != startOnLoadFilter.ToString().ToLower())
                {
                    return fallback;
                }
            }

            serviceAdaptor.Elements("Section").ForEach(section =>
            {
                if (!section.HasAttribute(AttributeName))
                {
                    return;
                }

                var parameters = new Dictionary<string, string>();
                section.Elements("Parameter").ForEach(parameter =>
                {
                    if (!parameter.HasAttribute(AttributeName) || !parameter.HasAttribute("value"))
                    {
                        return;
                    }

                    parameters[parameter.Attribute(AttributeName).Value] = parameter.Attribute("value").Value;
                });

                result[section.Attribute(AttributeName).Value] = parameters;
            });

            if (result.Any())
            {
                return result;
            }

            // Sections exist here but none of them has a name. In that case the import is not
            // consulted.
            if (serviceAdaptor.Elements("Section").Any())
            {
                return fallback;
            }

            if (!serviceAdaptor.HasAttribute(AttributeImports))
            {
                return fallback;
            }

            // The store-db adaptor is checked against its own startonload attribute, not the
            // service adaptor's.
            var returned = GetStoreDbAdaptor((serviceAdaptor.Attribute(AttributeImports).Value));

            if (returned == null)
            {
                return fallback;
            }

            if (startOnLoadFilter != null)
            {
                if (!returned.HasAttribute("startonload"))
                {
                    return fallback;
                }
                if (returned.HasAttribute("startonload") && returned.Attribute("startonload").Value.ToLower() != startOnLoadFilter.ToString().ToLower())
                {
                    return fallback;
                }
            }

            returned.Elements("Section").ForEach(section =>
            {
                if (!section.HasAttribute(AttributeName))
                {
                    return;
                }

                var parameters = new Dictionary<string, string>();
                section.Elements("Parameter").ForEach(parameter =>
                {
                    if (!parameter.HasAttribute(AttributeName) || !parameter.HasAttribute("value"))
                    {
                        return;
                    }

                    parameters[parameter.Attribute(AttributeName).Value] = parameter.Attribute("value").Value;
                });

                result[section.Attribute(AttributeName).Value] = parameters;
            });

            if (!result.Any())
            {
                return fallback;
            }

            return result;
        }

        /// <summary>
        /// Gets adaptor configuration sections given a adaptor type.
        /// </summary>
        /// <param name="serviceIdentifier"></param>
        /// <param name="adaptorType"></param>
        /// <param name="fallback"></param>
        /// <param name="startOnLoadFilter"></param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetServiceAdaptorByType(string serviceIdentifier, string adaptorType, Dictionary<string, Dictionary<string, string>> fallback = null, bool? startOnLoadFilter = null)
        {
            // Builds a layered result. It takes the store-db adaptor of the given type as the
            // base, then overlays every service adaptor that imports that type, in document order,
            // merging section by section so later values replace earlier ones. For example,
            // store-db section Conn {Port=1, Host=a} with a service adaptor section Conn {Port=2}
            // gives Conn {Port=2, Host=a}.
            var result = new Dictionary<string, Dictionary<string, string>>();

            var service = GetService(serviceIdentifier);

            if (service.Value == null)
            {
                return fallback;
            }

            // Without a store-db adaptor of this type the method returns the fallback, even if the
            // service has adaptors importing it.
            var analyzedAdaptor = GetStoreDbAdaptor((adaptorType));

            if (analyzedAdaptor == null)
            {
                return fallback;
            }

            // A base that fails the filter returns the fallback at once, whereas service adaptors
            // that fail it below are only skipped.
            if (startOnLoadFilter.HasValue)
            {
                if (!analyzedAdaptor.HasAttribute("startonload"))
                {
                    return fallback;
                }
                if (analyzedAdaptor.HasAttribute("startonload") && analyzedAdaptor.Attribute("startonload").Value.ToLower() != startOnLoadFilter.ToString().ToLower())
                {
                    return fallback;
                }
            }

            // Sections are merged into any existing entry with the same name, so a base that
            // repeats a section name combines its parameters.
            analyzedAdaptor.Elements("Section").ForEach(section =>
            {
                if (!section.HasAttribute(AttributeName))
                {
                    return;
                }

                var parameters = new Dictionary<string, string>();
                section.Elements("Parameter").ForEach(parameter =>
                {
                    if (!parameter.HasAttribute(AttributeName) || !parameter.HasAttribute("value"))
                    {
                        return;
                    }

                    parameters[parameter.Attribute(AttributeName).Value] = parameter.Attribute("value").Value;
                });

                if (result.ContainsKey(section.Attribute(AttributeName).Value))
                {
                    var sectionParameters = result[section.Attribute(AttributeName).Value];

                    parameters.ForEach(parameter => { sectionParameters[parameter.Key] = parameter.Value; });
                    result[section.Attribute(AttributeName).Value] = sectionParameters;
                }
                else
                {
                    result[section.Attribute(AttributeName).Value] = parameters;
                }
            });

            // A service without an Adaptors element gets the store-db base alone.
            if (service.Value.Element("Adaptors") == null)
            {
                if (!result.Any())
                {
                    return fallback;
                }

                return result;
            }

            // Only adaptors whose imports attribute equals the type take part. Their own name
            // plays no role here.
            service.Value.Descendants("Adaptor").Where(x => x.HasAttribute(AttributeImports) && x.Attribute(AttributeImports).Value == adaptorType).ForEach(serviceAdaptor =>
            {
                if (startOnLoadFilter.HasValue)
                {
                    if (!serviceAdaptor.HasAttribute("startonload"))
                    {
                        return;
                    }
                    if (serviceAdaptor.HasAttribute("startonload") && serviceAdaptor.Attribute("startonload").Value.ToLower() != startOnLoadFilter.ToString().ToLower())
                    {
                        return;
                    }
                }

                serviceAdaptor.Elements("Section").ForEach(section =>
                {
                    if (!section.HasAttribute(AttributeName))
                    {
                        return;
                    }

                    var parameters = new Dictionary<string, string>();
                    section.Elements("Parameter").ForEach(parameter =>
                    {
                        if (!parameter.HasAttribute(AttributeName) || !parameter.HasAttribute("value"))
                        {
                            return;
                        }

                        parameters[parameter.Attribute(AttributeName).Value] = parameter.Attribute("value").Value;
                    });

                    if (result.ContainsKey(section.Attribute(AttributeName).Value))
                    {
                        var sectionParameters = result[section.Attribute(AttributeName).Value];

                        parameters.ForEach(parameter => { sectionParameters[parameter.Key] = parameter.Value; });
                        result[section.Attribute(AttributeName).Value] = sectionParameters;
                    }
                    else
                    {
                        result[section.Attribute(AttributeName).Value] = parameters;
                    }
                });
            });

            if (!result.Any())
            {
                return fallback;
            }

            return result;
        }

        /// <summary>
        /// Gets service adaptor configuration parameters.
        /// <param name="serviceIdentifier"></param>
        /// <param name="adaptorName"></param>
        /// <param name="sectionName"></param>
        /// <param name="paramName"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        /// </summary>
        public string GetServiceAdaptorParam(string serviceIdentifier, string adaptorName, string sectionName, string paramName, string fallback)
        {
            // Section names are compared case-sensitively through InvariantCulture, while
            // parameter names are always compared ignoring case.
            return GetServiceAdaptorParamUsingSectionComparer(serviceIdentifier, adaptorName, sectionName, paramName, fallback, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// Searches the named service adaptor's matching sections for the parameter. A parameter
        /// found without a value attribute returns the fallback. Only a parameter absent locally
        /// sends the search to the store-db adaptor whose type equals the adaptor's imports value.
        /// </summary>
        private string GetServiceAdaptorParamUsingSectionComparer(string serviceIdentifier, string adaptorName, string sectionName, string paramName, string fallback, StringComparer comparer)
        {
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value == null)
            {
                return fallback;
            }

            if (serviceNode.Value.Element("Adaptors") == null)
            {
                return fallback;
            }

            var serviceAdaptor = serviceNode.Value.Descendants("Adaptor").FirstOrDefault(x => x.HasAttribute(AttributeName) && x.Attribute(AttributeName).Value == adaptorName);

            if (serviceAdaptor == null)
            {
                return fallback;
            }

            var parameter = serviceAdaptor.Elements("Section").Where(section =>
                section.HasAttribute(AttributeName) && comparer.Equals(section.Attribute(AttributeName).Value, sectionName)).SelectMany(x => x.Elements("Parameter")).FirstOrDefault(
                p => p.GetAttribute(AttributeName, string.Empty).Equals(paramName, StringComparison.InvariantCultureIgnoreCase));

            if (parameter != null)
            {
                return parameter.Attribute("value")?.Value ?? fallback;
            }

            if (!serviceAdaptor.HasAttribute(AttributeImports))
            {
                return fallback;
            }

            var returned = GetStoreDbAdaptor((serviceAdaptor.Attribute(AttributeImports).Value));

            if (returned == null)
            {
                return fallback;
            }

            var parameterFromReturned = returned.Elements("Section").Where(section =>
                section.HasAttribute(AttributeName) && comparer.Equals(section.Attribute(AttributeName).Value, sectionName)).SelectMany(x => x.Elements("Parameter")).FirstOrDefault(
                p => p.GetAttribute(AttributeName, string.Empty).Equals(paramName, StringComparison.InvariantCultureIgnoreCase));

            return parameterFromReturned?.Attribute("value").Value ?? fallback;
        }

        /// <summary>
        /// An attribute that is present but empty counts as missing, so the fallback is returned.
        /// </summary>
        public string GetServiceAttributes(string serviceIdentifier, string attributeName, string fallback)
        {
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value != null && serviceNode.Value.HasAttribute(attributeName) && !string.IsNullOrEmpty(serviceNode.Value.Attribute(attributeName).Value))
            {
                return serviceNode.Value.Attribute(attributeName).Value;
            }

            return fallback;
        }

        /// <summary>
        /// Sets startonload to "false" on the in-memory service and marks its file for commit. An
        /// unknown service is ignored, while a blank identifier throws ArgumentException.
        /// </summary>
        public void DisableService(string serviceIdentifier)
        {
            if (string.IsNullOrWhiteSpace(serviceIdentifier))
            {
                throw new ArgumentException(nameof(serviceIdentifier));
            }

            var serviceValue = GetService(serviceIdentifier);
            if (serviceValue.Value == null)
            {
                return;
            }

            // The startonload attribute is expected to exist on the service element.
            serviceValue.Value.Attribute("startonload").Value = "false";

            ModifiedPosDbKeys.Add(serviceValue.Key);
        }

        /// <summary>
        /// Switches an adaptor's startonload from "true" to "false". Only the exact lowercase text
        /// "true" is changed, and only then is the file marked as modified, so an adaptor that is
        /// already off, spelled differently or missing the attribute is left untouched.
        /// </summary>
        public void DisableAdaptor(string serviceIdentifier, string adaptorName)
        {
            if (string.IsNullOrWhiteSpace(serviceIdentifier))
            {
                throw new ArgumentException(nameof(serviceIdentifier));
            }

            if (string.IsNullOrWhiteSpace(adaptorName))
            {
                throw new ArgumentException(nameof(adaptorName));
            }

            var serviceValue = GetService(serviceIdentifier);
            if (serviceValue.Value == null)
            {
                return;
            }

            if (serviceValue.Value.Element("Adaptors") == null)
            {
                return;
            }

            var serviceAdaptor = serviceValue.Value.Descendants("Adaptor").FirstOrDefault(x => x.HasAttribute(AttributeName) && x.Attribute(AttributeName).Value == adaptorName);

            if (serviceAdaptor == null)
            {
                return;
            }

            if (serviceAdaptor.HasAttribute("startonload") && serviceAdaptor.Attribute("startonload").Value == "true")
            {
                serviceAdaptor.Attribute("startonload").Value = "false";

                ModifiedPosDbKeys.Add(serviceValue.Key);
            }
        }

        /// <summary>
        /// SetConfigurationParam should be used to add or change a configuration parameter value
        /// in a service configuration. It will not work to set values in the store-db.xml.
        /// </summary>
        /// <param name="serviceIdentifier">Service Identifier.</param>
        /// <param name="sectionName">Configuration section name.</param>
        /// <param name="paramName">Configuration section param name.</param>
        /// <param name="value">Configuration section param value.</param>
        /// <returns></returns>
        public void SetConfigurationParam(string serviceIdentifier, string sectionName, string paramName, string value)
        {
            // All four arguments must be non-blank, so a parameter cannot be set to an empty
            // value, and an unknown service throws. The method works on the service's first
            // Configuration, creating the section and the parameter as needed, and updates an
            // existing parameter's value attribute. Section and parameter names are matched
            // exactly and with case.
            if (string.IsNullOrWhiteSpace(serviceIdentifier))
            {
                throw new ArgumentException(nameof(serviceIdentifier));
            }

            if (string.IsNullOrWhiteSpace(sectionName))
            {
                throw new ArgumentException(nameof(sectionName));
            }

            if (string.IsNullOrWhiteSpace(paramName))
            {
                throw new ArgumentException(nameof(paramName));
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException(nameof(value));
            }

            var serviceValue = GetService(serviceIdentifier);
            if (serviceValue.Value == null)
            {
                throw new ArgumentException("Service not found", nameof(serviceIdentifier));
            }

            // Unlike sections and parameters, a missing Configuration element is not created. The
            // write is skipped with a debug note, and the file is not marked.
            var configuration = serviceValue.Value.Element("Configuration");

            if (configuration == null)
            {
                Logger.WriteDebug($"Ignoring writing of parameter {paramName} because <Configuration> element is not defined on the service {serviceIdentifier}");
                return;
            }
            var section = configuration.Elements("Section").FirstOrDefault(c => c.Attribute(AttributeName).Value == sectionName);

            if (section == null)
            {
                section = new XElement("Section", new XAttribute(AttributeName, sectionName));
                configuration.Add(section);
            }

            var param = section.Elements("Parameter").FirstOrDefault(c => c.Attribute(AttributeName).Value == paramName);
            if (param == null)
            {
                section.Add(
                    new XElement("Parameter",
                        new XAttribute(AttributeName, paramName),
                        new XAttribute("value", value)
                    )
                );
            }
            else
            {
                param.Attribute("value").Value = value;
            }

            ModifiedPosDbKeys.Add(serviceValue.Key);
        }

        /// <summary>
        /// Every argument must be non-blank. A missing service, Adaptors element or adaptor throws
        /// ArgumentException, whereas a missing section is created.
        /// </summary>
        public void SetAdaptorConfigurationParam(string serviceIdentifier, string adaptorName, string sectionName, string paramName, string value)
        {
            if (string.IsNullOrWhiteSpace(serviceIdentifier))
            {
                throw new ArgumentException(nameof(serviceIdentifier));
            }

            if (string.IsNullOrWhiteSpace(adaptorName))
            {
                throw new ArgumentException(nameof(adaptorName));
            }

            if (string.IsNullOrWhiteSpace(sectionName))
            {
                throw new ArgumentException(nameof(sectionName));
            }

            if (string.IsNullOrWhiteSpace(paramName))
            {
                throw new ArgumentException(nameof(paramName));
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException(nameof(value));
            }

            var serviceValue = GetService(serviceIdentifier);
            if (serviceValue.Value == null)
            {
                throw new ArgumentException("Service not found", nameof(serviceIdentifier));
            }

            var serviceAdaptorsNode = serviceValue.Value.Element("Adaptors");
            if (serviceAdaptorsNode == null)
            {
                throw new ArgumentException("Adaptor not found", nameof(adaptorName));
            }

            // Any child of Adaptors with a matching name qualifies, whatever its element name.
            var serviceAdaptorNode = serviceAdaptorsNode.Elements().FirstOrDefault(c => c.Attribute(AttributeName).Value == adaptorName);
            if (serviceAdaptorNode == null)
            {
                throw new ArgumentException("Adaptor not found", nameof(adaptorName));
            }

            var sectionNode = serviceAdaptorNode.Elements("Section").FirstOrDefault(c => c.Attribute(AttributeName).Value == sectionName);
            if (sectionNode == null)
            {
                sectionNode = new XElement("Section", new XAttribute(AttributeName, sectionName));
                serviceAdaptorNode.Add(sectionNode);
            }

            // Parameter names are compared ignoring case, so an existing "PORT" is updated in
            // place when "Port" is written, and no second parameter is added.
            var paramNode = sectionNode.Elements("Parameter").FirstOrDefault(c => c.GetAttribute(AttributeName, string.Empty).Equals(paramName, StringComparison.InvariantCultureIgnoreCase));

            if (paramNode == null)
            {
                sectionNode.Add(
                    new XElement("Parameter",
                        new XAttribute(AttributeName, paramName),
                        new XAttribute("value", value)
                    )
                );
            }
            else
            {
                // A parameter element that has no value attribute gets one added.
                var attribute = paramNode.Attribute("value");

                if (attribute != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    paramNode.Add(new XAttribute("value", value));
                }
            }

            ModifiedPosDbKeys.Add(serviceValue.Key);
        }

        /// <summary>
        /// Runs the full start-up sequence: load the configuration files, derive the node name, set
        /// up messaging when needed, select and order the extensions, start each one, write back
        /// changed pos-db files, and finally run the legacy configuration.
        /// </summary>
        public void InitializePluginExtensions()
        {
            // Load NP6 configuration files.
            LoadNp6Configs();

            // Calculate NP# node name
            _ipAddress = GetIpAddress(GetConfigurationParam("Store.wide", "Messaging", "networkAdaptorBaseIp", string.Empty));
            // The last byte of the IPv4 address, padded to four digits, is appended to "NPS". For
            // example, a last byte of 23 gives "NPS0023", and the loopback fallback gives
            // "NPS0001".
            _resourceName = $"{NpsServiceName}{_ipAddress.GetAddressBytes()[3].ToString(CultureInfo.InvariantCulture).PadLeft(4, '0')}";

            Logger.WriteDebug($"The NP# resource name is {_resourceName}.");

            // The resource, both handlers and the ReloadConfiguration command are registered only
            // when the initializer returns true. When it throws, the exception leaves this method
            // before any extension starts.
            if (this.InitializeMessagingIfNeeded())
            {
                Messaging.AddResource(_resourceName);
                Messaging.AddMsgHandler((short)msg_code.EXEC_VALLERO_COMMAND, _resourceName, ExecuteVALLEROCommandHandler);
                Messaging.AddMsgHandler((short)msg_code.ZALDEVIO_COMMAND, _resourceName, ExecuteZaldeVioCommandHandler);

                RegisterZaldeVioCommand("ReloadConfiguration", this.ReloadConfiguration);
            }

            // Assigned through the property setter so that the same-assembly-first ordering
            // applies.
            InstalledPluginsExtensions = GetInstalledPluginsExtensions().ToList();

            Stopwatch stopWatch = new Stopwatch();

            foreach (var pluginExtension in InstalledPluginsExtensions)
            {
                var pluginExtensionName = pluginExtension.GetType().Name;

                try
                {
                    this.Logger.WriteDebug($"Starting Np6Integrator extension '{pluginExtensionName}'...");
                    stopWatch.Start();

                    // Each extension receives this plugin, so its query and setter calls act on
                    // the pos-db trees loaded above. A failure is logged twice, as a summary and
                    // at debug level, and the remaining extensions still start.
                    pluginExtension.OnStarting(this);

                    long elapsed = stopWatch.ElapsedMilliseconds;
                    this.Logger.WriteDebug($"Finished starting Np6Integrator extension '{pluginExtensionName}'. It took {elapsed}ms.");
                }
                catch (Exception ex)
                {
                    this.Logger.Write(Logs.ErrorStartingExtension, pluginExtensionName);
                    this.Logger.WriteDebug($"Error starting Np6Integrator extension [{pluginExtensionName}]", ex);
                }
                finally
                {
                    stopWatch.Reset();
                }
            }

            // Runs after all extensions so that each edited file is written once.
            // LegacyConfigurationMananger.Configure runs only after the files are on disk.
            this.CommitPosDbCollection();

            this.LegacyConfigurationMananger.Configure();
        }

        /// <summary>
        /// Reports whether messaging is ready. On any exception it logs, stops the microkernel with
        /// -1 and rethrows with the original stack, so start-up aborts.
        /// </summary>
        private bool InitializeMessagingIfNeeded()
        {
            try
            {
                return this.MessagingInitializer.InitializeIfNeeded();
            }
            catch (Exception e)
            {
                Logger.Write(Logs.FailedToInitializeMessaging, e);
                this.Microkernel.Stop(-1);

                throw;
            }
        }

        /// <summary>
        /// Writes each edited pos-db back to its path. FileMode.Create truncates an existing file,
        /// and the stream writer uses UTF-8 without a BOM.
        /// </summary>
        public void CommitPosDbCollection()
        {
            foreach (var key in ModifiedPosDbKeys)
            {
                using (var fileWriter = new StreamWriter(File.Open(key, FileMode.Create), Np6IntegratorPlugin.DefaultEncoding))
                {
                    this.PosDbXmls[key].Save(fileWriter);
                }
            }

            // The set is cleared only after every file has been written. If a write throws, the
            // keys remain, and the next commit rewrites all of them, including files already
            // saved.
            ModifiedPosDbKeys.Clear();
        }

        public List<string> GetServiceAdaptors(string serviceIdentifier, List<string> fallback = null, bool? startOnLoadFilter = null)
        {
            // An unknown service is replaced by an empty Service element, so the query yields
            // nothing and the fallback is returned. The startonload filter reads the attribute
            // through GetAttribute with false as the default, so here a missing attribute is
            // treated as false.
            var adaptors = (GetService(serviceIdentifier).Value ?? new XElement("Service"))
                .Elements("Adaptors").SelectMany(c => c.Elements("Adaptor"))
                .Where(c => c.HasAttribute(AttributeName))
                .Where(c => startOnLoadFilter == null || (c.GetAttribute("startonload", false) == startOnLoadFilter.Value))
                .Select(c => c.GetAttribute(AttributeName, null)).ToList();


            if (!adaptors.Any())
            {
                return fallback;
            }

            return adaptors;
        }

        /// <summary>
        /// Returns the live adaptor element rather than a copy, so changes to it alter the
        /// in-memory pos-db; such changes are written only after the file is marked as modified.
        /// </summary>
        public XElement GetServiceAdaptorNode(string serviceIdentifier, string adaptorName, XElement fallback = null, bool? startOnLoadFilter = null)
        {
            var serviceAdaptor = new XElement("Adaptor");

            var service = GetService(serviceIdentifier);
            if (service.Value == null)
            {
                return fallback;
            }

            if (service.Value.Element("Adaptors") == null)
            {
                return fallback;
            }

            serviceAdaptor = service.Value.Descendants("Adaptor").FirstOrDefault(x => x.HasAttribute(AttributeName) && x.Attribute(AttributeName).Value == adaptorName);

            if (serviceAdaptor == null)
            {
                return fallback;
            }

            if (startOnLoadFilter != null)
            {
                if (!serviceAdaptor.HasAttribute("startonload"))
                {
                    return fallback;
                }
                // The comparison ignores case using the current culture. A missing attribute fails
                // the filter for both true and false.
                if (serviceAdaptor.HasAttribute("startonload") && !string.Equals(serviceAdaptor.Attribute("startonload").Value, startOnLoadFilter.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    return fallback;
                }
            }

            return serviceAdaptor;
        }

        /// <summary>
        /// Creates an Adaptors element when the service lacks one, then appends the node unless an
        /// Adaptor with the same name attribute already exists. Two adaptors that both lack a name
        /// count as the same.
        /// </summary>
        public void AddServiceAdaptor(string serviceIdentifier, XElement adaptorNode)
        {
            var service = GetService(serviceIdentifier);
            if (service.Value == null)
            {
                return;
            }

            if (service.Value.Element("Adaptors") == null)
            {
                service.Value.Add(new XElement("Adaptors"));
            }

            var adaptorNodes = service.Value.Element("Adaptors");
            // LINQ to XML copies an element that already has a parent when it is added, so passing
            // a node taken from another tree leaves the original where it is.
            if (adaptorNodes != null && adaptorNodes.Elements("Adaptor").Any(c => c.Attribute(AttributeName)?.Value == adaptorNode.Attribute(AttributeName)?.Value) == false)
            {
                adaptorNodes.Add(adaptorNode);
            }

            // The file is marked even when nothing was appended.
            ModifiedPosDbKeys.Add(service.Key);
        }

        /// <summary>
        /// Remove adaptor node in the respctive service adaptor
        /// </summary>
        /// <param name="serviceIdentifier">The service adaptor</param>
        /// <param name="adaptorName">Name of adaptor</param>
        public void RemoveServiceAdaptorNode(string serviceIdentifier, string adaptorName)
        {
            // Removes every direct Adaptor child of the service's Adaptors element whose name
            // equals adaptorName exactly, then marks the file. An unknown service is ignored.
            var service = GetService(serviceIdentifier);
            if (service.Value == null || service.Value.Element("Adaptors") == null || service.Value.Element("Adaptors").Elements("Adaptor") == null)
            {
                return;
            }

            service.Value.Element("Adaptors").Elements("Adaptor").Where(c => c.Attribute(AttributeName).Value.Equals(adaptorName)).Remove();

            ModifiedPosDbKeys.Add(service.Key);
        }

        /// <summary>
        /// The key has to be a PosDbXmls path, because CommitPosDbCollection looks the tree up by
        /// this key.
        /// </summary>
        public void AddToModifiedPosDb(string key)
        {
            ModifiedPosDbKeys.Add(key);
        }

        /// <summary>
        /// Writes a parameter into the pos-db file that contains the reference service, in its
        /// top-level Configuration with imports equal to configurationName, creating the
        /// Configuration, Section and Parameter as needed. The lookups that match top-level
        /// Configuration by type or imports, such as GetConfigurationParameters and
        /// GetConfigurationSectionParameters, then find the value.
        /// </summary>
        public void SetStoreWideConfigurationParam(string referenceServiceIdentifier, string configurationName, string sectionName, string paramName, string value)
        {
            var service = GetService(referenceServiceIdentifier);
            if (service.Key == null || service.Value == null)
            {
                Logger.Write(Logs.MissingPosDbFileForService, referenceServiceIdentifier);

                return;
            }

            var posDbXml = PosDbXmls.FirstOrDefault(c => c.Key == service.Key).Value;
            // Existing Configuration elements are matched by the imports attribute only; one that
            // matches by type is not reused.
            var configXml = posDbXml.Elements("Configuration").FirstOrDefault(c => c.GetAttribute(AttributeImports, "") == configurationName);

            if (configXml == null)
            {
                configXml = new XElement("Configuration", new XAttribute(AttributeImports, configurationName));
                posDbXml.Add(configXml);
            }

            var section = configXml.Elements("Section").FirstOrDefault(c => c.GetAttribute(AttributeName, "") == sectionName);

            if (section == null)
            {
                section = new XElement("Section", new XAttribute(AttributeName, sectionName));
                configXml.Add(section);
            }

            var param = section.Elements("Parameter").FirstOrDefault(c => c.GetAttribute(AttributeName, "") == paramName);

            if (param == null)
            {
                param = new XElement("Parameter", new XAttribute(AttributeName, paramName), new XAttribute("value", value));
                section.Add(param);
            }
            else
            {
                param.SetAttributeValue("value", value);
            }

            ModifiedPosDbKeys.Add(service.Key);
        }

        /// <summary>
        /// Gets a configuration parameter value from the configuration of the pos-db file that holds the given service,
        /// falling back to the store-db.xml configuration.
        /// </summary>
        /// <param name="serviceIdentifier">Service Identifier.</param>
        /// <param name="configurationName">The configuration </param>
        /// <param name="sectionName">Configuration section name.</param>
        /// <param name="paramName">Configuration section param name.</param>
        /// <param name="fallback">The fallback value, when parameter not found.</param>
        /// <returns></returns>
        public string GetConfigurationParamFromServiceConfigFile(string serviceIdentifier, string configurationName, string sectionName, string paramName, string fallback)
        {
            return GetConfigurationParamFromServiceConfigFileUsingSectionComparer(serviceIdentifier, configurationName, sectionName, paramName, fallback, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// The service identifier selects the first pos-db that contains that service, and the
        /// parameter name is compared exactly.
        /// </summary>
        public string GetConfigurationParamFromServiceConfigFileUsingSectionComparer(string serviceIdentifier, string configurationName, string sectionName, string paramName, string fallback, StringComparer sectionComparer = null)
        {
            var configParameter = GetConfigurationParameters(configurationName, sectionName, sectionComparer, serviceIdentifier)
                .FirstOrDefault(x => x.Attribute(AttributeName).Value == paramName);

            if (configParameter == null)
            {
                return fallback;
            }

            if (!configParameter.HasAttribute("value"))
            {
                return fallback;
            }

            return configParameter.Attribute("value").Value;
        }

        /// <summary>
        /// Keeps services of the type whose startonload is exactly "true" and where either the
        /// service configuration or any of its adaptors holds the parameter with the given value.
        /// Missing values default to "", so an empty parameterValue also matches services that lack
        /// the parameter. The query runs once, at ToList.
        /// </summary>
        public IEnumerable<string> GetServicesBySectionAndParameter(string serviceType, string sectionName, string parameterAttribute, string parameterValue, StringComparer sectionComparer)
        {
            var servicesWithConfigurationParameter =
                from service in GetServices(serviceType).ToList()
                where this.GetServiceAttributes(service, "startonload", "false") == "true" && (
                    GetServiceConfigurationParamUsingSectionComparer(service, sectionName, parameterAttribute, "", sectionComparer) == parameterValue ||
                    (
                            this.GetServiceAdaptors(service)?.Any(
                                adaptor => this.GetServiceAdaptorParamUsingSectionComparer(service, adaptor, sectionName, parameterAttribute, "", sectionComparer) == parameterValue
                            ) ?? false
                        )
                    )
                select service;

            return servicesWithConfigurationParameter.ToList();
        }

        #endregion

        /// <summary>
        /// Calls OnReloading on every extension in start order, logging failures and continuing. It
        /// then reruns the legacy configuration. The XML files are not read again, no pos-db is
        /// committed, and the method always replies 0 with "NoError".
        /// </summary>
        private int ReloadConfiguration(XElement zaldevioMessage, out string response)
        {
            this.Logger.WriteDebug("Calling reloading for each extension");

            foreach (var pluginExtension in this.InstalledPluginsExtensions)
            {
                try
                {
                    pluginExtension.OnReloading(this);
                }
                catch (Exception ex)
                {
                    this.Logger.Write(Logs.ErrorReloadingExtension, pluginExtension.GetType().Name);
                    this.Logger.WriteDebug($"Error reloading Np6Integrator extension [{pluginExtension.GetType().Name}]", ex);
                }
            }

            this.LegacyConfigurationMananger.Configure();

            response = "NoError";
            return 0;
        }

        /// <summary>
        /// Handles a message whose Payload is a UTF-8 method name and whose Param is XML whose text
        /// content is the request. The name is looked up as a public method of IMultichannel and
        /// invoked on _multichannel with that one string argument. The reply carries the numeric
        /// result code in Param and the JSON-serialized result, or an error message, in Payload. A
        /// message missing either part gets an empty reply with no result code.
        /// </summary>
        private NpMessage ExecuteVALLEROCommandHandler(NpMessage msgDesc, string source)
        {
            if (msgDesc.Payload == null || msgDesc.Param == null)
            {
                return new NpMessage(msgDesc.Command, null, DefaultEncoding.GetBytes(string.Empty), null);
            }

            // Value concatenates all text inside the XML, so the request is the element's text
            // content rather than its markup.
            var givenJsonRequest = XElement.Parse(DefaultEncoding.GetString(msgDesc.Param)).Value;
            var commandName = DefaultEncoding.GetString(msgDesc.Payload);

            string responseMessage;
            int responseCode = 0;

            try
            {
                // We are using reflection to allow future calls to be made by 3rd party plugins.                
                MethodInfo method = typeof(IMultichannel).GetMethod(commandName);
                // A name with no matching method throws InvalidOperationException, which the
                // handler below maps to INVALID_VALLERO_COMMAND. An overloaded name makes
                // GetMethod throw AmbiguousMatchException, which ends in the general handler.
                if (method == null)
                {
                    throw new InvalidOperationException($"Command {commandName} not recognized.");
                }

                try
                {
                    // Reflection wraps exceptions from the target in TargetInvocationException.
                    // The inner exception is rethrown so the typed handlers below can map it to a
                    // result code.
                    object result = method.Invoke(_multichannel, new[] { givenJsonRequest });
                    responseMessage = result == null ? null : JsonConvert.SerializeObject(result);
                }
                catch (TargetInvocationException e)
                {
                    this.Logger.WriteDebug($"Error invoking method.", e);
                    throw e.InnerException;
                }
            }
            catch (ServiceNotFoundException e)
            {
                this.Logger.Write(Logs.MultichannelServiceNotFound);
                this.Logger.WriteDebug("Sevice not found. ", e);
                responseMessage = e.Message;
                responseCode = (int)ExecValleroCommandResult.SERVICE_NOT_FOUND;
            }
            catch (MultichannelValleroServerException e)
            {
                this.Logger.Write(Logs.ValleroCommandExecutionError, e.ResultCode.ToString(CultureInfo.InvariantCulture), givenJsonRequest);
                this.Logger.WriteDebug("Error executing valleRo command. ", e);
                responseMessage = e.Message;
                responseCode = (int)ExecValleroCommandResult.VALLERO_COMMAND_EXECUTION_ERROR;
            }
            catch (InvalidOperationException e)
            {
                this.Logger.Write(Logs.InvalidValleroCommand, commandName);
                this.Logger.WriteDebug("Invalid valleRo command. ", e);
                responseMessage = e.Message;
                responseCode = (int)ExecValleroCommandResult.INVALID_VALLERO_COMMAND;
            }
            catch (Exception e)
            {
                this.Logger.Write(Logs.UnexpectedException, e.Message);
                this.Logger.WriteDebug("Unexpected exception. ", e);
                responseMessage = e.Message;
                responseCode = (int)ExecValleroCommandResult.INNER_EXCEPTION;
            }

            // Codes are sent as invariant-culture digits. A null result or message becomes an
            // empty payload, and the reply is addressed back to the sender.
            return new NpMessage(msgDesc.Command, DefaultEncoding.GetBytes(responseCode.ToString(CultureInfo.InvariantCulture)), DefaultEncoding.GetBytes(responseMessage ?? string.Empty), source);
        }

        private NpMessage ExecuteZaldeVioCommandHandler(NpMessage msgDesc, string source)
        {
            if (msgDesc.Payload == null)
            {
                return new NpMessage(msgDesc.Command, null, DefaultEncoding.GetBytes(string.Empty), null);
            }

            // The payload must be XML containing a Command element. Parsing happens outside the
            // try, so malformed XML propagates out of the handler.
            var zaldevioCommand = XElement.Parse(DefaultEncoding.GetString(msgDesc.Payload));

            var zaldevioMessage = zaldevioCommand.GetRequiredElement("Command");

            string responseMessage = string.Empty;
            int responseCode = 0;

            // The command text is the dictionary key. A registered callback returns its own code,
            // an exception becomes ErrorCode.CommandNotExecuted, and an unknown name becomes
            // ErrorCode.UnkownCommand.
            if (Commands.ContainsKey(zaldevioMessage))
            {
                this.Logger.WriteDebug($"Executing command: [{zaldevioMessage}]");

                try
                {
                    responseCode = Commands[zaldevioMessage].Invoke(zaldevioCommand, out responseMessage);
                }
                catch (Exception e)
                {
                    responseMessage = $"Error executing command: [{zaldevioMessage}]. Exception: [{e.Message}]";

                    this.Logger.WriteDebug(responseMessage, e);

                    responseCode = ErrorCode.CommandNotExecuted;
                }
            }
            else
            {
                Logger.Write(Logs.InvalidZaldeVioCommand, zaldevioCommand.GetElement("Command"));

                responseCode = ErrorCode.UnkownCommand;
            }

            return new NpMessage(msgDesc.Command, DefaultEncoding.GetBytes(responseCode.ToString(CultureInfo.InvariantCulture)), DefaultEncoding.GetBytes(string.IsNullOrEmpty(responseMessage) ? "" : responseMessage), source);
        }

        /// <summary>
        /// Same lookup as the message handler, but only the response text is returned and the
        /// callback's code is discarded. An exception yields "ERROR", and an unknown command yields
        /// an empty string.
        /// </summary>
        public override string ExecuteZaldeVioCommand(string commandXml)
        {
            XElement zaldevioCommand = XElement.Parse(commandXml);
            string zaldevioMessage = zaldevioCommand.GetRequiredElement("Command");

            string responseMessage = string.Empty;

            if (this.Commands.ContainsKey(zaldevioMessage))
            {
                this.Logger.WriteDebug($"Executing command: [{zaldevioMessage}]");

                try
                {
                    this.Commands[zaldevioMessage].Invoke(zaldevioCommand, out responseMessage);
                }
                catch (Exception ex)
                {
                    responseMessage = "ERROR";
                    this.Logger.WriteDebug($"Error executing command: [{zaldevioMessage}].", ex);
                }
            }
            else
            {
                this.Logger.WriteDebug($"Unknown ZaldeVio command: [{zaldevioMessage}]");
            }

            return responseMessage;
        }

        public override NpMessage Np6MessagingSendReceive(short command, string receiver, byte[] param, byte[] payload)
        {
            try
            {
                this.Logger.WriteDebug($"Sending np6message. Command: [{command}]. Receiver: [{receiver}].");
                // The sender is this node's resource name, so sending is meaningful only after
                // InitializePluginExtensions has set it. Failures are logged and rethrown
                // unchanged.
                return this.Messaging.SendReceive(command, this._resourceName, receiver, param, payload);
            }
            catch (Exception)
            {
                this.Logger.Write(Logs.ErrorSendingNp6Message, command, receiver);
                throw;
            }
        }

        public override NpMessage Np6MessagingSendReceiveWithTimeout(short command, string receiver, byte[] param, byte[] payload, TimeSpan timeSpan)
        {
            try
            {
                this.Logger.WriteDebug($"Sending np6message. Command: [{command}]. Receiver: [{receiver}].");
                return this.Messaging.SendReceive(command, this._resourceName, receiver, param, payload, timeSpan);
            }
            catch (Exception)
            {
                this.Logger.Write(Logs.ErrorSendingNp6Message, command, receiver);
                throw;
            }
        }

        /// <summary>
        /// Passes through the data types that the data provider manager reports as supported.
        /// </summary>
        public override IEnumerable<string> GetDataRequestTypes()
        {
            return this.DataProviderManager.GetSupportedDataTypes();
        }

        #region Services by Adaptor

        /// <summary>
        /// Attach a service that uses an adaptor and provide a service that uses the adaptor
        /// all services in the produciton will be attached to this services... for example
        /// using below configuration it will attach to the Item 0044 All Ivu Services.
        ///
        ///
        /// <StoreDB>
        /// ===========================================
        ///     StoreDB Defaults
        /// </StoreDB>
        ///     <Configuration type="Defaults">
        ///         <Section name="UsedService">
        ///            <Parameter name="IvuAlternateDiscounts" value="Item:0.UsedServices:IvuAlternateDiscounts:.Discounts" /> <-- Set for all Ivu Services
        ///         </Section>
        ///     </Configuration>
        /// <StoreDB>
        /// ===========================================
        ///     Store DB Region     
        /// </StoreDB>        
        ///           <Production>
        ///                <Item id = "44" >
        ///               <Service type="IVU" name="0000">
        ///                  <Adaptors>
        ///                      <Adaptor name="IvuDiscountAdaptor"/>
        ///                  </Adaptors>
        ///              </Service>
        ///               <Service type="IVU" name="0001">
        ///                  <Adaptors>
        ///                      <Adaptor name="IvuDiscountAdaptor"/>
        ///                  </Adaptors>
        ///              </Service>
        ///               <Service type="IVU" name="0002">
        ///                  <Adaptors>
        ///                      <Adaptor name="IvuDiscountAdaptor"/>
        ///                  </Adaptors>
        ///              </Service>
        ///               <Service type="IVU" name="0003">
        ///                  <Adaptors>
        ///                      <Adaptor name="IvuDiscountAdaptor"/> 
        ///                  </Adaptors>
        ///              </Service>
        ///          </Item>
        /// </Production>
        /// </StoreDB>
        /// </example>
        /// <param name="serviceIdentifier">Type of Service</param>
        /// <param name="usedServiceType">Type of Service</param>
        /// <param name="memberName">Service Identifier of the new service that will be attached in the section</param>
        /// <param name="memberAlias">Extra parameter for services that require a shortname</param>
        private void InternalAddOrUpdateUsedService(string serviceIdentifier,
            string usedServiceType, string memberName, string memberAlias, bool replace = false)
        {
            // Ensures the UsedServices element and the UsedService element for the type exist,
            // creating them if needed. It then looks for a member to keep or update, adds a new
            // Member when none matches, and in replace mode overwrites the matched member's alias.
            // The pos-db file is not added to ModifiedPosDbKeys here.
            var serviceNode = GetService(serviceIdentifier);
            if (serviceNode.Value == null)
            {
                return;
            }

            var serviceNodeValue = serviceNode.Value;
            var usedServicesNode = serviceNodeValue.Element("UsedServices");

            if (usedServicesNode == null)
            {
                usedServicesNode = new XElement("UsedServices");
                serviceNodeValue.Add(usedServicesNode);
            }

            var usedServiceTypeNode = usedServicesNode.Elements("UsedService").FirstOrDefault(
                x => x.Attribute("serviceType").Value == usedServiceType);

            if (usedServiceTypeNode == null)
            {
                usedServiceTypeNode = new XElement("UsedService",
                    new XAttribute("serviceType", usedServiceType));

                usedServicesNode.Add(usedServiceTypeNode);                
            }

            // Add-only mode matches by name alone. Replace mode also requires the existing member
            // to have an alias whose first three characters appear within the first three of the
            // new alias. For example, existing "ABCX" with new "ABCY" matches and is updated,
            // while existing "ZZZ1" does not match, so a second member with the same name is
            // added.
            var usedMemberNode = usedServiceTypeNode.Elements("Member").FirstOrDefault(
                    x => !replace ? x.Attribute(AttributeName)?.Value == memberName : (x.Attribute(AttributeAlias) != null && x.Attribute(AttributeName)?.Value == memberName && memberAlias.Substring(0, 3).Contains(x.Attribute(AttributeAlias).Value.Substring(0, 3))));

            if (usedMemberNode == null)
            {
                CreateNewMemberWithAlias(usedServiceTypeNode, memberName, memberAlias);
                return;
            }

            // In add-only mode an existing member is left exactly as it is.
            if (!replace)
            {
                return;
            }

            if (usedMemberNode.Attribute(AttributeAlias) == null)
            {
                usedMemberNode.Add(new XAttribute(AttributeAlias, memberAlias));
            }
            else
            {
                usedMemberNode.Attribute(AttributeAlias)?.SetValue(memberAlias);
            }
        }

        /// <summary>
        /// The alias attribute is written only when it is non-blank, so a member can exist without
        /// one.
        /// </summary>
        private static void CreateNewMemberWithAlias(XContainer usedServiceTypeNode, string memberName, string memberAlias)
        {
            var usedMemberNode = new XElement("Member");
            usedMemberNode.Add(new XAttribute(AttributeName, memberName));
            if (!string.IsNullOrWhiteSpace(memberAlias))
            {
                usedMemberNode.Add(new XAttribute(AttributeAlias, memberAlias));
            }

            usedServiceTypeNode.Add(usedMemberNode);
        }
        #endregion
    }
}
