using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tools.Tests
{
    public class ExeConfigControlTests
    {
        [Fact]
        public void Merges_the_runtime_supplement_into_npApp_config_once()
        {
            // The program names these root folders itself; other tests share /FisManTR, so only the files go afterwards.
            try
            {
                Directory.CreateDirectory("/Newpos61/bin");
                Directory.CreateDirectory("/FisManTR/config");
                File.WriteAllText("/Newpos61/bin/npApp.exe.config", "<configuration>\n  <appSettings />\n</configuration>\n");
                File.WriteAllText("/FisManTR/config/exeConfigControlFile.txt", "<runtime>\n  <gcServer enabled=\"true\" />\n</runtime>\n");

                Assert.Equal(0, Mono.Run("ExeConfigControl.exe"));
                Assert.Equal(0, Mono.Run("ExeConfigControl.exe"));

                var config = XDocument.Load("/Newpos61/bin/npApp.exe.config").Root;
                Assert.Equal(new[] { "appSettings", "runtime" }, config.Elements().Select(e => e.Name.LocalName));
                Assert.Equal("true", (string)config.Element("runtime").Element("gcServer").Attribute("enabled"));
            }
            finally
            {
                File.Delete("/Newpos61/bin/npApp.exe.config");
                File.Delete("/FisManTR/config/exeConfigControlFile.txt");
            }
        }
    }
}
