using TalvaBex.Tlv;
using System;

namespace TalvaBex.GMP.TopLevelMessages
{
    /**
     * 
     * 0xFA004	GMP Encryption Response
The Device shall return this TLVData Object to send the Triple DES key as a Response to the GMP for a received TLVData Object, 0xFA002
The following table defines the TLVData Object data elements.
     * */
    class GMPEncryptionKeyResponse:TLVELement
    {
        /// <summary>
        /// Response marker with no payload of its own.
        /// </summary>
        public GMPEncryptionKeyResponse()
            :base((uint)TLV_TAG.ENCRYPTION_KEY_RESPONSE)
        { }
        public override int getRawDataLen()
       
        { return 0; }

        public override void writeMessageData(System.IO.Stream stream)
        {
        }

        public override void onRawDataRead(byte[] data)
        {
        }
    }
}
