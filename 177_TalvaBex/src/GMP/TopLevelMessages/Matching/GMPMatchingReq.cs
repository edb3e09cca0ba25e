/*
 * Another composite matching-request element, defined by its tag ID alone.
 */
using TalvaBex.Tlv;

namespace TalvaBex.GMP.TopLevelMessages.Matching
{
    class GMPMatchingReq:CompositeTlvElement
    {
        public GMPMatchingReq(uint ID):base(ID)
        { }

    }
}
