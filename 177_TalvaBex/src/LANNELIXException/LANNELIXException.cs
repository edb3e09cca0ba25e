using System;

namespace TalvaBex
{
    /// <summary>
    /// Driver-side result codes. Success is 0 under all three names the code uses; the others
    /// sit above the FCU's own code ranges (ERROR_CODE_FCU) so the two never collide.
    /// </summary>
    public enum ERROR_CODE : uint
    {
        ERR_LANNELIX_SUCCESS = 0,
        EC_ERR_NO_ERROR = 0,
        EC_NONE = 0,

        EC_ERR_FAILED = 0xE001,
        EC_ERR_INVALID_PARAMETER = 0xE002,
        EC_ERR_DATA_PARSE = 0xE003,
        ERR_DATA_PARSE = 0xE004,
        EC_ERR_PARSE_RESPONSE = 0xE005,
        EC_ERR_CMD_MATCH = 0xE006,
        EC_ERR_ENC_GMP_MSG = 0xE007,
        EC_ERR_DEC_GMP_RESPONSE = 0xE008,
        EC_ERR_INVALID_GMP_LEN = 0xE009,
        EC_ERR_GMP_MSG_PARSE = 0xE00A,
        EC_ERR_COMMPORT_ACKERR = 0xE00B,
        EC_ERR_COMMPORT_RECVERR = 0xE00C,
        EC_ERR_COMMPORT_RECVTIMEOUT = 0xE00D,
        EC_ERR_COMMPORT_SEND = 0xE00E,
        EC_ERR_COMMPORT_TIMEOUT = 0xE00F,
        EC_ERR_INVALID_SERIALPORT_DEVICE = 0xE010,
        ERR_COMMUCATION = 0xE011,
        ERR_OPEN_COMM = 0xE012,
        // the FCU's own code (ERROR_CODE_FCU.ERR_EFT_NEED_INFO)
        ERR_EFT_NEED_INFO = 0xEF09,
        ERR_LANNELIX_MATCH = 0xE014,
        CE_ERR_PARAM_INTEGRITY = 0xE015,
        CE_ERR_LOGO_SIZE_OVERFLOW = 0xE016,
        CE_ERR_SW_UPD_PACKAGE_FULL_TIMEOUT = 0xE017,
        CE_ERR_SW_UPD_PACKAGE_PART_TIMEOUT = 0xE018,
    }
}

namespace TalvaBex.LANNELIXException
{
    /// <summary>
    /// Carries a result code out of parameter building and sending; the public commands turn it
    /// back into their return value.
    /// </summary>
    public class LANNELIXException : Exception
    {
        public int ErrorCode { get; private set; }

        public LANNELIXException(int errorCode)
            : base("Error code " + errorCode.ToString("X"))
        {
            ErrorCode = errorCode;
        }

        public LANNELIXException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
