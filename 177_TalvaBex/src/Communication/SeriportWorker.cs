/*
 * Runs request and reply exchanges with a device over one shared serial port. The public send
 * methods wrap an FPCommand in a GMPCommandRequest and usually encrypt it through a
 * CryptoDecorator. The request then goes to sendRequest, which writes it and waits for a one-byte
 * ACK or NAK. The reply comes from receiveResponse, which reads an STX, length, data, CRC, ETX
 * frame into receiveBuffer, answers ACK or NAK, and parses it. Every call shares the static port,
 * the two static buffers and the LOG_LAST_DATA_WRITE flag, and the retry loops share
 * KeyConfiguration.nTryCount, which they set back to 0 when they finish. open must succeed before
 * any send, and a successful device match replaces the secure-mode keys that later secure-mode
 * sends read.
 */
using System;
using System.Linq;
using System.Text;
using TalvaBex.FCUConfig;
using TalvaBex.GMP;
using TalvaBex.Log;
using TalvaBex.Util;
using System.Threading;
using System.IO.Ports;
using System.IO;
using TalvaBex.Crypto;
using System.Diagnostics;

using TalvaBex.Util;
using TalvaBex.Tlv.Exceptions;
using TalvaBex.Tlv;
using TalvaBex.GMP.TopLevelMessages;
using TalvaBex.GMP.reader;
using TalvaBex.Tlv.reader;
using TalvaBex.Command;

namespace TalvaBex.Communication
{
    /// <summary>
    /// Reached only through Instance, since the constructor is private; all instance members work
    /// on the static port and buffers, so every caller shares one connection.
    /// </summary>
    internal class SeriportWorker : IOKCCommunucator
    {

        #region fields and public properties

        /// <summary>
        /// The one port used by every write and read; its settings change only through open, which
        /// writeToPort also calls to reopen it after a write timeout.
        /// </summary>
        private static SerialPort serialPort=new SerialPort();
        private static SeriportWorker _instance = null;
        /// <summary>
        /// Holds the last received frame: bytes 0-1 are the little-endian data length and the data
        /// starts at index 2, which is the layout receiveResponse parses. clearPort also reads into
        /// it to discard bytes, so it must not run between reading a frame and parsing it.
        /// </summary>
        private static byte[] receiveBuffer = new byte[GMP_MESSAGE_SIZE];
        /// <summary>
        /// Target of every encoded GMPMessage and of the update-package frame; a MemoryStream over
        /// a fixed array cannot grow, so an encoded message must fit in GMP_MESSAGE_SIZE bytes.
        /// </summary>
        private static byte[] requestBuffer = new byte[GMP_MESSAGE_SIZE];


        /// <summary>
        /// Taken only by sendCommandMessage, so that one send and its whole receive loop run
        /// without another such call interleaving; the other send paths do not take it.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Size of both buffers, so it bounds an encoded request as well as a received length
        /// prefix plus its data.
        /// </summary>
        public const uint GMP_MESSAGE_SIZE = 8196;

