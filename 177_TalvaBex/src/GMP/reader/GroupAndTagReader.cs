/*
 * Reads tags where some are two-byte group tags and the rest are three-byte tags. readTag first
 * takes two bytes and checks them against the group list. On a miss it reads those bytes again as
 * the start of a three-byte tag, by rewinding a seekable stream or by rebuilding them in memory.
 * Everything else, including hasChild, is inherited from TagOnlyReader.
 */
using TalvaBex.GMP.Groups;
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalvaBex.GMP.reader
{
    class GroupAndTagReader:TagOnlyReader
    {
        List<UInt32> grouptags;
        public GroupAndTagReader(ITLVCreator creator,List<UInt32> groupTags) :base(creator)
        {
            // The caller's list is kept by reference, so later changes to it affect matching.
            grouptags = groupTags;
        }

        public override uint readTag(Stream stream, out int tagBytes)
        {
            // Holds only for the group case; both fallback branches overwrite it with the base
            // reader's 3.
            tagBytes = 2;
            byte[] buffer = new byte[2];
            // Reads until both bytes arrive or the stream ends.
            int read = readFully(stream, buffer, 0, 2);

            UInt32 groupTagVal;
            if(read == 2 && isGroupTag(buffer,out groupTagVal))
            {
                return (groupTagVal);
            }
            else if(stream.CanSeek)
            {
                // Rewinds only the bytes actually read, so a stream that ended early is restored
                // correctly.
                stream.Position = stream.Position - read;
                return base.readTag(stream, out tagBytes);
            }
            else
            {
                //create a 3 byte array
                byte[] tmpbuffer = new byte[3];
                // For the non-group pair 0x12 0x34 followed by 0x56, the rebuilt buffer yields tag
                // 0x123456, the same as the seekable path.
                int extra = read == 2 ? readFully(stream, tmpbuffer, 2, 1) : 0; // read the third byte from the stream and contiune reading tag
                Array.Copy(buffer, 0, tmpbuffer, 0, read);

                // If the stream ran short, the MemoryStream holds fewer than three bytes, and the
                // base reader turns each missing byte into 0xFF.
                return base.readTag(new MemoryStream(tmpbuffer, 0, read + extra), out tagBytes);
            }

            
        }

        /// <summary>
        /// Returns the count of bytes that arrived instead of throwing, so a short stream shows up
        /// as a smaller count.
        /// </summary>
        private static int readFully(Stream stream, byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int n = stream.Read(buffer, offset + total, count - total);
                if (n <= 0)
                    break;
                total += n;
            }
            return total;
        }

        /// <summary>
        /// Combines the two bytes big-endian before the lookup: 0x12 0x34 becomes 0x1234.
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
