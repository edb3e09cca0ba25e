    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_SvdItem.cs
    	/// </summary>
        public interface ITRX_SvdItem: IEvent
        {
    		/// <remarks>Key to look up itemName, itemOption1Name and itemOption2Name in the last menu download </remarks>
    		string key { get; set; }
    
        }
    }
