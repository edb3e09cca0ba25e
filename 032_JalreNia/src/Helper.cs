/*
 * Provides the file logging and byte helpers used by the protocol classes. debug and error append
 * lines to two log files in the working directory. Each file is emptied once it passes 1,000,000
 * bytes. Both leave the latest message in POS.lastMsg. SubArray and GetTextFromArray slice
 * received datagrams, whose first 21 bytes are the POS header.
 */
using System;
using System.IO;
using System.Text;

namespace JalreNia
{
    public static class Helper
    {
        //if true, show debug log messages.
        public static bool DebugLog = true;
        
        public static void debug(String msg = "" )
        {            
            // Set even when logging is off, so POS.lastMsg always reflects the latest call.
            POS.lastMsg = msg;
            if (DebugLog)
            {
                String FileName = "SYLEDOR_WinEPTS_DEBUGMODE.txt";

                // Truncate the file ONLY if it's large. (to avoid lock).
                try
                {
                    FileInfo file = new FileInfo(FileName);
                    if (file.Length > (1000 * 1000))
                    {
                        File.WriteAllText(FileName, "");
                    }
                }
                catch (System.Exception) { }
                try
                {
                    File.AppendAllText(FileName, msg + "\r\n");
                }
                catch (System.Exception e)
                {
                    POS.lastMsg = msg + "\r\n" + e.Message + "\r\n";
                }
            }
        }

        public static void error(String msg = "" )
        {
            // Runs first because debug overwrites POS.lastMsg; the next line then puts the error
            // text back.
            debug("error occured, check SYLEDOR_WinEPTS_DLL_ERRORS.txt");
            POS.lastMsg = msg;
            String FileName = "SYLEDOR_WinEPTS_DLL_ERRORS.txt";
            try
            {
                FileInfo file = new FileInfo(FileName);
                if (file.Length > (1000 * 1000))
                {
                    File.WriteAllText(FileName, "");
                }
            }
            catch (System.Exception) { }
            String sep = "*****************************";
            try
            {                
                File.AppendAllText(FileName, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + ": \r\n" + msg + "\r\n" + sep + "\r\n");
            }
            catch (System.Exception e)
            {
                debug(msg +"\n\n" + e.Message);
            }
        }
        public static byte[] SubArray(byte[] data, int index, int length)
        {
            byte[] result = new byte[length];
            // A zero length returns an empty array without touching data, so zero-length fields
            // never index past the buffer.
            if (length != 0)
            {
                Array.Copy(data, index, result, 0, length);
            }
            return result;
        }
        public static String GetTextFromArray(byte[] buffer)
        {
            String res;
            byte[] parsed = new byte[0];
            if ( buffer.Length != 21 )
            {
                // Drops the 21-byte header and the final byte, e.g. a 30-byte buffer yields bytes
                // 21 to 28; a buffer shorter than 21 gives a negative length and throws.
                parsed = SubArray(buffer, 21, buffer.Length - 22);
            }
            // 0xA8 is MsgCode.STATUS_NOTIFY; its text length is the payload byte at offset 4 and
            // the text starts at offset 5. Anything else is decoded whole, header included.
            if ( parsed.Length >= 3 && parsed[2] == 0xA8)
            {
                short len = (short)parsed[4];
                res = Encoding.ASCII.GetString(SubArray(parsed, 5, len));
        
            }
            else
            {
                res = Encoding.ASCII.GetString(buffer);
            }
            return res;
        }
        
    }
}
