/*
 * Provides byte-array helpers. Compress and Decompress use gzip, and Encrypt and Decrypt use
 * Rijndael with a 128-bit block (AES), PKCS7 padding and the default CBC mode. Both cipher
 * directions read the same static key and IV. The plugin encodes by compressing then encrypting,
 * and decodes by decrypting then decompressing. Combine and ToAscii are general helpers.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Encrypt and Decrypt both read these mutable static arrays, so changing them changes both
        /// directions. Codes encrypted before the change then no longer decrypt.
        /// </summary>
        public static byte[] EncryptionKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        public static byte[] InitializationVector = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public static readonly int KeyBitSize = 128;
        /// <summary>
        /// A 128-bit block makes this Rijndael instance equivalent to AES.
        /// </summary>
        public static readonly int BlockBitSize = 128;

        #region GzComporessNetJsOne

        public static byte[] Compress(this byte[] bytes)
        {
            using (var ms = new MemoryStream())
            {
                // The GZipStream must be disposed before ms.ToArray so the gzip trailer gets
                // written. Disposing it also closes ms, but ToArray still works on a closed
                // MemoryStream.
                using (var sourceStream = new GZipStream(ms, CompressionMode.Compress, false))
                using (var memStream = new MemoryStream(bytes))
                {
                    memStream.CopyTo(sourceStream);
                }

                return ms.ToArray();
            }
        }

        public static byte[] Decompress(this byte[] compressedBytes)
        {
            using (var ms = new MemoryStream(compressedBytes))
            using (var sourceStream = new GZipStream(ms, CompressionMode.Decompress, false))
            using (var memStream = new MemoryStream())
            {
                // Reads until the gzip stream ends. Input that is not gzip data throws here.
                sourceStream.CopyTo(memStream);

                return memStream.ToArray();
            }
        }

        #endregion

        #region AesCryptoJsOne

        public static byte[] Encrypt(this byte[] bytes)
        {
            byte[] encrypted;

            using (var rijndaelCipher = new RijndaelManaged())
            {
                rijndaelCipher.KeySize = KeyBitSize;
                rijndaelCipher.BlockSize = BlockBitSize;

                rijndaelCipher.Key = EncryptionKey;
                rijndaelCipher.IV = InitializationVector;
                rijndaelCipher.Padding = PaddingMode.PKCS7;

                var transform = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, transform, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(bytes, 0, bytes.Length);
                        // FlushFinalBlock writes the padded last block before the bytes are read
                        // out. PKCS7 always adds 1 to 16 bytes, so 20 input bytes give 32 and 16
                        // input bytes also give 32.
                        csEncrypt.FlushFinalBlock();

                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            return encrypted;
        }

        public static byte[] Decrypt(this byte[] bytes)
        {
            byte[] decrypted;

            #region AesCryptoOne

            // Block size stays at the RijndaelManaged default of 128 bits. Assigning the 16-byte
            // key sets a 128-bit key size, which matches Encrypt.
            using (var rijndaelCipher = new RijndaelManaged())
            {
                rijndaelCipher.Key = EncryptionKey;
                rijndaelCipher.IV = InitializationVector;
                rijndaelCipher.Padding = PaddingMode.PKCS7;

                var transform = rijndaelCipher.CreateDecryptor(rijndaelCipher.Key, rijndaelCipher.IV);

                using (var memoryStreamEncrypt = new MemoryStream(bytes))
                {
                    using (var csEncrypt = new CryptoStream(memoryStreamEncrypt, transform, CryptoStreamMode.Read))
                    {
                        using (var memoryStreamDecrypt = new MemoryStream())
                        {
                            // A wrong key or IV usually shows up here as invalid padding and
                            // throws a CryptographicException.
                            csEncrypt.CopyTo(memoryStreamDecrypt);
                            decrypted = memoryStreamDecrypt.ToArray();
                        }
                    }
                }
            }

            #endregion

            return decrypted;
        }

        #endregion

        public static byte[] Combine(this byte[] first, byte[] second)
        {
            // The result holds first followed by second, so the order of the arguments matters.
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);

            return ret;
        }

        public static string ToAscii(this byte[] bytes)
        {
            // ASCII decoding turns each byte above 127 into '?'.
            return Encoding.ASCII.GetString(bytes);
        }
    }
}
