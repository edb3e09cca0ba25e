/*
 * Holds a parsed matching request or response, as created by MatchingMessageCreator, and exposes
 * its children's bytes by tag. It carries no value bytes itself: getRawDataLen is zero and writing
 * emits nothing. Each getter looks up one child and reads it as a SimpleTLVElement.
 */
using TalvaBex.FCUConfig;
using TalvaBex.Tlv;
using TalvaBex.Tlv.Exceptions;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace TalvaBex.GMP.TopLevelMessages.Matching
{
    class GMPMatchingResp:TLVELement
    {
        public GMPMatchingResp(UInt32 ID)
            : base(ID)
        { }
        
        public override int getRawDataLen()
        { return 0; }

        public override void writeMessageData(Stream stream)
        {
            
        }

        public override void onRawDataRead(byte[] data)
        {
        }


        /// <summary>
        /// When the lookup yields no SimpleTLVElement, tmp is null and reading data throws
        /// NullReferenceException; getDH_P, getDH_G and getLANNELIXGeneratedRandNum behave the same
        /// way.
        /// </summary>
        internal byte[] getDevicePublicCert()
        {
            SimpleTLVElement tmp = getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.DEVICE_PUBLIC_CERT)) as SimpleTLVElement;
            return tmp.data;
        }

        internal byte[] getDH_P()
        {
           SimpleTLVElement tmp = getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.DH_PRIME_P)) as SimpleTLVElement;
           return tmp.data;
        }

        internal byte[] getDH_G()
        {
            SimpleTLVElement tmp = getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.DH_GENERATOR_G)) as SimpleTLVElement;
            return tmp.data;
        }

        internal byte[] getLANNELIXGeneratedRandNum()
        {
            SimpleTLVElement tmp = getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.DEVICE_GENERATED_RAND_NUM)) as SimpleTLVElement;
            return tmp.data;
        }

        /// <summary>
        /// Reads the DH_B child and, unlike the getters above, throws GMPMessageParseException when
        /// no simple child is found.
        /// </summary>
        internal byte[] getDH_A()
        {
            SimpleTLVElement tmp = getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.DH_B)) as SimpleTLVElement;
         
            if(tmp == null)
             throw new GMPMessageParseException("Cannot read DH_A from response");

            return tmp.data;
        }

        /// <summary>
        /// Same pattern as the previous getter, for the SOKC_A child.
        /// </summary>
        internal byte[] getEncrypted_A()
        {
            SimpleTLVElement tmp = getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.SOKC_A)) as SimpleTLVElement;
         if(tmp == null)
             throw new GMPMessageParseException("Cannot read SOKC_A from response");

            return tmp.data;

        }

        /// <summary>
        /// The error child holds hex text decoded with PropertyConfiguration's encoding: "1A" gives
        /// 26 and "00" gives 0. A missing child, another element type or text that does not parse
        /// all give 99.
        /// </summary>
        internal int getMatchingMsgResponse()
        {
            TLVELement errRespTag = getChildByTag((uint)TLV_TAG.DEVICE_ERROR_RESPONSE);
            SimpleTLVElement errRespMsg = errRespTag as SimpleTLVElement;
            if (errRespMsg != null)
            {
                string errVal = Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetString(errRespMsg.data);
                int val;
                if (Int32.TryParse(errVal, NumberStyles.HexNumber,  CultureInfo.InvariantCulture, out val))
                    return val;
                else
                    return 99;
            }
            else
                return 99;
        }
    }
}
