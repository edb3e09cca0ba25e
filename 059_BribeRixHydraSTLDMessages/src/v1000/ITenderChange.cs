    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TenderChange.cs
    	/// </summary>
        public interface ITenderChange
        {
    		/// <remarks>Number that uniquely identifies each tender in the site.</remarks>
    		int id { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string type { get; set; }
    
    		/// <remarks>Value indicating if the change amount must be rounded and to which value, ie. 0.05.</remarks>
    		string roundToMinAmount { get; set; }
    
    		/// <remarks>Maximus amount allowed as change for the tender.</remarks>
    		double maxAllowed { get; set; }
    
        }
    }
