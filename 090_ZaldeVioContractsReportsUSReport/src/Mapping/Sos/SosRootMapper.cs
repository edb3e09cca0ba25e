/*
 * Defines the root mappers of the Sos chain. Each concrete subclass reads one Sos data set from
 * the compose context (CBB, DT, FC, MFY or WT) and yields it as a single element.
 * CompositeSosRootMapper instead overrides GetElements to merge several root maps into one
 * sequence, so later mappers see the combined elements as if they came from one root.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos {

  /// <summary>
  /// Shared base so single and composite Sos roots can both be passed where an ISosRootMap is
  /// needed.
  /// </summary>
  public abstract class SosRootMapper : ContextMapper, ISosRootMap {

    #region Constructor

    public SosRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

  }

  /// <summary>
  /// Combines any number of Sos roots; for example, wrapping the DT and FC roots gives both data
  /// sets in one sequence.
  /// </summary>
  public class CompositeSosRootMapper : SosRootMapper {

    #region Properties

    public IEnumerable<ISosRootMap> SosMappers {
      get;
    }

    #endregion

    #region Constructor

    public CompositeSosRootMapper(params ISosRootMap[] sosmappers)
      : base(null) {
      // The params array is stored as given, so elements come out in argument order; with no
      // arguments the composite yields nothing.
      this.SosMappers = sosmappers;
    }
    #endregion

    #region Public

    /// <summary>
    /// Flattens each wrapped mapper's elements in order and drops null entries, so one missing data
    /// set does not put a null into the merged result. The query is lazy, so the wrapped mappers
    /// are enumerated again each time.
    /// </summary>
    public override IEnumerable<XElement> GetElements() {
      return
        from mapper in this.SosMappers
        from element in mapper.GetElements()
        where (element != null)
        select element;
    }
    #endregion

    #region Protected

    /// <summary>
    /// Returns an empty array because GetElements is overridden and does not call Map.
    /// </summary>
    protected override IEnumerable<XElement> Map(ComposeContext context) {
      return new XElement[0];
    }

    #endregion

  }

  /// <summary>
  /// This root and the four after it differ only in the RequestDataType key passed to GetData.
  /// </summary>
  public class SosCBBRootMapper : SosRootMapper {

    #region Constructor

    public SosCBBRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.SOS_CBB);
      // Yields the lookup result as is, even null, which the composite filters out.
      yield return element;
    }

    #endregion
    #endregion
  }

  /// <summary>
  /// Root for the SOS_DT data set, yielding a single element.
  /// </summary>
  public class SosDTRootMapper : SosRootMapper {

    #region Constructor

    public SosDTRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.SOS_DT);
      yield return element;
    }

    #endregion
    #endregion
  }

  /// <summary>
  /// Root for the SOS_FC data set, yielding a single element.
  /// </summary>
  public class SosFCRootMapper : SosRootMapper {

    #region Constructor

    public SosFCRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.SOS_FC);
      yield return element;
    }

    #endregion
    #endregion
  }

  /// <summary>
  /// Root for the SOS_MFY data set, yielding a single element.
  /// </summary>
  public class SosMFYRootMapper : SosRootMapper {

    #region Constructor

    public SosMFYRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.SOS_MFY);
      yield return element;
    }

    #endregion
    #endregion
  }

  /// <summary>
  /// Root for the SOS_WT data set, yielding a single element.
  /// </summary>
  public class SosWTRootMapper : SosRootMapper {

    #region Constructor

    public SosWTRootMapper(ComposeContext context) : base(context) {
    }

    #endregion

    #region Methods For IMapper
    #region Methods For ElementMapper

    protected override IEnumerable<XElement> Map(ComposeContext context) {
      XElement element = context.GetData(RequestDataType.SOS_WT);
      yield return element;
    }

    #endregion
    #endregion
  }
}
