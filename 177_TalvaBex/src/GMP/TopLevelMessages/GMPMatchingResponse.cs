/*
 * A composite matching response. getModulus returns the DEVICE_PUBLIC_MODULUS child's bytes, or
 * null when that child is missing or is not a SimpleTLVElement.
 */
using TalvaBex.Tlv;
using TalvaBex.Tlv.Exceptions;
using TalvaBex.Tlv.reader;

namespace TalvaBex.GMP.TopLevelMessages
{
    class GMPMatchingResponse:CompositeTlvElement
    {
        public GMPMatchingResponse(uint ID) : base(ID)
        { }

        internal byte[] getModulus()
        {
            TLVELement tmp = getChildByTag((uint)TLV_TAG.DEVICE_PUBLIC_MODULUS);
            if (tmp == null)
                return null;

            if (!(tmp is SimpleTLVElement))
            {
                return null;
            }

            return ((SimpleTLVElement)tmp).data;
        }
    }
}
