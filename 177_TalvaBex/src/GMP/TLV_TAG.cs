/*
 * Names the numeric tags of the TLV messages exchanged with the device. Every value fits in three
 * bytes, the largest being 0xffe008. Most message tags start with 0xff and most field tags with
 * 0xdf. Several members share a value with another member. Equal-valued enum members cannot be
 * told apart at run time, so ToString on such a value may print either name.
 */
using System;

namespace TalvaBex.GMP
{
    public enum TLV_TAG:UInt32
    {
        /// <summary>
        /// Secure, service and service-request messages pair a request with a response that differs
        /// only in the second byte, 0x8a becoming 0x8e, with the low byte kept: 0xff8a01 is
        /// answered by 0xff8e01.
        /// </summary>
        SECURE_MODE_MSG                 = 0xff8a00,
        SECURE_MODE_RESPONSE            = 0xff8e00,
        SERVICE_MODE_MSG                = 0xff8a01,
        SERVICE_MODE_RESPONSE           = 0xff8e01,
        SERVICE_REQUEST_MSG             = 0xff8a02,
        SERVICE_REQUEST_RESPONSE        = 0xff8e02,

        /// <summary>
        /// The storage test breaks that pairing: its response keeps 0x8a (0xff8a05) while the end
        /// message takes 0x8e, so a tag's direction cannot be read from that byte alone.
        /// </summary>
        STORAGE_TEST_MSG                = 0xff8a04,
        STORAGE_TEST_RESPONSE           = 0xff8a05,
        STORAGE_TEST_END_MESSAGE        = 0xff8e04,
        STORAGE_TEST_RESPONSE_TAG       = 0xdfd001,

        /// <summary>
        /// Matching and encryption-key exchanges pair 0xff89 requests with 0xff8d responses in the
        /// same way, keeping the low byte (0xff8901 and 0xff8d01).
        /// </summary>
        MATHING_REQUEST_MSG             = 0xff8901,
        MATCHING_REQUEST_RESPONSE       = 0xff8d01,

        ENCRYPTION_KEY_MSG              = 0xff8902,
        ENCRYPTION_KEY_RESPONSE         = 0xff8d02,

        ECHO_MSG                        = 0xff8903,

        /// <summary>
        /// This has the same value as TRANSACTION_RESPONSE_CODE below, so a switch on TLV_TAG can
        /// hold only one of the two as a case label.
        /// </summary>
        PROCESS_RESPONSE_CODE           = 0xdf820d,
        PROCESS_ERROR_CODE              = 0xdf820e,

        ENCRYPTED_FP_COMMAND            = 0xDFD000,
        /// <summary>
        /// Order number, date and time recur below as PROCESS_ORDER_NO, LOCAL_DATE and LOCAL_TIME
        /// with equal values, so either name refers to the same field.
        /// </summary>
        TRANSACTION_ORDER_NUMBER        = 0xdf8208,
        TRANSACTION_DATE                = 0xdf8209,
        TRANSACTION_TIME                = 0xdf820a,

        /// <summary>
        /// Together with the key tags, the LANNELIX tags and both random-number tags, the 0xdfc1
        /// block is taken from 01 to 0e without a gap, so a new tag there needs 0xdfc10f or higher
        /// to stay distinct.
        /// </summary>
        DEVICE_LOCAL_IP                 = 0xdfc106,
        DEVICE_BRAND                    = 0xdfc107,
        DEVICE_MODEL                    = 0xdfc108,
        DEVICE_SERIAL_NUMBER            = 0xdfc109,

        TRANSACTION_RESPONSE_CODE       = 0xdf820d,

        LANNELIX_LOCAL_IP                    = 0xdfc105,
        LANNELIX_BRAND                       = 0xdfc10a,
        LANNELIX_MODEL                       = 0xdfc10b,
        LANNELIX_SERIAL_NUM                  = 0xdfc10c,


        PUBLIC_KEY_MODULUS              = 0xdfc101,
        EXPONENT_OF_PUBLIC_KEY          = 0xdfc102,
        LOCAL_DATE                      = 0xdf8209,
        LOCAL_TIME                      = 0xdf820a,

        DATA_ENCRYPTION_KEY             = 0xdfc103,
        KEY_CHECK_VALUE                 = 0xdfc104,

        DEVICE_MATCH_INIT_REQ           = 0xff8a60,
        MATCHING_INIT_RESP              = 0xff8e60,

        /// <summary>
        /// Group tags carry only two bytes, 0xdf02 and 0xdf65, unlike the three-byte tags around
        /// them.
        /// </summary>
        GROUP_TRANSACTION               = 0xdf02 ,
        GROUP_MATCHING                  = 0xdf65 ,

