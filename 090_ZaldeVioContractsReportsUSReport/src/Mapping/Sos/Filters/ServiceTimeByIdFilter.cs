/*
 * Narrows a service time sequence to the elements whose segmentId attribute is in a given id list.
 * The filter wraps another IServiceTimeMap and re-reads it each time GetElements is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters {
  public sealed class ServiceTimeByIdFilter : Filter, IServiceTimeMap {
    #region Private Variables

    /// <summary>
    /// The array is held as passed, so a caller who later changes it changes what the filter lets
    /// through.
    /// </summary>
    private readonly int[] _ids;

    #endregion

    #region Constructor

    public ServiceTimeByIdFilter(IServiceTimeMap mapper, params int[] ids) : base(mapper) {
      this._ids = ids;
    }
    #endregion

    #region Public

    public override IEnumerable<XElement> GetElements() {
      // For ids {1, 3}, an element with segmentId 3 passes and one with segmentId 2 is dropped; an
      // empty id list lets nothing through.
      return this._mapper.GetElements().Where(
      (XElement c) => this._ids.Contains<int>(c.GetAttribute<int>("segmentId", 0)));
    }
    #endregion

  }
}
