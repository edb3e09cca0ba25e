/*
 * A serializable reply to the test script dialog, naming a function and giving the chosen command.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript
{
    [Serializable]
    [DataContract]
    public class TestScriptDialogResponse
    {
        [DataMember]
        public string FunctionName { get; set; }

        [DataMember]
        public BasicDialogCommand Command { get; set; }
    }
}
