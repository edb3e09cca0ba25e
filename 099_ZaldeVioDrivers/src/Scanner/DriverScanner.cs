/*
 * Relays scanner data from a scanner service to native code through a CommunicationHelper set up
 * in the constructor. ExecuteAction logs each incoming message and parses it as a
 * ScannerStatusChangedMessage. When the status reports connected, it passes DeviceData, together
 * with the address given at construction, to ExecuteScannerAction; otherwise it logs a warning.
 * StartCapture and StopCapture send commands and parse the replies into ScannerStatus.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Contracts.Scanner.Models;

namespace ZaldeVio.Drivers.Scanner
{
    public class DriverScanner : DriverDllBase
    {
        /// <summary>
        /// A value taken from the caller and passed unchanged to each ExecuteScannerAction call.
        /// Managed code never reads or alters it otherwise.
        /// </summary>
        private readonly long _scannerPointerAddress;

        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecuteScannerAction(string deviceData, long scannerPointerAddress);

        public DriverScanner(long scannerPointerAddress)
        {
            _scannerPointerAddress = scannerPointerAddress;
            CommunicationHelper = new CommunicationHelper
            {
                ServiceName = "Scanner",
                HostAddress = "localhost",
                PortNumber = 8123,
                Topic = "Scanner",
                SubTopic = "ScannerStatusChangedMessage",
                ExecuteAction = ExecuteAction
            };
        }

        private void ExecuteAction(string message)
        {
            NativeMethods.logDebugCSharp($"Scanner on node {CommunicationHelper.NodeName} received message: {message}");
            ScannerStatus status = CommunicationHelper.ToObject<ScannerStatusChangedMessage>(message).Status;

            // The parsing above sits outside the try, so a malformed message throws out of this
            // handler. Only failures of the native call are caught, and they are logged as fatal
            // rather than rethrown.
            if (status.Connected)
            {
                try
                {
                    ExecuteScannerAction(status.DeviceData, _scannerPointerAddress);
                }
                catch (Exception ex)
                {
                    NativeMethods.logFatalCSharp(
                        $"An error occurred while executing scanner action. Device: {GetScannerDetails()}. Error: {ex.Message}.");
                }
            }
            else
            {
                NativeMethods.logWarningCSharp($"Scanner is not connected. Device: {GetScannerDetails()}.");
            }
        }

        /// <summary>
        /// Joins the non-blank HostAddress, NodeName and LogicalName with single spaces. For
        /// example, host localhost, a blank node name and logical name L1 give "Host address:
        /// localhost Logical name: L1". If all three are blank, the result is an empty string.
        /// </summary>
        private string GetScannerDetails()
        {
            StringBuilder builder = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(CommunicationHelper.HostAddress))
            {
                builder.Append("Host address: ");
                builder.Append(CommunicationHelper.HostAddress);
            }

            if (!string.IsNullOrWhiteSpace(CommunicationHelper.NodeName))
            {
                if (builder.Length > 0)
                {
                    builder.Append(" ");
                }

                builder.Append("Node name: ");
                builder.Append(CommunicationHelper.NodeName);
            }

            if (!string.IsNullOrWhiteSpace(CommunicationHelper.LogicalName))
            {
                if (builder.Length > 0)
                {
                    builder.Append(" ");
                }

                builder.Append("Logical name: ");
                builder.Append(CommunicationHelper.LogicalName);
            }

            return builder.ToString();
        }

        public ScannerStatus StartCapture()
        {
            return CommunicationHelper.ToObject<ScannerStatus>(CommunicationHelper.SendCommand("StartCapture"));
        }

        public ScannerStatus StopCapture()
        {
            return CommunicationHelper.ToObject<ScannerStatus>(CommunicationHelper.SendCommand("StopCapture"));
        }
    }
}
