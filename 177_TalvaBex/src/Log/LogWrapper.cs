/*
 * Static facade over a file logger. The logger and its FileLogImplement are created together on
 * first use, from FCUConfiguration's folder, file count and size and the executing assembly's
 * name. Every logging helper goes through LoggerInstance and adds a fixed prefix and level.
 * releaseLogFile drops the logger so that the next call builds a new one.
 */
using Encore.Log;
using TalvaBex.Command;
using TalvaBex.FCUConfig;
using System;
using System.Reflection;
using System.Text;

namespace TalvaBex.Log
{
    public class LogWrapper
    {
        static private Encore.Log.Logger _logger = null;
        /// <summary>
        /// Kept beside _logger so that disableLogging can reach the implementation; it is assigned
        /// only inside LoggerInstance.
        /// </summary>
        private static FileLogImplement imp;

        private static Logger LoggerInstance
        {
            get
            {
                if (_logger == null)
                {

                    string appName = Assembly.GetExecutingAssembly().GetName().Name;

                    imp = new FileLogImplement(FCUConfiguration.LogFolder, appName);
                    imp.maxLogfileCount = FCUConfiguration.LogCount;
                    imp.maxLogfileSize = FCUConfiguration.LogSize;

                        _logger = new Logger(imp, new DefaultLogFormatter());
                }
                return _logger;
            }
        }

        public static void logExeption(Exception e)
        {
           LoggerInstance.logExeption(LOG_LEVEL.ERROR,e);
        }

        /// <summary>
        /// Creates the logger first if no log call has done so yet.
        /// </summary>
        public static void disableLogging(bool value)
        {
            Logger logger = LoggerInstance;
            // The flag lives on imp, so a logger rebuilt after releaseLogFile starts again from
            // FileLogImplement's own default.
            imp.LogDisable = value;
        }

        public static void logExeption(string customMessage, Exception e)
        {
        }

        /// <summary>
        /// The level defaults to DEBUG, so the request, response, array, command and method helpers
        /// log at DEBUG, while logError uses WARN.
        /// </summary>
        public static void logMessage(String msg, LOG_LEVEL level = LOG_LEVEL.DEBUG  )
        {
            LoggerInstance.logMsg(level,msg);
        }
        internal static void logRequestMessage(string requestMessage)
        {
            string msg = "APP -> FCU " + requestMessage;
            logMessage(msg);
        }

        internal static void logResponseMsg(string responseMessage)
        {
            string msg = "FCU <- APP " + responseMessage;
            logMessage(msg);
        }

        public static void logError(string errorMessage)
        {
            string msg = "ERR: " + errorMessage;
            logMessage(msg, LOG_LEVEL.WARN);
        }

        internal static void logArray(string title, byte[] array)
        {
            // BitConverter.ToString renders {0x0A,0x1B} as "0A-1B"; a null array logs only the
            // title and the colon.
            string arrayStr = "";
            if (array != null)
                arrayStr = BitConverter.ToString(array);

            string msg = title + ":" +  arrayStr;
            logMessage(msg);

        }

        internal static void logArray(string title, byte[] array, int ofset, int len)
        {
            string arrayStr = "";
            if (array != null)
                arrayStr = BitConverter.ToString(array, ofset, len).Replace('-', ' ');

            string msg = title + ":" + arrayStr;
            logMessage(msg);
        }

        internal static void logCMD(string title, FPCommand fpCommand)
        {
            byte[] cmdArray = fpCommand.CmdData;
            string data = "";
            if (cmdArray != null)
                data = Encoding.GetEncoding(FCUConfig.FCUConfiguration.currentEncoding).GetString(cmdArray);

            string  cmdID = getCmdID(fpCommand.CmdId);
            logMessage(title + ",id=" + cmdID + ",data=" + data);

            // For ERR commands, the command's result code is also logged in hex.
            if (fpCommand.CmdId == (uint)FPCOMMAND_ID.ERR)
            {
                logMessage("Command has error, error=" + fpCommand.getCMDResult().ToString("X"));
            }
            
        }

        private static string getCmdID(uint cmdID)
        {
            // Only the low byte is tested, so 0x105 prints the name defined for 0x05 if there is
            // one; an undefined value prints the full number in hex, so 0x1A3 gives "1A3".
            if (System.Enum.IsDefined(typeof(FPCOMMAND_ID), (byte)cmdID))
            {
                return ((FPCOMMAND_ID)((byte)cmdID)).ToString();
            }
            else
            {
                return cmdID.ToString("X");            	
            }

        }

        internal static void logMethodStart(string methodName)
        {
           // A start entry is a blank line followed by "+name"; finish entries read
           // "[-name],value".
           logNewLine();
           logMessage("+"+methodName);
        }

        private static void logNewLine()
        {
            LoggerInstance.newLine();
        }

        internal static void logMethodFinish(string methodName, string returnVal)
        {
            logMessage("[-" + methodName + "],"+ returnVal);
        }

        internal static void logMethodEnd(string methodName, string returnVal)
        {
           
        }

        internal static void releaseLogFile()
        {
            // imp is left as it is; the next log call creates a fresh FileLogImplement and Logger.
            _logger = null;
        }
    }

   

}
