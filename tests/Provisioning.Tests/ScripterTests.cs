using System.IO;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml;
using BribeRix.Provisioning.Windows.Plugins.Applications;
using BribeRix.Provisioning.Windows.Plugins.Networking;
using BribeRix.Provisioning.Windows.Plugins.Networking.Xml;
using BribeRix.Provisioning.Windows.Plugins.OperatingSystem;
using BribeRix.Provisioning.Windows.Plugins.User;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate;
using BribeRix.Provisioning.Windows.Plugins.Wireless;
using Xunit;
using AppXml = BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using OsXml = BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml;
using UserXml = BribeRix.Provisioning.Windows.Plugins.User.Xml;

namespace Provisioning.Tests
{
    public class ScripterTests
    {
        private static Shared SharedData()
        {
            var shared = new Shared { StoreControllerIp = "127.0.0.1" };
            shared.DomainCredentials.UserName = "joiner";
            shared.DomainCredentials.Password = "ENC";
            shared.DomainCredentials.IsPasswordEncrypted = true;
            return shared;
        }

        private static string Script(BribeRix.Provisioning.Portable.Core.Interfaces.IScripter scripter, object profile)
        {
            var result = scripter.Script(profile, SharedData());
            Assert.True(result.Success, result.ErrorMessage);
            return result.Data;
        }

        [Fact]
        public void ActiveDirectory_JoinsTheDomainOrTheWorkgroup()
        {
            var profile = new ActiveDirectoryWorkgroup();
            profile.ActiveDirectory.UseActiveDirectory = true;
            profile.ActiveDirectory.DomainName = "corp.local";
            profile.ActiveDirectory.OuPath = "OU=$Stores";

            Assert.Contains("Set-ADJoin -newDomainName \"corp.local\" -ouPath \"OU=`$Stores\" -domainUsername \"joiner\" -password \"ENC\" -isCritical $false",
                Script(new ActiveDirectoryScripter(), profile));

            profile.ActiveDirectory.UseActiveDirectory = false;
            profile.Workgroup.Name = "SHOP";
            Assert.Contains("Set-Workgroup -workGroupName \"SHOP\"", Script(new ActiveDirectoryScripter(), profile));
        }

        [Fact]
        public void ActiveDirectory_WithoutDomainName_WritesAnErrorInsteadOfAJoin()
        {
            var profile = new ActiveDirectoryWorkgroup();
            profile.ActiveDirectory.UseActiveDirectory = true;

            var script = Script(new ActiveDirectoryScripter(), profile);

            Assert.DoesNotContain("Set-ADJoin", script);
            Assert.Contains("Write-Error", script);
        }

        [Fact]
        public void Applications_InstallsTheChosenInstallerFoundInThePrimaryFolder_AndReportsMissingOnes()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "pos.msi"), string.Empty);
            var profile = new AppXml.Applications();
            profile.Directories.Primary = folder;
            profile.Apps.Add(new AppXml.Application { Filename = "pos.msi", Order = 1, ShouldInstall = true });
            profile.Apps.Add(new AppXml.Application { Filename = "gone.exe", Order = 2, ShouldInstall = true });

            var script = Script(new ApplicationsScripter(), profile);

            Assert.Contains(string.Format("Run-Installer -filename \"{0}\" -username \"\" -password \"\" -isCritical $false", Path.Combine(folder, "pos.msi")), script);
            Assert.Contains("Cannot find installer 'gone.exe'", script);
        }

        [Fact]
        public void Networking_SetsAStaticAddressPerNamedNic()
        {
            var profile = new Networking();
            profile.Nics.Add(new Nic { NicName = "Ethernet", IpAddress = "10.0.0.5", NetworkSubnet = "255.255.255.0", DefaultGateway = "10.0.0.1", DnsPrimary = "10.0.0.2", DnsSecondary = "10.0.0.3", DnsSuffix = "store.local" });

            Assert.Contains("Set-IP -ipAddress \"10.0.0.5\" -defaultGateway \"10.0.0.1\" -dnsAddresses \"10.0.0.2,10.0.0.3\" -networkSubnet \"255.255.255.0\" -dnsSuffix \"store.local\" -nicName \"Ethernet\" -enableDHCP 0 -isCritical $false -storeIP \"127.0.0.1\"",
                Script(new NetworkingScripter(), profile));
        }

        [Fact]
        public void OperatingSystem_ConfiguresAScreenWhoseNameHasNoColon()
        {
            var profile = new OsXml.OperatingSystem();
            profile.Screens.Add(new OsXml.Screen { ScreenName = "Front display", HorizontalResolution = 1024, VerticalResolution = 768 });

            Assert.Contains("-MonitorName \"Front display\"", Script(new OperatingSystemScripter(), profile));
        }

        [Fact]
        public void Users_RemovesAutoLogonFromUsersNotMarkedForIt()
        {
            var profile = new UserXml.Users();
            profile.UserList.Add(new UserXml.User { Name = "Clerk", Type = "User" });

            Assert.Contains("Remove-AutoLogon -username \"Clerk\" -isCritical $false", Script(new UserScripter(), profile));
            Assert.Contains("No auto-logon user specified.", new UserScripter().PostScript(profile, false, true).Data);
        }

        [Fact]
        public void WindowsUpdate_InstallsOnlyTheChosenKindOfUpdates()
        {
            var profile = new BribeRix.Provisioning.Windows.Plugins.WindowsUpdate.Xml.WindowsUpdate { EnableAutoUpdate = true, WindowsHttpProxy = "proxy:8080", InstallRecommendedUpdates = true, InstallDriverUpdates = true };

            var script = Script(new WindowsUpdateScripter(), profile);

            Assert.Contains("Set-AutomaticUpdates -enable 1 -isCritical $false", script);
            Assert.Contains("Set-WinHTTPProxyServer -proxyServer 'proxy:8080'", script);
            Assert.Contains("Get-WUInstall -UpdateType 'Driver'", script);
        }

        [Fact]
        public void Wireless_ConnectsWithThePreSharedKey()
        {
            var profile = new BribeRix.Provisioning.Windows.Plugins.Wireless.Xml.Wireless { ConnectToWireless = true, WirelessNetworkName = "Store", WirelessNetworkKey = "KEY", Encryption = "WPA2-Personal", HiddenNetwork = true };

            Assert.Contains("Connect-WirelessPreSharedKey -ssid \"Store\" -key \"KEY\" -encryption \"AES\" -hidden \"true\" -isCritical $false",
                Script(new WirelessScripter(), profile));
        }

        [Fact]
        public void Wireless_ScriptedTwice_KeepsTheChosenEncryption()
        {
            var profile = new BribeRix.Provisioning.Windows.Plugins.Wireless.Xml.Wireless { ConnectToWireless = true, WirelessNetworkName = "Store", WirelessNetworkKey = "KEY", Encryption = "WPA2-Personal" };

            Script(new WirelessScripter(), profile);

            Assert.Contains("-encryption \"AES\"", Script(new WirelessScripter(), profile));
            Assert.Equal("WPA2-Personal", profile.Encryption);
        }
    }
}
