/*
 * createTLVElem returns null for every tag and builds no element.
 */
using TalvaBex.GMP.Groups;
using TalvaBex.Tlv;
using System;

namespace TalvaBex.GMP
{
    class TLVFactory
    {
        public TLVELement createTLVElem(UInt32 TAG)
        {
            
            return null;
        }
    }
}
