/*
 * Holds the simulator's shared UI state and tells bound views about each property change.
 * Initialize watches the log directory, loads the XML configuration through a controller, starts a
 * background listening thread, sets up localization and validates the configuration, then loads
 * the newest log into LogContent. UpdateDueAmount formats an incoming amount and turns on
 * HasPayment. SendSelectedScenario then replays the chosen scenario's messages on a pool thread
 * and sends a closing message. SendButtonIsEnable is computed from SelectedScenario and
 * HasPayment, so both setters raise it.
 */
namespace TestHarness.EFTSimulator.Model
{
                                        using System;
                                                                using System.Diagnostics;
                                                                        using TestHarness.EFTSimulator.View;
                                                                                using TestHarness.EFTSimulator.Controller;
                                                                                        using System.ComponentModel;
                                                                                                using System.Threading;
                                                                                                        using System.IO;
                                                                                                                using TestHarness.Log;



                                                                                                                        public class EFTSimXmlModel : INotifyPropertyChanged
        {
        FileSystemWatcher watcher;
        /// <summary>
        /// In order to the button Send to be enable hasPayment must be true
        /// </summary>
        bool hasPayment;

        /// <summary>
        /// The setter also raises SendButtonIsEnable, because that property is computed from this
        /// one and has no setter of its own.
        /// </summary>
        public bool HasPayment
        {
        get { return hasPayment; }
        set
        {
        hasPayment = value;
        RaisePropertyChanged("HasPayment");
        RaisePropertyChanged("SendButtonIsEnable");
        }
        }


        public EFTSimXml EftSimXml { get; set; }

        /// <summary>
        /// Shared static instance that other code reaches as EFTSimXmlModel.Model; the constructor
        /// is still public, so other instances can be created.
        /// </summary>
        public static EFTSimXmlModel Model = new EFTSimXmlModel();

        Scenario selectedScenario;
        string logContent;

        public string LogContent
        {
        get { return logContent; }
        set { logContent = value; RaisePropertyChanged("LogContent"); }
        }

        public Scenario SelectedScenario
        {
        get { return selectedScenario; }
        set { selectedScenario = value; RaisePropertyChanged("SelectedScenario"); RaisePropertyChanged("SendButtonIsEnable"); }
        }
        /// <summary>
        /// True only when a scenario is selected and an amount has been received; with no scenario
        /// it is false whatever HasPayment holds.
        /// </summary>
        public bool SendButtonIsEnable
        {
        get { return selectedScenario != null && HasPayment; }
        }
        public Thread ListeningMessage { get; set; }

        string dueAmount;

        public string DueAmount
        {
        get { return dueAmount; }
        set { dueAmount = value; RaisePropertyChanged("DueAmount"); }
        }
        public FileTraceListener AllLogListener { get; set; }

        public string LogDirectory { get; set; }

        /// <summary>
        /// Returns true only when loading and validation both succeed; any exception is traced and
        /// gives false. The finally block loads the newest log into LogContent in every case,
        /// provided a log listener was found.
        /// </summary>
        public bool Initialize()
        {
        try
        {
        this.AllLogListener = FileTraceListenerHelper.GetListenerForAllLogs();
        if (AllLogListener != null)
        {
        // Takes the directory by removing the file name from the full path, e.g. a full path
        // ending in logs\all.log leaves the path ending in logs\.
        LogDirectory = Path.GetFullPath(AllLogListener.InitializeData).Replace(Path.GetFileName(AllLogListener.InitializeData), "");
        watcher = new FileSystemWatcher(LogDirectory);

        watcher.Created += new FileSystemEventHandler(watcher_FileChanged);
        watcher.Changed += new FileSystemEventHandler(watcher_FileChanged);
        // Watcher events come on thread-pool threads, so LogContent can be set off the UI thread.
        watcher.EnableRaisingEvents = true;

                                                        }

        EFTSimXmlController controller = new EFTSimXmlController();
        EftSimXml = controller.GetEFTSimXML();
        #region Comunication config
        // The listener starts before validation, so it keeps running even if Initialize later
        // returns false.
        ListeningMessage = new Thread(ComunicationController.Comunication.StartListening);
        ListeningMessage.Start();
        #endregion
        #region I18N config
        // Passes null localization when the configuration failed to load.
        I18NController.Initialize(EftSimXml != null ? EftSimXml.Localization : null);
        #endregion
        if (controller.Validate(EftSimXml))
        {
        Trace.TraceInformation("Config file {0} loaded successfully", "EFTSim.xml");
        return true;
        }

        }
        catch (Exception ex)
        {
        Trace.TraceError("Some error occured trying to initialize EFTSimXmlModel due: {0}", ex.Message);
        }
        finally
        {
        if (AllLogListener != null)
        {
        string fileName = FileTraceListenerHelper.GetLastLogFile(AllLogListener);
        UpdateContentLog(fileName);
        }
        }
        return false;
        }

