    /*
     * Declares an event contract that reports a list of order entries, each shaped by
     * IOrderNotRecalled from the same namespace.
     */
    using System.Collections.Generic;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1100
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1100/ITRX_OrderNotRecalled.cs
    	/// </summary>
        public interface ITRX_OrderNotRecalled: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <summary>
    		/// A mutable List of those entries.
    		/// </summary>
    		System.Collections.Generic.List<IOrderNotRecalled> orderNotRecalled { get; set; }
    
        }
    }
