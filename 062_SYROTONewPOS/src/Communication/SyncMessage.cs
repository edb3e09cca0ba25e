using System;
using System.Collections.Generic;

namespace SYROTO.NewPOS.Communication
{
	/// <summary>
	/// A SyncMessage is used to Sync data between the Counter and the C3 in case there is a discrepancy in data
	/// </summary>
	public sealed class SyncMessage
	{
		public SyncMessage(){
			// Parameters starts as an empty list, so callers can add to it without a null check.
			Parameters = new List<WorkflowParameter>();
		}
        /// <summary>
        /// A Unique identifier for the Sync Message
        /// </summary>
        public String ID { get; set; }
		
        /// <summary>
        /// Specifies the Type of Sync Message
        /// </summary>
        public SyncMessageType Type { get; set; }

        /// <summary>
        /// A List of Parameters
        /// </summary>
        public List<WorkflowParameter> Parameters { get; set; }
	}
}
