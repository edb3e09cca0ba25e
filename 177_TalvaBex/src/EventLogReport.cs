/*
 * Holds EventLog records in an array that marshals as a fixed block of 32 structs, fills it by
 * cutting a raw byte buffer into 30-byte records, and prints every record between separator lines.
 */
namespace TalvaBex
{
    using System;
    using System.Runtime.InteropServices;
    using TalvaBex.Log;

    public struct EventLogReport
    {
        public const int MAX_LOG_SIZE = 0x20;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x20, ArraySubType=UnmanagedType.Struct)]
        public EventLog[] logs;
        public EventLogReport(int logSize = 0x20)
        {
            this.logs = new EventLog[logSize];
        }

        public static EventLogReport create(int logSize)
        {
            return new EventLogReport(logSize);
        }

        internal int parseEventLogReport(byte[] data)
        {
            // Any bytes past the last full 30-byte record are dropped: 95 bytes gives 3 records,
            // and the last 5 bytes are ignored.
            this.logs = new EventLog[data.Length / 30];
            try
            {
                for (int j = 0; j < this.logs.Length; j++)
                {
                    int index = j;
                    byte[] buffer = new byte[30];
                    Array.Copy(data, j * 30, buffer, 0, 30);
                    this.logs[index].parseData(buffer);
                }
                return 0;
            }
            catch (Exception exception)
            {
                // Records parsed before the failing one stay in logs, and the caller gets an error
                // code instead of 0.
                LogWrapper.logExeption("Error while parsing event log data", exception);
                return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
            }
        }

        public override string ToString()
        {
            // The opening line plus one line after each record frames every entry.
            string str = "****************************************\n";
            foreach (EventLog log in this.logs)
            {
                str = str + log.ToString() + "****************************************\n";
            }
            return str;
        }
    }
}
