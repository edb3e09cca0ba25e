// Stand-in for Enterprise Library 5 Logging: the base class of custom trace listeners (a TraceListener
// with the formatter of its configuration) and the configuration element type named by their attribute.
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
	public abstract class CustomTraceListener : TraceListener
	{
		public ILogFormatter Formatter { get; set; }
	}
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
	public class CustomTraceListenerData
	{
	}
}
