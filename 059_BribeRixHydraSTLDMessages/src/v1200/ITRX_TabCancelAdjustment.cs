    /*
     * Declares an event contract that carries only a tab number.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TabCancelAdjustment.cs
    	/// </summary>
        public interface ITRX_TabCancelAdjustment: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <summary>
    		/// Held as text, matching the tab number on the other tab events.
    		/// </summary>
    		string tabNumber { get; set; }
    
        }
    }
