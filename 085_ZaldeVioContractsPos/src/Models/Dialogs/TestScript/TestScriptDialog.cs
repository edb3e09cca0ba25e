/*
 * A serializable record of a script run: the file path, the result text, the name of the executed
 * function and whether execution succeeded.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript
{
    [Serializable]
    [DataContract]
    public class TestScriptDialog
    {
        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string ScriptResult { get; set; }

        [DataMember]
        public string FunctionNameExecuted { get; set; }

        [DataMember]
        public bool WasScriptExecutionSucceed { get; set; }
    }
}
