/*
 * Chooses the element class for each tag met while reading matching messages. MATCH_REQUEST and
 * MATCH_RESPONSE both become GMPMatchingResp, so requests and responses are read through the same
 * getters. The device and driver info group tags become GroupContainer, which has no value of its
 * own. Every other tag, listed or not, becomes a SimpleTLVElement, so the explicit simple cases
 * give the same result as the default.
 */
using TalvaBex.GMP.Groups;
using TalvaBex.GMP.TopLevelMessages.Matching;
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;

namespace TalvaBex.GMP.reader
{
    class MatchingMessageCreator:ITLVCreator
    {
        public TLVELement create(uint TAG)
        {            
            switch(TAG)
            {
                case (uint)TLV_TAG.DEVICE_PUBLIC_CERT:
                case (uint)TLV_TAG.DEVICE_TRANSACTION_NUM:
                case (uint)TLV_TAG.DH_PRIME_P:
                case (uint)TLV_TAG.DH_GENERATOR_G:
                case (uint)TLV_TAG.DH_B:
                case (uint)TLV_TAG.SOKC_A:
                case (uint)TLV_TAG.LANNELIX_SW_ID:
                case (uint)TLV_TAG.TRANSACTION_ORDER_NUMBER:
                case (uint)TLV_TAG.DATE:
                case (uint)TLV_TAG.TIME:
                case (uint)TLV_TAG.LANNELIX_BRAND:
                case (uint)TLV_TAG.LANNELIX_MODEL:
                case (uint)TLV_TAG.LANNELIX_SERIAL_NUM:
                case (uint)TLV_TAG.DEVICE_BRAND_RESPONSE:
                case (uint)TLV_TAG.DEVICE_MODEL_RESPONSE:
                case (uint)TLV_TAG.DEVICE_SERIALNUM_RESPONSE:
                case (uint)TLV_TAG.DRIVER_VERSION_RESPONSE:
                case (uint)TLV_TAG.KEY_CHECK_VALUE_BYTES:
                case (uint)TLV_TAG.KEY_CHECK_VALUE_TYPE:
                case (uint)TLV_TAG.LANNELIX_BRAND_RESPONTE:
                case (uint)TLV_TAG.LANNELIX_MODEL_RESPONSE:
                case (uint)TLV_TAG.LANNELIX_SERIALNUM_RESPONSE:
                    return new SimpleTLVElement(TAG);
                
           
                case (uint)TLV_TAG.MATCH_REQUEST:
                case (uint)TLV_TAG.MATCH_RESPONSE:                
                    return new GMPMatchingResp(TAG);
                case (uint)TLV_TAG.DEVICE_INFO_GROUP:
                case (uint)TLV_TAG.DRIVER_INFO_GROUP:
                    return new GroupContainer(TAG);
                
             
                // Unknown tags are kept as raw simple elements rather than rejected.
                default:
                    return new SimpleTLVElement(TAG);
            }
        }
    }
}
