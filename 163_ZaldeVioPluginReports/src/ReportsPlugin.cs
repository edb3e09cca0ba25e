namespace ZaldeVio.Plugin.Reports
{
	using Contracts.Reports;
	using Factories;
	using Framework;
	using Framework.Logging;
	using Framework.Tracing;
	using Texts;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using Framework.InternalServices;

	/// <summary>
	/// 	Represents an implementation of reports plugin.
	/// </summary>
	[Export(typeof(IReports))]
	public class ReportsPlugin : ReportsBase
	{
		/// <summary>
		/// Lower-cased invariant copy of the context node name, or empty when none; set in OnLoad
		/// before any log call uses it.
		/// </summary>
		private string _nodeName;
		/// <summary>
		/// Starts unsignalled so ProcessReport blocks until OnStart has logged the registered
		/// extensions.
		/// </summary>
		private readonly ManualResetEvent _isStarted = new ManualResetEvent(false);

		/// <summary>
		/// Gets or sets the plugin context.
		/// </summary>
		/// <value>The plugin context.</value>
		[Import]
		public IPluginContext PluginContext;

		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The logger.</value>
		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// Gets or sets the tracer.
		/// </summary>
		/// <value>The tracer.</value>
		[Import]
		public ITrace Tracer { get; set; }

		/// <summary>
		/// Gets or sets the imported reports extensions.
		/// </summary>
		/// <value>The imported reports extensions.</value>
		[ImportMany]
		public IReportsExtension[] ImportedReportsExtensions { get; set; }

		/// <summary>
		/// Gets or sets the report factory.
		/// </summary>
		/// <value>The report factory.</value>
		[Import]
		public IReportFactory ReportFactory { get; set; }

		/// <summary>
		/// Gets or sets the i18n texts.
		/// </summary>
		/// <value>The i18n texts.</value>
		[Import]
		public I18NTexts I18NTexts { get; set; }

		/// <summary>
		/// Gets or sets the system properties.
		/// </summary>
		/// <value>The system properties.</value>
		[Import]
		public ISystemProperties SystemProperties { get; set; }

		/// <summary>
		/// Gets the log table.
		/// </summary>
		/// <value>
		/// The log table of the plugin
		/// </value>
		public override IEnumerable<LogDescriptor> LogTable
		{
			get { return Logs.GetTable(); }
		}

		/// <summary>
		/// Keyed "scope.report" (for example "Sales.Monthly"), filled once in OnLoad and only read
		/// afterwards.
		/// </summary>
		private Dictionary<string, IReportsExtension> ReportsExtensions { get; }

		/// <summary>
		/// 	Initializes a new instance of the <see cref = "ReportsPlugin" /> class.
		/// </summary>
		public ReportsPlugin()
		{
			ReportsExtensions = new Dictionary<string, IReportsExtension>();
		}

		/// <summary>
		/// Called when Plugin is loaded.
		/// </summary>
		public override void OnLoad()
		{
			// Must run before AddReports, which passes the node name into validation warnings.
			GetNodeName();

			ReportFactory.AddReports(ReportsExtensions, ImportedReportsExtensions, _nodeName);
		}

		/// <summary>
		/// Called when Plugin is started.
		/// </summary>
		public override void OnStart()
		{
			if (ReportsExtensions.Any())
			{
				Logger.Write(Logs.ReportsAdded, _nodeName, string.Join(",", ReportsExtensions.Select(k => k.Key)));
			}
			else
			{
				Logger.Write(Logs.AllExtensionsWereInvalid, _nodeName);
			}

			// Releases every ProcessReport call waiting on the gate; calls that arrive later pass
			// straight through.
			_isStarted.Set();
		}

		/// <summary>
		/// Called when Plugin is stopped.
		/// </summary>
		public override void OnStop()
		{
			// After disposal, a ProcessReport call reaching WaitOne throws ObjectDisposedException
			// outside the try block, so the caller gets the exception rather than an error
			// response.
			_isStarted.Dispose();
		}

		/// <summary>
		/// Process report
		/// </summary>
		/// <param name="className">The className.</param>
		/// <param name="extensionName">The extensionName.</param>
		/// <param name="config">The config.</param>
		/// <param name="data">The data.</param>
		/// <returns>
		/// The report response.
		/// </returns>
		public override Response ProcessReport(string className, string extensionName, string config, string[] data)
		{
			// Called outside the try block, so anything it throws reaches the caller directly.
			_isStarted.WaitOne();

			// Files are written before the parameters are checked, so empty or invalid names still
			// produce files.
			if (SystemProperties.Get(DefaultSystemProperties.Debug, false))
				SaveToFile(className, config, data);

			try
			{
				Logger.Write(Logs.ProcessingReport, _nodeName, className, extensionName);
				Tracer.Write("Config received: {0}".Fmt(config));
				if (data != null)
					data.Each(item => { Tracer.Write("Data received: {0}".Fmt(item)); });

				var content = I18NTexts.InvalidParameters;
				var invalidParameters = new List<string>();

				// Both blank names are reported together, for example "<text>
				// methodName,extensionName".
				if (CheckInvalidParameters(className, extensionName, invalidParameters))
				{
					return new Response
					{
						Content = content + " {0}".Fmt(string.Join(",", invalidParameters))
					};
				}

				// An unknown key comes back as a translated message inside a normal response, not
				// as an exception.
				content = RunReportExtension(className, extensionName, config, data);

				return new Response
				{
					Content = content
				};
			}
			catch (Exception exception)
			{
				// Any failure in logging, tracing or the extension is logged and becomes the
				// generic translated error text.
				Logger.Write(Logs.ErrorProcessingReport, _nodeName, exception);

				return new Response {Content = I18NTexts.ErrorProcessingReports};
			}
		}

		/// <summary>
		/// Only for debug.
		/// </summary>
		/// <param name="reportName">The reportName.</param>
		/// <param name="config">The config.</param>
		/// <param name="data">The data.</param>
		private void SaveToFile(string reportName, string config, string[] data)
		{
			var outputFolder = SystemProperties.Get<string>(DefaultSystemProperties.OutputFolder, null);
			if (outputFolder == null)
				return;

			if (config != null)
			{
				var configPath = GetOutputFilePath(outputFolder, $"{reportName}_config.xml");
				if (configPath != null)
					File.WriteAllText(configPath, config);
			}

			// Data files are numbered from 1 in array order, for example "R_data1.xml" and
			// "R_data2.xml".
			var fileCounter = 1;
			if (data != null)
				data.Each(k =>
				{
					var dataPath = GetOutputFilePath(outputFolder, $"{reportName}_data{fileCounter++}.xml");
					if (dataPath != null)
						File.WriteAllText(dataPath, k);
				});
		}

		/// <summary>
		/// Gets the full path of a file inside the output folder, or null when the name leads outside of it.
		/// </summary>
		/// <param name="outputFolder">The output folder.</param>
		/// <param name="fileName">The file name.</param>
		/// <returns></returns>
		private static string GetOutputFilePath(string outputFolder, string fileName)
		{
			// Combine then GetFullPath resolves ".." parts, so "..\x.xml" ends up outside the
			// folder and the method returns null.
			var filePath = Path.GetFullPath(Path.Combine(outputFolder, fileName));
			// An empty folder is treated as the current directory; a trailing separator is added
			// so "C:\out" does not prefix-match "C:\outer".
			var basePath = Path.GetFullPath(outputFolder.Length == 0 ? "." : outputFolder);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;

			return filePath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? filePath : null;
		}


		/// <summary>
		/// Runs the report extension.
		/// </summary>
		/// <param name="reportName">Name of the method.</param>
		/// <param name="extensionName">Name of the extension.</param>
		/// <param name="config">The config.</param>
		/// <param name="data">The data.</param>
		/// <returns></returns>
		private string RunReportExtension(string reportName, string extensionName, string config, string[] data)
		{
			// String because should be present on plugin configuration and data has been sent
			var realExtensionName = "{0}.{1}".Fmt(extensionName, reportName);

			//Check if extension namespace is available
			if (!ReportsExtensions.TryGetValue(realExtensionName, out var _operator))
			{
				return I18NTexts.ExtensionNamespaceNotFound + " [{0}]".Fmt(realExtensionName);
			}

			// Run extension process
			return _operator.FormatReport(config, data);
		}

		/// <summary>
		/// Checks the invalid parameters.
		/// </summary>
		/// <param name="methodName">Name of the methode.</param>
		/// <param name="extensionName">Name of the extension.</param>
		/// <param name="invalidParameters">The invalid parameters.</param>
		/// <returns></returns>
		private static bool CheckInvalidParameters(string methodName, string extensionName, ICollection<string> invalidParameters)
		{
			if (String.IsNullOrWhiteSpace(methodName))
				invalidParameters.Add("methodName");

			if (String.IsNullOrWhiteSpace(extensionName))
				invalidParameters.Add("extensionName");

			return invalidParameters.Any();
		}

		/// <summary>
		/// A blank context name gives an empty string rather than null, so log formatting always
		/// receives a value.
		/// </summary>
		private void GetNodeName()
		{
			_nodeName = String.IsNullOrWhiteSpace(PluginContext.NodeName)
				            ? String.Empty
				            : PluginContext.NodeName.ToLower(CultureInfo.InvariantCulture);
		}
	}
}
