// Stand-in for the device agent of a POS station: the program that drives the station's printer, cash drawer, line
// display, card reader, scanner, cashless terminal and bump bar. It takes the requests that the message-hub drivers
// (095) send on the <Type>Device topics for its node and logical name, works them on devices kept in memory (what is
// printed and displayed is recorded, the drawer opens, the card in the reader is read, the scanner captures) and
// answers with the device's status; a bump-bar key press and a scan are published as the device's status change.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.BumpBar.Messages;
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Contracts.CardReader.Messages;
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Contracts.Cashless.Messages;
using ZaldeVio.Contracts.Cashless.Models;
using ZaldeVio.Contracts.LineDisplay.Messages;
using ZaldeVio.Contracts.LineDisplay.Models;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Messages;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Models;
using ZaldeVio.Contracts.Printer.Messages;
using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Contracts.Scanner.Models;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace DeviceAgent
{
    /// <summary>A request as the drivers send it.</summary>
    public class DeviceRequest
    {
        public string Api { get; set; }
        public string NodeName { get; set; }
        public string LogicalName { get; set; }
        public byte[] Data { get; set; }
        public string Command { get; set; }
        public string CommandData { get; set; }
    }

    public class DeviceAgent
    {
        private readonly IRequestResponseMessageHub _requests;
        private readonly IMessageHub _hub;
        private readonly string _nodeName;
        private readonly string _logicalName;

        public readonly List<byte[]> Printed = new List<byte[]>();
        /// <summary>What the display shows, a character for each byte it got (Latin-1).</summary>
        public readonly List<string> Displayed = new List<string>();
        public readonly List<string> CashlessCommands = new List<string>();
        public bool DrawerOpened { get; private set; }
        public bool DisplayEnabled { get; private set; }
        public bool Capturing { get; private set; }
        /// <summary>Track 2 of the card in the reader, null when there is none.</summary>
        public string CardTrack2 { get; set; }

        /// <summary>The drivers send node and logical names in lower case.</summary>
        public DeviceAgent(IRequestResponseMessageHub requests, IMessageHub hub, string nodeName, string logicalName)
        {
            _requests = requests;
            _hub = hub;
            _nodeName = nodeName.ToLowerInvariant();
            _logicalName = logicalName.ToLowerInvariant();
        }

        public DeviceAgent Start()
        {
            Answer("PrinterDevice", "Print", r => { Printed.Add(r.Data); return Printer(); });
            Answer("PrinterDevice", "GetStatus", r => Printer());
            Answer("CashDrawerDevice", "Open", r => { DrawerOpened = true; return Drawer(); });
            Answer("CashDrawerDevice", "GetStatus", r => Drawer());
            Answer("LineDisplayDevice", "Enable", r => { DisplayEnabled = true; return Display(); });
            Answer("LineDisplayDevice", "Disable", r => { DisplayEnabled = false; return Display(); });
            Answer("LineDisplayDevice", "Display", r => { Displayed.Add(Encoding.GetEncoding(28591).GetString(r.Data)); return Display(); });
            Answer("LineDisplayDevice", "GetStatus", r => Display());
            Answer("CardReaderDevice", "ReadCardData", r => CardReader(CardTrack2));
            Answer("CardReaderDevice", "FinalizeReadCardData", r => { CardTrack2 = null; return CardReader(null); });
            Answer("CardReaderDevice", "GetStatus", r => CardReader(null));
            Answer("ScannerDevice", "StartCapture", r => { Capturing = true; return Scanner(null); });
            Answer("ScannerDevice", "StopCapture", r => { Capturing = false; return Scanner(null); });
            Answer("CashlessDevice", "SendCommand", r =>
            {
                CashlessCommands.Add(r.Command + " " + r.CommandData);
                return new CashlessResponseMessage(_nodeName, _logicalName) { CommandResponse = new CashlessResponse { Response = "OK " + r.Command } };
            });
            return this;
        }

        /// <summary>
        /// A station whose agent takes the requests of a device but whose device is hung: it neither acknowledges nor
        /// answers them.
        /// </summary>
        public void Hang(string topic)
        {
            _hub.Subscribe<string>(topic, new { NodeName = _nodeName, LogicalName = _logicalName }, request => { });
        }

        /// <summary>A key pressed on the bump bar, published as the bump bar's status change.</summary>
        public void PressKey(int key)
        {
            PublishStatusChanged("BumpBarDevice", new BumpBarStatusChangedMessage(_nodeName, _logicalName)
            {
                Status = new BumpBarStatus { Connected = true, OperationSuccess = true, LastKeyPressed = key },
                MessageId = Guid.NewGuid().ToString()
            });
        }

        /// <summary>A code read by the scanner while it captures, published as the scanner's status change.</summary>
        public void Scan(string code)
        {
            if (Capturing)
            {
                PublishStatusChanged("ScannerDevice", new ScannerStatusChangedMessage(_nodeName, _logicalName) { Status = Scanner(code).Status });
            }
        }

        private void Answer<TResponse>(string topic, string api, Func<DeviceRequest, TResponse> work)
        {
            _requests.SubscribeToRequests<DeviceRequest, TResponse>(topic, api, new { NodeName = _nodeName, LogicalName = _logicalName }, work);
        }

        /// <summary>The drivers listen for status changes of their node and logical name.</summary>
        private void PublishStatusChanged(string topic, MessageBase message)
        {
            var json = JObject.FromObject(message);
            json["Topic"] = topic;
            json["ServiceLogicalName"] = _logicalName;
            json["EventName"] = "StatusChanged";
            _hub.PublishAsync(json.ToString()).Wait(30000);
        }

        private PrinterStatusChangedMessage Printer()
        {
            return new PrinterStatusChangedMessage(_nodeName, _logicalName) { Status = new PrinterStatus { Connected = true, OperationSuccess = true, Status = PrinterStates.Idle } };
        }

        private CashDrawerStatusChangedMessage Drawer()
        {
            return new CashDrawerStatusChangedMessage(_nodeName, _logicalName) { Status = new CashDrawerStatus { Connected = true, OperationSuccess = true, Opened = DrawerOpened } };
        }

        private LineDisplayStatusChangedMessage Display()
        {
            return new LineDisplayStatusChangedMessage(_nodeName, _logicalName) { Status = new LineDisplayStatus { Connected = true, OperationSuccess = true, Enabled = DisplayEnabled } };
        }

        private CardReaderStatusChangedMessage CardReader(string track2)
        {
            return new CardReaderStatusChangedMessage(_nodeName, _logicalName)
            {
                Status = new CardReaderStatus
                {
                    Connected = true, Enabled = true, OperationSuccess = track2 != null,
                    Track2Base64 = track2 == null ? null : Convert.ToBase64String(Encoding.ASCII.GetBytes(track2))
                }
            };
        }

        private ScannerStatusChangedMessage Scanner(string code)
        {
            return new ScannerStatusChangedMessage(_nodeName, _logicalName) { Status = new ScannerStatus { Connected = true, OperationSuccess = true, DeviceData = code } };
        }
    }
}
