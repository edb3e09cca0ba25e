using System;

namespace dorlaVia.exc
{
    /// <summary>
    /// Custom Exception.
    /// </summary>
    class ConverterException:Exception
    {
        public string Msg { get; set; }
        /// <summary>
        /// DEF Msg:ConverterException
        /// </summary>
        public ConverterException()
        {
            Msg = "ConverterException";
        }

        /// <summary>
        /// Custom cosntructor
        /// </summary>
        /// <param name="msg">Exc. Message</param>
        public ConverterException(string msg)
        {
            this.Msg = msg;
        }
    }
}
