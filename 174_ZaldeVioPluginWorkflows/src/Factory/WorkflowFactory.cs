/*
 * Turns one imported workflow extension into WorkflowModel entries added to a shared dictionary
 * keyed by workflow name. An extension is skipped when it is null, when its type's full name fails
 * the namespace validator, or when its ShouldRun returns false. Otherwise a fresh instance of its
 * type gets its imports satisfied and is bound to each public workflow method. Each resulting
 * model is then added, or on a name clash kept or replaced by priority and full name.
 */
using ZaldeVio.Contracts.Workflows;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Workflows.Helper;
using ZaldeVio.Plugin.Workflows.Model;
using ZaldeVio.Plugin.Workflows.Validator;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using static ZaldeVio.Framework.EnumerableExtensions;


namespace ZaldeVio.Plugin.Workflows.Factory
{
    [Export(typeof(IWorkflowFactory))]
    public class WorkflowFactory : IWorkflowFactory
    {
        [Import]
        public IPluginNodeHelper PluginNodeHelper;

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IExtensionValidator ExtensionValidator { get; set; }

        [Import]
        public ICompositionService Container { get; set; }

        public void TryAddExtension(Dictionary<string, WorkflowModel> extensions,
            IWorkflowsExtension importedExtension)
        {
            if (importedExtension == null)
            {
                return;
            }

            var type = importedExtension.GetType();
            // The type's full name serves both for the namespace check and as the prefix of each
            // workflow's FullName.
            var extensionFullName = type.FullName;

            if (!ExtensionValidator.IsValidNamespace(extensionFullName))
            {
                return;
            }

            if (!importedExtension.ShouldRun())
            {
                Logger.Debug(Logs.Debug.WorkflowExtensionDisabled,
                    importedExtension.GetType().Assembly.GetName().Name);
                return;
            }

            // Workflows are later invoked on this new instance, not on the imported one, so the
            // type needs a public parameterless constructor.
            var activatorInstance = Activator.CreateInstance(type);

            // Fills this instance's own imports from the container, since Activator creates it
            // outside composition.
            Container.SatisfyImportsOnce(activatorInstance);

            MethodInfoHelper.GetWorkflowMethods(importedExtension.GetType())
                .Each(method =>
                {
                    AddWorkflowMethod(extensions, method, activatorInstance, extensionFullName);
                });
        }

        private void AddWorkflowMethod(IDictionary<string, WorkflowModel> workflowMethods, MethodInfo method,
            object activatorInstance, string @namespace)
        {
            var methodInfo = WorkflowModelHelper.CreateWorkflowMethod(activatorInstance, method,
                @namespace);
            TryAddOrUpdateMethod(workflowMethods, methodInfo);
        }

        private void TryAddOrUpdateMethod(IDictionary<string, WorkflowModel> workflowMethods,
            WorkflowModel newWorkflow)
        {
            WorkflowModel currentWorkflow;

            // Clashes are by Name alone, so same-named workflows from different extensions compete
            // for one slot.
            if (workflowMethods.TryGetValue(newWorkflow.Name, out currentWorkflow))
            {
                if (!ShouldReplaceCurrentWorkflow(newWorkflow, currentWorkflow))
                {
                    Logger.Debug(Logs.Debug.WorkflowConflict, PluginNodeHelper.Name, newWorkflow.FullName);
                    return;
                }

                // A replacement is logged as a warning, while keeping the current workflow only
                // makes a debug entry.
                Logger.Warning(Logs.Warning.WorkflowUpdated, PluginNodeHelper.Name,
                    currentWorkflow.FullName, newWorkflow.FullName);

                workflowMethods[newWorkflow.Name] = newWorkflow;
                return;
            }

            // The first workflow with a given name is stored without any comparison.
            workflowMethods.Add(newWorkflow.Name, newWorkflow);
        }

        /// <summary>
        /// Higher priority replaces and lower priority never does; at equal priority, the incoming one
        /// replaces when its full name sorts case-insensitively at or before the current one.
        /// </summary>
        private bool ShouldReplaceCurrentWorkflow(WorkflowModel newWorkflow, WorkflowModel currentWorkflow)
        {
            if ((int)newWorkflow.Priority > (int)currentWorkflow.Priority)
            {
                return true;
            }

            if ((int)newWorkflow.Priority < (int)currentWorkflow.Priority)
            {
                return false;
            }

            // For example, A.X versus B.X at equal priority keeps A.X whatever the load order.
            return string.Compare(newWorkflow.FullName, currentWorkflow.FullName,
                StringComparison.OrdinalIgnoreCase) <= 0;
        }
    }
}
