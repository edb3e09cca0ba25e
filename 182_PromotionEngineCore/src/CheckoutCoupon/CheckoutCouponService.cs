/*
 * Packs a store, a creation day, a sequence number and an any-store flag into one 56-bit integer
 * written as a decimal string, and unpacks and checks such strings. GenerateCode validates its
 * inputs, places each value in its bit range with FieldToBits and adds a 5-bit MD5-derived
 * signature through Sign. ExtractCheckoutCoupon parses the string, rejects unknown versions and
 * bad signatures, then reads each range back with FieldFromBits. Both directions share the layout
 * constants, so changing a size or offset breaks decoding of codes already issued.
 */
namespace PromotionEngine.Core.CheckoutCoupon
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;

    public class CheckoutCouponService : ICheckoutCouponService
    {
        public static readonly int CurrentCodeVersion = 0;
        public static readonly int CodeTotalBits = 56;
       
        public static readonly DateTime MinStartDate = new DateTime(2013, 1, 1);
        /// <summary>
        /// The day count from MinStartDate to this date is 16383, the largest value the 14-bit
        /// creation date field holds.
        /// </summary>
        public static readonly DateTime MaxStartDate = new DateTime(2057, 11, 9);

        /// <summary>
        /// Store IDs are stored modulo this value so they fit the 14-bit store field (max 16383);
        /// 123456 becomes 3456.
        /// </summary>
        private const int StoreIdMod = 10000;

        /// <summary>
        /// Fields from the low bit upward: signature bits 0-4, any-store bit 5, sequence bits 6-25,
        /// creation day bits 26-39, store bits 40-53, version bits 54-55.
        /// </summary>
        private const int SignatureSize = 5;
        private const int SignatureOffset = 0;
        private const long SignatureMask = ((1L << SignatureSize) - 1) << SignatureOffset;

        private const int AnyStoreSize = 1;
        private const int AnyStoreOffset = SignatureOffset + SignatureSize;
        private const long AnyStoreMask = ((1L << AnyStoreSize) - 1) << AnyStoreOffset;

        private const int SeqIdSize = 20;
        private const int SeqIdOffset = AnyStoreOffset + AnyStoreSize;
        private const long SeqIdMask = ((1L << SeqIdSize) - 1) << SeqIdOffset;

        private const int CreationDateSize = 14;
        private const int CreationDateOffset = SeqIdOffset + SeqIdSize;
        private const long CreationDateMask = ((1L << CreationDateSize) - 1) << CreationDateOffset;

        private const int StoreIdSize = 14;
        private const int StoreIdOffset = CreationDateOffset + CreationDateSize;
        private const long StoreIdMask = ((1L << StoreIdSize) - 1) << StoreIdOffset;

        private const int VersionSize = 2;
        private const int VersionOffset = StoreIdOffset + StoreIdSize;
        private const long VersionMask = ((1L << VersionSize) - 1) << VersionOffset;

        public string GenerateCode(int storeId, DateTime creationDate, int seqId, bool anyStore)
        {
            if (storeId < 0)
            {
                throw new ArgumentException("Store ID cannot be less than zero (0)", "storeId");
            }

            if (creationDate < MinStartDate || creationDate > MaxStartDate)
            {
                throw new ArgumentOutOfRangeException("creationDate", creationDate, string.Format("Creation date cannot be less than {0:yyyy-MM-dd} or greater than {1:yyyy-MM-dd}", MinStartDate, MaxStartDate));
            }

            if (seqId < 0 || seqId > (SeqIdMask >> SeqIdOffset))
            {
                throw new ArgumentException("Seq ID cannot be negative or greater than " + (SeqIdMask >> SeqIdOffset), "seqId");
            }

            storeId %= StoreIdMod;
            int anyStoreBit = anyStore ? 1 : 0;
            // Whole days since MinStartDate; the time of day is dropped, so ExtractCheckoutCoupon
            // returns midnight of that day.
            int days = (creationDate - MinStartDate).Days;
            // Example: store 123456 (kept as 3456), 10 days after MinStartDate, sequence 7 and any
            // store give (3456 << 40) | (10 << 26) | (7 << 6) | (1 << 5) before signing.
            long code = 0 |
                        FieldToBits(CurrentCodeVersion, VersionOffset, VersionMask) |
                        FieldToBits(storeId, StoreIdOffset, StoreIdMask) |
                        FieldToBits(days, CreationDateOffset, CreationDateMask) |
                        FieldToBits(seqId, SeqIdOffset, SeqIdMask) |
                        FieldToBits(anyStoreBit, AnyStoreOffset, AnyStoreMask);
            code = Sign(code);

            return code.ToString(CultureInfo.InvariantCulture);
        }

        public CheckoutCouponInfo ExtractCheckoutCoupon(string couponCode)
        {
            long lCouponCode = long.Parse(couponCode, CultureInfo.InvariantCulture);
           
            int version = FieldFromBits(lCouponCode, VersionOffset, VersionMask);

            // The version is checked before the signature, so codes in an unsupported layout
            // report a version error rather than a signature error.
            if (version != CurrentCodeVersion)
            {
                throw new CheckoutCouponInvalidVersionException(
                    "Checkout coupon version " + version + " is not supported");
            }

            // GenerateSignature clears the signature bits before hashing, so the recomputed value
            // equals the embedded one when no other bit changed.
            byte calculatedSignature = GenerateSignature(lCouponCode);
            int extractedSignature = FieldFromBits(lCouponCode, SignatureOffset, SignatureMask);

            if (extractedSignature != calculatedSignature)
            {
                throw new CheckoutCouponInvalidSignatureException("Invalid coupon signature");
            }

            int extractedStoreId = FieldFromBits(lCouponCode, StoreIdOffset, StoreIdMask);

            int extractedCreationDate = FieldFromBits(lCouponCode, CreationDateOffset, CreationDateMask);

            int extractedSeqId = FieldFromBits(lCouponCode, SeqIdOffset, SeqIdMask);

            int extractedAnyStore = FieldFromBits(lCouponCode, AnyStoreOffset, AnyStoreMask);

            DateTime creationDate = MinStartDate.AddDays(extractedCreationDate);

            return new CheckoutCouponInfo
                {
                    Version = version,
                    StoreId = extractedStoreId,
                    CreationDate = creationDate,
                    SeqId = extractedSeqId,
                    AnyStore = extractedAnyStore == 1,
                    Signature = extractedSignature,
                };
        }

        /// <summary>
        /// Accepts when the coupon's store equals the given store ID reduced modulo 10000 or equals
        /// it unreduced; coupon store 3456 matches both store 123456 and store 3456.
        /// </summary>
        public bool IsValidStoreId(int couponStoreId, int storeId)
        {
            int excessStoreId = storeId % StoreIdMod;
            return couponStoreId == excessStoreId ||
                   couponStoreId == storeId;
        }

        /// <summary>
        /// Shifts the value into place and masks it, so bits beyond the field's size are dropped
        /// silently rather than spilling into the next field.
        /// </summary>
        private static long FieldToBits(long field, int fieldOffset, long fieldMask)
        {
            return (field << fieldOffset) & fieldMask;
        }
        
        private static int FieldFromBits(long couponCode, int fieldOffset, long fieldMask)
        {
            return (int)((couponCode & fieldMask) >> fieldOffset);
        }

        private static long Sign(long couponCode)
        {
            var signature = GenerateSignature(couponCode);
            return couponCode | FieldToBits(signature, SignatureOffset, SignatureMask);
        }

        /// <summary>
        /// Hashes the 8 bytes of the code with its signature bits cleared and keeps the low 5 bits
        /// of the digest's last byte, giving 0-31; byte order follows the machine.
        /// </summary>
        private static byte GenerateSignature(long couponCode)
        {
            var hashSource = BitConverter.GetBytes(couponCode & ~SignatureMask);
            using (var hashAlgorithm = MD5.Create())
            {
                return (byte)(hashAlgorithm.ComputeHash(hashSource).Last() & SignatureMask);
            }
        }
    }
}
