using System;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;

namespace BribeRix.Provisioning.Windows.Shared.Scripting
{
    /// <summary>
    /// Base of the plugin scripters: checks the profile type and hands it to GenerateScript.
    /// </summary>
    public abstract class PowerShellScripter<T> : IScripter where T : class
    {
        public Result<string> Script(object profile, Portable.Core.Xml.Shared shared)
        {
            try
            {
                var typedProfile = profile as T;
                if (typedProfile == null)
                {
                    return new Result<string> { Success = false, ErrorMessage = string.Format("Profile is not a {0}.", typeof(T).Name), Data = string.Empty };
                }

                return new Result<string> { Success = true, ErrorMessage = string.Empty, Data = GenerateScript(typedProfile, shared) };
            }
            catch (Exception e)
            {
                return new Result<string> { Success = false, ErrorMessage = string.Format("Exception generating script: {0}", e), Data = string.Empty };
            }
        }

        protected abstract string GenerateScript(T profile, Portable.Core.Xml.Shared shared);
    }

    /// <summary>
    /// Base of the plugin provisioners: runs the scripter's script in the hosted PowerShell.
    /// </summary>
    public class PowerShellProvisioner<TScripter> : IProvisioner where TScripter : IScripter, new()
    {
        public Result Provision(object profile, Portable.Core.Xml.Shared shared, bool hasProvisioningErrorOccurred, bool silent, IProgressProvider progressProvider)
        {
            var script = new TScripter().Script(profile, shared);
            if (!script.Success)
            {
                return script;
            }

            return PowerShellUtility.RunPowerShellScriptHosted(script.Data, hasProvisioningErrorOccurred, silent, progressProvider);
        }
    }
}
