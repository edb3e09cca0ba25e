using TalvaBex.Tlv;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TalvaBex.GMP.TopLevelMessages
{
    /**
     * 
     * 0xFA002 GMP Encryption Request		
     * The GMP (POS) shall send this TLVData Object to the device to request the Device Module's modulus
     * */
    class GMPEncryptionKeyRequest:TLVELement
    {
        public GMPEncryptionKeyRequest():base((uint)TLV_TAG.ENCRYPTION_KEY_MSG)
        {        }
        /**
         * Corresponding Request/Response Message pair(ply 1942)
         * 1. SOKC_K generation
         *      POS send Modulus(Rf Key Exchange Pub Mod) and Exponent to LANNELIX
         *      LANNELIX generate A random 24 byte sequence fallowed by 8 zero bytes
         *      encrypt it using Triple Des & CBC --->sequense A
         *      encrypt sequence A using des ECB, resulting 8 bytes ---> KC Check Val
         *      encrypt the sequence A using RSA with PKCS#1 v2 padding using the provided public key --->DC EPP key data, sequence B
         * 
         **/
        internal static byte[] generateEncryptionKey(byte[] modulus, out byte[] keyCheckVal, out byte[] keydata)
        {

            RSAParameters rsaParameters = new RSAParameters();
            rsaParameters.Modulus = modulus;
            // Always uses exponent 65537; only the modulus comes from the device.
            rsaParameters.Exponent = new byte[] { 0x01, 0x00, 0x01 };

            //The Modulus and Exponent is sent from the POS(Gmp) according to, 
            //including a 2-byte exponent length field followed by the 1..256 byte exponent 
            //and a 2-byte Modulus length field followed by the 1..2048 byte modulus field.
            //The Modulus is in multiples of one byte.

            //generate random key

            byte[] SOKC_K = randomKey();

            byte[] keyChkVal = new byte[0];
            byte[] enc_k = new byte[0];

            // CBC with zero padding is set up here, but this instance is not used below.
            TripleDES alg = TripleDESCryptoServiceProvider.Create();
            alg.Key = SOKC_K;
            alg.Mode = CipherMode.CBC;
            alg.Padding = PaddingMode.Zeros;
            

            TripleDESCryptoServiceProvider ECBAlg = new TripleDESCryptoServiceProvider();
            ECBAlg.Mode =  CipherMode.ECB;
            ECBAlg.Padding = PaddingMode.None;
            ECBAlg.Key = SOKC_K;
            // ECB ignores the IV, so null is accepted.
            var ecbEncryptor = ECBAlg.CreateEncryptor(SOKC_K, null);

            // The check value is the encryption of 32 zero bytes under the key, which gives 32
            // bytes of ciphertext.
            byte[] tmp = new byte[32];
            keyChkVal = ecbEncryptor.TransformFinalBlock(tmp,0,tmp.Length);
           
           
            //encrypt key using rsa with provided modulus
            byte[] encData = new byte[256];

            // The false argument selects PKCS#1 v1.5 padding rather than OAEP; the device must
            // decrypt with the same padding.
            encData = RSAEncrypt(SOKC_K, rsaParameters, false);//padding is not true as is said in the DCI document
            

            keyCheckVal = keyChkVal;
            keydata = encData;

            // Returns the plain session key; the caller receives the RSA-encrypted copy and the
            // check value through the out parameters.
            return SOKC_K;

        }

        /// <summary>
        /// Makes 24 random bytes and sets each byte's low bit so the byte has odd parity, as DES
        /// keys expect. For example, 0x02 has one bit set in its upper seven bits, so it is kept as
        /// 0x02.
        /// </summary>
        private static byte[] randomKey()
        {
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] key = new byte[24];


            rng.GetBytes(key);

            for (int i = 0; i < key.Length; i++)
            {
                /* Assume you want an odd parity
                 * Get key byte without its parity bit
                 * */
                int pBit = key[i] & 254;//254 = 1111 1110

                uint parity = 0;
                for (int z = pBit; z != 0 ; z >>= 1)
                {
                    parity = parity ^ (uint)(z & 1);
                }

                key[i] = (byte)(pBit | ((parity == 0) ? 1 : 0));

            }

            return key;
        }
        
       //encryption & decription requires ticklish PADDING
       public static byte[] RSAEncrypt(byte[] data, RSAParameters keyInfo, bool doOAEPPadding)
       {
           byte[] encryptedData;

           using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
           {
               
               //Import the RSA Key information. This only needs
               //toinclude the public key information.
               RSA.ImportParameters(keyInfo);

               //Encrypt the passed byte array and specify OAEP padding.  
               //OAEP padding is only available on Microsoft Windows XP or
               //later.
               encryptedData = RSA.Encrypt(data, doOAEPPadding);
           }
           return encryptedData;
       }


        /// <summary>
        /// No raw payload; this element is written as its tag and length only.
        /// </summary>
        public override int getRawDataLen()
      
        { return 0; }

        public override void writeMessageData(System.IO.Stream stream)
        {
        }

        public override void onRawDataRead(byte[] data)
        {
        }
    }
}
