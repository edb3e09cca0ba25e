/*
 * Builds and runs provisioning PowerShell scripts. Script text is wrapped between a header and a
 * footer. The header imports the Provisioning module, calls Begin-Provisioning with working,
 * utility and scripts paths, and sets a global error flag. The footer calls End-Provisioning.
 * RunPowerShellScriptHosted joins these parts and hands the result to a PowerShellHost. Two
 * helpers set the machine-wide execution policy in a throwaway runspace. The three
 * Result-returning methods catch exceptions, log them and return Success false with a user-facing
 * message.
 */
using System;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Text;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Shared.Scripting
{
    public static class PowerShellUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// GetWorkingDirectory is the executing assembly's folder, while the scripts path comes
        /// from the entry assembly and the utility path from the process current directory, so the
        /// three can differ.
        /// </summary>
        public static string PowerShellScriptHeader(bool hasErrorOccurred)
        {
            var header = new StringBuilder();

            header.AppendLine("# Script: Header \r\n");
            header.AppendLine(string.Format("Import-Module \"{0}\\Scripts\\Windows\\Provisioning.psm1\" -DisableNameChecking; ", CurrentWorkingDirectoryUtility.GetWorkingDirectory()));
            header.AppendLine(string.Format("Begin-Provisioning -workingPath \"{0}\" -utilityPath \"{1}\" -scriptsPath \"{2}\"",
                                            CurrentWorkingDirectoryUtility.GetWorkingDirectory(), PowerShellUtilityPath, PowerShellScriptsPath));
            // A bool concatenates as True or False, so this line becomes $global:hasErrorOccured =
            // $True or = $False, which PowerShell reads as its boolean constants.
            header.AppendLine("$global:hasErrorOccured = $" + hasErrorOccurred);

            return header.ToString();
        }

        public static string PowerShellScriptFooter
        {
            get
            {
                var footer = new StringBuilder();

                footer.AppendLine(@"# Script: Footer");
                footer.AppendLine("");
                footer.AppendLine(@"End-Provisioning");

                return footer.ToString();
            }
        }

        /// <summary>
        /// Built from Environment.CurrentDirectory, so it follows any change to the process's
        /// current directory made before the header is generated.
        /// </summary>
        private static string PowerShellUtilityPath
        {
            get { return Environment.CurrentDirectory + @"\LorreVex.Provisioning.Windows.Shared.dll"; }
        }

        /// <summary>
        /// Combines the entry assembly's directory with Scripts\Windows; for an exe in C:\App this
        /// gives C:\App\Scripts\Windows.
        /// </summary>
        private static string PowerShellScriptsPath
        {
            get { return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), @"Scripts\Windows"); }
        }

        /// <summary>
        /// Sets the LocalMachine policy to Unrestricted, and -Force suppresses the confirmation
        /// prompt. Any exception is logged and turned into a failed Result.
        /// </summary>
        public static Result SetExecutionPolicyUnrestricted()
        {
            try
            {
                // Each call opens a fresh runspace and disposes it together with the PowerShell
                // instance, so nothing but the policy change outlasts the call.
                using (var runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();
                    using (var pipeline = System.Management.Automation.PowerShell.Create())
                    {
                        pipeline.Runspace = runspace;
                        var command = new Command("Set-ExecutionPolicy");
                        command.Parameters.Add("-ExecutionPolicy", "Unrestricted");
                        command.Parameters.Add("-Scope", "LocalMachine");
                        command.Parameters.Add("-Force");
                        pipeline.Commands.AddCommand(command);
                        pipeline.Invoke();

                        return new Result
                            {
                                Success = true,
                                ErrorMessage = string.Empty
                            };
                    }
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception setting PowerShell execution policy to unrestricted: {0}", e);

                return new Result
                    {
                        Success = false,
                        ErrorMessage = "Could not set the PowerShell execution policy to allow running scripts."
                    };
            }
        }

        /// <summary>
        /// Same sequence as the Unrestricted variant but with Bypass, under which PowerShell blocks
        /// nothing and shows no warnings.
        /// </summary>
        public static Result SetExecutionPolicyBypass()
        {
            try
            {
                using (var runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();
                    using (var pipeline = System.Management.Automation.PowerShell.Create())
                    {
                        pipeline.Runspace = runspace;
                        var command = new Command("Set-ExecutionPolicy");
                        command.Parameters.Add("-ExecutionPolicy", "Bypass");
                        command.Parameters.Add("-Scope", "LocalMachine");
                        command.Parameters.Add("-Force");
                        pipeline.Commands.AddCommand(command);
                        pipeline.Invoke();

                        return new Result
                            {
                                Success = true,
                                ErrorMessage = string.Empty
                            };
                    }
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception setting PowerShell execution policy to Bypass: {0}", e);

                return new Result
                    {
                        Success = false,
                        ErrorMessage = "Could not set the PowerShell execution policy to allow running scripts over network."
                    };
            }
        }

        /// <summary>
        /// The script is header, contents and footer separated by newlines. The host's Result is
        /// returned as is; only exceptions thrown while building or running it are converted here.
        /// </summary>
        public static Result RunPowerShellScriptHosted(string scriptContents, bool hasErrorOccurred, bool createNoWindow, IProgressProvider progressProvider)
        {
            try
            {
                var script = PowerShellScriptHeader(hasErrorOccurred) + Environment.NewLine +
                             scriptContents + Environment.NewLine + PowerShellScriptFooter;

                // A new host is created for each script and given the caller's progress provider.
                var host = new PowerShellHost(progressProvider);

                return host.RunScript(script);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception running a hosted PowerShell script: {0}", e);

                return new Result
                {
                    Success = false,
                    ErrorMessage = "Error running PowerShell. Please see log for details."
                };
            }
        }
    }
}
