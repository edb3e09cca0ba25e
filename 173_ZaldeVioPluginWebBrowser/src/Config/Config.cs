/*
 * Declares the plugin's configuration section: browser window size and position, cursor,
 * full-screen, bring-to-front and start-hidden switches, the service path, plugin and node names
 * to look for, and timing for server checks. Each setting is created in the constructor with a
 * description and a default value. ServerProvider has properties with the same names as several of
 * these settings. When UsePreConfiguredServers is true, the Servers list supplies fixed endpoints.
 * Server.GetInstance turns each ServerConfig entry into an IServer.
 */
using System;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.WebBrowser.Config
{
    public class Config : ConfigurationSectionHolder
    {
        /// <summary>
        /// List of fixed IP and port entries, one ServerConfig per entry.
        /// </summary>
        public ListSectionHolder<ServerConfig> Servers;
        public BooleanParameter UsePreConfiguredServers;
        public StringParameter ServicePath;
        public StringParameter PluginName;
        public StringParameter NodeName;
        public IntParameter Width;
        public IntParameter Height;
        public IntParameter HorizontalPosition;
        public IntParameter VerticalPosition;
        public TimeSpanParameter ServerVerificationPeriod;
        public TimeSpanParameter RequestWaitTime;
        public BooleanParameter HideCursor;
        public BooleanParameter RenderFullScreen;
        public BooleanParameter BringToFrontAfterLoad;
        public BooleanParameter startHidden;
        public Config() : base("WebBrowserConfig", "WebBrowser Monitor plugin configuration")
        {
            Servers = new ListSectionHolder<ServerConfig>("Servers", "Servers section.");
            // With the default false, servers are discovered rather than taken from Servers.
            UsePreConfiguredServers = new BooleanParameter("UsePreConfiguredServers", 
                "The use of pre-configured servers. If false will search for servers.")
            {DefaultValue = false};
            // An empty value leaves only the HTTP prefix in ServerProvider.ServicePath.
            ServicePath = new StringParameter("ServicePath", "Service path.") { DefaultValue = "" };
            PluginName = new StringParameter("PluginName", "Service to search.") { DefaultValue = "" };
            NodeName = new StringParameter("NodeName", "Node name.") { DefaultValue = "" };
            Width = new IntParameter("Width", "Browser width.") { DefaultValue = 640 };
            Height = new IntParameter("Height", "Browser height.") { DefaultValue = 480 };
            HorizontalPosition = new IntParameter("HorizontalPosition", "Browser HorizontalPosition.") { DefaultValue = 640 };
            VerticalPosition = new IntParameter("VerticalPosition", "Browser VerticalPosition.") { DefaultValue = 480 };
            // Interval between checks that the current server still answers; the default is 9
            // seconds.
            ServerVerificationPeriod = new TimeSpanParameter("ServerVerificationPeriod", "Period for server verification timer.") { DefaultValue = TimeSpan.FromSeconds(9)};
            // Timeout for each probe request; the default is 5 seconds, so one probe ends well
            // within one check period.
            RequestWaitTime = new TimeSpanParameter("RequestWaitTime", "Max wait time for a verification request.") { DefaultValue = TimeSpan.FromSeconds(5) };
            HideCursor = new BooleanParameter("HideCursor", "Hides the cursor if true.") { DefaultValue = false };
            RenderFullScreen = new BooleanParameter("RenderFullScreen", "Renders FullScreen if true.") { DefaultValue = false };
            BringToFrontAfterLoad = new BooleanParameter("BringToFrontAfterLoad", "Bring to front after component load is finished.") { DefaultValue = false };
            // Starts the browser hidden; this is the only setting whose name starts with a
            // lowercase letter.
            startHidden = new BooleanParameter("startHidden", "Allows webbrowser to start hidden (for lanrarel failover purposes)") { DefaultValue = false };
        }
    }

    /// <summary>
    /// One fixed server entry, defaulting to localhost on port 8171.
    /// </summary>
    public class ServerConfig : ConfigurationSectionHolder
    {
        public StringParameter ServerIp;
        public StringParameter ServerPort;

        public ServerConfig()
            : base("WebBrowserServerConfig", "WebBrowser Monitor plugin configuration")
        {
            ServerIp = new StringParameter("ServerIP", "Server IP. Ex: 192.168.0.1") { DefaultValue = "localhost" };
            ServerPort = new StringParameter("ServerPort", "Server Port. Ex: 8080") { DefaultValue = "8171" };
        }
    }
}
