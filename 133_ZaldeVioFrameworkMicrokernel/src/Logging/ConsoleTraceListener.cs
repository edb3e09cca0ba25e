/*
 * Enterprise Library trace listener that prints log output to the console. TraceData formats a
 * LogEntry with the configured Formatter when there is both an entry and a formatter, and
 * otherwise prints the object's ToString; both paths end in the WriteLine override.
 */
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Lets Enterprise Library logging configuration declare this listener through its custom trace
    /// listener data.
    /// </summary>
    [ConfigurationElementType(typeof (CustomTraceListenerData))]
    public class ConsoleTraceListener : CustomTraceListener
    {

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            var entry = data as LogEntry;
            if (entry != null && Formatter != null)
            {
                WriteLine(Formatter.Format(entry));
            }
            else
            {
                WriteLine(data.ToString());
            }
        }

        /// <summary>
        /// Both write overrides send text straight to the process console with no buffering of
        /// their own.
        /// </summary>
        public override void Write(string message)
        {
            System.Console.Write(message);
        }

        public override void WriteLine(string message)
        {
            System.Console.WriteLine( message );
        }

    }
}
