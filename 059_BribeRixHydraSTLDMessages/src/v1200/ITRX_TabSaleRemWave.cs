    /*
     * Declares an event contract naming a tab and a wave order key, with no order payload, unlike
     * ITRX_TabSaleAddWave.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TabSaleRemWave.cs
    	/// </summary>
        public interface ITRX_TabSaleRemWave: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string tabNumber { get; set; }
    
    		string waveOrderKey { get; set; }
    
        }
    }
