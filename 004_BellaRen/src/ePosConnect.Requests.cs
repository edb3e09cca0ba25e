/*
 * Builds request frames for a card payment terminal, converts them from hex text to bytes and
 * writes them to ComPort, or hands them to send_TCP after storing the target in SendIP and
 * SendPort. Most frames share one layout: the bytes 01 00, a length byte counting the payload, a
 * payload that starts FF 01 plus a command byte, and a last byte that is the XOR of the length
 * byte and every payload byte. Request methods first clear the shared result fields (data,
 * tempData, errorrmsg and the card and amount fields) and then return the hex text they built.
 * isTerminalConnected and getSerialPort send a probe, wait, and decide from the prefixes of data
 * and tempData. Failures inside the request bodies are caught and dropped, so callers get the hex
 * text whether or not the bytes went out.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace BellaRen
{
    public partial class ePosConnect
    {
        /// <summary>
        /// Probes the terminal through CheckStatus. It reports true when data or tempData starts
        /// with 15, 06 or "01 00", or when errorrmsg starts with 39, and stores the same outcome in
        /// IsTerminalConnected.
        /// </summary>
        public bool isTerminalConnected()
        {
            
            try
            {
                // Cleared first so the prefix checks below cannot match text left over from an
                // earlier exchange.
                sendDate = "";
                sendTime = "";
                cardNameAr = "";
                cardNameEn = "";
                AmountAr = "";
                errorrmsg = "";
                tempData = "";
                data = "";
                string x = "";
                Card_Holder_Name = "";
                otherInfo = ""; Bank_ID = ""; MCC = "";

                tempData = "";
                data = "";
                // data and tempData were just emptied, so the checks below only see text that
                // lands in them during CheckStatus and the following 3.5 second wait. The value
                // CheckStatus returns is not looked at.
                string temp = CheckStatus();
                System.Threading.Thread.Sleep(3500);
                LogsMaker(
                    "",
                    "############################### Is Terminal Connected logs ###############################");

                IsTerminalConnected = false;
                // data is tested first and tempData only if data fails. An errorrmsg beginning
                // with 39 also counts as connected.
                if (data.StartsWith("15") || data.StartsWith("06") || data.StartsWith("01 00") || errorrmsg.StartsWith("39"))
                {
                    IsTerminalConnected = true;
                    LogsMaker("Is Terminal Connected", IsTerminalConnected.ToString()
                        );
                    LogsMaker(
                        "",
                        "############################### End of  Is Terminal Connected logs ###############################");

                    return true;
                }
                else if (tempData.StartsWith("15") || tempData.StartsWith("06") || tempData.StartsWith("01 00") || errorrmsg.StartsWith("39"))
                {
                    // Same decision reached through tempData. This branch logs the result but not
                    // the closing banner.
                    IsTerminalConnected = true;
                    LogsMaker("Is Terminal Connected", IsTerminalConnected.ToString());
                    return true;
                }
                else
                {
                    IsTerminalConnected = false;
                    LogsMaker("Is Terminal Connected", IsTerminalConnected.ToString()
                        );
                    LogsMaker(
                        "",
                        "############################### End of  Is Terminal Connected logs ###############################");

                    return false;
                }

            }
            catch
            {
                // Any exception in the probe, including one from CheckStatus or from logging,
                // reports the terminal as disconnected.
                IsTerminalConnected = false;
                LogsMaker("Is Terminal Connected", IsTerminalConnected.ToString()
                    );
                LogsMaker(
                    "",
                    "############################### End of  Is Terminal Connected logs ###############################");

                return false;
            }


        }

        /// <summary>
        /// Tries each serial port the system reports, in array order. For each one it connects,
        /// sends the magneticData probe, waits 1.5 s and keeps the first port whose data starts
        /// with 15, 06 or "01 00". That port is returned with its first three characters removed
        /// ("COM4" gives "4") and is left connected. When no port answers, the result is "No POS
        /// Device Connected".
        /// </summary>
        public string getSerialPort()
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";

            tempData = "";
            data = "";
            // The first port in this array that answers wins, so with two terminals attached the
            // order decides which one is used.
            string[] portes = System.IO.Ports.SerialPort.GetPortNames();
            string comp_Name = "";


            foreach (string p in portes)
            {
                // connect gets the port name without its first three characters. A name shorter
                // than three characters throws here, and nothing inside this loop catches that.
                connect(p.Remove(0, 3));
                // Cleared after connecting so only text that arrives after the probe counts;
                // magneticData also clears data before it writes.
                data = "";
                string test = magneticData();
                System.Threading.Thread.Sleep(1500);
                if (data.StartsWith("15") || data.StartsWith("06") || data.StartsWith("01 00"))
                {
                    comp_Name = p;
                    return comp_Name.Remove(0, 3);
                }
                // A port that did not answer is disconnected before the next one is tried.
                data = "";
                DisConnect();
                data = "";
            }
            // A match returns from inside the loop, so comp_Name is still "" here. Remove(0, 3)
            // therefore throws ArgumentOutOfRangeException and the catch supplies the no-device
            // message. This is also the result when the system reports no ports at all.
            try
            {
                return comp_Name.Remove(0, 3);
            }
            catch
            {
                return "No POS Device Connected";
            }
        }

        /// <summary>
        /// Sends the fixed frame with command byte 0A over ComPort and returns its hex text. The
        /// reply is not read here.
        /// </summary>
        public string GetMerchantINFO()
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            try
            {
                // All 1000 bytes of the buffer are written: the 7 frame bytes followed by 993 zero
                // bytes. Cancel_Request, the two TCP methods and GetRecons size the array to the
                // frame instead.
                byte[] req_data = new byte[1000];
                x = "010003FF010AF7";
                int k = 0;
                // Hex-to-byte loop used throughout this class. Each pass consumes one
                // two-character pair, because of the loop's i++ plus the one inside. The pair is
                // parsed as a hexadecimal byte and stored at index k. With an odd-length string,
                // x[i + 1] throws, the catch swallows it and nothing is written.
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;
                }

                // The method returns right after this write, without waiting for or reading any
                // reply.
                ComPort.Write(req_data, 0, req_data.Length);
            }
            catch (Exception ex)
            {
            }


            // Returned even when the write failed, so the result does not show whether the frame
            // went out.
            return x;
        }

        /// <summary>
        /// Sends the fixed frame with command byte 0C (checksum FD ^ 0C = F1) over ComPort. Before
        /// sending, it also clears the parsed transaction fields such as CardNumber, Amount, RRN,
        /// ResponseCode, TerminalID and CardType.
        /// </summary>
        public string GetCardINFO()
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            errorrmsg = "";
            tempData = "";
            data = "";

            tempData = "";
            data = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            TransType = "";
            CardNumber = "";
            Amount = "";
            TraceNumber = "";
            DateTime1 = "";
            CardExpirationDate = "";
            RRN = "";
            AuthResponse = "";


            ResponseCode = "";
            TerminalID = "";
            MerchantID = "";
            AdditinalAmount = "";
            ECRNumber = "";
            CardType = "";
            try
            {
                byte[] req_data = new byte[1000];
                x = "010003FF010CF1";
                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data, 0, req_data.Length);
            }
            catch (Exception ex)
            {

            }


            return x;

        }

        /// <summary>
        /// Sends a five-byte frame that does not follow the 01 00 length layout. The array is sized
        /// to x.Length / 2, so exactly those five bytes are written.
        /// </summary>
        public string Cancel_Request()
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            try
            {


                // Ten hex characters give five bytes, and the checksum loop is not used here.
                x = "0237320306";
                byte[] req_data = new byte[x.Length / 2];
                int k = 0;

                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;
                }


                ComPort.Write(req_data, 0, req_data.Length);
            }
            catch (Exception ex)
            {
            }
            return x;
        }

        /// <summary>
        /// Builds the same 0A frame as GetMerchantINFO, sized to its 7 bytes, and sends it with
        /// send_TCP instead of over the serial port.
        /// </summary>
        public string GetMerchantINFOTCP(string IPTCP, string PortTCP)
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            try
            {


                x = "010003FF010AF7";
                byte[] req_data = new byte[x.Length / 2];
                int k = 0;

                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;
                }

                // send_TCP receives only the bytes, so the target goes into the shared SendIP and
                // SendPort fields first. The next TCP request overwrites them.
                SendIP = IPTCP;
                SendPort = PortTCP;

                send_TCP(req_data);
            }
            catch (Exception ex)
            {
            }
            return x;
        }

        /// <summary>
        /// TCP request with command byte 09 (FD ^ 09 = F4) and an exact-size buffer. Unlike
        /// GetRecons, which uses the same command byte over the serial port, it carries no DF61
        /// field.
        /// </summary>
        public string GetReconsTCP(string IPTCP, string PortTCP)
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            try
            {


                x = "010003FF0109F4";
                byte[] req_data = new byte[x.Length / 2];
                int k = 0;

                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;
                }


                SendIP = IPTCP;
                SendPort = PortTCP;

                send_TCP(req_data);
            }
            catch (Exception ex)
            {
            }
            return x;
        }

        /// <summary>
        /// Same frame layout as the other fixed commands, with command byte 41. It is also used as the
        /// probe in getSerialPort.
        /// </summary>
        public string magneticData()
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            try
            {
                byte[] req_data = new byte[1000];
                // Checksum check: 03 ^ FF ^ 01 = FD, and FD ^ 41 = BC. Like GetMerchantINFO, this
                // writes the whole 1000-byte buffer.
                x = "010003FF0141BC";
                int k = 0;

                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;

                }

                ComPort.Write(req_data, 0, req_data.Length);
            }
            catch (System.Exception ex)
            {

            }


            return x;
        }

        /// <summary>
        /// Sends the fixed frame with command byte 0B (FD ^ 0B = F6) over ComPort and returns its
        /// hex text.
        /// </summary>
        public string SendAgain()
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            try
            {
                byte[] req_data = new byte[1000];
                x = "010003FF010BF6";

                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {

                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data, 0, req_data.Length);
            }
            catch (Exception ex)
            {

            }



            return x;
        }

        /// <summary>
        /// Builds a frame with command byte 00 that carries the amount, a subscription number and
        /// the ECR counter, appends the XOR checksum and writes it to ComPort. It returns the full
        /// hex text. If a step throws, it returns whatever req_data held at that point, which is ""
        /// before the payload is assembled.
        /// </summary>
        public string SubscriptionNumber(string amount, string SubNumber, string ECR_Counter)
        {
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";

            tempData = "";
            data = "";
            TransType = "";

            string req_data = "";
            CardType = "";
            try
            {
                byte[] req_data11 = new byte[1000];


                // The amount text becomes minor units without a decimal point: "12.5" and "12.50"
                // both give "1250", and "12" gives "1200". A fractional part longer than two
                // digits is kept whole, so "1.234" gives "1234".
                if (amount.Contains("."))
                {
                    string[] x = amount.Split('.');
                    if (x[1].Length == 1) x[1] = x[1] + "0";
                    amount = x[0] + x[1];
                }
                else
                {
                    amount = amount + "00";
                }

                string req_data_amount = amount;
                // Left-padded with zeros to 12 digits, e.g. "000000001250". Placed straight into
                // the hex text, these become 6 bytes of two decimal digits each, matching the 06
                // after tag DF04. The digit string has to be 12 characters or fewer.
                while (req_data_amount.Length != 12)
                {
                    req_data_amount = "0" + req_data_amount;
                }





                string req_Sub = SubNumber;

                req_Sub = "";
                int req_Sub_length = SubNumber.Length;
                // Built from right to left with 3 in front of each character, so each digit
                // becomes its ASCII code in hex: "123" gives "313233".
                for (int i = req_Sub_length; i > 0; i--)
                {
                    req_Sub = "3" + SubNumber[i - 1].ToString() + req_Sub;
                }

                // Length of the subscription field, counted in characters and written as two hex
                // digits: 3 characters give "03", 12 give "0C".
                string req_Sub_total_Length = req_Sub_length.ToString("X");

                if (req_Sub_total_Length.Length == 1) req_Sub_total_Length = "0" + req_Sub_total_Length;

                // 0x23 = 35 is the payload byte count without the subscription digits. It is made
                // up of FF 01 00 (3), DF 04 06 (3), the amount (6), DF 86 (2), the length byte
                // (1), DF 81 10 (3), the counter (16) and the trailing 11 (1). For "123" the total
                // is 0x26.
                int req_total_Length = 0x23 + req_Sub_length;

                string req_total_Length_hex = req_total_Length.ToString("X");

                if (req_total_Length_hex.Length == 1) req_total_Length_hex = "0" + req_total_Length_hex;




                string req_data_ecr_counter = "";
                    // Parsed as an int, so non-digits or values beyond int range throw and the
                    // method returns "". A negative counter is sent as 0, and the text is then
                    // left-padded to 16 digits.
                    int x1 = int.Parse(ECR_Counter);
                    if (x1 < 0) x1 = 0;
                     ECR_Counter = x1 + "";
                 while (ECR_Counter.Length < 16) ECR_Counter = "0" + ECR_Counter;

                string req_data_ECR = "";
                // Each of the 16 digits becomes 3 followed by the digit, giving 16 ASCII bytes to
                // match the 10 (16) after DF81. For example, a counter of 42 gives "30" fourteen
                // times and then "3432".
                for (int i = 15; i >= 0; i--)
                {
                    req_data_ECR = "3" + ECR_Counter[i].ToString() + req_data_ECR;
                }




                // The length byte goes in front of the payload before the checksum is computed,
                // because the XOR starts from it.
                req_data = req_total_Length_hex + "FF0100DF0406" + req_data_amount + "DF86" + req_Sub_total_Length + req_Sub + "DF8110" + req_data_ECR + "11";

                string str = req_data;
                string resultant_string = "";



                // XOR checksum: x_s starts as the first byte (the length) and every following byte
                // is XORed into it. For the fixed frame 03 FF 01 0A: 03 ^ FF = FC, FC ^ 01 = FD,
                // FD ^ 0A = F7. vy.ToString("X") may give one digit, which Convert.ToInt32 still
                // reads, and the final value is padded to two digits below.
                String x_s, y_s;
                x_s = str[0].ToString() + str[1].ToString();
                string temp112; int sd;

                for (sd = 2; sd < str.Length; sd += 2)
                {
                    y_s = (str[sd].ToString() + str[sd + 1].ToString());

                    int j_s = Convert.ToInt32(x_s, 16);

                    int k_s = Convert.ToInt32(y_s, 16);

                    int vy = (j_s ^ k_s);
                    resultant_string = vy.ToString("X");
                    x_s = resultant_string;
                }

                if (resultant_string.Length == 1) resultant_string = "0" + resultant_string;



                // The 01 00 prefix is added only after the checksum, so it is not part of the XOR.
                req_data = "0100" + req_data + resultant_string;

                int k = 0;
                for (int i = 0; i < req_data.Length; i++)
                {
                    string temp = (req_data[i].ToString() ?? "") + req_data[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                // All 1000 bytes of req_data11 are written: the frame followed by zero bytes.
                ComPort.Write(req_data11, 0, req_data11.Length);


            }
            catch (Exception ex)
            {

            }




            return req_data;
        }

        /// <summary>
        /// Refund frame with command byte 02 that carries only the amount and the ECR counter. Its
        /// length byte 1F is fixed: FF 01 02 (3) + DF 04 06 (3) + amount (6) + DF 81 10 (3) +
        /// counter (16) = 31 = 0x1F, which holds for a 12-digit amount and a 16-digit counter.
        /// After the send attempt, the hex text is appended with a timestamp to two log files.
        /// </summary>
        public string refund(string amount, string ECR_Counter)
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                byte[] req_data11 = new byte[1000];


                if (amount.Contains("."))
                {
                    string[] amountParts = amount.Split('.');
                    if (amountParts[1].Length == 1) amountParts[1] = amountParts[1] + "0";
                    amount = amountParts[0] + amountParts[1];
                }
                else
                {
                    amount = amount + "00";
                }

                string req_data_amount = amount;
                while (req_data_amount.Length != 12)
                {
                    req_data_amount = "0" + req_data_amount;
                }

                string req_data_ecr_counter = "";
                // Parsed as a long, unlike the int in SubscriptionNumber, so counters of up to 19
                // digits are accepted. The loop below reads only the first 16 characters.
                long x1 = long.Parse(ECR_Counter);
                if (x1 < 0) x1 = 0;
                ECR_Counter = x1 + "";
                while (ECR_Counter.Length < 16) ECR_Counter = "0" + ECR_Counter;

                string req_data_ECR = "";
                for (int i = 15; i >= 0; i--)
                {
                    req_data_ECR = "3" + ECR_Counter[i].ToString() + req_data_ECR;
                }


                x = "1FFF0102DF0406" + req_data_amount + "DF8110" + req_data_ECR;
                string str = x;
                string resultant_string = "";


                String x_s, y_s;
                x_s = str[0].ToString() + str[1].ToString();
                string temp112; int sd;

                for (sd = 2; sd < str.Length; sd += 2)
                {
                    y_s = (str[sd].ToString() + str[sd + 1].ToString());

                    int j_s = Convert.ToInt32(x_s, 16);

                    int k_s = Convert.ToInt32(y_s, 16);

                    int vy = (j_s ^ k_s);
                    resultant_string = vy.ToString("X");
                    x_s = resultant_string;
                }

                if (resultant_string.Length == 1) resultant_string = "0" + resultant_string;



                x = "0100" + x + resultant_string;

                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {

            }



            // Logging runs whether or not the send succeeded. x is logged as it stood, so a
            // failure before the frame was built logs an empty string. The file is opened in
            // append mode, and hh is a 12-hour clock with no AM/PM marker.
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((AppDomainpath + "Alreza Logs\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + x);
                    file.Close();
                }
            }
            catch { };



            // Second copy of the same log line, under getDirectoryPath. It has its own catch, so a
            // failure with one file does not skip the other.
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((getDirectoryPath + "Alreza Logs_Directory\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + x);
                    file.Close();
                }
            }
            catch
            { }


            return x;
        }

        /// <summary>
        /// Refund that also carries an RRN. It works like refund(amount, ECR_Counter) but adds tag
        /// DF25 with the RRN characters as ASCII bytes, and it computes the length byte from the
        /// built text instead of fixing it. The parsed transaction fields are cleared before
        /// building.
        /// </summary>
        public string refundRRN(string amount, string ECR_Counter, string RNN)
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1 = "";
                CardExpirationDate = "";
                RRN = "";
                AuthResponse = "";


                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";


                if (amount.Contains("."))
                {
                    string[] x1 = amount.Split('.');
                    if (x1[1].Length == 1) x1[1] = x1[1] + "0";
                    amount = x1[0] + x1[1];
                }
                else
                {
                    amount = amount + "00";
                }

                string req_data_amount = amount;
                while (req_data_amount.Length != 12)
                {
                    req_data_amount = "0" + req_data_amount;
                }

                string req_data_ecr_counter = "";

                long x2 = long.Parse(ECR_Counter);

                if (x2 < 0) x2 = 0;
                ECR_Counter = x2 + "";
                while (ECR_Counter.Length < 16) ECR_Counter = "0" + ECR_Counter;

                string req_data_ECR = "";
                for (int i = 15; i >= 0; i--)
                {
                    req_data_ECR = "3" + ECR_Counter[i].ToString() + req_data_ECR;
                }



                // RRN length in characters as two hex digits: 12 characters give "0C".
                int l = RNN.Length;
                string len = l.ToString("X");
                if (len.Length == 1) len = "0" + len;



                string rnn = "";

                // Uses the same 3-prefix encoding as the counter, which produces the ASCII code
                // only for the digits 0 to 9.
                for (int i = RNN.Length - 1; i >= 0; i--)
                {
                    rnn = "3" + RNN[i].ToString() + rnn;
                }


                x = "FF0102DF0406" + req_data_amount + "DF25" + len + rnn + "DF8110" + req_data_ECR;
           
                 // Length byte = hex character count / 2, which is the number of payload bytes.
                 // With a 12-character RRN: 3 + 3 + 6 + 2 + 1 + 12 + 3 + 16 = 46 = 0x2E. A payload
                 // over 255 bytes would produce three hex digits here.
                 l = x.Length;


                    l = l / 2;

                     len = l.ToString("X");
                if (len.Length == 1) len = "0" + len;

                // Prepended before the checksum so the XOR starts from the length byte, as in the
                // fixed frames.
                x = len + x;

                String str = x;
                string resultant_string = "";


                String x_s, y_s;
                x_s = str[0].ToString() + str[1].ToString();
                string temp112; int sd;

                for (sd = 2; sd < str.Length; sd += 2)
                {
                    y_s = (str[sd].ToString() + str[sd + 1].ToString());

                    int j_s = Convert.ToInt32(x_s, 16);

                    int k_s = Convert.ToInt32(y_s, 16);

                    int vy = (j_s ^ k_s);
                    resultant_string = vy.ToString("X");
                    x_s = resultant_string;
                }

                if (resultant_string.Length == 1) resultant_string = "0" + resultant_string;

                x = "0100" + x + resultant_string;

                byte[] req_data11 = new byte[1000];
                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {
            }
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((AppDomainpath + "Alreza Logs\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + x);
                    file.Close();
                }
            }
            catch { };



            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((getDirectoryPath + "Alreza Logs_Directory\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + x);
                    file.Close();
                }
            }
            catch
            { }

            return x;
        }

        /// <summary>
        /// Refund variant that carries the RRN, a printer setting and a transaction date. Its
        /// length byte 46 (70) is fixed. The payload has 58 bytes besides the RRN characters, so
        /// the value matches only a 12-character RRN with a one-character printerSettings.
        /// </summary>
        public string refund(string amount, string RRN, string printerSettings, string transactionDate, string ECR_Counter)
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                byte[] req_data11 = new byte[1000];


                if (amount.Contains("."))
                {
                    string[] x1 = amount.Split('.');
                    if (x1[1].Length == 1) x1[1] = x1[1] + "0";
                    amount = x1[0] + x1[1];
                }
                else
                {
                    amount = amount + "00";
                }

                string req_data_amount = amount;
                while (req_data_amount.Length != 12)
                {
                    req_data_amount = "0" + req_data_amount;
                }

                string req_data_ecr_counter = "";
                long x2 = long.Parse(ECR_Counter);

                if (x2 < 0) x2 = 0;
                ECR_Counter = x2 + "";
                while (ECR_Counter.Length < 16) ECR_Counter = "0" + ECR_Counter;


                string req_data_transaction_date = "";
                // Parsed as a number, so leading zeros in the input are dropped and then restored
                // by padding to 8 digits. Longer input leaves only its first 8 characters read
                // below. Non-numeric text throws, and the method then logs and returns "".
                long x3 = long.Parse(transactionDate);
                if (x3 < 0)
                {
                    x3 = 0;
                }
                transactionDate = x3 + "";
                while (transactionDate.Length < 8) transactionDate = "0" + transactionDate;


                // In this method the 16 counter bytes are built into req_data_ecr_counter.
                for (int i = 15; i >= 0; i--)
                {
                    req_data_ecr_counter = "3" + ECR_Counter[i].ToString() + req_data_ecr_counter;
                }


                string req_transaction_date = "";
                // Eight ASCII digits for tag DF24 with length 08: "12345678" gives
                // "3132333435363738".
                for (int i = 7; i >= 0; i--)
                {
                    req_transaction_date = "3" + transactionDate[i].ToString() + req_transaction_date;
                }


                int lengthOfRRN = RRN.Length;
                string len = lengthOfRRN.ToString("X");
                if (len.Length == 1) len = "0" + len;

                string rnn = "";

                for (int i = RRN.Length - 1; i >= 0; i--)
                {
                    rnn = "3" + RRN[i].ToString() + rnn;
                }


                // DF61 has length 0A: one byte formed from 3 and the printerSettings character,
                // followed by nine FF bytes. A longer printerSettings shifts every later field.
                x = "46FF0102DF0406" + req_data_amount + "DF25" + len + rnn + "DF610A3" + printerSettings + "FFFFFFFFFFFFFFFFFFDF2408" + req_transaction_date + "DF8110" + req_data_ecr_counter;

                string str = x;
                string resultant_string = "";


                String x_s, y_s;
                x_s = str[0].ToString() + str[1].ToString();
                string temp112; int sd;

                for (sd = 2; sd < str.Length; sd += 2)
                {
                    y_s = (str[sd].ToString() + str[sd + 1].ToString());

                    int j_s = Convert.ToInt32(x_s, 16);

                    int k_s = Convert.ToInt32(y_s, 16);

                    int vy = (j_s ^ k_s);
                    resultant_string = vy.ToString("X");
                    x_s = resultant_string;
                }

                if (resultant_string.Length == 1) resultant_string = "0" + resultant_string;



                x = "0100" + x + resultant_string;




                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {
            }
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((AppDomainpath + "Alreza Logs\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + x);
                    file.Close();
                }
            }
            catch { };



            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((getDirectoryPath + "Alreza Logs_Directory\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + x);
                    file.Close();
                }
            }
            catch
            { }

            return x;
        }

        /// <summary>
        /// Turns each character into its code in hex with no padding: "41" gives "3431". A
        /// character yields exactly two hex digits only when its code is between 0x10 and 0xFF.
        /// </summary>
        static string asciiToHex(string asciiValue)
        {
            string hexResult = string.Empty;

            string asciiValue2 = asciiValue;

            char[] characters = asciiValue2.ToCharArray();

            foreach (char singleChar in characters)
            {
                int tmpint = System.Convert.ToInt32(singleChar);
                hexResult += string.Format("{0:X}", tmpint);
            }

            return hexResult;
        }

        /// <summary>
        /// Refund that carries an RRN and a card number. It works like refundRRN, plus tag DF02
        /// holding the card number as ASCII bytes, and it computes the length byte. It leaves
        /// sendDate, sendTime, the card names, AmountAr, errorrmsg, Card_Holder_Name, otherInfo,
        /// Bank_ID and MCC as they were. It logs and returns req_data.
        /// </summary>
        public string RefundRRN_card(string amount, string ECR_Counter, string RNN, string CardN)
        {

            // This runs before the try block, so an exception here, such as a null CardN, reaches
            // the caller and nothing is logged. The byte count is the hex length / 2:
            // "1234567890123456" gives 32 hex digits, hence 16 bytes, written as "10".
            string CardNumber_length = asciiToHex(CardN);

            CardNumber_length = CardNumber_length.ToUpper();

            int CardNo_len = CardNumber_length.Length;

            CardNo_len = CardNo_len / 2;

            string cardNumberL = CardNo_len.ToString("X");

            if (cardNumberL.Length == 1) cardNumberL = "0" + cardNumberL;

            tempData = "";
            data = "";
            string req_data = "";

            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1 = "";
                CardExpirationDate = "";
                RRN = "";
                AuthResponse = "";


                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";




                byte[] req_data11 = new byte[1000];


                if (amount.Contains("."))
                {
                    string[] x = amount.Split('.');
                    if (x[1].Length == 1) x[1] = x[1] + "0";
                    amount = x[0] + x[1];
                }
                else
                {
                    amount = amount + "00";
                }

                string req_data_amount = amount;
                while (req_data_amount.Length != 12)
                {
                    req_data_amount = "0" + req_data_amount;
                }


                string req_data_ecr_counter = "";

                long x2 = long.Parse(ECR_Counter);

                if (x2 < 0) x2 = 0;
                ECR_Counter = x2 + "";
                while (ECR_Counter.Length < 16) ECR_Counter = "0" + ECR_Counter;


                string req_data_ECR = "";
                for (int i = 15; i >= 0; i--)
                {
                    req_data_ECR = "3" + ECR_Counter[i].ToString() + req_data_ECR;
                }

                int l = RNN.Length;
                string len = l.ToString("X");
                if (len.Length == 1) len = "0" + len;



                string rnn = "";

                for (int i = RNN.Length - 1; i >= 0; i--)
                {
                    rnn = "3" + RNN[i].ToString() + rnn;
                }

                // With a 16-digit card and a 12-digit RRN, the payload has 65 bytes (0x41). That
                // is FF 01 02 (3), DF 02 + length + card (19), DF 04 06 + amount (9), DF 25 +
                // length + RRN (15) and DF 81 10 + counter (19).
                req_data = "FF0102" + "DF02" + cardNumberL + CardNumber_length + "DF0406" + req_data_amount + "DF25" + len + rnn + "DF8110" + req_data_ECR;

                 l = req_data.Length;


                l = l / 2;

                 len = l.ToString("X");
                if (len.Length == 1) len = "0" + len;

                req_data = len + req_data;

                String str = req_data;
                string resultant_string = "";


                String x_s, y_s;
                x_s = str[0].ToString() + str[1].ToString();
                string temp112; int sd;

                for (sd = 2; sd < str.Length; sd += 2)
                {
                    y_s = (str[sd].ToString() + str[sd + 1].ToString());

                    int j_s = Convert.ToInt32(x_s, 16);

                    int k_s = Convert.ToInt32(y_s, 16);

                    int vy = (j_s ^ k_s);
                    resultant_string = vy.ToString("X");
                    x_s = resultant_string;
                }

                if (resultant_string.Length == 1) resultant_string = "0" + resultant_string;

                req_data = "0100" + req_data + resultant_string;

                int k = 0;
                for (int i = 0; i < req_data.Length; i++)
                {
                    string temp = (req_data[i].ToString() ?? "") + req_data[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                // Writes the full 1000-byte buffer: the frame followed by zero bytes.
                ComPort.Write(req_data11, 0, req_data11.Length);


            }
            catch (Exception ex)
            {
            }
            // req_data is logged as it stood, so it is empty if the exception came before the
            // payload was assembled.
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((AppDomainpath + "Alreza Logs\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + req_data);
                    file.Close();
                }
            }
            catch { };



            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter((getDirectoryPath + "Alreza Logs_Directory\\Ecr_log.txt"), true))
                {
                    file.WriteLine("Request : " + (DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")) + "  -->  " + req_data);
                    file.Close();
                }
            }
            catch
            { }


            return req_data;

        }

        /// <summary>
        /// Settings frame with command byte 06. Tag DF0D with length 03 carries three one-byte
        /// values, each made of 3 followed by one character: menu, printer and a speed code. The
        /// fixed length 09 = FF 01 06 (3) + DF 0D 03 (3) + 3, so menu and printer must be single
        /// characters.
        /// </summary>
        public string setSetting(string menu, string printer, string speed)
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1 = "";
                CardExpirationDate = "";
                RRN = "";
                AuthResponse = "";


                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";


                // Speed codes: 2400 → 1, 4800 → 2, 19200 → 3, 28800 → 4, 38400 → 5. Any other
                // text, such as "9600" or "", also gives 5.
                string spd = "5";

                if (speed == "2400") spd = "1";

                else if (speed == "4800") spd = "2";

                else if (speed == "19200") spd = "3";

                else if (speed == "28800") spd = "4";

                else if (speed == "38400") spd = "5";

                // The bare 3s are ints concatenated as the character "3". For menu "1", printer
                // "0" and speed "4800", x is "09FF0106DF0D03313032", and the XOR below gives 13.
                x = "09FF0106DF0D03" + 3 + menu + 3 + printer + 3 + spd;

                string str = x;
                string resultant_string = "";


                String x_s, y_s;
                x_s = str[0].ToString() + str[1].ToString();
                string temp112; int sd;

                for (sd = 2; sd < str.Length; sd += 2)
                {
                    y_s = (str[sd].ToString() + str[sd + 1].ToString());

                    int j_s = Convert.ToInt32(x_s, 16);

                    int k_s = Convert.ToInt32(y_s, 16);

                    int vy = (j_s ^ k_s);
                    resultant_string = vy.ToString("X");
                    x_s = resultant_string;
                }

                if (resultant_string.Length == 1) resultant_string = "0" + resultant_string;
                // The 01 00 prefix is added after the checksum, giving
                // "010009FF0106DF0D0331303213" for the example above.
                x = "0100" + x + resultant_string;
                byte[] req_data11 = new byte[1000];
                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {
            }

            return x;
        }

        /// <summary>
        /// Serial request with command byte 06 (FD ^ 06 = FB) and no fields, unlike setSetting,
        /// which adds DF0D with the same command byte. The parsed transaction fields are cleared
        /// first.
        /// </summary>
        public string getSetting()
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1 = "";
                CardExpirationDate = "";
                RRN = "";
                AuthResponse = "";


                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";



                x = "010003FF0106FB";



                byte[] req_data11 = new byte[1000];
                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {
            }

            return x;
        }

        /// <summary>
        /// Serial request with command byte 07 (FD ^ 07 = FA) and no fields, sent in a 1000-byte
        /// buffer after the parsed transaction fields are cleared.
        /// </summary>
        public string GetTerminalID()
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1 = "";
                CardExpirationDate = "";
                RRN = "";
                AuthResponse = "";


                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";



                x = "010003FF0107FA";



                byte[] req_data11 = new byte[1000];
                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {
            }

            return x;
        }

        /// <summary>
        /// Serial request with command byte 09 carrying DF61 of length 0A: the byte 30 and nine FF
        /// bytes. Its length byte 10 (16) = FF 01 09 (3) + DF 61 0A (3) + 10. The array is sized to
        /// the 20 frame bytes, so no zero bytes follow, and the closing 9C already equals the XOR
        /// of the length byte and the payload.
        /// </summary>
        public string GetRecons()
        {
            tempData = "";
            data = "";
            sendDate = "";
            sendTime = "";
            cardNameAr = "";
            cardNameEn = "";
            AmountAr = "";
            errorrmsg = "";
            tempData = "";
            data = "";
            string x = "";
            Card_Holder_Name = "";
            otherInfo = ""; Bank_ID = ""; MCC = "";
            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1 = "";
                CardExpirationDate = "";
                RRN = "";
                AuthResponse = "";


                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";



                x = "010010FF0109DF610A30FFFFFFFFFFFFFFFFFF9C";



                byte[] req_data11 = new byte[x.Length / 2];
                int k = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    string temp = (x[i].ToString() ?? "") + x[i + 1].ToString();
                    i++;
                    int test = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    req_data11[k] = Convert.ToByte(test);
                    k++;
                }

                ComPort.Write(req_data11, 0, req_data11.Length);

            }
            catch (Exception ex)
            {
            }

            return x;
        }

    }

}
