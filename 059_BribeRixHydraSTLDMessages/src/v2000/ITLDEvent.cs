    using System;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v2000
    {
      using System;
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v2000/ITLDEvent.cs
    	/// </summary>
        public interface ITLDEvent: NServiceBus.IMessage
        {
            /// <summary>
            /// The time. Must be of the format: YYYY-MM-DD HH-mm-ss.mmm
            /// </summary>
    		string time { get; set; }
    
    		/// <summary>
    		/// Register that produced the event.
    		/// </summary>
    		string regId { get; set; }
    
    		/// <summary>
    		/// Type says how to read data; the content of data depends on it.
    		/// </summary>
    		string Type { get; set; }
    
    		/// <summary>
    		/// Event body as a string whose layout depends on Type.
    		/// </summary>
    		string data { get; set; }
    
    		/// <summary>
    		/// tld and node carry the structured log and node; unlike other events this one is a
    		/// plain NServiceBus message, not an IEvent.
    		/// </summary>
    		BribeRix.Hydra.STLD.Messages.v1000.ITLD tld { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.INode node { get; set; }
    
        }
    }
