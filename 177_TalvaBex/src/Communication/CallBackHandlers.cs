using System;
using System.IO;
using System.Linq;
using Encore.Log;
using TalvaBex.GMP;
using TalvaBex.GMP.TopLevelMessages;
using TalvaBex.Log;
using TalvaBex.Tlv;

namespace TalvaBex.Communication
{
    /// <summary>
    /// Handler for commands that expect no intermediate messages.
    /// </summary>
    public class NullCallBackHandler : ICallBackHandler
    {
        public static readonly NullCallBackHandler Instance = new NullCallBackHandler();

        public bool matches(UInt32 tag) { return false; }

        public void notify(Object message) { }

        public void notify() { }
    }

    /// <summary>
    /// Logs the status messages the FCU sends while a card payment runs.
    /// </summary>
    public class StatusCallbackHandler : ICallBackHandler
    {
        public string LastMessage { get; private set; }

        public bool matches(UInt32 tag)
        {
            return tag == (uint)TLV_TAG.STATUS_INFO_TAG;
        }

        public void notify(Object message)
        {
            TLVELement element = message as TLVELement;
            SimpleTLVElement status = element == null ? null : element.getChildByTag((uint)TLV_TAG.STATUS_MESSAGE_TAG) as SimpleTLVElement;
            if (status != null && status.data != null)
            {
                LastMessage = System.Text.Encoding.GetEncoding(FCUConfig.FCUConfiguration.currentEncoding).GetString(status.data);
                LogWrapper.logMessage("FCU status: " + LastMessage, LOG_LEVEL.INFO);
            }
        }

        public void notify() { }
    }

    /// <summary>
    /// Collects the file the FCU streams back for report and dump commands: each TAG_FILE_TRANSFER
    /// message carries one block (CURRENT_BLOCK of BLOCK_COUNT) whose bytes are in
    /// FILE_TRANSFER_CMD; the blocks are appended to the file in the order they come.
    /// </summary>
    public class FileCallBackHandler : ICallBackHandler
    {
        readonly string fileName;

        public FileCallBackHandler(string fileName)
        {
            this.fileName = fileName;
            string dir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllBytes(fileName, new byte[0]);
        }

        public bool matches(UInt32 tag)
        {
            return tag == (uint)TLV_TAG.TAG_FILE_TRANSFER;
        }

        public void notify(Object message)
        {
            TLVELement element = message as TLVELement;
            if (element == null)
                return;
            TLVELement block = element.getChildByTag((uint)TLV_TAG.FILE_TRANSFER_CMD);
            if (block == null)
                return;
            byte[] data = block.getDataAsByteArray();
            using (FileStream fs = new FileStream(fileName, FileMode.Append, FileAccess.Write))
                fs.Write(data, 0, data.Length);
        }

        public void notify() { }
    }
}
