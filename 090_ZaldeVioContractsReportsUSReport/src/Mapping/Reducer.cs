/*
 * Collapses a mapper's elements into a single Value. The mapper-taking constructor reduces at
 * once, so Reduce overrides run before derived constructor bodies; the parameterless constructor
 * leaves Value at its default until a subclass calls Reduce(mapper).
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public abstract class Reducer<T> : IReduce
    {
        #region Properties

        public T Value { get; protected set; }
        
        #endregion

        #region Builders

        protected Reducer()
        {
        }

        protected Reducer(IMapper mapper)
        {
            Reduce(mapper);
        }
        
        #endregion

        #region Methods
        
        protected abstract T Reduce(IEnumerable<XElement> elements);

        protected void Reduce(IMapper mapper)
        {
            Value = Reduce(mapper.GetElements());
        }

        #endregion
    }
}
