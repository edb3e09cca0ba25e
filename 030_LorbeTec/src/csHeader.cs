/*
 * Holds one transaction header's fields and sends them to a socket server as a single
 * pipe-delimited ASCII record that starts with "H|" and ends with "$#$". HeaderSendServer builds
 * the record and connects to the address and port that csControls provides. It writes the record,
 * then polls for a reply for up to ten minutes. A reply whose text before "$#$" is "yazildi" is
 * logged as sent. Any other reply, no reply at all, or an exception appends the record as one line
 * to the failed-data file and logs it through csLogger. The returnData and rData fields are
 * static, so all csHeader instances share them.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace LorbeTec
{
    /// <summary>
    /// The public fields appear in the record in the same order they are declared here, after the
    /// tag and the tip argument. TYPE defaults to "T" and NAME1 to "99" unless the caller sets
    /// them.
    /// </summary>
    class csHeader
    {
        public short POS_ID;
        public string TRANSACTION_DATE;
        public int DOC_PTR;
        public string CUSTOMER_CODE;
        public short CASHIER_ID;
        public string USER_DOC_NUMBER;
        public int TRAN_BEGIN_TIME;
        public short TRAN_DURATION;
        public short KEYING_DURATION;
        public short PAY_DURATION;
        public short NOF_LINES;
        public decimal TOTAL_QUANTITY;
        public decimal TOT_GROSS_VALUE_VAT;
        public decimal TOT_NET_VALUE;
        public decimal DOC_DISCOUNT_VAT;
        public decimal DOC_DISCOUNT;
        public decimal LINE_DISCOUNTS_VAT;
        public decimal LINE_DISCOUNTS;
        public decimal VADE_FARKI_VAT;
        public decimal VADE_FARKI;
        public decimal TOTAL_VAT;
        public decimal PAY_CASH;
        public decimal PAY_1;
        public decimal PAY_2;
        public decimal PAY_3;
        public decimal PAY_4;
        public decimal PAY_5;
        public decimal PAY_6;
        public decimal PAY_7;
        public decimal PAY_8;
        public decimal PAY_9;
        public byte STATUS;
        public byte SENT;
        public short BRANCH_CODE;
        public short TS;
        public short POS_TYPE;
        public string Z_NO;
        public int CHECK_NUM;
        public string REST_NAME;
        public string BUSINESS_DATE;
        public int CHECK_NUMISG;
        public string TYPE = "T";
        public string NAME1 = "99";
        public short TAX_PERCENT;
        public short VOID_FLAG;
        public string DATETIMESECOND;



        csLogger Logger = new csLogger();
        csControls Connect = new csControls();
        csConvert Conv = new csConvert();
        /// <summary>
        /// A single TcpClient is created with the instance. HeaderSendServer connects it, and its
        /// finally block closes it whatever the outcome.
        /// </summary>
        TcpClient clientSocket = new TcpClient();


        /// <summary>
        /// These are static, so the last reply text read by any csHeader carries over between
        /// calls. The initial values are replaced only when the loop runs or a reply arrives.
        /// </summary>
        static String returnData = "yazilamadi";
        static string rData = "okunamadi";
        /// <summary>
        /// The method sends header, not this, and tip goes verbatim into the second field. Nothing
        /// is returned to the caller: every outcome ends up only in the log or in the failed-data
        /// file.
        /// </summary>
        public void HeaderSendServer(csHeader header, string tip)
        {
            // errFlag is set to 1 once an outcome has been written. This lets the general catch
            // skip a second append when a later step throws. For example, Substring(0, 10) throws
            // on a TRANSACTION_DATE shorter than ten characters.
            short errFlag = 0;
            // reqData stays empty if building the record throws, and the catch blocks then append
            // an empty line.
            string reqData = "";

            try
            {


                // The document discount is always sent as 0. The caller's header object also keeps
                // that 0 after the call.
                header.DOC_DISCOUNT = 0;
                this.Connect.FailedDataDirectoryFileControl("Headers");
                // Numbers use ToString() with the current culture, so decimal separators follow
                // the machine settings. An empty Client promo code is sent as the literal text
                // null, and "$#$" marks the end of the record.
                reqData =
                 "H|" +
                 tip + "|" +
                 header.POS_ID.ToString() + "|" +
                 header.TRANSACTION_DATE + "|" +
                 header.DOC_PTR.ToString() + "|" +
                 header.CUSTOMER_CODE + "|" +
                 header.CASHIER_ID.ToString() + "|" +
                 header.USER_DOC_NUMBER + "|" +
                 header.TRAN_BEGIN_TIME.ToString() + "|" +
                 header.TRAN_DURATION.ToString() + "|" +
                 header.KEYING_DURATION.ToString() + "|" +
                 header.PAY_DURATION.ToString() + "|" +
                 header.NOF_LINES.ToString() + "|" +
                 header.TOTAL_QUANTITY.ToString() + "|" +
                 header.TOT_GROSS_VALUE_VAT.ToString() + "|" +
                 header.TOT_NET_VALUE.ToString() + "|" +
                 header.DOC_DISCOUNT_VAT.ToString() + "|" +
                 header.DOC_DISCOUNT.ToString() + "|" +
                 header.LINE_DISCOUNTS_VAT.ToString() + "|" +
                 header.LINE_DISCOUNTS.ToString() + "|" +
                 header.VADE_FARKI_VAT.ToString() + "|" +
                 header.VADE_FARKI.ToString() + "|" +
                 header.TOTAL_VAT.ToString() + "|" +
                 header.PAY_CASH.ToString() + "|" +
                 header.PAY_1.ToString() + "|" +
                 header.PAY_2.ToString() + "|" +
                 header.PAY_3.ToString() + "|" +
                 header.PAY_4.ToString() + "|" +
                 header.PAY_5.ToString() + "|" +
                 header.PAY_6.ToString() + "|" +
                 header.PAY_7.ToString() + "|" +
                 header.PAY_8.ToString() + "|" +
                 header.PAY_9.ToString() + "|" +
                 header.STATUS.ToString() + "|" +
                 header.SENT.ToString() + "|" +
                 header.BRANCH_CODE.ToString() + "|" +
                 header.TS.ToString() + "|" +
                 header.POS_TYPE.ToString() + "|" +
                 header.Z_NO + "|" +
                 header.CHECK_NUM.ToString() + "|" +
                 header.REST_NAME + "|" +
                 Conv.ISGshortDateFormat(header.BUSINESS_DATE) + "|" +
                 header.CHECK_NUMISG.ToString() + "|" +
                 header.TYPE + "|" +
                 header.NAME1 + "|" +
                 header.TAX_PERCENT.ToString() + "|" +
                 header.VOID_FLAG.ToString() + "|" +
                 Conv.ISGlongDateFormat(header.DATETIMESECOND)  + "|" +
                 (Client.PROMOCODE.Equals("") ? "null" : Client.PROMOCODE) + "|" +
                 (Client.PROMOCODE_ENCRYPTED.Equals("") ? "null" : Client.PROMOCODE_ENCRYPTED) + "$#$";


                csControls controls = new csControls();
                // When the connection fails, a SocketException is raised and the first catch below
                // handles it.
                clientSocket.Connect(controls.socketIP(), controls.socketPort());

                NetworkStream networkStream = clientSocket.GetStream();
                // Encoding.ASCII replaces every non-ASCII character in the strings with '?' before
                // the record is sent.
                byte[] outStream = System.Text.Encoding.ASCII.GetBytes(reqData);
                networkStream.Write(outStream, 0, outStream.Length);
                networkStream.Flush();



                // 10 * 60 * 1000 = 600000 ms. With a 100 ms sleep between empty polls, the stream
                // is checked roughly 6000 times before the loop gives up.
                int timeoutMinutes = 10;
                Timer timeoutTimer = new Timer();

                timeoutTimer.reset();

                // Right after reset(), elapsed() is near 0, so the stream is always checked at
                // least once.
                while (timeoutTimer.elapsed() < (timeoutMinutes * 60 * 1000))
                {
                    if (networkStream.DataAvailable)
                    {
                        // Only one Read is made. GetString decodes the whole buffer, so the unused
                        // bytes become trailing NUL characters, and the "$#$" cut below drops
                        // them.
                        byte[] inStream = new byte[10025];
                        networkStream.Read(inStream, 0, inStream.Length);
                        returnData = System.Text.Encoding.ASCII.GetString(inStream);

                        rData = "okundu";
                        break;
                    }
                    else
                    {
                        // rData is reset on every empty poll, so a loop that times out leaves
                        // "okunamadi" and control goes to the final else.
                        rData = "okunamadi";
                        Thread.Sleep(100);
                    }
                }



                if (rData == "okundu")
                {
                    // Example: for the reply "yazildi$#$", IndexOf gives 7 and Substring(0, 7) is
                    // "yazildi". A reply with no "$#$" makes IndexOf return -1, Substring throws
                    // ArgumentOutOfRangeException, and the general catch appends the record
                    // because errFlag is still 0.
                    if (returnData.Substring(0, returnData.IndexOf("$#$")) != "yazildi")
                    {
                        // The record is appended as one line, so the failed-data file holds one
                        // record per line in the order the sends failed.
                        StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                        sw.WriteLine(reqData);
                        sw.Close();
                        errFlag = 1;
                        Logger.ErrorLog("<H> :" + header.TRANSACTION_DATE.ToString().Substring(0, 10) + 
                                        " (Pos:" + header.POS_ID.ToString() + " ZNo:" + header.Z_NO + 
                                        " Doc:" + header.DOC_PTR.ToString() + " CheckNo:" + header.CHECK_NUM.ToString() + 
                                        ") Servera gönderilemedi. FD'ye yazildi.");

                    }
                    else if (returnData.Substring(0, returnData.IndexOf("$#$")) == "yazildi")
                    {
                        // csLogger has no other message method, so success also goes through
                        // ErrorLog, together with the full request text.
                        errFlag = 1;
                        Logger.ErrorLog("HeaderSendServer() [REQ] : " + reqData);
                        Logger.ErrorLog("<H> :" + header.TRANSACTION_DATE.ToString().Substring(0, 10) + 
                                        " (Pos:" + header.POS_ID.ToString() + " ZNo:" + header.Z_NO + 
                                        " Doc:" + header.DOC_PTR.ToString() + " CheckNo:" + header.CHECK_NUM.ToString() + 
                                        ") Servera gönderildi.");
                    }




                }
                else
                {

                    // No reply arrived within the timeout, so the record goes to the failed-data
                    // file, the same as for a rejected reply.
                    StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                    sw.WriteLine(reqData);
                    sw.Close();

                    errFlag = 1;
                    Logger.ErrorLog("<H> :" + header.TRANSACTION_DATE.ToString().Substring(0, 10) + 
                                    " (Pos:" + header.POS_ID.ToString() + " ZNo:" + header.Z_NO + 
                                    " Doc:" + header.DOC_PTR.ToString() + " CheckNo:" + header.CHECK_NUM.ToString() + 
                                    ") Servera gönderilemedi. FD'ye yazildi.");



                }
            }
            catch (SocketException)
            {
                // This catch takes socket errors, such as a failed Connect. NetworkStream.Write
                // and Read wrap socket errors in IOException, which goes to the general catch
                // instead. Here the record is appended whatever errFlag holds.
                StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                sw.WriteLine(reqData);
                sw.Close();

                errFlag = 1;
                Logger.ErrorLog("<SocketException> <H> :" + header.TRANSACTION_DATE.ToString().Substring(0, 10) + 
                                " (Pos:" + header.POS_ID.ToString() + " ZNo:" + header.Z_NO + 
                                " Doc:" + header.DOC_PTR.ToString() + " CheckNo:" + header.CHECK_NUM.ToString() + 
                                ") Servera gönderilemedi. FD'ye yazildi.");
              


            }
            catch (Exception ex)
            {
                // The append is skipped when an outcome was already recorded, so the same record
                // is not written twice.
                if (errFlag != 1)
                {
                    StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                    sw.WriteLine(reqData);
                    sw.Close();

                    Logger.ErrorLog("<Ex> <H> :" + header.TRANSACTION_DATE.ToString().Substring(0, 10) + 
                                    " (Pos:" + header.POS_ID.ToString() + " ZNo:" + header.Z_NO + 
                                    " Doc:" + header.DOC_PTR.ToString() + " CheckNo:" + header.CHECK_NUM.ToString() + 
                                    ")Servera gönderilmedi. FD'ye yazildi.");

                    Logger.ErrorLog("<Ex> csHeader.cs : HeaderSendServer() : " + ex.ToString());

                }
            }
            finally
            {
                // This runs on every path, which means the instance's TcpClient is closed after a
                // single call.
                clientSocket.Close();
            }
        }

    }
}
