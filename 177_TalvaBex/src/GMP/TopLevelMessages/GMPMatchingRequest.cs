/*
 * A composite matching-request element whose value is its serialized children.
 */
using TalvaBex.Tlv;

namespace TalvaBex.GMP.TopLevelMessages
{
    class GMPMatchingRequest:CompositeTlvElement
    {
        public GMPMatchingRequest(uint ID)
            : base(ID)
        { }
       
    }
}
