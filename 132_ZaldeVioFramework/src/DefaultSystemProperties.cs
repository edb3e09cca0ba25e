/*
 * Defines the names of framework system properties and a default string value for each one. Names
 * are public so callers can look up a property by its key text, while the default values are
 * private constants reachable only through DefaultProperties, which pairs every name with its
 * default. All defaults are kept as strings, including numbers, booleans, paths and a time span,
 * and a few are null.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework {
	public static class DefaultSystemProperties {

		/// <summary>
		/// The string value, not the field name, is the key text, so renaming a field leaves the
		/// key unchanged while editing the string changes it.
		/// </summary>
		public static readonly string Debug = "Debug";

		public static readonly string InstanceName                 = "InstanceName";
		public static readonly string OutputFolder                 = "OutputFolder";
		public static readonly string TopologyFile                 = "TopologyFile";
		public static readonly string DataFolder                   = "DataFolder";
		public static readonly string DatabaseFolder               = "DatabaseFolder";
		public static readonly string DatabaseBackupFolder         = "DatabaseBackupFolder";
		public static readonly string DatabasePort                 = "DatabasePort";
		/// <summary>
		/// Unlike the other keys, this key text differs from its field name: the stored key is
		/// "ExternalDbUrl".
		/// </summary>
		public static readonly string ExternalDatabaseUrl          = "ExternalDbUrl";
		public static readonly string HttpPort                     = "HttpPort";
		public static readonly string HttpPrefix                   = "HttpPrefix";
		public static readonly string ConfigFolder                 = "ConfigFolder";
		public static readonly string ConfigFilePattern            = "ConfigFilePattern";
		public static readonly string MulticastGroup               = "MulticastGroup";
		public static readonly string MulticastPort                = "MulticastPort";
		public static readonly string MulticastAnnounceInterval    = "MulticastAnnounceInterval";
		public static readonly string FailoverForInstance          = "FailoverForInstance";
		public static readonly string EnableManualFailover         = "EnableManualFailover";
		public static readonly string HardwareType                 = "HardwareType";
		public static readonly string PluginIsolationStrategy      = "PluginIsolationStrategy";
		public static readonly string MaxLogFileSize               = "MaxLogFileSize";
		public static readonly string NumberOfDaysToKeepLogs       = "NumberOfDaysToKeepLogs";
		public static readonly string KeepDbLogsEnabledOnDirtyShutdownFor = "KeepDbLogsEnabledOnDirtyShutdownFor";
		public static readonly string MaxDbLogFileSize             = "MaxDbLogFileSize";
		public static readonly string MaxDbLogFiles                = "MaxDbLogFiles";
		public static readonly string NumberOfDaysToKeepDbBackups  = "NumberOfDaysToKeepDbBackups";
		public static readonly string EnableDbBackupPurge          = "EnableDbBackupPurge";
		public static readonly string ProductTestsMode             = "ProductTestsMode";
		public static readonly string TelemetryEnabled             = "TelemetryEnabled";

		/// <summary>
		/// Constants are compile-time values, so their position relative to DefaultProperties does
		/// not affect initialization, unlike the static readonly name fields above.
		/// </summary>
		private const string DefaultDebug                      = "false";
		private const string DefaultInstanceName               = "DefaultInstance";
		private const string DefaultOutputFolder               = @"..\Out";
		private const string DefaultTopologyFile               = "topology.xml";
		private const string DefaultDataFolder                 = @"..\PosData";
		/// <summary>
		/// The database and backup defaults are separate strings that happen to sit inside the
		/// default output folder; changing OutputFolder alone does not move them.
		/// </summary>
		private const string DefaultDatabaseFolder             = @"..\Out\Database";
		private const string DefaultDatabaseBackupFolder       = @"..\Out\DbBackup";
		private const string DefaultDatabasePort               = "9900";
		/// <summary>
		/// A null default means the pair in DefaultProperties still exists but carries no value.
		/// </summary>
		private const string DefaultExternalDatabaseUrl        = null;
		private const string DefaultHttpPort                   = "8123";
		private const string DefaultHttpPrefix                 = "zaldevio";
		private const string DefaultConfigFolder               = "SharpConfig";
		/// <summary>
		/// A file-name wildcard pattern: with the default, a name such as "app.sharp.config"
		/// matches.
		/// </summary>
		private const string DefaultConfigFilePattern          = "*.sharp.config";
		private const string DefaultMulticastGroup             = "229.69.73.53";
		private const string DefaultMulticastPort              = "13579";
		/// <summary>
		/// Written in hours:minutes:seconds form, so if parsed as a TimeSpan it gives ten seconds.
		/// </summary>
		private const string DefaultMulticastAnnounceInterval  = "00:00:10";
		private const string DefaultFailoverForInstance        = null;
		private const string DefaultEnableManualFailover       = "false";
		private const string DefaultHardwareType               = null;
		private const string DefaultPluginIsolationStrategy    = null;
		private const string DefaultMaxLogFileSize             = "40";
		private const string DefaultNumberOfDaysToKeepLogs     = "7";
		private const string DefaultKeepDbLogsEnabledOnDirtyShutdownFor = "20";
		/// <summary>
		/// This number equals 10 × 1024 × 1024.
		/// </summary>
		private const string DefaultMaxDbLogFileSize           = "10485760";
		private const string DefaultMaxDbLogFiles              = "10";
		private const string DefaultNumberOfDaysToKeepDbBackups = "7";
		private const string DefaultEnableDbBackupPurge        = "true";
		private const string DefaultProductTestsMode           = "false";
		private const string DefaultTelemetryEnabled           = "true";

		/// <summary>
		/// Static readonly fields initialize in textual order, so this array must stay below the
		/// name fields; moved above them, every key here would be null. Each of the 29 name fields
		/// appears exactly once, in declaration order, so a new property needs both a name, a
		/// default and an entry here.
		/// </summary>
		public static readonly IEnumerable<KeyValuePair<string, string>> DefaultProperties = new[] {
			new KeyValuePair<string, string>(Debug, DefaultDebug),
			new KeyValuePair<string, string>(InstanceName, DefaultInstanceName),
			new KeyValuePair<string, string>(OutputFolder, DefaultOutputFolder),
			new KeyValuePair<string, string>(TopologyFile, DefaultTopologyFile),
			new KeyValuePair<string, string>(DataFolder, DefaultDataFolder),
			new KeyValuePair<string, string>(DatabaseFolder, DefaultDatabaseFolder),
			new KeyValuePair<string, string>(DatabaseBackupFolder, DefaultDatabaseBackupFolder),
			new KeyValuePair<string, string>(DatabasePort, DefaultDatabasePort),
			new KeyValuePair<string, string>(ExternalDatabaseUrl, DefaultExternalDatabaseUrl),
			new KeyValuePair<string, string>(HttpPort, DefaultHttpPort),
			new KeyValuePair<string, string>(HttpPrefix, DefaultHttpPrefix),
			new KeyValuePair<string, string>(ConfigFolder, DefaultConfigFolder),
			new KeyValuePair<string, string>(ConfigFilePattern, DefaultConfigFilePattern),
			new KeyValuePair<string, string>(MulticastGroup, DefaultMulticastGroup),
			new KeyValuePair<string, string>(MulticastPort, DefaultMulticastPort),
			new KeyValuePair<string, string>(MulticastAnnounceInterval, DefaultMulticastAnnounceInterval),
			new KeyValuePair<string, string>(FailoverForInstance, DefaultFailoverForInstance),
			new KeyValuePair<string, string>(EnableManualFailover, DefaultEnableManualFailover),
			new KeyValuePair<string, string>(HardwareType, DefaultHardwareType),
			new KeyValuePair<string, string>(PluginIsolationStrategy, DefaultPluginIsolationStrategy),
			new KeyValuePair<string, string>(MaxLogFileSize, DefaultMaxLogFileSize),
			new KeyValuePair<string, string>(NumberOfDaysToKeepLogs, DefaultNumberOfDaysToKeepLogs),
			new KeyValuePair<string, string>(KeepDbLogsEnabledOnDirtyShutdownFor, DefaultKeepDbLogsEnabledOnDirtyShutdownFor),
			new KeyValuePair<string, string>(MaxDbLogFileSize, DefaultMaxDbLogFileSize),
			new KeyValuePair<string, string>(MaxDbLogFiles, DefaultMaxDbLogFiles),
			new KeyValuePair<string, string>(NumberOfDaysToKeepDbBackups, DefaultNumberOfDaysToKeepDbBackups),
			new KeyValuePair<string, string>(EnableDbBackupPurge, DefaultEnableDbBackupPurge),
			new KeyValuePair<string, string>(ProductTestsMode, DefaultProductTestsMode),
			new KeyValuePair<string, string>(TelemetryEnabled, DefaultTelemetryEnabled)
		};
	}
}
