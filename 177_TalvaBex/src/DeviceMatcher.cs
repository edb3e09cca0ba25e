/*
 * Pairs this host with a device through the shared serial worker in a fixed order driven by
 * matchDevice. An init request swaps random numbers and returns the device certificate and the
 * Diffie-Hellman parameters. The certificate is then checked against the files in a local folder
 * and against the terminal serial number. A key request sends B and receives the device's A
 * together with an RSA signature over it. The shared secret is expanded with an HMAC-SHA256 PRF
 * into HMAC, IV and AES values, and a close message encrypted with them ends the exchange; each
 * step stores results in instance fields that later steps read, so the steps must run in this
 * order on one instance.
 */
using TalvaBex.Communication;
using TalvaBex.GMP;
using TalvaBex.GMP.Groups;
using TalvaBex.GMP.reader;
using TalvaBex.GMP.TopLevelMessages.Matching;
using TalvaBex.Log;
using TalvaBex.Tlv;
using TalvaBex.Util;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace TalvaBex
{
    public class DeviceMatcher
    {
        // timeout value propbably no need for customization 
        public const long INIT_MSG_TIMEOUT = 10 * 1000L;

        // timeout value propbably no need for customization 
        public const long KEYREQ_WAIT_TIMEOUT = 10 * 1000L;
        /// <summary>
        /// Certificate bytes from the init response; they are parsed as an X509Certificate2 for the
        /// chain check and again for the RSA key that verifies the signed A.
        /// </summary>
        private byte[] devicePublicCertificate;
        /// <summary>
        /// Random number supplied by the device in the init response; it is the second half of the
        /// PRF seed and is XORed into the IV after matching, so it must hold at least 16 bytes.
        /// </summary>
        private byte[] LANNELIXGeneratedRandNum;
        private DiffeHellmanData DHData;
        /// <summary>
        /// 16 bytes from a fresh Guid, sent in the init request; it is the first half of the PRF
        /// seed and the other XOR operand for the final IV.
        /// </summary>
        private byte[] InitReqRandomNumber;
        /// <summary>
        /// Signature over A returned with the key response, checked by validateDH_A.
        /// </summary>
        private byte[] Sokc_A;
        /// <summary>
        /// Serial number reported by the device, or empty when the tag is absent; it must appear in
        /// the certificate subject.
        /// </summary>
        private string LANNELIXTerminalSerialNo;
        private byte[] receivedKeyAes;
        private byte[] receivedKeyHMac;
        private byte[] receivedKeyAesIV;
        /// <summary>
        /// The first label derives the master value from PRM; the second is reused for every later
        /// derivation in createKeys.
        /// </summary>
        private byte[] prfLabelMasterKey = Encoding.ASCII.GetBytes("GMP-3 istek");
        private byte[] prfLabelKeys = Encoding.ASCII.GetBytes("GMP-3 anahtarlar");

        /// <summary>
        /// Creating DiffeHellmanData here draws the secret exponent b once, so every B sent and the
        /// PRM computed later by this instance use the same b.
        /// </summary>
        public DeviceMatcher()
        {
            DHData = new DiffeHellmanData();
        }

        /// <summary>
        /// For match 
        /// </summary>
        /// <returns></returns>
        private int sendInitMessageReq()
        {
            // Guid.ToByteArray always yields 16 bytes, which the IV mixing in matchDevice relies
            // on.
            Guid randGenrator = Guid.NewGuid();
            InitReqRandomNumber = randGenrator.ToByteArray();

            GMPMatchingReq matchInitMsg = new GMPMatchingReq(0xFF8A60);
            matchInitMsg.addChildren(GroupFactory.createTransactionGroup());
            matchInitMsg.addChildren(GroupFactory.CreateDeviceBrandGroup(true, true, true, true, false, false, false));
            // The random number is kept in a field because getPrfKeySeed and matchDevice read it
            // after this exchange.
            matchInitMsg.addChild(new SimpleTLVElement(TLV_TAG.INIT_REQ_RAND_NUMBER.toUint(), InitReqRandomNumber));
            var initMsg = new GMPMessage(matchInitMsg);

            var init_resp_rdr = new MatchingMessageCreator();
            // The reply is parsed through MatchingMessageCreator behind a TagOnlyReader; its
            // top-level message is expected to be a GMPMatchingResp.
            var init_resp = new GMPMessage(new TagOnlyReader(init_resp_rdr));

            // GMP-Matching Req init message send and response receive communication.  
            var res = SeriportWorker.Instance.sendThenReceive(initMsg, init_resp, INIT_MSG_TIMEOUT);
            // A transport failure or timeout code from sendThenReceive is passed straight back.
            if (res != ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt()) return res;

            // The cast yields null when some other message type arrived, and that is reported as a
            // system error.
            GMPMatchingResp matchResp = init_resp.topLevelMessage as GMPMatchingResp;
            if (matchResp == null)
            {
                LogWrapper.logError("Matching init request send and received but parsed object cannot be bind to response object");
                return ERROR_CODE_FCU.FCU_ERR_SYSTEM.toInt();
            }
            #region serial number

            // read terminal serial number
            TLVELement LANNELIX_SERIAL_NUM = matchResp.getChildByTag(TLV_TAG.LANNELIX_SERIAL_NUM.toUint());
            // Defaults to empty so validateCertificate always gets a non-null string even when the
            // serial tag is missing.
            LANNELIXTerminalSerialNo = "";
            if (LANNELIX_SERIAL_NUM != null)
            {
                LANNELIXTerminalSerialNo = LANNELIX_SERIAL_NUM.getData();
            }
            #endregion

            // parseInitResponse returns early with the device's code when it is nonzero, so the
            // certificate, P, G and device random are filled only on a zero result.
            res = parseInitResponse(matchResp);
            if (res != ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt()) return res;

            // On success this reads the same result code again; the returned value is the device's
            // matching result.
            res = matchResp.getMatchingMsgResponse();
            return res;
        }

        /// <summary>
        /// Set transaction number in right ordery
        /// </summary>
        /// <param name="elem"></param>
        private void addProcessOrderNO(TLVELement elem)
        {
            // ProcessOrderNo is incremented before use, so with its starting value of 1 the first
            // key request carries 2, passed to ToBcd with a length of 3.
            elem.addChild(new SimpleTLVElement(TLV_TAG.TRANSACTION_ORDER_NUMBER.toUint(),
                                            GenericFunctions.ToBcd(ProcessOrderNo= ProcessOrderNo + 1, 3)));
        }
        /// <summary>
        /// Process init response
        /// </summary>
        /// <param name="initResp"></param>
        /// <returns></returns>
        private int parseInitResponse(GMPMatchingResp initResp)
        {
            try
            {
                // A nonzero device result stops parsing before any field is overwritten.
                var result = initResp.getMatchingMsgResponse();
                if (result != 0) return result;
                // Stores the certificate, P, G and device random for later steps; any exception
                // from these getters is logged and mapped to FCU_ERR_SYSTEM.
                devicePublicCertificate = initResp.getDevicePublicCert();
                
                byte[]  DH_P = initResp.getDH_P();
                DHData.dhPrimeP = DH_P;
                
                byte[]  DH_G = initResp.getDH_G();
                DHData.dhGeneratorG = DH_G;

                LANNELIXGeneratedRandNum = initResp.getLANNELIXGeneratedRandNum();
                
                return result;
            }
            catch (Exception e)
            {
                LogWrapper.logExeption("Error during parsing matching init response msg", e);
                return ERROR_CODE_FCU.FCU_ERR_SYSTEM.toInt();
            }
        }

        /// <summary>
        /// Counter used in this class only by addProcessOrderNO; matchDevice does not reset it.
        /// </summary>
        public int ProcessOrderNo = 1;
        private int sendKeyReqMsg()
        {
            var keyReq = new GMPMatchingReq(0xFF8A62);
            addProcessOrderNO(keyReq);
            keyReq.addChildren(GroupFactory.createTransactionGroup());
            keyReq.addChildren(GroupFactory.CreateDeviceBrandGroup(true, true, true, false, true, true, true));
            // Reading B_AS_BE computes g^b mod p from the P and G stored by parseInitResponse, so
            // the init step must have succeeded first.
            byte[] B = DHData.B_AS_BE;
            keyReq.addChild(new SimpleTLVElement(TLV_TAG.DH_B.toUint(), B));
            // getDeviceIndex always supplies a single zero byte.
            keyReq.addChild(new SimpleTLVElement(TLV_TAG.DEVICE_INDEX.toUint(), getDeviceIndex()));
            var keyReqMsg = new GMPMessage(keyReq);

            var keyReqResp = new GMPMessage(new TagOnlyReader(new MatchingMessageCreator()));
            int resCode = SeriportWorker.Instance.sendThenReceive(keyReqMsg, keyReqResp, KEYREQ_WAIT_TIMEOUT);
            if (resCode == ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt())
            {
                GMPMatchingResp A_MatchingResp = keyReqResp.topLevelMessage as GMPMatchingResp;
                if (A_MatchingResp != null)
                {
                    // The device's result code replaces resCode; only a zero result goes on to
                    // read and verify A, otherwise that nonzero code is returned.
                    if ((resCode = A_MatchingResp.getMatchingMsgResponse()) == 0)
                    {
                        resCode = parseKeyReqResponse(A_MatchingResp);
                    }
                    return resCode;
                }
                else
                {
                    LogWrapper.logError("Matching keyreq message send and receivied but received message cannot be cast to keyreq response object");
                    resCode = ERROR_CODE_FCU.FCU_ERR_SYSTEM.toInt();
                }
            }
            return resCode;
        }

        private int parseKeyReqResponse(GMPMatchingResp resp)
        {
            try
            {

                // A is stored in DHData before verification; matchDevice reaches createPRM, which
                // uses it, only when validateDH_A returned 0.
                var A = resp.getDH_A();
                DHData.A = A;
                Sokc_A = resp.getEncrypted_A();
                return validateDH_A(DHData.A, Sokc_A);
            }
            catch (Exception e)
            {
                LogWrapper.logExeption("KeyReq Response received but an error occured while parsing response message", e);
                return ERROR_CODE_FCU.FCU_ERR_SYSTEM.toInt();
            }
        }
        private int validateDH_A(byte[] UnencryptedA, byte[] EncryptedA)
        {
            // A is hashed with SHA-256 and checked against the RSA signature Sokc_A with the
            // device certificate's public key; the SHA-256 OID tells VerifyHash which digest was
            // signed. A failed check gives FCU_ERR_DEV_SIGNATURE and a valid one 0; a key that is
            // not an RSACryptoServiceProvider makes the cast throw, which parseKeyReqResponse
            // turns into FCU_ERR_SYSTEM.
            SHA256Managed sha256 = new SHA256Managed();
            byte[] unEncHashCode = sha256.ComputeHash(UnencryptedA);
            X509Certificate2 parser = new X509Certificate2(devicePublicCertificate);
            using (RSACryptoServiceProvider providerPublic = (RSACryptoServiceProvider)parser.PublicKey.Key)
            {
                var status = providerPublic.VerifyHash(unEncHashCode, CryptoConfig.MapNameToOID("SHA256"), EncryptedA);
                if (!status) return ERROR_CODE_FCU.FCU_ERR_DEV_SIGNATURE.toInt();
                return 0;
            }
        }

        private byte[] calculateHashDH_A(byte[] UnencryptedA)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(UnencryptedA);
            }
        }

        private byte[] getDeviceIndex()
        {
            // Sent as the DEVICE_INDEX tag in both the key request and the close message.
            return new byte[1];
        }

        /// <summary>
        /// Third exchange: it carries the encrypted all-0xFF block under KEY_AES_CONTROL_VAL and
        /// returns the device's matching result; it must run after createKeys, because that block
        /// is encrypted with the derived AES key and IV.
        /// </summary>
        private int sendCloseMsg()
        {
            var matchingReq = new GMPMatchingReq(0xFF8A63);
            matchingReq.addChildren(GroupFactory.createTransactionGroup());
            matchingReq.addChildren(GroupFactory.CreateDeviceBrandGroup(true, true, true, false, true, true, true));
            matchingReq.addChild(new SimpleTLVElement(TLV_TAG.KEY_AES_CONTROL_VAL.toUint(), getEncryptedCloseMsg()));
            matchingReq.addChild(new SimpleTLVElement(TLV_TAG.DEVICE_INDEX.toUint(), getDeviceIndex()));

            var gmpMachingReq = new GMPMessage(matchingReq);
            var gmpMatchingResp = new GMPMessage(new TagOnlyReader(new MatchingMessageCreator()));

            // Uses the instance field CLOSE_WAIT_TIMEOUT, also 10 * 1000, rather than a constant.
            var resCode = SeriportWorker.Instance.sendThenReceive(gmpMachingReq, gmpMatchingResp, CLOSE_WAIT_TIMEOUT);
            if (resCode == ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt())
            {
                GMPMatchingResp matchingResp = gmpMatchingResp.topLevelMessage as GMPMatchingResp;
                if (matchingResp != null)
                {
                    resCode = matchingResp.getMatchingMsgResponse();
                }
                else
                {
                    LogWrapper.logError("Matching close message send and received, but cannot parse response data, received data cannot be bind to response object");
                    resCode = ERROR_CODE_FCU.FCU_ERR_SYSTEM.toInt();
                }
            }
            return resCode;
        }
        private long CLOSE_WAIT_TIMEOUT = 10 * 1000L;

        private byte[] getEncryptedCloseMsg()
        {
            // length of aes mask field is given as 32 bytes.
            byte[] msgMask = new byte[32];

            // 32 butun hepsi ffff olmalý
            for (int i = 0; i < msgMask.Length; i++)
            {
                msgMask[i] = 0xFF;
            }

            // ReceivedKeyAes and ReceivedKeyAesIV must already be set by createKeys; at this point
            // the IV is still the PRF-derived one, before matchDevice mixes the random numbers
            // into it.
            var fcuAesImplementor = new Crypto.AesImplementor(ReceivedKeyAes, ReceivedKeyAesIV);
            return fcuAesImplementor.encryp(msgMask);
        }
        /// <summary>
        /// Set by createKeys; the public setters let callers replace the derived values.
        /// </summary>
        public byte[] ReceivedKeyAes
        {
            get { return receivedKeyAes; }
            set { receivedKeyAes = value; }
        }

        public byte[] ReceivedKeyHMac
        {
            get { return receivedKeyHMac; }
            set { receivedKeyHMac = value; }
        }

        public byte[] ReceivedKeyAesIV
        {
            get { return receivedKeyAesIV; }
            set { receivedKeyAesIV = value; }
        }

        /// <summary>
        /// Runs the whole pairing and returns the first failing step's code or the close result; a
        /// key derivation failure is reported as -1 rather than the code createKeys produced.
        /// </summary>
        internal int matchDevice()
        {
            Thread.Sleep(1000);
            // start transaction
            // reset transaction numbers
            GroupFactory.TransactionOrderNum = 0;
            // The transaction counter reset just above makes this init request the start of a new
            // numbering.
            var res = sendInitMessageReq();
            if (res != ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt()) return res;
            
            // The certificate is checked before the key request, so validateDH_A only uses a key
            // from a certificate that passed the chain and serial checks.
            if (!validateCertificate(devicePublicCertificate, LANNELIXTerminalSerialNo))
            {
                LogWrapper.logError("Cannot validate received certifcate.");
                return ERROR_CODE_FCU.FCU_ERR_DEV_CERT.toInt();
            }

            res = sendKeyReqMsg();
            if (res != ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt()) return res;

            // PRM = A^b mod p, which needs the A verified by sendKeyReqMsg.
            DHData.createPRM();

            // createKeys reads DHData.PRM itself.
            res = createKeys(DHData.PRM);
            if (res == ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt())
            {
                // The close result is returned, but the IV below is mixed whatever that result is.
                res = sendCloseMsg();
                
                // to be use after match broadcast
                for (int i = 0; i < 16; i++)
                {
                    // Changes the 16-byte IV array from createKeys in place: each byte becomes
                    // device random XOR host random, e.g. 0x3C ^ 0xA5 = 0x99, so later readers of
                    // ReceivedKeyAesIV see the mixed value.
                    ReceivedKeyAesIV[i]= (byte)(LANNELIXGeneratedRandNum[i] ^ InitReqRandomNumber[i]);
                }
                return res;
            }
            return -1;
        }

        /// <summary>
        /// Each output keys the next PRF call, and all calls share one seed: PRM with the master
        /// label gives a 32-byte master value, which with the keys label gives the 32-byte HMAC
        /// key. That key gives the IV, cut to its first 16 bytes, and the IV gives the 32-byte AES
        /// key. Changing the order or the cut point changes every key that follows.
        /// </summary>
        private int createKeys(byte[] prm)
        {
            try
            {
                // This value is the seed argument of every PRF call below.
                byte[] prfLabel = getPrfKeySeed();
                byte[] prm_K = PRF(DHData.PRM, prfLabelMasterKey, prfLabel, 256);
                var hMac = PRF(prm_K, prfLabelKeys, prfLabel, 256);
                var iv = PRF(hMac, prfLabelKeys, prfLabel, 256);
                // Array.Resize keeps the first 16 of the 32 bytes.
                Array.Resize<byte>(ref iv, 16);
                LogWrapper.logArray("IV", iv);
                var keyAes = PRF(iv, prfLabelKeys, prfLabel, 256);
                // The keys are assigned only after all PRF calls succeed, so an exception leaves
                // the earlier values in place.
                ReceivedKeyAes = keyAes;
                ReceivedKeyHMac = hMac;
                ReceivedKeyAesIV = iv;
                return ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt();
            }
            catch (Exception e)
            {
                LogWrapper.logExeption("Error while parsing key data returned from FCU , cannot parse keys.", e);
                return ERROR_CODE_FCU.FCU_ERR_DEV_DIFFIE_HELMAN.toInt();
            }
        }

        /// <summary>
        /// Concatenates label and seed, then expands them with P_SHA256 to ceil(bitCount / 8)
        /// bytes; a bitCount of 256 gives 32 bytes and 100 would give 13.
        /// </summary>
        public byte[] PRF(byte[] secret, byte[] label, byte[] seed, int bitCount)
        {
            int byteCount = (int)Math.Ceiling(bitCount / 8.0);
            byte[] buffer = new byte[label.Length + seed.Length];
            Buffer.BlockCopy(label, 0, buffer, 0, label.Length);
            Buffer.BlockCopy(seed, 0, buffer, label.Length, seed.Length);
            return P_SHA256(secret, buffer, (uint)byteCount);
        }

        public byte[] P_SHA256(byte[] secret, byte[] seed, uint byteCount)
        {
            // A starts as the seed and becomes HMAC(secret, A) on each round; each round writes
            // HMAC(secret, A + seed), 32 bytes, so a byteCount of 40 runs two rounds and writes 64
            // bytes.
            byte[] A = seed;
            byte[] buffer = new byte[byteCount];
            byte[] retstuff = null;
            using (MemoryStream ms = new MemoryStream())
            {
                for (int i = 0; i < byteCount; i += 32)
                {
                    A = HMac_hash(secret, A);
                    byte[] buffer2 = new byte[A.Length + seed.Length];
                    Buffer.BlockCopy(A, 0, buffer2, 0, A.Length);
                    Buffer.BlockCopy(seed, 0, buffer2, A.Length, seed.Length);
                    byte[] b = HMac_hash(secret, buffer2);
                    ms.Write(b, 0, b.Length);
                }
                // The stream holds a multiple of 32 bytes and only the first byteCount are kept; a
                // byteCount of 0 skips the loop and returns an empty array.
                ms.Position = 0;
                ms.Read(buffer, 0, buffer.Length);
                retstuff = ms.ToArray();
            }
            Buffer.BlockCopy(retstuff, 0, buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Prm Encrypt
        /// </summary>
        /// <param name="secret"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private byte[] HMac_hash(byte[] secret, byte[] data)
        {
            // A new HMACSHA256 keyed with secret is built on every call.
            HMACSHA256 hmac256 = new HMACSHA256(secret);
            return hmac256.ComputeHash(data);
        }
        /// <summary>
        /// Host random first, then device random; both come from the init exchange, so this works
        /// only after it succeeded.
        /// </summary>
        private byte[] getPrfKeySeed()
        {
            byte[] label = new byte[InitReqRandomNumber.Length + LANNELIXGeneratedRandNum.Length];
            Buffer.BlockCopy(InitReqRandomNumber, 0, label, 0, InitReqRandomNumber.Length);
            Buffer.BlockCopy(LANNELIXGeneratedRandNum, 0, label, InitReqRandomNumber.Length, LANNELIXGeneratedRandNum.Length);
            return label;
        }
        /// <summary>
        /// Rejects a null or unparseable certificate, then requires both the folder-based chain
        /// check and the serial number check.
        /// </summary>
        private bool validateCertificate(byte[] certificate, string terminalSerialNum)
        {
            if (certificate == null) return false;

            X509Certificate2 receivedCert = null;
            try
            {
                receivedCert = new X509Certificate2(certificate);
            }
            catch (Exception e)
            {
                LogWrapper.logExeption("Cannot create cert from received data", e);
                return false;
            }
            if (verifyByCustomStore(receivedCert))
            {
                return validateCertSerialNum(receivedCert.Subject, terminalSerialNum);
            }
            else
            {
                LogWrapper.logError("certificate verify failed.");
                return false;
            }
        }

        /// <summary>
        /// Builds a chain for the received certificate, using every file in the Certificates folder
        /// under GenericFunctions.RootPath as an extra certificate. It accepts only if the
        /// signatures verify, every folder certificate appears in the chain in folder order, and
        /// the dates are current unless the subject marks a test device. A missing or empty folder,
        /// or a file that cannot be loaded as a certificate, returns false.
        /// </summary>
        private bool verifyByCustomStore(X509Certificate2 x509)
        {
            string path = Path.Combine(GenericFunctions.RootPath, "Certificates");

            LogWrapper.logMessage("Certificates will be load from path:" + path, Encore.Log.LOG_LEVEL.INFO);

            if (!Directory.Exists(path))
            {
                return false;
            }
            X509Chain chain = new X509Chain();
            try
            {
                // An empty folder is sent to the catch block by throwing, which returns false.
                if (Directory.GetFiles(path).Length <= 0)
                {
                    throw new Exception();
                }
                LogWrapper.logMessage("Loading certs..", Encore.Log.LOG_LEVEL.INFO);
                foreach (string cert in Directory.GetFiles(path))
                {
                    LogWrapper.logMessage("Loading certificate" + cert);
                    chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(cert));
                }
            }
            catch (Exception)
            {
                return false;
            }
            chain.Build(x509);
            LogWrapper.logMessage(string.Format("Certificate received."), Encore.Log.LOG_LEVEL.INFO);

            // This loop only logs each element's statuses, names, dates and key usage; nothing in
            // it affects the result.
            foreach (X509ChainElement element in chain.ChainElements)
            {
                LogWrapper.logMessage("----------Chain element information----------", Encore.Log.LOG_LEVEL.INFO);
                for (int index = 0; index < element.ChainElementStatus.Length; index++)
                {
                    LogWrapper.logMessage(string.Format("ChainElementStatus[{0}].Status: {1}", index, element.ChainElementStatus[index].Status), Encore.Log.LOG_LEVEL.INFO);
                    LogWrapper.logMessage(string.Format("ChainElementStatus[{0}].StatusInformation: {1}", index, element.ChainElementStatus[index].StatusInformation), Encore.Log.LOG_LEVEL.INFO);
                }
                LogWrapper.logMessage(string.Format("Element element.Certificate.SubjectName: {0}", element.Certificate.SubjectName), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage(string.Format("Element issuer name: {0}", element.Certificate.Issuer), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage(string.Format("Element certificate valid until: {0}", element.Certificate.NotAfter), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage(string.Format("Element certificate is valid: {0}", element.Certificate.Verify()), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage(string.Format("Element error status length: {0}", element.ChainElementStatus.Length), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage(string.Format("Element information: {0}", element.Information), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage(string.Format("Number of element extensions: {0}", element.Certificate.Extensions.Count), Encore.Log.LOG_LEVEL.INFO);

                X509KeyUsageExtension keyUsage = new X509KeyUsageExtension();
                foreach (X509Extension extension in element.Certificate.Extensions)
                {
                    if (keyUsage.GetType().IsAssignableFrom(extension.GetType()))
                    {
                        keyUsage = extension as X509KeyUsageExtension;
                        break;
                    }
                }
                if (keyUsage != null)
                    LogWrapper.logMessage(string.Format("Element key usage: {0}", keyUsage.KeyUsages), Encore.Log.LOG_LEVEL.INFO);
            }

            //reject chains whose signatures do not verify
            if (chain.ChainStatus.Any(s => (s.Status & X509ChainStatusFlags.NotSignatureValid) != 0)) return false;
            // Signature failures are rejected both on the whole chain and on any single element.
            if (chain.ChainElements.Cast<X509ChainElement>().Any(e => e.ChainElementStatus.Any(s => (s.Status & X509ChainStatusFlags.NotSignatureValid) != 0))) return false;

            //make sure we have the same number of elements
            LogWrapper.logMessage("Make sure we have the same number of elements");
            // The chain length must equal the folder certificates plus the leaf: with 2 files the
            // chain must have 3 elements.
            if (chain.ChainElements.Count != chain.ChainPolicy.ExtraStore.Count + 1) return false;

            //check if this is a test device. Accept expired certificates
            LogWrapper.logMessage("Subject Information:" + x509.Subject, Encore.Log.LOG_LEVEL.INFO);
            // A case-sensitive substring test on the subject; a match skips every date check
            // below.
            bool isTestDevice = x509.Subject.Contains("SERIALNUMBER=TEST");
            LogWrapper.logMessage("Test printer check result:" + isTestDevice, Encore.Log.LOG_LEVEL.INFO);

            if (!isTestDevice)
            {
                LogWrapper.logMessage("This is not test printer.Check dates.", Encore.Log.LOG_LEVEL.INFO);
                // The leaf must be inside its NotBefore to NotAfter window in local time.
                if (DateTime.Compare(x509.NotAfter, DateTime.Now) < 0) return false;
                if (DateTime.Compare(x509.NotBefore, DateTime.Now) > 0) return false;
            }

            //compare each element
            for (int i = 1; i < chain.ChainElements.Count; i++)
            {
                LogWrapper.logMessage("Chain noafter date:" + chain.ChainElements[i].Certificate.NotAfter.ToShortDateString(), Encore.Log.LOG_LEVEL.INFO);
                LogWrapper.logMessage("Chain nobefore date:" + chain.ChainElements[i].Certificate.NotBefore, Encore.Log.LOG_LEVEL.INFO);

                // Element i must be the (i-1)th folder certificate, so element 1 is compared with
                // ExtraStore[0]; the files must therefore come from Directory.GetFiles in issuer
                // order from the leaf upward.
                if (chain.ChainElements[i].Certificate.Thumbprint != chain.ChainPolicy.ExtraStore[i - 1].Thumbprint) return false;

                if (!isTestDevice)
                {
                    LogWrapper.logMessage("This is not test printer.Check dates.", Encore.Log.LOG_LEVEL.INFO);
                    if (DateTime.Compare(chain.ChainElements[i].Certificate.NotAfter, DateTime.Now) < 0) return false;
                    if (DateTime.Compare(chain.ChainElements[i].Certificate.NotBefore, DateTime.Now) > 0) return false;
                }
            }

            return true;
        }
        private bool validateCertSerialNum(string certSubject, string terminalSerialNum)
        {
            LogWrapper.logMessage("cert subj:" + certSubject, Encore.Log.LOG_LEVEL.INFO);
            // A case-insensitive substring test for the serial anywhere in the whole subject
            // string.
            return certSubject.ToLower().Contains(terminalSerialNum.ToLower());
        }
        /// <summary>
        /// Reads the shared GroupFactory counter that matchDevice resets to 0.
        /// </summary>
        public int TransactionNo
        {
            get
            {
                return GroupFactory.TransactionOrderNum;
            }
        }
    }
}
