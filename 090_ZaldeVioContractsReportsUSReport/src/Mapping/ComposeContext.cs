/*
 * Holds everything one report composition reads: two config objects, a logger, the parsed
 * configuration XML and the parsed request-data documents keyed by RequestDataType. Every string
 * is parsed in the constructor, so malformed XML fails there rather than later. Fill hands this
 * context to a view model, which then pulls XML through GetConfig and GetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public sealed class ComposeContext
    {
        #region Fields

        private readonly XElement _config;
        private readonly IDictionary<RequestDataType, XElement> _data;

        #endregion

        #region Properties

        public CommonConfig CommomConfig { get; }
        
        public ReportsNodeConfig NodeConfig { get; }

        public ILogger Logger { get; set; }        
        
        #endregion

        #region Constructors

        public ComposeContext(CommonConfig commomConfig, ReportsNodeConfig nodeConfig, ILogger logger, string config, params string[] xmls)
        {
            CommomConfig    = commomConfig;
            NodeConfig      = nodeConfig;
            Logger          = logger;
            _config         = XElement.Parse(config);

            // Only when null is passed explicitly does _data stay null; GetData then returns null
            // for every type.
            if (xmls == null) return;

            var elements = xmls.Select(c => XElement.Parse(c)).ToList();

            // Each root element is cast to its key; two documents that map to the same
            // RequestDataType make ToDictionary throw.
            _data = elements.ToDictionary<XElement, RequestDataType>(element => (RequestDataType)element);
        }

        #endregion

        #region Methods

        public void Fill(IViewModel model)
        {
            Logger.WriteDebug($"NP#Reports - Filling {model.GetType()}.");
            model.FillFrom(this);
        }

        public XElement GetConfig()
        {
            return _config;
        }

        public XElement GetData(RequestDataType requestDataType)
        {
            if (_data != null && _data.Keys.Contains(requestDataType))
            {
                return _data[requestDataType];
            }

            return null;
        }

        #endregion
    }
}
