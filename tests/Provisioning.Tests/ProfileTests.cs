using System.Collections.Generic;
using System.IO;
using System.Linq;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml;
using BribeRix.Provisioning.Windows.Plugins.Applications;
using BribeRix.Provisioning.Windows.Plugins.BackUp;
using BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown;
using BribeRix.Provisioning.Windows.Plugins.LegacyStaging;
using BribeRix.Provisioning.Windows.Plugins.MarketHooks;
using BribeRix.Provisioning.Windows.Plugins.Networking;
using BribeRix.Provisioning.Windows.Plugins.OperatingSystem;
using BribeRix.Provisioning.Windows.Plugins.Security;
using BribeRix.Provisioning.Windows.Plugins.User;
using BribeRix.Provisioning.Windows.Plugins.VirtualSwitches;
using BribeRix.Provisioning.Windows.Plugins.WindowsUpdate;
using BribeRix.Provisioning.Windows.Plugins.Wireless;
using BribeRix.Provisioning.Windows.Shared.Util;
using Xunit;

namespace Provisioning.Tests
{
    public class ProfileTests
    {
        private const string ProfileXml =
            "<profile>" +
            "<wireless path=\"LorreVex.Provisioning.Windows.Plugins.Wireless.dll\" position=\"2\" critical=\"true\"><connect>true</connect><wirelessNetwork>Store</wirelessNetwork></wireless>" +
            "<activeDirectoryWorkgroup path=\"LorreVex.Provisioning.Windows.Plugins.ActiveDirectory.dll\" position=\"1\" critical=\"false\"><ad><domain>corp.local</domain><useActiveDirectory>true</useActiveDirectory></ad></activeDirectoryWorkgroup>" +
            "<shared><countryCode>NZ</countryCode><storeNumber>42</storeNumber></shared>" +
            "</profile>";

        private static readonly IPlugin[] Installed = { new ActiveDirectoryPlugin(), new WirelessPlugin() };

        [Fact]
        public void LoadProfile_ReadsSharedSectionAndPluginsInRunOrder()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, ProfileXml);

            var result = Profiles.LoadProfile(file, Installed);

            Assert.True(result.Success, result.ErrorMessage);
            Assert.Equal("42", result.Data.SharedData.StoreNumber);
            Assert.Equal(file, result.Data.SharedData.Filename);
            Assert.Equal(new[] { "Active Directory", "Wireless" }, result.Data.Plugins.Select(p => p.Name));
            Assert.Equal("corp.local", ((ActiveDirectoryWorkgroup)result.Data.Plugins[0].Profile).ActiveDirectory.DomainName);
            Assert.True(result.Data.Plugins[1].IsCritical);
        }

        [Fact]
        public void SaveProfile_WritesAProfileThatLoadsBack()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, ProfileXml);
            var loaded = Profiles.LoadProfile(file, Installed).Data;
            var saved = Path.GetTempFileName();

            var result = Profiles.SaveProfile(saved, loaded.Plugins, loaded.SharedData);

            Assert.True(result.Success, result.ErrorMessage);
            var reloaded = Profiles.LoadProfile(saved, Installed);
            Assert.True(reloaded.Success, reloaded.ErrorMessage);
            Assert.Equal("NZ", reloaded.Data.SharedData.CountryCode);
            Assert.Equal(new[] { 1, 2 }, reloaded.Data.Plugins.Select(p => p.Position));
        }

        [Fact]
        public void LoadProfile_FailsWhenAPluginOfTheProfileIsNotInstalled()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, ProfileXml);

            var result = Profiles.LoadProfile(file, new IPlugin[] { new ActiveDirectoryPlugin() });

            Assert.False(result.Success);
            Assert.Contains("Wireless.dll", result.ErrorMessage);
        }

        public static IEnumerable<object[]> AllPlugins()
        {
            return new IPlugin[]
            {
                new ActiveDirectoryPlugin(), new ApplicationsPlugin(), new BackUpPlugin(), new EmbeddedLockdownPlugin(),
                new LegacyStagingPlugin(), new MarketHooksPlugin(), new NetworkingPlugin(), new OperatingSystemPlugin(),
                new SecurityPlugin(), new UserPlugin(), new VirtualSwitchesPlugin(), new WindowsUpdatePlugin(), new WirelessPlugin()
            }.Select(p => new object[] { p });
        }

        [Theory]
        [MemberData(nameof(AllPlugins))]
        public void EachPluginSection_IsWrittenAndReadBack(IPlugin plugin)
        {
            var serializer = plugin.GetSerializer();
            var written = serializer.Serialize(plugin.CreateEmptyProfile());
            Assert.True(written.Success, written.ErrorMessage);

            var read = serializer.Deserialize(written.Data);

            Assert.True(read.Success, read.ErrorMessage);
            Assert.Equal(plugin.GetAssemblyName() + ".dll", ((BribeRix.Provisioning.Portable.Core.Xml.ActivePlugin)read.Data).Path);
            Assert.Equal(written.Data, serializer.Serialize(read.Data).Data);
        }
    }
}