        private void UpdateContentLog(string file)
        {
        // FileShare.ReadWrite lets the read succeed while the trace listener still holds the file
        // open for writing; only the file name of the argument is kept and joined to LogDirectory.
        using (StreamReader sr = new StreamReader(File.Open(Path.Combine(LogDirectory, Path.GetFileName(file)), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
        LogContent = sr.ReadToEnd();
        }

        }

        /// <summary>
        /// Handles both Created and Changed events, but refreshes only when the event concerns the
        /// newest log file, comparing bare file names.
        /// </summary>
        private void watcher_FileChanged(object sender, FileSystemEventArgs e)
        {
        if (AllLogListener != null)
        {
        string lastFile = Path.GetFileName(FileTraceListenerHelper.GetLastLogFile(AllLogListener));
        if (e.Name == lastFile)
        UpdateContentLog(lastFile);
        }
        }
        public void SendSelectedScenario()
        {
        if (SelectedScenario != null)
        {
        Trace.TraceInformation("Scenario [{0}] has been starting payment process.", selectedScenario.Description);

                // Clearing HasPayment turns SendButtonIsEnable off for this run; the next
                // UpdateDueAmount call turns it back on.
                HasPayment = false;
                        // The scenario and amount are copied to locals so the worker uses the
                        // values from the moment of sending, even if the properties change
                        // meanwhile.
                        Scenario scenario = SelectedScenario;
                        string amount = DueAmount;
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                        if (scenario.Messages != null && scenario.Messages.Count > 0)
                                        {
                                                        foreach (Message message in scenario.Messages)
                                                                        {
                                                                                ComunicationController.Comunication.SendMessage(message.Code + "|" + message.Description, MessageType.GeneralMessage);
                                                                                // Blocks the sending thread for each message's
                                                                                // interval; IntervalMS must convert to an int.
                                                                                Thread.Sleep(Convert.ToInt32(message.IntervalMS));
                                                                                        }
         }

         // The closing message joins the approval flag, the captured amount and the return buffer
         // with ";;" and is sent even when the scenario has no messages.
         ComunicationController.Comunication.SendMessage(scenario.HasApproved + ";;" + amount + ";;" + scenario.ReturnBuffer, MessageType.EndComunication);

                 Trace.TraceInformation("Scenario [{0}] ended payment process.", scenario.Description);
                         // Set from the pool thread, so this PropertyChanged event is raised on
                         // that thread too.
                         DueAmount = "0";
                        });
        }

        }
        /// <summary>
        /// Builds the result right to left and puts a point before the last two characters: "1250"
        /// gives "12.50", while "50" and "5" come back unchanged. An empty string gives an empty
        /// amount but still sets HasPayment.
        /// </summary>
        public void UpdateDueAmount(string dueAmount)
        {
        string euros = "";
        int countCentsCharacters = 0;
        for (int i = (dueAmount.Length - 1); i >= 0; i--)
        {

        if (countCentsCharacters == 2)
        euros = "." + euros;
        euros = dueAmount[i] + euros;
        countCentsCharacters++;
        }
        HasPayment = true;
        Trace.TraceInformation("Receive the amount [{0}]", dueAmount);
                DueAmount = euros;
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(String propertyName)
        {
        // The handler is copied to a local so that removing a subscriber between the null check
        // and the call cannot lead to a null invocation.
        PropertyChangedEventHandler handler = PropertyChanged;

        if (handler != null)
        {
        handler(this, new PropertyChangedEventArgs(propertyName));
        }
        }
        #endregion
        }
}
