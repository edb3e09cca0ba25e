using System;
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.Scripting
{
    /// <summary>
    /// Runs a provisioning script in a hosted PowerShell and passes its output, warnings, errors
    /// and progress to the progress provider. A script asks for a reboot by setting
    /// $global:RebootRequired.
    /// </summary>
    public class PowerShellHost
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IProgressProvider _progressProvider;

        public PowerShellHost(IProgressProvider progressProvider)
        {
            _progressProvider = progressProvider;
        }

        public Result RunScript(string script)
        {
            using (var powerShell = System.Management.Automation.PowerShell.Create())
            {
                powerShell.Streams.Warning.DataAdded += (s, e) => _progressProvider.AddWarning(powerShell.Streams.Warning[e.Index].Message);
                powerShell.Streams.Error.DataAdded += (s, e) => _progressProvider.AddError(powerShell.Streams.Error[e.Index].ToString(), powerShell.Streams.Error[e.Index].ScriptStackTrace);
                powerShell.Streams.Information.DataAdded += (s, e) => _progressProvider.AddInfo(Convert.ToString(powerShell.Streams.Information[e.Index].MessageData));
                powerShell.Streams.Progress.DataAdded += (s, e) =>
                {
                    var record = powerShell.Streams.Progress[e.Index];
                    _progressProvider.AddProgress(record.ActivityId, record.Activity, record.PercentComplete);
                };

                powerShell.AddScript(script);
                foreach (var output in powerShell.Invoke())
                {
                    _progressProvider.AddInfo(Convert.ToString(output));
                }

                var reboot = powerShell.Runspace.SessionStateProxy.GetVariable("RebootRequired");
                if (reboot is bool && (bool)reboot)
                {
                    _progressProvider.RebootRequired = true;
                }

                if (powerShell.HadErrors)
                {
                    _log.Error("The provisioning script reported errors.");
                    return new Result { Success = false, ErrorMessage = "The provisioning script reported errors. See the progress list for details." };
                }

                return new Result { Success = true, ErrorMessage = string.Empty };
            }
        }
    }
}
