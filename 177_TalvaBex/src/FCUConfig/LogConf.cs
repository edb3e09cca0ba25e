/*
 * Holds the log settings of the log configuration element: folder, whether decrypted logging is
 * on, file count and file size. LogFolder returns a usable folder, creating it on first read, and
 * falls back to the working folder when the setting is "*" or the folder cannot be created.
 */
using System;
using System.Configuration;
using System.IO;
using TalvaBex.Log;
using TalvaBex.Util;

namespace TalvaBex.FCUConfig
{
    class LogConf:ConfigurationElement
    {
        internal LogConf()
        {
        }

        [ConfigurationProperty("logfolder", DefaultValue = "log")]
        internal string LogFolder
        {
            get
            {
                string folderStr=(string)base["logfolder"];

                // The directory check and creation resolve a relative name against the process's
                // current directory.
                if(!"*".Equals(folderStr)  && createDirIfNotExists(folderStr))
                    return folderStr;
                else
                  return GenericFunctions.getWorkingFolder();
            }
            set { base["logfolder"] = value; }
        }

        [ConfigurationProperty("decryptedLog", DefaultValue = false)]
        internal bool DecryptedLog
        {
            get { return (bool)base["decryptedLog"]; }
            set { base["decryptedLog"] = value; }
        }
        [ConfigurationProperty("logCount", DefaultValue = 30)]
        internal int LogCount
        {
            get { return (int)base["logCount"]; }
            set { base["logCount"] = value; }
        }
        /// <summary>
        /// The default is 10 * 1024 * 1024 = 10485760 bytes.
        /// </summary>
        [ConfigurationProperty("logSize", DefaultValue = 10 * 1024 * 1024L)]
        internal long LogSize
        {
            get { return (long)base["logSize"]; }
            set { base["logSize"] = value; }
        }

        /// <summary>
        /// An existing directory returns true without any attempt to create it. A failed creation
        /// is logged and returns false, which makes LogFolder fall back to the working folder.
        /// </summary>
        bool createDirIfNotExists(string directory)
        {

            if (Directory.Exists(directory))
                return true;
            try
            {
                Directory.CreateDirectory(directory);
                return true;
            }
            catch (Exception e)
            {
                LogWrapper.logExeption(e);
                return false;
            }
        }
        internal void setDefaultValues()
        {
            this.LogFolder = "log";
        }
    }
}
