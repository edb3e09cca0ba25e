    /*
     * Declares an event contract pairing a device id with a tab number, both strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_ReleaseTabNumber.cs
    	/// </summary>
        public interface ITRX_ReleaseTabNumber: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <summary>
    		/// No 1-4 range remark here, unlike ITRX_CreateTab.
    		/// </summary>
    		string deviceId { get; set; }
    
    		string tabNumber { get; set; }
    
        }
    }
