using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using SYROTO.NewPOS;
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Configuration.Core;
using Xunit;

namespace Syroto.Tests
{
    public class NewPosTests
    {
        // Frame: 7-char token, 8-char hex size (space padded), XML, 8-char hex CRC of the bytes before it.
        private static string Check(byte[] frame)
        {
            var text = Encoding.UTF8.GetString(frame);
            Assert.StartsWith("284F2C0", text);
            Assert.Equal(frame.Length, Convert.ToInt32(text.Substring(7, 8).Trim(), 16));
            var crc = new CRC32().GetCrc32(frame, frame.Length - 8);
            Assert.Equal(Convert.ToString(crc, 16).PadLeft(8, '0'), text.Substring(text.Length - 8));
            return text.Substring(15, text.Length - 23);
        }

        [Fact]
        public void Crc32GivesTheRegisterOfTheStandardCheckValue()
        {
            // CRC-32 of "123456789" is 0xCBF43926; the class returns it before the final inversion.
            Assert.Equal(~unchecked((int)0xCBF43926), new CRC32().GetCrc32(Encoding.ASCII.GetBytes("123456789"), 9));
        }

        [Fact]
        public void WorkflowMessageIsFramedWithSizeAndCrc()
        {
            var message = new WorkflowMessage("WF_SYROTO_UIInitialize");
            message.Parameters.Add("lang", "fr\u00e9");

            var body = Check(message.GetBytes());

            Assert.Equal(WorkflowMessage.XML_DECLARATION + "\n<Action type=\"WORKFLOW\" name=\"WF_SYROTO_UIInitialize\">\n"
                + "\t<Parameter name=\"lang\" value=\"fr\u00e9\"/>\n</Action>\n", body);
            Assert.Equal("<Action type=\"CONFIGURATION\" name=\"X\"/>\n",
                Check(new WorkflowMessage("X", WorkflowType.CONFIGURATION).GetBytes()).Substring(WorkflowMessage.XML_DECLARATION.Length + 1));
        }

        [Fact]
        public void ValuesWithXmlCharactersStayTextInTheMessages()
        {
            var message = new WorkflowMessage("WF_X");
            message.Parameters.Add("name", "Tom & \"Jerry\" <3");
            var action = XElement.Parse(Check(message.GetBytes()).Substring(WorkflowMessage.XML_DECLARATION.Length + 1));
            Assert.Equal("Tom & \"Jerry\" <3", action.Element("Parameter").Attribute("value").Value);

            var response = XElement.Parse(Check(new EventQueryMessage(EventQueryType.DialogResponse, "7", "a<b").GetBytes()));
            Assert.Equal("a<b", response.Attribute("value").Value);
        }

        [Fact]
        public void ZeroPriceIsShownAndALanguageWithoutCountryIsTranslated()
        {
            Global.Session.Add("NumberFormatInfo", NumberFormatInfo.InvariantInfo);
            Global.Session.Add("CurrentLanguage", "pt");
            Global.Session.Add("DefaultLanguage", "en_US");
            Global.Session.Add("PosMessages_pt", new Dictionary<string, string> { { "WELCOME", "Bem-vindo" } });

            Assert.Equal(0m.ToString("C", NumberFormatInfo.InvariantInfo), FormatHelper.FormatCurrency("0"));
            Assert.Equal("", FormatHelper.FormatCurrency("0", true));
            Assert.Equal("Bem-vindo", FormatHelper.Translate_I18N("WELCOME"));
        }

        [Fact]
        public void EventQueryGoesToNewPosAndTheFramedReplyIsUnwrapped()
        {
            var listener = new TcpListener(IPAddress.Loopback, 48999);
            listener.Start();
            try
            {
                var server = Task.Run(() =>
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var buffer = new byte[4096];
                        int read = stream.Read(buffer, 0, buffer.Length);
                        var request = new byte[read];
                        Array.Copy(buffer, request, read);
                        var reply = new EventQueryMessage(EventQueryType.DialogResponse, "42", "yes").GetBytes();
                        stream.Write(reply, 0, reply.Length);
                        return Check(request);
                    }
                });

                var response = new SocketCommunication().QueryEvent(new EventQueryMessage(EventQueryType.Query));

                Assert.Equal("<Event name=\"QUERY_EVENT\"/>", server.Result);
                Assert.Equal("<Event name=\"DLG_RESPONSE\" id=\"42\" value=\"yes\"/>", response.Content);
            }
            finally { listener.Stop(); }

            Assert.Throws<Exception>(() => new EventResponseMessage("1234567        <Event/>00000000"));
            Assert.Throws<NotSupportedException>(() => new EventQueryMessage(EventQueryType.DialogResponse));
        }

        private sealed class SettingsDb : Db
        {
            public Dictionary<string, string> Values = new Dictionary<string, string>();
            public SettingsDb(string xml) : base(xml) { }
            public override Db Build()
            {
                foreach (var p in _xdoc.Descendants("Parameter"))
                    Values[DbUtils.RetrieveAttribute(p, "name", "?")] = DbUtils.RetrieveElement(p, "Value", "default");
                return this;
            }
        }

        [Fact]
        public void DbLoadsANewPosDataFile()
        {
            var path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, "<Store><Section><Parameter name=\"timeout\"><Value>30</Value></Parameter>"
                + "<Parameter name=\"color\"><Value></Value></Parameter><Parameter><Value>x</Value></Parameter></Section></Store>");
            try
            {
                var db = (SettingsDb)new SettingsDb(System.IO.File.ReadAllText(path)).Build();
                Assert.Equal("30", db.Values["timeout"]);
                Assert.Equal("default", db.Values["color"]);
                Assert.Equal("x", db.Values["?"]);
            }
            finally { System.IO.File.Delete(path); }

            Assert.Throws<ArgumentNullException>(() => new SettingsDb(""));
        }
    }
}
