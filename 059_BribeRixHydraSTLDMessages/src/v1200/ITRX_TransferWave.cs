    /*
     * Declares an event contract that names a source tab, a target tab and a wave order key, all
     * as strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_TransferWave.cs
    	/// </summary>
        public interface ITRX_TransferWave: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string fromTabNumber { get; set; }
    
    		string toTabNumber { get; set; }
    
    		string waveOrderKey { get; set; }
    
        }
    }
