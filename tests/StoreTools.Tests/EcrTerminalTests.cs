using System;
using System.Text;
using BellaRen;
using EcrTerminal;
using Xunit;

namespace StoreTools.Tests
{
    public class EcrTerminalTests
    {
        private static ePosConnect NewConnection(string dir)
        {
            // Its log folders are the class's own path fields.
            return new ePosConnect { AppDomainpath = dir + "/", getDirectoryPath = dir + "/" };
        }

        [Fact]
        public void PurchaseOverTcpIsApprovedByTheTerminal()
        {
            using (var terminal = new Terminal(0))
            {
                ePosConnect epos = NewConnection(TestDir.Create("bellaren"));
                IePosConnect link = epos;
                link.sendDataTCP("12.50", "7", "01", "127.0.0.1", terminal.Port.ToString());
                Assert.True(TestDir.WaitFor(() => epos.data.Length > 0, 10000));

                Assert.Equal(0x00, terminal.LastCommand);
                string[] result = link.getData().Split('|');
                Assert.Equal("4111111111111111", result[0]);
                Assert.Equal("12.50", result[1]);
                Assert.Equal("000123456789", result[5]);
                Assert.Equal("000", result[7]);
                Assert.Equal("TERM0001", result[8]);
            }
        }

        [Fact]
        public void ReceiptIsPrintedWholeWhenTheAmountIsEmpty()
        {
            IePosConnect link = NewConnection(TestDir.Create("bellaren"));
            // sendData clears the last result's amount; with no serial port open nothing is sent.
            link.sendData("5.00", "8", "01");
            link.printR();
            Assert.EndsWith("</font>", System.IO.File.ReadAllText("print.html").TrimEnd());
        }

        [Fact]
        public void TerminalIdReplyIsDecoded()
        {
            ePosConnect epos = NewConnection(TestDir.Create("bellaren"));
            // 01, length 00 0E, FF 01, command, DF 83 with 8 characters, check byte
            epos.data = "01 00 0E FF 01 0E DF 83 08 54 45 52 4D 30 30 30 31 7A ";
            Assert.Equal("3006|TERM0001", epos.getData());
        }

        [Fact]
        public void RefundWithRrnBuildsAFrameTheTerminalAccepts()
        {
            // Refunds go out only on the serial port; with none open the built frame is returned.
            IePosConnect link = NewConnection(TestDir.Create("bellaren"));
            string frame = link.refundRRN("5.00", "8", "000123456789");

            byte command;
            var tags = Terminal.ParseRequest(ePosConnect.FromHex(frame), out command);
            Assert.Equal(0x02, command);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0x05, 0x00 }, tags["04"]);
            Assert.Equal("000123456789", Encoding.ASCII.GetString(tags["25"]));
            Assert.Equal("0000000000000008", Encoding.ASCII.GetString(tags["81"]));
        }
    }
}
