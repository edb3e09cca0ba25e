    /*
     * Declares an event contract that names a custom counter and carries its value, an operation
     * and an operation value, all strings.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1100
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1100/ITRX_UpdateCustomCounter.cs
    	/// </summary>
        public interface ITRX_UpdateCustomCounter: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string CustomCounterName { get; set; }
    
    		string CustomCounterValue { get; set; }
    
    		string Operation { get; set; }
    
    		/// <summary>
    		/// A string, so numeric operations need parsing first.
    		/// </summary>
    		string OperationValue { get; set; }
    
        }
    }
