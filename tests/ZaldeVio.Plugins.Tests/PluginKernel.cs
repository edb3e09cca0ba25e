using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Framework.Persistence;

// One kernel at a time: it works in the process's current folder and on its own ports.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// Starts the microkernel in this process as 018's Main does (ZaldeVioMicrokernel.CreateNew().Run(args), with
    /// README's arguments), from the kernel assemblies that 018 lays out, with one difference: the PluginsFinder is
    /// not composed, so it keeps its own default keychain (AlwaysAuthorizedKeychain) and no signed keys file is
    /// needed; the Keychain itself stays in force for the program. The named plugins are taken from
    /// 018_ZaldeVioApp/bin/Debug/plugins/X/ and run through a topology of one node; the database is the RavenDB
    /// stand-in in memory, reached through -DExternalDbUrl.
    /// </summary>
    public sealed class PluginKernel : IDisposable
    {
        public static readonly string Checkout = FindCheckout();
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "zaldevio-plugins-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        /// <summary>Each kernel its own instance name: Mono keeps the instance mutex of a stopped kernel in the process.</summary>
        public readonly string InstanceName = "test" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        /// <summary>Plugins laid out under plugins/ (installed) but not in the topology: for a plugin that another adds on the topology.</summary>
        public readonly List<string> Installed = new List<string>();
        private readonly List<string> _configuration = new List<string>();
        private readonly string[] _plugins;
        private readonly string _previousFolder = Environment.CurrentDirectory;
        private MultiTenantInMemoryPersistence _database;
        private Process _process;
        /// <summary>The copy of 018's output that the kernel's own process runs from (StartSample).</summary>
        private string _app;
        private IMessageHub _hub;

        public PluginKernel(params string[] plugins)
        {
            _plugins = plugins;
            CopyFolder(Path.Combine(Checkout, "018_ZaldeVioApp", "PosData"), DataFolder);
            // A node that runs the named plugins, in place of the sample topology.
            File.WriteAllText(Path.Combine(DataFolder, "topology.xml"),
                "<Topology><Areas><Area name=\"Store\"><Node name=\"Node1\" type=\"Main\" /></Area></Areas>" +
                "<NodeTypes><NodeType type=\"Main\"><Service type=\"Tested\" /></NodeType></NodeTypes>" +
                "<ServiceTypes><ServiceType type=\"Tested\"><PluginSet ids=\"" + string.Join(",", plugins) + "\" /></ServiceType></ServiceTypes>" +
                "<Instances><Instance name=\"" + InstanceName + "\" nodes=\"Node1\" /></Instances></Topology>");
            // The program's switch for its debug log (stt.xml in the data folder), so that Log holds the exceptions.
            File.WriteAllText(Path.Combine(DataFolder, "stt.xml"), "<StdLogTrace />");
        }

        public static PluginKernel Start(params string[] plugins) => new PluginKernel(plugins).Start();

        public ZaldeVioMicrokernel Microkernel { get; private set; }

        public string DataFolder => Path.Combine(Folder, "PosData");

        /// <summary>
        /// Shared by the kernels of this test run, so that the service proxies that the kernel generates and loads
        /// into this process are generated once (a kernel's own logs are under OutputFolder/InstanceName).
        /// </summary>
        public string OutputFolder => Path.Combine(_app ?? Bin, "Out");

        public string BaseUrl => "http://127.0.0.1:" + Port + "/zaldevio/";

        /// <summary>The message hub as a plugin gets it.</summary>
        public IMessageHub Hub => _hub ?? (_hub = new PluginMessageHub(Microkernel.CompositionContainer.GetExportedValue<IMessageHubService>(), Guid.NewGuid()));

        /// <summary>All that the kernel and its plugins logged (the log files under OutputFolder/InstanceName).</summary>
        public string Log => !Directory.Exists(Path.Combine(OutputFolder, InstanceName)) ? "" : string.Concat(
            Directory.GetFiles(Path.Combine(OutputFolder, InstanceName), "*.log", SearchOption.AllDirectories).Select(ReadShared));

        /// <summary>Adds a configuration section parameter, as -CSection,Parameter=Value on the command line.</summary>
        public PluginKernel Configure(string section, string parameter, string value)
        {
            _configuration.Add("-C" + section + "," + parameter + "=" + value);
            return this;
        }

        public PluginKernel Start()
        {
            // The plugins folder of 018's start, with the named plugins only, beside the kernel assemblies.
            var plugins = Path.Combine(Bin, "plugins");
            if (Directory.Exists(plugins)) Directory.Delete(plugins, true);
            foreach (var plugin in _plugins.Concat(Installed))
                CopyFolder(Path.Combine(Checkout, "018_ZaldeVioApp", "bin", "Debug", "plugins", plugin), Path.Combine(plugins, plugin));
            Environment.CurrentDirectory = Bin;

            // 018's catalog (the ZaldeVio.*.dll beside its exe), composed behind the licence check as KernelComposition does.
            var kernelAssemblies = Directory.GetFiles(Path.Combine(Checkout, "018_ZaldeVioApp", "bin", "Debug"), "ZaldeVio.*.dll")
                .Select(Path.GetFileName).Where(name => File.Exists(Path.Combine(Bin, name)))
                .Select(name => new AssemblyCatalog(Assembly.Load(Path.GetFileNameWithoutExtension(name))));
            var started = false;
            Microkernel = KernelComposition.CreateKernel(new AggregateCatalog(kernelAssemblies));
            Microkernel.Started += () => started = true;
            Microkernel.Start(Arguments());
            if (!started)
            {
                var log = Log;
                Dispose();
                throw new InvalidOperationException("The microkernel did not start.\n" + log);
            }
            // The plugins start after the kernel's own start: wait a while for each (one that cannot start is the test's to see);
            // the DLL may hold more than the folder's name (plugins/Cashless30/ZaldeVio.Plugin.US.Cashless30.dll).
            for (var i = 0; i < 300 && NotStarted.Any(); i++)
                System.Threading.Thread.Sleep(200);
            return this;
        }

        /// <summary>
        /// The kernel of 018's start with the sample topology as it ships (018_ZaldeVioApp/PosData/topology.xml, its instance
        /// named as this kernel's), in a process of its own run from a copy of 018's output, so that each plugin and its
        /// contract copies are found under plugins/&lt;Name&gt;/ only. tests/PluginHost composes it as Start does (KernelComposition). The process
        /// is killed at Dispose. Waits up to seconds for every plugin of the topology to start. A topology given (its instance
        /// named dev1) runs in place of the sample's.
        /// </summary>
        public static PluginKernel StartSample(int seconds, string topology = null)
        {
            var sample = topology ?? File.ReadAllText(Path.Combine(Checkout, "018_ZaldeVioApp", "PosData", "topology.xml"));
            var kernel = new PluginKernel(XDocument.Parse(sample).Descendants("PluginSet").SelectMany(set => ((string)set.Attribute("ids")).Split(',')).ToArray());
            File.WriteAllText(Path.Combine(kernel.DataFolder, "topology.xml"), sample.Replace("\"dev1\"", "\"" + kernel.InstanceName + "\""));
            var app = kernel._app = Path.Combine(kernel.Folder, "app");
            CopyFolder(Path.Combine(Checkout, "018_ZaldeVioApp", "bin", "Debug"), app, true);
            File.Copy(Path.Combine(Bin, "PluginHost.exe"), Path.Combine(app, "PluginHost.exe"));
            File.Copy(Path.Combine(app, "ZaldeVio.App.exe.config"), Path.Combine(app, "PluginHost.exe.config"));
            var arguments = kernel.Arguments();
            kernel._process = Process.Start(new ProcessStartInfo("mono", "PluginHost.exe " + string.Join(" ", arguments.Select(a => "\"" + a + "\"")))
                { WorkingDirectory = app, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            kernel._process.OutputDataReceived += (sender, e) => { };
            kernel._process.ErrorDataReceived += (sender, e) => { };
            kernel._process.BeginOutputReadLine();
            kernel._process.BeginErrorReadLine();
            for (var i = 0; i < seconds && kernel.NotStarted.Any(); i++)
                System.Threading.Thread.Sleep(1000);
            return kernel;
        }

        /// <summary>The plugins of the topology that have not started (the DLL may hold more than the folder's name).</summary>
        public IEnumerable<string> NotStarted => _plugins.Where(p => !Log.Contains("." + p + ".dll started!"));

        /// <summary>
        /// Waits up to seconds for Log to hold text, and tells whether it does: the kernel and each plugin write their log
        /// on a thread of their own, after the call that logs has returned.
        /// </summary>
        public bool WaitForLog(string text, int seconds = 30)
        {
            for (var i = 0; i < seconds * 5 && !Log.Contains(text); i++)
                System.Threading.Thread.Sleep(200);
            return Log.Contains(text);
        }

        public void AssertLogged(string text, int seconds = 30)
        {
            WaitForLog(text, seconds);
            Assert.Contains(text, Log);
        }

        /// <summary>README's arguments, with this kernel's folders and ports and the RavenDB stand-in in memory (started here).</summary>
        private string[] Arguments()
        {
            var databasePort = FreePort();
            _database = new MultiTenantInMemoryPersistence(databasePort);
            _database.OpenSession().Dispose();

            var properties = new Dictionary<string, string>
            {
                ["ShowSplash"] = "false", ["InstanceName"] = InstanceName, ["DataFolder"] = DataFolder, ["OutputFolder"] = OutputFolder,
                ["DatabaseFolder"] = Path.Combine(Folder, "Database"), ["DatabaseBackupFolder"] = Path.Combine(Folder, "DbBackup"),
                ["PluginIsolationStrategy"] = "None", ["MulticastGroup"] = "127.0.0.1", ["HttpPort"] = Port.ToString(),
                ["ExternalDbUrl"] = "http://127.0.0.1:" + databasePort + "/"
            };
            foreach (var property in Properties) properties[property.Key] = property.Value;
            return properties.Select(p => "-D" + p.Key + "=" + p.Value).Concat(_configuration).ToArray();
        }

        /// <summary>The service client proxy that the kernel hands to a plugin importing T (WCF on the kernel's port).</summary>
        public T Channel<T>() where T : class
        {
            var container = Microkernel.CompositionContainer;
            var channelManager = container.GetExportedValue<StrictChannelManagerFactory>().CreateNew<T>(new ServiceRoutingFilter());
            return container.GetExportedValue<IServiceProxyFactory>().GetServiceClientProxy(channelManager);
        }

        /// <summary>Sends a request to BaseUrl + path (e.g. "ProductOutage/api/Status"); a JSON body goes as application/json.</summary>
        public KeyValuePair<HttpStatusCode, string> Send(string method, string path, string body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.Method = method;
            request.Timeout = 30000;
            request.Proxy = null;
            if (body != null || method != "GET")
            {
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (var stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
            }
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return new KeyValuePair<HttpStatusCode, string>(response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                using (var response = (HttpWebResponse)e.Response)
                    return new KeyValuePair<HttpStatusCode, string>(response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
        }

        public void Dispose()
        {
            try { Microkernel?.Dispose(); } catch (Exception) { }
            try { _process?.Kill(); _process?.WaitForExit(10000); } catch (Exception) { }
            Microkernel = null;
            _database?.Dispose();
            _database = null;
            Environment.CurrentDirectory = _previousFolder;
            try { Directory.Delete(Folder, true); } catch (Exception) { }
        }

        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return new StreamReader(stream).ReadToEnd();
        }

        private static void CopyFolder(string from, string to, bool withSubfolders = false)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (var folder in withSubfolders ? Directory.GetDirectories(from) : new string[0])
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)), true);
        }

        private static string FindCheckout()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (folder != null && !Directory.Exists(Path.Combine(folder.FullName, "018_ZaldeVioApp")))
                folder = folder.Parent;
            return folder?.FullName ?? throw new DirectoryNotFoundException("checkout");
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
