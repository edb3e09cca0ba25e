/*
 * Declares the link to the device: opening and closing a port with serial settings, a matching
 * step, a new session, update uploads, and sending FP commands in service or secure mode.
 */
using TalvaBex.Command;
using TalvaBex.Tlv;
namespace TalvaBex.Communication
{
    public interface IOKCCommunucator
    {
        int sendDeviceMatchingCommand(int deviceType, int connectionType, int baudRate, int portNumber);

        /// <summary>
        /// Each service-mode and secure-mode send has two overloads, and the one with an out
        /// FPCommand also passes a second command back to the caller.
        /// </summary>
        int sendServiceModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler);
        int sendServiceModeFPCommand(FPCommand cmd, ICallBackHandler handler);
        int sendSecureModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler);
        int sendSecureModeFPCommand(FPCommand cmd, ICallBackHandler handler);
        int sendServiceRequestMsg(FPCommand cmd, out FPCommand cmdOut);

        int sendStorageTestMsg(FPCommand cmd, out FPCommand cmdOut);

        int sendUpdatePackageCommand(TLVELement data);

        bool open(int BaudRate, int DataBits, string PortName, int StopBits, int Parity);

        void setPortTimeout(long timeout);

        long getPortTimeout();

        bool close();

        int startNewSession();
    }
}
