    /*
     * Declares an event contract for a refund by amount against one tender, identified by id and
     * name.
     */
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1100
    {
      using BribeRix.Hydra.STLD.Messages.v1000;
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1100/ITRX_RefundByAmount.cs
    	/// </summary>
        public interface ITRX_RefundByAmount: BribeRix.Hydra.STLD.Messages.v1000.IEvent
        {
    		string operType { get; set; }
    
    		string transferType { get; set; }
    
    		int tenderID { get; set; }
    
    		string tenderName { get; set; }
    
    		/// <summary>
    		/// faceValue and amount are strings here, unlike the double fields of the same names on
    		/// ITender.
    		/// </summary>
    		string faceValue { get; set; }
    
    		string amount { get; set; }
    
        }
    }
