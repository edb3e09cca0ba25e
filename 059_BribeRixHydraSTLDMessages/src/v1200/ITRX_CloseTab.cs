    /*
     * Declares an event contract that carries a tab number, a tab timestamp and the tab's order,
     * reusing the v1000 order contract.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_CloseTab.cs
    	/// </summary>
        public interface ITRX_CloseTab: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string tabNumber { get; set; }
    
    		string tabTimestamp { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IOrder order { get; set; }
    
        }
    }
