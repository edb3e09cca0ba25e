using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using log4net;
using log4net.Config;
namespace PrineVel
{
    /// <summary>
    /// Static logging facade over two log4net loggers, one for the log file and one for the event
    /// log. Every public entry point masks strAdminPasswordToUse with "????????" before the text
    /// reaches a logger.
    /// </summary>
    public class LogMgr_Custom
    {
        #region Ex Logging Functions
        public const string strLOGON_CREDENTIALS___NEWPOS_ADMIN___PASSWORD_NEW = @"<ADMIN_PASSWORD>";
        private static ILog Logger_LogFile = null;
        private static ILog Logger_EventLog = null;
        private static bool bLoggingAvailable = false;




        /// <summary>
        /// Runs once per process: after a successful configure, later calls return at once. If the
        /// settings file is missing, the loggers are fetched but bLoggingAvailable stays false, so
        /// every later log call is a no-op and a later call may try again.
        /// </summary>
        public static void InitLogging(string strFilePath_LogSettingsFile, string strLoggerName_File, string strLoggerName_EventViewer)
        {
            if (bLoggingAvailable == true) return;

            Logger_LogFile = LogManager.GetLogger(strLoggerName_File);
            Logger_EventLog = LogManager.GetLogger(strLoggerName_EventViewer);
            if (File.Exists(strFilePath_LogSettingsFile) == true)
            {
                // Configuring log4net from the file is what gives the two named loggers their
                // appenders, so it must come before bLoggingAvailable is set.
                log4net.Config.XmlConfigurator.Configure(new FileInfo(strFilePath_LogSettingsFile));
                bLoggingAvailable = true;
            }
        }
        #region Standard Logging
        /// <summary>
        /// Logs a message with the Debug Log-level
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageDebug(string strMessageInfo)
        {
            // Masks the password here and again in the two-argument overload, so the text is
            // checked twice. An empty strAdminPasswordToUse would make Contains true and Replace
            // throw, and a null message throws here before any logging guard.
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                LogMessageDebug(strMessageInfo.Replace(strAdminPasswordToUse, "????????"), iCustomEventLogID_Ex.DontCare_UseDefault);
            else
                LogMessageDebug(strMessageInfo, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Info Log-level
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageInfo(string strMessageInfo)
        {
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                LogMessageInfo(strMessageInfo.Replace(strAdminPasswordToUse, "????????"), iCustomEventLogID_Ex.DontCare_UseDefault);
            else
                LogMessageInfo(strMessageInfo, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Warning Log-level
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageWarning(string strMessageInfo)
        {
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                LogMessageWarning(strMessageInfo.Replace(strAdminPasswordToUse, "????????"), iCustomEventLogID_Ex.DontCare_UseDefault);
            else
                LogMessageWarning(strMessageInfo, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Error Log-level
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageError(string strMessageInfo)
        {
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                LogMessageError(strMessageInfo.Replace(strAdminPasswordToUse, "????????"), iCustomEventLogID_Ex.DontCare_UseDefault);
            else
                LogMessageError(strMessageInfo, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Fatal Log-level
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageFatal(string strMessageInfo)
        {
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                LogMessageFatal(strMessageInfo.Replace(strAdminPasswordToUse, "????????"), iCustomEventLogID_Ex.DontCare_UseDefault);
            else
                LogMessageFatal(strMessageInfo, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        #endregion
        #region Logging - With Event Log ID
        /// <summary>
        /// Logs a message with the Debug Log-level and an Event Log ID.
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageDebug(string strMessageInfo, iCustomEventLogID_Ex iEventLogID)
        {
            // Returns before the message is touched when configuration never ran. Callers
            // therefore get no error, and nothing is written at all.
            if (bLoggingAvailable == false) return;

            string strCleanMessageInfo = strMessageInfo;
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                strCleanMessageInfo = strMessageInfo.Replace(strAdminPasswordToUse, "????????");
            try
            {
                // EventID lives in log4net's per-thread context, so it is set right before each
                // write on the calling thread. A layout that reads it sees the value from the
                // latest call on that thread.
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                // Any logging exception is swallowed so that a failing appender never breaks the
                // caller.
                if (Logger_LogFile.IsDebugEnabled == true) Logger_LogFile.Debug(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Info Log-level and an Event Log ID.
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageInfo(string strMessageInfo, iCustomEventLogID_Ex iEventLogID)
        {
            if (bLoggingAvailable == false) return;
            string strCleanMessageInfo = strMessageInfo;
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                strCleanMessageInfo = strMessageInfo.Replace(strAdminPasswordToUse, "????????");
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_LogFile.IsInfoEnabled == true) Logger_LogFile.Info(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Warning Log-level and an Event Log ID.
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageWarning(string strMessageInfo, iCustomEventLogID_Ex iEventLogID)
        {
            if (bLoggingAvailable == false) return;
            string strCleanMessageInfo = strMessageInfo;
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                strCleanMessageInfo = strMessageInfo.Replace(strAdminPasswordToUse, "????????");
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_LogFile.IsWarnEnabled == true) Logger_LogFile.Warn(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Error Log-level and an Event Log ID.
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageError(string strMessageInfo, iCustomEventLogID_Ex iEventLogID)
        {
            if (bLoggingAvailable == false) return;
            string strCleanMessageInfo = strMessageInfo;
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                strCleanMessageInfo = strMessageInfo.Replace(strAdminPasswordToUse, "????????");
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_LogFile.IsErrorEnabled == true) Logger_LogFile.Error(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Fatal Log-level and an Event Log ID.
        /// </summary>
        /// <param name="strMessageInfo"></param>
        public static void LogMessageFatal(string strMessageInfo, iCustomEventLogID_Ex iEventLogID)
        {
            if (bLoggingAvailable == false) return;
            string strCleanMessageInfo = strMessageInfo;
            if (strMessageInfo.Contains(strAdminPasswordToUse) == true)
                strCleanMessageInfo = strMessageInfo.Replace(strAdminPasswordToUse, "????????");
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_LogFile.IsFatalEnabled == true) Logger_LogFile.Fatal(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        #endregion
        #region Logging To Event Log
        /// <summary>
        /// Logs a message with the Info Log-level and a custom Event Log ID.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="iEventLogID"></param>
        public static void CreateEventLogMessageInfo(string strMessage, iCustomEventLogID_Ex iEventLogID)
        {
            // Masks first, then writes the same text to the log file through LogMessageInfo, which
            // drops the given ID and uses DontCare_UseDefault. Only the event log entry below
            // carries iEventLogID.
            string strCleanMessageInfo = strMessage;
            if (strMessage.Contains(strAdminPasswordToUse) == true) strCleanMessageInfo = strMessage.Replace(strAdminPasswordToUse, "????????");
            LogMessageInfo(strCleanMessageInfo);
            // The file write above has its own guard, so this check is what keeps Logger_EventLog
            // from being used before InitLogging has succeeded.
            if (bLoggingAvailable == false) return;
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_EventLog.IsInfoEnabled == true) Logger_EventLog.Info(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Warning Log-level and a custom Event Log ID.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="iEventLogID"></param>
        public static void CreateEventLogMessageWarning(string strMessage, iCustomEventLogID_Ex iEventLogID)
        {
            // Same pattern as CreateEventLogMessageInfo: the file copy uses the default ID, and
            // the event log copy uses iEventLogID.
            string strCleanMessageInfo = strMessage;
            if (strMessage.Contains(strAdminPasswordToUse) == true) strCleanMessageInfo = strMessage.Replace(strAdminPasswordToUse, "????????");
            LogMessageWarning(strCleanMessageInfo);
            if (bLoggingAvailable == false) return;
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_EventLog.IsWarnEnabled == true) Logger_EventLog.Warn(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Error Log-level and a custom Event Log ID.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="iEventLogID"></param>
        public static void CreateEventLogMessageError(string strMessage, iCustomEventLogID_Ex iEventLogID)
        {
            // Same pattern as CreateEventLogMessageInfo at the Error level.
            string strCleanMessageInfo = strMessage;
            if (strMessage.Contains(strAdminPasswordToUse) == true) strCleanMessageInfo = strMessage.Replace(strAdminPasswordToUse, "????????");
            LogMessageError(strCleanMessageInfo);
            if (bLoggingAvailable == false) return;
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_EventLog.IsErrorEnabled == true) Logger_EventLog.Error(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Fatal Log-level and a custom Event Log ID.
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="iEventLogID"></param>
        public static void CreateEventLogMessageFatal(string strMessage, iCustomEventLogID_Ex iEventLogID)
        {
            // Same pattern as CreateEventLogMessageInfo at the Fatal level.
            string strCleanMessageInfo = strMessage;
            if (strMessage.Contains(strAdminPasswordToUse) == true) strCleanMessageInfo = strMessage.Replace(strAdminPasswordToUse, "????????");
            LogMessageFatal(strCleanMessageInfo);
            if (bLoggingAvailable == false) return;
            try
            {
                ThreadContext.Properties["EventID"] = (int)iEventLogID;
                if (Logger_EventLog.IsFatalEnabled == true) Logger_EventLog.Fatal(strCleanMessageInfo);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs a message with the Info Log-level and the default Event Log ID (DontCare_UseDefault)
        /// </summary>
        /// <param name="strMessage"></param>
        public static void CreateEventLogMessageInfo(string strMessage)
        {
            // Routes through the ID overload, so the message reaches both the file and the event
            // log.
            CreateEventLogMessageInfo(strMessage, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Warning Log-level and the default Event Log ID (DontCare_UseDefault)
        /// </summary>
        /// <param name="strMessage"></param>
        public static void CreateEventLogMessageWarning(string strMessage)
        {
            CreateEventLogMessageWarning(strMessage, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Error Log-level and the default Event Log ID (DontCare_UseDefault)
        /// </summary>
        /// <param name="strMessage"></param>
        public static void CreateEventLogMessageError(string strMessage)
        {
            CreateEventLogMessageError(strMessage, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        /// <summary>
        /// Logs a message with the Fatal Log-level and the default Event Log ID (DontCare_UseDefault)
        /// </summary>
        /// <param name="strMessage"></param>
        public static void CreateEventLogMessageFatal(string strMessage)
        {
            CreateEventLogMessageFatal(strMessage, iCustomEventLogID_Ex.DontCare_UseDefault);
        }
        #endregion
        #endregion //Ex Logging Functions

        #region CC_Logging_UserPassword_ScramblingAsNeeded
        /// <summary>
        /// The admin password that is masked out of every logged message.
        /// </summary>
        public static string strAdminPasswordToUse = LogMgr_Custom.strLOGON_CREDENTIALS___NEWPOS_ADMIN___PASSWORD_NEW;
        #endregion CC_Logging_UserPassword_ScramblingAsNeeded
    }
}
