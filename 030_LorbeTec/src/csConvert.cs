using System;

namespace LorbeTec
{
    /// <summary>
    /// Date texts in the server's (ISG) form, yyyy-MM-dd and yyyy-MM-dd HH:mm:ss, the form the Z
    /// report already uses for its business date.
    /// </summary>
    class csConvert
    {
        /// <summary>
        /// "MM.dd.yyyy HH:mm:ss" (TarihConvert's form) to "yyyy-MM-dd".
        /// </summary>
        public string ISGshortDateFormat(string tarih)
        {
            return tarih.Substring(6, 4) + "-" + tarih.Substring(0, 2) + "-" + tarih.Substring(3, 2);
        }

        /// <summary>
        /// The journal's "yyyyMMddHHmmss" to "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public string ISGlongDateFormat(string tarih)
        {
            return tarih.Substring(0, 4) + "-" + tarih.Substring(4, 2) + "-" + tarih.Substring(6, 2) + " " +
                   tarih.Substring(8, 2) + ":" + tarih.Substring(10, 2) + ":" + tarih.Substring(12, 2);
        }
    }
}
