/*
 * Holds receipt data text plus a list of string key-value parameters.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Np6Integrator
{
	public class ReceiptVallero
	{
		public string ReceiptData { get; set; }

		public List<KeyValuePair<string, string>> Parameters { get; set; }
	}
}
