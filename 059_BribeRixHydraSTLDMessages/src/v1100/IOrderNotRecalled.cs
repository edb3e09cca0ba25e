    /*
     * Describes one order entry of an order-not-recalled event, with key, major, minor and total
     * amount, all strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1100
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1100/ITRX_OrderNotRecalled.cs
    	/// </summary>
        public interface IOrderNotRecalled
        {
    		string key { get; set; }
    
    		string major { get; set; }
    
    		string minor { get; set; }
    
    		/// <summary>
    		/// A string, not a double, so callers must parse it before doing arithmetic.
    		/// </summary>
    		string totalAmount { get; set; }
    
        }
    }
