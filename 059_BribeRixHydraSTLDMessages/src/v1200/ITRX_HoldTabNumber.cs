    /*
     * Declares an event contract pairing a device id, tab number and tab timestamp.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_HoldTabNumber.cs
    	/// </summary>
        public interface ITRX_HoldTabNumber: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <summary>
    		/// Unlike ITRX_CreateTab.deviceId, no 1-4 range remark is given here.
    		/// </summary>
    		string deviceId { get; set; }
    
    		string tabNumber { get; set; }
    
    		string tabTimestamp { get; set; }
    
        }
    }
