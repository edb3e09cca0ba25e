    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1200
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1200/ITRX_EnableDevice.cs
    	/// </summary>
        public interface ITRX_EnableDevice: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		/// <remarks>Must a value between 1-4</remarks>
    		string deviceId { get; set; }
    
    		/// <remarks>Must a value between 1-9999</remarks>
    		string operatorId { get; set; }
    
    		/// <remarks>Must a value between 1-9999</remarks>
    		string managerId { get; set; }
    
        }
    }
