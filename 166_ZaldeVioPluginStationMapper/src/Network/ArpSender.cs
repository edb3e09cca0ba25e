/*
 * Wraps the Windows SendARP function from Iphlpapi.dll behind IArpSender, so callers can replace
 * the native call.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace ZaldeVio.Plugin.StationMapper.Network
{
    [Export(typeof(IArpSender))]
    public class ArpSender : IArpSender
    {
        /// <summary>
        /// SendARP returns 0 on success and fills the buffer with the hardware address.
        /// physicalAddressLength is the buffer size on input and the number of bytes written on
        /// output.
        /// </summary>
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
        public static extern int NativeSendArp(
            int destinationAddress,
            int sourceAddress,
            byte[] physicalAddress,
            ref int physicalAddressLength
        );

        [ExcludeFromCodeCoverage]
        public int SendArp(
            int destinationAddress,
            int sourceAddress, 
            byte[] physicalAddress,
            ref int physicalAddressLength
        )
        {
            return NativeSendArp(destinationAddress, sourceAddress, physicalAddress, ref physicalAddressLength);
        }
    }
}
