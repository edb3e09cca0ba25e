/*
 * Builds and parses framed command messages sent as a TLV element. getBytes lays out a start byte
 * 0x02, a two-byte length, the command byte, optional data, a CRC-16 and an end byte 0x03.
 * getEncryptedBytes runs that frame through the ICipherable and caches the result, which
 * getRawDataLen and writeMessageData both use, so the reported length matches the bytes written.
 * On receipt, onRawDataRead decrypts the data and parseFromFullMsg splits it back into CmdId and
 * CmdData.
 */
using System;
using System.IO;
using System.Linq;
using TalvaBex.Crypto;
using TalvaBex.Tlv;
using TalvaBex.Tlv.Exceptions;
using TalvaBex.Util;

namespace TalvaBex.Command
{
    public class FPCommand : TLVELement
    {
        public const int NAK = 0x15;

        public FPCOMMAND_ID CmdID
        {
            get { return (FPCOMMAND_ID)CmdId; }
        }
        public byte CmdId = 0x14;

        public byte[] CmdData;

        byte[] _encBytes = null;
        byte[] _encKey = null;

        ICipherable cipherable=new DummyCipherable();

        /// <summary>
        /// A null cipher keeps the DummyCipherable default, so the public constructors, which pass
        /// null, keep it until setEncryptor replaces it.
        /// </summary>
        internal FPCommand(ICipherable iCipherable)
            : base((uint)ID_LIST.ID_CMD)
        {
            if (iCipherable != null)
                cipherable = iCipherable;
        }

        public FPCommand() :
            this(null)
        {
        }

        public FPCommand(byte cmdID) :
            this(null)
        {
            CmdId = cmdID;
        }

        /// <summary>
        /// The frame is the data length plus 7 bytes. With 3 data bytes the array is 10 bytes and
        /// the length field holds 4, which counts the command byte plus the data.
        /// </summary>
        internal byte[] getBytes()
        {
            int len = CmdData != null ? CmdData.Length : 0;
            byte[] res = new byte[len + 7];

            BinaryWriter bw = new BinaryWriter(new MemoryStream(res));
            bw.Write((byte)0x02);
            // BitConverter gives host byte order, so reversing it puts the high byte first on a
            // little-endian host.
            bw.Write(BitConverter.GetBytes((short)(len + 1)).Reverse().ToArray());
            bw.Write(CmdId);
            if (CmdData != null)
                bw.Write(CmdData);

            // The buffer is flushed here because CRC reads the bytes directly from res, so
            // everything written so far must already be in the array.
            bw.Flush();
            // The checksum covers len + 3 bytes starting at index 1: the length field, the command
            // byte and the data, but not the start byte.
            bw.Write(BitConverter.GetBytes(CRC(res, len + 3)).Reverse().ToArray());
            bw.Write((byte)0x03);
            bw.Flush();
            return res;
        }

        /// <summary>
        /// The encrypted frame is built once and cached. Later changes to CmdId, CmdData or the
        /// cipher do not change what is returned or written.
        /// </summary>
        internal byte[] getEncryptedBytes()
        {
            if (_encBytes != null)
                return _encBytes;
            byte[] plain = getBytes();
            _encBytes = cipherable.encryp(plain);
            return _encBytes;
        }

        /// <summary>
        /// Reflected CRC-16 with initial value 0xFFFF and polynomial 0xA001, applied from tmp[1]
        /// through tmp[len]; index 0 is skipped.
        /// </summary>
        short CRC(byte[] tmp, int len)
        {
            int i, j;
            int wCRC = 0xFFFF;
            int wPolynom = 0xA001;
            for (i = 1; i < (len + 1); i++)
            {
                wCRC ^= tmp[i];
                for (j = 0; j < 8; j++)
                {
                    if ((wCRC & 1) > 0)
                        wCRC = (wCRC >> 1) ^ wPolynom;
                    else
                        wCRC >>= 1;
                }
            }
            return (short)wCRC;
        }

        public override int getRawDataLen()
        {
            byte[] encBytes = getEncryptedBytes();
            return encBytes.Length;
        }

        public override void writeMessageData(Stream stream)
        {
            byte[] encBytes = getEncryptedBytes();
            stream.Write(encBytes, 0, encBytes.Length);
        }

        public override void onRawDataRead(byte[] data)
        {
            parseFromFullMsg(cipherable.decrypt(data));
        }

        /// <summary>
        /// The length at offset 1 counts the command byte plus the data. For example, len 5 gives
        /// CmdId from offset 3 and four data bytes from offsets 4 to 7. When len is 1 or less,
        /// CmdData is left unchanged.
        /// </summary>
        void parseFromFullMsg(byte[] Message)
        {
            if (Message == null)
                throw new GMPMessageParseException("Command data is null");

            // For element ID 0xDFD001 the whole decrypted message is kept as CmdData, and no frame
            // fields are read.
            if (ID == 0xDFD001)
                CmdData = Message;
            else
            {
                int len = GenericFunctions.leByteToShort(Message, 1);
                CmdId = Message[3];
                if (len > 1)
                {
                    CmdData = new byte[len - 1];
                    System.Array.Copy(Message, 4, CmdData, 0, CmdData.Length);
                }
            }
        }

        /// <summary>
        /// Returns 0 unless the reply is a NAK that carries data; in that case the value read from
        /// the first two bytes of CmdData is the result.
        /// </summary>
        internal int getCMDResult()
        {
            if (CmdData == null && CmdId != NAK)
                return 0;
            if (CmdId == NAK && CmdData != null)
                return GenericFunctions.leByteToShort(CmdData, 0);
            return 0;
        }

        internal void setEncryptor(ICipherable cipherable)
        {
            if (cipherable != null)
                this.cipherable = cipherable;
        }

        internal ICipherable getEncryptor()
        {
            return cipherable == null ? new DummyCipherable() : cipherable;
        }

        /// <summary>
        /// Null input is ignored. When CmdData is null, the given array itself becomes CmdData
        /// without being copied; otherwise a new array holds the old data followed by the new
        /// bytes.
        /// </summary>
        internal void appendData(byte[] bytesToAdd)
        {
            if (bytesToAdd == null)
                return;
            if (CmdData == null)
            {
                CmdData = bytesToAdd;
                return;
            }
            byte[] newBuff = new byte[CmdData.Length + bytesToAdd.Length];

            System.Array.Copy(CmdData, 0, newBuff, 0, CmdData.Length);
            System.Array.Copy(bytesToAdd, 0, newBuff, CmdData.Length, bytesToAdd.Length);
            CmdData = newBuff;
        }
    }
}
