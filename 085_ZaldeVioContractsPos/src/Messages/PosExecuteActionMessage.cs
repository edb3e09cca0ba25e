/*
 * Requests an action by name under sub-topic "ExecuteAction", with a type string and
 * string-to-string parameters. The base constructor rejects a blank node name with
 * ArgumentException.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message to execute an action
    /// </summary>
    public class PosExecuteActionMessage : PosMessageBase
    {
        public const string SubTopic = "ExecuteAction";

        public PosExecuteActionMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
            // Parameters starts as an empty dictionary, so callers can add entries at once. Its
            // keys use the default case-sensitive comparer, so "Id" and "id" are separate entries.
            Parameters = new Dictionary<string, string>();
        }

        public string Action
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public Dictionary<string, string> Parameters
        {
            get;
            set;
        }
    }
}
