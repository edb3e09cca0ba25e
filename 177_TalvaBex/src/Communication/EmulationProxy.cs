using System;
using System.IO;
using System.Reflection;
using TalvaBex.Command;
using TalvaBex.Tlv;
using TalvaBex.Util;

namespace TalvaBex.Communication
{
    /// <summary>
    /// The emulation seam: loads the configured IOKCCommunucator (assembly path relative to the
    /// driver's folder) and passes every call to it.
    /// </summary>
    class EmulationProxy : IOKCCommunucator
    {
        readonly IOKCCommunucator target;

        internal EmulationProxy(string assemblyPath, string typeName)
        {
            string path = Path.IsPathRooted(assemblyPath) ? assemblyPath : Path.Combine(GenericFunctions.RootPath, assemblyPath);
            Assembly asm = Assembly.LoadFrom(path);
            target = (IOKCCommunucator)Activator.CreateInstance(asm.GetType(typeName, true));
        }

        public int sendDeviceMatchingCommand(int deviceType, int connectionType, int baudRate, int portNumber)
        { return target.sendDeviceMatchingCommand(deviceType, connectionType, baudRate, portNumber); }

        public int sendServiceModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler)
        { return target.sendServiceModeFPCommand(cmd, out cmdOut, handler); }

        public int sendServiceModeFPCommand(FPCommand cmd, ICallBackHandler handler)
        { return target.sendServiceModeFPCommand(cmd, handler); }

        public int sendSecureModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler)
        { return target.sendSecureModeFPCommand(cmd, out cmdOut, handler); }

        public int sendSecureModeFPCommand(FPCommand cmd, ICallBackHandler handler)
        { return target.sendSecureModeFPCommand(cmd, handler); }

        public int sendServiceRequestMsg(FPCommand cmd, out FPCommand cmdOut)
        { return target.sendServiceRequestMsg(cmd, out cmdOut); }

        public int sendStorageTestMsg(FPCommand cmd, out FPCommand cmdOut)
        { return target.sendStorageTestMsg(cmd, out cmdOut); }

        public int sendUpdatePackageCommand(TLVELement data)
        { return target.sendUpdatePackageCommand(data); }

        public bool open(int BaudRate, int DataBits, string PortName, int StopBits, int Parity)
        { return target.open(BaudRate, DataBits, PortName, StopBits, Parity); }

        public void setPortTimeout(long timeout) { target.setPortTimeout(timeout); }

        public long getPortTimeout() { return target.getPortTimeout(); }

        public bool close() { return target.close(); }

        public int startNewSession() { return target.startNewSession(); }
    }
}
