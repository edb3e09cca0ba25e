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
			// Always yields exactly one item; with no source elements that item is null, so
			// consumers must handle null.
			return new[] { _mapper.GetElements()
				   .FirstOrDefault() };
		}
	}
}
