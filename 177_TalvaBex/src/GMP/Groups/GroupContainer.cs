/*
 * A TLV element of group tag type with no value bytes of its own: it reports zero raw length,
 * writes nothing and ignores raw data.
 */
using TalvaBex.Tlv;
using System.IO;

namespace TalvaBex.GMP.Groups
{
    class GroupContainer:TLVELement
    {
        public GroupContainer(uint ID):base(ID)
        { _type = TLV_TAG_TYPE.GRUOP_TAG; }
        public override int  getRawDataLen()
        { return 0; }
        public override void  writeMessageData(System.IO.Stream stream)
        {
            
        }

        public override void onRawDataRead(byte[] data)
        {
        }
    }
}
