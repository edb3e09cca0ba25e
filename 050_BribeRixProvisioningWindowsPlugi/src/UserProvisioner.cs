/*
 * Runs the post-provisioning step for the Users plugin. It casts the profile, asks a new
 * UserScripter for the post script that sets auto-logon, and runs that script through the hosted
 * PowerShell runner, passing on the same error flag, silent flag and progress provider. The main
 * provisioning path is inherited from PowerShellProvisioner<UserScripter>. Any exception,
 * including one for a wrong profile type, is logged and turned into a generic failed Result.
 */
using System;
using System.Reflection;
using System.Security.Principal;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using BribeRix.Provisioning.Windows.Shared.Util;
using log4net;

namespace BribeRix.Provisioning.Windows.Plugins.User
{
    public class UserProvisioner : PowerShellProvisioner<UserScripter>, IPostProvisioner
    {
        readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Result PostProvision(object profile, bool hasProvisioningErrorOccurred, bool silent, IProgressProvider progressProvider)
        {
            try
            {
                Xml.Users userProfile = profile as Xml.Users;

                if (userProfile == null)
                {
                    throw new ArgumentException("Profile object was not a 'Users' profile.");
                }

                var scripter = new UserScripter();
                Result<string> scriptResult = scripter.PostScript(userProfile, hasProvisioningErrorOccurred,silent);

                // A failed script result is returned as it is, so its ErrorMessage reaches the
                // caller and no PowerShell is run.
                if (!scriptResult.Success)
                {
                    return scriptResult;
                }

                return PowerShellUtility.RunPowerShellScriptHosted(scriptResult.Data, hasProvisioningErrorOccurred, silent, progressProvider);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception doing Windows provisioning: {0}", ex);
                // The caller only sees a generic message, while the full exception text goes to
                // the log.
                return new Result { Success = false, ErrorMessage = "Error provisioning the machine. Please see log for details." };
            }
        }
    }
}
