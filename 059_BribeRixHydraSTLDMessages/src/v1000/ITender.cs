    using System.Collections.Generic;
    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/Tender.cs
    	/// </summary>
        public interface ITender
        {
    		/// <remarks>Number that uniquely identifies each tender in the site. Values from 1 to 99 are reserved for base currency tenders, values from 100 to 199 are reserved for foreign currency tenders and values from 200 to 254 are reserved for other tenders. Values from 250 to 252  are also used for MOD_TENDER_MEDIA. Used in conjunction with tenderKind to identity the tender being used.</remarks>
    		int tenderId { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string tenderKind { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string tenderName { get; set; }
    
    		/// <summary>
    		/// Number of tender units given; with faceValue, for example 3 units of 10.00 give
    		/// 30.00.
    		/// </summary>
    		int tenderQuantity { get; set; }
    
    		double faceValue { get; set; }
    
    		/// <summary>
    		/// Amount actually credited to the order, which can differ from quantity times face
    		/// value.
    		/// </summary>
    		double tenderAmount { get; set; }
    
    		/// <summary>
    		/// Action this tender performs on the order, held as free text.
    		/// </summary>
    		string baseAction { get; set; }
    
    		/// <remarks>Must be a boolean type value, ie. true/false</remarks>
    		bool persisted { get; set; }
    
    		/// <remarks>Corresponds to element 3.2.92 in the delivery document.</remarks>
    		string cardProviderID { get; set; }
    
    		/// <summary>
    		/// Opaque data from the cashless payment, passed through unchanged.
    		/// </summary>
    		string cashlessData { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string taxOption { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string subTotalOption { get; set; }
    
    		/// <summary>
    		/// Tenders this one was built from; may be empty when the tender stands alone.
    		/// </summary>
    		System.Collections.Generic.List<ISourceTender> sourceTenders { get; set; }
    
    		/// <summary>
    		/// Text shown when the tender acts as a discount.
    		/// </summary>
    		string discountDescription { get; set; }
    
    		/// <remarks>Cashless transaction ID returned by the Cashless Transaction Manager.</remarks>
    		string cashlessTransactionID { get; set; }
    
        }
    }
