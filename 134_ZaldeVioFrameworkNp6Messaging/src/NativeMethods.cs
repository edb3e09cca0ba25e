using System;
using System.Runtime.InteropServices;

namespace ZaldeVio.Framework.Np6Messaging
{
    /// <summary>
    /// P/Invoke entry points of the NP6 messaging library, which ships with the NP6 POS host.
    /// Where that library is absent, the first call throws DllNotFoundException.
    /// </summary>
    internal static class NativeMethods
    {
        public const string MessagingDll = "talderoMsg.dll";

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int talderoMsg2_OpenEx(out IntPtr pCtx, string multiHomebase, string multicastIp, int multicastPort, int multicastTtl, int nIsServer, int nServerPort);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int talderoMsg2_Close(IntPtr ppCtx, bool announce);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern IntPtr talderoMsg2_SendRecv(IntPtr pCtx, string sender, IntPtr hMsg, uint timeout, ref int status);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int talderoMsg2_AddResource(IntPtr pCtx, string resourceName);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int talderoMsg2_DelResource(IntPtr pCtx, string resourceName, bool announce);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int talderoMsg2_AddMsgHandlerEx(IntPtr pCtx, ushort command, NativeResources.Msgcallbackex callback, IntPtr pParam);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int talderoMsg2_RemMsgHandler(IntPtr pCtx, ushort command);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int talderoMsg2_Spam(IntPtr pCtx, ushort command, int size, byte[] message);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int talderoMsg2_QueryResource(IntPtr pCtx, string resourceName, uint timeout, out IntPtr pResource);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern int talderoMsg2_QueryResourceByType(IntPtr pCtx, string resourceType, uint timeout, out int resourceCount, out IntPtr pResourceArray);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern IntPtr talderoMsg_AllocMessage(string destination, ushort command, int paramSize, byte[] param, int payloadSize, byte[] payload);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void talderoMsg_FreeMessage(IntPtr ppMsg);

        [DllImport(MessagingDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void talderoMsg_FreeResourcesArray(IntPtr ppResourceArray);
    }
}
