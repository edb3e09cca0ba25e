using System.Collections.Generic;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// Progress of an automatic (silent) run: everything goes to the log and prompts take their
    /// default answer.
    /// </summary>
    public class SilentProgressProvider : IProgressProvider
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool RebootRequired { get; set; }

        public bool WaitToEnd { get; set; }

        public void AddSection(string name, string icon)
        {
            _log.InfoFormat("Section: {0}", name);
        }

        public void AddInfo(string message)
        {
            _log.Info(message);
        }

        public void AddWarning(string message)
        {
            _log.Warn(message);
        }

        public void AddError(string message, string details)
        {
            _log.ErrorFormat("{0} {1}", message, details);
        }

        public void AddProgress(long activityId, string activity, int percentComplete)
        {
            _log.DebugFormat("{0}: {1}%", activity, percentComplete);
        }

        public bool Prompt(string question)
        {
            _log.InfoFormat("Prompt answered yes (silent run): {0}", question);
            return true;
        }

        public int Prompt(string question, IDictionary<int, string> choices, int defaultChoice)
        {
            _log.InfoFormat("Prompt answered with the default (silent run): {0}", question);
            return defaultChoice;
        }

        public void Done()
        {
            _log.Info("Provisioning done.");
        }
    }
}
