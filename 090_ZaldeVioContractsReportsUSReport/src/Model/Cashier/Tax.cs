namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Structure of Tax
	/// </summary>
	public struct Tax
	{
		/// <summary>
		/// Constructor of Tax
		/// </summary>
		/// <param name="id">Tax Id</param>
		/// <param name="amount">Tax Amount</param>
		/// <param name="rate">Tax Rate</param>
		public Tax(int id, decimal amount, decimal rate = decimal.Zero)
		{
			// Rate defaults to zero when the caller leaves it out, so a zero rate can mean either
			// not supplied or a real zero.
			Id = id;
			Amount = amount;
			Rate = rate;
		}

		/// <summary>
		/// Tax Id 
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Tax Amount
		/// </summary>
		public decimal Amount { get; private set; }

		/// <summary>
		/// Tax Rate 
		/// </summary>
		public decimal Rate { get; private set; }
	}
}
