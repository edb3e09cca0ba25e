    /*
     * Declares an event contract whose payload is a list of tax type definitions.
     */
    using System.Collections.Generic;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_TaxTable.cs
    	/// </summary>
        public interface ITRX_TaxTable: IEvent
        {
    		/// <summary>
    		/// Exposed as a mutable List, so callers can add entries in place.
    		/// </summary>
    		System.Collections.Generic.List<ITaxType> taxType { get; set; }
    
        }
    }
