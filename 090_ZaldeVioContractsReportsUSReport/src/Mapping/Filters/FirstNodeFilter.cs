using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters
{
	/// <summary>
	/// Keeps only the first element the wrapped mapper yields.
	/// </summary>
	public sealed class FirstNodeFilter<T> : Filter where T : IMapper
	{
		public new IMapper Mapper
		{
					get { return _mapper; }
		}

				public FirstNodeFilter(T mapper)
						: base(mapper)
		{

		}

				public override IEnumerable<XElement> GetElements()
		{
			// Yields the first item, or none when the source has none.
			return _mapper.GetElements().Take(1);
		}
	}
}
