    /*
     * Describes one breakdown entry of a tax type as start, end and amount values, all doubles.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TaxBreakDown.cs
    	/// </summary>
        public interface ITaxBreakDown
        {
    		double start { get; set; }
    
    		double end { get; set; }
    
    		double amount { get; set; }
    
        }
    }
