/*
 * Loads supervisor credentials, the receipt barcode flag and the log file limit from Config.xml in
 * a fixed directory. If the file is missing, it first writes one with defaults. The static
 * constructor runs Init on the first use of ConfigManager, so Config is filled before any read,
 * and calling Init again reloads it. Errors are only logged. After a failure Config keeps the
 * defaults set just before a failed write, or its earlier value, which is null on the first run.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace dorlaVia
{
	[Serializable]
    public  class Config
    {
        public string supervisorUserID { get; set; }
        public string supervisorUserName { get; set; }
        public string supervisorUserPassword { get; set; }
        public bool printProductBarcodeInReceipt { get; set; }
        public int maxLogFileCount { get; set; }
    }
    internal static class ConfigManager
    {
        public static Config Config { get; set; }
        static ConfigManager()
        {
            Init();
        }
        public static void Init()
        { 
            LogManager logMngr = LogManager.Instance;            
            try
            {
                // Fixed absolute path, not the process's working directory, so the file's location
                // does not depend on where the program starts.
                string currentPath = @"/Newpos61/bin";
                if (!File.Exists(Path.Combine(currentPath,"Config.xml")))
                {
                    Config = new Config()
                    {
                        supervisorUserID = "80101",
                        supervisorUserName = "80101",
                        supervisorUserPassword = "CHANGE_ME",
                        printProductBarcodeInReceipt = false,
                        maxLogFileCount = 30
                    };                    
                    // This branch runs only when the file is absent, so OpenOrCreate creates it
                    // fresh. The defaults are then read back by the block below, so both paths end
                    // in deserialization.
                    using (FileStream tFile = new FileStream(Path.Combine(currentPath, "Config.xml"), FileMode.OpenOrCreate))
                    {
                        XmlSerializer tSerializer = new XmlSerializer(typeof(Config));                      
                        tSerializer.Serialize(tFile, Config);
                    }
                }                
                using (FileStream tFile = new FileStream(Path.Combine(currentPath, "Config.xml"), FileMode.Open))
                {
                    XmlSerializer tSerializer = new XmlSerializer(typeof(Config));                   
                    Config = (Config)tSerializer.Deserialize(tFile);
                }
            }
            catch (Exception Ex)
            {                
                logMngr.AddToLog("ConfigManager error:" + Ex.Message);
            }
        }
    }
}
