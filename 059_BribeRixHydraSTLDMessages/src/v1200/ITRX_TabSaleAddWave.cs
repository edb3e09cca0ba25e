    /*
     * Declares an event contract that carries a tab number, a wave order key and a full v1000
     * order.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TabSaleAddWave.cs
    	/// </summary>
        public interface ITRX_TabSaleAddWave: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string tabNumber { get; set; }
    
    		/// <summary>
    		/// Same key field as on ITRX_TabSaleRemWave and ITRX_TransferWave.
    		/// </summary>
    		string waveOrderKey { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IOrder order { get; set; }
    
        }
    }
