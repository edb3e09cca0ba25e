/*
 * Clears the current WCF OperationContext on construction and puts the saved one back on Dispose,
 * so code inside a using block runs without it.
 */
using System.ServiceModel;
using System;

namespace ZaldeVio.Plugin.OffersClient
{
	internal class SubOperationContext : IDisposable
	{
		private readonly OperationContext _ctx;
		
			public SubOperationContext()
		{
			_ctx = OperationContext.Current;
			OperationContext.Current = null;
		}

			#region IDisposable Members

			public void Dispose()
		{
			OperationContext.Current = _ctx;
		}

		#endregion

	}
}
