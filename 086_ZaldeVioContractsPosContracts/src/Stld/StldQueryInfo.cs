using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Stld
{
	/// <summary>
	/// Represents a query filter for the STLD service. 
	/// Serializable as QuerySalesParameters is: it crosses into the plugin's domain inside the
	/// StldDataProvider's parameters.
	/// </summary>
	[Serializable]
	[DataContract]
	public class StldQueryInfo
	{
	    private int _resultSize;

	    /// <summary>
		/// The business date related to the wanted stld
		/// </summary>
        [DataMember]
        public DateTime? BusinessDate { get; set; }

		/// <summary>
		/// The PosId related to the wanted stld
		/// </summary>
        [DataMember]
        public string PosId { get; set; }

		/// <summary>
		/// The stld event type related to the wanted stld
		/// </summary>
        [DataMember]
        public string EventType { get; set; }

		/// <summary>
		/// The starting sequence
		/// </summary>
        [DataMember]
        public int FromSequence { get; set; }

		/// <summary>
		/// The expected size of the query result, if not set, it's equal to 1
		/// </summary>
        [DataMember]
        public int ResultSize
        {
            get { return _resultSize; }
            set
            {
                // Zero or negative values are clamped to 1. For example, setting -5 or 0 stores 1,
                // so the size is always at least 1.
                _resultSize = value > 0 ? value : 1;
            }
        }

	    /// <summary>
	    /// Create an instance of StldQueryInfo, setting resultsize to 1 and FromSequence to 0 
	    /// </summary>
	    public StldQueryInfo()
	    {
	        this.FromSequence = 0;
	        // Goes through the setter, so the minimum-of-one rule holds from construction on.
	        this.ResultSize = 1;
	    }

	}
}
