/*
 * A composite element for command responses. getFPCommand and getSTRCommand pick the plain or _STR
 * command child. isCommandResponse tells CommandResponseCreator which tags to wrap in a
 * CryptoDecorator.
 */
using TalvaBex.Command;
using TalvaBex.Tlv;

namespace TalvaBex.GMP.TopLevelMessages
{
   internal class GMPCommandResponse:CompositeTlvElement
    {
        public GMPCommandResponse(uint responseID):base(responseID)
        {}

        internal FPCommand getFPCommand()
        {
            // The as cast turns a child of any type other than FPCommand into null.
            TLVELement tmp = getChildByTag((uint)TLV_TAG.COMMANDREQUEST);

            return tmp as FPCommand;
        }

        internal FPCommand getSTRCommand()
        {
            TLVELement tmp = getChildByTag((uint)TLV_TAG.COMMANDREQUEST_STR);

            return tmp as FPCommand;
        }

        internal static bool isCommandResponse(uint TAG)
        {
            // True only for the eleven listed response tags; any other tag, including both command
            // request tags, gives false.
            return (
            TAG == (uint)TLV_TAG.DEVICE_BRAND_RESPONSE

                || TAG == (uint)TLV_TAG.DEVICE_GENERATED_RAND_NUM
                || TAG == (uint)TLV_TAG.DEVICE_GENERATED_RAND_NUM_ENC
                || TAG == (uint)TLV_TAG.DEVICE_MODEL_RESPONSE
                || TAG == (uint)TLV_TAG.DEVICE_PUBLIC_CERT_RESPONSE
                || TAG == (uint)TLV_TAG.DEVICE_SERIALNUM_RESPONSE
                || TAG == (uint)TLV_TAG.DRIVER_ENCRYPT_SUPPORT_RESPONSE
                || TAG == (uint)TLV_TAG.DRIVER_VERSION_RESPONSE
                || TAG == (uint)TLV_TAG.LANNELIX_BRAND_RESPONTE

                || TAG == (uint)TLV_TAG.LANNELIX_MODEL_RESPONSE
                || TAG == (uint)TLV_TAG.LANNELIX_SERIALNUM_RESPONSE);


        }

    }
}
