using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using ZaldeVio.Contracts.Printer;
using ZaldeVio.Contracts.Printer.Messages;
using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Printer.Helper;
using ZaldeVio.Plugin.Printer.Utility;

namespace ZaldeVio.Plugin.Printer
{
    /// <summary>
    ///     Implements the Printer plugin.
    /// </summary>
    [Export(typeof (IPrinter))]
    public class PrinterPlugin : PrinterBase
    {
        /// <summary>
        /// Encoder without a byte order mark, so no preamble bytes get mixed into printer output;
        /// it is also the fallback when no other encoding is configured or the configured one
        /// cannot be loaded.
        /// </summary>
        private static readonly Encoding DefaultEncoding = new UTF8Encoding(false);
        private const string PrintErrorMessage = "Exception occurred while trying to print for driver on node {0} and logical name {1}. Error message: {2}. Stack Trace: {3}";
        private const string StatusErrorMessage = "Exception occurred while trying to retrieve the printer status for driver on node {0} and logical name {1}. Error message: {2}. Stack Trace: {3}";
        private const string AutoCutterCommandTag = "<@Cut>";
        /// <summary>
        /// Volatile because the driver's status event and the print and status calls can write this
        /// field from different threads.
        /// </summary>
        private volatile PrinterStatus _printerStatus;

        /// <summary>Tell the printer if it should automatically cuts the paper</summary>
        public bool AutoCutter = false;

        /// <summary> Number of empty lines which should be inserted before the content to be printed </summary>
		public int LinesBefore;

        /// <summary>Number of empty lines which should be inserted after the content to be printed</summary>
        public int LinesAfter;

        /// <summary>
        /// Setter for PrinterDriver property. This is set through MEF.
        /// </summary>
        [Import]
        public IPrinterDriver PrinterDriver { get; set; }

        /// <summary>
        ///     Gets or sets the logger.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the plugin context.
        /// </summary>
        [Import]
        public IPluginContext PluginContext { get; set; }

        /// <summary>
        /// Gets or sets the message hub.
        /// </summary>
        [Import]
        public IMessageHub MessageHub { get; set; }

        /// <summary>
        /// The system properties.
        /// </summary>
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Gets or sets the web host service.
        /// </summary>
        [Import]
        public IWebHostService WebHostService { get; set; }

        /// <summary>
        /// The command tags.
        /// </summary>
        public IDictionary<string, byte[]> CommandTags { get; set; }

