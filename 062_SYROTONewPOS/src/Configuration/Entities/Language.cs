/*
 * Reads one locale's product names from XML: the locale code comes from an attribute, and each
 * ProductName child becomes a Name holding a product code and several translated name variants. A
 * malformed ProductName is logged rather than thrown, so loading a language keeps going past a bad
 * entry. Clone gives a copy whose list and Name objects are separate from the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Common;
namespace SYROTO.NewPOS.Configuration.Entities
{
    public class Language : ICloneable
    {
        public class Name : ICloneable
        {
            /// <summary>
            /// Clone uses this constructor and then fills every property itself.
            /// </summary>
            private Name() { }
            public Name(XElement element) {
                try
                {
                    var codeElement = element.Element("ProductCode");
                    var shortElement = element.Element("ShortName");
                    var longElement = element.Element("LongName");
                    var csoLongElement = element.Element("CSOName");
                    var dtLongElement = element.Element("DTName");

                    // A missing ProductCode stays null, while a missing name element gives an
                    // empty string. Names that are present pass through
                    // FormatHelper.TranslateSymbols first.
                    ProductCode = codeElement != null ? codeElement.Value : null;
                    ShortName = shortElement != null ? FormatHelper.TranslateSymbols(shortElement.Value) : string.Empty;
                    LongName = longElement != null ? FormatHelper.TranslateSymbols(longElement.Value) : string.Empty;
                    CSOName = csoLongElement != null ? FormatHelper.TranslateSymbols(csoLongElement.Value) : string.Empty;
                    DTName = dtLongElement != null ? FormatHelper.TranslateSymbols(dtLongElement.Value) : string.Empty;
                }
                catch (Exception)
                {
                    // The error is logged and not rethrown. The Name keeps whatever properties
                    // were set before the failure, and the rest stay null.
                    LogHelper.Log.WarnFormat("Error parsing product name from names-db for:\n{0}", element.ToString(), LogEventID.EventID.ProductNameParseError);
                }
            }

            public string ProductCode { get; set; }
            public string ShortName { get; set; }
            public string LongName { get; set; }
            public string CSOName { get; set; }
            public string DTName { get; set; }

            public object Clone()
            {
                return new Name()
                {
                    ProductCode = ProductCode,
                    ShortName = ShortName,
                    LongName = LongName,
                    CSOName = CSOName,
                    DTName = DTName
                };
            }
        }

        private Language() {}

        public Language( XElement element ) {
            Locale = XmlHelper.GetAttributeValue(element, "code", (string)null);

            // Elements takes only direct ProductName children. Name's constructor does not
            // rethrow, so one bad entry does not stop the list from being built.
            Names = new List<Name>(from p in element.Elements("ProductName")
                                        select new Name( p )
            );
        }

        public string Locale { get; set; }
        public List<Name> Names { get; set; } 

        /// <summary>
        /// Names must be non-null here. Each Name is cloned, so changing an entry in the copy does
        /// not touch this language.
        /// </summary>
        public object Clone()
        {
            return new Language()
            {
                Locale = Locale,
                Names = new List<Name>(from p in Names
                                       select (Name)(p.Clone()))
            };
        }
    }
}
