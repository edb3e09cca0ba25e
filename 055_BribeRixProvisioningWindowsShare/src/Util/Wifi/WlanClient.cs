using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BribeRix.Provisioning.Windows.Shared.Util.Wifi
{
    /// <summary>
    /// Native Wi-Fi API (wlanapi.dll) structures used by WlanClient.
    /// </summary>
    public static class Wlan
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Dot11Ssid
        {
            public uint SSIDLength;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] SSID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanAvailableNetwork
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public int dot11BssType;
            public uint numberOfBssids;
            public bool networkConnectable;
            public uint wlanNotConnectableReason;
            private uint numberOfPhyTypes;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private int[] dot11PhyTypes;
            public bool morePhyTypes;
            public uint wlanSignalQuality;
            public bool securityEnabled;
            public int dot11DefaultAuthAlgorithm;
            public int dot11DefaultCipherAlgorithm;
            public uint flags;
            private uint reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WlanInterfaceInfo
        {
            public Guid interfaceGuid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string interfaceDescription;
            public int isState;
        }

        [DllImport("wlanapi.dll")]
        internal static extern int WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanCloseHandle(IntPtr clientHandle, IntPtr reserved);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr reserved, out IntPtr interfaceList);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanGetAvailableNetworkList(IntPtr clientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid, int flags, IntPtr reserved, out IntPtr availableNetworkList);

        [DllImport("wlanapi.dll")]
        internal static extern void WlanFreeMemory(IntPtr memory);

        internal static void ThrowIfError(int result)
        {
            if (result != 0)
            {
                throw new System.ComponentModel.Win32Exception(result);
            }
        }
    }

    /// <summary>
    /// A client of the Windows WLAN service: its wireless interfaces and the networks each sees.
    /// </summary>
    public class WlanClient
    {
        private readonly IntPtr _clientHandle;

        public WlanClient()
        {
            uint negotiatedVersion;
            Wlan.ThrowIfError(Wlan.WlanOpenHandle(2, IntPtr.Zero, out negotiatedVersion, out _clientHandle));
        }

        ~WlanClient()
        {
            Wlan.WlanCloseHandle(_clientHandle, IntPtr.Zero);
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                IntPtr listPointer;
                Wlan.ThrowIfError(Wlan.WlanEnumInterfaces(_clientHandle, IntPtr.Zero, out listPointer));
                try
                {
                    // WLAN_INTERFACE_INFO_LIST: dwNumberOfItems, dwIndex, then the items.
                    var count = Marshal.ReadInt32(listPointer);
                    var itemPointer = new IntPtr(listPointer.ToInt64() + 8);
                    var interfaces = new List<WlanInterface>();
                    for (var i = 0; i < count; i++)
                    {
                        var info = (Wlan.WlanInterfaceInfo)Marshal.PtrToStructure(itemPointer, typeof(Wlan.WlanInterfaceInfo));
                        interfaces.Add(new WlanInterface(_clientHandle, info.interfaceGuid));
                        itemPointer = new IntPtr(itemPointer.ToInt64() + Marshal.SizeOf(typeof(Wlan.WlanInterfaceInfo)));
                    }

                    return interfaces.ToArray();
                }
                finally
                {
                    Wlan.WlanFreeMemory(listPointer);
                }
            }
        }

        /// <summary>A wireless interface of this device.</summary>
        public class WlanInterface
        {
            private readonly IntPtr _clientHandle;
            private readonly Guid _interfaceGuid;

            internal WlanInterface(IntPtr clientHandle, Guid interfaceGuid)
            {
                _clientHandle = clientHandle;
                _interfaceGuid = interfaceGuid;
            }

            /// <summary>The networks this interface sees (flags as WlanGetAvailableNetworkList's).</summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                IntPtr listPointer;
                Wlan.ThrowIfError(Wlan.WlanGetAvailableNetworkList(_clientHandle, _interfaceGuid, flags, IntPtr.Zero, out listPointer));
                try
                {
                    // WLAN_AVAILABLE_NETWORK_LIST: dwNumberOfItems, dwIndex, then the items.
                    var count = Marshal.ReadInt32(listPointer);
                    var itemPointer = new IntPtr(listPointer.ToInt64() + 8);
                    var networks = new Wlan.WlanAvailableNetwork[count];
                    for (var i = 0; i < count; i++)
                    {
                        networks[i] = (Wlan.WlanAvailableNetwork)Marshal.PtrToStructure(itemPointer, typeof(Wlan.WlanAvailableNetwork));
                        itemPointer = new IntPtr(itemPointer.ToInt64() + Marshal.SizeOf(typeof(Wlan.WlanAvailableNetwork)));
                    }

                    return networks;
                }
                finally
                {
                    Wlan.WlanFreeMemory(listPointer);
                }
            }
        }
    }
}
