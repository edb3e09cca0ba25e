/*
 * Holds a lane's four PED values in memory and keeps them in a persistence store as Base64
 * ciphertext. Save encrypts each property into one PedInformation record, keyed by the lane
 * number. Read loads and decrypts that record; when no record exists, it reads the values from an
 * XML file instead. Both directions use the same key and IV, so Read can recover what Save wrote.
 * Encryption and decryption failures give empty strings rather than exceptions.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.US.Cashless30
{
    /// <summary> 
    /// A class to read and write the PED parameters
    /// </summary> 
    public class PedParameters
    {
        #region constants
        private const string RgbIV = "REPLACE_IV_16_CH";
        private const string Key = "REPLACE_WITH_32_CHARACTER_KEY___";
        #endregion

        #region Member variables

        /// <summary>
        /// The logger
        /// </summary> 
        [System.ComponentModel.Composition.Import]
        private ILogger _log;

        /// <summary>
        /// Source of sessions for Save and Read; only the constructors set it.
        /// </summary>
        private IPersistence Persistence;
            
        #endregion
        #region Properties

        public string MacKey { get; set; }

        public string MacLabel { get; set; }

        public string TransactionNumber { get; set; }

        public string IPAddress { get; set; }

        public string LaneNumber { get; set; }
        #endregion


        #region constructor

        public PedParameters(ILogger logger, string laneNumber, IPersistence persistence )
        {
            MacKey = string.Empty;
            MacLabel = string.Empty;
            TransactionNumber = string.Empty;
            IPAddress = string.Empty;
            this._log = logger;
            LaneNumber = laneNumber;
            Persistence = persistence;
        }

        /// <summary>
        /// Takes the values as given. A null value later encrypts to an empty string, because
        /// EncryptString catches the failure.
        /// </summary>
        public PedParameters(string macKey, string macLabel, string transactionNumber, string ipAddress,
            ILogger logger, string laneNumber, IPersistence persistence)
        {
            MacKey = macKey;
            MacLabel = macLabel;
            TransactionNumber = transactionNumber;
            IPAddress = ipAddress;
            this._log = logger;
            LaneNumber = laneNumber;
            Persistence = persistence;
        }
        #endregion

        #region private functions

        /// <summary>
        /// Any failure, including a null persistence, is logged through MyLogger and swallowed, so
        /// the caller cannot tell whether the save succeeded.
        /// </summary>
        public void Save(string path)
        {
            try
            { 

                var session = Persistence.OpenSession();

                // Lane "7" gives the key "PedInformation/7". Each value becomes Base64 ciphertext,
                // or an empty string if encryption failed.
                var pedinfo = new PedInformation
                {
                    LaneNumber = MakeRavenKey(LaneNumber),
                    P1 = EncryptString(MacKey),
                    P2 = EncryptString(MacLabel),
                    P3 = EncryptString(TransactionNumber),
                    P4 = EncryptString(IPAddress),
                };

                session.Store(pedinfo);
                session.SaveChanges();
            }
            catch (Exception ex)
            {
                MyLogger.Write( MyLogger.LogLevel.Error,"PedParameter Save exception:  " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the persisted record first and reads the XML file at path only when this lane has
        /// no record; the file's values are not written back. Unlike Save, it logs and then
        /// rethrows any failure.
        /// </summary>
        public void Read( String path )
        {
            try
            {
                var session = Persistence.OpenSession();

                var pedInformation = session.Load<PedInformation>(MakeRavenKey(LaneNumber));  
                // When a record exists, all four properties are overwritten; a field that fails to
                // decrypt becomes empty.
                if (pedInformation != null)
                {
                    MacKey = DecryptString(pedInformation.P1);
                    MacLabel = DecryptString(pedInformation.P2);
                    TransactionNumber = DecryptString(pedInformation.P3);
                    IPAddress = DecryptString(pedInformation.P4);
                }              
                else
                {
                    // In the file, a property whose element is absent keeps its earlier value.
                    using (XmlReader reader = XmlReader.Create(path))
                    {
                        while (reader.Read())
                        {
                            XmlNodeType nType = reader.NodeType;

                            // if node type is an element
                            if (nType == XmlNodeType.Element)
                            {
                                switch (reader.Name)
                                {

                                    case "P1":
                                        // Moves from the start tag to its content node, so Value
                                        // holds the element text: <P1>abc=</P1> gives "abc=".
                                        reader.Read();
                                        MacKey = DecryptString(reader.Value);
                                        break;

                                    case "P2":
                                        reader.Read();
                                        MacLabel = DecryptString(reader.Value);
                                        break;

                                    case "P3":
                                        reader.Read();
                                        TransactionNumber = DecryptString(reader.Value);
                                        break;

                                    case "P4":
                                        reader.Read();
                                        IPAddress = DecryptString(reader.Value);
                                        break;

                                }
                            }
                        }
                    }
                }              
            }
            catch (Exception ex)
            {
                MyLogger.Write( MyLogger.LogLevel.Error, "PedParameter Read exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Save and Read both use this, so they address the same record; lane "12" maps to
        /// "PedInformation/12".
        /// </summary>
        private string MakeRavenKey(string laneNumber)
        {
            return "PedInformation/" + laneNumber;
        }

        /// <summary>
        /// The encrypt string.
        /// </summary>
        /// <param name="clearText">
        /// The clear Text.
        /// </param>
        /// <returns>
        /// The encrypted string in base64.
        /// </returns>
        private string EncryptString(string clearText)
        {
            string encryptedText;

            try
            {
                // A null input throws here and ends in the empty result below.
                var clearTextBytes = Encoding.UTF8.GetBytes(clearText);

                var cryptoProvider = SymmetricAlgorithm.Create();

                var ms = new MemoryStream();
                // Key and IV are the ASCII bytes of the constants. If their lengths don't suit the
                // algorithm, CreateEncryptor throws and the result is empty.
                var IVbytes = Encoding.ASCII.GetBytes(RgbIV);
                var keyBytes = Encoding.ASCII.GetBytes(Key);

                var cs = new CryptoStream(
                    ms,
                    cryptoProvider.CreateEncryptor(keyBytes, IVbytes),
                    CryptoStreamMode.Write);

                cs.Write(clearTextBytes, 0, clearTextBytes.Length);
                // Closing flushes the final padded block into ms, so ms must be read only after
                // this.
                cs.Close();

                encryptedText = Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception)
            {
                // Any failure gives an empty string instead of an exception, and Save stores that
                // empty value.
                encryptedText = string.Empty;
            }

            return encryptedText;
        }

        /// <summary>
        /// The decrypt string Text.
        /// </summary>
        /// <param name="encryptedText">
        /// The text to decrypt in base64
        /// </param>
        /// <returns>
        /// The clear text.
        /// </returns>
        private string DecryptString(string encryptedText)
        {
            string clearText;

            try
            {
                // Invalid Base64 throws here and leads to an empty result.
                var encryptedTextBytes = Convert.FromBase64String(encryptedText);

                var ms = new MemoryStream();
                var cryptoProvider = SymmetricAlgorithm.Create();

                var IVbytes = Encoding.ASCII.GetBytes(RgbIV);
                var keyBytes = Encoding.ASCII.GetBytes(Key);

                // the cipher has already the IV from encryption but this IV is the same - it doesn't harm
                var cs = new CryptoStream(
                    ms,
                    cryptoProvider.CreateDecryptor(keyBytes, IVbytes),
                    CryptoStreamMode.Write);

                cs.Write(encryptedTextBytes, 0, encryptedTextBytes.Length);
                // Close processes the final block and removes padding. A wrong key or damaged data
                // can fail here or produce garbage text.
                cs.Close();

                clearText = Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception)
            {
                // Failures become empty strings, so Read sets the property to empty instead of
                // throwing.
                clearText = string.Empty;
            }

            return clearText;
        }
        #endregion

    }

    /// <summary>
    /// Persisted form of PedParameters. P1 to P4 hold the Base64 ciphertext of MacKey, MacLabel,
    /// TransactionNumber and IPAddress, in that order.
    /// </summary>
    [Serializable]
    public class PedInformation {
        /// <summary>
        /// Holds the full key from MakeRavenKey, such as "PedInformation/7", not the bare lane
        /// number.
        /// </summary>
        [PersistenceKey]
        public string LaneNumber { get; set; }

        public string P1 { get; set; }

        public string P2 { get; set; }

        public string P3 { get; set; }

        public string P4 { get; set; }

    }
}
