using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActionLib.DataListControls {
    /// <summary>
    /// Base of the rows shown in a DataListControl. Subclasses such as GALDANEXActions' EventLogData need no
    /// XmlInclude here: DataListControl.Serialize hands the row type to XmlSerializer itself.
    /// </summary>
    public abstract class Data {

        public abstract List<String> getBindingColumnNames();
        public abstract List<String> getHeaderNames();

    }
}