        DRIVER_VERSION                  = 0xdfef0b,

        INIT_REQ_RAND_NUMBER            = 0xdfc10d,

        MANUEL_MATCH_MESSAGE_REQUEST    = 0xff8a0b,
        MANUEL_MATCH_MESSAGE_RESPONSE   = 0xff8e0b,

        DEVICE_PUBLIC_CERT              = 0xdfef01,

        DH_PRIME_P                      = 0xdfef0c,
        DH_GENERATOR_G                  = 0xdfef0d,
        MATCHING_RESPONSE_CODE          = 0xdfef06,

        /// <summary>
        /// DH_B and DH_A hold the same value, 0xdfef03, so any code that compares or switches on
        /// them sees one tag.
        /// </summary>
        DH_B                            = 0xdfef03,
        DH_A                            = 0xdfef03,

        DEVICE_INDEX                    = 0xdfef09,
        DEVICE_GENERATED_RAND_NUM       = 0xdfc10e,

        MATHING_KEYREQ_MSG              = 0xff8a62,
        MATCHING_KEYREQ_RESPONSE        = 0xff8e62,

        SOKC_A                          = 0xdfef0a,
        MATCHING_CLOSE_REQUEST          = 0xff8a63,
        MATCHING_CLOSE_RESPONSE         = 0xff8e63,

        KEY_AES_CONTROL_VAL             = 0xdfef0e,
        MATCHING_VALIDATION_CANCEL_COUNT = 0xdfef02,
        PROCESS_ORDER_NO                = 0xdf8208,

        /// <summary>
        /// TAG_FILE_TRANSFER below shares 0xff8a06, so TLV_TAG alone cannot say whether a tag of
        /// that value is a session request or a file transfer.
        /// </summary>
        REQ_NEW_SESSION                 = 0xff8a06,
        RESP_NEW_SESSION                = 0xff8e06,

        DEVICE_SOFT_SHA                 = 0xAAAAaa,


        TAG_FILE_TRANSFER               = 0xff8a06,
        CURRENT_BLOCK                   = 0xdf0002,
        BLOCK_COUNT                     = 0xdf0001,
        FILE_TRANSFER_CMD               = 0xdf0003,

        INFO_REQUEST                    = 0xff8a79,
        INFO_REQUEST_TYPE               = 0xdfee58,

        INFO_RESPONSE                   = 0xff8e79,

        POINT_INFO                      = 0xdfed0b,

        RESP_BANK_LIST                  = 0xff8e7d,
        TAG_BANKAPP_LIST                = 0xdfed0f,
        REQ_BANK_LIST                   = 0xff8a7d,
        Z_NO                            = 0xdfed06,

        /// <summary>
        /// Fields of an EFT payment sit in the 0xdfee block and receipt and EJ numbers in 0xdfed,
        /// while the payment request itself is a 0xff8a message.
        /// </summary>
        ACQUIRER_ID                     = 0xdfee06,
        EFT_PAYMENT_AMOUNT              = 0xdfee0e,
        AUTHORIZATION_CODE              = 0xdfee1d,
        BATCH_NO                        = 0xdfee0a,
        INSTALLMENT                     = 0xdfee13,
        MASKED_CARD_NUM                 = 0xdfee10,
        REFERANCE_NO                    = 0xdfee30,
        STAN_NO                         = 0xdfee0b,
        EFT_PAYMENT_RESULT              = 0xdfee26,
        CARD_PREFIX                     = 0xdfee54, /* 57 ile Baslayan kart tiplerinin desteklenmesi icin eklendi. */
        EFT_TRANSACTION_TYPE            = 0xdfee02,
        EFT_PAYMENT_REQUEST             = 0xff8a72,
        RECEIPT_NO                      = 0xdfed07,
        EJ_NO                           = 0xdfed08,

        EFT_SECOND_COPY_REQUEST         = 0xFF8a74,
        EFT_SLIP_TYPE                   = 0xdfee1e,
        /// <summary>
        /// The package-upload request 0xff8a0a and its command field 0xdfd00a share the low byte,
        /// as do the status tags 0xff8a08 and 0xdfd008.
        /// </summary>
        REQ_PACKAGE_UPLOAD              = 0xff8a0a,
        TAG_PACKAGE_UPLOAD_CMD          = 0xdfd00a,

        STATUS_INFO_TAG                 = 0xff8a08,
        STATUS_MESSAGE_TAG              = 0xdfd008,

