/*
 * Keeps one ZInfo record as XML at Definitions.ZInfoPath: serialize writes it and deserialize
 * reads it back. A failed read yields null, while a failed write reaches the caller.
 */
using System;
using System.Xml.Serialization;

namespace dorlaVia
{
    [Serializable()]
    public class ZInfo
    {
        /// <summary>
        /// XmlSerializer writes these public fields as elements and relies on the implicit public
        /// parameterless constructor.
        /// </summary>
        public int ZNo;
        public long Cumulative_Z_Sales ;
        public long Cumulative_Z_Vat ;

        public static ZInfo deserialize()
        {
            try
            {
                // FileMode.Open throws when the file is absent; the catch turns that, like any
                // parse error, into null.
                using (System.IO.FileStream fstream = new System.IO.FileStream(Definitions.ZInfoPath, System.IO.FileMode.Open))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(ZInfo));
                    return (ZInfo)serializer.Deserialize(fstream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void serialize(ZInfo obj)
        {
            try
            {
                // FileMode.Create makes the file or truncates an existing one, replacing the
                // previous record.
                using (System.IO.FileStream fstream = new System.IO.FileStream(Definitions.ZInfoPath, System.IO.FileMode.Create))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(ZInfo));
                    serializer.Serialize(fstream, obj);
                }
            }
            catch (Exception)
            {
                // Bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }
    }
}
