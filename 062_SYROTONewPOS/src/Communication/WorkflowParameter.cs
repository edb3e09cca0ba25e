/*
 * Holds a workflow parameter as name, value and type strings, plus a Payload object that no
 * constructor sets. The nested Property struct holds the lowercase keys "name", "value" and "type"
 * as constants.
 */
using System;

namespace SYROTO.NewPOS.Communication
{
    public class WorkflowParameter
    {
        public WorkflowParameter()
        {
        }

        public WorkflowParameter(string name, string value)
            : this()
        {
            this.Name = name;
            this.Value = value;
        }

        public WorkflowParameter(string name, string value, string type)
            : this()
        {
            this.Name = name;
            this.Value = value;
            this.Type = type;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public object Payload { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Properties retrieved from Workflow Parameter
        /// </summary>
        public struct Property
        {
            public const string Name = "name";
            public const string Value = "value";
            public const string Type = "type";
        }
    }
}
