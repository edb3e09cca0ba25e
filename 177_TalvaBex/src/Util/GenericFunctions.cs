using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Encore.Log;
using TalvaBex.FCUConfig;
using TalvaBex.Log;

namespace TalvaBex.Util
{
    /// <summary>
    /// Number, string and byte helpers shared by the commands, the config and the protocol code.
    /// </summary>
    public static class GenericFunctions
    {
        /// <summary>
        /// While true, each MAC address read is written to the log; fcuOpen turns it off.
        /// </summary>
        public static bool logMacAdress = true;

        /// <summary>
        /// Folder of the driver assembly; Config/, Certificates/ and the log folder are under it.
        /// </summary>
        public static string RootPath
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        public static string AssemblyName
        {
            get { return Path.GetFileName(Assembly.GetExecutingAssembly().Location); }
        }

        public static bool workOnLinux
        {
            get
            {
                int p = (int)Environment.OSVersion.Platform;
                return p == 4 || p == 6 || p == 128;
            }
        }

        public static string getWorkingFolder()
        {
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Two bytes, low byte first.
        /// </summary>
        public static ushort leByteToShort(byte[] data, int offset)
        {
            return (ushort)(data[offset] | (data[offset + 1] << 8));
        }

        public static byte[] shortToLE(ushort value)
        {
            return new byte[] { (byte)value, (byte)(value >> 8) };
        }

        /// <summary>
        /// Packed BCD over byteCount bytes, e.g. 240131 in 3 bytes gives 0x24 0x01 0x31.
        /// </summary>
        public static byte[] ToBcd(int value, int byteCount)
        {
            byte[] ret = new byte[byteCount];
            for (int i = byteCount - 1; i >= 0; i--)
            {
                int lo = value % 10;
                value /= 10;
                int hi = value % 10;
                value /= 10;
                ret[i] = (byte)((hi << 4) | lo);
            }
            return ret;
        }

        public static int fromBcd(byte[] data)
        {
            int ret = 0;
            foreach (byte b in data)
                ret = ret * 100 + ((b >> 4) * 10) + (b & 0x0F);
            return ret;
        }

        public static string ByteArrayToHexString(byte[] data)
        {
            return ByteArrayToHexString(data, data == null ? 0 : data.Length);
        }

        /// <summary>
        /// Hex of the first len bytes.
        /// </summary>
        public static string ByteArrayToHexString(byte[] data, int len)
        {
            if (data == null)
                return "";
            return BitConverter.ToString(data, 0, Math.Min(len, data.Length)).Replace("-", " ");
        }

        /// <summary>
        /// Zero-padded decimal of the given width, e.g. (7, 3) gives "007".
        /// </summary>
        public static string Int2Str(int value, int len)
        {
            return value.ToString().PadLeft(len, '0');
        }

        public static string getStrfromBr(BinaryReader br, int len)
        {
            byte[] data = br.ReadBytes(len);
            if (data.Length < len)
                throw new EndOfStreamException();
            return Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(data);
        }

        /// <summary>
        /// Cuts the raw data into consecutive fields of the given widths.
        /// </summary>
        public static string[] getStringsFromRawData(byte[] data, params int[] lens)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            return lens.Select(l => getStrfromBr(br, l)).ToArray();
        }

        /// <summary>
        /// Quantity field of an item line: weighed quantities are in grams ("1.250"), counts are
        /// whole numbers.
        /// </summary>
        public static string getQuantityString(int quantity, int isWeight)
        {
            if (isWeight == 1)
                return (quantity / 1000) + "." + (quantity % 1000).ToString().PadLeft(3, '0');
            return quantity.ToString();
        }

        /// <summary>
        /// Amounts travel as whole kuruş in an 8-character field.
        /// </summary>
        public static string getUnitPriceString(int price)
        {
            return price.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// VAT section index as one character: 0..9 as digits, beyond that letters.
        /// </summary>
        public static string getVatStr(int index)
        {
            if (index >= 0 && index < 10)
                return index.ToString();
            return ((char)('A' + index - 10)).ToString();
        }

        public static string getEnumAsString(Type enumType, uint value)
        {
            foreach (object v in Enum.GetValues(enumType))
            {
                if (Convert.ToUInt32(v) == value)
                    return Enum.GetName(enumType, v);
            }
            return "UNKNOWN";
        }

        static NetworkInterface[] getMacInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6)
                .OrderBy(n => n.Name)
                .ToArray();
        }

        /// <summary>
        /// Key material for the stored keys is derived from the machine's MAC address; each retry
        /// (KeyConfiguration.nTryCount) takes the next interface.
        /// </summary>
        public static string GetMACAddress()
        {
            try
            {
                NetworkInterface[] nics = getMacInterfaces();
                if (nics.Length == 0)
                    return string.Empty;
                string mac = nics[KeyConfiguration.nTryCount % nics.Length].GetPhysicalAddress().ToString();
                if (logMacAdress)
                    LogWrapper.logMessage("Mac address: " + mac, LOG_LEVEL.INFO);
                return mac;
            }
            catch (Exception e)
            {
                LogWrapper.logExeption(e);
                return string.Empty;
            }
        }

        public static int getMacAddressListCount()
        {
            try
            {
                return getMacInterfaces().Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        static TripleDES create3Des(byte[] key)
        {
            TripleDES des = TripleDES.Create();
            byte[] k = new byte[24];
            Array.Copy(key, k, Math.Min(k.Length, key.Length));
            des.Key = k;
            des.IV = new byte[8];
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }

        public static byte[] encryptUsing3Des(byte[] key, byte[] data)
        {
            using (TripleDES des = create3Des(key))
                return des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
        }

        public static byte[] decryptUsing3Des(byte[] key, byte[] data)
        {
            using (TripleDES des = create3Des(key))
                return des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
        }
    }
}
