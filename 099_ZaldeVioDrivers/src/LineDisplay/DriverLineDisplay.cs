/*
 * Connects a line display service to native code. The constructor sets up a CommunicationHelper
 * and hands it ExecuteAction as the delegate for incoming message text. That text is parsed and
 * passed to the native ExecuteLineDisplayAction as a bool and two uints. Enable, Disable,
 * DisplayText and DisplayRaw each send a named command and parse the reply into a
 * LineDisplayStatus.
 */
using System.Runtime.InteropServices;
using ZaldeVio.Contracts.LineDisplay;
using ZaldeVio.Contracts.LineDisplay.Messages;
using ZaldeVio.Contracts.LineDisplay.Models;

namespace ZaldeVio.Drivers.LineDisplay
{
    public class DriverLineDisplay : DriverDllBase
    {
        public MarqueeType MarqueeType { get; set; }

        [DllImport("garmeRa.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecuteLineDisplayAction(bool enabled, uint state, uint marqueeType);

        public DriverLineDisplay()
        {
            CommunicationHelper = new CommunicationHelper
            {
                ServiceName = "LineDisplay",
                HostAddress = "localhost",
                PortNumber = 8123,
                Topic = "LineDisplay",
                SubTopic = "LineDisplayStatusChanged",
                ExecuteAction = ExecuteAction
            };
        }

        private void ExecuteAction(string message)
        {
            LineDisplayStatus status = CommunicationHelper.ToObject<LineDisplayStatusChangedMessage>(message).Status;
            // Both enums are cast to uint so the arguments match the Cdecl native signature.
            var statusCode = (uint)status.State;
            var marqueeTypeNpCon = (uint)status.MarqueeType;
            ExecuteLineDisplayAction(status.Enabled, statusCode, marqueeTypeNpCon);
        }

        public void SetMarqueeType(int type)
        {
            // The cast does not validate, so an int outside the MarqueeType members is stored as
            // that raw value.
            MarqueeType = (MarqueeType)type;
        }

        public LineDisplayStatus Enable()
        {
            return CommunicationHelper.ToObject<LineDisplayStatus>(CommunicationHelper.SendCommand(nameof(Enable)));
        }

        public LineDisplayStatus Disable()
        {
            return CommunicationHelper.ToObject<LineDisplayStatus>(CommunicationHelper.SendCommand(nameof(Disable)));
        }

        public LineDisplayStatus DisplayText(string[] lines, MarqueeType marqueeType)
        {
            // The command name comes from nameof, so renaming this method changes the command that
            // is sent. The anonymous object's property names, Lines and MarqueeType, become the
            // payload field names.
            return CommunicationHelper.ToObject<LineDisplayStatus>(
                CommunicationHelper.SendCommand(nameof(DisplayText), new
                {
                    Lines = lines,
                    MarqueeType = marqueeType
                }));
        }

        public LineDisplayStatus DisplayRaw(byte[] rawBytes)
        {
            return CommunicationHelper.ToObject<LineDisplayStatus>(
                CommunicationHelper.SendCommand(nameof(DisplayRaw), new
                {
                    RawBytes = rawBytes
                }));
        }
    }
}
