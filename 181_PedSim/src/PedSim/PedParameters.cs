using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
namespace PedSim
{
    /// <summary>
    /// Sets the pos PedParameters, which are the PED's registration
    /// information.  Also handles the reading and writing of those
    /// parameters to an xml file.  The MacKey, Mac Label, Transaction Number
    /// and IP Address values are all encrypted locally.
    /// </summary>
    public class PedParameters
    {
        #region Local Constants

        // Encryption constants
        private const string RgbIV = "<IV_PLACEHOLDER>";
        /// <summary>
        /// Key and RgbIV are turned into bytes as ASCII. The algorithm from
        /// SymmetricAlgorithm.Create accepts only certain key and IV lengths, so changing either
        /// string's length makes every encrypt and decrypt fail. Those failures are then returned
        /// as String.Empty.
        /// </summary>
        private const string Key = "<ENCRYPTION_KEY_PLACEHOLDER_32B>";
      
        #endregion Local Constants

        #region Class Propertys

        // Properties
        public string MacKey
        {
            get { return mackey; }
            set { mackey = value; }
        }

        public string MacLabel
        {
            get { return maclabel; }
            set { maclabel = value; }
        }

        public string TransactionNumber
        {
            get { return transactionnumber; }
            set { transactionnumber = value; }
        }

        public string IPAddress
        {
            get { return ipaddress; }
            set { ipaddress = value; }
        }
        #endregion Class Propertys

        #region Local Variables

        // Members
        private string mackey;
        private string maclabel;
        private string transactionnumber;
        private string ipaddress;

        #endregion Local Variables

        #region Constructors

        /// <summary>
        /// Basic Constructor method
        /// </summary>
        public PedParameters()
        {
            MacKey = String.Empty;
            MacLabel = String.Empty;
            TransactionNumber = String.Empty;
            IPAddress = String.Empty;
        }

        /// <summary>
        /// Constructor methodtaking values for PedParameters
        /// </summary>
        /// <param name="macKey"></param>
        /// <param name="macLabel"></param>
        /// <param name="transactionNumber"></param>
        /// <param name="ipAddress"></param>
        public PedParameters(string macKey, string macLabel, string transactionNumber, string ipAddress)
        {
            MacKey = macKey;
            MacLabel = macLabel;
            TransactionNumber = transactionNumber;
            IPAddress = ipAddress;
        }

        #endregion Constructors

        #region Public Functions

        /// <summary>
        /// Writes PedParameters to 'path'
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            try
            {
                // Save the new PedParameters
                using (XmlWriter xmlWriter = XmlWriter.Create(path))
                {
                    // Write out mandatory xml header
                    xmlWriter.WriteStartDocument();

                    xmlWriter.WriteStartElement("PedComm");
                    // Element names P1 to P4 must stay in step with the cases in Read. Each value
                    // is stored encrypted and base-64 encoded, and an encryption failure writes an
                    // empty element.
                    xmlWriter.WriteElementString("P1", EncryptString(MacKey));
                    xmlWriter.WriteElementString("P2", EncryptString(MacLabel));
                    xmlWriter.WriteElementString("P3", EncryptString(TransactionNumber));
                    xmlWriter.WriteElementString("P4", EncryptString(IPAddress));
                    xmlWriter.WriteEndElement();

                    // End Document
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();
                }
            }
            catch (Exception err)
            {
                // Save failures are shown to the user and not rethrown, so the caller cannot tell
                // whether the file was written.
                MessageBox.Show("PedParams.Save Exception: " + err.Message);
            }
        }

        /// <summary>
        /// loads PedParameters from 'path'
        /// </summary>
        /// <param name="path"></param>
        public void Read(string path)
        {
            try
            {
                // Reads element by element. Any name other than P1 to P4 is ignored, and fields
                // missing from the file keep their current values.
                using (XmlReader xmlReader = XmlReader.Create(path))
                {
                    while (xmlReader.Read())
                    {
                        switch (xmlReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (xmlReader.Name)
                                {
                                    case "P1":
                                        // Moves to the element's text node. For an empty element
                                        // such as <P1 />, this lands on the next node instead, so
                                        // Value is that node's value.
                                        xmlReader.Read();
                                        // A value that is not valid base 64, or that does not
                                        // decrypt, comes back as String.Empty rather than
                                        // throwing.
                                        MacKey = DecryptString(xmlReader.Value);
                                        break;
                                    case "P2":
                                        xmlReader.Read();
                                        MacLabel = DecryptString(xmlReader.Value);
                                        break;
                                    case "P3":
                                        xmlReader.Read();
                                        TransactionNumber = DecryptString(xmlReader.Value);
                                        break;
                                    case "P4":
                                        xmlReader.Read();
                                        IPAddress = DecryptString(xmlReader.Value);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("PedParams.Read Exception: " + err.Message);
                // Unlike Save, Read rethrows after showing the message, so a missing or malformed
                // file stops the caller.
                throw;
            }
        }

        #endregion Public Functions

        #region Local Functions

        /// <summary>
        /// Creates an encrypted string using '*CurrentRijndaelKey*'
        /// </summary>
        /// <param name="clearText"></param>
        /// <returns></returns>
        private string EncryptString(string clearText)
        {
            try
            {
                //convert string to byte[]
                byte[] clearTextBytes = System.Text.Encoding.UTF8.GetBytes(clearText);

                //create memory stream to contain encrypted data
                SymmetricAlgorithm rijn = SymmetricAlgorithm.Create();
                // Write mode: the ciphertext collects in ms, and cs.Close flushes the final padded
                // block. ms.ToArray is valid after Close.
                var ms = new MemoryStream();

                byte[] IVByteArray = System.Text.Encoding.ASCII.GetBytes(RgbIV);
                byte[] KeyByteArray = System.Text.Encoding.ASCII.GetBytes(Key);

                CryptoStream cs = new CryptoStream(ms, rijn.CreateEncryptor(KeyByteArray, IVByteArray), CryptoStreamMode.Write);
                // write the encrypted data to the crypto stream
                cs.Write(clearTextBytes, 0, clearTextBytes.Length);
                // Closing before ToArray is needed, because the last block is only emitted on
                // close.
                cs.Close();

                //return base-64 encoded version of the byte array created by the memory stream
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (System.Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Decrypts 'encryptedText' using '*CurrentRijndaelKey*'
        /// </summary>
        /// <param name="encryptedText"></param>
        /// <returns></returns>
        private string DecryptString(string encryptedText)
        {
            try
            {
                //convert string to byte[]

                byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);

                //create memory stream to contain encrypted data
                var ms = new MemoryStream();

                // Decrypt the data
                SymmetricAlgorithm rijn = SymmetricAlgorithm.Create();

                byte[] IVByteArray = System.Text.Encoding.ASCII.GetBytes(RgbIV);
                byte[] KeyByteArray = System.Text.Encoding.ASCII.GetBytes(Key);

                // Decrypt also runs in write mode into ms. A wrong key or bad padding throws on
                // Close, and the catch turns that into String.Empty.
                CryptoStream cs = new CryptoStream(ms, rijn.CreateDecryptor(KeyByteArray, IVByteArray), CryptoStreamMode.Write);
                cs.Write(encryptedTextBytes, 0, encryptedTextBytes.Length);
                cs.Close();

                //convert byte[] to string
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (System.Exception)
            {
                return String.Empty;
            }
        }
        #endregion Local Functions
    }
}