        /// <summary>
        /// The custom UTF 8 dictionary.
        /// </summary>
        public IDictionary<int, byte[]> CustomUtf8Dictionary { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use custom dictionary.
        /// </summary>
        public bool UseCustomDictionary { get; set; }

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterPlugin"/> class.
        /// </summary>
        public PrinterPlugin()
        {
            // Defaults let the plugin run before, or without, MEF imports: logging is a no-op and
            // printing goes to a null driver until real parts are imported.
            Logger = EmptyLogger.Instance;
            CommandTags = new Dictionary<string, byte[]>();
            CustomUtf8Dictionary = new Dictionary<int, byte[]>();
            Encoding = DefaultEncoding;
            // Six blank lines after the content unless the LinesAfter parameter overrides it;
            // LinesBefore stays at zero.
            LinesAfter = 6;

            PrinterDriver = new NullPrinterDriver();
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IDictionary<string, string> Parameters
        {
            get
            {
                // A driver with no parameters is treated like one with an empty set, so every
                // TryGetValue and ContainsKey lookup here simply misses instead of throwing.
                return PrinterDriver.Parameters ?? new Dictionary<string, string>();
            }
        }

        /// <summary>
        ///   Called when the plugin is started.
        /// </summary>
        public override void OnStart()
        {
            // Subscribe before the configuration steps so status changes during startup are still
            // published.
            PrinterDriver.PrinterStatusChanged += OnPrinterStateChanged;
            // Encoding must run before any print, since PrintText reads Encoding,
            // UseCustomDictionary and the custom table it fills.
            DetermineEncoding();
            ParseCommandTags();
            ParsePrintSettingsParameters();
            // The HTTP endpoints open last, after tags and settings are loaded, so no request
            // arrives while they are only half set up.
            WebHostService.Open();
        }

        /// <summary>
        ///     Called when the service is being unloaded.
        /// </summary>
        public override void OnUnload()
        {
            PrinterDriver.PrinterStatusChanged -= OnPrinterStateChanged;
        }

        /// <summary>
        /// Retrieves device status.
        /// </summary>
        /// <returns>
        /// Returns the printer status
        /// </returns>
        public override PrinterStatus GetStatus()
        {
            try
            {
                // Blocks on the driver task; a failure comes out wrapped in an AggregateException.
                var status = PrinterDriver.GetStatusAsync().Result;
                _printerStatus = status;
                Logger.WriteDebug(
                    "The GetStatus call was successful");
                return status;
            }
            catch (AggregateException ae)
            {
                // Only the first inner exception is logged and rethrown; any others are dropped.
                // Rethrowing it with "throw exception" resets its stack trace, which is why the
                // trace is logged first.
                var exception = ae.InnerExceptions[0];
                Logger.WriteDebug(StatusErrorMessage.Fmt(
                    PluginContext.NodeName,
                    PluginContext.ServiceLogicalName,
                    exception.Message,
                    exception.StackTrace));
                throw exception;
            }
        }

        /// <summary>
        /// Sends text printing request to the device.
        /// </summary>
        /// <param name="text">
        /// The text to print.
        /// </param>
        /// <returns>
        /// Returns the printer status
        /// </returns>
        public override PrinterStatus PrintText(string text)
        {
            try
            {
                // The final string is blank lines before, the text, blank lines after, then the
                // cut tag if enabled. Example: LinesBefore 1, LinesAfter 2 and AutoCutter on gives
                // newline, text, two newlines, "<@Cut>". The cut is a byte sequence only if the
                // mapping file defines a "Cut" key; otherwise the tag text itself is encoded and
                // printed.
                var convertedBytes = CommandTagProcessor.ConvertToRawPrinterCommand(
                        "{0}{1}{2}{3}".Fmt(AddEmptyLines(LinesBefore), text, AddEmptyLines(LinesAfter), AutoCutter ? AutoCutterCommandTag : string.Empty),
                        CommandTags,
                        UseCustomDictionary ? (Func<string, byte[]>)ConvertTextWithCustomUtf8Dictionary : Encoding.GetBytes);

                var status = PrinterDriver.PrintAsync(convertedBytes).Result;
                _printerStatus = status;
                Logger.WriteDebug("The PrintText call was successful, input data was \"{0}\"".Fmt(text));
                return _printerStatus;
            }
            catch (AggregateException ae)
            {
                var exception = ae.InnerExceptions[0];
                Logger.WriteDebug(PrintErrorMessage.Fmt(
                    PluginContext.NodeName,
                    PluginContext.ServiceLogicalName,
                    exception.Message,
                    exception.StackTrace));
                throw exception;
            }
        }

        /// <summary>
        /// Sends binary printing request to the device.
        /// </summary>
        /// <param name="data">
        /// The binary data to print.
        /// </param>
        /// <returns>
        /// Returns the printer status.
        /// </returns>
        public override PrinterStatus PrintBinary(byte[] data)
        {
            try
            {
                // Raw bytes go to the driver unchanged, with no blank lines, cut or encoding
                // added.
                var status = PrinterDriver.PrintAsync(data).Result;
                _printerStatus = status;
                Logger.WriteDebug("The PrintBinary call was successful");
                return _printerStatus;
            }
            catch (AggregateException ae)
            {
                var exception = ae.InnerExceptions[0];
                Logger.WriteDebug(PrintErrorMessage.Fmt(
                    PluginContext.NodeName,
                    PluginContext.ServiceLogicalName,
                    exception.Message,
                    exception.StackTrace));
                throw exception;
            }
        }

        private void ParseCommandTags()
        {
            // The file name comes from the "escSeq" parameter, with a default name; relative paths
            // are resolved against the data folder.
            var colorFilePath = Parameters.ContainsKey("escSeq") ? Parameters["escSeq"] : "printerControlChar.properties";
            colorFilePath = GetFilePath(colorFilePath);
            if (!File.Exists(colorFilePath))
            {
                Logger.WriteDebug("Could not find printer mapping file: {0}. It will be ignored".Fmt(colorFilePath));
                return;
            }

            // Each key is wrapped as "<@key>" to match the tags the tag processor splits on. Add
            // throws on a duplicate key, for example when OnStart runs twice on the same instance.
            ProcessDictionaryFile(colorFilePath, "printer mapping", '=', ConvertPrinterCode).ToList().ForEach(item =>
                CommandTags.Add("<@{0}>".Fmt(item.Key), item.Value));
        }

        /// <summary>
        ///     Processes a dictionary file returning a dictionary with the each valid line present in it. The dictionary file has the simple format of key=value, one per line.
        /// </summary>
        /// <param name="path">The complete path of the file to be processes</param>
        /// <param name="fileNameToLog">A friendly name for the file to be written on the log message</param>
        /// <param name="columnSeparator">The column separator. '=' on normal dictionary files and '\t' on utf8 dictionary</param>
        /// <param name="convertToByte">A function to convert the value on bytes, since the normal dictionary has the value as byte and the utf8 dictionary as hexadecimal</param>
        /// <returns>A Dictionary with the valid lines from the dic file. The key is a string and the value is a byte[]</returns>
	    public IEnumerable<KeyValuePair<string, byte[]>> ProcessDictionaryFile(string path, string fileNameToLog, char columnSeparator, Func<string, byte> convertToByte)
        {
            // Dictionary.Add throws if a key appears twice after trimming, so a file with a
            // repeated key aborts loading.
            var returnDictionary = new Dictionary<string, byte[]>();
            // Only lines whose very first character is '#' are comments; an indented '#' line is
            // parsed like any other.
            var validLines = File.ReadLines(path).Where(line => !line.StartsWith("#"));  // Ignore comments
            foreach (var line in validLines)
            {
                // Everything after the first ';' is dropped, and a line must split into exactly
                // two parts. For example "Bold=27,69;bold on" gives the key "Bold" and the bytes
                // 27 and 69.
                var lineParts = line.Split(';')[0].Split(columnSeparator); // Ignore comments on the end of the line
                if (lineParts.Length != 2 || string.IsNullOrWhiteSpace(lineParts[0]))
                {
                    Logger.WriteDebug("Ignored invalid line found in {0} file '{1}': {2}".Fmt(fileNameToLog, path, line));
                    continue;
                }
                // Empty items in the comma list are skipped, so "27,,69," yields two bytes. A
                // value that does not parse becomes 0, not an error.
                var convertedBytes = lineParts[1].Split(',')
                                                .Where(n => !string.IsNullOrWhiteSpace(n))
                                                .Select(convertToByte)
                                                .ToArray();

                returnDictionary.Add(lineParts[0].Trim(), convertedBytes);
            }

            return returnDictionary;
        }

        private void ParsePrintSettingsParameters()
        {
            string autoCutter;
            if (Parameters.TryGetValue("AutoCutter", out autoCutter))
            {
                // An unparseable value leaves AutoCutter false, because TryParse writes false on
                // failure; the default of true applies only when the key is missing.
                bool.TryParse(autoCutter, out AutoCutter);
                Logger.WriteDebug("AutoCutter value is: {0}.".Fmt(AutoCutter));
            }
            else
            {
                AutoCutter = true;
                Logger.WriteDebug("AutoCutter is true by default.");
            }

            string linesBefore;
            if (Parameters.TryGetValue("LinesBefore", out linesBefore))
            {
                // An unparseable value sets LinesBefore to 0, because TryParse writes 0 on
                // failure.
                int.TryParse(linesBefore, out LinesBefore);
                Logger.WriteDebug("LinesBefore value is: {0}.".Fmt(LinesBefore));
            }

            string linesAfter;
            if (Parameters.TryGetValue("LinesAfter", out linesAfter))
            {
                int linesAfterNumber;
                // Unlike LinesBefore, an unparseable LinesAfter keeps its earlier value (6 by
                // default). A negative value is accepted and yields no lines.
                if (int.TryParse(linesAfter, out linesAfterNumber))
                {
                    LinesAfter = linesAfterNumber;
                }
                Logger.WriteDebug("LinesAfter value is: {0}.".Fmt(LinesAfter));
            }
        }

        private void DetermineEncoding()
        {
            string encoding;
            // Only one source is used, in this order: "encoding", then "CodePage", then
            // "utf8table". The custom table is never loaded when either of the first two keys is
            // present.
            if (Parameters.TryGetValue("encoding", out encoding))
            {
                encoding = encoding.ToLowerInvariant();
                // UTF8 encoding is the base and default unless specifically requested
                if (encoding != "utf-8")
                {
                    try
                    {
                        Encoding = System.Text.Encoding.GetEncoding(encoding);
                    }
                    catch (Exception e)
                    {
                        Logger.WriteDebug("Invalid encoding value: {0} - reverting back to default encoding (utf-8)".Fmt(encoding), e);
                    }
                }
            }
            else if (Parameters.TryGetValue("CodePage", out encoding))
            {
                int codePage;
                // Code page 65001 is UTF-8, which is already the default, so it is skipped.
                if (int.TryParse(encoding, out codePage) && codePage != 65001)
                {
                    try
                    {
                        Encoding = System.Text.Encoding.GetEncoding(codePage);
                    }
                    catch (Exception e)
                    {
                        Logger.WriteDebug("Invalid Code Page: {0} - reverting back to default encoding (utf-8)".Fmt(encoding), e);
                    }
                }
            }
            else if (Parameters.TryGetValue(@"utf8table", out encoding))
            {
                var path = GetFilePath(encoding);
                if (!File.Exists(path))
                {
                    Logger.WriteDebug("Could not find utf8table file: {0}. It will be ignored".Fmt(path));
                    return;
                }

                // The table is tab separated. Keys are hex code points, so "0E01" becomes 3585; a
                // key that does not parse becomes 0. Values are hex bytes.
                ProcessDictionaryFile(path, "utf8table mapping", '\t', ConvertToByte).ToList().ForEach(item =>
                        CustomUtf8Dictionary.Add(ConvertToDecimalNumber(item.Key.ToString(CultureInfo.InvariantCulture)), item.Value));
                // Set even when the file has no valid lines; in that case every character falls
                // back to UTF-8.
                UseCustomDictionary = true;
            }
        }

        private string GetFilePath(string path)
        {
            // If the file path is relative to data, use systemproperties to obtain proper place to look at
            return !System.IO.Path.IsPathRooted(path) ? System.IO.Path.Combine(SystemProperties.Get(DefaultSystemProperties.DataFolder), path) : path;
        }

        // This method assumes that the custom dictionary file provides the char as a big-endian hexa to 1-byte decimal.
        // For example: 07F9 0x5F  (the char [byte 07 F9] should be encoded by the single byte [byte 5F])
        // This encoding scheme is used for some languages that UTF8 cannot be used directly, for example Thai
        private byte[] ConvertTextWithCustomUtf8Dictionary(string text)
        {
            // Each character is looked up by its UTF-16 code unit. Unmapped characters fall back
            // to UTF-8 without a BOM, not to the configured Encoding.
            var bytes = new List<byte>();

            text.ToCharArray().ToList().ForEach(item =>
                            bytes.AddRange(CustomUtf8Dictionary.ContainsKey(item) ?
                                        CustomUtf8Dictionary[item] :
                                        DefaultEncoding.GetBytes(new[] { item })));

            return bytes.ToArray();
        }

        /// <summary>
        /// Returns the environment newline repeated; zero or a negative count gives an empty
        /// string.
        /// </summary>
        private static string AddEmptyLines(int emptyLinesNumber)
        {
            var emptyLines = new StringBuilder();
            for (var i = 0; i < emptyLinesNumber; i++)
            {
                emptyLines.AppendLine();
            }
            return emptyLines.ToString();
        }

        private void OnPrinterStateChanged(object sender, PrinterStatusChangedEventArgs printerStatusChangedEventArgs)
        {
            // Store the status before publishing so the message and later reads agree.
            _printerStatus = printerStatusChangedEventArgs.Status;
            PublishPrinterStateChanged();
        }

        private void PublishPrinterStateChanged()
        {
            var printerStatusChangedMessage = new PrinterStatusChangedMessage(
                PluginContext.NodeName,
                PluginContext.ServiceLogicalName)
            {
                Status = _printerStatus
            };
            // Not awaited, so publishing failures do not reach the driver's event.
            MessageHub.PublishAsync(printerStatusChangedMessage);
        }

        private static byte ConvertPrinterCode(string code)
        {
            var style = NumberStyles.Integer;
            // A "0x" prefix means hex and anything else is decimal. A value out of the 0 to 255
            // range, or malformed, gives 0.
            if (code.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
            {
                code = code.Substring(2);
                style = NumberStyles.HexNumber;
            }
            return ConvertToByte(code, style);
        }

        private static byte ConvertToByte(string codes, NumberStyles style)
        {
            byte result;
            // The TryParse result is ignored, so any input that fails to parse maps to byte 0.
            byte.TryParse(codes, style, null, out result);
            return result;
        }

        private static byte ConvertToByte(string codes)
        {
            codes = codes.Trim();
            if (codes.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
            {
                codes = codes.Substring(2);
            }
            return ConvertToByte(codes, NumberStyles.HexNumber);
        }

        private static int ConvertToDecimalNumber(string code, NumberStyles style = NumberStyles.HexNumber)
        {
            int res;
            // Unparseable input gives 0, so bad keys collapse onto code point 0.
            int.TryParse(code, style, null, out res);
            return res;
        }
    }
}
