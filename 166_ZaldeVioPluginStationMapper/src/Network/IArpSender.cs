/*
 * Wraps an ARP request, with addresses passed as ints and the hardware address written into a
 * caller buffer whose length goes by ref.
 */
namespace ZaldeVio.Plugin.StationMapper.Network
{
    public interface IArpSender
    {
        int SendArp(int destinationAddress, int sourceAddress, byte[] physicalAddress, ref int physicalAddressLength);
    }
}
