    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_SetPOD.cs
    	/// </summary>
        public interface ITRX_SetPOD: IEvent
        {
    		/// <remarks>Must a value between 1-4</remarks>
    		string podId { get; set; }
    
        }
    }
