/*
 * A TlvReader whose tags are all three bytes, read big-endian from the stream. hasChild answers
 * true for a fixed set of tag IDs, and TlvReader.read hands this reader to each element's
 * parseData.
 */
using TalvaBex.Tlv;
using TalvaBex.Tlv.Exceptions;
using TalvaBex.Tlv.reader;
using System;
using System.IO;

namespace TalvaBex.GMP.reader
{
    class TagOnlyReader:TlvReader
    {
        internal TagOnlyReader(ITLVCreator creator):base(creator)
        {

        }

        /// <summary>
        /// Always consumes exactly three bytes, even past the end of the stream, where readTLVTag
        /// turns ReadByte's -1 into 0xFF.
        /// </summary>
        public override UInt32 readTag(Stream stream, out int tagBytes)
        {
            tagBytes = 3;//always 3 
            return readTLVTag(stream);
        }

        /// <summary>
        /// Returns a SimpleTLVElement whatever the tag; being virtual, it can be replaced in a
        /// subclass.
        /// </summary>
        public virtual TLVELement createChild(uint TAG)
        {
            return new SimpleTLVElement(TAG);
        }

        /// <summary>
        /// Only the listed IDs give true. Every other ID, such as MATCH_RESPONSE or
        /// DEVICE_INFO_GROUP, gives false, and GroupAndTagReader inherits this list unchanged.
        /// </summary>
        public override bool hasChild(UInt32 ID)
        {
            switch (ID)
            {
                case (uint)TLV_TAG.ALT_FILESNAME:
                case (uint)TLV_TAG.ALT_FILE_POSITION:
                case (uint)TLV_TAG.ALT_FILE_SIZE:
                case (uint)TLV_TAG.ALT_FILE_TYPE:
                case (uint)TLV_TAG.CUSTOMER_FIRST_NAME:
                case (uint)TLV_TAG.CUSTOMER_LAST_NAME:
                case (uint)TLV_TAG.COMMANDRESPONSE:
                case (uint)TLV_TAG.COMMANDREQUEST:
                case (uint)TLV_TAG.COMMANDREQUEST_STR:
                case (uint)TLV_TAG.COMMANDRESPONSE_STR:
                case (uint)TLV_TAG.DEVICE_INFO:
                case (uint)TLV_TAG.DEVICE_BRAND:
                case (uint)TLV_TAG.DEVICE_MODEL:
                case (uint)TLV_TAG.DEVICE_NAME:
                case (uint)TLV_TAG.DEVICE_SERIAL_NUMBER:
                case (uint)TLV_TAG.DRIVER_ENCRYPT_SUPPORT:
                case (uint)TLV_TAG.DRIVER_INFO:
                case (uint)TLV_TAG.DRIVER_VERSION:
                case (uint)TLV_TAG.LANNELIX_BRAND:
                case (uint)TLV_TAG.LANNELIX_DETAILS:
                case (uint)TLV_TAG.LANNELIX_MODEL:
                case (uint)TLV_TAG.LANNELIX_SERIAL_NUM:
                case (uint)TLV_TAG.OPERATOR_NAME:
                case (uint)TLV_TAG.PAYMENT_TYPE:
                case (uint)TLV_TAG.RECEIPT_NO:
                case (uint)TLV_TAG.SALES_COUNT:
                case (uint)TLV_TAG.SALES_ITEM:
                case (uint)TLV_TAG.SALES_TOTAL:
                    return true;

            }
            return false;
        }
       
    }
}
