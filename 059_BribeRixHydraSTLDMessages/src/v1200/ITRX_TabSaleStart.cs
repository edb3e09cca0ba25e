    /*
     * Declares an event contract that pairs a tab number with a start timestamp, both held as
     * strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TabSaleStart.cs
    	/// </summary>
        public interface ITRX_TabSaleStart: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string tabNumber { get; set; }
    
    		string startTimestamp { get; set; }
    
        }
    }
