using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tools.Tests
{
    public class SlimNamesTests
    {
        [Fact]
        public void Keeps_only_the_en_US_names()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "slimNames-" + Path.GetRandomFileName())).FullName;
            var input = Path.Combine(dir, "names-db.xml");
            var output = Path.Combine(dir, "names-slim.xml");
            File.WriteAllText(input,
                "<NamesDb><Names id=\"1\">" +
                "<Language code=\"en_US\"><Name>Fries</Name></Language>" +
                "<Language code=\"de_DE\"><Name>Pommes</Name></Language>" +
                "<Language code=\"fr_FR\"><Name>Frites</Name></Language>" +
                "</Names></NamesDb>");

            Assert.Equal(0, Mono.Run("slimNames.exe", output, input));

            var languages = XDocument.Load(output).Descendants("Language").ToList();
            Assert.Equal(new[] { "en_US" }, languages.Select(l => (string)l.Attribute("code")));
            Assert.Equal("Fries", languages[0].Value);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void A_missing_input_or_argument_exits_with_1()
        {
            Assert.Equal(1, Mono.Run("slimNames.exe", Path.GetTempFileName(), "/nonexistent/names-db.xml"));
            Assert.Equal(1, Mono.Run("slimNames.exe"));
        }
    }
}
