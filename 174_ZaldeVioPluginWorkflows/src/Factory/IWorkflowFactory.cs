/*
 * Contract for merging one imported extension's workflows into a name-keyed dictionary.
 */
using ZaldeVio.Contracts.Workflows;
using ZaldeVio.Plugin.Workflows.Model;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Workflows.Factory
{
    public interface IWorkflowFactory
    {
        void TryAddExtension(Dictionary<string, WorkflowModel> extensions, IWorkflowsExtension importedExtension);
    }
}
