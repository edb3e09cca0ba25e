namespace ZaldeVio.Contracts.Reports
{
    using System.ComponentModel.Composition;
    using Newtonsoft.Json;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Framework.Tracing;

    /// <summary>
    /// Base for a reports extension: a new model is filled from the request and the report is its formatted text.
    /// </summary>
    public abstract class ReportsExtensionBase<TModel> : IReportsExtension where TModel : new()
    {
        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ITrace Trace { get; set; }

        [Import]
        public IPluginContext PluginContext { get; set; }

        /// <summary>
        /// The node the hosting plugin runs on.
        /// </summary>
        public string NodeName => PluginContext.NodeName;

        /// <summary>
        /// Fills the model from the request's config and data XMLs.
        /// </summary>
        public abstract void FillModel(TModel model, string config, string[] xmls);

        public string FormatReport(string config, string[] data)
        {
            var model = new TModel();
            FillModel(model, config, data);
            // The report's print template, where its extension carries one (Template.Resource); else the model as JSON.
            var template = ReportTemplate.Find(GetType());
            return template == null ? JsonConvert.SerializeObject(model, Formatting.Indented) : ReportTemplate.Render(GetType(), template, model);
        }
    }
}
