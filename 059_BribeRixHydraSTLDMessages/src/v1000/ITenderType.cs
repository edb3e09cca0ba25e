    using System.Linq;
    namespace BribeRix.Hydra.STLD.Messages.v1000
    {
      
    	
    	/// <summary>
    	/// Generated from BribeRix.Hydra.STLD.Messages.v1000/TenderType.cs
    	/// </summary>
        public interface ITenderType
        {
    		/// <remarks>Number that uniquely identifies each tender in the site. Values from 1 to 99 are reserved for base currency tenders, values from 100 to 199 are reserved for foreign currency tenders and values from 200 to 254 are reserved for other tenders. Values from 250 to 252  are also used for MOD_TENDER_MEDIA. Used in conjunction with tenderKind to identity the tender being used.</remarks>
    		int tenderId { get; set; }
    
    		/// <remarks>Number used by the tender application to uniquely identify a tender in the site</remarks>
    		int tenderFiscalIndex { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string tenderName { get; set; }
    
    		/// <remarks>TRUE indicates the tender is an election tender; FALSE indicates a group tender (base currency cash tender, foreign currency tender grouped into cash, etc); Must be a boolean type value, ie. true/false</remarks>
    		string tenderCategory { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string taxOption { get; set; }
    
    		/// <summary>
    		/// Default amount of this tender held in the drawer before a skim is requested.
    		/// </summary>
    		double defaultSkimLimit { get; set; }
    
    		/// <summary>
    		/// Default upper limit for this tender, held beside the skim limit.
    		/// </summary>
    		double defaultHaloLimit { get; set; }
    
    		/// <remarks>Must be one of the values defined in 3.4.6.3</remarks>
    		string subtotalOption { get; set; }
    
    		/// <summary>
    		/// Number of decimal places for this tender's currency; with 2, an amount of 1234 minor
    		/// units shows as 12.34.
    		/// </summary>
    		int currencyDecimals { get; set; }
    
    		/// <summary>
    		/// Each nested block below configures one kind of tender; only the block matching the
    		/// tender is expected to be filled.
    		/// </summary>
    		BribeRix.Hydra.STLD.Messages.v1000.ITenderFlags tenderFlags { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.ITenderChange tenderChange { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.ICreditSales creditSales { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IElectronicPayment electronicPayment { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IOtherPayment otherPayment { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IGiftCoupon giftCoupon { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IBOG bOG { get; set; }
    
    		BribeRix.Hydra.STLD.Messages.v1000.IForeignCurrency foreignCurrency { get; set; }
    
        }
    }
