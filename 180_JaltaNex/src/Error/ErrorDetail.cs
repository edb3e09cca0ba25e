/*
 * Serializable record of one error entry, read from XML elements named Error, holding an ID, a
 * code, a message and a detail text.
 */
using System;
using System.Xml.Serialization;
using Encore.Log;
using JaltaNex.Log;


namespace JaltaNex.Error
{
    [Serializable]
    [XmlRoot("Error")]
    public class ErrorDetail
    {
        private string _Id;
        private string _Code;
        private string _Message;
        private string _Detail;

        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }
        public string Code
        {
            get
            {
                return _Code;
            }
            set
            {
                _Code = value;
            }
        }
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
            }
        }
        public string Detail
        {
            get
            {
                return _Detail;
            }
            set
            {
                _Detail = value;
            }
        }

        public ErrorDetail()
        {
            // XmlSerializer calls this constructor before setting elements, so any field the XML
            // omits keeps the translated placeholder; ErrorInfo.getErrorDetail relies on the same
            // defaults for codes it does not know.
            this.Detail = this.Message = this.Code = this.Id = StringGenerator.translateString("#unknown");
        }
    }
}
