namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem
{
    using System;
    using System.Linq;
    using System.Text;
    using BribeRix.Provisioning.Portable.Core;
    using BribeRix.Provisioning.Portable.Core.Xml;
    using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Dropdown;
    using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml;
    using BribeRix.Provisioning.Windows.Shared.Scripting;
    using BribeRix.Provisioning.Windows.Shared.Util;
    using PowermodeDropdown = BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Dropdown.PowermodeDropdown;

    /// <summary>
    /// This class handles the scripting of the plugin
    /// </summary>
    public class OperatingSystemScripter : PowerShellScripter<Xml.OperatingSystem>
    {
        /// <summary>
        /// Generates the script.
        /// </summary>
        /// <param name="operatingSystem">The plugin profile.</param>
        /// <param name="sharedData">Reference to the shared E2E profile data.</param>
        /// <returns>The PowerShell script</returns>
        protected override string GenerateScript(Xml.OperatingSystem operatingSystem, Shared sharedData)
        {
            // The profile's Activation, PowerScheme, TimeZone, Wallpaper and Screens must be
            // non-null, because they are dereferenced without checks. Only ScreenSaver is
            // null-checked.
            var retStr = new StringBuilder();

            retStr.AppendLine("");
            retStr.AppendLine("# Script: Operating System");
            retStr.AppendLine("");
            retStr.AppendLine("Write-Host \"Executing Plugin 'OperatingSystem'......\"");
            // The key "OS" matches OperatingSystemPlugin.GetDisplayName. Every emitted cmdlet that
            // takes -isCritical gets the same flag.
            string isCritical = "$false";
            if (StoreControllerUtility.pluginCritical.Contains("OS"))
            {
                isCritical = "$true";
            }

            // Activation:
            // 1. If only a Product key is given, set it to the OS (call the generated Set-ActivationByKey with an activation key)
            // 2. If Activation Server and Port are given as well, set the OS to point to this specific activation server (call the generated Set-ActivationByKMS)

            if (string.IsNullOrEmpty(operatingSystem.Activation.KmsServer) && string.IsNullOrEmpty(operatingSystem.Activation.KmsPort) && !string.IsNullOrEmpty(operatingSystem.Activation.WindowsActivationKey))
            {
                retStr.AppendLine(string.Format("Set-ActivationByKey -Productkey \"{0}\" -isCritical {1}", EscapeForPowerShell(operatingSystem.Activation.WindowsActivationKey), isCritical));
            }
            else if (!string.IsNullOrEmpty(operatingSystem.Activation.KmsServer) && !string.IsNullOrEmpty(operatingSystem.Activation.KmsPort) && !string.IsNullOrEmpty(operatingSystem.Activation.WindowsActivationKey))
            {
                // Key only gives Set-ActivationByKey. Key, server and port give
                // Set-ActivationByKMS. Any other mix, such as a server without a port or no key,
                // emits no activation line.
                retStr.AppendLine(string.Format("Set-ActivationByKMS -Productkey \"{0}\" -kms \"{1}\" -kmsPort \"{2}\" -isCritical {3}", EscapeForPowerShell(operatingSystem.Activation.WindowsActivationKey), EscapeForPowerShell(operatingSystem.Activation.KmsServer), EscapeForPowerShell(operatingSystem.Activation.KmsPort), isCritical));
            }

            //Screensaver
            if (operatingSystem.ScreenSaver != null && !string.IsNullOrEmpty(operatingSystem.ScreenSaver.ScreenSaverPath))
            {
                // The timeout is entered in minutes and passed in seconds, so 10 becomes 600.
                retStr.AppendLine(string.Format("Set-ScreenSaver -screenSaverName \"{0}\" -screenSaverDelay \"{1}\" -isCritical {2}", EscapeForPowerShell(operatingSystem.ScreenSaver.ScreenSaverPath), operatingSystem.ScreenSaver.ScreenSaverTimeout * 60, isCritical));
            }

            // PowerMode
            if (string.Equals(operatingSystem.PowerScheme.Scheme, "afd98703-378a-4b5d-8cbc-b74d05b149e6", StringComparison.InvariantCultureIgnoreCase))
            {
                // For this one scheme id, Create-PowerPlan is emitted ahead of Set-PowerScheme, so
                // the plan step runs first on the target.
                retStr.AppendLine(string.Format("Create-PowerPlan -powerPlanPath \"{0}\" -isCritical {1}", PowerScheme.PowerPlanPath, isCritical));
            }
            // A blank scheme emits only a warning, and the script continues.
            if (!string.IsNullOrWhiteSpace(operatingSystem.PowerScheme.Scheme))
            {
                retStr.AppendLine(string.Format("Set-PowerScheme -powerPlan \"{0}\" -isCritical {1}", EscapeForPowerShell(operatingSystem.PowerScheme.Scheme), isCritical));
            }
            else
            {
                retStr.AppendLine("Write-Warning \"No power scheme was chosen. Please review the power scheme dropdown entries for the OS tab in the dropdown editor and ensure that they have the correct values.\"");
            }

            // Display
            
            // Enable or disable extension before changing any display settings
            foreach (Screen screenSetting in operatingSystem.Screens)
            {
                Screen screen = screenSetting;
                // Extend-Display is written for every entry, including ones with no monitor. All
                // of these lines come before any Set-ScreenConfig.
                retStr.AppendLine(string.Format("Extend-Display -ExtendDisplay {0}", screen.ExtendDisplay ? "$true" : "$false"));
            }

            // Configure all screens
            foreach (Screen screenSetting in operatingSystem.Screens)
            {
                Screen screen = screenSetting;
                // Check that a monitor has been assigned to this setting.
                if (string.IsNullOrWhiteSpace(screen.ScreenName))
                {
                    retStr.AppendLine(string.Format("Write-Warning \"Display settings ({0}x{1}, orientation {2}) are not assigned to any monitor and will be skipped. Verify that all display settings entries are assigned to a monitor.\"", screen.HorizontalResolution, screen.VerticalResolution, screen.Orientation));
                    continue;
                }

                // Generate Apply Script
                int numberOfMonitors = System.Windows.Forms.Screen.AllScreens.Count();
                // Screen.AllScreens counts the monitors of the machine generating the script. With
                // exactly one, DuplicateDisplay is passed as $false.
                string applyEnabled = "$true";
                if (numberOfMonitors == 1)
                {
                    // If there is only one monitor, the display cannot be duplicated.
                    applyEnabled = "$false";
                }
                // If ScreenName contains ':', only the part before the last one is sent, so
                // "A:B:C" gives "A:B". A primary screen always gets position 0,0 whatever its
                // offsets are.
                retStr.AppendLine(string.Format("Set-ScreenConfig -HorizontalResolution {0} -VerticalResolution {1} -PositionX {6} -PositionY {7} -Orientation {2} -ColorDepth {3} -Frequency {4} -MonitorName \"{5}\" -IsPrimary \"{8}\" -ExtendDisplay {9} -MakePrimary {10} -DuplicateDisplay {11}", screen.HorizontalResolution, screen.VerticalResolution, screen.Orientation, screen.ColorDepth, screen.Frequency, EscapeForPowerShell(screen.ScreenName.Contains(":") ? screen.ScreenName.Substring(0, screen.ScreenName.LastIndexOf(":")) : screen.ScreenName), screen.IsPrimary ? 0 : screen.OffsetX, screen.IsPrimary ? 0 : screen.OffsetY, screen.IsPrimary ? "-Primary" : string.Empty, screen.ExtendDisplay ? "$true" : "$false", screen.MakePrimary ? "$true" : "$false", applyEnabled));
            }

            // Apply all new settings at once
            if (operatingSystem.Screens.Any(s => !string.IsNullOrWhiteSpace(s.ScreenName)))
            {
                // This is emitted only when at least one Set-ScreenConfig line was written above.
                retStr.AppendLine("Apply-ScreenConfig");
            }

            // TimeZone
            retStr.AppendLine(string.Format("Set-TimeZone -timezone \"{0}\" -dst {1} -isCritical {2}", EscapeForPowerShell(operatingSystem.TimeZone.Name ?? string.Empty), operatingSystem.TimeZone.DisableDaylightSavings ? 0 : 1, isCritical));

            // Wallpaper
            if (!(string.IsNullOrEmpty(operatingSystem.Wallpaper.WallpaperPath)))
            {
                retStr.AppendLine(string.Format("Set-Wallpaper -wallpaper \"{0}\" -isCritical {1}", EscapeForPowerShell(operatingSystem.Wallpaper.WallpaperPath), isCritical));
            }

            // VNC
            retStr.AppendLine(string.Format("Enable-VNC -enable {0} -isCritical {1}", operatingSystem.EnableVNC ? 1 : 0, isCritical));

            retStr.AppendLine("Write-Host \"******************************************\"");

            return retStr.ToString();
        }

        /// <summary>
        /// Escapes a value so that it stays literal inside a double-quoted PowerShell string.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeForPowerShell(string value)
        {
            // A null result is formatted by string.Format as an empty string.
            if (value == null)
            {
                return null;
            }

            var escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // Backtick, '$' and '"' are special inside a double-quoted PowerShell string, and
                // PowerShell also treats the curly quotes U+201C to U+201E as double quotes. Each
                // one gets a backtick prefix, so a"b$c becomes a`"b`$c.
                if (c == '`' || c == '"' || c == '$' || c == '\u201C' || c == '\u201D' || c == '\u201E')
                {
                    escaped.Append('`');
                }

                escaped.Append(c);
            }

            return escaped.ToString();
        }
    }
}