        /// <summary>
        /// Creates the single instance on first use and returns that same object afterwards.
        /// </summary>
        public static SeriportWorker Instance {
            get 
            {
                if (_instance == null)
                {
                    _instance = new SeriportWorker();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Single control bytes: the device answers each request with ACK or NAK, and each received
        /// frame starts with STX and ends with ETX.
        /// </summary>
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const byte EOT = 0x04;
        private const byte STX = 0x02;
        private const byte ETX = 0x03;

        /// <summary>
        /// Set after a NAK, an unexpected reply byte or a timeout; while set, writeToPort and
        /// ReadUnsafe log the raw bytes they move. sendRequest(GMPMessage) clears it at the start
        /// of each exchange, so the extra logging covers the rest of the failing exchange, for
        /// example the resend after a NAK.
        /// </summary>
        private bool LOG_LAST_DATA_WRITE = false; 


        #endregion

        #region construction and close

        private SeriportWorker()
        {

        }


        #endregion

        #region open and close
        /// <summary>
        /// Returns true at once if the port is already open with the same five settings; otherwise
        /// it closes the port and opens it again. parity and stopBits are cast straight to the .NET
        /// Parity and StopBits enums, so 0 means Parity.None and 1 means StopBits.One. Any
        /// exception, such as an unknown or busy port name, is logged and gives false.
        /// </summary>
        public bool open(int baudrate, int databits, string portName, int stopBits, int parity)
        {
            try
            {
                if (serialPort.IsOpen)
                {
                    if ((serialPort.BaudRate == baudrate)
                  && (serialPort.DataBits == databits)
                  && (serialPort.PortName == portName)
                  && ((int)serialPort.StopBits == stopBits)
                  && ((int)serialPort.Parity == parity))
                        return true;

                    serialPort.Close();
                }
                
                serialPort.PortName = portName;
                serialPort.BaudRate = baudrate;
                serialPort.Parity = (Parity)parity;
                serialPort.DataBits = databits;
                serialPort.StopBits = (StopBits)stopBits;
                // Only writes use this driver timeout; reads are timed by polling in ReadUnsafe.
                serialPort.WriteTimeout = 500; //It is ms and this is pretty small
                serialPort.Open();
                
                return true;
            }
            catch (Exception ex)
            {

                LogWrapper.logExeption(ex);
                return false;
            }            
        }

        public bool close()
        {
            try
            {
                serialPort.Close();
                return true;
            }
            catch (Exception ex)
            {

                LogWrapper.logExeption( "Cannot close serialport" ,ex);
                return false;
            }
        }


        #endregion

        #region send methods

        /// <summary>
        /// Sends fpCommand encrypted with the secure-mode keys and, while isMatchErr holds for the
        /// status, sends it again with a fresh encryptor. nTryCount counts the resends: with
        /// MacAddressCount 3 the command goes out with counts 0, 1, 2 and 3, four sends in all, and
        /// the loop stops once the count passes 2. The counter is set back to 0 before returning,
        /// so the next call starts from the first key set.
        /// </summary>
        public int sendSecureModeFPCommand(FPCommand fpCommand, out FPCommand cmdOut, ICallBackHandler handler)
        {           
            
            LogWrapper.logMessage("Sending new secure mode message.",Encore.Log.LOG_LEVEL.DEBUG);
            int status = sendCommandMessage(fpCommand, TLV_TAG.SECURE_MODE_MSG, TLV_TAG.SECURE_MODE_RESPONSE, getSecureModeEncryptor(), out cmdOut, handler);

            while (status.isMatchErr() &&  !(KeyConfiguration.nTryCount > KeyConfiguration.MacAddressCount - 1))
            {
                KeyConfiguration.nTryCount += 1;
                // getSecureModeEncryptor is evaluated after the increment, so
                // controlConditionsToResetKeys sees the new count and can call
                // KeyConfiguration.resetKeys before the keys are read.
                status = sendCommandMessage(fpCommand, TLV_TAG.SECURE_MODE_MSG, TLV_TAG.SECURE_MODE_RESPONSE, getSecureModeEncryptor(), out cmdOut, handler);
            }

          
            KeyConfiguration.nTryCount = 0;
                             
            return status;
        }

        /// <summary>
        /// Builds the cipher for secure-mode traffic from the keys stored in FCUConfiguration at
        /// call time. controlConditionsToResetKeys must run first because it may reset the very
        /// keys read next, and a new cipher object is made on each call.
        /// </summary>
        private ICipherable getSecureModeEncryptor()
        {
            controlConditionsToResetKeys();

            byte[] encKeyAes = FCUConfiguration.Instance.KeySecureMode.KeyAes;
            byte[] encKeyHMac = FCUConfiguration.Instance.KeySecureMode.KeyHMac;
            byte[] encKeyAesIV = FCUConfiguration.Instance.KeySecureMode.KeyAesIV;

            return new PaddingDecorator(new AesImplementor(encKeyAes, encKeyAesIV), 0x20);
        }

        /// <summary>
        /// Same as getSecureModeEncryptor, but it reads the service-mode key set; every
        /// service-mode send and resend calls it.
        /// </summary>
        private ICipherable getServiceModeEncryptor()
        {
            controlConditionsToResetKeys();

            byte[] encKeyAes = FCUConfiguration.Instance.KeyServiceMode.KeyAes;
            byte[] encKeyHMac = FCUConfiguration.Instance.KeyServiceMode.KeyHMac;
            byte[] encKeyAesIV = FCUConfiguration.Instance.KeyServiceMode.KeyAesIV;

            return new PaddingDecorator(new AesImplementor(encKeyAes, encKeyAesIV), 0x20);
        }

        /// <summary>
        /// Calls KeyConfiguration.resetKeys only while a resend is under way and the count is still
        /// in range, that is, nTryCount from 1 to MacAddressCount - 1. With MacAddressCount 3,
        /// counts 1 and 2 reset; count 0 (the first send) and count 3 (the last resend) do not.
        /// </summary>
        private void controlConditionsToResetKeys()
        {
            bool bCondition1 = (KeyConfiguration.nTryCount > 0) ? true : false;
            bool bCondition2 = ((KeyConfiguration.nTryCount > KeyConfiguration.MacAddressCount-1)? false:true);

            if( bCondition1 && bCondition2)
                KeyConfiguration.resetKeys();
        }

        /// <summary>
        /// Overload for callers that do not need the reply command; the reply is still parsed and
        /// its result code returned.
        /// </summary>
        public int sendSecureModeFPCommand(FPCommand fpCommand, ICallBackHandler handler)
        {
            FPCommand cmdOut;
            return sendSecureModeFPCommand(fpCommand, out cmdOut, handler);
        }

        /// <summary>
        /// Sends a command and checks the reply through getSTRCommand, which also rejects a reply
        /// whose ID is not responseID. Unlike sendCommandMessage, the request is not wrapped in a
        /// CryptoDecorator and no lock is taken; the command's own encryptor, or a DummyCipherable
        /// when there is no command, goes to the response reader.
        /// </summary>
        private int sendSTCommandMessage(FPCommand fpCommand, TLV_TAG requestID, TLV_TAG responseID, out FPCommand cmdOut, out GMPMessage gmpResponse)
        {
            cmdOut = null;
            GMPMessage gmpRequest = null;
            ICipherable encryptor = new DummyCipherable();

            GMPCommandRequest gmpCommandRequest;
            if (fpCommand != null)
            {
                gmpCommandRequest = new GMPCommandRequest((uint)requestID);
                LogWrapper.logCMD("Sending Command", fpCommand);
                gmpCommandRequest.addChild(fpCommand);
                gmpRequest = new GMPMessage(gmpCommandRequest);
                encryptor = fpCommand.getEncryptor();
            }

            // The reader is built before sending so that sending, receiving and parsing happen in
            // one sendThenReceive call with the configured port timeout.
            gmpResponse = new GMPMessage(new TagOnlyReader(new CommandResponseCreator(encryptor)));
            int status = sendThenReceive(gmpRequest, gmpResponse, FCUConfiguration.PortTimeout);

            // Nonzero send or receive codes are returned unchanged; only a clean exchange reaches
            // the reply checks.
            if (status == 0)
            {
               return getSTRCommand(ref cmdOut, gmpResponse, status,responseID);
            }
            return status;
        }


        /// <summary>
        /// Main exchange for command messages: it wraps fpCommand in a request tagged requestID,
        /// encrypts it, sends it and reads replies until one is not claimed by handler. Checks run
        /// in this order: a send or receive error is returned, then EC_ERR_PARSE_RESPONSE if
        /// parsing throws or yields no command, then the device error code if the response code is
        /// not EC_NONE, then EC_ERR_CMD_MATCH for a successful reply to another command ID;
        /// otherwise the reply command's own result is returned.
        /// </summary>
        private int sendCommandMessage(FPCommand fpCommand, TLV_TAG requestID, TLV_TAG responseID, ICipherable encryptor, out FPCommand cmdOut, ICallBackHandler handler)
        {
            lock (_lock)
            {
                cmdOut = null;

                GMPCommandRequest gmpCommandRequest = new GMPCommandRequest((uint)requestID);
                LogWrapper.logCMD("Sending Command", fpCommand);
                gmpCommandRequest.addChild(fpCommand);
                // Logs the plaintext request before encryption, and only when DecryptedLog is on.
                if (FCUConfiguration.DecryptedLog)
                    LogWrapper.logArray("Decrypted Data >>>>", gmpCommandRequest.getDataAsByteArray());
                CryptoDecorator decryptor = new CryptoDecorator(gmpCommandRequest, encryptor);
                GMPMessage gmpRequest = new GMPMessage(decryptor);
                int status = sendRequest(gmpRequest);
                // A failed send returns here before any read, so no reply is awaited for a request
                // the device did not ACK.
                if (!status.isSuccess())
                    return status;

                string strErrorDesc;
                FiscalPrinter.Instance.fcuErrorCodeAsString(status, out strErrorDesc);

                GMPCommandResponse response = null;

                #region Receive
                // A reply whose ID the handler matches goes to handler.notify, and reading
                // continues with a new response object. The first reply the handler does not
                // match, or the first failed read, ends the loop.
                while (true)
                {
                    try
                    {
                        GMPMessage gmpResponse = new GMPMessage(new TagOnlyReader(new CommandResponseCreator(encryptor)));

                        status = receiveResponse(gmpResponse, FCUConfiguration.PortTimeout);
                        if (status.isSuccess())
                        {
                            // Each reply is expected as a CryptoDecorator around a
                            // GMPCommandResponse; if either cast yields null, the dereference that
                            // follows throws and the catch below returns EC_ERR_PARSE_RESPONSE.
                            var responseDecorator = gmpResponse.topLevelMessage as CryptoDecorator;
                            response = responseDecorator.DecoratedObj as GMPCommandResponse;
                            if (handler.matches(response.ID))
                            {
                                handler.notify(response);
                                continue;
                            }
                        }

                        break;
                    }
                    catch (Exception Error)
                    {
                        LogWrapper.logExeption(Error);
                        return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE);
                    }
                }
                #endregion
                
                if (status.isSuccess())
                {

                    FPCommand cmdResponse;
                    if (response == null)
                    {
                        LogWrapper.logError("Cannot bind returned object to GMPCommandResponse , probabily error on parsing command");
                        return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE);
                    }

                    // A reply can parse cleanly and still carry a device-side error; only EC_NONE
                    // goes on to read the embedded command.
                    int responseCode = TlvHelper.getResponseCode(response);
                    if (responseCode == Extensions.toInt(ERROR_CODE.EC_NONE))
                    {
                        cmdResponse = response.getFPCommand();
                        if (cmdResponse != null)
                        {
                            cmdOut = cmdResponse;
                            LogWrapper.logCMD("Received Command", cmdOut);

                            int responseCmdStatus = cmdOut.getCMDResult();
                            status = responseCmdStatus;
                            FiscalPrinter.Instance.fcuErrorCodeAsString(responseCmdStatus, out strErrorDesc);
                            LogWrapper.logMessage("command result: " + strErrorDesc, Encore.Log.LOG_LEVEL.DEBUG);
                            // A reply to a different command ID becomes EC_ERR_CMD_MATCH only when
                            // its own result is a success; a failing result is returned as it is.
                            // In both cases cmdOut holds the received reply.
                            if (fpCommand.CmdId != cmdOut.CmdId && responseCmdStatus.isSuccess())
                            {
                                status = Extensions.toInt(ERROR_CODE.EC_ERR_CMD_MATCH);
                                FiscalPrinter.Instance.fcuErrorCodeAsString(status, out strErrorDesc);
                                LogWrapper.logMessage("Sent CommandId and received commandId are not same. CommandId: " + strErrorDesc, Encore.Log.LOG_LEVEL.ERROR);
                            }
                            return status;
                        }
                        else
                        {
                            LogWrapper.logMessage("Message received , but command is null.", Encore.Log.LOG_LEVEL.DEBUG);
                            LogWrapper.logError("Message successfully send and received from lannelix, but received message does not contain Command element.");
                            return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE); // Geçersiz veri formatı from lannelix
                        }
                    }
                    else
                    {
                        strErrorDesc = FiscalPrinter.getErrorCode(TlvHelper.getErrorCode(response));
                        LogWrapper.logMessage("LANNELIX responsed with the return code=" + strErrorDesc, Encore.Log.LOG_LEVEL.DEBUG);
                        // The device's error code goes back to the caller, and cmdOut stays null.
                        return TlvHelper.getErrorCode(response);
                    }
                }
                else
                {

                    string errDescStr;
                    FiscalPrinter.Instance.fcuErrorCodeAsString(status, out errDescStr);
                    LogWrapper.logError("Error on send receive" + errDescStr);
                    return status;
                }

            }
        }
        /// <summary>
        /// Sends the message as given, then reads and parses one reply within waitTimeOut; a failed
        /// send skips the read.
        /// </summary>
        internal int sendThenReceive(GMPMessage gmpRequest, GMPMessage gmpResponse, long waitTimeOut)
        {
            int status = sendRequest(gmpRequest);
            if (!status.isSuccess())
                return status;

            return receiveResponse(gmpResponse, waitTimeOut);
        }

