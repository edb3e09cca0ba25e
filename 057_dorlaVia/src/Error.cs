/*
 * COM-visible holder for the last error code and message. A new instance starts at
 * Definitions.EC_Success with the text "EC_SUCCESS". The properties only store and return values,
 * so callers must set the code and the message together to keep them consistent.
 */
using System;

namespace dorlaVia
{
    [System.Runtime.InteropServices.Guid("EEAC9C91-1CB9-413F-B0DB-C86A1000A75E")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Error
    {

        private int lastErrorCode;
        private string lastErrorMsg;
        public int LastErrorCode
        {
            get
            {
                return lastErrorCode;
            }
            set { lastErrorCode = value; }
        }

        public string LastErrorMsg
        {
            get
            {
                return lastErrorMsg;
            }

            set { lastErrorMsg = value; }


        }

        public Error()
        {

            lastErrorCode = Definitions.EC_Success;
            lastErrorMsg = "EC_SUCCESS";

        }



    }
}
