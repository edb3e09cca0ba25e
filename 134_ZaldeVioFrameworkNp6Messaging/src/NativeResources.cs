/*
 * Declares managed mirrors of native structures, address family codes, resource flags and a cdecl
 * callback signature, all used for interop with a native messaging layer. A resource entry nests a
 * sockaddr_in, which nests the in_addr union, so each layout must match its native counterpart
 * field for field. MSGDESC carries raw pointers with their sizes, and its byte-array properties
 * copy the native memory into new managed arrays on every read.
 */
using System;
using System.Runtime.InteropServices;

namespace ZaldeVio.Framework.Np6Messaging
{
    static class NativeResources
    {
        /// <summary>
        /// Explicit layout with Size 4 makes S_addr, s_w1/s_w2 and s_b1..s_b4 views of the same
        /// four bytes, so a write through one changes the others. For example, on a little-endian
        /// host S_addr 0x04030201 reads as s_b1 = 1 and s_b4 = 4.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        public struct in_addr
        {
            [FieldOffset(0)]
            internal byte s_b1;
            [FieldOffset(1)]
            internal byte s_b2;
            [FieldOffset(2)]
            internal byte s_b3;
            [FieldOffset(3)]
            internal byte s_b4;

            [FieldOffset(0)]
            internal ushort s_w1;
            [FieldOffset(2)]
            internal ushort s_w2;

            [FieldOffset(0)]
            internal UInt32 S_addr;

            public uint s_addr { get { return S_addr; } }
            public byte s_host { get { return s_b2; } }
            public byte s_net { get { return s_b1; } }
            public ushort s_imp { get { return s_w2; } }
            public byte s_impno { get { return s_b4; } }
            public byte s_lh { get { return s_b3; } }
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct MSGDESC
        {
            /// <summary>
            /// ByValTStr with SizeConst 8 embeds the destination as a fixed inline buffer of eight
            /// characters rather than as a pointer, so longer names do not fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Msg_Destination; /*RESOURCE_NAME_SIZE*/
            public ushort Msg_Command;
            public int Msg_ParamSize;
            /// <summary>
            /// Each pointer is paired with a size field. Nothing in this struct frees the memory
            /// these pointers reference.
            /// </summary>
            public IntPtr Msg_pParam_IntPtr;
            public int Msg_PayloadSize;
            public IntPtr Msg_pPayload_IntPtr;

            /// <summary>
            /// Returns null for a zero pointer. Otherwise it allocates Msg_ParamSize bytes and
            /// copies from native memory, so every read gives a fresh snapshot. A negative size
            /// makes the allocation throw.
            /// </summary>
            public byte[] Msg_pParam
            {
                get
                {
                    if (Msg_pParam_IntPtr == IntPtr.Zero)
                        return null;
                    var param = new byte[Msg_ParamSize];
                    Marshal.Copy(Msg_pParam_IntPtr, param, 0, param.Length);
                    return param;
                }
            }

            /// <summary>
            /// Follows the same rule as Msg_pParam, sized by Msg_PayloadSize. A non-zero pointer
            /// with size 0 gives an empty array.
            /// </summary>
            public byte[] Msg_pPayload
            {
                get
                {
                    if (Msg_pPayload_IntPtr == IntPtr.Zero)
                        return null;
                    var payload = new byte[Msg_PayloadSize];
                    Marshal.Copy(Msg_pPayload_IntPtr, payload, 0, payload.Length);
                    return payload;
                }
            }
        }

        /// <summary>
        /// The short underlying type keeps sin_family at two bytes, as the sockaddr_in layout
        /// needs. AF_IPX and AF_OSI are aliases of AF_NS and AF_ISO.
        /// </summary>
        public enum ADDRESS_FAMILIES : short
        {
            AF_UNSPEC = 0,
            AF_UNIX = 1,
            AF_INET = 2,
            AF_IMPLINK = 3,
            AF_PUP = 4,
            AF_CHAOS = 5,
            AF_NS = 6,
            AF_IPX = AF_NS,
            AF_ISO = 7,
            AF_OSI = AF_ISO,
            AF_ECMA = 8,
            AF_DATAKIT = 9,
            AF_CCITT = 10,
            AF_SNA = 11,
            AF_DECnet = 12,
            AF_DLI = 13,
            AF_LAT = 14,
            AF_HYLINK = 15,
            AF_APPLETALK = 16,
            AF_NETBIOS = 17,
            AF_VOICEVIEW = 18,
            AF_FIREFOX = 19,
            AF_UNKNOWN1 = 20,
            AF_BAN = 21,
            AF_ATM = 22,
            AF_INET6 = 23,
            AF_CLUSTER = 24,
            AF_12844 = 25,
            AF_IRDA = 26,
            AF_NETDES = 28,
            AF_TCNPROCESS = 29,
            AF_TCNMESSAGE = 30,
            AF_ICLFXBM = 31
        }

        /// <summary>
        /// Bit flags: RES_LOCAL_FIX_IP is RES_LOCAL | RES_FIX_IP (0x3), and no member uses 0x4.
        /// </summary>
        internal enum EResFlags
        {
            RES_NONE = 0x0,
            RES_LOCAL = 0x1,
            RES_FIX_IP = 0x2,
            RES_LOCAL_FIX_IP = RES_LOCAL | RES_FIX_IP,
            RES_DUP1 = 0x8,
            RES_DUP2 = 0x10
        }

        /// <summary>
        /// The Cdecl convention must match the native caller. The source name is marshalled as an
        /// ANSI string, while the message and parameter arrive as raw pointers.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr Msgcallbackex(IntPtr message, [MarshalAs(UnmanagedType.LPStr)] string source, IntPtr pParam);

        /// <summary>
        /// Field order must match the native entry: a fixed eight-character name, then the address
        /// stored inline, then the flags.
        /// </summary>
        internal struct _SResourceEntry
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string szResourceName;
            [MarshalAs(UnmanagedType.Struct)]
            public sockaddr_in Inet;
            public EResFlags nFlags;
        }

        public struct sockaddr_in
        {
            public ADDRESS_FAMILIES sin_family;
            public ushort sin_port;
            public in_addr sin_addr;

            /// <summary>
            /// Eight inline padding bytes bring the struct to 16 bytes (2 + 2 + 4 + 8), the
            /// sockaddr_in size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] sin_zero;
        }
    }
}
