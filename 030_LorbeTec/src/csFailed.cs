/*
 * Retries records that earlier failed to reach the server. ReadFailedData reads FailedData.dat and
 * hands each H, L or Z line to its sender. The sender opens a TCP connection to the configured
 * server, sends the line as ASCII and waits for a reply beginning "yazildi$#$". Every record not
 * confirmed goes into FailedList, and after the pass the file is rewritten to hold exactly that
 * list, so confirmed records drop out. The senders keep the reply in rData and the static
 * returnData, which hold the result of the most recent send.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net.Sockets;

namespace LorbeTec
{
    class csFailed
    {
        public static String FailedFileDirectory = "E:\\LorbeTec";
        public static String FailedFileName = "FailedData.dat";
        /// <summary>
        /// Composed at type initialisation from the two fields above, giving
        /// E:\LorbeTec\FailedData.dat.
        /// </summary>
        public static String FailedFilePath = FailedFileDirectory + '\\' + FailedFileName;
        private csLogger Logger = new csLogger();
        private String rData = "okunamadi";
        /// <summary>
        /// Static, so the reply text is shared by every csFailed instance and outlives the call
        /// that read it.
        /// </summary>
        private static String returnData = "yazilamadi";
        /// <summary>
        /// Collects the unconfirmed lines during one ReadFailedData pass. ReadFailedData writes
        /// them back and clears the list only after a successful write.
        /// </summary>
        private List<String> FailedList = new List<String>();
        private csControls Connect = new csControls();
        private int director = 0;
        /// <summary>
        /// Set by DirectoryFileControl: 1 once FailedData.dat exists, 0 if creating it failed.
        /// </summary>
        private int file = 0;
        private int data = 0;
        private int hata = 0;
        private String line;

        /// <summary>
        /// Waits 10000 ms before starting, then ensures the file exists so the FileMode.Open below
        /// does not fail on a first run. Control records how far the open got, so the outer catch
        /// closes only what was opened.
        /// </summary>
        public void ReadFailedData()
        {
            Logger.ErrorLog(" + ReadFailedData()");

            System.Threading.Thread.Sleep(10000);

            DirectoryFileControl();
            int Control = 0;
            System.IO.Stream fs = null; StreamReader file = null;
            try
            {
                fs = System.IO.File.Open(FailedFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                Control = 1;
                file = new System.IO.StreamReader(fs);
                Control = 2;
                // Reading stops at end of file; lines of 25 characters or fewer are skipped.
                while ((line = file.ReadLine()) != null)
                {
                    if (line.Length <= 25)
                    {
                        continue;
                    }
                    try
                    {
                        // After each H, L or Z send, whatever its outcome, Failed_Start_FileRead
                        // is called on a new Client. Lines starting with any other character are
                        // not put in FailedList, like the short lines above, so the rewrite below
                        // leaves them out of the file.
                        Client send = new Client();
                        if (line.Substring(0, 1).ToString() == "H")
                        {
                            FailedHeaderSendServer(line);
                            send.Failed_Start_FileRead();
                        }
                        else if (line.Substring(0, 1).ToString() == "L")
                        {
                            FailedLinesSendServer(line);
                            send.Failed_Start_FileRead();
                        }
                        else if (line.Substring(0, 1).ToString() == "Z")
                        {
                            FailedZSendServer(line);
                            send.Failed_Start_FileRead();
                        }
                        else
                        {
                            continue;
                        }
                        data = 1;
                    }
                    catch (Exception ex)
                    {
                        Logger.ErrorLog("<Ex> While FD Read and H-L-Z Send Server.");
                        Logger.ErrorLog("<Ex> CsFaild.cs : ReadFailedData()  : " + ex.ToString());
                    }
                }
                // The reader is closed before the delete below, because this handle was opened
                // without FileShare.Delete and would block removing the file.
                file.Close();
                fs.Close();
                fs = null;
                StreamWriter writer = null;
                Int32 control = 0;
                try
                {
                    // With no pending lines, the file is deleted and DirectoryFileControl
                    // recreates it empty. Otherwise it is deleted, recreated and filled with the
                    // pending lines in their original order.
                    if (FailedList.Count == 0)
                    {
                        FileInfo Clear = new FileInfo(FailedFilePath);
                        Clear.Delete();
                        DirectoryFileControl();
                    }
                    else
                    {
                        FileInfo Clear = new FileInfo(FailedFilePath);
                        Clear.Delete();
                        Clear.CreateText().Close();

                        fs = System.IO.File.Open(FailedFilePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                        control = 1;
                        writer = new StreamWriter(fs);
                        control = 2;
                        for (int count = 0; count < FailedList.Count; ++count)
                        {
                            writer.WriteLine(FailedList[count]);
                        }
                        writer.Close();
                        fs.Close();
                        // Cleared only after the write succeeds. If writing fails, the lines stay
                        // in FailedList, and the file may hold only part of them.
                        FailedList.Clear();
                    }
                }
                catch (Exception ex)
                {
                    // control mirrors Control above, so only the stream or writer that was opened
                    // gets closed.
                    if (control == 1)
                    {
                        fs.Close();
                    }
                    else if (control == 2)
                    {
                        writer.Close();
                        fs.Close();
                    }
                    Logger.ErrorLog("<Ex> Failed listesini dosyaya yazma isleminde hata olustu.");
                    Logger.ErrorLog("<Ex> csFaild.cs : ReadFailedData() : " + ex.ToString());
                    System.Threading.Thread.Sleep(10000);
                }
                Logger.ErrorLog(" - ReadFailedData()");
            }

            catch (Exception ex)
            {
                if (Control == 1)
                {
                    fs.Close();
                }
                else if (Control == 2)
                {
                    file.Close();
                    fs.Close();
                }
                Logger.ErrorLog("<Ex> After FD Read and H-L Send Server.");
                Logger.ErrorLog("<Ex> csFaild.cs : ReadFailedData() : " + ex.ToString());
                System.Threading.Thread.Sleep(10000);
            }
        }



        /// <summary>
        /// Resends one H record. Split on '|', index 2 is the POS, 3 the first transaction time
        /// (first 10 characters), 4 the document, and 38 and 39 the Z and check numbers, so the
        /// line needs at least 40 fields. A shorter line throws before any connection is made. With
        /// dongu still 0, the general catch queues it again, so it stays in the file on every pass.
        /// </summary>
        public void FailedHeaderSendServer(String line)
        {
            int i = 0, dongu = 0;
            String Failed = ""; String PosID = ""; String FirstTransactionTime = ""; String DocumentNumber = "";
            String Zrapnumber = ""; String CheckNumber = "";
            try
            {
                DirectoryFileControl();
                Failed = line;
                string[] Split = line.Split('|');
                DocumentNumber = Split[4];
                PosID = Split[2];
                FirstTransactionTime = Split[3].Substring(0, 10);
                Zrapnumber = Split[38];
                CheckNumber = Split[39];
                TcpClient client = new TcpClient();
                csControls Con = new csControls();
                // A refused or unreachable server raises SocketException, caught below, and the
                // line is queued again.
                client.Connect(Con.socketIP(), Con.socketPort());
                NetworkStream stream = client.GetStream();
                // Encoding.ASCII turns any non-ASCII character into '?', so the server receives
                // that form of the line.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(Failed);
                stream.Write(data, 0, data.Length);
                stream.Flush();
                dongu = 1;
                int FDSendingWaitingTime = 10;
                Timer tim = new Timer();
                tim.reset();
                // Polls DataAvailable every 100 ms until tim.elapsed() reaches 10 * 60000 =
                // 600000. rData is reset to "okunamadi" on every empty poll, so it ends as
                // "okundu" only when the break after a read is taken.
                while (tim.elapsed() < FDSendingWaitingTime * 60000)
                {
                    if (stream.DataAvailable)
                    {
                        // One Read of up to 10025 bytes is taken as the whole reply. The unused
                        // rest of the buffer decodes to '\0' characters after the text, which the
                        // prefix check below ignores.
                        byte[] data1 = new byte[10025];
                        stream.Read(data1, 0, data1.Length);
                        returnData = System.Text.Encoding.ASCII.GetString(data1);
                        rData = "okundu"; i = 1;
                        break;
                    }
                    rData = "okunamadi";
                    //Stream'den Veri Gelene Kadar gecen sure
                    System.Threading.Thread.Sleep(100);
                }
                if (rData == "okundu")
                {
                    //RETURN YAZILDI
                    if (returnData.IndexOf("$#$") < 0 || returnData.Substring(0, returnData.IndexOf("$#$")) != "yazildi")
                    {
                        FailedList.Add(Failed);
                    }
                    else if (returnData.Substring(0, returnData.IndexOf("$#$")) == "yazildi")
                    {
                        i = 1;
                        Logger.ErrorLog("FailedHeaderSendServer() [REQ] : " + Failed);
                        Logger.ErrorLog("<H> " + FirstTransactionTime + " (Pos: " + PosID + " ZNo:" + Zrapnumber + " Doc: " + DocumentNumber + " CheckNo:" + CheckNumber + ") FD'den Servera gönderildi.");
                    }
                }
                else
                {
                    FailedList.Add(Failed);
                }
                client.Close();
            }
            catch (SocketException)
            {
                FailedList.Add(Failed);
            }
            catch (Exception)
            {
                if (dongu == 0)
                {
                    FailedList.Add(Failed);
                }
                if (dongu == 1 && i == 0)
                {
                    FailedList.Add(Failed);
                }
            }
        }


        /// <summary>
        /// Same resend flow as FailedHeaderSendServer for an L record, but the Z and check numbers
        /// sit at indexes 22 and 23, so the line needs at least 24 fields.
        /// </summary>
        public void FailedLinesSendServer(String line)
        {
            int i = 0, dongu = 0;
            String Failed = ""; String PosID = ""; String FirstTransactionTime = ""; String DocumentNumber = "";
            String Zrapnumber = ""; String CheckNumber = "";
            try
            {
                DirectoryFileControl();
                Failed = line;
                string[] Split = line.Split('|');
                DocumentNumber = Split[4];
                PosID = Split[2];
                FirstTransactionTime = Split[3].Substring(0, 10);
                Zrapnumber = Split[22];
                CheckNumber = Split[23];
                TcpClient client = new TcpClient();
                csControls Con = new csControls();
                client.Connect(Con.socketIP(), Con.socketPort());
                NetworkStream stream = client.GetStream();
                byte[] data = System.Text.Encoding.ASCII.GetBytes(Failed);
                stream.Write(data, 0, data.Length);
                stream.Flush();
                dongu = 1;
                int FDSendingWaitingTime = 10;
                Timer tim = new Timer();
                tim.reset();
                while (tim.elapsed() < FDSendingWaitingTime * 60000)
                {
                    if (stream.DataAvailable)
                    {
                        byte[] data1 = new byte[10025];
                        stream.Read(data1, 0, data1.Length);
                        returnData = System.Text.Encoding.ASCII.GetString(data1);
                        rData = "okundu"; i = 1;
                        break;
                    }
                    rData = "okunamadi";
                    //Stream'den Veri Gelene Kadar gecen sure
                    System.Threading.Thread.Sleep(100);
                }
                if (rData == "okundu")
                {
                    //RETURN YAZILDI
                    if (returnData.IndexOf("$#$") < 0 || returnData.Substring(0, returnData.IndexOf("$#$")) != "yazildi")
                    {
                        FailedList.Add(Failed);
                    }
                    else if (returnData.Substring(0, returnData.IndexOf("$#$")) == "yazildi")
                    {
                        i = 1;
                        Logger.ErrorLog("FailedLinesSendServer() [REQ] : " + Failed);
                        Logger.ErrorLog("<L> " + FirstTransactionTime + " (Pos: " + PosID + " ZNo:" + Zrapnumber + " Doc: " + DocumentNumber + " CheckNo:" + CheckNumber + ") FD'den Servera gönderildi.");
                    }
                }
                else
                {
                    FailedList.Add(Failed);
                }
                client.Close();
            }
            catch (SocketException)
            {
                FailedList.Add(Failed);
            }
            catch (Exception)
            {
                if (dongu == 0)
                {
                    FailedList.Add(Failed);
                }
                if (dongu == 1 && i == 0)
                {
                    FailedList.Add(Failed);
                }
            }
        }

        /// <summary>
        /// Same resend flow for a Z record. Here index 2 is the device, 3 the POS and 41 the Z
        /// number, so at least 42 fields are needed, and no transaction time is read.
        /// </summary>
        public void FailedZSendServer(String line)
        {
            int i = 0, dongu = 0;
            String Failed = ""; String PosID = ""; String DeviceID = ""; String Zrapnumber = "";
            try
            {
                DirectoryFileControl();
                Failed = line;
                string[] Split = line.Split('|');
                PosID = Split[3];
                DeviceID = Split[2];
                Zrapnumber = Split[41];
                TcpClient client = new TcpClient();
                csControls Con = new csControls();
                client.Connect(Con.socketIP(), Con.socketPort());
                NetworkStream stream = client.GetStream();
                byte[] data = System.Text.Encoding.ASCII.GetBytes(Failed);
                stream.Write(data, 0, data.Length);
                stream.Flush();
                dongu = 1;
                int FDSendingWaitingTime = 10;
                Timer tim = new Timer();
                tim.reset();
                while (tim.elapsed() < FDSendingWaitingTime * 60000)
                {
                    if (stream.DataAvailable)
                    {
                        byte[] data1 = new byte[10025];
                        stream.Read(data1, 0, data1.Length);
                        returnData = System.Text.Encoding.ASCII.GetString(data1);
                        rData = "okundu"; i = 1;
                        break;
                    }
                    rData = "okunamadi";
                    //Stream'den Veri Gelene Kadar gecen sure
                    System.Threading.Thread.Sleep(100);
                }
                if (rData == "okundu")
                {
                    //RETURN YAZILDI
                    if (returnData.IndexOf("$#$") < 0 || returnData.Substring(0, returnData.IndexOf("$#$")) != "yazildi")
                    {
                        FailedList.Add(Failed);
                    }
                    else if (returnData.Substring(0, returnData.IndexOf("$#$")) == "yazildi")
                    {
                        i = 1;
                        Logger.ErrorLog("FailedZSendServer() [REQ] : " + Failed);
                        Logger.ErrorLog("<Z>" + DeviceID + " Pos: " + PosID + " ZNo:" + Zrapnumber + " FD'den Servera gönderildi.");
                    }
                }
                else
                {
                    FailedList.Add(Failed);
                }
                client.Close();
            }
            catch (SocketException)
            {
                FailedList.Add(Failed);
            }
            catch (Exception)
            {
                if (dongu == 0)
                {
                    FailedList.Add(Failed);
                }
                if (dongu == 1 && i == 0)
                {
                    FailedList.Add(Failed);
                }
            }
        }



        /// <summary>
        /// Creates E:\LorbeTec and an empty FailedData.dat when missing, and sets the file field.
        /// Its local names shadow the static fields of the same name, so changing
        /// FailedFileDirectory or FailedFileName above does not change the path used here.
        /// </summary>
        public void DirectoryFileControl()
        {
            String FailedFileDirectory = "E:\\LorbeTec";
            String FailedFileName = "FailedData.dat";
            int DirControl = 0;
            try
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(FailedFileDirectory);
                if (dir.Exists)
                {
                    DirControl = 1;
                }
                else
                {
                    dir.Create();
                    DirControl = 1;
                }
                if (DirControl == 1)
                {
                    file = 0;
                    System.IO.FileInfo file1 = new System.IO.FileInfo(FailedFileDirectory + "\\" + FailedFileName);
                    if (file1.Exists)
                    {
                        file = 1;
                    }
                    else
                    {
                        file1.CreateText().Close();
                        file = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("<Ex> FD Icin DirectoryFileControl'de Hata.");
                Logger.ErrorLog("<Ex> csFaild.cs : DirectoryFileControl() : " + ex.ToString());
            }
        }
    }
}
