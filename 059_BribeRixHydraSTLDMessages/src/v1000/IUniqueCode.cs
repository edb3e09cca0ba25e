    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/UniqueCode.cs
    	/// </summary>
        public interface IUniqueCode
        {
    		/// <remarks>6-character indentifier entered by the crew member when a staff meal barcode can no be scanned. Identifies details of transaction to STLD.</remarks>
    		string UniqueCode { get; set; }
    
        }
    }
