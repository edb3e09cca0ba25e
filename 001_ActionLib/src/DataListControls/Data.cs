using GALDANEXActions.EventLog;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ActionLib.DataListControls {
    /// <summary>
    /// XmlInclude lets XmlSerializer handle EventLogData wherever a Data reference is serialized.
    /// </summary>
    [XmlInclude(typeof(EventLogData))]
    public abstract class Data {

        public abstract List<String> getBindingColumnNames();
        public abstract List<String> getHeaderNames();

    }
}
