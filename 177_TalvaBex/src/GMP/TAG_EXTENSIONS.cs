using System;

namespace TalvaBex.GMP
{
    public static class TAG_EXTENSIONS
    {
        public static UInt32 toUint(this TLV_TAG tag)
        {
            return (UInt32)tag;
        }
    }
}
