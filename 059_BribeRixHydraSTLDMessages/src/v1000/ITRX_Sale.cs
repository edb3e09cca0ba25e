    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_Sale.cs
    	/// </summary>
        public interface ITRX_Sale: IEvent
        {
    		/// <remarks>Must be one of the values defined in 1.5.0.0.99a</remarks>
    		string status { get; set; }
    
    		/// <remarks>Must a value between 1-4</remarks>
    		string pod { get; set; }
    
    		/// <summary>
    		/// The order holds the items and totals of this sale; status and pod only classify it,
    		/// so a consumer must read the order to get amounts.
    		/// </summary>
    		IOrder order { get; set; }
    
        }
    }
