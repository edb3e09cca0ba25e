/*
 * Forwards text to a framework logger kept in static state. Init stores the logger, and each Write
 * passes the text as the only argument of a Logs id.
 */
namespace ZaldeVio.Plugin.US.Cashless30 {
    using ZaldeVio.Framework.Logging;

    public class MyLogger {
        private static ILogger log;
        private static bool initialized;

        public static void Init(ILogger log) {
            MyLogger.log = log;
            initialized = true;
        }

        public static void Write(string msg) {
            object[] args = new object[] { msg };
            // Messages written before Init are dropped.
            if (MyLogger.initialized) {
                MyLogger.log.Write(Logs.Info, args);
            }
        }

        public static void Write(LogLevel level, string msg) {
            object[] args = new object[] { msg };
            if (MyLogger.initialized) {
                MyLogger.log.Write((int)level, args);
            }
        }

        /// <summary>
        /// Values 1 to 4 equal the Logs ids, so Error casts to 3.
        /// </summary>
        public enum LogLevel {
            Info = 1,
            Warn,
            Error,
            Fatal
        }
    }
}
