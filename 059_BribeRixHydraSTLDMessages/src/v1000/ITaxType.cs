    using System.Collections.Generic;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TaxType.cs
    	/// </summary>
        public interface ITaxType
        {
    		/// <remarks>Number that uniquely identifies a tax in the site. Values from 1 to 99 are reserved for live taxes although internally STLD will use and store values from 1 to 126.</remarks>
    		int id { get; set; }
    
    		string description { get; set; }
    
    		/// <summary>
    		/// Rate as a double; how it is applied depends on basis and calcType.
    		/// </summary>
    		double rate { get; set; }
    
    		/// <remarks>Must be one of the values defined in 1.5.0.0.99a</remarks>
    		string basis { get; set; }
    
    		/// <remarks>Must be one of the values defined in 4.4.6.1</remarks>
    		string calcType { get; set; }
    
    		/// <remarks>Must be one of the values defined in 4.4.6.1</remarks>
    		string rounding { get; set; }
    
    		/// <remarks>Must be one of the values defined in 4.4.6.1</remarks>
    		int precision { get; set; }
    
    		/// <summary>
    		/// Stepped amounts used instead of a flat rate; ranges should not overlap so each base
    		/// maps to one amount.
    		/// </summary>
    		System.Collections.Generic.List<ITaxBreakDown> taxBreakDown { get; set; }
    
        }
    }
