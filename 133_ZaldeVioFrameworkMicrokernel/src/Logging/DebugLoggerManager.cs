/*
 * Decides whether debug logging is active and which log file size to use. Logging is on when the
 * Debug system property was set at construction or a stt.xml file exists in the data folder.
 * IsDebugEnabled re-evaluates this at most once every five seconds and otherwise returns the last
 * answer. While logging is on, the FileSize value under StdLogTrace in stt.xml is reread only when
 * the file's write time changes, and any failure resets the size to "10".
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    public class DebugLoggerManager : IDebugLoggerManager
    {
        public ISystemProperties SystemProperties { get; set; }

        public string DebugLogFileSize
        {
            get { return _debugLogFileSize; }
        }

        private string _debugLogFileSize = DefaultSize;
        private const string DefaultSize = "10";
        private readonly bool _isDebug;
        private DateTime _lastSttFileMod;
        private bool _writeDebugLog;
        private DateTime _nextSttFileVerification;

        public DebugLoggerManager(ISystemProperties systemProperties)
        {
            SystemProperties = systemProperties;
            _isDebug = systemProperties.Get(DefaultSystemProperties.Debug, false);
        }

        public bool IsDebugEnabled()
        {
            if (DateTime.UtcNow >= _nextSttFileVerification)
                CheckSttFile(Path.Combine(SystemProperties.Get<string>(DefaultSystemProperties.DataFolder), "stt.xml"));

            return _writeDebugLog;
        }

        private void CheckSttFile(string sttPath)
        {
            _writeDebugLog = false;
            // Calls within the next five seconds return the cached flag without touching the file
            // system.
            _nextSttFileVerification = DateTime.UtcNow + TimeSpan.FromSeconds(5);

            if (_isDebug || File.Exists(sttPath))
            {
                _writeDebugLog = true;
            }

            if (!_writeDebugLog) return;

            try
            {
                GetSttFileParams(sttPath);
            }
            catch (Exception)
            {
                _debugLogFileSize = DefaultSize;
            }
        }

        private void GetSttFileParams(string sttPath)
        {
            // The first check records the current time, so a stt.xml last written earlier counts
            // as changed and is parsed right away.
            if (_lastSttFileMod == DateTime.MinValue)
            {
                _lastSttFileMod = DateTime.UtcNow;
            }
            DateTime newLastMod = File.GetLastWriteTimeUtc(sttPath);
            if (_lastSttFileMod != newLastMod)
            {
                _lastSttFileMod = newLastMod;
                ReadAndSetPropertiesFromXml(XDocument.Load(sttPath));
            }
        }

        private void ReadAndSetPropertiesFromXml(XContainer sttLogXml)
        {
            var xml = sttLogXml.Descendants("StdLogTrace")
                .Select((stdLogTrace) => new {DebugLogFileSize = stdLogTrace.Element("FileSize")}
                ).FirstOrDefault();

            _debugLogFileSize = (xml != null && xml.DebugLogFileSize != null) ? xml.DebugLogFileSize.Value : DefaultSize;
        }
    }
}
