    /*
     * Declares an event contract that identifies a tab only by its number.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_PostponeTab.cs
    	/// </summary>
        public interface ITRX_PostponeTab: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <summary>
    		/// Same string form as the other tab events.
    		/// </summary>
    		string tabNumber { get; set; }
    
        }
    }