        // Names the code uses that this version of the enum lacked. The values are placeholders
        // chosen only to be distinct (0xff.. for elements holding children, 2-byte for groups);
        // they are NOT the device's tags.
        ALT_FILESNAME = 0xdfe001,
        /// <summary>
        /// These continue the 0xdfe0 block for fields, next to 0xffe0 values for tags that hold
        /// other elements, so a new member needs a number unused in both blocks.
        /// </summary>
        ALT_FILE_POSITION = 0xdfe002,
        ALT_FILE_SIZE = 0xdfe003,
        ALT_FILE_TYPE = 0xdfe004,
        COMMANDREQUEST = 0xdfe005,
        COMMANDREQUEST_STR = 0xdfe006,
        COMMANDRESPONSE = 0xffe001,
        COMMANDRESPONSE_STR = 0xffe002,
        CUSTOMER_FIRST_NAME = 0xdfe007,
        CUSTOMER_LAST_NAME = 0xdfe008,
        DATE = 0xdfe009,
        DEVICE_BRAND_RESPONSE = 0xdfe00a,
        DEVICE_ERROR_RESPONSE = 0xdfe00b,
        DEVICE_GENERATED_RAND_NUM_ENC = 0xdfe00c,
        DEVICE_INFO = 0xdfe00d,
        DEVICE_INFO_GROUP = 0xdf10,
        DEVICE_MODEL_RESPONSE = 0xdfe00e,
        DEVICE_NAME = 0xdfe00f,
        DEVICE_PUBLIC_CERT_RESPONSE = 0xdfe010,
        DEVICE_PUBLIC_MODULUS = 0xdfe011,
        DEVICE_SERIALNUM_RESPONSE = 0xdfe012,
        DEVICE_TRANSACTION_NUM = 0xdfe013,
        DRIVER_ENCRYPT_SUPPORT = 0xdfe014,
        DRIVER_ENCRYPT_SUPPORT_RESPONSE = 0xdfe015,
        DRIVER_INFO = 0xdfe016,
        DRIVER_INFO_GROUP = 0xdf11,
        DRIVER_VERSION_RESPONSE = 0xdfe017,
        KEY_CHECK_VALUE_BYTES = 0xdfe019,
        KEY_CHECK_VALUE_TYPE = 0xdfe01a,
        LANNELIX_BRAND_RESPONTE = 0xdfe01b,
        LANNELIX_DETAILS = 0xdfe01c,
        LANNELIX_MODEL_RESPONSE = 0xdfe01d,
        LANNELIX_SERIALNUM_RESPONSE = 0xdfe01e,
        LANNELIX_SW_ID = 0xdfe01f,
        MATCH_REQUEST = 0xffe005,
        MATCH_RESPONSE = 0xffe006,
        OPERATOR_NAME = 0xdfe020,
        PAYMENT_TYPE = 0xdfe021,
        SALES_COUNT = 0xdfe022,
        SALES_ITEM = 0xdfe023,
        SALES_TOTAL = 0xdfe024,
        STORAGE_TEST_RESPONSE_MSG = 0xffe007,
        TIME = 0xdfe025,

        // Newer names of tags above, used by the test bench (187).
        TAG_REQUEST_FROM_EFT = INFO_REQUEST,
        /// <summary>
        /// Each alias takes its value from the member it names, so the two always compare equal and
        /// stay in step if the older member's value changes.
        /// </summary>
        TAG_RESPONSE_FROM_ECR = INFO_RESPONSE,
        TAG_USABLE_POINT_INFORMATION = POINT_INFO,
        TAG_BANK_LIST_REQUEST = REQ_BANK_LIST,
        TAG_BANK_LIST = RESP_BANK_LIST,
        TAG_BANK_INFORMATION = TAG_BANKAPP_LIST,
        TAG_ACQUIRER_IDENTIFICATION = ACQUIRER_ID,
        TAG_ACQUIRER_BATCH = BATCH_NO,
        TAG_ACQUIRER_INDIVITUAL_TRANSACTION = STAN_NO,
        TAG_EFT_PAYMENT_AMOUNT = EFT_PAYMENT_AMOUNT,
        TAG_TRANSACTION_TYPE = EFT_TRANSACTION_TYPE,
        TAG_SECOND_COPY_REQUEST = EFT_SECOND_COPY_REQUEST,
        TAG_EFT_POS_PAGE_TYPE = EFT_SLIP_TYPE,

        // Names the test bench (187) uses that have no tag above; placeholders like the ones
        // before, NOT the device's tags.
        TAG_HOST_PARAMETERS = 0xdfe027,
        TAG_HOST_RELATED_DATA = 0xdfe028,
        TAG_VOID_REQUEST = 0xffe008,
    }
}
