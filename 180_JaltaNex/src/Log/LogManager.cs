/*
 * Singleton logger for the application that forwards messages and exceptions to a file logger
 * built once in its constructor.
 */
using System;
using Encore.Log;
using System.IO;

namespace JaltaNex.Log
{
    public class LogManager : ILogBase
    {
        private static LogManager _instance;
        public static LogManager Instance
        {
            get
            {
                if(_instance == null)
                    _instance = new LogManager();
                return _instance;
            }
        }

        private ILogBase logger;
        public LogManager()
        {
            FileLogImplement impl = new FileLogImplement();
            // Logs go to a log folder under the application's current directory, in a file named
            // after the running AppDomain without its extension, so a domain named App.exe writes
            // to App.
            impl.LogFolder = Path.Combine( Application.getCurrentDirectory(),"log");
            impl.LogFileName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            Encore.Log.Logger _logger = new Encore.Log.Logger(impl, new DefaultLogFormatter());
            logger = _logger;
        }

        public void logExeption(LOG_LEVEL level, string customMessage,Exception e)
        {
            logger.logExeption(level, e);
        }

        /// <summary>
        /// Passes the exception and level straight through to the file logger built in the
        /// constructor.
        /// </summary>
        public void logExeption(LOG_LEVEL level, Exception e)
        {
            logger.logExeption(level, e);
        }

        public void logMsg(LOG_LEVEL level, string msg)
        {
            logger.logMsg(level, msg);
        }

        public void newLine()
        {
            logger.newLine();
        }
    }
}
