    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TenderFlag.cs
    	/// </summary>
        public interface ITenderFlag
        {
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string tenderFlag { get; set; }
    
        }
    }
