/*
 * Abstract base for configured actions: it carries an ActionType, a workflow name and a
 * string-to-string parameter map. Derived classes fill these from XML and take the attribute and
 * element names from the nested constant holders.
 */
using SYROTO.NewPOS.Configuration.Core;
using System;
using System.Xml.Serialization;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Configuration.Entities
{
    public abstract class Action
    {
        internal struct Attributes
        {
            internal const string Type = "type";
            internal const string Workflow = "workflow";
            internal const string Name = "name";
            internal const string Value = "value";
        }

        internal struct Elements
        {
            internal const string Parameters = "Parameters";
        }

        internal struct Parameters
        {
            internal const string Parameter = "Parameter";
        }

        [XmlAttribute]
        public ActionType Type { get; set; }

        [XmlAttribute]
        public string Workflow { get; set; }

        /// <summary>
        /// Nothing here assigns a value, and the protected constructor is empty, so this stays null
        /// until a derived constructor sets it.
        /// </summary>
        public SerializableDictionary<string, string> WorkflowParameters { get; set; }

        protected Action()
        {
        }
    }
}
