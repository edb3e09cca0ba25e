/*
 * Creates a plain SimpleTLVElement for any tag, with no per-tag cases.
 */
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;
using System;

namespace TalvaBex.GMP.reader
{
    class SimpleTlvElementCreator:ITLVCreator
    {

        public TLVELement create(UInt32 TAG)
        {
            return new SimpleTLVElement(TAG);
        }
    }
}
