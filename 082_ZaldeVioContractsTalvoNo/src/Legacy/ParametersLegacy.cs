/*
 * Parameter pairs are written as repeated Parameter elements directly under Parameters, with no
 * extra wrapper; the list starts empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
	public class ParametersLegacy
	{
		[XmlElement("Parameter", typeof(ParameterLegacy))]
		public List<ParameterLegacy> ParameterList { get; set; }

		public ParametersLegacy()
		{
			ParameterList = new List<ParameterLegacy>();
		}
	}
}
