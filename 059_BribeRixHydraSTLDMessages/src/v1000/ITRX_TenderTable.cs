    /*
     * Declares an event contract whose payload is a list of tender type definitions.
     */
    using System.Collections.Generic;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_TenderTable.cs
    	/// </summary>
        public interface ITRX_TenderTable: IEvent
        {
    		/// <summary>
    		/// Exposed as a mutable List, so callers can add entries in place.
    		/// </summary>
    		System.Collections.Generic.List<ITenderType> tenderType { get; set; }
    
        }
    }
