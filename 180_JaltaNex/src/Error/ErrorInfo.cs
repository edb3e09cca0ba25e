/*
 * Loads the error table from an XML file into a singleton and maps numeric result codes to
 * ErrorDetail entries. deserializeSafe builds a complete new instance and swaps it in only after
 * every code is parsed, so a failure anywhere leaves the previous table in use. getErrorDetail
 * then answers lookups, falling back to a generated entry for unknown codes.
 */
using Encore.Log;
using JaltaNex.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace JaltaNex.Error
{
    [XmlType(AnonymousType = true)]
    public class ErrorInfo
    {
        
        private static ErrorInfo _instance;
        public static ErrorInfo Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ErrorInfo();
                return _instance;
            }
        }

        ErrorDetail[] _errors;
        Dictionary<int, ErrorDetail> errorDict = new Dictionary<int, ErrorDetail>();


        [XmlElement("Error")]
        public ErrorDetail[] errors
        {
            get { return _errors; }
            set { _errors = value; }
        }

        internal static void deserializeSafe(string ErrorFile)
        {
            try
            {
                LogManager.Instance.logMsg(LOG_LEVEL.LOG_LL_DEBUG, "Starting deserialize:" + ErrorFile);
                XmlSerializer xs = new XmlSerializer(typeof(ErrorInfo));

                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so the reader does not fetch external
                // entities.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                ErrorInfo err;
                using (FileStream fs = new FileStream(ErrorFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (XmlReader reader = XmlReader.Create(fs, settings))
                {
                    err = (ErrorInfo)xs.Deserialize(reader);
                }
                foreach (ErrorDetail d in err.errors)
                {
                    // Codes are parsed as hex, so "1A" maps to 26; an unparseable code throws and
                    // aborts the whole load.
                    int error_code = Int32.Parse(d.Code, System.Globalization.NumberStyles.HexNumber);
                    // With duplicate codes, the first entry wins.
                    if (!err.errorDict.ContainsKey(error_code))
                        err.errorDict.Add(error_code, d);
                }
                _instance = err;
                LogManager.Instance.logMsg(LOG_LEVEL.LOG_LL_DEBUG, "finished deserialize:" + ErrorFile);
            }
            catch(Exception e)
            {
                LogManager.Instance.logExeption(LOG_LEVEL.LOG_LL_ERROR, "Error on deserialization of errors", e);
            }
            
        }

        internal static ErrorDetail getErrorDetail(int result)
        {
            if (Instance.errorDict.ContainsKey(result))
            {
                return Instance.errorDict[result];
            }
            else
                return new ErrorDetail { Code = result.ToString("X") };
        }
    }
}
