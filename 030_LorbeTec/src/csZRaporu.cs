using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace LorbeTec
{
    /// <summary>
    /// Holds one Z report (end of day) read from the journal; ZRaporuSendServer turns it into a
    /// single pipe-delimited "Z" record and sends it to the server. Field order is the one csFailed
    /// reads back: device serial at 2, POS id at 3, Z number at 41.
    /// </summary>
    class csZRaporu
    {
        public string BRANCH_CODE;
        public string SERI_NO;
        public string POS_ID;
        public string DATE;
        public string BUSINESSDATE;
        public string KDVORANI_1;
        public string KDVTUTARI_1;
        public string KDVMATRAHI_1;
        public string KDVORANI_2;
        public string KDVTUTARI_2;
        public string KDVMATRAHI_2;
        public string KDVORANI_3;
        public string KDVTUTARI_3;
        public string KDVMATRAHI_3;
        public string KDVORANI_4;
        public string KDVTUTARI_4;
        public string KDVMATRAHI_4;
        public string KDVORANI_5;
        public string KDVTUTARI_5;
        public string KDVMATRAHI_5;
        public string KDVORANI_6;
        public string KDVTUTARI_6;
        public string KDVMATRAHI_6;
        public string KDVORANI_7;
        public string KDVTUTARI_7;
        public string KDVMATRAHI_7;
        public string KDVORANI_8;
        public string KDVTUTARI_8;
        public string KDVMATRAHI_8;
        public string IPTAL_FIS_SAYISI;
        public string IPTAL_FIS_TUTARI;
        public string IPTAL_MAL_TUTARI;
        public string INDIRIM_TUTARI;
        public string NAKIT;
        public string KREDI_KARTI;
        public string DIGER_ODEMELER;
        public string EKIP_YEMEGI_ADEDI;
        public string EKIP_YEMEGI_TOPLAM;
        public string SATIS_FIS_SAYISI;
        public string RECEIPTNUMBER;
        public string Z_NO;
        public string Z_TUTARI;
        public string Z_KDV_TUTARI;
        public string CUMTOTAL;
        public string CUMVATTOTAL;
        public string HM_VALUE;
        public string RESTNAME;

        csLogger Logger = new csLogger();
        csControls Connect = new csControls();
        TcpClient clientSocket = new TcpClient();

        static String returnData = "yazilamadi";
        static string rData = "okunamadi";

        /// <summary>
        /// Any unconfirmed report is appended to FailedData.dat as the exact request string, so it
        /// can be resent unchanged later.
        /// </summary>
        public void ZRaporuSendServer(csZRaporu z)
        {
            short errFlag = 0;
            string reqData = "";

            try
            {
                this.Connect.FailedDataDirectoryFileControl("ZRaporu");
                reqData =
                 "Z|" +
                 z.BRANCH_CODE + "|" +
                 z.SERI_NO + "|" +
                 z.POS_ID + "|" +
                 z.DATE + "|" +
                 z.BUSINESSDATE + "|" +
                 z.KDVORANI_1 + "|" +
                 z.KDVTUTARI_1 + "|" +
                 z.KDVMATRAHI_1 + "|" +
                 z.KDVORANI_2 + "|" +
                 z.KDVTUTARI_2 + "|" +
                 z.KDVMATRAHI_2 + "|" +
                 z.KDVORANI_3 + "|" +
                 z.KDVTUTARI_3 + "|" +
                 z.KDVMATRAHI_3 + "|" +
                 z.KDVORANI_4 + "|" +
                 z.KDVTUTARI_4 + "|" +
                 z.KDVMATRAHI_4 + "|" +
                 z.KDVORANI_5 + "|" +
                 z.KDVTUTARI_5 + "|" +
                 z.KDVMATRAHI_5 + "|" +
                 z.KDVORANI_6 + "|" +
                 z.KDVTUTARI_6 + "|" +
                 z.KDVMATRAHI_6 + "|" +
                 z.KDVORANI_7 + "|" +
                 z.KDVTUTARI_7 + "|" +
                 z.KDVMATRAHI_7 + "|" +
                 z.KDVORANI_8 + "|" +
                 z.KDVTUTARI_8 + "|" +
                 z.KDVMATRAHI_8 + "|" +
                 z.IPTAL_FIS_SAYISI + "|" +
                 z.IPTAL_FIS_TUTARI + "|" +
                 z.IPTAL_MAL_TUTARI + "|" +
                 z.INDIRIM_TUTARI + "|" +
                 z.NAKIT + "|" +
                 z.KREDI_KARTI + "|" +
                 z.DIGER_ODEMELER + "|" +
                 z.EKIP_YEMEGI_ADEDI + "|" +
                 z.EKIP_YEMEGI_TOPLAM + "|" +
                 z.SATIS_FIS_SAYISI + "|" +
                 z.RECEIPTNUMBER + "|" +
                 z.Z_NO + "|" +
                 z.Z_TUTARI + "|" +
                 z.Z_KDV_TUTARI + "|" +
                 z.CUMTOTAL + "|" +
                 z.CUMVATTOTAL + "|" +
                 z.HM_VALUE + "|" +
                 z.RESTNAME + "$#$";

                csControls controls = new csControls();
                clientSocket.Connect(controls.socketIP(), controls.socketPort());

                NetworkStream networkStream = clientSocket.GetStream();
                byte[] outStream = System.Text.Encoding.ASCII.GetBytes(reqData);
                networkStream.Write(outStream, 0, outStream.Length);
                networkStream.Flush();

                int timeoutMinutes = 10;
                Timer timeoutTimer = new Timer();
                timeoutTimer.reset();

                while (timeoutTimer.elapsed() < (timeoutMinutes * 60 * 1000))
                {
                    if (networkStream.DataAvailable)
                    {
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

                if (rData == "okundu" && returnData.Substring(0, returnData.IndexOf("$#$")) == "yazildi")
                {
                    errFlag = 1;
                    Logger.ErrorLog("ZRaporuSendServer() [REQ] : " + reqData);
                    Logger.ErrorLog("<Z>" + z.SERI_NO + " Pos: " + z.POS_ID + " ZNo:" + z.Z_NO + " Servera gönderildi.");
                }
                else
                {
                    StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                    sw.WriteLine(reqData);
                    sw.Close();
                    errFlag = 1;
                    Logger.ErrorLog("<Z>" + z.SERI_NO + " Pos: " + z.POS_ID + " ZNo:" + z.Z_NO + " Servera gönderilemedi. FD'ye yazildi.");
                }
            }
            catch (Exception ex)
            {
                if (errFlag != 1)
                {
                    StreamWriter sw = System.IO.File.AppendText(@"E:\LorbeTec\FailedData.dat");
                    sw.WriteLine(reqData);
                    sw.Close();
                    Logger.ErrorLog("<Ex> <Z>" + z.SERI_NO + " Pos: " + z.POS_ID + " ZNo:" + z.Z_NO + " Servera gönderilemedi. FD'ye yazildi.");
                    Logger.ErrorLog("<Ex> csZRaporu.cs : ZRaporuSendServer() : " + ex.ToString());
                }
            }
            finally
            {
                clientSocket.Close();
            }
        }
    }
}
