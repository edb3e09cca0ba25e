/*
 * Presents a single given XElement as an IOperatorSessionMap by handing it to the NodeMapper base.
 */
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public class OperatorSessionNodeMapper : NodeMapper, IOperatorSessionMap
	{
		#region CTOR

		public OperatorSessionNodeMapper( XElement context )
			: base( context )
		{
		}

		#endregion
	}
}
