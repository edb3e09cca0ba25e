namespace SYROTO.NewPOS.Communication
{
    /// <summary>
    /// Describes the overall structure of workflows
    /// </summary>
    internal enum WorkflowType
    {
        /// <summary>
        /// Type of workflow is "Workflow"
        /// </summary>
        WORKFLOW,

        /// <summary>
        /// Type of workflow is "Configuration"
        /// </summary>
        CONFIGURATION
    }
}
