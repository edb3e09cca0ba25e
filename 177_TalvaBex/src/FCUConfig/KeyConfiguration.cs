/*
 * Stores an AES key, an HMAC key and an IV as configuration attributes. Each value is encrypted
 * with 3DES under a key derived from the machine's MAC address. Setters encrypt the value, store
 * it in the attribute and raise propertyChangeEvent, which FCUConfiguration uses to save the file.
 * The byte-array properties convert through PropertyConfiguration's encoding.
 */
using System;
using System.Configuration;
using TalvaBex.Util;
using System.Text;

namespace TalvaBex.FCUConfig
{
    class KeyConfiguration : ConfigurationElement
    {
        internal const int DES_KEY_SIZE = 196;
        const string DEFAULT_KENC_VALUE = "12345678901234567890123456789012";
        internal const string DEFAULT_HMAC_VALUE = "12345678901234567890123456789012";
        internal const string DEFAULT_IV_VALUE = "1234567890123456";
        public event PropertyChangeHandler propertyChangeEvent;

        public void notify()
        {
            if (propertyChangeEvent != null)
                propertyChangeEvent();
        }

        /// <summary>
        /// An empty cached value makes the next read fetch the MAC address again.
        /// </summary>
        public static string MacAddress
        {
            get
            {
                if (String.IsNullOrEmpty(_MacAddress))
                    _MacAddress = GenericFunctions.GetMACAddress();

                return _MacAddress;
            }
            set
            {
                _MacAddress = value;
            }
        }
        /// <summary>
        /// A count of zero means the count has not been fetched yet, so it is requested again on
        /// the next read.
        /// </summary>
        internal static int MacAddressCount
        {
            get
            {
                if (_MacAddressCount == 0)
                    _MacAddressCount = GenericFunctions.getMacAddressListCount();
                return _MacAddressCount;
            }
            set
            {
                _MacAddressCount = value;
            }
        }

        /// <summary>
        /// Clearing the cached MAC address makes the next AlgorithmKey read fetch it again.
        /// </summary>
        internal static void resetKeys()
        {
            _MacAddress = string.Empty;
            if (!String.IsNullOrEmpty(_MacAddress))
                _MacAddress = null;
        }

        //giving the property attribute is a must because Configuration classes do not serialize non annotated properties


        static private byte[] AlgorithmKey
        {
            get
            {
                if(String.IsNullOrEmpty(MacAddress))
                {
                    Log.LogWrapper.logError("Cannot obtain Mac Address");
                    throw new Exception("Cannot obtain mac adress");
                }
               return stringToKey(MacAddress, DES_KEY_SIZE);
            }
        }

        /// <summary>
        /// The length is given in bits and divided by 8, so 196 becomes 24 characters. The string
        /// is repeated until it is at least that long and then cut. For example, a 6-character
        /// string is repeated 4 times to give exactly 24 characters, which are then encoded into
        /// the key bytes.
        /// </summary>
        private static byte[] stringToKey (string str, uint len)
        {
            len /= 8;
            string retVal = "";
            while (retVal.Length < len)
            {
                retVal += str;
            }
            return Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetBytes(retVal.Substring(0, (int)len));
        }

        /// <summary>
        /// When the attribute comes from the default rather than the file, the plain default is
        /// returned without decryption; otherwise the stored value is decrypted on every read.
        /// </summary>
        [ConfigurationProperty("enc", DefaultValue = DEFAULT_KENC_VALUE)]
        string KEnc
        {
            get
            {
                if (ElementInformation.Properties["enc"].ValueOrigin == PropertyValueOrigin.Default)
                    _unEncrptedKenc = DEFAULT_KENC_VALUE;
                else
                    _unEncrptedKenc = getDecryptedVal((string)base["enc"]);
                return _unEncrptedKenc;
            }
            set
            {
                _unEncrptedKenc = value;
                base["enc"] = getEncryptedVal(value);
                notify();
            }
        }

        internal byte[] KeyAes
        {
            get
            {
                return Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetBytes(KEnc);
            }
            set
            {
                KEnc = Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetString(value);
            }
        }

        internal byte[] KeyHMac
        {
            get
            {
                return Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetBytes(HMac);
            }
            set
            {
                HMac = Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetString(value);
            }
        }

        internal byte[] KeyAesIV
        {
            get
            {
                return Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetBytes(IV);
            }
            set
            {
                IV = Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetString(value);
            }
        }

        /// <summary>
        /// If nothing is stored, the default is written through the setter, which encrypts it,
        /// saves it and notifies subscribers. The stored attribute is then decrypted again on every
        /// read, replacing the cached field.
        /// </summary>
        [ConfigurationProperty("hmac", DefaultValue = "")]
        internal string HMac
        {
            get
            {
                
                if (String.IsNullOrEmpty(_unEncrptedHMac))
                {
                    if (String.IsNullOrEmpty((string)base["hmac"]))
                    {
                        HMac = DEFAULT_HMAC_VALUE; //save default value to config properties
                    }
                    else
                        _unEncrptedHMac = getDecryptedVal((string)base["hmac"]); //store value on run machine
                }

                _unEncrptedHMac = getDecryptedVal((string)base["hmac"]); //store value on run machine
                return _unEncrptedHMac;
            }
            set
            {
                _unEncrptedHMac = value;
                base["hmac"] = getEncryptedVal(value);
                notify();
            }
        }

        public bool IsKeySet = false;

        /// <summary>
        /// Works like HMac, but the default is written only when the cached field is null and the
        /// stored attribute is empty.
        /// </summary>
        [ConfigurationProperty("iv", DefaultValue = "")]
        internal string IV
        {
            get
            {
                  if (_unEncrptedIV == null)
                {
                    if (String.IsNullOrEmpty((string)base["iv"]))
                        IV = DEFAULT_IV_VALUE;
                    else
                        _unEncrptedIV = getDecryptedVal((string)base["iv"]);
                }
                _unEncrptedIV = getDecryptedVal((string)base["iv"]);
                return _unEncrptedIV;
            }
            set
            {
                _unEncrptedIV = value;
                base["iv"] = getEncryptedVal(value);
                notify();
            }
        }

        /// <summary>
        /// Round trip: string to bytes to 3DES ciphertext to a string stored in the attribute.
        /// getDecryptedVal reverses these steps, so decryption recovers the value only if the
        /// encoding maps every ciphertext byte to a character and back unchanged.
        /// </summary>
        private object getEncryptedVal(string value)
        {
            byte[] bytes = Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetBytes(value);
            byte[] cipher = GenericFunctions.encryptUsing3Des(AlgorithmKey, bytes);
            return Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetString(cipher);
        }

        private string getDecryptedVal(string cipheredStr)
        {
            byte[] bytes = Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetBytes(cipheredStr);
            byte[] plain = GenericFunctions.decryptUsing3Des(AlgorithmKey, bytes);
            return Encoding.GetEncoding(PropertyConfiguration.Instance._usedEncoding).GetString(plain);
        }

        private string _unEncrptedKenc = null;
        private string _unEncrptedHMac = null;
        private string _unEncrptedIV = null;

        internal static int nTryCount = 0;

        #region STATICS

        private static string _MacAddress = string.Empty;
        private static int _MacAddressCount = 0;


        #endregion
    }
}
