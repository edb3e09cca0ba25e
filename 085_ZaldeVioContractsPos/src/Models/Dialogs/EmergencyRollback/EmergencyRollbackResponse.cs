/*
 * A serializable reply to the emergency rollback dialog, giving the chosen command and whether it
 * timed out.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback
{
    [Serializable]
    [DataContract]
    public class EmergencyRollbackResponse
    {
        [DataMember]
        public bool Timeout { get; set; }

        [DataMember]
        public EmergencyRollbackCommand Command { get; set; }
    }
}
