/*
 * Copies a native resource entry into managed fields. The constructor reads the name, the flags
 * and the socket address once from the pointed-to structure, and the object does not read that
 * pointer again afterwards.
 */
using System;
using System.Runtime.InteropServices;
using static ZaldeVio.Framework.Np6Messaging.NativeResources;

namespace ZaldeVio.Framework.Np6Messaging
{
    internal class SResourceEntry
    {
        private readonly string _szResourceName;
        private readonly EResFlags _eResFlag;
        private readonly NativeResources.sockaddr_in _inet;

        /// <summary>
        /// pResDest must point to a valid native resource structure. It comes from the native query
        /// in Np6MessagingController.
        /// </summary>
        internal SResourceEntry(IntPtr pResDest)
        {
            var resource = (_SResourceEntry) Marshal.PtrToStructure(pResDest, typeof (_SResourceEntry));
            _szResourceName = resource.szResourceName;
            _eResFlag = resource.nFlags;
            _inet = resource.Inet;
        }

        public string ResourceName
        {
            get { return _szResourceName; }
        }

        public EResFlags EResFlag
        {
            get { return _eResFlag; }
        }

        public sockaddr_in Inet
        {
            get { return _inet; }
        }
    }
}
