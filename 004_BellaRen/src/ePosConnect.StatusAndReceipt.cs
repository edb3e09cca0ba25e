/*
 * Keeps the connection's shared state as public fields (reply values, merchant details and the
 * serial port) and uses it to send status commands, map response codes to English and Arabic text,
 * and build receipts. CommunicationTest and CheckStatus reset the reply fields, write a fixed hex
 * command to ComPort and return without reading any answer. getMI calls GetMerchantINFO, then
 * polls MerchantINFO until a '|'-separated record can be split into the merchant fields.
 * getHtmlRec and printR read whatever the fields hold at call time. Both overwrite print.html, so
 * the last one called decides the file's content.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.Text;
using System.IO;

using System.Security.Cryptography;
using System.Threading;
namespace BellaRen
{
    public partial class ePosConnect
    {
        /// <summary>
        /// These start empty and are set by getMI from MerchantINFO. getHtmlRec prints them as they
        /// stand, so a receipt built before getMI succeeds has blank merchant lines.
        /// </summary>
        public string TerminalVersion="";
        public string MerchantNameEn="";
        public string MerchantNameAR="";
        public string MerchantAddressEn="";
        public string MerchantAddressAR="";
        public string MerchantCityEn="";
        public string MerchantCityAR="";
        public string TransactionResultEng="";
        public string TransactionResultAr="";
        public string ResponseDescriptionEng="";
        public string ResponseDescriptionAr="";       
        public string erroMsg = "";
        string test = "";
        public string Card_Holder_Name = "";      
        public int repeat = 0;
        public string Bank_ID = "";
        public string MCC = "";
        public string Transaction_Sent_and_Receive_time = "";
        public string Card_Scheme = "";
        public string POS_Entry_Mode = "";
        public string AID = "";
        public string TVR = "";
        public string TSI = "";
        public string CVR = "";
        public string ACI = "";
        public string AC = "";
        public string reconFullDataHost = "";
        public string reconFullDataTerminal = "";
        public string SoftwareV = "";
        /// <summary>
        /// getHtmlRec splits this on '|' and prints fields 1 to 7 in the receipt footer; field 0 is
        /// never printed.
        /// </summary>
        public string otherInfo = "";
        public string tempData = "";
        public string FullDataRes = "";
        private int decryptorSize = 10240;
        public string CardNumber = "";       
        /// <summary>
        /// getMI expects at least seven '|'-separated fields here, in this order: version, English
        /// name, Arabic name, English address, Arabic address, English city, Arabic city.
        /// </summary>
        public string MerchantINFO = "";      
        public string TransType = "";
        public string data="";
        public string[] receivedBuf = new string[1000];
        public int receivedBufCount = 0;
        /// <summary>
        /// Created closed with default port settings. SerialPort.Write throws
        /// InvalidOperationException until the port is opened, and the send methods turn that into
        /// errorrmsg and an empty return.
        /// </summary>
        private System.IO.Ports.SerialPort ComPort = new System.IO.Ports.SerialPort();
        public string c1InfoTerminal = "";
        public string c2InfoTerminal = "";
        public string c3InfoTerminal = "";
        public string c4InfoTerminal = "";
        public string c5InfoTerminal = "";   
        public event Action<string> OnDataReceived;
        public event Action<string> OnStatusChanged;
        /// <summary>
        /// Read once at construction. BaseDirectory is the application folder, while
        /// Assembly.Location on the next line is the full path of the assembly file, file name
        /// included. Neither is used for print.html, which goes to the current working directory.
        /// </summary>
        public string AppDomainpath = System.AppDomain.CurrentDomain.BaseDirectory;
        public string getDirectoryPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        /// <summary>
        /// The send methods here store exception messages in this field, not in erroMsg above.
        /// </summary>
        public string errorrmsg = "";     
        private Ping sendPing = new Ping();
      
        public string c1InfoHost="";
        public string c2InfoHost="";
        public string c3InfoHost="";
        public string c4InfoHost="";
        public string c5InfoHost = "";
        /// <summary>
        /// Clears the reply fields so they read "" until something sets them again, then writes one
        /// fixed command to ComPort. Returns the command's hex text when the write succeeds and ""
        /// when it throws. Any reply is not read here.
        /// </summary>
        public string CommunicationTest()
        {
            // The clearing comes before the write, so every reply field is emptied whether or not
            // the write succeeds.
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
            string command = "";
            Card_Holder_Name = "";
            otherInfo = "";
            Bank_ID = "";
            MCC = "";
            CardType = "";
            try
            {
                CardNumber = "";
                Amount = "";
                TraceNumber = "";
                DateTime1= "";
                CardExpirationDate= "";
                RRN= "";
                AuthResponse= "";
                ResponseCode = "";
                TerminalID = "";
                MerchantID = "";
                AdditinalAmount = "";
                ECRNumber = "";
                // Fourteen hex digits at two per byte, so the loop below fills seven bytes.
                command = "010003FF0104F9";

                // Only the filled bytes of the 1000-byte array are written to the port.
                byte[] sendDatafertest = new byte[1000];
                int count = 0;
                // Each pass parses two characters as one hex byte, and the extra i++ skips the
                // second, e.g. "01" gives 1 and "FF" gives 255. The command text must have an even
                // number of digits, because command[i + 1] is read on every pass.
                for (int i = 0; i < command.Length; i++)
                {
                    string temp = command[i].ToString();
                    temp += command[i + 1].ToString();
                    i++;
                    int step1 = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    sendDatafertest[count] = Convert.ToByte(step1);
                    count++;
                }
                // Any port exception, such as the port not being open, is stored in errorrmsg and
                // an empty string is returned.
                ComPort.Write(sendDatafertest, 0, count);
            }
            catch (Exception ex)
            {
                // Callers detect failure by the empty return and read the reason from errorrmsg.
                errorrmsg = ex.Message;
                command = "";


            }
            return command;
        }
        /// <summary>
        /// Runs the same reset, hex-to-byte and write steps as CommunicationTest with another fixed
        /// command. The two commands share their first five bytes and differ only in the last two.
        /// </summary>
        public string CheckStatus()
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
            string command = "";
            Card_Holder_Name = "";
            otherInfo = "";
            Bank_ID = "";
            MCC = "";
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
                command = "010003FF0114E9";

                byte[] sendDatafertest = new byte[1000];
                int count = 0;
                for (int i = 0; i < command.Length; i++)
                {
                    string temp = command[i].ToString();
                    temp += command[i + 1].ToString();
                    i++;
                    int step1 = int.Parse(temp, System.Globalization.NumberStyles.HexNumber);
                    sendDatafertest[count] = Convert.ToByte(step1);
                    count++;
                }
                ComPort.Write(sendDatafertest, 0, count);
            }
            catch (Exception ex)
            {
                errorrmsg = ex.Message;
                command = "";


            }
            return command;
         }
         // Define a class to hold our asynchronous state information.
        public class StateObject
        {
            // Size of receive buffer.
            public const int BufferSize = 256;

            // Receive buffer.
            public Socket workSocket = null;
            /// <summary>
            /// BufferSize is const, so every StateObject allocates its own 256-byte array when
            /// constructed.
            /// </summary>
            public byte[] buffer = new byte[BufferSize];
            // Received data string.
            public StringBuilder sb = new StringBuilder();
        }
         private delegate void SetTextDeleg(string text);
         /// <summary>
         /// Swaps each ASCII digit for the matching Arabic-Indic digit and copies every other
         /// character unchanged, e.g. "12.50" becomes "١٢.٥٠". A null input makes the foreach
         /// throw, and the catch then returns that same null.
         /// </summary>
         public string ConvertNumerals(string input)
        {
            string output = "";
            try
            {
                string en = input;
                foreach (char ch in en)
                {
                    switch (ch)
                    {
                        case '0':
                            output += '٠';
                            break;
                        case '1':
                            output += '١';
                            break;
                        case '2':
                            output += '٢';
                            break;
                        case '3':
                            output += '٣';
                            break;
                        case '4':
                            output += '٤';
                            break;
                        case '5':
                            output += '٥';
                            break;
                        case '6':
                            output += '٦';
                            break;
                        case '7':
                            output += '٧';
                            break;
                        case '8':
                            output += '٨';
                            break;
                        case '9':
                            output += '٩';
                            break;
                        default:
                            output += ch;
                            break;
                    }
                }
                return output;
            }
            catch
            {
                return input;
            }
        }
        /// <summary>
        /// Calls GetMerchantINFO, then checks MerchantINFO up to 19 times, 500 ms apart. It copies
        /// the first record it can split into the seven merchant fields and returns true. Nothing
        /// in the loop sets MerchantINFO, so it succeeds only if the field is filled before the
        /// call or by another thread during the waits.
        /// </summary>
        public bool getMI()
        {
            GetMerchantINFO();
            {
                // icount takes the values 500, 1000, … 9500 before the test fails, giving 19
                // passes and at most about 9.5 seconds of sleeping.
                int icount = 500;
                while (icount < 10000)
                {
                    try
                    {
                        string[] splittmpData;
                        splittmpData = MerchantINFO.Split('|');
                        // A record of four to six fields passes this check, but index 6 needs
                        // seven. Such a record throws in the inner try, is ignored, and the loop
                        // waits and retries.
                        if (splittmpData.Length > 3)
                        {
                            try
                            {
                                TerminalVersion = splittmpData[0];
                                MerchantNameEn = splittmpData[1];
                                MerchantNameAR = splittmpData[2];
                                MerchantAddressEn = splittmpData[3];
                                MerchantAddressAR = splittmpData[4];
                                MerchantCityEn = splittmpData[5];
                                MerchantCityAR = splittmpData[6];
                                return true;
                            }
                            catch
                            {
                            }
                        }
                        // The sleep comes after the parse, so the first check runs straight after
                        // GetMerchantINFO returns.
                        System.Threading.Thread.Sleep(500);
                        icount += 500;
                    }
                    catch
                    {
                        // Reached when the split itself throws, e.g. when MerchantINFO is null.
                        // The method then stops at once instead of retrying.
                        return false;
                    }
                }
            }
            // Reached after the last wait with no complete record; the merchant fields keep their
            // previous values.
            return false;
        }
        /// <summary>
        /// Maps a response code to a two-element array, with English text at [0] and Arabic at [1].
        /// The tests use Contains, not equality, and the first matching branch wins, so a longer
        /// string is matched by any code it contains. A null argument throws.
        /// </summary>
        public string[] GetResponsMsg(string statusString)
        {
            string[] resultMsg = new string[2];
            // Tested first, so any string containing 188 returns OFFLINE DECLINED, even though 188
            // also appears in the next list.
            if (statusString.Contains("188"))
            {
                resultMsg[0] = "OFFLINE DECLINED";
                resultMsg[1] = "مرفوضة(ب)";
            }
            else if (statusString.Contains("100") || statusString.Contains("103")
            || statusString.Contains("105") || statusString.Contains("110") || statusString.Contains("112")
            || statusString.Contains("120") || statusString.Contains("122") || statusString.Contains("126")
            || statusString.Contains("128") || statusString.Contains("182") || statusString.Contains("183")
            || statusString.Contains("184") || statusString.Contains("185") || statusString.Contains("188")
            || statusString.Contains("200") || statusString.Contains("202") || statusString.Contains("203")
            || statusString.Contains("205") || statusString.Contains("207"))
            {
                resultMsg[0] = "DECLINED";
                resultMsg[1] = "مرفوضة";
            }
            else if (statusString.Contains("101"))
            {
                resultMsg[0] = "Expired card";
                resultMsg[1] = "البطاقة منتهية اتصل بالبنك";
            }
            else if (statusString.Contains("190"))
            {
                resultMsg[0] = "RETAILER PLEASE CHECK COMMUNICATION";
                resultMsg[1] = "الرجاء من التاجر التحقق من الإتصال";
            }
            else if (statusString.Contains("104"))
            {
                resultMsg[0] = "Restricted card transaction not allowed";
                resultMsg[1] = "البطاقة مقيدة غير مسموح بالعملية";
            }
            else if (statusString.Contains("106"))
            {
                resultMsg[0] = "Allowable PIN tries exceeded";
                resultMsg[1] = "تجاوز المحاولات المسموح بها";
            }
            else if (statusString.Contains("107") || statusString.Contains("108") || statusString.Contains("111")
            || statusString.Contains("114") || statusString.Contains("118") || statusString.Contains("125")
            || statusString.Contains("129") || statusString.Contains("208") || statusString.Contains("209")
            || statusString.Contains("210"))
            {
                resultMsg[0] = "DECLINED Contact your bank";
                resultMsg[1] = "مرفوضه اتصل بالبنك";
            }
            else if (statusString.Contains("115") || statusString.Contains("204"))
            {
                resultMsg[0] = "Trasaction not allowed";
                resultMsg[1] = "غير مسموح بالعمليه";
            }
            else if (statusString.Contains("116"))
            {
                resultMsg[0] = "Not sufficient funds";
                resultMsg[1] = "الرصيد لا يسمح";
            }
            else if (statusString.Contains("119"))
            {
                resultMsg[0] = "Transaction not permitted to cardholder";
                resultMsg[1] = "العملية غير مسموح بها";
            }
            else if (statusString.Contains("121") || statusString.Contains("123"))
            {
                resultMsg[0] = "Exceeds withdrawal amount limit";
                resultMsg[1] = "تجاوز الحد المسموح";
            }
            else if (statusString.Contains("117"))
            {
                resultMsg[0] = "WRONG PIN";
                resultMsg[1] = "الرقم السري خاطئ";
            }
            else if (statusString.Contains("206"))
            {
                resultMsg[0] = "WRONG PIN Contact your bank";
                resultMsg[1] = "الرقم السري خاطئ اتصل بالبنك";
            }
            else if (statusString.Contains("480") || statusString.Contains("481"))
            {
                resultMsg[0] = "UN SUCCESSFUL";
                resultMsg[1] = "مرفوضة";
            }
            else if (statusString.Contains("500"))
            {
                resultMsg[0] = "RECONCILIATION COMPLETED";
                resultMsg[1] = "الموازنة إكتملت";
            }
            else if (statusString.Contains("501"))
            {
                resultMsg[0] = "RECONCILIATION UNSUCCESSFUL";
                resultMsg[1] = "الموازنة فاشلة";
            }
            else if (statusString.Contains("800"))
            {
                resultMsg[0] = "ACCEPTED";
                resultMsg[1] = "مستلمة";
            }
            else if (statusString.Contains("888"))
            {
                resultMsg[0] = "ERROR";
                resultMsg[1] = "عملية فاشلة";
            }
            else if (statusString.Contains("201"))
            {
                resultMsg[0] = "Expired card contact bank";
                resultMsg[1] = "البطاقة منتهيه اتصل بالبنك";
            }
            else
            {
                // The fallback also takes codes that no branch lists, such as "000". getHtmlRec
                // calls this method only from its non-approved branch.
                resultMsg[0] = "DECLINED";
                resultMsg[1] = "مرفوضة";
            }
            return resultMsg;
        }
        /// <summary>
        /// Builds the customer receipt as HTML from the current field values, writes it to
        /// print.html and returns it. The approved branch adds PIN, debit-consent and approval-code
        /// lines; any other ResponseCode adds DECLINED and the GetResponsMsg texts.
        /// </summary>
        public string getHtmlRec()
        {
            string html = "";
            // Merchant, date, terminal and card rows are filled from the shared fields as they
            // stand, so empty fields give empty rows. The amount appears once as stored and once
            // through ConvertNumerals.
            html = "<html><head></head><body><div align='center'><table style='font-family:arial;' align='center'><tbody>"
            + "<tr><td><center><b><font size='4'>" + MerchantNameAR + "</font></b></center></td></tr>"
            + "<tr><td><center><b><font size='4'>" + MerchantNameEn + "</font></b></center></td></tr>"
            + "<tr><td><center><font size='2'>" + MerchantAddressAR + "," + MerchantCityAR + "</font></center></td></tr>"
            + "<tr><td><center><font size='1'>" + MerchantAddressEn + "," + MerchantCityEn + "</font></center></td></tr>"
            + "<tr><td valign='top' height='25px'><font size='2'>" + sendDate + "<font size='2' style='float:right;'>" + sendTime + "</font></td></tr>"
            + "<tr><td><font size='1'>" + Bank_ID + "</font></td></tr>"
            + "<tr><td><font size='1'>" + MerchantID + "</font></td></tr>"
            + "<tr><td><font size='1'>" + TerminalID + "</font></td></tr>"
            + "<tr><td><font size='1'>" + MCC + "</font></td></tr>"
            + "<tr><td><font size='1'>" + AuthResponse + "</font></td></tr>"
            + "<tr><td><font size='1'>" + TerminalVersion + "</font></td></tr>"
            + "<tr><td valign='top' height='25px'><font size='1'>" + RRN + "</font></td></tr>"
            + "<tr><td><b><font size='2'>" + cardNameEn + "<font size='2' style='float:right;'>" + cardNameAr + "</font></b></td></tr>"
            + "<tr><td valign='top' height='30px'><font size='2'>PURCHASE<font size='2' style='float:right;'>شراء</font></td></tr>"
            + "<tr><td valign='top' height='25px'><font size='2'>" + CardNumber + "<font size='2' style='float:right;'>" + CardExpirationDate + "</font></td></tr>"
            + "<tr><td><b><font size='2'>PURCHASE AMOUNT<font size='2' style='float:right;'>مبلغ الشراء</font></b></td></tr>"
            + "<tr><td><b><font size='2'>SAR&nbsp;&nbsp;&nbsp;&nbsp;" + Amount + "<font size='2' style='float:right;'>" + ConvertNumerals(Amount) + "&nbsp;&nbsp;&nbsp;&nbsp;ريـال</font><b></b></b></td></tr>"
            + "<tr><td valign='bottom' height='30px'><b><font size='2' style='text - align:left;'>";
            // Exact string comparison: "000" counts as approved, but "0" or "000 " falls into the
            // declined branch.
            if (ResponseCode == "000" || ResponseCode == "001" || ResponseCode == "002" || ResponseCode == "007"
            || ResponseCode == "087" || ResponseCode == "089")
            {
                // The approval code at the end of this branch is printed twice, once as received
                // and once through ConvertNumerals.
                html += "APPROVED<font size='2' style='float:right;'> مقبولة";
                html += "</font></b></td></tr><tr><td valign='top' height='15px'><font size='2' style='text - align:left;'>CARDHOLDER PIN VERIFIED<font size='2' "
                + "style='float:right;'> تم التحقق من الرقم السري للعميل";
                html += "</font></b></td></tr><tr><td valign='top' height='15px'><font size='2' "
                + "style='text - align:left;'>DEBIT MY ACCOUNT FOR THE AMOUNT<font size='2' "
                + "style='float:right;'>أوافق على الخصم من حسابي للمبلغ";
                html += "</font></b></td></tr><tr><td valign='top' height='15px'><font size='2'> APPROVAL CODE<font size='2' style='float:right;'>رمز الموافقة";
                html += "</font></b></td></tr><tr><td valign='top' height='15px'><font size='2'> " + AuthResponse
                + "<font size='2' style='float:right;'>" + ConvertNumerals(AuthResponse);
            }
            else
            {
                html += "DECLINED<font size='2' style='float:right;'>مرفوضة";
                html += "</font></b></td></tr><tr><td valign='top' height='15px'><font size='2'> ";
                string[] resMsg;
                resMsg = GetResponsMsg(ResponseCode.ToString());
                html += resMsg[0] + "<font size='2' style='float:right;'>" + resMsg[1];
            }
            // The printed date and time come from the clock when the receipt is built, not from
            // the reply. "hh" is a 12-hour clock with no AM/PM marker, so 14:05:09 prints as
            // 02:05:09.
            html += "</font></td></tr><tr><td valign='bottom' height='25px'><font size='2'> "
            + System.DateTime.Now.ToString("dd/MM/yyyy")
            + "<font size='2' style='float:right;'>"
            + System.DateTime.Now.ToString("hh:mm:ss")
            + "</font></td></tr><tr><td><center><font size='1'>شكرًا لاستخدامكم مدى</font></center></td></tr>"
            + "<tr><td><center><font size='1'>THANK YOU FOR USING mada</font></center></td></tr><tr><td>"
            + "<center><font size='1'>يرجي الاحتفاظ بالايصال</font></center></td></tr><tr><td><center>"
            + "<font size='1'>PLEASE RETAIN RECEIPT</font></center></td></tr>"
            + "<tr><td><center><font size='1'><b>** نسخة العميل **</b></font></center></td></tr>"
            + "<tr><td valign='top' height='20px'><center><b><font size='1'>** CUSTOMER COPY **</font></b></center></td></tr><tr><td>"
            + "<font size='1'><center>" ;
            string[] splitData;
            // Split always yields at least one element: "" gives [""], so splitData[1] below
            // throws and is caught.
            splitData = otherInfo.Split('|');
           
                try
                {
                    // The whole right-hand string is built before += assigns it, so an
                    // out-of-range index leaves html unchanged. For example, "a|b|c|d" passes
                    // Length > 3, fails at splitData[4], and appends nothing.
                    if (splitData.Length > 3)
                        html += splitData[1] + " " + ResponseCode + " " + splitData[2] + " " + splitData[3] + " " + splitData[4] + " " + splitData[5] + " " + splitData[6] + " " + splitData[7];
                    else
                        html += splitData[1] + " " + ResponseCode;
                }
                catch
                { }
                    html += " </div> </body></html>";


            // The relative path resolves against the current working directory, and
            // FileMode.Create truncates an existing file, so this replaces any receipt printR
            // wrote there.
            using (FileStream fs = new FileStream("print.html", FileMode.Create))
                {
                    using (StreamWriter w = new StreamWriter(fs, Encoding.UTF8))
                    {
                        w.WriteLine(html);
                    }
                }
                   
            // Returns the same text that was written to the file.
            return html;

        }

        /// <summary>
        /// Writes a fixed-layout receipt to print.html, replacing the file, and always returns "".
        /// The copy label depends on the same approved-code list that getHtmlRec uses.
        /// </summary>
        public string printR()
        {
            using (FileStream fs = new FileStream("print.html", FileMode.Create))
            {
                using (StreamWriter w = new StreamWriter(fs, Encoding.UTF8))
                {
                    w.WriteLine("<font size='3'>");
                    w.WriteLine("<center> <p>Alreza Solutions</p></center>");
                    w.WriteLine("<center> <p>Code:00000 - 0000</p></center>");
                    w.WriteLine("<center> <p>Tel:+ 000 00 000 0000</p></center>");
                    w.WriteLine("<center> <p>Saudi Arabia, Riyadh</p></center>");
                    // DateTime1 is printed as the reply left it, next to the current time in
                    // 12-hour "hh" form.
                    w.WriteLine("<p>" + DateTime1 + " <span style='float:right;'>" + System.DateTime.Now.ToString("hh:mm:ss") + "</span></p>");
                    w.WriteLine("<p>mada <span style='float:right;'> مدى </span></p>");
                    w.WriteLine("<p>PURCHASE <span style='float:right;'> شراء </span></p>");
                    w.WriteLine("<p>" + CardNumber +" <span style='float:right;'> "+ CardNumber +"</p>");
                    w.WriteLine("<p>" + CardExpirationDate + " <span style='float:right;'> "+ CardExpirationDate +"</p>");
                    w.WriteLine("<BR>");
                    w.WriteLine("<p>PURCHASE AMOUNT <span style='float:right;'> مبلغ الشراء </span></p>");
                    // Amount is printed as getData left it ("12.50"), or empty when no reply set it.
                    w.WriteLine("<p>SAR" +Amount+" <span style='float:right;'> "+ Amount  +" ريال </span></p>");
                    w.WriteLine("<BR>");
                    if (ResponseCode == "000" || ResponseCode == "001" || ResponseCode == "002" || ResponseCode == "007"
                    || ResponseCode == "087" || ResponseCode == "089")
                        w.WriteLine("<p>APPROVED <span style='float:right;'> مقبولة </span></p>");
                    else
                        w.WriteLine("<p>DECLINED <span style='float:right;'> مرفوضة </span></p>");
                    // These four lines are written for approved and declined results alike.
                    w.WriteLine("<p>CARDHOLDER<span style='float:right;'> تم التحقق من  </span></p>");
                    w.WriteLine("<p>PIN VERIFIED <span style='float:right;'> الرقم السري للعميل </span></p>");
                    w.WriteLine("<p>DEBIT MY ACCOUNT <span style='float:right;'> الخصم من حسابي </span></p>");
                    w.WriteLine("<p>FOR THE AMOUNT <span style='float:right;'> للمبلغ </span></p>");
                    w.WriteLine("<BR>");
                    w.WriteLine("<p>APPROVAL CODE <span style='float:right;'> رمز الموافقة</span></p>");
                    w.WriteLine("<p>" + RRN + " <span style='float:right;'> " + RRN + "</span></p>");
                    w.WriteLine("<p>"+ System.DateTime.Now.ToString("dd/MM/yyy")+ " <span style='float:right;'>"+ System.DateTime.Now.ToString("hh:mm:ss")+"</span></p>");
                    w.WriteLine("<p><center> شكرًا لاستخدامكم مدى </center></p>");
                    w.WriteLine("<p><center> THANK YOU FOR USING mada </center></p>");
                    w.WriteLine("<p><center> يرجي الاحتفاظ بالايصال </center></p>");
                    w.WriteLine("<p><center> LEASE RETAIN RECEIPT </center></p>");
                    // An approved code prints the retailer copy label; any other code prints the
                    // customer copy label.
                    if (ResponseCode == "000" || ResponseCode == "001" || ResponseCode == "002" || ResponseCode == "007"
                    || ResponseCode == "087" || ResponseCode == "089")
                    {
                        w.WriteLine("<p><center> ** نسخة التاجر ** </center></p>");
                        w.WriteLine("<p><center> ** RETAILER COPY ** </center></p>");
                    }
                    else
                    {
                        w.WriteLine("<p><center> ** نسخة العميل ** </center></p>");
                        w.WriteLine("<p><center> ** CUSTOMER COPY ** </center></p>");
                    }
                    w.WriteLine("<p>" + AID + " " + ResponseCode + " 0000002281010 0000048000 F800 80 </p>");
                    w.WriteLine("<p>0000048000 1234567890123456</p>");
                     w.WriteLine("</font>");
                }
            }
            return ""; 
        }
    }
}
