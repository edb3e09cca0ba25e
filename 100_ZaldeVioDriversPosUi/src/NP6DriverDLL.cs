/*
 * Binds static methods to native functions exported by npGuiSharp.dll using the cdecl calling
 * convention. Each function forwards one user-interface event into the native layer, such as a
 * button action, numpad input, sales panel selection, double crew, grill or outage command. Every
 * function takes a trailing iSrv integer, the same kind of value given to INpGuiSharp.Initialize.
 * All of them return void, so no result comes back through these calls. No CharSet is set, so
 * strings use the default P/Invoke marshalling.
 */
using System.Runtime.InteropServices;

namespace ZaldeVio.Drivers.Pos.Ui
{
    public static class Np6DriverDll
    {
        /// <summary>
        /// The dll is resolved by name on the first call, and if it cannot be loaded a
        /// DllNotFoundException is thrown at that call.
        /// </summary>
        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecuteAction(string action, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecuteScreenButtonAction(string action, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleScreenNumPadOnCoreEvent(string command, int iSrv);

        /// <summary>
        /// Unlike the on-core variant, this carries the entered value and a bool timeout flag. The
        /// bool is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleScreenNumPadOnUserInterfaceEvent(string command, string value, bool timeout, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleClearQuantityEvent(string action, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SalesPanelSelectItemEvent(int itemId, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleRecallByPreviewSelectedOrder(string orderKey, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleToggleDynamicCrewPanelEvent(string currentState, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleDoubleCrewEvent(string orderKey, string command, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleScreenTimeout(int screenNumber, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleDoubleClickEvent(string orderKey, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HandleGrillSelectTab(int tabIndex, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecuteGrillAction(string id, int column, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ExecuteOutageCommand(string commandId, string parameters, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetSelectedPrefilters(string commandId, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetSelectedAvailableItems(string commandId, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetSelectedOutageItems(string commandId, int iSrv);

        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OutageClickOnSearch(string selectedSearch, int iSrv);

        /// <summary>
        /// exactMatch is marshalled as a 4-byte BOOL because no MarshalAs attribute overrides the
        /// default.
        /// </summary>
        [DllImport("npGuiSharp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ToggleExactMatch(string productCode, bool exactMatch, int iSrv);
    }
}
