using System;
using System.IO;
using System.Text;
using TalvaBex.FCUConfig;

namespace TalvaBex
{
    /// <summary>
    /// Reads the fixed-width text fields of FCU replies (and writes them back in the same form).
    /// </summary>
    class FieldReader
    {
        readonly BinaryReader br;

        internal FieldReader(byte[] data, int offset = 0)
        {
            br = new BinaryReader(new MemoryStream(data ?? new byte[0]));
            br.BaseStream.Position = offset;
        }

        internal bool AtEnd
        {
            get { return br.BaseStream.Position >= br.BaseStream.Length; }
        }

        internal string str(int len)
        {
            byte[] b = br.ReadBytes(len);
            if (b.Length < len)
                throw new EndOfStreamException();
            return Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(b);
        }

        internal int num(int len)
        {
            return int.Parse(str(len).Trim());
        }

        internal long lng(int len)
        {
            return long.Parse(str(len).Trim());
        }

        internal byte[] bytes(int len)
        {
            return br.ReadBytes(len);
        }

        internal static string field(string value, int len)
        {
            value = value ?? "";
            return value.Length > len ? value.Substring(0, len) : value.PadRight(len, ' ');
        }

        internal static string field(long value, int len)
        {
            return value.ToString().PadLeft(len, '0');
        }

        internal static byte[] toBytes(string s)
        {
            return Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(s);
        }
    }
}
