/*
 * Exposes a MEF-exported data provider that answers only the "StldDataProvider" type by casting
 * the "info" parameter to StldQueryInfo and returning the string from the imported IStldDb's
 * Query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Stld;
using ZaldeVio.Framework.InternalServices.DataProvider;

namespace ZaldeVio.Plugin.StldDataProvider
{
  [Export(typeof(IDataProvider))]
  public sealed class StldDataProviderPlugin : DataProviderBase
  {
    /// <summary>
    /// Filled in by MEF composition and must be set before Generate runs.
    /// </summary>
    [Import]
    public IStldDb StldDb { get; set; }

    public override string[] GetDataTypes()
    {
      return new[] {"StldDataProvider"};
    }

    public override string Generate(string dataType, IDictionary<string, object> parameters)
    {
      switch (dataType)
      {
        case "StldDataProvider":
          return GetStld(parameters);
        default:
          // Any type name not returned by GetDataTypes is rejected here.
          throw new ArgumentOutOfRangeException("dataType");
      }
    }

    private string GetStld(IDictionary<string, object> parameters)
    {
      parameters.TryGetValue("info", out object info);
      return StldDb.Query((StldQueryInfo)info);
    }
  }
}
