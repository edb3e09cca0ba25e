    /*
     * Describes one tax entry with an id, name and rate, plus base and amount pairs in three
     * variants: plain, bp and bd.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TaxChain.cs
    	/// </summary>
        public interface ITaxChain
        {
    		string id { get; set; }
    
    		string name { get; set; }
    
    		double rate { get; set; }
    
    		double baseAmount { get; set; }
    
    		double amount { get; set; }
    
    		double bpBaseAmount { get; set; }
    
    		double bpAmount { get; set; }
    
    		double bdBaseAmount { get; set; }
    
    		double bdAmount { get; set; }
    
    		string taxChainId { get; set; }
    
    		/// <summary>
    		/// Held as a string, so sorting by it is by text, for example "10" before "9".
    		/// </summary>
    		string calculationSequence { get; set; }
    
        }
    }
