using TalvaBex.GMP;
using TalvaBex.Tlv;

namespace TalvaBex.Util
{
    /// <summary>
    /// Reads the process response and error codes a GMP response carries.
    /// </summary>
    static class TlvHelper
    {
        static int readCode(TLVELement response, TLV_TAG tag)
        {
            SimpleTLVElement elem = response == null ? null : response.getChildByTag((uint)tag) as SimpleTLVElement;
            if (elem == null || elem.data == null)
                return 0;
            int code = 0;
            foreach (byte b in elem.data)
                code = (code << 8) | b;
            return code;
        }

        /// <summary>
        /// 0 (EC_NONE) when the device processed the message.
        /// </summary>
        internal static int getResponseCode(TLVELement response)
        {
            return readCode(response, TLV_TAG.PROCESS_RESPONSE_CODE);
        }

        internal static int getErrorCode(TLVELement response)
        {
            return readCode(response, TLV_TAG.PROCESS_ERROR_CODE);
        }
    }
}
