using TalvaBex.GMP.Groups;
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalvaBex.GMP.reader
{
    /// <summary>
    /// Reader that first tries a 2-byte group tag and otherwise falls back to a 3-byte tag.
    /// </summary>
    class GroupAndTagReader:TagOnlyReader
    {
        List<UInt32> grouptags;
        public GroupAndTagReader(ITLVCreator creator,List<UInt32> groupTags) :base(creator)
        {
            grouptags = groupTags;
        }

        public override uint readTag(Stream stream, out int tagBytes)
        {
            tagBytes = 2;
            byte[] buffer = new byte[2];
            // Assumes that Read returns both bytes.
            stream.Read(buffer,0,2);

            UInt32 groupTagVal;
            if(isGroupTag(buffer,out groupTagVal))
            {
                return (groupTagVal);
            }
            else if(stream.CanSeek)
            {
                // Steps back so the base reader sees all 3 tag bytes; tagBytes is then set to 3 by
                // the base.
                stream.Position = stream.Position - 2;
                return base.readTag(stream, out tagBytes);
            }
            else
            {
                //create a 3 byte array
                byte[] tmpbuffer = new byte[3];
                stream.Read(tmpbuffer, 2, 1); // read the third byte from the stream and contiune reading tag
                Array.Copy(buffer, 0, tmpbuffer, 0, 2);

                return base.readTag(new MemoryStream(tmpbuffer), out tagBytes);
            }

            
        }

        /// <summary>
        /// The two bytes are combined big-endian, e.g. FA 01 gives 0xFA01.
        /// </summary>
        private bool isGroupTag(byte[] buffer, out UInt32 gTagVal)
        {
            UInt32 retVal = 0;
            gTagVal = 0;

            retVal |= buffer[0];
            retVal <<= 8;
            retVal |= buffer[1];

            if(grouptags.Contains(retVal))
            {
                gTagVal = retVal;
                return true;
            }
            else
            return false;
        }
    }

}
