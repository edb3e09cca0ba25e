/*
 * Holds one transaction line's fields and sends them as a pipe-delimited ASCII record tagged "L|"
 * and ending in "$#$". It follows the same steps as the header sender: connect, write, poll for up
 * to ten minutes, then check the reply. A reply whose text before "$#$" is "yazildi" is logged as
 * sent. Otherwise the record is appended to the failed-data file and logged. Unlike the header,
 * the promo codes come from the line's own fields, and the reply state belongs to each instance
 * instead of being shared.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Threading;


namespace LorbeTec
{
    /// <summary>
    /// The fields appear in the record in declaration order, after the tag and the tip argument.
    /// TYPE defaults to "M" and NAME1 to "99".
    /// </summary>
    class csLine
    {
        public short POS_ID;
        public string TRANSACTION_DATE;
        public int DOC_PTR;
        public short LINE_NUMBER;
        public string STOCK_CODE;
        public string SUBST_CODE;
        public int TRAN_BEGIN_TIME;
        public byte PAGE_NUMBER;
        public decimal QUANTITY;
        public decimal TRANSACTION_VALUE;
        public decimal VAT_PERCENT;
        public decimal TOTAL_DISCOUNT;
        public decimal LINE_DISCOUNT;
        public byte STATUS;
        public string DRINK;
        public decimal DRINK_VALUE;
        public decimal DRINK_VAT;
        public short BRANCH_CODE;
        public short TS;
        public short POS_TYPE;
        public string Z_NO;
        public int CHECK_NUM;
        public string REST_NAME;
        public string BUSINESS_DATE;
        public int CHECK_NUMISG;
        public string TYPE = "M";
        public string NAME1 = "99";
        public short TAX_PERCENT;
        public short VOID_FLAG;
        public string DATETIMESECOND;

        /// <summary>
        /// These are empty by default, and an empty value is sent as the literal text null.
        /// </summary>
        public string PROMOCODE = "";
        public string PROMOCODE_ENCRYPTED = "";

        TcpClient clientSocket = new TcpClient();
        csLogger Logger = new csLogger();
        csControls Connect = new csControls();
        csConvert Conv = new csConvert();

        /// <summary>
        /// This reply state belongs to each instance. rData's initial value is always overwritten,
        /// because the polling loop runs at least once.
        /// </summary>
        String returnData = "yazilamadi";
        String rData = "okundu";

        /// <summary>
        /// The method sends line, not this, and puts tip verbatim in the second field. The result
        /// is visible only in the log or in the failed-data file.
        /// </summary>
        public void LinesSendServer(csLine line, string tip)
        {
            // errFlag is set to 1 once an outcome is written, so the general catch does not append
            // the same record again.
            short errFlag = 0;
            string reqData = "";
            try
            {
                this.Connect.FailedDataDirectoryFileControl("Lines");
                // Unlike the header sender, no field is overwritten before formatting, and
                // decimals follow the current culture's separators.
                reqData =  "L|" +
                 tip + "|" +
                 line.POS_ID.ToString() + "|" +
                 line.TRANSACTION_DATE + "|" +
                 line.DOC_PTR.ToString() + "|" +
                 line.LINE_NUMBER.ToString() + "|" +
                 line.STOCK_CODE + "|" +
                 line.SUBST_CODE + "|" +
                 line.TRAN_BEGIN_TIME.ToString() + "|" +
                 line.PAGE_NUMBER.ToString() + "|" +
                 line.QUANTITY.ToString() + "|" +
                 line.TRANSACTION_VALUE.ToString() + "|" +
                 line.VAT_PERCENT.ToString() + "|" +
                 line.TOTAL_DISCOUNT.ToString() + "|" +
                 line.LINE_DISCOUNT.ToString() + "|" +
                 line.STATUS.ToString() + "|" +
                 line.DRINK + "|" +
                 line.DRINK_VALUE.ToString() + "|" +
                 line.DRINK_VAT.ToString() + "|" +
                 line.BRANCH_CODE.ToString() + "|" +
                 line.TS.ToString() + "|" +
                 line.POS_TYPE.ToString() + "|" +
                 line.Z_NO + "|" +
                 line.CHECK_NUM.ToString() + "|" +
                 line.REST_NAME + "|" +
                 Conv.ISGshortDateFormat(line.BUSINESS_DATE) + "|" +
                 line.CHECK_NUMISG.ToString() + "|" +
                 line.TYPE + "|" +
                 line.NAME1 + "|" +
                 line.TAX_PERCENT.ToString() + "|" +
                 line.VOID_FLAG.ToString() + "|" +
                 Conv.ISGlongDateFormat(line.DATETIMESECOND) + "|" +
                 (line.PROMOCODE.Equals("") ? "null" : line.PROMOCODE) + "|" +
                 (line.PROMOCODE_ENCRYPTED.Equals("") ? "null" : line.PROMOCODE_ENCRYPTED) + "$#$";


            // Despite the outdented layout, everything from here to the final else runs inside the
            // try. A SocketException from Connect therefore reaches the catch below.
            csControls controls = new csControls();
            clientSocket.Connect(controls.socketIP(), controls.socketPort());

            NetworkStream networkStream = clientSocket.GetStream();
            byte[] outStream = System.Text.Encoding.ASCII.GetBytes(reqData);
            networkStream.Write(outStream, 0, outStream.Length);
            networkStream.Flush();

            int timeoutMinutes = 10;
            Timer timeoutTimer = new Timer();

            timeoutTimer.reset();

            // The loop runs for up to 600000 ms, checking every 100 ms, and the first check
            // happens at once.
            while (timeoutTimer.elapsed() < (timeoutMinutes * 60 * 1000))
            {
                if (networkStream.DataAvailable)
                {
                    // A single Read decodes the whole 10025-byte buffer, and the "$#$" cut below
                    // removes the trailing NUL characters.
                    byte[] inStream = new byte[10025];
                    networkStream.Read(inStream, 0, inStream.Length);
                    returnData = System.Text.Encoding.ASCII.GetString(inStream);

                    rData = "okundu";

                    break;
                }
                else
                {
                    rData = "okunamadi";
                    Thread.Sleep(100);
                }
            }


            if (rData == "okundu")
            {
                // Example: the reply "yazildi$#$" gives Substring(0, 7), which is "yazildi". A
                // reply with no "$#$" makes Substring(0, -1) throw, and the general catch then
                // appends the record.
                if (returnData.Substring(0, returnData.IndexOf("$#$")) != "yazildi")
                {
                    StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                    sw.WriteLine(reqData);
                    sw.Close();

                    errFlag = 1;

                    Logger.ErrorLog("<L> :" + line.TRANSACTION_DATE.ToString().Substring(0, 10) + " (Pos:" + line.POS_ID.ToString() + " ZNo:" + line.Z_NO + " Doc:" + line.DOC_PTR.ToString() + " CheckNo:" + line.CHECK_NUM.ToString() + ") Servera gonderilemedi. FD'ye yazildi");

                }
                else if (returnData.Substring(0, returnData.IndexOf("$#$")) == "yazildi")
                {
                    // On success, only the summary line is logged, not the full request as the
                    // header sender does.
                    errFlag = 1;
                    Logger.ErrorLog("<L> :" + line.TRANSACTION_DATE.ToString().Substring(0, 10) + " (Pos:" + line.POS_ID.ToString() + " ZNo:" + line.Z_NO + " Doc:" + line.DOC_PTR.ToString() + " CheckNo:" + line.CHECK_NUM.ToString() + ") Servera gonderildi.");
                }
            }
            else
            {
                // The timeout expired with nothing to read, so the record is appended to the
                // failed-data file.
                StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                sw.WriteLine(reqData);
                sw.Close();

                errFlag = 1;
                Logger.ErrorLog("<L> :" + line.TRANSACTION_DATE.ToString().Substring(0, 10) + " (Pos:" + line.POS_ID.ToString() + " ZNo:" + line.Z_NO + " Doc:" + line.DOC_PTR.ToString() + " CheckNo:" + line.CHECK_NUM.ToString() + ") Servera gonderilemdi. FD'ye yazildi.");

            }




            }
            catch (SocketException sx)
            {
                // This catch logs the exception message after the summary. Stream errors arrive as
                // IOException in the general catch instead.
                StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                sw.WriteLine(reqData);
                sw.Close();

                errFlag = 1;
                Logger.ErrorLog("<SocketException> <L> :" + line.TRANSACTION_DATE.ToString().Substring(0, 10) + " (Pos:" + line.POS_ID.ToString() + " ZNo:" + line.Z_NO + " Doc:" + line.DOC_PTR.ToString() + " CheckNo:" + line.CHECK_NUM.ToString() + ") Servera gonderilemedi. FD'ye yazildi.");
                Logger.ErrorLog(sx.Message);

            }
            catch (Exception ex)
            {
                // This path logs no exception details, only the summary line.
                if (errFlag != 1)
                {
                    StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                    sw.WriteLine(reqData);
                    sw.Close();
                    Logger.ErrorLog("<Ex> <L> :" + line.TRANSACTION_DATE.ToString().Substring(0, 10) + " (Pos:" + line.POS_ID.ToString() + " ZNo:" + line.Z_NO + " Doc:" + line.DOC_PTR.ToString() + " CheckNo:" + line.CHECK_NUM.ToString() + ") Servera gonderilemedi. FD'ye yazildi.");
                }
            }
            finally
            {
                // The client is closed on every path, so each instance's TcpClient serves a single
                // send.
                clientSocket.Close();
            }
        }
    }
}
