/*
 * Signs and verifies text with RSA over an MD5 digest, with keys and signatures carried as hex
 * strings of CSP key blobs. The string overloads ASCII-encode the text and convert hex to bytes,
 * then hand off to the byte overloads, which build a provider, import the key blob and sign or
 * verify. The two hex helpers are inverses, so blobs exported by CreateKeyPair feed straight back
 * into the import calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;


namespace ZaldeVio.Plugin.OffersClient
{
    internal class Crypto
    {
        const Int32 length = 512; // 512 bits key

        /// <summary>
        /// Hashes and signs and string, returning the result in a string
        /// </summary>
        public static String HashAndSignBytes(String dataToSign, String privateKey)
        {
            // The output is uppercase hex with no dashes, two characters per signature byte.
            return ByteArrayToStringHexa(HashAndSignBytes(new ASCIIEncoding().GetBytes(dataToSign), privateKey));
        }


        /// <summary>
        /// Hashes and signs a byte array, returning the result in a byte array
        /// </summary>
        public static Byte[] HashAndSignBytes(Byte[] dataToSign, String privateKey)
        {
            CspParameters csp = new CspParameters() { ProviderType = 1 };
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(length, csp);
            // The imported blob replaces the key generated for the constructor's size, so the
            // blob's key is the one used, and signing needs a blob that holds the private part.
            rsa.ImportCspBlob(StringHexaToByteArray(privateKey));
            return rsa.SignData(dataToSign, new MD5CryptoServiceProvider());
        }


        /// <summary>
        /// Verifies the signature of a hashed string
        /// </summary>
        public static Boolean VerifySignedHash(String dataToVerify, String signature, String publicKey)
        {
            Byte[] originalData = new ASCIIEncoding().GetBytes(dataToVerify);
            Byte[] signedData = StringHexaToByteArray(signature);
            return VerifySignedHash(originalData, signedData, publicKey);
        }

        /// <summary>
        /// Verification of a signed hash
        /// </summary>
        public static Boolean VerifySignedHash(Byte[] dataToVerify, Byte[] signature, String publicKey)
        {
            CspParameters csp = new CspParameters() { ProviderType = 1 };
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(length, csp);
            rsa.ImportCspBlob(StringHexaToByteArray(publicKey));
            // A signature that does not match returns false rather than throwing, but key hex that
            // cannot be read still throws during conversion.
            return rsa.VerifyData(dataToVerify, new MD5CryptoServiceProvider(), signature);
        }

        /// <summary>
        /// Creates an RSA key pair
        /// </summary>
        private static void CreateKeyPair(int length, out String privateKey, out String publicKey)
        {
            CspParameters csp = new CspParameters() { ProviderType = 1 };
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(length, csp);

            // The false export holds only the public part, while the true export below holds both
            // halves.
            publicKey = ByteArrayToStringHexa(rsa.ExportCspBlob(false));
            privateKey = ByteArrayToStringHexa(rsa.ExportCspBlob(true));
        }

        public static string CalculateMD5Hash(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Sixteen digest bytes give 32 uppercase hex characters, and ASCII encoding turns
                // any non-ASCII character into '?' before hashing.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public static byte[] StringHexaToByteArray(string hexString)
        {
            // Reads two characters at each even index, so "0AFF" becomes bytes 0x0A and 0xFF. An
            // odd length makes the last Substring throw, and a non-hex character makes
            // Convert.ToByte throw.
            return Enumerable.Range(0, hexString.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hexString.Substring(x, 2), 16))
                             .ToArray();
        }

        public static string ByteArrayToStringHexa(byte[] byteArray)
        {
            // BitConverter gives "0A-FF", and removing the dashes yields "0AFF", which
            // StringHexaToByteArray reads back.
            return BitConverter.ToString(byteArray).Replace("-", "");
        }
    }
}
