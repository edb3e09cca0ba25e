    /*
     * Declares an event contract that identifies a tab only by its number.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_CancelTab.cs
    	/// </summary>
        public interface ITRX_CancelTab: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <summary>
    		/// Held as text, so formatting such as leading zeros is kept.
    		/// </summary>
    		string tabNumber { get; set; }
    
        }
    }
