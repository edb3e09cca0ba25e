    /*
     * Declares an event contract describing a tab for a device, with tab number, name, room number
     * and timestamp, all strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_CreateTab.cs
    	/// </summary>
        public interface ITRX_CreateTab: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <remarks>Must a value between 1-4</remarks>
    		string deviceId { get; set; }
    
    		string tabNumber { get; set; }
    
    		string tabName { get; set; }
    
    		string roomNumber { get; set; }
    
    		/// <summary>
    		/// Held as text; this contract sets no timestamp format.
    		/// </summary>
    		string tabTimestamp { get; set; }
    
        }
    }
