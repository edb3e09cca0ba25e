using System.Xml.Linq;

using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Np6ViewAdapter
{
	/// <summary>
	/// Base class all plug-ins must inherit.
	/// </summary>
	public abstract class Np6ViewAdapterBase : ServiceBase, INp6ViewAdapter
	{
		/// <summary>
		/// Serialize XML data into Sale object format and store it into the N6 DataBase.
		/// </summary>
		/// <param name="element">XML data to be stored.</param>
		public abstract void Store(XElement element);

		/// <summary>
		/// Serialize XML data into Sale object format and store it into the N6 DataBase.
		/// </summary>
		/// <param name="xml">XML data to be stored.</param>
		public abstract void StoreXml(string xml);

		/// <summary>
		/// Retrieve the Sale object from the N6 database based on the sale orderKey.
		/// </summary>
		/// <param name="orderKey">OrderKey to search in the N6 database.</param>
		/// <returns>XML data as an XElement object.</returns>
		public abstract XElement QueryByOrderKey(string orderKey);

		/// <summary>
		/// It parses the XML coming from N6 to the Sale object form.
		/// </summary>
		/// <param name="element">XML data.</param>
		/// <returns>Sale object.</returns>
		public abstract Sale ParseFromXml(XElement element);
	}
}
