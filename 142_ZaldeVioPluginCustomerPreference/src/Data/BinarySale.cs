/*
 * Serialises a customer preference sale into the fixed 84-byte header laid out below, followed by
 * its packed lines, and parses such a buffer back. Writing emits the header fields in a set order,
 * padding or cutting strings to fixed widths, then writes each top-level item with its
 * descendants. Reading logs and throws on an empty or short buffer, a different version or a
 * mismatching mobile id, then reads the same fields in the same order. The header's item count
 * includes nested lines and bounds how many line records are parsed into the item tree.
 */
using Newtonsoft.Json;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.CustomerPreferenceBarcode.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Data
{
    public class BinarySale
    {
        /// <summary>
        /// These are field widths in bytes; each fixed-width string is written and read at exactly
        /// its width, so the fields after it stay aligned.
        /// </summary>
        [JsonIgnore]
        internal const int MobileIdSizeInBytes = 12;
        [JsonIgnore]
        internal const int CountryIdSizeInBytes = 2;
        [JsonIgnore]
        internal const int CustomerNickSizeInBytes = 15;
        [JsonIgnore]
        internal const int LanguageIdSizeInBytes = 2;
        [JsonIgnore]
        internal const int UniqueIdSize = 24;

        [JsonIgnore]
        private const string CountryIdDefaultValue = "US";
        [JsonIgnore]
        private const string LanguageIdDefaultValue = "en";
        [JsonIgnore]
        private const string ErrorMessagePrefix = "QR Code for customer preference:";

        //Bits
        //4*8 + 12*8 + 2*8 + 2*8 + 4*8 + 4*8 + 4*8 + 4*8 + 8*8 + 24*8 + 1*8 + 15*8
        //32  + 96   + 16  + 16  + 32  + 32  + 32  + 32  + 64 + 192  + 8  + 120 = 672 bits
        //84 Bytes
        [JsonIgnore]
        private byte _numberOfItems;

        /// <summary>
        /// Written verbatim as MobileId and compared byte for byte on read, so a buffer carrying
        /// any other 12 bytes here is rejected.
        /// </summary>
        [JsonIgnore]
        private readonly byte[] _mobileIdForCustomerPreference = new byte[] { 109, 37, 80, 58, 45, 92, 60, 90, 68, 97, 88, 55 };

        public BinarySale()
        {
            Items = new System.Collections.Generic.List<BinaryItem>();
            Spare = 0;
        }
        public void WriteToBinaryBuffer(BinaryWriter binaryWriter)
        {
            // Neither side carries field tags, so this write order must match the read order in
            // ReadFromBinaryBuffer. Strings go through GetStringWithFixedNumberOfBytes so that
            // each one occupies its fixed width.
            binaryWriter.Write(Version);
            binaryWriter.Write(MobileId);
            binaryWriter.Write(GetStringWithFixedNumberOfBytes(CountryId, CountryIdSizeInBytes, CountryIdDefaultValue));
            binaryWriter.Write(GetStringWithFixedNumberOfBytes(LanguageId, LanguageIdSizeInBytes, LanguageIdDefaultValue));
            binaryWriter.Write(CreationDate);
            binaryWriter.Write(TotalPrice);
            binaryWriter.Write(TotalTax);
            binaryWriter.Write(Spare);
            binaryWriter.Write(CustomerId);
            binaryWriter.Write(GetStringWithFixedNumberOfBytes(UniqueId, UniqueIdSize));
            // NumberOfItems is recomputed from the item tree at this point, so it counts nested
            // lines as well as top-level ones.
            binaryWriter.Write(NumberOfItems);
            binaryWriter.Write(GetStringWithFixedNumberOfBytes(CustomerNick, CustomerNickSizeInBytes));

            foreach (var item in Items)
            {
                item.WriteToBinaryBuffer(binaryWriter);
            }
        }
        public void ReadFromBinaryBuffer(BinaryReader binaryReader, ILogger logger)
        {
            string message;
            if (binaryReader.BaseStream.Length == 0)
            {
                message = $"{ErrorMessagePrefix} QR Code is empty";
                logger.WriteDebug(message);
                throw new Exception(message);
            }

            if (binaryReader.BaseStream.Length < 84)
            {
                message = $"{ErrorMessagePrefix} QR Code does not have the expected number of bytes";
                logger.WriteDebug(message);
                throw new Exception(message);
            }

            // Reading starts from the beginning of the stream wherever the caller left its
            // position.
            binaryReader.BaseStream.Position = 0;

            var version = binaryReader.ReadUInt32();
            if (version != Version)
            {
                message = $"{ErrorMessagePrefix} Version [{version}] not supported";
                logger.WriteDebug(message);
                throw new Exception(message);
            }

            var mobileId = binaryReader.ReadBytes(MobileIdSizeInBytes);
            if (!MobileId.SequenceEqual(mobileId))
            {
                message = $"{ErrorMessagePrefix} Mobile ID not supported";
                logger.WriteDebug(message);
                throw new Exception(message);
            }

            CountryId = binaryReader.ReadBytes(CountryIdSizeInBytes).ToAscii();
            LanguageId = binaryReader.ReadBytes(LanguageIdSizeInBytes).ToAscii();
            CreationDate = binaryReader.ReadUInt32();
            TotalPrice = binaryReader.ReadUInt32();
            TotalTax = binaryReader.ReadUInt32();
            Spare = binaryReader.ReadUInt32();
            CustomerId = binaryReader.ReadUInt64();
            UniqueId = binaryReader.ReadBytes(UniqueIdSize).ToAscii();
            // This stored count covers every line, nested or not, and becomes the shared budget
            // that BinaryItem decrements once per record.
            _numberOfItems = binaryReader.ReadByte();
            CustomerNick = binaryReader.ReadBytes(CustomerNickSizeInBytes).ToAscii();

            int itemsQuantity = _numberOfItems;
            while (itemsQuantity > 0)
            {
                var item = new BinaryItem();
                if (!item.ReadFromBinaryBuffer(binaryReader, logger, ref itemsQuantity))
                {
                    // A line that fails to read ends parsing without an exception, and the items
                    // already added stay in Items.
                    return;
                }
                Items.Add(item);
            }
        }

        /// <summary>
        /// Returns the ASCII bytes of s at exactly sizeInBytes. A shorter string is padded with
        /// NULs, so "ABC" at width 15 gives 3 bytes plus 12 zeros, and a longer one is cut to its
        /// first sizeInBytes characters. A null or whitespace s yields the default's bytes, or
        /// sizeInBytes zeros when no default is given.
        /// </summary>
        internal static byte[] GetStringWithFixedNumberOfBytes(string s, int sizeInBytes, string defaultValue = null)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                if (string.IsNullOrWhiteSpace(defaultValue))
                {
                    return Encoding.ASCII.GetBytes(Enumerable.Repeat('\0', sizeInBytes).ToArray());
                }

                return Encoding.ASCII.GetBytes(defaultValue);
            }

            if (s.Length < sizeInBytes)
            {
                return Encoding.ASCII.GetBytes(s).Combine(Encoding.ASCII.GetBytes(Enumerable.Repeat('\0', sizeInBytes - s.Length).ToArray()));
            }

            return Encoding.ASCII.GetBytes(s.Substring(0, sizeInBytes));
        }

        public uint Version => 103;
        public byte[] MobileId => _mobileIdForCustomerPreference;
        public string CountryId { get; set; }
        public string LanguageId { get; set; }
        public uint CreationDate { get; set; }
        public uint TotalPrice { get; set; }
        public uint TotalTax { get; set; }
        [JsonIgnore]
        public uint Spare { get; set; }
        public ulong CustomerId { get; set; }
        public string UniqueId { get; set; }
        public byte NumberOfItems
        {
            get
            {
                // Counts the top-level items plus all their descendants and also stores the result
                // in _numberOfItems. For example, two top-level items, the first with three
                // descendants, give 2 + 3 = 5.
                _numberOfItems = (byte)(Items.Count + Items.Sum(item => item.GetTotalItemsQuantity()));
                return _numberOfItems;
            }
        }
        public string CustomerNick { get; set; }
        public System.Collections.Generic.List<BinaryItem> Items { get; set; }
    }
}
