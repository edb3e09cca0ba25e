    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_SetWorkingMode.cs
    	/// </summary>
        public interface ITRX_SetWorkingMode: IEvent
        {
    		/// <remarks>Must be one of the values defined in 1.5.0.0.99a</remarks>
    		string workingMode { get; set; }
    
        }
    }
