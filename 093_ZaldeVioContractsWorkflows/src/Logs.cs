/*
 * Defines numeric ids for the workflow log events and a table that pairs each id with its message
 * format and LogType level. Callers write an event by id and pass the placeholder arguments in
 * order, as WorkflowsExtensionBase does with ErrorProcessingBc. Every format except
 * WorkflowExtensionWillNotBeAddedInCatalog takes the node name as {0}.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.Workflows
{
    public static partial class Logs
    {
        
        /// <summary>
        /// Ids run from 1 to 10 without gaps, and each constant has exactly one descriptor in
        /// GetTable.
        /// </summary>
        public const int WorkflowProcessedSuccessfully = 1;
        public const int IgnoringExtension = 2;
        public const int WorkflowsAdded = 3;
        public const int AllExtensionsWereInvalid = 4;
        public const int ErrorProcessingWorkflow = 5;
        public const int WorkflowWasReplaced = 6;
        public const int ErrorProcessingBc = 7;
        public const int GettingAvailableWorkflows = 8;
        public const int WorkflowWasIgnored = 9;
        public const int WorkflowExtensionWillNotBeAddedInCatalog = 10;

        public static IEnumerable<LogDescriptor> GetTable()
        {
            // The entries are not in id order: ErrorProcessingBc (7) comes after
            // WorkflowWasIgnored (9). The id passed to LogDescriptor ties each entry to its
            // constant, not its position. A new array is built on every call.
            return new[]
            {
                new LogDescriptor(WorkflowProcessedSuccessfully, "Node: {0}. Workflow '{1}' processed successfully.", LogType.Info),
                new LogDescriptor(IgnoringExtension, "Node: {0}. Workflows extension ignored due incorrect namespace: {1}", LogType.Warn),
                new LogDescriptor(WorkflowsAdded, "Node: {0}. The following workflows were added successfully: {1}", LogType.Info),
                new LogDescriptor(AllExtensionsWereInvalid, "Node: {0}. All imported extensions were invalid.", LogType.Warn),
                new LogDescriptor(ErrorProcessingWorkflow, "Node: {0}. An error occurred trying to process the workflow '{1}'. {2}", LogType.Error),
                new LogDescriptor(WorkflowWasReplaced, "Node: {0}. Workflow '{1}' was replaced by workflow '{2}' due to priority and name comparison.", LogType.Warn),
                new LogDescriptor(WorkflowWasIgnored, "Node: {0}. Workflow '{1}' was ignored due to priority and name comparison, because a workflow with the same name was already added.", LogType.Warn),
                new LogDescriptor(ErrorProcessingBc, "Node: {0}. Error processing BC '{1}'. Server Prefix: [{2}]. Server Port: [{3}] Parameters: [{4}].", LogType.Error),
                new LogDescriptor(GettingAvailableWorkflows, "Node: {0}. Getting available workflows. The workflows available on this plugin are: '{1}'.", LogType.Info),
                new LogDescriptor(WorkflowExtensionWillNotBeAddedInCatalog, "The workflow {0} will not be added in the catalog because shouldRun method returned false.", LogType.Warn),
            };
        }
    }
}
