    /*
     * Declares an event contract that carries a tab number, timestamp and status, all strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TotalTab.cs
    	/// </summary>
        public interface ITRX_TotalTab: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string tabNumber { get; set; }
    
    		string tabTimestamp { get; set; }
    
    		/// <summary>
    		/// Free text; no set of allowed status values is given here.
    		/// </summary>
    		string tabStatus { get; set; }
    
        }
    }
