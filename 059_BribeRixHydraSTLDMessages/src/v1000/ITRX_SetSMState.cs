    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/ITRX_SetSMState.cs
    	/// </summary>
        public interface ITRX_SetSMState: IEvent
        {
    		/// <remarks>Must a value between 1-4</remarks>
    		string podId { get; set; }
    
    		/// <remarks>Must be one of the values defined in 1.5.0.0.99a</remarks>
    		string posState { get; set; }
    
    		/// <summary>
    		/// Numeric crew identifier, carried next to crewName so a consumer need not look the
    		/// name up.
    		/// </summary>
    		int crewId { get; set; }
    
    		string crewName { get; set; }
    
    		/// <remarks>Must be an integer value between 1 and 12</remarks>
    		int crewSecurityLevel { get; set; }
    
    		/// <summary>
    		/// Login and logout times are plain strings, so no date format is enforced by this
    		/// contract.
    		/// </summary>
    		string loginTime { get; set; }
    
    		string logoutTime { get; set; }
    
    		/// <summary>
    		/// Cash amount placed in the drawer when the crew member signs on; a double, so totals
    		/// derived from it can carry rounding error.
    		/// </summary>
    		double initialFloat { get; set; }
    
        }
    }
