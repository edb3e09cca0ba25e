    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_Waste.cs
    	/// </summary>
        public interface ITRX_Waste: IEvent
        {
    		/// <remarks>Must be one of the values defined in 1.5.0.0.99a</remarks>
    		string pod { get; set; }
    
    		/// <summary>
    		/// Same order shape as a sale, but the items are recorded as waste rather than sold.
    		/// </summary>
    		IOrder order { get; set; }
    
        }
    }
