/*
 * Runs the kiosk's startup configuration on a background worker. It starts the barcode service and
 * waits for NewPOS to report the UI initialized. It then requests each configuration table from
 * NewPOS over the socket and polls Global.Session, once a second, until the key for that table
 * appears; each table is built and announced through NewPOSHelper events. Global.Session is the
 * shared channel between these requests and whatever stores the replies, and the step order
 * matters: the store table comes before names, which need its localization, and screens come
 * before prices, which read its buttons. A timed-out required table throws, and the worker's outer
 * catch ends startup there.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;


using SYROTO.Common.Logging;
using SYROTO.Common.Globalization;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Events;
using SYROTO.NewPOS.Promotions;
using SYROTO.NewPOS.Resources;
using SYROTO.NewPOS.Security;
using SYROTO.NewPOS.Barcodes;

using SYROTO.Services.Promotions;

using System.ServiceModel;
using System.ServiceModel.Dispatcher;

using System.Net;
using System.Net.Sockets;

using SYROTO.NewPOS.Configuration;

using SYROTO.NewPOS.Configuration.Entities;

using EventID = SYROTO.Common.Logging.LogEventID.EventID;


namespace SYROTO.NewPOS.Listeners
{
	/// <summary>
	/// Holds the retry limit that bounds every one-second wait, plus the socket set by Run; Dispose
	/// releases only the worker.
	/// </summary>
	internal sealed class ConfigurationListener : IDisposable
	{
		#region locals

		/// <summary>
		/// Name of the Global setting read in the constructor for the retry limit.
		/// </summary>
		private const string NPSTARTRETRYATTEMPTS = "npStartRetryAttempts";
		/// <summary>
		/// Runs worker_DoWork off the caller's thread, so Run returns before any configuration has
		/// loaded.
		/// </summary>
		private BackgroundWorker _worker = new BackgroundWorker();
		/// <summary>
		/// Maximum number of one-second attempts to wait for NewPOS during startup.
		/// </summary>
		private int _configRetryAttempts = 0;
		/// <summary>
		/// Set by Run before the worker starts; every Load method and RetrievePosMessages sends its
		/// workflow request through it.
		/// </summary>
		private SocketCommunication _socketCommunication;

		#endregion

		#region ctor

		//-------------------------------------------
		// Constructors
		//-------------------------------------------

		internal ConfigurationListener()
		{
      // At one second per attempt, 600 attempts lets each individual wait run for about ten
      // minutes.
      string defaultRetries = "600";
      string configValue = Global.GetConfig(NPSTARTRETRYATTEMPTS, defaultRetries);
      // TryParse fails on text such as "abc" or a value beyond Int32, and the field then becomes
      // 600. A parsed zero or negative value is accepted: the polling loops then run no
      // iterations, so each wait checks its key once and throws if it is absent.
      if (!Int32.TryParse(configValue, out _configRetryAttempts))
      {
        // Placeholder order differs from argument order: {0} is the setting name, {1} the bad
        // value and {2} the default.
        string msg = string.Format(
          "Cannot convert value '{1}' of Global setting '{0}' to a number. Returning default value of '{2}'.", 
          NPSTARTRETRYATTEMPTS, 
          configValue, 
          defaultRetries);
	      LogHelper.Log.Warn(msg, (EventID)EventIds.ConfigValueError);
        // Must match defaultRetries so that the value used is the one the warning reports.
        _configRetryAttempts = 600;
      }
		}

		#endregion

		/// <summary>
		/// Starts the background configuration worker.
		/// </summary>
		/// <param name="socket"></param>
		/// <returns></returns>
		public bool Run(SocketCommunication socket)
		{
			// Stored before the worker starts, because the load methods on the worker thread send
			// through this socket.
			_socketCommunication = socket;

			_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			_worker.WorkerSupportsCancellation = true;

			// Returns at once. Startup success or failure is reported only through logs and info
			// messages, never through Run's return value.
			_worker.RunWorkerAsync();

			return true;
		}

		/// <summary>
		/// Polls once a second, up to _configRetryAttempts times, for Global.IsUIInitialized. The
		/// initialize request is sent again on every 30th iteration. With 600 attempts it goes out
		/// at i = 0, 30, …, 570, which is 20 requests, and the counter in the message runs from 1
		/// to 20.
		/// </summary>
		private void InitUI()
		{
			int retry = 0;
			int i;
			for (i = 0; i < _configRetryAttempts; i++)
			{
				// True at i = 0, so the first request and message go out without waiting.
				if (i % 30 == 0)
				{
					retry++;
					// every 30 seconds log that we're still waiting
					NewPOSHelper.RaiseInfoMessage("Waiting for Kiosk UI Initialized event from NewPOS [" + retry + "] ...");
					NewPOSHelper.InitializeUI();
				}
				// The sleep comes before the check, so at least one second passes even if the UI
				// is already initialized.
				Thread.Sleep(1000); // sleep for 1 second
				if (Global.IsUIInitialized())
				{
					break; // done waiting
				}
			}
			// Checked again after the loop because the loop can also end by running out of
			// attempts. The throw is caught by worker_DoWork and ends startup.
			if (!Global.IsUIInitialized())
			{
				string error = "The request for Kiosk UI Initialize event from NewPOS has timed out.";
				NewPOSHelper.RaiseInfoMessage(error);
				LogHelper.Log.Error("[EVT] - " + error, (EventID)EventIds.ConfigNoUIInitialized);
				throw new Exception(error);
			}

			string done = "\tReceived Kiosk UI Initialized event from NewPOS.";
			LogHelper.Log.Debug(done);
			NewPOSHelper.RaiseInfoMessage(done);
		}

    /// <summary>
    /// Background worker that launches all the processes that are necessary to build up the Frontend UI.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
		  // Assigned only once the image task's result is taken, after screens have loaded.
		  ImageDb imageDb = null;
			try
			{
				// Adds the flag only when IsSplashScreenRunning reports false. The same flag is
				// added as false near the end of startup.
				if (!Global.IsSplashScreenRunning())
					Global.Session.Add("IsSplashScreenRunning", true);

				// this is main start up procedure for kiosk when it starts for the first time
				// get information from dll
				#region Configuration
        NewPOSHelper.RaiseInfoMessage("Loading scripts...");

				// The barcode service has its own try/catch, so a failure here is logged and
				// startup continues.
				NewPOSHelper.RaiseInfoMessage("Starting barcode service...");
				try
				{
					// The setting is a format string. A {0} in it is replaced by IPAddress.Any,
					// which formats as 0.0.0.0.
					string portStr = ConfigurationManager.AppSettings["LocalPromotionsServiceUri"];
					if (string.IsNullOrWhiteSpace(portStr))
					{ 
						LogHelper.Log.Warn("No barcode service URI was provided. Make sure the app.config file"
							+ " contains a setting for 'LocalPromotionsServiceUri'. Barcode service will not be started.", (EventID)EventIds.NullConfigSetting);
					}
					else
					{
						string serviceEndpoint = string.Format(portStr, IPAddress.Any);
						ServiceHostManager.StartBarcodeService(serviceEndpoint);
					}
				}
				catch (Exception ex)
				{
					LogHelper.Log.ErrorFormat("Exception starting barcode service: {0}",
						ex.ToString(), (EventID)EventIds.NamedError);
				}


				// 12. initialize screens
				InitUI();

				// Throws if SharedContextLoaded never appears within the retry limit.
				// GetPipeDelimitedListOfProductCodes later reads Global.SharedContext.
				BlockUntilGlobalSessionContainsKey(key: "SharedContextLoaded");

        // 7. Load products -  REQUIRED NewPOS db request
        LoadProductDb();

        // 5. Load POSTables - REQUIRED for store db in NewPOS
        StoreDb storeDb = LoadStoreDb();

        // 8. Load images 
        NewPOSHelper.RaiseInfoMessage("Extracting images ...");

        // LoadImages runs on the thread pool while the screen, outage and names tables load. Its
        // result is taken at the screen-images step.
        var imageTask = Task<ImageDb>.Factory.StartNew(() => LoadImages(storeDb));

        // 10. Load screens
        ScreenDb screenDb = LoadScreenDb();

        // Product Outages
        LoadProductOutages();
       
        // 4. Load Names
        LoadNamesDb(storeDb);

        // Runs after LoadScreenDb because the product codes are collected from the screen buttons.
        // The prices request is sent, but nothing waits for a reply.
        LoadProductPrices(screenDb);

        // Each of these keys was already awaited by a wait that throws on timeout, so this check
        // fails only if a key has since been removed from the session.
        var requiredElements = new[] { "ProductOutages", "StoreDb", "ScreenDb", "NamesDb", "ProductDb"};
        if (requiredElements.Any(m => !Global.Session.ContainsKey(m)))
        {
            var error = @"The request for NewPOS configuration information timed out.";
            // Builds one "Name:Loaded" or "Name:Not loaded" line per required table and appends
            // them to the exception text.
            var detail = string.Format("ProductOutages:{0}\n", Global.Session.ContainsKey("ProductOutages") ? "Loaded" : "Not loaded");
            detail += string.Format("StoreDb:{0}\n", Global.Session.ContainsKey("StoreDb") ? "Loaded" : "Not loaded");
            detail += string.Format("ScreenDb:{0}\n", Global.Session.ContainsKey("ScreenDb") ? "Loaded" : "Not loaded");
            detail += string.Format("NamesDb:{0}\n", Global.Session.ContainsKey("NamesDb") ? "Loaded" : "Not loaded");
            detail += string.Format("ProductDb:{0}\n", Global.Session.ContainsKey("ProductDb") ? "Loaded" : "Not loaded");
            throw new Exception(error + Environment.NewLine + detail);
        }

        NewPOSHelper.RaiseInfoMessage("Loading videos ...");

        // Video and sound data load only after the required-table check passes, and each raised
        // event carries the shared Current instance.
        VideoDb.Current.Load(storeDb);

        NewPOSHelper.RaiseNewVideoData(new VideoDataEventArgs() { VideoData = VideoDb.Current });

        NewPOSHelper.RaiseInfoMessage("Loading sounds ...");

        SoundDb.Current.Load(storeDb); 

        NewPOSHelper.RaiseNewSoundData(new SoundDataEventArgs() { SoundData = SoundDb.Current});

        NewPOSHelper.RaiseInfoMessage("Loading screens ...");

        // 11. Load screens

        screenDb.LoadScreens();

        // 11.5. Load screen images 
        NewPOSHelper.RaiseInfoMessage("Loading screen images ...");
        // Blocks until the image task finishes. If LoadImages threw, Result rethrows it wrapped in
        // an AggregateException, and the outer catch handles it.
        imageDb = imageTask.Result;

        // Needs the finished ImageDb, which is why the task result is taken first.
        screenDb.LoadScreenImages(imageDb);

        // 13. Load product images
        
        NewPOSHelper.RaiseInfoMessage("Loading product images ...");
        // Runs after ProductDb was built, because it reads products from the session.
        LoadProductImages(imageDb);

        NewPOSHelper.RaiseNewImageData(new ImageDataEventArgs() { ImageData = imageDb });

        // 20. Other administrative stuff at start up
				Global.Session.Add("DatabaseLoaded", "true");

        // Get promotions from content management (or read from file if service is down)
        NewPOSHelper.RaiseInfoMessage("Downloading current local promotions...");
        // A failed promotions download is only logged; startup continues.
        try
        { 
					string toolUri = Global.GetConfigUserInterface("updateConfigurationStoreToolUri");
					LocalPromotions.UpdateLocalPromotions(toolUri);
        }
        catch (Exception ex)
        {
          LogHelper.Log.ErrorFormat("Exception trying to download local promotions file at startup: {0}",
              ex.ToString(),
              (EventID)EventIds.NamedError);
        }

				NewPOSHelper.RaiseInfoMessage("Downloading current local promotions images...");

				// Stays false when the download throws or reports failure, and either case
				// triggers the local-file fallback below.
				var downloadImagesSuccessful = false;
				try
				{
					string toolUri = Global.GetConfigUserInterface("updateConfigurationStoreToolUri");
					downloadImagesSuccessful = LocalPromotions.UpdateLocalPromotionsImages(toolUri);
				}
				catch (Exception ex)
				{
					LogHelper.Log.ErrorFormat("Exception trying to download local promotions file at startup: {0}",
						ex.ToString(), (EventID)EventIds.NamedError);
				}

				// Next get images from promotions listed in xml file (if any images exist)
				if (!downloadImagesSuccessful)
				{
					NewPOSHelper.RaiseInfoMessage("Loading local promotions images...");
					try
					{
            // Reached only when the image download did not succeed. Its failure is logged and
            // ignored.
            LocalPromotions.LoadLocalPromotionsImagesFromFile();
          }
          catch (Exception ex)
          {
            LogHelper.Log.ErrorFormat("Exception loading local promotions images: {0}",
                ex.ToString(),
                (EventID)EventIds.NamedError);
          }
        }

        NewPOSHelper.RaiseInfoMessage("Cleaning up redeemed barcodes...");
        try
        {
          // A failed cleanup is only logged.
          Barcode.CleanUpFolder();
        }
        catch (Exception ex)
        {
          LogHelper.Log.ErrorFormat("Exception cleaning up redeemed barcodes: {0}",
              ex.ToString(), (EventID)EventIds.NamedError);
        }

        // Now start the file service that listens for timed file loads from StoreTool
        // Note that this method checks for any needed migration to the new local promotions folder structure
        NewPOSHelper.RaiseInfoMessage("Starting local promotions file listener service...");
        try
        {
          // Same format-string handling as the barcode service URI: a {0} becomes 0.0.0.0.
          string portStr = ConfigurationManager.AppSettings["ReceiveFileServiceUri"];
          if (string.IsNullOrWhiteSpace(portStr))
          {
            LogHelper.Log.Warn("No local promotions service URI was provided. Make sure the app.config file"
              + " contains a setting for 'ReceiveFileServiceUri'. Local promotions file listener will not be started.", (EventID)EventIds.NullConfigSetting);
          }
          else
          {
            string serviceEndpoint = string.Format(portStr, IPAddress.Any);
            ServiceHostManager.StartPromotionsFileService(serviceEndpoint);
          }
        }
        catch (Exception ex)
        {
          LogHelper.Log.ErrorFormat("Exception starting local promotions file listener: {0}",
              ex.ToString(), (EventID)EventIds.NamedError);
        }

        // Adds false only when IsSplashScreenRunning reports true.
        if (Global.IsSplashScreenRunning())
          Global.Session.Add("IsSplashScreenRunning", false);

				// Read Configuration
				NewPOSHelper.RaiseReadConfiguration();

				//Read Analytics
				NewPOSHelper.RaiseActivateAnalytics();

        // close splash screen
        NewPOSHelper.RaiseCloseSplashScreen();

        // Unlike the other waits, this one has no retry limit. It logs and sleeps each second
        // until the UI is no longer blocked.
        while (Global.IsUIBlocked()) 
        {
          LogHelper.Log.Info("Configuration complete, but UI blocked. Waiting for UI to unblock before showing first screen.", 
            (EventID)EventIds.ConfigCompleteBlocked);
          Thread.Sleep(1000); // sleep for 1 second
        }

        // Show the first screen - the one we got from the DLL. If we didn't get one, show the attract screen 
        // by trying to find a screen whose type is '2850'. 
        string shownScreen = Global.Session.Get("ShowScreen") as string;
        // A missing value and a non-string value (which "as string" turns into null) are handled
        // the same way: the attract screen is shown.
        if (string.IsNullOrWhiteSpace(shownScreen))
        {
          LogHelper.Log.Warn("Configuration is complete but have not received any DLG_SHOW_SCREEN messages to indicate the first screen to show."
              + " Showing the attract screen by default.",
              (EventID)EventIds.ConfigNoInitialScreen);
          // Takes the first screen with that type, in screenDb order. If none has it, startup
          // stops with an error.
          Screen attract = screenDb.Screens.FirstOrDefault(s => s.ScreenType == "2850");
          if (attract == null)
          {
            string error = "Cannot start kiosk - no attract screens are configured.";
            LogHelper.Log.Error(error, (EventID)EventIds.ConfigNoAttractScreensConfigured);
            throw new Exception(error);
          }

          // The screen number is passed as a string, matching the ShowScreenEventArgs used for the
          // value from the session.
          NewPOSHelper.RaiseShowScreen(new ShowScreenEventArgs(attract.Number.ToString()));
        }
        else
        {
          NewPOSHelper.RaiseShowScreen(new ShowScreenEventArgs(shownScreen));
        }

				#endregion
			}
			catch(Exception configEx)
			{
				// Every exception not caught by an inner try ends here: a table timeout, a parse
				// failure, a missing attract screen. It is logged and shown as an info message but
				// not rethrown, so the worker finishes normally and the remaining steps are
				// skipped.
				LogHelper.Log.Error("Exception during kiosk startup: " + configEx.ToString(), (EventID)EventIds.ConfigExceptionDuringStartup);
				NewPOSHelper.RaiseInfoMessage(configEx.ToString());
			}
		}

	  /// <summary>
	  /// Runs on a thread-pool task. It creates the ImageDb from the "imagesSource" UI option and
	  /// stores it under "ImageDB" before returning it.
	  /// </summary>
	  private ImageDb LoadImages(StoreDb storeDb)
	  {
	    var imageDb = new ImageDb(storeDb.GetUIOption("imagesSource"));
      Global.Session.Add("ImageDB", imageDb);

	    return imageDb;
	  }

    #region Methods related to Names Configuration Messages

    /// <summary>
    /// Loads the NAMES_DB from NewPOS  
    /// </summary>
    private void LoadNamesDb(StoreDb storeDb)
    {
       // Requests NAMES_DB, waits for it and builds it. It then requests message tables one locale
       // at a time: first each main language, then each language-plus-country pair, and last the
       // empty invariant entry. Each table is saved under "PosMessages_" plus its code, so every
       // request uses the same "PosMessages" reply key.
       NewPOSHelper.RaiseInfoMessage("Loading the NamesDB...");

        string workflowName = @"NAMES_DB";
        LogHelper.Log.DebugFormat("RetrieveNamesDb Queuing workflow '{0}' to be sent to NewPOS.", workflowName);
        _socketCommunication.SendAction(new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION));

      BlockUntilGlobalSessionContainsKey("NamesDb");

      NewPOSHelper.RaiseInfoMessage("\tBuilding NamesDb objects...");
      var namesDb = Global.Session.Get("NamesDb") as NamesDb;
      // A session value that is not a NamesDb leaves namesDb null, and the throw that follows is
      // caught by worker_DoWork.
      namesDb.Build();

      // Load the Language/Locale stuff
        string locale = storeDb.Localization["Language"] + "_" + storeDb.Localization["CountryId"];
        // Example: Language "EN" and CountryId "US" give "EN_US".
        Global.Session.Add("DefaultLanguage", locale); // Just in case we get only one language in the DLL

        #region Build the scripts 
        
        // Example: locales EN_US, EN_CA and FR_CA plus the added empty string give main languages
        // EN, FR and "". "".Split('_')[0] is "", so the empty entry is requested with an empty
        // locale and stored under "PosMessages_".
        var langs = (from n in namesDb.Languages select n.Locale).Distinct().ToList();
        langs.Add(string.Empty); // Add Localization when the language is empty 

        // Records the codes already requested, so EN_US and EN_CA trigger only one EN request.
        var auxColl = new List<string>(); // Save parents processed
        

        #region Build the master language scripts (EN, FR, ES, etc.)

        foreach (var lang in langs)
        {
            // Divide the locale (EN_US) into two objects and Build the MAIN TABLE POS_TABLES(EN)
            var mainLang = lang.Split('_')[0];
            if (!auxColl.Contains(mainLang)) 
            {
                // The reply is expected to add either "PosMessages" or the not-found flag. The
                // loop below mirrors BlockUntilGlobalSessionContainsKey but ends on either key.
                RetrievePosMessages(mainLang);
                #region wait for POS_MESSAGES
                int retry = 0;
                while (retry < _configRetryAttempts)
                {
                  retry++;
                  // Requests go one at a time because every reply shares the "PosMessages" key.
                  // The reply is moved to its per-language key and both keys are cleared before
                  // the next request; otherwise the next wait would end at once on stale data.
                  if (Global.Session.ContainsKey("PosMessages") || Global.Session.ContainsKey("POS_MESSAGES_I18N_NOT_FOUND"))
                    break; // done waiting
                  if (retry >= _configRetryAttempts)
                  {
                    NewPOSHelper.RaiseInfoMessage(string.Format("Request PosMessages {0} for NewPOS configuration information timed out.", retry));
                    break;
                  }
                  Thread.Sleep(1000); // sleep for 1 second
                }
                #endregion

                // After a timeout neither key is present, and this throw stops the names load and
                // startup.
                if (!(Global.Session.ContainsKey("PosMessages") || Global.Session.ContainsKey("POS_MESSAGES_I18N_NOT_FOUND")))
                    throw new Exception("Can not be retrieve Language list");

                // Check for POS_MESSAGES. If there is a match, use it. 
                if (Global.Session.ContainsKey("PosMessages"))
                {
                    NewPOSHelper.RaiseInfoMessage("\tLoading the Languages/Messages [" + mainLang + "] ...");
                    // Copies the reply to its per-language key, e.g. "PosMessages_EN", then
                    // removes the shared key.
                    Global.Session.Add("PosMessages_" + mainLang, Global.Session.Get("PosMessages"));
                    Global.Session.Remove("PosMessages");
                }
                // Clear flag from the DLL that the POS_MESSAGES name could not be found.
                if(Global.Session.ContainsKey("POS_MESSAGES_I18N_NOT_FOUND"))
                {
                  // Cleared so the next locale's wait does not end early. A locale that was not
                  // found gets no "PosMessages_" entry.
                  Global.Session.Remove("POS_MESSAGES_I18N_NOT_FOUND");
                }

                auxColl.Add(mainLang);
            }
        }

        #endregion
      
        // Reused to deduplicate the language-plus-country codes.
        auxColl.Clear();
        // The empty entry was needed only for the invariant request above.
        langs.Remove(string.Empty); // Remove the Localization element 

        #region Build the sublanguages scripts 

        foreach (var lang in langs)
        {
            // A locale with no underscore, such as "EN", has one part and is skipped. For
            // "EN_US_X" only the first two parts are used.
            if (lang.Split('_').Length >= 2) // Taking only the sublanguage scripts
            {
                // Divide the locale (EN_US) into two objects and Build the SUB TABLE
                var mainLang = lang.Split('_')[0];
                // Joined without a separator: "EN_US" becomes "ENUS", stored as
                // "PosMessages_ENUS".
                var childLang = mainLang + lang.Split('_')[1];

                if (!auxColl.Contains(childLang)) 
                {
                    // Same request, wait and move sequence as for main languages, but keyed by the
                    // joined code.
                    RetrievePosMessages(childLang);
                    #region wait for POS_MESSAGES
                    int retry = 0;
                    while (retry < _configRetryAttempts)
                    {
                      retry++;
                      if (Global.Session.ContainsKey("PosMessages") || Global.Session.ContainsKey("POS_MESSAGES_I18N_NOT_FOUND"))
                        break; // done waiting
                      if (retry >= _configRetryAttempts)
                      {
                        NewPOSHelper.RaiseInfoMessage(string.Format("Request PosMessages {0} for NewPOS configuration information timed out.", retry));
                        break;
                      }
                      Thread.Sleep(1000); // sleep for 1 second
                    }
                    #endregion

                    // Neither reply key arrived within the retry limit, so the names load stops
                    // here.
                    if (!(Global.Session.ContainsKey("PosMessages") || Global.Session.ContainsKey("POS_MESSAGES_I18N_NOT_FOUND")))
                        throw new Exception("Can not retrieve language list");

                    // Check for POS_MESSAGES. If there is a match, use it. 
                    if (Global.Session.ContainsKey("PosMessages"))
                    {

                        NewPOSHelper.RaiseInfoMessage("\tLoading the Languages/Messages [" + childLang + "] ...");
                        Global.Session.Add("PosMessages_" + childLang, Global.Session.Get("PosMessages"));
                        Global.Session.Remove("PosMessages");
                    }
                    // Clear flag from the DLL that the POS_MESSAGES name could not be found.
                    if (Global.Session.ContainsKey("POS_MESSAGES_I18N_NOT_FOUND"))
                    {
                      Global.Session.Remove("POS_MESSAGES_I18N_NOT_FOUND");
                    }

                    auxColl.Add(childLang);
                }
            }
        }
        #endregion
        
        #region Build the Invariant scripts 

        NewPOSHelper.RaiseInfoMessage("\tLoading invariant Messages ...");
        // The reply stored for the empty locale becomes the shared "PosMessages" entry. That key
        // is free at this point because every loop pass removed it.
        Global.Session.Add("PosMessages", Global.Session.Get("PosMessages_"));

        Global.Session.Remove("PosMessages_");

        #endregion

        #endregion

        // Raised only after all message tables are stored.
        NewPOSHelper.RaiseNewNamesData(new NamesDataEventArgs() { NamesData = namesDb });
    }

    #endregion

    #region Methods related to Product Configuration Messages

    /// <summary>
    /// Loads the product prices from NewPOS 
    /// </summary>
    /// <param name="screenDb">The screen db that allows access to products</param>
    private void LoadProductPrices(ScreenDb screenDb)
    {
        
        // Sends the prices request only if ProductDb is in the session, and does not wait for a
        // reply.
        NewPOSHelper.RaiseInfoMessage("Loading the Product Prices...");

        if (Global.Session.ContainsKey("ProductDb"))
        {
            // The time taken to collect the codes goes to the console, not the log.
            DateTime d1 = DateTime.Now;
            var pipeDelimitedListOfProductCodes = GetPipeDelimitedListOfProductCodes(screenDb);
            DateTime d2 = DateTime.Now;
            Console.WriteLine("Elapsed: {0}", d2 - d1);
        
            const string workflowKey = "KEY_WF_CSO_GETPRODUCTPRICES";
            LogHelper.Log.DebugFormat("RetrieveProductPrices Queuing workflow '{0}' to be sent to NewPOS.", workflowKey);
            // The pipe-joined product codes are passed as the workflow argument, e.g. "A|B".
            NewPOSHelper.ExecuteWorkflowByKey(workflowKey, pipeDelimitedListOfProductCodes);

        }

    }

    #endregion

    #region Methods related to Product Outages Configuration Messages

    /// <summary>
    /// Loads the Product Outages (frontend outages) table from NewPOS. 
    /// </summary>
    private void LoadProductOutages()
    {
      // Sends the request and waits for "ProductOutages". Nothing is built from it here.
      const string workflowName = @"PROD_OUTAGE_DB";
      LogHelper.Log.DebugFormat("RetrieveProductOutages Queuing workflow '{0}' to be sent to NewPOS.", workflowName);
      _socketCommunication.SendAction(new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION));

      BlockUntilGlobalSessionContainsKey("ProductOutages");
    }

    #endregion
    #region Methods related to Product Images Configuration Messages

    /// <summary>
    /// Loads the Product Image Database from Images folder
    /// </summary>
    /// <param name="imageDb"></param>
    private void LoadProductImages(ImageDb imageDb)
    {
      // Makes six LoadImage calls per product, one per image slot. How empty names are handled is
      // up to ImageDb.LoadImage.
      var productDb = Global.Session.Get("ProductDb") as ProductDb;
      // associate images
      foreach (var pair in productDb.Products)
      {
        imageDb.LoadImage(pair.Value.Images.CircleImageName);
        imageDb.LoadImage(pair.Value.Images.LargeImageName);
        imageDb.LoadImage(pair.Value.Images.SmallImageName);
        imageDb.LoadImage(pair.Value.Images.CartImageName);
        imageDb.LoadImage(pair.Value.Images.GrillImageName);
        imageDb.LoadImage(pair.Value.Images.DimensionImageName);
      }
    }
    #endregion

    #region Methods related to Core Configuration Messages

    /// <summary>
    /// Loads the POS Database from NewPOS
    /// </summary>
    /// <param name="storeDb"></param>
    private void LoadPosDb(StoreDb storeDb)
    {
      // 3. Load POSTables
      const string workflowName = @"POS_DB"; 
      // Called from LoadStoreDb after storeDb.Build, so PosDb.Build receives a built store table.
      LogHelper.Log.DebugFormat("RetrievePosDb Queuing workflow '{0}' to be sent to NewPOS.", workflowName);
      _socketCommunication.SendAction(new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION));

      BlockUntilGlobalSessionContainsKey("PosDb");

      NewPOSHelper.RaiseInfoMessage("\tBuilding PosDb objects...");

      var posDb = Global.Session.Get("PosDb") as PosDb;
      posDb.Build(storeDb);
    }

    /// <summary>
    /// Loads the STORE_DB from NewPOS
    /// </summary>
    private StoreDb LoadStoreDb()
    {
      // Waits for and builds the store table, then loads the POS table, raises the store event and
      // builds the shared NumberFormatInfo from the store's localization.
      const string workflowName = @"STORE_DB";
      LogHelper.Log.DebugFormat("RetrieveStoreDb Queuing workflow '{0}' to be sent to NewPOS.", workflowName);
      _socketCommunication.SendAction(new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION));

      BlockUntilGlobalSessionContainsKey("StoreDb");
      NewPOSHelper.RaiseInfoMessage("\tBuilding StoreDb objects...");
      var storeDb = Global.Session.Get("StoreDb") as StoreDb;
      storeDb.Build();

      // Runs before the store event, so the POS table is built by the time listeners receive the
      // store data.
      LoadPosDb(storeDb);

      // 6. Other administrative stuff at start up
      NewPOSHelper.RaiseNewStoreData(new StoreDataEventArgs() { StoreData = storeDb });

      #region number info stuff

      var numberFormatInfo = new System.Globalization.NumberFormatInfo();

      // kiosk logic prefers to use currency symbol from UIOptions from display_configuration, but 
      // falls back to the localization currency symbol if not there.
      bool dspCurrSymbol = storeDb.GetBoolUIOption("displayCurrencySymbol");
      if (dspCurrSymbol)
      {
        // The UI option is used when it is neither null nor empty; otherwise the localization
        // symbol is used. When displayCurrencySymbol is false the symbol is empty.
        numberFormatInfo.CurrencySymbol =
          storeDb.GetUIOption("CurrencySymbol") != null && storeDb.GetUIOption("CurrencySymbol") != ""
            ? storeDb.GetUIOption("CurrencySymbol")
            : storeDb.GetLocalization("CurrencySymbol");
      }
      else {
        numberFormatInfo.CurrencySymbol = "";
      }

      // Positive pattern 2 puts the symbol, a space and then the number; negative pattern 9 puts
      // the sign before that. Example: symbol "$", 2 decimals, "." and "," separators formats
      // 1234.5 as "$ 1,234.50".
      numberFormatInfo.CurrencyPositivePattern = 2;
      numberFormatInfo.CurrencyNegativePattern = 9;
      // Int32.Parse throws on a missing or non-numeric CurrencyDecimals value, and that ends
      // startup through the outer catch.
      numberFormatInfo.NumberDecimalDigits = numberFormatInfo.CurrencyDecimalDigits = Int32.Parse(storeDb.GetLocalization("CurrencyDecimals"));
      // The NumberFormatInfo setter throws on a null or empty decimal separator.
      numberFormatInfo.NumberDecimalSeparator = numberFormatInfo.CurrencyDecimalSeparator = storeDb.GetLocalization("DecimalSeparator");
      numberFormatInfo.NumberGroupSeparator = numberFormatInfo.CurrencyGroupSeparator = storeDb.GetLocalization("ThousandSeparator");

      // The same instance is stored in the session and on storeDb.
      Global.Session.Add("NumberFormatInfo", numberFormatInfo);
      storeDb.NumberFormatInfo = numberFormatInfo;

      #endregion

      return storeDb;
    }

    /// <summary>
    /// Blocks until Global.Session contains the key.
    /// </summary>
    /// <param name="key"></param>
    private void BlockUntilGlobalSessionContainsKey(string key)
    {
      // Checks before sleeping, so a key that is already present returns at once. Trace with a
      // limit of 3: check 1, sleep; check 2, sleep; check 3, timeout message, break. That is three
      // checks over about two seconds. With 600 it is about ten minutes.
      int retry = 0;
      while (retry < _configRetryAttempts)
      {
        retry++;
        if (Global.Session.ContainsKey(key))
          break; // done waiting
        if (retry >= _configRetryAttempts)
        {
          NewPOSHelper.RaiseInfoMessage(string.Format("Request '{1}' {0} for NewPOS configuration information timed out.", retry, key));
          break;
        }
        Thread.Sleep(1000); // sleep for 1 second
      }

      // if have not found datastructure for our key, we cannot continue.
      if (!Global.Session.ContainsKey(key))
      {
        // The key is checked again after the loop because the loop also ends on timeout. The
        // exception names the key and propagates to worker_DoWork.
        throw new Exception(string.Format("Can not retrieve '{0}' configuration", key));
      }
    }
    #endregion

    #region Methods related to Layout Configuration Messages

    /// <summary>
    /// Creates the Screen Db from the Screen Table received from NewPOS
    /// </summary>
    private ScreenDb LoadScreenDb()
    {
      // 9. Load screens

      // preload Screens
      const string workflowName = @"SCREEN";
      // Sends the SCREEN request, waits, builds the table and raises the screen event. Screen
      // contents and images load later in worker_DoWork.
      LogHelper.Log.DebugFormat("RetrieveScreenDb Queuing workflow '{0}' to be sent to NewPOS.", workflowName);
      _socketCommunication.SendAction(new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION));

      BlockUntilGlobalSessionContainsKey("ScreenDb");

      NewPOSHelper.RaiseInfoMessage("\tBuilding ScreenDb objects...");
      var screenDb = Global.Session.Get("ScreenDb") as ScreenDb;
      screenDb.Build();

      // notify configuration
      NewPOSHelper.RaiseNewScreenData(new ScreenDataEventArgs() { ScreenData = screenDb });

      return screenDb;
    }

    /// <summary>
    /// Creates the Product Db from the Product Table received from NewPOS
    /// </summary>
    private ProductDb LoadProductDb()
    {
      // 8. Load products
      const string workflowName = "PRODUCTS_DB";
      // Sends the request, waits for "ProductDb", builds it and raises the product event.
      LogHelper.Log.DebugFormat("RetrieveProductDb Queuing workflow '{0}' to be sent to NewPOS.", workflowName);
      _socketCommunication.SendAction(new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION));

      BlockUntilGlobalSessionContainsKey("ProductDb");

      NewPOSHelper.RaiseInfoMessage("\tBuilding ProductDb objects...");
      var productDb = Global.Session.Get("ProductDb") as ProductDb;
      productDb.Build();
      
      // notify configuration
      NewPOSHelper.RaiseNewProductData(new ProductDataEventArgs() { ProductData = productDb });

      return productDb;
    }
    #endregion

    /// <summary>
    /// Gets a pipe delimited list of product codes
    /// </summary>
    /// <param name="screenDb">The screen db that allows access to products</param>
    /// <returns>A list of product code</returns>
    private static string GetPipeDelimitedListOfProductCodes(ScreenDb screenDb)
    {
        // Walks screens, then buttons, then actions, skipping null button or action lists. It
        // collects the workflow parameter named by the shared-context product-code key. Any
        // exception is logged and the codes gathered so far are still returned.
        var productCodes = new List<string>();
        try
        {
            var productCodeKey = Global.SharedContext.Get("KEY_PRODUCT_CODE");
            foreach (Screen screen in screenDb.Screens)
            {
                if (screen.Buttons != null)
                {
                    foreach (Button button in screen.Buttons)
                    {
                        if (button.Actions != null)
                        {
                            foreach (ButtonAction buttonAction in button.Actions)
                            {
                                if (buttonAction.WorkflowParameters != null && buttonAction.WorkflowParameters.ContainsKey(productCodeKey))
                                {
                                    productCodes.Add(buttonAction.WorkflowParameters[productCodeKey]);
                                }
                            }
                        }
                    }
                }
            }
         }
        catch (Exception e)
        {
            LogHelper.Log.Error("Exception getting all product codes: " + e.ToString(), (EventID)EventIds.ConfigExceptionDuringStartup);
        }
        // Duplicates are removed before joining: "A","B","A" gives "A|B". No codes gives an empty
        // string.
        return string.Join("|", productCodes.Distinct());
    }

    /// <summary>
    /// Disposes only the worker. The socket passed to Run is not disposed here.
    /// </summary>
    public void Dispose()
		{
			if (_worker != null)
			{
				_worker.Dispose();
			}
		}

        /// <summary>
        /// Splits the constant on '$' into "POS_MESSAGES " and "Locale", then trims both. The
        /// request is sent as workflow POS_MESSAGES with the parameter Locale set to the given
        /// code, which may be empty for the invariant table.
        /// </summary>
        private void RetrievePosMessages(string locale)
        { 
            string[] tokens;
            string wfConst = "POS_MESSAGES $Locale";

            tokens = wfConst.Split('$');
            if (tokens.Count() == 2)
            {
                string workflowName = tokens[0].Trim();
                var message = new WorkflowMessage(workflowName, WorkflowType.CONFIGURATION);
                message.Parameters.Add((tokens[1]).Trim(), locale);
                NewPOSHelper.LogMessage(workflowName, message);
                _socketCommunication.SendAction(message);
                return;
            }
            LogHelper.Log.ErrorFormat("[EVT] - {0} parameters does not match", wfConst, (EventID)EventIds.ConfigExceptionDuringStartup);
        }
	}
}
