/*
 * Loads the driver configuration section once, on demand, from a file in the Config folder under
 * RootPath, and exposes its settings through static properties that all go through Instance.
 * reload makes sure the file exists, restoring it from a backup or writing a new one with
 * defaults. It then reloads PropertyConfiguration and EftPosConfiguration, opens the file, keeps
 * the section and its Configuration, and reads the error file. A malformed file is logged, deleted
 * and rebuilt by calling reload again. Setters of some properties and changes to the key elements
 * save the shared Configuration at once.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using Encore.Log;
using TalvaBex.Util;

namespace TalvaBex.FCUConfig
{
    class FCUConfiguration : ConfigurationSection
    {
        public void test()
        {
        }
        #region STATICS
        internal static int BaudRate
        {
            get { return (Instance._commportConfiguration.BaudRate); }
        }

        /// <summary>
        /// The first read calls reload. Exceptions other than ConfigurationErrorsException are not
        /// caught there and propagate to the caller.
        /// </summary>
        internal static FCUConfiguration Instance
        {
            get
            {
                if (_fcuConfiguration == null)
                    reload();
                return _fcuConfiguration;
            }
        }
        internal static int DataBits
        {
            get { return (Instance._commportConfiguration.DataBits); }
        }
        internal static string PortName
        {
            get { return (Instance._commportConfiguration.PortName); }
        }
        internal static int StopBits
        {
            get { return (Instance._commportConfiguration.StopBits); }
        }
        internal static int Parity
        {
            get { return (Instance._commportConfiguration.Parity); }
        }
        /// <summary>
        /// If the folder returned by LogConf is an absolute path, Path.Combine returns it unchanged
        /// instead of placing it under RootPath.
        /// </summary>
        internal static string LogFolder
        {
            get { return Path.Combine(GenericFunctions.RootPath, Instance._log.LogFolder); }
        }
        internal static bool DecryptedLog
        {
            get { return Instance._log.DecryptedLog; }
        }
        internal static int LogCount
        {
            get { return Instance._log.LogCount; }
        }
        internal static long LogSize
        {
            get { return Instance._log.LogSize; }
        }

        internal static string ErrorFile
        {
            get { return Path.Combine(GenericFunctions.RootPath, Instance._error.ErrorFile); }
        }

        internal static long shortTimeout
        {
            get { return Instance._timeout.shortTimeout; }
        }
        internal static long longTimeout
        {
            get { return Instance._timeout.longTimeout; }
        }

        /// <summary>
        /// The config file is the assembly name plus ".config" in this folder, and the backup is
        /// the assembly name plus ".backup".
        /// </summary>
        static string CONFIG_FOLDER = Path.Combine(GenericFunctions.RootPath, "Config");
        //for mono
        static string CONFIG_FOLDER2 = GenericFunctions.RootPath + "/Config";
			

        /// <summary>
        /// A backup is preferred over a fresh file. Once the backup has been restored it is
        /// deleted, so each backup is used at most once.
        /// </summary>
        static void createConfigFile()
        {
            if (!loadBackUp())
            {
                createNewConfig();
            }
            else
            {
                deleteBackup();
            }
        }

        /// <summary>
        /// Works in two stages. First the executable's own configuration, with the property section
        /// added, is saved to the Config path. That file is then reopened as a mapped file, the
        /// driver section is added with default values, and the file is saved again.
        /// </summary>
        private static void createNewConfig()
        {
            FCUConfiguration fcuConfig = new FCUConfiguration();
            PropertyConfiguration pConfig = new PropertyConfiguration();

			Configuration exeConfig = ConfigurationManager.OpenExeConfiguration (ConfigurationUserLevel.None);
			exeConfig.Sections.Add(DRIVER_PROPERTY_CONFIGURATION_SECTION, pConfig);

			exeConfig.SaveAs(getConfigFileFullPath());

			// Reopening the new file as a mapped configuration makes the driver section go into
			// that file rather than into the executable's configuration.
			Configuration currentConfig = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = getConfigFileFullPath() }, ConfigurationUserLevel.None);

			fcuConfig._commportConfiguration.setDefaultValues();
			fcuConfig._log.setDefaultValues();
			fcuConfig._error.setDefaultValues();
			fcuConfig._timeout.setDefaultValues();
			// This overrides the attribute default of "100000000001", so a newly created file
			// holds twelve zeros.
			fcuConfig._TerminalSeriNo = "000000000000";

			fcuConfig.Emulation.UseEmulation = false;

		
			
			currentConfig.Sections.Add(DRIVER_CONFIGURATION_SECTION, fcuConfig);
			
			currentConfig.Save ();

            Log.LogWrapper.logMessage("New config file is created", LOG_LEVEL.INFO);
        }

        static string getConfigFileFullPath()
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            return Path.Combine(getConfigFolder(), assemblyName + ".config");
        }

        static string getConfigFolder()
        {
            return CONFIG_FOLDER;
        }

        static internal string TerminalSeriNO
        {
            get { return Instance._TerminalSeriNo; }
        }

        internal static string currentEncoding
        {
            get { return Instance._currentEncoding; }
        }

        #endregion

        #region LIFE CYCLE

        /// <summary>
        /// The setter saves the file at once through onPropertyChange. The _TerminalSeriNo and
        /// _currentEncoding setters do not save.
        /// </summary>
        [ConfigurationProperty("transno", DefaultValue = 0)]
        internal int ProcessTransactionNumber
        {
            get { return (int)base["transno"]; }
            set { base["transno"] = value; onPropertyChange(); }
        }

        /// <summary>
        /// Saves the shared Configuration that reload stored. Any exception, including one raised
        /// when no configuration has been loaded yet, is written to the console and swallowed, so a
        /// failed save never breaks the setter that triggered it.
        /// </summary>
        void onPropertyChange()
        {
            try
            {
                if (GenericFunctions.workOnLinux)
                    parentConfiguration.Save(ConfigurationSaveMode.Full); //monoda serialization sorunları var. bu yüzden farklı bir yöntem kullanıldı

                else
                    parentConfiguration.Save();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }


        [ConfigurationProperty("isservicemode", DefaultValue = false)]
        internal bool IsServiceMode
        {
            get { return (bool)base["isservicemode"]; }
            set { base["isservicemode"] = value; onPropertyChange(); }
        }
        [ConfigurationProperty("terminalserino", DefaultValue = "100000000001")]
        internal string _TerminalSeriNo
        {
            get { return (string)base["terminalserino"]; }
            set { base["terminalserino"] = value; }
        }

        [ConfigurationProperty("currentEncoding", DefaultValue = "iso-8859-9")]
        internal string _currentEncoding
        {
            get { return (string)base["currentEncoding"]; }
            set { base["currentEncoding"] = value; }
        }
        
        /// <summary>
        /// The nested elements below map to child elements of the section; when a child is missing
        /// from the file, its attribute defaults apply.
        /// </summary>
        [ConfigurationProperty("commport")]
        CommPortConf _commportConfiguration
        {
            get
            {
                return (CommPortConf)base["commport"];
            }
        }

        [ConfigurationProperty("log")]
        LogConf _log
        {
            get
            {
                return (LogConf)base["log"];
            }
        }

        [ConfigurationProperty("error")]
        ErrorConf _error
        {
            get
            {
                return (ErrorConf)base["error"];
            }
        }
        [ConfigurationProperty("timeout")]
        TimeoutConf _timeout
        {
            get
            {
                return (TimeoutConf)base["timeout"];
            }
        }

        [ConfigurationProperty("emulation")]
        internal EmulationConfig Emulation
        {

            get
            {
                return (EmulationConfig)base["emulation"];
            }

        }

        /// <summary>
        /// Every read resets HMac and IV to the default constants through their setters, which
        /// store the values encrypted. It then subscribes onPropertyChange so that later key
        /// changes save the file.
        /// </summary>
        [ConfigurationProperty("sermkeys")]
        internal KeyConfiguration KeyServiceMode
        {
            get
            {
                KeyConfiguration confMKey = (KeyConfiguration)base["sermkeys"];
                confMKey.HMac = KeyConfiguration.DEFAULT_HMAC_VALUE;
                confMKey.IV = KeyConfiguration.DEFAULT_IV_VALUE;

                confMKey.propertyChangeEvent += onPropertyChange;
                return confMKey;
            }
        }

        /// <summary>
        /// Unlike KeyServiceMode, this keeps whatever HMac and IV values are stored.
        /// </summary>
        [ConfigurationProperty("secmkeys")]
        internal KeyConfiguration KeySecureMode
        {
            get
            {
                KeyConfiguration confMKey = (KeyConfiguration)base["secmkeys"];
                confMKey.propertyChangeEvent += onPropertyChange;
                return confMKey;
            }
        }
        #endregion

        public string CertificateFolder
        {
            get
            {
                return Path.Combine(GenericFunctions.RootPath, "Certificates");
            }
        }

        /// <summary>
        /// A null result from getDeviceSha is not cached, so the next read of DeviceSHA tries
        /// again.
        /// </summary>
        byte[] _deviceSHA = null;
        public byte[] DeviceSHA
        {
            get
            {
                if (_deviceSHA == null)
                    _deviceSHA = getDeviceSha();

                return _deviceSHA;
            }
        }

        /// <summary>
        /// Hashes the assembly file at RootPath with SHA-256. Any error is logged and yields null.
        /// </summary>
        byte[] getDeviceSha()
        {
            try
            {
                SHA256 sha = SHA256.Create();
                using (FileStream file = new FileStream(Path.Combine(GenericFunctions.RootPath, GenericFunctions.AssemblyName), FileMode.Open, FileAccess.Read))
                {
                    file.Position = 0;
                    byte[] hash = sha.ComputeHash(file);
                    return hash;
                }
            }
            catch (Exception e)
            {
                Log.LogWrapper.logExeption("Cannot get sha of driver", e);
                return null;
            }
        }

        /// <summary>
        /// A backup is made only if none exists, so the first one is kept until deleteBackup
        /// removes it.
        /// </summary>
        internal static void saveBackup()
        {
            if (!File.Exists(getBackUpFileFullPath()))
            {
                File.Copy(getConfigFileFullPath(), getBackUpFileFullPath());
                Log.LogWrapper.logMessage("Backup config file is saved", LOG_LEVEL.INFO);
            }
        }

        /// <summary>
        /// File.Copy here does not overwrite. This works because createConfigFile calls this method
        /// only when the config file is missing.
        /// </summary>
        private static bool loadBackUp()
        {
            if (File.Exists(getBackUpFileFullPath()))
            {
                File.Copy(getBackUpFileFullPath(), getConfigFileFullPath());
                Log.LogWrapper.logMessage("Backup config file is loaded", LOG_LEVEL.INFO);
                return true;
            }
            else
                return false;
        }

        internal static void deleteBackup()
        {
            if (File.Exists(getBackUpFileFullPath()))
            {
                File.Delete(getBackUpFileFullPath());
                Log.LogWrapper.logMessage("Backup config file is deleted", LOG_LEVEL.INFO);
            }
        }

        static string getBackUpFileFullPath()
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            return Path.Combine(getConfigFolder(), assemblyName + ".backup");
        }

        static bool existsConfigFile()
        {
            return File.Exists(getConfigFileFullPath());
        }
        /// <summary>
        /// The full contents of the broken file are logged before it is deleted, so they can still
        /// be read afterwards.
        /// </summary>
        static void deleteConfigFile (string filename)
        {
            Log.LogWrapper.logError(String.Format("Config file {0} content:\n{1}", filename, File.ReadAllText(filename)));
            File.Delete(filename);
            Log.LogWrapper.logMessage("Config file is deleted", LOG_LEVEL.INFO);
        }
        #region statics


        /// <summary>
        /// PropertyConfiguration and EftPosConfiguration are reloaded before the driver section is
        /// opened.
        /// </summary>
        internal static void reload()
        {
            try
            {
                if (!existsConfigFile())
                    createConfigFile();
                PropertyConfiguration.reload2();
				EftPosConfiguration.reload2 ();
                    
				parentConfiguration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = getConfigFileFullPath() }, ConfigurationUserLevel.None);
				FCUConfiguration fcuConfiguration= (FCUConfiguration)parentConfiguration.GetSection(DRIVER_CONFIGURATION_SECTION);
                // Assigned before ErrorFile is read, because ErrorFile goes through Instance and
                // would otherwise call reload again.
                _fcuConfiguration = fcuConfiguration;
                Error.ErrorInfo.deserializeSafe(ErrorFile);
            }
            catch (ConfigurationErrorsException e)
            {
                // This leaves a blank instance with LogFolder "log" in place. If the broken file
                // cannot be found, that blank instance is what Instance returns.
                logConfigError(e);
                string filename = e.Filename;
                if (File.Exists(filename))
                {
                    deleteConfigFile(filename);
                    // On the retry the file is missing, so createConfigFile restores the backup or
                    // writes defaults.
                    reload();
                }
                else
                {
                    Log.LogWrapper.logError(String.Format("Config file {0} does not exist",filename));
                }
                
            }



        }
        static void logConfigError (ConfigurationErrorsException e)
        {
            try
            {
                _fcuConfiguration = new FCUConfiguration();
                _fcuConfiguration._log.LogFolder = "log";
                Log.LogWrapper.logExeption("Cannot read config params.", e);
            }
            catch (Exception ex)
            {
                Log.LogWrapper.logExeption("Caannot read config params.", ex);
            }

        }
        #endregion


        public FCUConfiguration()
        {
        }

        static FCUConfiguration _fcuConfiguration;

        /// <summary>
        /// Static field initializers run in order, so CONFIG_FOLDER is already set when this line
        /// reads shortTimeout. That read goes through Instance, which means the first use of any
        /// static member triggers reload. The value is captured once and is not refreshed by later
        /// reloads.
        /// </summary>
        internal static long PortTimeout = FCUConfiguration.shortTimeout;
        static Configuration parentConfiguration;

		/// <summary>
		/// These are the section names under which the two sections are stored in the config file.
		/// </summary>
		internal const string DRIVER_CONFIGURATION_SECTION = "driverconfiguration";
		internal const string DRIVER_PROPERTY_CONFIGURATION_SECTION = "propertyconfiguration";
    }
}
