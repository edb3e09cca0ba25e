/*
 * Builds payment request frames for a terminal, sends them over a serial port or TCP, collects the
 * replies as hex text and writes both directions to several log files. Each send method first
 * clears the response fields and the shared text buffers tempData and data. It then packs the
 * amount and counter into a length-prefixed frame that ends in an XOR checksum, writes the bytes,
 * and returns the frame as hex. Serial replies arrive in port_OnReceiveData, which builds tempData
 * byte by byte, moves each complete frame into data and raises ThresholdReached. TCP replies
 * arrive in ReceiveCallback, which appends to data without detecting frames. The device probe
 * waits a fixed time after a status request and inspects the same buffers.
 */
namespace BellaRen
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;

    public partial class ePosConnect
    {
        /// <summary>
        /// Appends one timestamped line, "&lt;time&gt;  Received Buffer : &lt;first&gt; :
        /// &lt;second&gt;", to a per-day file in two folders: one under AppDomainpath and one under
        /// getDirectoryPath. The file name comes from dd-MMM-yyyy, so each calendar day gets its
        /// own file. Every failure is caught and printed to the console, so the banner logging in
        /// DisConnect and the device probe cannot throw from here.
        /// </summary>
        public void LogsMaker(string ReceivedParamters, string LogsData)
        {
            string logFileDate;
            string directoryLogFileDate;
            try
            {
                // Both folders are created only when the AppDomainpath folder is missing. If that
                // folder exists but the getDirectoryPath one does not, the second write below
                // throws after the first file is already written.
                if (!Directory.Exists(this.AppDomainpath + "Alreza Logs"))
                {
                    try
                    {
                        Directory.CreateDirectory(this.AppDomainpath + "Alreza Logs");
                        Directory.CreateDirectory(this.getDirectoryPath + "Alreza Logs_Directory");
                    }
                    catch
                    {
                        Console.WriteLine(DateTime.Now.ToString("ddd MMM HH:mm:ss yyyy ") + "Could Create the Directory");
                    }
                }
            }
            catch
            {
                Console.WriteLine(DateTime.Now.ToString("ddd MMM HH:mm:ss yyyy ") + "Directory Existance validate error");
            }
            try
            {
                logFileDate = DateTime.Now.ToString("dd-MMM-yyyy");
                // The append flag true adds to the day's file and creates it on the first write of
                // that day.
                using (StreamWriter writer = new StreamWriter(this.AppDomainpath + @"Alreza Logs\" + logFileDate + ".txt", true))
                {
                    writer.WriteLine(DateTime.Now.ToString("ddd MMM HH:mm:ss yyyy ") + " Received Buffer : " + ReceivedParamters + " : " + LogsData);
                    writer.Close();
                }
                // The date is read again here, so a call that crosses midnight can put its two
                // copies in files for different days.
                directoryLogFileDate = DateTime.Now.ToString("dd-MMM-yyyy");
                using (StreamWriter writer2 = new StreamWriter(this.getDirectoryPath + @"Alreza Logs_Directory\" + directoryLogFileDate + ".txt", true))
                {
                    writer2.WriteLine(DateTime.Now.ToString("ddd MMM HH:mm:ss yyyy ") + " Received Buffer : " + ReceivedParamters + " : " + LogsData);
                    writer2.Close();
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(DateTime.Now.ToString("ddd MMM HH:mm:ss yyyy ") + "Could not write the logs" + exception.ToString());
            }
        }

        /// <summary>
        /// Splits the input on single spaces and skips empty tokens. Each two-character code is
        /// looked up in the switch below, and its character is put in front of what has been built
        /// so far. Input "X Y" therefore yields map(Y) followed by map(X): the output is in reverse
        /// token order. Codes not in the table, including lowercase spellings of listed codes, are
        /// dropped silently. A null argument throws from Split.
        /// </summary>
        public string MerInfo(string AMB)
        {
            string str = "";
            foreach (string code in AMB.Split(new char[] { ' ' }))
            {
                // Empty tokens come from doubled or trailing spaces, such as the trailing space
                // that ends the hex strings built elsewhere in this class.
                if (code != "")
                {
                    switch (code)
                    {
                        case "80":
                            // Each case prepends rather than appends, which is what reverses the
                            // character order relative to the byte order.
                            str = "٠" + str;
                            break;

                        case "81":
                            str = "١" + str;
                            break;

                        case "82":
                            str = "۲" + str;
                            break;

                        case "83":
                            str = "٣" + str;
                            break;

                        case "84":
                            str = "٤" + str;
                            break;

                        case "85":
                            str = "۵" + str;
                            break;

                        case "86":
                            str = "٦" + str;
                            break;

                        case "87":
                            str = "۷" + str;
                            break;

                        case "88":
                            str = "۸" + str;
                            break;

                        case "89":
                            str = "۹" + str;
                            break;

                        case "DF":
                            str = "ﻩ" + str;
                            break;

                        case "25":
                            str = "٪" + str;
                            break;

                        case "BC":
                            str = ";" + str;
                            break;

                        case "BD":
                            str = "?" + str;
                            break;

                        case "BE":
                            str = "ﺀ" + str;
                            break;

                        // Several codes share one output character here and further down, so a
                        // result cannot be mapped back to a unique byte sequence.
                        case "BF":
                        case "8C":
                            str = "ﺁ" + str;
                            break;

                        case "C0":
                        case "8B":
                            str = "ﺃ" + str;
                            break;

                        case "C2":
                        case "8D":
                            str = "ﺇ" + str;
                            break;

                        case "C1":
                            str = "ؤ" + str;
                            break;

                        case "B3":
                            str = "ئ" + str;
                            break;

                        case "B9":
                            str = "ئ" + str;
                            break;

                        case "C4":
                            str = "ا" + str;
                            break;

                        case "9F":
                            str = "ا" + str;
                            break;

                        case "C5":
                            str = "ب" + str;
                            break;

                        case "8E":
                            str = "ب" + str;
                            break;

                        case "6E":
                        case "B0":
                            str = "ة" + str;
                            break;

                        case "8F":
                            str = "ت" + str;
                            break;

                        case "C7":
                            str = "ت" + str;
                            break;

                        case "90":
                            str = "ث" + str;
                            break;

                        case "91":
                            str = "ج" + str;
                            break;

                        case "92":
                            str = "ج" + str;
                            break;

                        case "93":
                            str = "ح" + str;
                            break;

                        case "94":
                            str = "ح" + str;
                            break;

                        case "95":
                            str = "خ" + str;
                            break;

                        case "96":
                            str = "خ" + str;
                            break;

                        case "CC":
                            str = "د" + str;
                            break;

                        case "CD":
                            str = "ذ" + str;
                            break;

                        case "CE":
                            str = "ر" + str;
                            break;

                        case "CF":
                            str = "ز" + str;
                            break;

                        case "97":
                            str = "س" + str;
                            break;

                        case "D0":
                            str = "ﺱ" + str;
                            break;

                        case "98":
                            str = "ش" + str;
                            break;

                        case "D1":
                            str = "ﺵ" + str;
                            break;

                        case "99":
                            str = "ص" + str;
                            break;

                        case "D2":
                            str = "ص" + str;
                            break;

                        case "8A":
                            str = "ض" + str;
                            break;

                        case "D3":
                            str = "ض" + str;
                            break;

                        case "D4":
                            str = "ط" + str;
                            break;

                        case "D5":
                            str = "ظ" + str;
                            break;

                        case "9A":
                            str = "ع" + str;
                            break;

                        case "9B":
                            str = "ع" + str;
                            break;

                        case "9C":
                            str = "ع" + str;
                            break;

                        case "D6":
                            str = "ع" + str;
                            break;

                        case "9D":
                            str = "غ" + str;
                            break;

                        case "9E":
                            str = "غ" + str;
                            break;

                        case "A0":
                            str = "غ" + str;
                            break;

                        case "D7":
                            str = "غ" + str;
                            break;

                        case "2D":
                            str = "۰" + str;
                            break;

                        case "A1":
                        case "A2":
                            str = "ف" + str;
                            break;

                        case "D9":
                            str = "ف" + str;
                            break;

                        case "A5":
                            str = "ق" + str;
                            break;

                        case "A4":
                        case "DA":
                            str = "ق" + str;
                            break;

                        case "A6":
                            str = "ك" + str;
                            break;

                        case "DB":
                            str = "ك" + str;
                            break;

                        case "A7":
                            str = "ل" + str;
                            break;

                        case "DC":
                            str = "ل" + str;
                            break;

                        case "A8":
                            str = "م" + str;
                            break;

                        case "DD":
                            str = "م" + str;
                            break;

                        case "A9":
                            str = "ن" + str;
                            break;

                        case "DE":
                            str = "ن" + str;
                            break;

                        case "AA":
                        case "AC":
                            str = "ه" + str;
                            break;

                        case "AB":
                            str = "ه" + str;
                            break;

                        case "E0":
                            str = "و" + str;
                            break;

                        case "E5":
                        case "E1":
                            str = "ى" + str;
                            break;

                        case "B1":
                            str = "ى" + str;
                            break;

                        case "E6":
                            str = "ي" + str;
                            break;

                        case "AD":
                            str = "ي" + str;
                            break;

                        // This group and the three after it emit two characters for a single code,
                        // so the output length can exceed the token count.
                        case "B4":
                        case "B5":
                            str = "لا" + str;
                            break;

                        case "C3":
                        case "B6":
                        case "B7":
                            str = "لأ" + str;
                            break;

                        case "B8":
                        case "BB":
                            str = "لأ" + str;
                            break;

                        case "E3":
                        case "E4":
                            str = "لأ" + str;
                            break;

                        case "20":
                            str = " " + str;
                            break;

                        case "2E":
                            str = "." + str;
                            break;

                        case "E2":
                            str = "ي" + str;
                            break;
                    }
                }
            }
            // Empty input, or input where no token matches a case, returns an empty string.
            return str;
        }

        /// <summary>
        /// Removes spaces, then turns each pair of hex digits into one byte, so "01 0A FF" becomes
        /// {0x01, 0x0A, 0xFF}. With an odd digit count the last digit is ignored, because Length /
        /// 2 rounds down. A pair that is not hex throws FormatException.
        /// </summary>
        public static byte[] FromHex(string hex)
        {
            hex = hex.Replace(" ", "");
            byte[] buffer = new byte[hex.Length / 2];
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = Convert.ToByte(hex.Substring(i * 2, 2), 0x10);
            }
            return buffer;
        }

        /// <summary>
        /// Builds a 32-byte key by copying the password's bytes, in the system default encoding,
        /// into a zeroed array. A short password is zero-filled on the right; one longer than 32
        /// bytes makes CopyTo throw. The cipher is Rijndael in CBC mode with zero padding. Input is
        /// read from print.html and output is written to "decrypted_" + file, both in the current
        /// directory.
        /// </summary>
        private void decrypt(string file, string password)
        {
            byte[] key = new byte[0x20];
            Encoding.Default.GetBytes(password).CopyTo(key, 0);
            RijndaelManaged managed = new RijndaelManaged();
            managed.Mode = CipherMode.CBC;
            // 0x100 sets a 256-bit key and a 256-bit block. RijndaelManaged accepts block sizes
            // that AES, with its fixed 128-bit block, does not.
            managed.KeySize = 0x100;
            managed.BlockSize = 0x100;
            managed.Padding = PaddingMode.Zeros;
            using (FileStream stream = new FileStream("decrypted_" + file, FileMode.Create))
            {
                using (ICryptoTransform transform = managed.CreateDecryptor(key, key))
                {
                    using (CryptoStream stream2 = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                    {
                        byte[] buffer = File.ReadAllBytes("print.html");
                        stream2.Write(buffer, 0, 2);
                        // FlushFinalBlock finishes the transform before the nested using blocks
                        // dispose the streams.
                        stream2.FlushFinalBlock();
                    }
                }
            }
        }

        /// <summary>
        /// Runs decrypt with a fixed password, producing decrypted_print in the current directory.
        /// Any exception from decrypt reaches the caller, because nothing here catches it.
        /// </summary>
        public void CreatePass()
        {
            this.decrypt("print", "PASSWORD_PLACEHOLDER");
        }

        /// <summary>
        /// Handles the serial DataReceived event. It drains every waiting byte into tempData as
        /// two-digit uppercase hex tokens, each followed by a space, and checks after every byte
        /// whether tempData holds a complete frame. A complete frame is copied to data, logged to
        /// three files and passed to ThresholdReached. A sequence that cannot start a frame is
        /// discarded. All exceptions are swallowed, so a fault partway through loses the rest of
        /// that batch without notice.
        /// </summary>
        private void port_OnReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                buf = new byte[0x800];
                SerialPort port = (SerialPort) sender;
                // BytesToRead is read again on every pass, so bytes that arrive while this loop
                // runs are handled in the same event.
                while (port.BytesToRead != 0)
                {
                    // ToString("X") gives one digit for values below 16, so the pad below turns 6
                    // into "06".
                    string hexByte = port.ReadByte().ToString("X");
                    if (hexByte.Length == 1)
                    {
                        hexByte = "0" + hexByte;
                    }
                    this.tempData = this.tempData + hexByte + " ";
                    // A tempData holding only a single 06, 12 or 15 byte is dropped, so these lone
                    // bytes never begin a frame. The same values inside a frame are kept, because
                    // by then tempData is longer.
                    if (((this.tempData == "06 ") || (this.tempData == "12 ")) || (this.tempData == "15 "))
                    {
                        this.tempData = "";
                    }
                    char[] separator = new char[] { ' ' };
                    // tempData always ends with a space, so Split adds one empty element at the
                    // end: three received bytes give Length 4. The length tests below depend on
                    // that extra element.
                    string[] strArray2 = this.tempData.Split(separator);
                    // A frame starts with byte 01 followed by 00 through 03. Length > 2 means at
                    // least two bytes have arrived. With exactly two, strArray2[2] is empty and
                    // the computed length is small, but every later byte is checked again with the
                    // full value.
                    if (((strArray2.Length > 2) && (strArray2[0] == "01")) && ((((strArray2[1] == "00") || (strArray2[1] == "01")) || (strArray2[1] == "02")) || (strArray2[1] == "03")))
                    {
                        // Bytes two and three form a big-endian 16-bit length. For example, "01 00
                        // 20" gives 0x0020 = 32.
                        int frameLength = Convert.ToInt32(strArray2[1] + strArray2[2], 0x10);
                        // Length + 5 elements equals length + 4 bytes once the trailing empty
                        // element is counted: the 01 byte, two length bytes, the payload and one
                        // closing byte. A length of 32 completes at 36 bytes.
                        if (strArray2.Length >= (frameLength + 5))
                        {
                            // data takes the whole frame text, including its trailing space.
                            // tempData is cleared so that the next byte starts a new frame.
                            this.data = this.tempData;
                            this.tempData = "";
                            Console.WriteLine(this.tempData);
                            try
                            {
                                // The response goes to three log files, each in its own try so
                                // that one bad path does not stop the others. "hh" is the 12-hour
                                // clock with no AM/PM marker.
                                StreamWriter writer = new StreamWriter("EcrLogs\\Ecr_log.txt", true);
                                writer.WriteLine("Response : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + this.data);
                                writer.Close();
                            }
                            catch
                            {
                            }
                            try
                            {
                                using (StreamWriter writer2 = new StreamWriter(this.AppDomainpath + @"Alreza Logs\Ecr_log.txt", true))
                                {
                                    writer2.WriteLine("Response : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + this.data);
                                    writer2.Close();
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                using (StreamWriter writer3 = new StreamWriter(this.getDirectoryPath + @"Alreza Logs_Directory\Ecr_log.txt", true))
                                {
                                    writer3.WriteLine("Response : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + this.data);
                                    writer3.Close();
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // The 300 ms pause runs on the serial event thread, so further
                                // bytes wait until ThresholdReached and getData return.
                                Thread.Sleep(300);
                                this.ThresholdReached(this.getData(), EventArgs.Empty);
                            }
                            catch
                            {
                            }
                        }
                    }
                    // Two or more bytes that do not start with 01 00 through 01 03 are discarded.
                    // Right after a frame is accepted, tempData is empty and Split gives one
                    // element, so this check does nothing then.
                    if ((strArray2.Length > 2) && ((strArray2[0] != "01") || ((((strArray2[1] != "00") && (strArray2[1] != "01")) && (strArray2[1] != "02")) && (strArray2[1] != "03"))))
                    {
                        this.tempData = "";
                    }
                }
                si_DataReceived();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns an empty string. The serial handler calls it after draining the port and does
        /// not use the result.
        /// </summary>
        public static string si_DataReceived()
        {
            return "";
        }

        /// <summary>
        /// Closes ComPort and logs the port's IsOpen flag between two banner lines. It returns
        /// IsOpen after the attempt, so false means the port is closed. If Close throws, the logs
        /// are skipped and the port's current state is returned.
        /// </summary>
        public bool DisConnect()
        {
            try
            {
                this.ComPort.Close();
                this.LogsMaker("", "############################### Disconnection Com port Status ###############################");
                this.LogsMaker("Com port is closed", this.ComPort.IsOpen.ToString());
                this.LogsMaker("", "############################### End of Disconnection Com port Status ###############################");
            }
            catch (Exception)
            {
            }
            return this.ComPort.IsOpen;
        }

        /// <summary>
        /// Returns the receivedBuf array itself. Arrays are references, so callers see later
        /// changes to it and can change it themselves.
        /// </summary>
        public string[] DataReceived()
        {
            return this.receivedBuf;
        }

        /// <summary>
        /// Clears every response field and the shared buffers, then builds a purchase frame from
        /// amount, ECR_Counter and AppID. The frame is written to ComPort and then logged to three
        /// files. The return value is the frame as hex without spaces, including the 01 00 prefix;
        /// it is empty if building failed before the body was assigned. If the port write fails,
        /// that is swallowed, and the frame is still logged and returned. The reply arrives later
        /// through port_OnReceiveData.
        /// </summary>
        public string sendData(string amount, string ECR_Counter, string AppID)
        {
            this.sendDate = "";
            this.sendTime = "";
            this.cardNameAr = "";
            this.cardNameEn = "";
            this.AmountAr = "";
            this.errorrmsg = "";
            this.tempData = "";
            // Clearing tempData and data drops any leftover reply text, so the receive handler
            // starts a new frame. Readers of data also see only this request's reply.
            this.data = "";
            string data = "";
            this.Card_Holder_Name = "";
            this.otherInfo = "";
            this.Bank_ID = "";
            this.MCC = "";
            // FileNameECR keeps the counter text for this request. The cash-back variant does not
            // set it.
            this.FileNameECR = ECR_Counter;
            this.TransType = "";
            try
            {
                string paddedAmount;
                string paddedCounter;
                this.CardNumber = "";
                this.Amount = "";
                this.TraceNumber = "";
                this.DateTime1 = "";
                this.CardExpirationDate = "";
                this.RRN = "";
                this.AuthResponse = "";
                this.ResponseCode = "";
                this.TerminalID = "";
                this.MerchantID = "";
                this.AdditinalAmount = "";
                this.ECRNumber = "";
                this.CardType = "";
                // Turns the amount into whole hundredths: "12.5" gives "1250", "12.50" gives
                // "1250" and "12" gives "1200". A null amount throws into the catch, and nothing
                // is sent.
                if (amount.Contains("."))
                {
                    char[] separator = new char[] { '.' };
                    string[] strArray = amount.Split(separator);
                    if (strArray[1].Length == 1)
                    {
                        strArray[1] = strArray[1] + "0";
                    }
                    amount = strArray[0] + strArray[1];
                }
                else
                {
                    amount = amount + "00";
                }
                // Left-pads with zeros to 12 digits, so "1250" becomes "000000001250". The digits
                // go into the hex body unchanged, so each pair becomes one byte: 00 00 00 00 12
                // 50.
                for (paddedAmount = amount; paddedAmount.Length != 12; paddedAmount = "0" + paddedAmount)
                {
                }
                string framePrefix = "0100";
                // The counter is parsed as a long, replaced by "0" if negative, and left-padded to
                // 16 digits. Text that is not numeric throws into the catch before anything is
                // sent.
                for (paddedCounter = (long.Parse(ECR_Counter) < 0L) ? "0" : Convert.ToString(long.Parse(ECR_Counter)); paddedCounter.Length < 0x10; paddedCounter = "0" + paddedCounter)
                {
                }
                string counterHex = "";
                // Each digit d becomes "3d", which is the ASCII byte for that digit. Counter 42
                // yields fourteen "30" pairs and then "34" "32", 16 bytes in all.
                for (int i = 15; i >= 0; i--)
                {
                    counterHex = "3" + paddedCounter[i].ToString() + counterHex;
                }
                // The first body byte, 0x20 = 32, is the low length byte after the 01 00 prefix.
                // It counts the 31 fixed bytes that follow it plus AppID, so it matches the
                // payload only when AppID is two hex characters. With an odd number of AppID
                // characters, the checksum and packing loops index past the end and throw before
                // anything is sent.
                data = "20FF0100DF0406" + paddedAmount + "DF8110" + counterHex + AppID;
                string hex = data;
                string checksum = "";
                // Computes an XOR checksum over every body byte; the 01 00 prefix is not included.
                // runningXor starts as byte 0. Each pass XORs in the next byte and drops the front
                // pair, and the loop stops when one pair is left. A body of "20FF" gives 0x20 ^
                // 0xFF = DF.
                for (string runningXor = hex[0].ToString() + hex[1].ToString(); 2 < hex.Length; runningXor = checksum)
                {
                    checksum = (Convert.ToInt32(runningXor, 0x10) ^ Convert.ToInt32(hex[2].ToString() + hex[3].ToString(), 0x10)).ToString("X");
                    hex = hex.Substring(2);
                }
                // ToString("X") drops a leading zero, so a result such as 0xA is padded to "0A" to
                // keep whole bytes.
                if (checksum.Length == 1)
                {
                    checksum = "0" + checksum;
                }
                // The final layout is 01 00, then the body, then the checksum. This is the same
                // shape port_OnReceiveData recognises in replies, with the length in bytes two and
                // three.
                data = framePrefix + data + checksum;
                byte[] buffer = new byte[data.Length / 2];
                int byteCount = 0;
                // Packs the hex text two characters at a time; the j++ inside the loop moves j
                // forward by two per pass.
                for (int j = 0; j < data.Length; j++)
                {
                    string s = data[j].ToString();
                    s = s + data[j + 1].ToString();
                    j++;
                    int byteValue = int.Parse(s, NumberStyles.HexNumber);
                    buffer[byteCount] = Convert.ToByte(byteValue);
                    byteCount++;
                }
                this.ComPort.Write(buffer, 0, buffer.Length);
            }
            catch
            {
            }
            try
            {
                StreamWriter writer;
                // Creates the relative EcrLogs folder before appending. CreateDirectory does
                // nothing when the folder already exists.
                if (!Directory.Exists("EcrLogs") || !Directory.Exists("E:\\EcrLogs"))
                {
                    Directory.CreateDirectory("EcrLogs");
                }
                // Requests use the same three files as the responses written in
                // port_OnReceiveData, so requests and replies appear together in time order.
                writer = new StreamWriter("EcrLogs\\Ecr_log.txt", true);
                writer.WriteLine("Request : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + data);
                writer.Close();
            }
            catch
            {
            }
            try
            {
                using (StreamWriter writer2 = new StreamWriter(this.AppDomainpath + @"Alreza Logs\Ecr_log.txt", true))
                {
                    writer2.WriteLine("Request : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + data);
                    writer2.Close();
                }
            }
            catch
            {
            }
            try
            {
                using (StreamWriter writer3 = new StreamWriter(this.getDirectoryPath + @"Alreza Logs_Directory\Ecr_log.txt", true))
                {
                    writer3.WriteLine("Request : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + data);
                    writer3.Close();
                }
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// Follows the same flow as the three-argument sendData. The body also carries a ten-byte
        /// field tagged DF 61 0A: a byte made of "3" followed by print, then nine FF bytes. The
        /// leading byte becomes 0x2D = 45, which matches the payload when AppID is two hex
        /// characters.
        /// </summary>
        public string sendData(string amount, string ECR_Counter, string AppID, string print)
        {
            this.sendDate = "";
            this.sendTime = "";
            this.cardNameAr = "";
            this.cardNameEn = "";
            this.AmountAr = "";
            this.errorrmsg = "";
            this.tempData = "";
            this.data = "";
            string data = "";
            this.Card_Holder_Name = "";
            this.otherInfo = "";
            this.Bank_ID = "";
            this.MCC = "";
            this.FileNameECR = ECR_Counter;
            this.TransType = "";
            try
            {
                string paddedAmount;
                string paddedCounter;
                this.CardNumber = "";
                this.Amount = "";
                this.TraceNumber = "";
                this.DateTime1 = "";
                this.CardExpirationDate = "";
                this.RRN = "";
                this.AuthResponse = "";
                this.ResponseCode = "";
                this.TerminalID = "";
                this.MerchantID = "";
                this.AdditinalAmount = "";
                this.ECRNumber = "";
                this.CardType = "";
                if (amount.Contains("."))
                {
                    char[] separator = new char[] { '.' };
                    string[] strArray = amount.Split(separator);
                    if (strArray[1].Length == 1)
                    {
                        strArray[1] = strArray[1] + "0";
                    }
                    amount = strArray[0] + strArray[1];
                }
                else
                {
                    amount = amount + "00";
                }
                for (paddedAmount = amount; paddedAmount.Length != 12; paddedAmount = "0" + paddedAmount)
                {
                }
                string framePrefix = "0100";
                for (paddedCounter = (long.Parse(ECR_Counter) < 0L) ? "0" : Convert.ToString(long.Parse(ECR_Counter)); paddedCounter.Length < 0x10; paddedCounter = "0" + paddedCounter)
                {
                }
                string counterHex = "";
                for (int i = 15; i >= 0; i--)
                {
                    counterHex = "3" + paddedCounter[i].ToString() + counterHex;
                }
                // "3" + print makes one byte only when print is a single hex character; "1" gives
                // 0x31. A longer print shifts every later byte out of its expected place.
                data = "2DFF0100DF0406" + paddedAmount + "DF610A3" + print + "FFFFFFFFFFFFFFFFFFDF8110" + counterHex + AppID;
                string hex = data;
                string checksum = "";
                for (string runningXor = hex[0].ToString() + hex[1].ToString(); 2 < hex.Length; runningXor = checksum)
                {
                    checksum = (Convert.ToInt32(runningXor, 0x10) ^ Convert.ToInt32(hex[2].ToString() + hex[3].ToString(), 0x10)).ToString("X");
                    hex = hex.Substring(2);
                }
                if (checksum.Length == 1)
                {
                    checksum = "0" + checksum;
                }
                data = framePrefix + data + checksum;
                byte[] buffer = new byte[data.Length / 2];
                int byteCount = 0;
                for (int j = 0; j < data.Length; j++)
                {
                    string s = data[j].ToString();
                    s = s + data[j + 1].ToString();
                    j++;
                    int byteValue = int.Parse(s, NumberStyles.HexNumber);
                    buffer[byteCount] = Convert.ToByte(byteValue);
                    byteCount++;
                }
                this.ComPort.Write(buffer, 0, buffer.Length);
            }
            catch
            {
            }
            try
            {
                StreamWriter writer;
                if (!Directory.Exists("EcrLogs") || !Directory.Exists("E:\\EcrLogs"))
                {
                    Directory.CreateDirectory("EcrLogs");
                }
                writer = new StreamWriter("EcrLogs\\Ecr_log.txt", true);
                writer.WriteLine("Request : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + data);
                writer.Close();
            }
            catch
            {
            }
            try
            {
                using (StreamWriter writer2 = new StreamWriter(this.AppDomainpath + @"Alreza Logs\Ecr_log.txt", true))
                {
                    writer2.WriteLine("Request : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + data);
                    writer2.Close();
                }
            }
            catch
            {
            }
            try
            {
                using (StreamWriter writer3 = new StreamWriter(this.getDirectoryPath + @"Alreza Logs_Directory\Ecr_log.txt", true))
                {
                    writer3.WriteLine("Request : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "  -->  " + data);
                    writer3.Close();
                }
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// Builds the same frame as the three-argument sendData but sends it over TCP. IPTCP and
        /// PortTCP are stored in SendIP and SendPort, and send_TCP opens a connection, sends the
        /// frame and starts asynchronous reception into data. No request log is written. Connection
        /// errors are handled inside send_TCP, so the returned frame does not show whether it was
        /// delivered.
        /// </summary>
        public string sendDataTCP(string amount, string ECR_Counter, string AppID, string IPTCP, string PortTCP)
        {
            this.sendDate = "";
            this.sendTime = "";
            this.cardNameAr = "";
            this.cardNameEn = "";
            this.AmountAr = "";
            this.errorrmsg = "";
            this.tempData = "";
            this.data = "";
            string data = "";
            this.Card_Holder_Name = "";
            this.otherInfo = "";
            this.Bank_ID = "";
            this.MCC = "";
            this.FileNameECR = ECR_Counter;
            this.TransType = "";
            try
            {
                string paddedAmount;
                string paddedCounter;
                this.CardNumber = "";
                this.Amount = "";
                this.TraceNumber = "";
                this.DateTime1 = "";
                this.CardExpirationDate = "";
                this.RRN = "";
                this.AuthResponse = "";
                this.ResponseCode = "";
                this.TerminalID = "";
                this.MerchantID = "";
                this.AdditinalAmount = "";
                this.ECRNumber = "";
                this.CardType = "";
                if (amount.Contains("."))
                {
                    char[] separator = new char[] { '.' };
                    string[] strArray = amount.Split(separator);
                    if (strArray[1].Length == 1)
                    {
                        strArray[1] = strArray[1] + "0";
                    }
                    amount = strArray[0] + strArray[1];
                }
                else
                {
                    amount = amount + "00";
                }
                for (paddedAmount = amount; paddedAmount.Length != 12; paddedAmount = "0" + paddedAmount)
                {
                }
                string framePrefix = "0100";
                for (paddedCounter = (long.Parse(ECR_Counter) < 0L) ? "0" : Convert.ToString(long.Parse(ECR_Counter)); paddedCounter.Length < 0x10; paddedCounter = "0" + paddedCounter)
                {
                }
                string counterHex = "";
                for (int i = 15; i >= 0; i--)
                {
                    counterHex = "3" + paddedCounter[i].ToString() + counterHex;
                }
                data = "20FF0100DF0406" + paddedAmount + "DF8110" + counterHex + AppID;
                string hex = data;
                string checksum = "";
                for (string runningXor = hex[0].ToString() + hex[1].ToString(); 2 < hex.Length; runningXor = checksum)
                {
                    checksum = (Convert.ToInt32(runningXor, 0x10) ^ Convert.ToInt32(hex[2].ToString() + hex[3].ToString(), 0x10)).ToString("X");
                    hex = hex.Substring(2);
                }
                if (checksum.Length == 1)
                {
                    checksum = "0" + checksum;
                }
                data = framePrefix + data + checksum;
                byte[] buffer = new byte[data.Length / 2];
                int byteCount = 0;
                for (int j = 0; j < data.Length; j++)
                {
                    string s = data[j].ToString();
                    s = s + data[j + 1].ToString();
                    j++;
                    int byteValue = int.Parse(s, NumberStyles.HexNumber);
                    buffer[byteCount] = Convert.ToByte(byteValue);
                    byteCount++;
                }
                // send_TCP reads SendIP and SendPort from fields rather than parameters, so they
                // must be set before the call.
                this.SendIP = IPTCP;
                this.SendPort = PortTCP;
                this.send_TCP(buffer);
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// The TCP counterpart of the four-argument sendData: it builds the same frame with the DF
        /// 61 print field and sends it through send_TCP, without writing a request log.
        /// </summary>
        public string sendDataTCP(string amount, string ECR_Counter, string AppID, string IPTCP, string PortTCP, string print)
        {
            this.sendDate = "";
            this.sendTime = "";
            this.cardNameAr = "";
            this.cardNameEn = "";
            this.AmountAr = "";
            this.errorrmsg = "";
            this.tempData = "";
            this.data = "";
            string data = "";
            this.Card_Holder_Name = "";
            this.otherInfo = "";
            this.Bank_ID = "";
            this.MCC = "";
            this.FileNameECR = ECR_Counter;
            this.TransType = "";
            try
            {
                string paddedAmount;
                string paddedCounter;
                this.CardNumber = "";
                this.Amount = "";
                this.TraceNumber = "";
                this.DateTime1 = "";
                this.CardExpirationDate = "";
                this.RRN = "";
                this.AuthResponse = "";
                this.ResponseCode = "";
                this.TerminalID = "";
                this.MerchantID = "";
                this.AdditinalAmount = "";
                this.ECRNumber = "";
                this.CardType = "";
                if (amount.Contains("."))
                {
                    char[] separator = new char[] { '.' };
                    string[] strArray = amount.Split(separator);
                    if (strArray[1].Length == 1)
                    {
                        strArray[1] = strArray[1] + "0";
                    }
                    amount = strArray[0] + strArray[1];
                }
                else
                {
                    amount = amount + "00";
                }
                for (paddedAmount = amount; paddedAmount.Length != 12; paddedAmount = "0" + paddedAmount)
                {
                }
                string framePrefix = "0100";
                for (paddedCounter = (long.Parse(ECR_Counter) < 0L) ? "0" : Convert.ToString(long.Parse(ECR_Counter)); paddedCounter.Length < 0x10; paddedCounter = "0" + paddedCounter)
                {
                }
                string counterHex = "";
                for (int i = 15; i >= 0; i--)
                {
                    counterHex = "3" + paddedCounter[i].ToString() + counterHex;
                }
                data = "2DFF0100DF0406" + paddedAmount + "DF610A3" + print + "FFFFFFFFFFFFFFFFFFDF8110" + counterHex + AppID;
                string hex = data;
                string checksum = "";
                for (string runningXor = hex[0].ToString() + hex[1].ToString(); 2 < hex.Length; runningXor = checksum)
                {
                    checksum = (Convert.ToInt32(runningXor, 0x10) ^ Convert.ToInt32(hex[2].ToString() + hex[3].ToString(), 0x10)).ToString("X");
                    hex = hex.Substring(2);
                }
                if (checksum.Length == 1)
                {
                    checksum = "0" + checksum;
                }
                data = framePrefix + data + checksum;
                byte[] buffer = new byte[data.Length / 2];
                int byteCount = 0;
                for (int j = 0; j < data.Length; j++)
                {
                    string s = data[j].ToString();
                    s = s + data[j + 1].ToString();
                    j++;
                    int byteValue = int.Parse(s, NumberStyles.HexNumber);
                    buffer[byteCount] = Convert.ToByte(byteValue);
                    byteCount++;
                }
                this.SendIP = IPTCP;
                this.SendPort = PortTCP;
                this.send_TCP(buffer);
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// Each call creates a new IPv4 socket, connects it to SendIP:SendPort, stores it in
        /// clientSock, sends the whole buffer, and starts the receive loop on that socket. The
        /// connection stays open so replies can keep arriving through ReceiveCallback. message
        /// holds a progress text that never leaves this method.
        /// </summary>
        private void send_TCP(byte[] Buffers)
        {
            // tempData is cleared, but replies on this path are appended to data.
            this.tempData = "";
            string message = "";
            try
            {
                // Bad SendIP or SendPort text throws here and goes to the catch before any socket
                // is created.
                this.ipEnd = new IPEndPoint(IPAddress.Parse(this.SendIP), int.Parse(this.SendPort));
                this.clientSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                message = "Buffering...";
                message = "Connection to server ...";
                this.clientSock.Connect(this.ipEnd);
                message = "File sending...";
                this.clientSock.Send(Buffers);
                this.Receive(this.clientSock);
                message = "Disconnecting...";
                message = "File transferred.";
            }
            catch (Exception exception)
            {
                if (exception.Message == "No connection could be made because the target machine actively refused it")
                {
                    message = "File Sending fail. Because server not running.";
                }
                else
                {
                    message = "File Sending fail." + exception.Message;
                }
            }
        }

        /// <summary>
        /// Opens a new IPv4 TCP connection, stores it in clientSock and records success in
        /// TcpConnectionStatus. On failure the status is recomputed from clientSock. That is the
        /// new unconnected socket if Connect threw, or the earlier socket if parsing threw first.
        /// send_TCP later opens its own socket whatever this method did.
        /// </summary>
        public bool connectToTcp(string TargetIpAddress, string Port)
        {
            try
            {
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(TargetIpAddress), int.Parse(Port));
                this.clientSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.clientSock.Connect(remoteEP);
                if (this.clientSock.Connected)
                {
                    this.TcpConnectionStatus = this.clientSock.Connected;
                }
            }
            catch
            {
                this.TcpConnectionStatus = (this.clientSock != null) && this.clientSock.Connected;
            }
            return this.TcpConnectionStatus;
        }

        /// <summary>
        /// Wraps the socket in a StateObject and starts one asynchronous read of up to
        /// StateObject.BufferSize bytes, then returns at once. ReceiveCallback later runs on
        /// another thread and starts each following read itself.
        /// </summary>
        private void Receive(Socket client)
        {
            try
            {
                StateObject state = new StateObject();
                state.workSocket = client;
                client.BeginReceive(state.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), state);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.ToString());
            }
        }

        /// <summary>
        /// Completes the pending read, turns the bytes into space-separated two-digit hex, appends
        /// them to data, and then starts the next read with the same state object. The loop ends
        /// when EndReceive returns 0 after the peer closes, or when it throws. There is no frame
        /// detection and no event on this path, so callers must read data directly.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                string hex = "";
                StateObject asyncState = (StateObject) ar.AsyncState;
                Socket workSocket = asyncState.workSocket;
                int count = workSocket.EndReceive(ar);
                if (count > 0)
                {
                    byte[] buffer = asyncState.buffer;
                    string receivedHex = "";
                    for (int i = 0; i < count; i++)
                    {
                        hex = buffer[i].ToString("X");
                        if (hex.Length == 1)
                        {
                            hex = "0" + hex;
                        }
                        receivedHex = receivedHex + hex + " ";
                    }
                    // The 200 ms pause delays both the append and the next read on this callback
                    // thread.
                    Thread.Sleep(200);
                    // One byte makes 3 characters ("06 "), so single-byte reads are not kept. Two
                    // or more bytes, such as "01 00 " at 6 characters, are appended.
                    if (receivedHex.Length > 4)
                    {
                        this.data = this.data + receivedHex;
                    }
                    workSocket.BeginReceive(asyncState.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), asyncState);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.ToString());
            }
        }

        /// <summary>
        /// Sends a serial request with both a purchase amount and a cash-back amount, each
        /// converted to 12 digits of hundredths as in sendData. The counter is parsed as an int, so
        /// values beyond int range throw and nothing is sent. FileNameECR is left unchanged and no
        /// request log is written. Returns the framed hex, or an empty string if building failed
        /// before the body was assigned.
        /// </summary>
        public string sendDataCashBack(string amount, string cashBack, string ECR_Counter, string AppID)
        {
            this.sendDate = "";
            this.sendTime = "";
            this.cardNameAr = "";
            this.cardNameEn = "";
            this.AmountAr = "";
            this.errorrmsg = "";
            this.tempData = "";
            this.data = "";
            string data = "";
            this.Card_Holder_Name = "";
            this.otherInfo = "";
            this.Bank_ID = "";
            this.MCC = "";
            this.TransType = "";
            try
            {
                string paddedCashBack;
                string paddedCounter;
                this.CardNumber = "";
                this.Amount = "";
                this.TraceNumber = "";
                this.DateTime1 = "";
                this.CardExpirationDate = "";
                this.RRN = "";
                this.AuthResponse = "";
                this.ResponseCode = "";
                this.TerminalID = "";
                this.MerchantID = "";
                this.AdditinalAmount = "";
                this.ECRNumber = "";
                this.CardType = "";
                if (amount.Contains("."))
                {
                    char[] separator = new char[] { '.' };
                    string[] strArray = amount.Split(separator);
                    if (strArray[1].Length == 1)
                    {
                        strArray[1] = strArray[1] + "0";
                    }
                    amount = strArray[0] + strArray[1];
                }
                else
                {
                    amount = amount + "00";
                }
                if (cashBack.Contains("."))
                {
                    char[] chArray2 = new char[] { '.' };
                    string[] strArray2 = cashBack.Split(chArray2);
                    if (strArray2[1].Length == 1)
                    {
                        strArray2[1] = strArray2[1] + "0";
                    }
                    cashBack = strArray2[0] + strArray2[1];
                }
                else
                {
                    cashBack = cashBack + "00";
                }
                // Fixed 1000-byte buffer; only the first byteCount packed bytes are written.
                byte[] buffer = new byte[0x3e8];
                string paddedAmount = amount;
                // This for loop sets paddedCashBack to its first value but pads only paddedAmount;
                // the while loop below pads the cash-back amount.
                for (paddedCashBack = cashBack; paddedAmount.Length != 12; paddedAmount = "0" + paddedAmount)
                {
                }
                while (paddedCashBack.Length != 12)
                {
                    paddedCashBack = "0" + paddedCashBack;
                }
                string framePrefix = "0100";
                for (paddedCounter = (int.Parse(ECR_Counter) < 0) ? "0" : Convert.ToString(int.Parse(ECR_Counter)); paddedCounter.Length < 0x10; paddedCounter = "0" + paddedCounter)
                {
                }
                string counterHex = "";
                for (int i = 15; i >= 0; i--)
                {
                    counterHex = "3" + paddedCounter[i].ToString() + counterHex;
                }
                // The length byte 0x29 = 41 counts 6 fixed bytes, 6 amount bytes, the DF 36 06
                // tag, 6 cash-back bytes, the DF 81 10 tag, 16 counter bytes and a one-byte AppID.
                data = "29FF0100DF0406" + paddedAmount + "DF3606" + paddedCashBack + "DF8110" + counterHex + AppID;
                string hex = data;
                string checksum = "";
                for (string runningXor = hex[0].ToString() + hex[1].ToString(); 2 < hex.Length; runningXor = checksum)
                {
                    checksum = (Convert.ToInt32(runningXor, 0x10) ^ Convert.ToInt32(hex[2].ToString() + hex[3].ToString(), 0x10)).ToString("X");
                    hex = hex.Substring(2);
                }
                if (checksum.Length == 1)
                {
                    checksum = "0" + checksum;
                }
                data = framePrefix + data + checksum;
                int byteCount = 0;
                for (int j = 0; j < data.Length; j++)
                {
                    string s = data[j].ToString();
                    s = s + data[j + 1].ToString();
                    j++;
                    int byteValue = int.Parse(s, NumberStyles.HexNumber);
                    buffer[byteCount] = Convert.ToByte(byteValue);
                    byteCount++;
                }
                this.ComPort.Write(buffer, 0, byteCount);
            }
            catch
            {
            }
            return data;
        }

        /// <summary>
        /// Probes the terminal on port Com. It clears the shared state, calls connect1(Com), clears
        /// data again, calls CheckStatus, then blocks for 0xdac = 3500 ms so port_OnReceiveData can
        /// fill data or tempData. The terminal counts as connected when either buffer starts with
        /// 15, 06 or 01 00, or when errorrmsg starts with 39. The result is stored in
        /// IsTerminalConnected and logged. Any exception gives false.
        /// </summary>
        public bool AlrezaDevice(string Com)
        {
            bool isConnected;
            try
            {
                this.sendDate = "";
                this.sendTime = "";
                this.cardNameAr = "";
                this.cardNameEn = "";
                this.AmountAr = "";
                this.errorrmsg = "";
                this.tempData = "";
                this.data = "";
                this.Card_Holder_Name = "";
                this.otherInfo = "";
                this.Bank_ID = "";
                this.MCC = "";
                this.tempData = "";
                this.connect1(Com);
                // Clearing data after connect1 means only replies to the following status call are
                // tested.
                this.data = "";
                string s = this.CheckStatus();
                Thread.Sleep(0xdac);
                this.LogsMaker("", "############################### Alreza Device Status logs ###############################");
                this.IsTerminalConnected = false;
                // data holds a frame that the handler has already completed. tempData, checked in
                // the next branch, holds bytes that have not yet formed a complete frame when the
                // wait ends.
                if (((this.data.StartsWith("15") || this.data.StartsWith("06")) || this.data.StartsWith("01 00")) || this.errorrmsg.StartsWith("39"))
                {
                    this.IsTerminalConnected = true;
                    this.LogsMaker("Is Terminal Connected", this.IsTerminalConnected.ToString());
                    isConnected = true;
                }
                else if (((this.tempData.StartsWith("15") || this.tempData.StartsWith("06")) || this.tempData.StartsWith("01 00")) || this.errorrmsg.StartsWith("39"))
                {
                    this.IsTerminalConnected = true;
                    this.LogsMaker("Is Terminal Connected", this.IsTerminalConnected.ToString());
                    isConnected = true;
                }
                else
                {
                    this.IsTerminalConnected = false;
                    this.LogsMaker("Is Terminal Connected", this.IsTerminalConnected.ToString());
                    isConnected = false;
                }
            }
            catch
            {
                this.IsTerminalConnected = false;
                this.LogsMaker("Is Terminal Connected", this.IsTerminalConnected.ToString());
                this.LogsMaker("", "############################### End of  Alreza Device Status logs ###############################");
                isConnected = false;
            }
            return isConnected;
        }
    }
}
