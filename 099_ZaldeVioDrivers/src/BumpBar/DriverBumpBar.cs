/*
 * Forwards bump bar key presses, which arrive as BumpBarStatusChangedMessage strings, to the
 * native ExecuteBumpBarAction entry point. The constructor hands ExecuteAction to a
 * CommunicationHelper as its callback. Each message is deserialized and logged, then passed on
 * only when the device reports connected. Failures and disconnects are logged with the device
 * details.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ZaldeVio.Contracts.BumpBar.Messages;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Drivers.BumpBar
{
    public class DriverBumpBar : DriverDllBase
    {
        /// <summary>
        /// Opaque native pointer value, stored once and passed back unchanged with every key code.
        /// </summary>
        private readonly long _bumpBarPointerAddress;

        [DllImport("npDrvSharp.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExecuteBumpBarAction")]
        public static extern void ExecuteBumpBarAction(int keyCode, long bumpBarPointerAddress);

        public DriverBumpBar(long bumpBarPointerAddress)
        {
            _bumpBarPointerAddress = bumpBarPointerAddress;
            // ExecuteAction is the callback, so incoming message strings for this topic end up in
            // the method below.
            CommunicationHelper = new CommunicationHelper()
                                  {
                                      ServiceName = "BumpBar",
                                      HostAddress = "127.0.0.1",
                                      PortNumber = 8123,
                                      Topic = "BumpBar",
                                      SubTopic = "BumpBarStatusChangedMessage",
                                      ExecuteAction = ExecuteAction
                                  };
        }

        private void ExecuteAction(string message)
        {
            var messageContent = CommunicationHelper.ToObject<BumpBarStatusChangedMessage>(message);

            NativeMethods.logDebugCSharp(string.Format("DriverBumpBar - Bumpbar on node [{0}] received key pressed: [{1}] MessageId: [{2}]",
                                         CommunicationHelper.NodeName, messageContent.Status.LastKeyPressed, messageContent.MessageId));

            // Status is cast to DeviceStatus to read Connected. When it is false, the key press is
            // dropped and only a warning is logged.
            if (((DeviceStatus)messageContent.Status).Connected)
            {
                // Errors from the native call are logged as fatal rather than thrown out of the
                // message callback.
                try
                {
                    ExecuteBumpBarAction(messageContent.Status.LastKeyPressed, _bumpBarPointerAddress);
                }
                catch(Exception ex)
                {
                    NativeMethods.logFatalCSharp(string.Format("DriverBumpBar - An error occurred while executing bump bar action. Device: [{0}]. Exception [{1}] Message: [{2}].", GetBumpbarDetails(), ex, ex.Message));
                }
            }
            else
            {
                NativeMethods.logWarningCSharp(string.Format("DriverBumpBar - Bump bar is not connected. Device: {0}.", GetBumpbarDetails()));
            }

        }

        /// <summary>
        /// Joins whichever of host address, node name and logical name are non-blank, with single
        /// spaces. For example, node N1 and logical name LN alone give "Node name: N1 Logical name:
        /// LN". All blank gives an empty string.
        /// </summary>
        private string GetBumpbarDetails()
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(CommunicationHelper.HostAddress))
            {
                sb.Append("Host address: ");
                sb.Append(CommunicationHelper.HostAddress);
            }

            if (!string.IsNullOrWhiteSpace(CommunicationHelper.NodeName))
            {
                if (sb.Length > 0)
                    sb.Append(" ");

                sb.Append("Node name: ");
                sb.Append(CommunicationHelper.NodeName);
            }

            if (!string.IsNullOrWhiteSpace(CommunicationHelper.LogicalName))
            {
                if (sb.Length > 0)
                    sb.Append(" ");

                sb.Append("Logical name: ");
                sb.Append(CommunicationHelper.LogicalName);
            }

            return sb.ToString();
        }
    }
}
