    /*
     * Wraps a list of tender flag entries into one object, which ITenderType references through
     * its tenderFlags property.
     */
    using System.Collections.Generic;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TenderFlags.cs
    	/// </summary>
        public interface ITenderFlags
        {
    		System.Collections.Generic.List<ITenderFlag> tenderFlag { get; set; }
    
        }
    }
