namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
	/// <summary>
	/// Values 0 to 5 are consecutive. The values 6 to 11 are unused, and the Tab and Wave kinds
	/// take 12, 13 and 14 in hex.
	/// </summary>
	public enum TransactionKind
	{
        TRANS_KIND_SALE = 0,					//!< Regular sale, all normal sales must contain TRANS_KIND_SALE
        TRANS_KIND_REFUND = 1,				    //!< Sale is a refund, this flags to the POS host that funds should be given back
        TRANS_KIND_WASTE = 2,					//!< Sale is a waste, tracking purposes only to count lost products.
        TRANS_KIND_MANAGER_MEAL = 3,			//!< Sale is a manager meal, normally no cost
        TRANS_KIND_CREW_MEAL = 4,				//!< Sale is a crew meal, normally no cost
        TRANS_KIND_ALLOWANCE = 5,				//!< Sale is an allowance, very infrequently used from FBC.
        TRANS_KIND_TAB = 0x0c,				    //!< Top sale has a Tab/Dessert assigned to it
        TRANS_KIND_WAVE = 0x0d,				    //!< Sale should be placed in the wave queue for processing.
        TRANS_KIND_WAVE_ADJUSTMENT = 0x0e	    //!< An adjustment for this sale has been waved in or will be
    }
}
