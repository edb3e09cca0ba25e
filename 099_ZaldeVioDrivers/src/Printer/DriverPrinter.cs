/*
 * Connects a printer service to native code through a CommunicationHelper set up in the
 * constructor, with ExecuteAction as the delegate for incoming message text. ExecuteAction parses
 * that text and passes the printer state as a uint to ExecutePrinterAction. PrintText and
 * GetStatus send named commands and parse each reply into a PrinterStatus.
 */
using System.Runtime.InteropServices;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.Printer;
using ZaldeVio.Contracts.Printer.Messages;
using ZaldeVio.Contracts.Printer.Models;

namespace ZaldeVio.Drivers.Printer
{
    public class DriverPrinter : DriverDllBase
    {
        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecutePrinterAction(uint status);

        public DriverPrinter()
        {
            CommunicationHelper = new CommunicationHelper()
            {
                ServiceName = "Printer",
                HostAddress = "localhost",
                PortNumber = 8123,
                Topic = "Printer",
                SubTopic = "PrinterStatusChangedMessage",
                ExecuteAction = ExecuteAction
            };
        }
        private void ExecuteAction(string message)
        {
            // The message nests two Status levels: the message's Status object holds a Status
            // enum. That enum is cast to uint to match the native signature.
            PrinterStates statusCode = CommunicationHelper.ToObject<PrinterStatusChangedMessage>(message).Status.Status;
            var statusCodeInt = (uint)statusCode;
            ExecutePrinterAction(statusCodeInt);
        }

        public PrinterStatus PrintText(string text)
        {
            return CommunicationHelper.ToObject<PrinterStatus>(
                CommunicationHelper.SendCommand(nameof(PrintText), new
                {
                    TextToPrint = text
                }));
        }

        public PrinterStatus GetStatus()
        {
            return CommunicationHelper.ToObject<PrinterStatus>(CommunicationHelper.SendCommand(nameof(GetStatus)));
        }
    }
}
