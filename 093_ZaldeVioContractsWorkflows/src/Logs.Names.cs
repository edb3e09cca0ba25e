namespace ZaldeVio.Contracts.Workflows
{
    /// <summary>
    /// The names under which the Workflows plugin logs; each is the id of the entry in GetTable with the same meaning
    /// and arguments.
    /// </summary>
    public static partial class Logs
    {
        public static class Info
        {
            public const int StartingPlugin = WorkflowsAdded;
            public const int FinishedWorkflowNotFound = AllExtensionsWereInvalid;
        }

        public static class Debug
        {
            public const int GetWorkflows = GettingAvailableWorkflows;
            public const int WorkflowExecuted = WorkflowProcessedSuccessfully;
            public const int WorkflowExtensionDisabled = WorkflowExtensionWillNotBeAddedInCatalog;
            public const int WorkflowConflict = WorkflowWasIgnored;
        }

        public static class Warning
        {
            public const int WorkflowUpdated = WorkflowWasReplaced;
            public const int NamespaceExtensionDoNotMatch = IgnoringExtension;
        }

        public static class Error
        {
            public const int ProcessingWorkflow = ErrorProcessingWorkflow;
        }
    }
}
