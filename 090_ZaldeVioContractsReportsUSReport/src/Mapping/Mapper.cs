/*
 * Root of most mapping chains: the constructor calls Map once and stores the result, which
 * GetElements returns on every call.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public abstract class Mapper<TContext> : IMapper
    {
        #region Fields

        private readonly IEnumerable<XElement> _elements;

        #endregion

        #region Methods

        protected abstract IEnumerable<XElement> Map(TContext context);

        public virtual IEnumerable<XElement> GetElements()
        {
            return _elements;
        }

        #endregion

        #region Constructors

        public Mapper(TContext context)
        {
            // Virtual call in a constructor: overrides run before derived constructor bodies, so
            // they must not read derived fields.
            _elements = Map(context);
        }

        #endregion
    }
}
