using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using TalvaBex.Log;

namespace TalvaBex.Error
{
    /// <summary>
    /// One entry of the error file: the FCU code (hex), a short id, a message and what to do.
    /// </summary>
    public class ErrorDetail
    {
        [XmlAttribute("code")]
        public string Code { get; set; }
        [XmlAttribute("id")]
        public string Id { get; set; }
        [XmlAttribute("message")]
        public string Message { get; set; }
        [XmlText]
        public string Detail { get; set; }
    }

    public class UnknownErrorException : Exception
    {
        public UnknownErrorException(int error) : base("Unknown error code " + error.ToString("X")) { }
    }

    /// <summary>
    /// The error table read from the configured error file
    /// (&lt;errors&gt;&lt;error code="0100" id="..." message="..."&gt;detail&lt;/error&gt;...&lt;/errors&gt;).
    /// </summary>
    [XmlRoot("errors")]
    public class ErrorInfo
    {
        [XmlElement("error")]
        public List<ErrorDetail> Errors = new List<ErrorDetail>();

        static ErrorInfo _instance = new ErrorInfo();

        /// <summary>
        /// Loads the table; a missing or unreadable file leaves an empty table and is logged.
        /// </summary>
        public static void deserializeSafe(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    LogWrapper.logError("Error file not found: " + fileName);
                    return;
                }
                using (FileStream fs = File.OpenRead(fileName))
                    _instance = (ErrorInfo)new XmlSerializer(typeof(ErrorInfo)).Deserialize(fs);
            }
            catch (Exception e)
            {
                LogWrapper.logExeption("Cannot read error file " + fileName, e);
            }
        }

        public static ErrorDetail getErrorDetail(int error)
        {
            foreach (ErrorDetail d in _instance.Errors)
            {
                int code;
                if (d.Code != null && int.TryParse(d.Code.Replace("0x", ""), NumberStyles.HexNumber, null, out code) && code == error)
                    return d;
            }
            throw new UnknownErrorException(error);
        }
    }
}
