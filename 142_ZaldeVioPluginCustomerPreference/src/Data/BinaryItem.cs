/*
 * Encodes one sale line of the customer preference barcode as two packed 32-bit words and rebuilds
 * a tree of such lines from a byte stream. Writing emits the item's two words and then each
 * child's, depth first. Reading takes the two words and decrements a line count shared with the
 * caller. It then keeps reading further records as children while that count is positive and the
 * next record's Level is greater than this one's. Nesting is carried only by the Level field, with
 * no child count or marker in the stream.
 */
using Newtonsoft.Json;
using ZaldeVio.Framework.Logging;
using System.IO;
using System.Linq;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Data
{
    public class BinaryItem
    {
        [JsonIgnore]
        private const string ErrorMessagePrefix = "QR Code for customer preference:";

        public BinaryItem()
        {
            Children = new System.Collections.Generic.List<BinaryItem>();
        }

        public uint ProductCode { get; set; }
        public uint IsGrillLine { get; set; }
        [JsonIgnore]
        public uint SpareA { get; set; }
        public uint Quantity { get; set; }
        public uint GrilledQuantity { get; set; }
        public uint Level { get; set; }
        public uint ProductAction { get; set; }
        public uint SpecialModifiers { get; set; }
        [JsonIgnore]
        public uint Spare { get; set; }
        public System.Collections.Generic.List<BinaryItem> Children { get; set; }
        public void WriteToBinaryBuffer(BinaryWriter binaryWriter)
        {
            uint writeBuffer;

            // First word: bits 0-29 hold ProductCode, bit 30 IsGrillLine and bit 31 SpareA, and
            // higher bits of each value are masked off. For example, ProductCode 5 with
            // IsGrillLine 1 packs to 0x40000005.
            writeBuffer = ProductCode & 0x3fffffff;
            writeBuffer += ((IsGrillLine & 0x01) << 30);
            writeBuffer += ((SpareA & 0x01) << 31);
            binaryWriter.Write(writeBuffer);

            // Second word: Quantity sits in bits 0-6 and GrilledQuantity in bits 7-13, each 0-127.
            // Level takes bits 14-17, ProductAction 18-21 and SpecialModifiers 22-25, each 0-15.
            // Spare fills bits 26-31.
            writeBuffer = Quantity & 0x007f;
            writeBuffer += ((GrilledQuantity & 0x007f) << 7);
            writeBuffer += ((Level & 0x000f) << 14);
            writeBuffer += ((ProductAction & 0x000f) << 18);
            writeBuffer += ((SpecialModifiers & 0x000f) << 22);
            writeBuffer += ((Spare & 0x03f) << 26);
            binaryWriter.Write(writeBuffer);

            foreach (var child in Children)
            {
                child.WriteToBinaryBuffer(binaryWriter);
            }
        }
        public bool ReadFromBinaryBuffer(BinaryReader binaryReader, ILogger logger, ref int itemsQuantity)
        {
            string message;
            if (binaryReader.BaseStream.Length == 0)
            {
                message = $"{ErrorMessagePrefix} Sale Item is empty";
                logger.WriteDebug(message);
                return false;
            }

            if (binaryReader.BaseStream.Length < 8)
            {
                message = $"{ErrorMessagePrefix} Sale Item does not have the expected number of bytes";
                logger.WriteDebug(message);
                return false;
            }

            uint readBuffer;

            readBuffer = binaryReader.ReadUInt32();
            ProductCode = readBuffer & 0x3fffffff;
            IsGrillLine = (readBuffer >> 30) & 0x01;
            SpareA = (readBuffer >> 31) & 0x01;

            readBuffer = binaryReader.ReadUInt32();
            Quantity = readBuffer & 0x007f;
            GrilledQuantity = (readBuffer >> 7) & 0x007f;
            Level = (readBuffer >> 14) & 0x000f;
            ProductAction = (readBuffer >> 18) & 0x000f;
            SpecialModifiers = (readBuffer >> 22) & 0x000f;
            Spare = (readBuffer >> 26) & 0x03f;

            // itemsQuantity is passed by reference through the recursion, so siblings and
            // descendants all draw on the same remaining count.
            itemsQuantity--;

            if (binaryReader.BaseStream.Position == binaryReader.BaseStream.Length)
            {
                return true;
            }

            while (itemsQuantity > 0 && NextIsChild(binaryReader))
            {
                var child = new BinaryItem();
                if (!child.ReadFromBinaryBuffer(binaryReader, logger, ref itemsQuantity))
                {
                    return false;
                }
                Children.Add(child);
            }

            return true;
        }
        /// <summary>
        /// Counts descendants only, not this item: two children, one of which has one child of its
        /// own, give 2 + (1 + 0) = 3.
        /// </summary>
        public int GetTotalItemsQuantity()
        {
            return Children.Count + Children.Sum(child => child.GetTotalItemsQuantity());
        }
        /// <summary>
        /// Peeks at the next record to decide nesting. It skips that record's first word and, when
        /// a second word is available, reads it and rewinds to the saved position. It then compares
        /// that word's Level bits (14-17) with this item's Level.
        /// </summary>
        private bool NextIsChild(BinaryReader binaryReader)
        {
            var currentPosition = binaryReader.BaseStream.Position;
            binaryReader.ReadUInt32();

            if (binaryReader.BaseStream.Position == binaryReader.BaseStream.Length)
            {
                return false;
            }

            var nextBytes = binaryReader.ReadUInt32();
            binaryReader.BaseStream.Position = currentPosition;

            return ((nextBytes >> 14) & 0x000f) > Level;
        }
    }
}
