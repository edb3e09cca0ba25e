    /*
     * Declares an event contract that attaches an order, using the v1000 order contract, to a tab
     * number and a wave order key.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TabAddAdjustment.cs
    	/// </summary>
        public interface ITRX_TabAddAdjustment: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string tabNumber { get; set; }
    
    		string waveOrderKey { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IOrder order { get; set; }
    
        }
    }