        /// <summary>
        /// Reads one framed reply into receiveBuffer, then parses it from index 0, so the two
        /// length bytes are the first thing gmpResponse.read sees. Only the three TLV and GMP
        /// exceptions are mapped to codes here; any other parse exception reaches the caller, and
        /// in sendCommandMessage it becomes EC_ERR_PARSE_RESPONSE.
        /// </summary>
        private int receiveResponse(GMPMessage gmpResponse,long waitTimeOut)
        {
            int readState = readIncomingMesssage((uint)waitTimeOut);
            LogWrapper.logMessage("Message receive error code=" + FiscalPrinter.getErrorCode(readState), Encore.Log.LOG_LEVEL.DEBUG);

            if (!readState.isSuccess())
                return readState;

            try
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(receiveBuffer));
                gmpResponse.read(reader.BaseStream);
                return Extensions.toInt(ERROR_CODE.EC_NONE);
            }
            catch (InvalidTLVTagException ex)
            {
                LogWrapper.logExeption(ex);
                return Extensions.toInt(ERROR_CODE.EC_ERR_DEC_GMP_RESPONSE);
            }
            catch (TLVLengthException ex)
            {
                LogWrapper.logExeption(ex);
                return Extensions.toInt(ERROR_CODE.EC_ERR_INVALID_GMP_LEN);
            }
            catch (GMPMessageParseException ex)
            {
                LogWrapper.logExeption(ex);
                return Extensions.toInt(ERROR_CODE.EC_ERR_GMP_MSG_PARSE);
            }
        }
             
        /// <summary>
        /// Encodes the message into requestBuffer and sends the len bytes that write reports, with
        /// ACK handling. Input is drained first so that a byte left over from an earlier exchange
        /// is not taken as this request's ACK or NAK. A false result from write gives
        /// EC_ERR_ENC_GMP_MSG and nothing is sent.
        /// </summary>
        private int sendRequest(GMPMessage gmpRequest)
        {
            clearPort();            
            LOG_LAST_DATA_WRITE = false;
            
            BinaryWriter writer = new BinaryWriter(new MemoryStream(requestBuffer));
            uint len;
            if (!gmpRequest.write(writer.BaseStream, out len))
                return Extensions.toInt(ERROR_CODE.EC_ERR_ENC_GMP_MSG);
            else
            {
                int status = sendRequest(requestBuffer, 0, (int)len);
                LogWrapper.logMessage("Message send error code=" + FiscalPrinter.getErrorCode(status), Encore.Log.LOG_LEVEL.DEBUG);
                return status;
            }
        }


        /// <summary>
        /// Writes the bytes, then waits up to 3000 ms for the one-byte answer, trying at most three
        /// times. ACK returns EC_NONE; NAK waits 200 ms and sends again; any other byte returns
        /// EC_ERR_COMMPORT_ACKERR at once, as do three NAKs in a row. A timeout gives
        /// EC_ERR_COMMPORT_TIMEOUT and any other exception EC_ERR_COMMPORT_SEND. The third
        /// parameter is a byte count from startIndex, not an end position.
        /// </summary>
        private int sendRequest(byte[] data, int startIndex, int offset)
        {


            try
            {

                int ind = 0;
                while (ind < 3)
                {
                    writeToPort(data, startIndex, offset);

                    logRequest(data, startIndex, offset);

                    int returnCode = ReadByte(3000);

                    if (returnCode == ACK)
                        return Extensions.toInt(ERROR_CODE.EC_NONE);

                    if (returnCode == NAK)
                    {
                        LogWrapper.logError("sendRequest ReturnCode: NAK");
                        LOG_LAST_DATA_WRITE = true;
                        Thread.Sleep(200);
                    }
                    else
                    {
                        LogWrapper.logError("sendRequest ReturnCode: " + returnCode.ToString());
                        LOG_LAST_DATA_WRITE = true;

                        return Extensions.toInt(ERROR_CODE.EC_ERR_COMMPORT_ACKERR);
                    }

                    ind++;
                }

                return Extensions.toInt(ERROR_CODE.EC_ERR_COMMPORT_ACKERR);
            }

            catch (TimeoutException ex)
            {
                LogWrapper.logExeption(ex);
                LOG_LAST_DATA_WRITE = true;
                return Extensions.toInt(ERROR_CODE.EC_ERR_COMMPORT_TIMEOUT);
            }
            catch (Exception ex)
            {
                LogWrapper.logExeption(ex);
                return Extensions.toInt(ERROR_CODE.EC_ERR_COMMPORT_SEND);

            }

        }
        /// <summary>
        /// Retries a write that hits the 500 ms WriteTimeout; the flag named errorOccured is set
        /// after a successful Write and ends the loop. After each timeout it waits 100 ms, drains
        /// input, closes and reopens the port with the configured settings, then writes again. The
        /// fourth timeout is rethrown, so at most four writes are tried, and other exceptions pass
        /// straight out.
        /// </summary>
        private void writeToPort(byte[] data, int startIndex, int len)
        {
            if(LOG_LAST_DATA_WRITE)
                LogWrapper.logArray("LAST_DATA>>>>",data,startIndex,len);

            int resendCount = 0;
            bool errorOccured = false;
            while (!errorOccured)
            {
                try
                {
                    serialPort.Write(data, startIndex, len);
                    errorOccured = true;
                }
                catch (TimeoutException ex)
                {
                    resendCount++;
                    if (resendCount > 3)
                        throw ex;

                    LogWrapper.logMessage("Timeout exception while write serialport.", Encore.Log.LOG_LEVEL.DEBUG);
                    Thread.Sleep(100);
                    clearPort();
                    LogWrapper.logMessage("Port cleared.", Encore.Log.LOG_LEVEL.DEBUG);
                    close();
                    LogWrapper.logMessage("Port closed.", Encore.Log.LOG_LEVEL.DEBUG);
                    // open returns early when the port is open with the same settings, so the
                    // close just before it makes it really reopen. If open fails it only returns
                    // false, and the next Write on the closed port throws
                    // InvalidOperationException, which is not caught here.
                    open(FCUConfiguration.BaudRate, FCUConfiguration.DataBits, FCUConfiguration.PortName, FCUConfiguration.StopBits, FCUConfiguration.Parity);
                    LogWrapper.logMessage("Port opened.", Encore.Log.LOG_LEVEL.DEBUG);
                }
            }
        }

        private void logRequest(byte[] buffer, int startIndex, int offset)
        {
            String hexData = GenericFunctions.ByteArrayToHexString(buffer, offset);
            LogWrapper.logRequestMessage(hexData);

        }
        /// <summary>
        /// Reads one frame laid out as STX, a 2-byte little-endian data length, the data, a 2-byte
        /// CRC and ETX. The length goes to receiveBuffer[0..1] and the data to receiveBuffer[2..];
        /// the CRC is kept apart and ETX is only checked. All reads share one deadline, each
        /// getting waitTimeOut minus the time already spent. On success it answers ACK and returns
        /// EC_NONE.
        /// </summary>
        private int readIncomingMesssage(uint waitTimeOut,int tryCount=3)
        {
            int TimeOut = (int)waitTimeOut;
            Stopwatch watch = new Stopwatch();
            try
            {
                int receivedLen = 0;
                watch.Start();
                // STX 
                int reply = ReadByte(waitTimeOut - watch.ElapsedMilliseconds);
                if (reply != STX)
                    throw new InvalidDataException("STX not received.");

                //DATA LEN
                ReadUnsafe(receiveBuffer, 0, 2, waitTimeOut - watch.ElapsedMilliseconds);
                UInt16 dataLen = GenericFunctions.leByteToShort(receiveBuffer, 0);
                // The data must fit after the two length bytes, so the 8196-byte buffer allows at
                // most 8194 data bytes; a longer length is handled like any other bad frame.
                if (dataLen > receiveBuffer.Length - 2)
                    throw new InvalidDataException("Data length exceeds buffer size.");
                
                //READ DATA
                ReadUnsafe(receiveBuffer, 2, dataLen, waitTimeOut - watch.ElapsedMilliseconds);
                receivedLen += dataLen;
                
                //CRC
                byte[] crcRead = new byte[2];
                ReadUnsafe(crcRead, 0, 2, waitTimeOut - watch.ElapsedMilliseconds);

                // ETX
                int retAdd = ReadByte(waitTimeOut - watch.ElapsedMilliseconds);
                if (retAdd != ETX)
                    throw new InvalidDataException("ETX not received.");

                // The CRC covers only the data bytes, not STX, the length or ETX; GMP.Crc decides
                // the algorithm.
                if (!verifyCrc(receiveBuffer, 2, receivedLen, GenericFunctions.leByteToShort(crcRead, 0)))
                    throw new InvalidDataException("Crc mismatch");

                sendByte(ACK);
                // Logs from index 0: the two length bytes, the data and ten further bytes of
                // whatever the buffer holds after them, cut off at the buffer end.
                LogWrapper.logArray("PC<<LANNELIX", receiveBuffer, 0, Math.Min(dataLen + 12, receiveBuffer.Length));
                return Extensions.toInt(ERROR_CODE.EC_NONE);
            }

            catch (InvalidDataException idt)
            {
                // Framing and CRC errors drain the port, answer NAK so the device resends, and
                // read again with a fixed 3000 ms budget. With the default tryCount 3 the calls
                // run with 3, 2, 1 and 0, four reads in all; a failure at 0 returns
                // EC_ERR_GMP_MSG_PARSE.
                LogWrapper.logExeption(idt);
                clearPort();
                sendByte(NAK);
                
                if (tryCount <= 0)
                    return Extensions.toInt(ERROR_CODE.EC_ERR_GMP_MSG_PARSE);

                return readIncomingMesssage(3000, tryCount - 1);
            }

            catch (TimeoutException ex)
            {
                // A timeout is not answered with NAK; it returns EC_ERR_COMMPORT_RECVTIMEOUT and
                // turns on raw-byte logging.
                LogWrapper.logExeption(ex);
                LOG_LAST_DATA_WRITE = true;
                return Extensions.toInt(ERROR_CODE.EC_ERR_COMMPORT_RECVTIMEOUT);
            }

            catch (Exception ex)
            {
                LogWrapper.logExeption(ex);
                return Extensions.toInt(ERROR_CODE.EC_ERR_COMMPORT_RECVERR);
            }
        }
        /// <summary>
        /// Goes through writeToPort, so an ACK or NAK whose write times out also gets the reopen
        /// and retry there.
        /// </summary>
        private void sendByte(byte b2Send)
        {
            byte[] ackBytes = new byte[] { b2Send };
            writeToPort(ackBytes, 0, 1);
        }


        /// <summary>
        /// True only if the CRC computed over len bytes from offset equals the received value; the
        /// receiveBuffer parameter hides the static field of the same name.
        /// </summary>
        private bool verifyCrc(byte[] receiveBuffer, int offset, int len, UInt16 theirCrc)
        {
            TalvaBex.GMP.Crc crc = new TalvaBex.GMP.Crc();
            UInt16 calculatedCrc = crc.calc(receiveBuffer, offset, len);
            LogWrapper.logMessage("received crc:" + theirCrc + "calculated:" + calculatedCrc, Encore.Log.LOG_LEVEL.DEBUG);
            if (theirCrc != calculatedCrc)
                return false;
            return true;
        }

        /// <summary>
        /// Returns the byte as a value from 0 to 255, and a timeout throws TimeoutException rather
        /// than returning a marker, so callers compare the value with ACK, NAK, STX or ETX
        /// directly.
        /// </summary>
        private int ReadByte(long timeOut)
        {
            byte[] byteReceived = new byte[1];
            ReadUnsafe(byteReceived, 0, 1, timeOut);
            return byteReceived[0];
        }


        /// <summary>
        /// Polls every 10 ms until the driver holds at least numBytesToRead bytes, then reads them
        /// in one call. Bytes already waiting are read even when timeOut is zero or negative,
        /// because the count is checked before the deadline; otherwise a spent budget throws
        /// TimeoutException at once. Example: with 2 bytes needed, 1 waiting and timeOut 100, it
        /// polls about ten times and then throws.
        /// </summary>
        private void ReadUnsafe(byte[] buffer, int offset, int numBytesToRead, long timeOut)
        {


            Stopwatch watch = new Stopwatch();
            watch.Start();
            
            while (true)
            {
                if (serialPort.BytesToRead >= numBytesToRead)
                {
                    serialPort.Read(buffer, offset, numBytesToRead);

                    if (LOG_LAST_DATA_WRITE)
                        LogWrapper.logArray("LAST_DATA<<<<", buffer, offset, numBytesToRead);

                    break;
                }

                if ((timeOut - watch.ElapsedMilliseconds) <= 0)
                    throw new TimeoutException("Timeout");

                Thread.Sleep(10);
            }
        }

        private void logResponse(byte[] buffer, int startIndex, int offset)
        {
            String hexData = GenericFunctions.ByteArrayToHexString(buffer, offset);
            LogWrapper.logResponseMsg(hexData);
        }

        private static void verifyGMPMessage(byte[] receiveBuffer, int p, int numReadBytes)
        {
        }
        /// <summary>
        /// XOR of the offset bytes starting at startIndex; a range that runs past the buffer
        /// returns 0. Example: bytes 0x01 and 0x03 give 0x02.
        /// </summary>
        private byte getLRC(byte[] buffer, uint startIndex, uint offset)
        {
            if ((startIndex + offset) > buffer.Length)
            {
                return 0;
            }

            int lrc = 0;
            for (int i = (int)startIndex; i < (startIndex + offset); i++)
            {
                lrc ^= buffer[i];
            }

            return (byte)lrc;
        }

        private bool hasFinished(uint endByte)
        {
            if (endByte > GMP_MESSAGE_SIZE)
                return false;

            UInt16 msgLen = GenericFunctions.leByteToShort(receiveBuffer, 0);
            return false;
        }

        /// <summary>
        /// Discards waiting input by reading it into receiveBuffer in chunks of at most 100 bytes,
        /// each with a 50 ms budget. Errors are logged and swallowed, so a failed drain never stops
        /// the send or retry that called it.
        /// </summary>
        private void clearPort()
        {
            try
            {
                LogWrapper.logMessage("Clearing Buffer", Encore.Log.LOG_LEVEL.DEBUG);
                while (serialPort.BytesToRead > 0)
                {
                    ReadUnsafe(receiveBuffer, 0, serialPort.BytesToRead < 100 ? serialPort.BytesToRead : 100, 50);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.logExeption(ex);
            }
        }

        #endregion

        #region service mode

        /// <summary>
        /// Service-mode twin of sendSecureModeFPCommand: the same match-error resend loop and
        /// nTryCount handling, but with the service-mode keys and tags.
        /// </summary>
        public int sendServiceModeFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler)
        {
            LogWrapper.logMessage("Sending new service mode mode message.", Encore.Log.LOG_LEVEL.DEBUG);
            int status = sendCommandMessage(cmd, TLV_TAG.SERVICE_MODE_MSG, TLV_TAG.SERVICE_MODE_RESPONSE, getServiceModeEncryptor(), out cmdOut, handler);

            while (status.isMatchErr() && !(KeyConfiguration.nTryCount > KeyConfiguration.MacAddressCount - 1))
            {
                KeyConfiguration.nTryCount += 1;
                status = sendCommandMessage(cmd, TLV_TAG.SERVICE_MODE_MSG, TLV_TAG.SERVICE_MODE_RESPONSE, getServiceModeEncryptor(), out cmdOut, handler);
            }

            KeyConfiguration.nTryCount = 0;

            return status;
        }


        public int sendServiceModeFPCommand(FPCommand cmd, ICallBackHandler handler)
        {
            FPCommand cmdOut;
            return sendServiceModeFPCommand(cmd, out cmdOut, handler);
        }

        /// <summary>
        /// Sends unencrypted, with no callback handler, and uses the same match-error resend loop.
        /// The cipher is DummyCipherable.Instance rather than a key-based encryptor, so
        /// controlConditionsToResetKeys never runs and each resend uses the same cipher object.
        /// </summary>
        public int sendServiceRequestMsg(FPCommand cmdIn, out FPCommand cmdOut)
        {
            int status = sendCommandMessage(cmdIn, TLV_TAG.SERVICE_REQUEST_MSG, TLV_TAG.SERVICE_REQUEST_RESPONSE, DummyCipherable.Instance, out cmdOut, NullCallBackHandler.Instance);

            while (status.isMatchErr() && !(KeyConfiguration.nTryCount > KeyConfiguration.MacAddressCount - 1))
            {
                KeyConfiguration.nTryCount += 1;
                status = sendCommandMessage(cmdIn, TLV_TAG.SERVICE_REQUEST_MSG, TLV_TAG.SERVICE_REQUEST_RESPONSE, DummyCipherable.Instance, out cmdOut, NullCallBackHandler.Instance);
            }

            KeyConfiguration.nTryCount = 0;

            return status;
        }

        #endregion    

        #region Storage Test

        /// <summary>
        /// Sends an unencrypted storage test request, then keeps reading replies until a read
        /// fails. The data of each STORAGE_TEST_RESPONSE_TAG reply is joined into cmdOut with one
        /// 0x0A byte between pieces; for example, replies with data "A" and "B" give "A", 0x0A,
        /// "B". The returned status is the send status unless a reply cannot be handled, which
        /// gives EC_ERR_GMP_MSG_PARSE.
        /// </summary>
        public int sendStorageTestMsg(FPCommand cmdIn, out FPCommand cmdOut)
        {
            LogWrapper.logMessage("Sending storage test message.", Encore.Log.LOG_LEVEL.DEBUG);
  
            cmdIn.setEncryptor(DummyCipherable.Instance);

            GMPCommandRequest gmpCommandRequest = new GMPCommandRequest((uint)TLV_TAG.STORAGE_TEST_MSG);

            gmpCommandRequest.addChild(cmdIn);
            GMPMessage gmpRequest = new GMPMessage(gmpCommandRequest);

            int status = sendRequest(gmpRequest);

            cmdOut = new FPCommand();
            bool firstCmdStatus=true;

          
            while (true)
            {
                try
                {
                    GMPMessage gmpResponse = new GMPMessage(new TagOnlyReader(new CommandResponseCreator(DummyCipherable.Instance)));

                    int Responsestatus = receiveResponse(gmpResponse, FCUConfiguration.PortTimeout);
                    if (!Responsestatus.isSuccess())
                    {
                        break;
                    }
                    FPCommand cmdResponse;
                    if (gmpResponse.topLevelMessage.hasChild((uint)TLV_TAG.STORAGE_TEST_RESPONSE_MSG))
                    {
                        cmdResponse = gmpResponse.topLevelMessage.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.ENCRYPTED_FP_COMMAND)) as FPCommand;
                    }
                    else if (gmpResponse.topLevelMessage.hasChild((uint)TLV_TAG.STORAGE_TEST_RESPONSE_TAG))
                    {
                        cmdResponse = gmpResponse.topLevelMessage.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.STORAGE_TEST_RESPONSE_TAG)) as FPCommand;
                        if (!firstCmdStatus)
                            cmdOut.appendData(new byte[] { 0x0A });
                        else
                            firstCmdStatus = false;
                        cmdOut.appendData(cmdResponse.CmdData);
                    }
                    else
                        throw new Exception("Unexpected response received.");
                }
                catch (Exception er)
                {
                    LogWrapper.logExeption("Error on test message", er);
                    status = Extensions.toInt(ERROR_CODE.EC_ERR_GMP_MSG_PARSE);
                    break;
                }
            }

            return status;
        }
        #endregion

        #region Device Match

        /// <summary>
        /// Sends a MATCH_DEVICE command in service mode; if the device accepts it, runs
        /// DeviceMatcher and stores the keys it receives. Each {n,1} field is only a minimum width,
        /// so a two-digit value takes two characters. Example: type 1, connection 1, baud 5 and
        /// port 3 give "115000003".
        /// </summary>
        public int sendDeviceMatchingCommand(int nDeviceType,int nConnectionType,int nBaudRate, int nPortNumber)
        {
            FPCommand fpCmd = new FPCommand();
            fpCmd.CmdId = (byte)FPCOMMAND_ID.MATCH_DEVICE;

                     
            string strFpCmdData = string.Format("{0,1}{1,1}{2,1}{3,6}", nDeviceType, nConnectionType, nBaudRate, nPortNumber.ToString().PadLeft(0x06, '0'));
            fpCmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strFpCmdData);

            int status = sendServiceModeFPCommand(fpCmd, NullCallBackHandler.Instance);

            if (status != 0)
                return status;

            DeviceMatcher deviceMatcher = new DeviceMatcher();

            // matchDevice's status replaces the send status and decides whether the new keys are
            // stored.
            status = deviceMatcher.matchDevice();

            if (status == 0)
                onDeviceMatched(deviceMatcher);

            return status;
        }

        /// <summary>
        /// Checks a reply that is a plain GMPCommandResponse: its ID must equal responseID, and
        /// then the embedded STR command's result is returned. A nonzero status skips those checks
        /// and returns the response's error code; sendSTCommandMessage only calls it with status 0.
        /// </summary>
        private  static int getSTRCommand(ref FPCommand cmdOut, GMPMessage gmpResponse, int status, TLV_TAG responseID)
        {
            string strErrorDesc;
            FiscalPrinter.Instance.fcuErrorCodeAsString(status, out strErrorDesc);
            
            GMPCommandResponse response = gmpResponse.topLevelMessage as GMPCommandResponse;
            if (response == null)
            {
                LogWrapper.logError("Cannot bind returned object to GMPCommandResponse , probabily error on parsing command");
                return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE);
            }
            if (status == 0)
            {
                if (response.ID != (uint)responseID)
                {
                    LogWrapper.logError("The returned response  is not the expected response.");
                    return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE); // The response flow adress is different then sent one
                }

                cmdOut = response.getSTRCommand();
                if (cmdOut != null)
                {
                    LogWrapper.logCMD("Received Command", cmdOut);

                    int cmdStatus = cmdOut.getCMDResult();
                    FiscalPrinter.Instance.fcuErrorCodeAsString(cmdStatus, out strErrorDesc);
                    LogWrapper.logMessage("command result: " + strErrorDesc, Encore.Log.LOG_LEVEL.DEBUG);
                    return cmdStatus;
                }
                else
                {
                    LogWrapper.logMessage("Message received , but command is null.", Encore.Log.LOG_LEVEL.DEBUG);
                    LogWrapper.logError("Message successfully send and received from lannelix, but received message does not contain Command element.");
                    return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE);    // Geçersiz veri formatı from lannelix
                }

            }
            else
            {
                LogWrapper.logMessage("LANNELIX responsed with the return code=" + FiscalPrinter.getErrorCode(TlvHelper.getErrorCode(response)), Encore.Log.LOG_LEVEL.DEBUG);
                return TlvHelper.getErrorCode(response);
            }
        }

        /// <summary>
        /// Makes the same reply checks as sendCommandMessage, but for a reply not wrapped in a
        /// CryptoDecorator. The response code must be EC_NONE, and then the embedded FP command's
        /// result is returned; a nonzero status is only logged and returned.
        /// </summary>
        private static int getFPCommand(ref FPCommand cmdOut, GMPMessage gmpResponse, int status)
        {
            string strErrorDesc;
            FiscalPrinter.Instance.fcuErrorCodeAsString(status, out strErrorDesc);
            
            GMPCommandResponse response = gmpResponse.topLevelMessage as GMPCommandResponse;
            if (response == null)
            {
                LogWrapper.logError("Cannot bind returned object to GMPCommandResponse , probabily error on parsing command");
                return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE);
            }
            if (status == 0)
            {
                int responseCode = TlvHelper.getResponseCode(response);                
                if (responseCode == Extensions.toInt(ERROR_CODE.EC_NONE))
                {
                    cmdOut = response.getFPCommand();
                    if (cmdOut != null)
                    {
                        LogWrapper.logCMD("Received Command", cmdOut);

                        int cmdStatus = cmdOut.getCMDResult();
                        FiscalPrinter.Instance.fcuErrorCodeAsString(cmdStatus, out strErrorDesc);
                        LogWrapper.logMessage("command result: " + strErrorDesc, Encore.Log.LOG_LEVEL.DEBUG);
                        return cmdStatus;
                    }
                    else
                    {
                        LogWrapper.logMessage("Message received , but command is null.", Encore.Log.LOG_LEVEL.DEBUG);
                        LogWrapper.logError("Message successfully send and received from lannelix, but received message does not contain Command element.");
                        return Extensions.toInt(ERROR_CODE.EC_ERR_PARSE_RESPONSE);    // Geçersiz veri formatı from lannelix
                    }
                    
                }
                else
                {
                    LogWrapper.logMessage("LANNELIX responsed with the return code=" + FiscalPrinter.getErrorCode(TlvHelper.getErrorCode(response)), Encore.Log.LOG_LEVEL.DEBUG);
                    return TlvHelper.getErrorCode(response);
                }
                
            }
            else
            {
                string errDescStr;
                FiscalPrinter.Instance.fcuErrorCodeAsString(status, out errDescStr);
                LogWrapper.logError("Error on send receive" + errDescStr);
                return status;
            }
        }

        /// <summary>
        /// PortTimeout is static configuration, so the new value applies to every later receive in
        /// sendCommandMessage, sendSTCommandMessage and sendStorageTestMsg. receiveResponse casts
        /// it to uint, so a negative value becomes a very long wait.
        /// </summary>
        public void setPortTimeout(long timeout)
        {
            FCUConfiguration.PortTimeout = timeout;
        }

        public long getPortTimeout()
        {
            return FCUConfiguration.PortTimeout;
        }







        #endregion

        #region New Session

        /// <summary>
        /// Builds the same MATCH_DEVICE data as sendDeviceMatchingCommand from the configured port,
        /// with type and connection type fixed at 1, and sends it unencrypted under the
        /// manual-match tags. matchDevice runs whatever that send returns, only its status is
        /// returned, and on 0 the new keys are stored. Any exception, such as a port name with no
        /// number, returns EC_ERR_INVALID_SERIALPORT_DEVICE.
        /// </summary>
        public int startNewSession()
        {
            try
            {
                // getBaudRateIndex gives 0 to 4, so the digit sent is 1 for 115200 up to 5 for
                // 9600; an unlisted rate gives -1 and so the digit 0.
                int nBaudRate = getBaudRateIndex(FCUConfiguration.BaudRate.ToString()) + 1;
                int nCommPort = getPortNumber(FCUConfiguration.PortName);
                int Type = 1;
                int nConnectionType = 1;

                FPCommand fpCmd = new FPCommand();
                fpCmd.CmdId = (byte)FPCOMMAND_ID.MATCH_DEVICE;


                string strFpCmdData = string.Format("{0,1}{1,1}{2,1}{3,6}", Type, nConnectionType, nBaudRate, nCommPort.ToString().PadLeft(0x06, '0'));
                fpCmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strFpCmdData);

                FPCommand cmdOut;
                int status = sendCommandMessage(fpCmd, TLV_TAG.MANUEL_MATCH_MESSAGE_REQUEST, TLV_TAG.MANUEL_MATCH_MESSAGE_RESPONSE, DummyCipherable.Instance, out cmdOut, NullCallBackHandler.Instance);

                DeviceMatcher deviceMatcher = new DeviceMatcher();
                status = deviceMatcher.matchDevice();

                if (status == 0)
                    onDeviceMatched(deviceMatcher);

                return status;
            }
            catch (Exception ex)
            {
                LogWrapper.logExeption("Cannot create new session" + Environment.NewLine, ex);
                return Extensions.toInt(ERROR_CODE.EC_ERR_INVALID_SERIALPORT_DEVICE);
            }
        }

        /// <summary>
        /// Matches the decimal text exactly, so "9600" maps to 4, while " 9600" or any unlisted
        /// rate maps to -1.
        /// </summary>
        private int getBaudRateIndex(string baudrate)
        {

            switch (baudrate)
            {
                case ("115200"):
                    {
                        return 0;
                    }
                case ("57600"):
                    {
                        return 1;
                    }
                case ("38400"):
                    {
                        return 2;
                    }
                case ("19200"):
                    {
                        return 3;
                    }
                case ("9600"):
                    {
                        return 4;
                    }
            }

            return -1;
        }

        private int getPortNumber(string portNum)
        {
            // Takes the text from the first digit of the name onward, so "COM3" gives 3 and
            // "COM12" gives 12. Text that is not a number throws FormatException.
            return Convert.ToInt32(new string(portNum.Trim().SkipWhile(c => !char.IsDigit(c)).ToArray()));
        }

        /// <summary>
        /// Copies the matched secure-mode keys and the transaction number into the shared
        /// configuration, so later getSecureModeEncryptor calls use them, and then calls
        /// deleteBackup. The calling thread then blocks for 10 seconds before the match call
        /// returns.
        /// </summary>
        private void onDeviceMatched(DeviceMatcher dm)
        {
            FCUConfiguration.Instance.KeySecureMode.KeyAes = dm.ReceivedKeyAes;
            FCUConfiguration.Instance.KeySecureMode.KeyAesIV = dm.ReceivedKeyAesIV;
            FCUConfiguration.Instance.KeySecureMode.KeyHMac = dm.ReceivedKeyHMac;
            FCUConfiguration.Instance.ProcessTransactionNumber = dm.TransactionNo;
            FCUConfiguration.deleteBackup();

            Thread.Sleep(10000);
        }
        #endregion

        #region update package
        /// <summary>
        /// Sends a raw frame with no STX, ETX or CRC, built in requestBuffer: two 0xAA bytes, the
        /// element length as two little-endian bytes, then the element itself. Example: a 300-byte
        /// element gets the length bytes 0x2C 0x01, and 304 bytes are written. The reply is one
        /// byte read within 3000 ms; ACK becomes 0 and any other byte is returned as its value.
        /// Timeouts are not caught here and reach the caller as TimeoutException.
        /// </summary>
        public int sendUpdatePackageCommand(TLVELement data)
        {
            int nLength = data.getFullLen();
            MemoryStream intermediateBuffer = new MemoryStream(requestBuffer);
            intermediateBuffer.WriteByte(0xAA);
            intermediateBuffer.WriteByte(0xAA);
            intermediateBuffer.Write(GenericFunctions.shortToLE((ushort)nLength), 0, 2);
            data.write(intermediateBuffer);

            writeToPort(requestBuffer, 0, nLength + 4);

           int returnCode = ReadByte(3000);
           returnCode = returnCode == ACK ? 0 : returnCode;

          return returnCode;
        }
        #endregion
    }
}
