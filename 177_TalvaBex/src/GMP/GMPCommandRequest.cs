/*
 * A composite TLV element built from a tag ID, whose value is its serialized children.
 */
using TalvaBex.Tlv;
using System;

namespace TalvaBex.GMP
{
    class GMPCommandRequest:CompositeTlvElement
    {
        public GMPCommandRequest(UInt32 id):base(id)
        {
            

        }
    }
}
