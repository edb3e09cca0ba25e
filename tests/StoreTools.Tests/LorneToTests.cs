using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace StoreTools.Tests
{
    public class LorneToTests
    {
        [Fact]
        public void WritesTheStoreServerAddressIntoLorbeTecConfig()
        {
            string dir = TestDir.Create("lorneto");
            string posDb = Path.Combine(dir, "_POS01_pos-db.xml");
            File.WriteAllText(posDb, "<PosDb><Data><![CDATA[<Store><StoreConfiguration ipBase=\"127.0.0\" /></Store>]]></Data></PosDb>");
            string config = Path.Combine(dir, "LorbeTec.exe.config");
            File.WriteAllText(config, File.ReadAllText(TestDir.Built("LorbeTec.exe.config")).Replace("<value>127.0.0.1</value>", "<value></value>"));

            // The program's root paths (/NewPos61/..., /LorbeTec/...) are pointed at the test folder.
            Assembly lorneTo = Assembly.LoadFrom(TestDir.Built("LorneTo.exe"));
            System.Type manager = lorneTo.GetType("LorneTo.ControlManager");
            manager.GetField("posDbXmlPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, posDb);
            manager.GetField("ExeConfigPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, config);
            manager.GetMethod("run").Invoke(System.Activator.CreateInstance(manager, true), null);

            var doc = new XmlDocument();
            doc.Load(config);
            Assert.Equal("127.0.0.1", doc.SelectSingleNode("//setting[@name='ServerServiceIP']/value").InnerText);
        }
    }
}
