/*
 * Runs a cashless payment-device plugin. On start it reads a per-node laptop configuration file
 * and builds a PreProcessor that answers XML commands. It then creates the device communicator
 * from a parameter file, or a default communicator if reading or parsing that file throws.
 * PedMessenger parses each request as XML and hands it to the PreProcessor. Any exception becomes
 * a fixed failure response. MyLogger is initialised in OnLoad and used by the other hooks. OnStop
 * ends listening and disposes the communicator.
 */
namespace ZaldeVio.Plugin.US.Cashless30
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Xml.Linq;
    using Microsoft.Win32;
    using ZaldeVio.Contracts.Cashless30;
    using ZaldeVio.Contracts.PosContracts.Multichannel;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.InternalServices.PubSub;
    using ZaldeVio.Framework.Logging;

    /// <summary>
    /// Uses the standard dispose pattern, with a finalizer backing up the public Dispose.
    /// </summary>
    public class CashlessPlugin : CashlessBase, IDisposable
    {
        [Import]
        private ISystemProperties NPServiceProvider { get; set; }

        [Import]
        private ILogger _logger;

        [Import]
        internal IPersistence _persistence;

        [Import]
        public IPluginContext PluginContext;

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IDataMigrator DataMigrator { get; set; }

        [Import]
        public IMultichannel Multichannel { get; set; }

        private PreProcessor _preProcessorObj;

        /// <summary>
        /// Read only to log its Number value at start.
        /// </summary>
        private Config _config = new Config();
        private USCOE_Cashless3 _pedCommunicator;

        /// <summary>
        /// Returned as the reply whenever a request cannot be parsed or processed.
        /// </summary>
        private const string InvalidCommandError = "<RESPONSE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><RESPONSE_TEXT></RESPONSE_TEXT><RESULT_CODE>60006</RESULT_CODE><RESULT>FAILURE</RESULT></RESPONSE>";


        private bool disposed = false;

        public override IEnumerable<LogDescriptor> LogTable { get { return Logs.Table; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The communicator is released only on the disposing path, and the flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                _pedCommunicator.Dispose();
            }

            disposed = true;
        }

        ~CashlessPlugin()
        {
            Dispose(false);
        }

        public override void OnStart()
        {
            
            // Clearing cached culture data makes later culture and time-zone lookups pick up the
            // changed system clock.
            SystemEvents.TimeChanged += (sender, args) => CultureInfo.CurrentCulture.ClearCachedData();
            _logger.WriteDebug("Register parameter value: {0}".Fmt(_config.Number.Value));

            string dataFolder = NPServiceProvider.Get("DataFolder", null);
            string paramsPath = Path.Combine(dataFolder, "PedParams.xml");
            string myName = GetType().Assembly.GetName().Name;


            string siteN = PluginContext.NodeName;
            // For example, a node named R1 reads R1_LaptopConfigs.xml from the data folder.
            string laptopconfigsFilePath = Path.Combine(dataFolder, siteN + "_LaptopConfigs.xml");
            MyLogger.Write("Laptop configuration file is " + laptopconfigsFilePath);

            COEConfigs configs = new COEConfigs(laptopconfigsFilePath, _logger);

            MyLogger.Write(myName + " has started");

            // The communicator field has not been built yet at this point, so it is assigned again
            // below once it exists.
            _preProcessorObj = new PreProcessor
            {
                KeyFileName = paramsPath,
                _pedComm = _pedCommunicator,
                _myRegister = configs.Number,
                _log = _logger,
                DesktopIP = configs.IPAddress,
                PreMessageHub = this.MessageHub,
                Persistence = this._persistence
            };

            _preProcessorObj.Startup();

            // Keyed by the register number from the laptop configuration, which is also the value
            // passed to the migration below.
            PedParameters parms = new PedParameters(_logger, _preProcessorObj._myRegister, _persistence);

            // Check for old database format before reading parameter file, as the parameter file might not exist.
            this.DataMigrator.MigrateOldDatabaseIfNeeded(_preProcessorObj._myRegister);

            try
            {
                parms.Read(paramsPath);

                // A bad Base64 key, a non-numeric transaction number or a failed read all throw
                // and lead to the default communicator in the catch block.
                byte[] macKey = Convert.FromBase64String(parms.MacKey);
                _pedCommunicator = new USCOE_Cashless3(
                    parms.IPAddress,
                    parms.MacLabel,
                    macKey,
                    uint.Parse(parms.TransactionNumber),
                    _logger,
                    MessageHub,
                    _persistence,
                    dataFolder,
                    Multichannel);

            }
            catch (System.Exception)
            {
                // If file is not found / empty / invalid, create default communicator.
                _pedCommunicator = new USCOE_Cashless3(_logger, MessageHub, _persistence, dataFolder, Multichannel);

            }



            // Gives the PreProcessor the communicator that was actually created above.
            _preProcessorObj._pedComm = _pedCommunicator;

            // Passes the desktop address and register number taken from the laptop configuration.
            _pedCommunicator.StoreCallbackInfo(_preProcessorObj.DesktopIP, _preProcessorObj._myRegister);
        }

        public override void OnStop()
        {
            // Listening is switched off before the communicator it uses is disposed.
            _preProcessorObj.KeepListening = false;
            _pedCommunicator.Dispose();

            base.OnStop();
        }

        public override void OnLoad()
        {
            base.OnLoad();

            // Sets up the static wrapper that OnStart and PedMessenger write through.
            MyLogger.Init(_logger);
        }

        public override CashlessData PedMessenger(CashlessData commandInstruction)
        {
            try
            {
                // Malformed XML throws here and is turned into the error response below.
                XDocument theXMLdoc = XDocument.Parse(commandInstruction.Message);
                return _preProcessorObj.GetResult(theXMLdoc);

            }
            catch (Exception ex)
            {
                MyLogger.Write("[PedMessenger] Exception: " + ex.Message);

                // Create the error response
                return new CashlessData
                {
                    Topic = "BadRequestResponse",
                    Message = InvalidCommandError
                };
            }
        }
    }

    
}
