namespace SYROTO.NewPOS.Communication
{
    /// <summary>
    /// Enumerations for Workflows
    /// </summary>
    public enum WorkflowName
    {
        /// <summary>
        /// Workflow that deals with products database
        /// </summary>
        PRODUCTS_DB,

        /// <summary>
        /// Workflow that deals with screen database
        /// </summary>
        SCREEN,

        /// <summary>
        /// Workflow that deals with product outage database
        /// </summary>
        PROD_OUTAGE_DB,

        /// <summary>
        /// Workflow that deals with names database
        /// </summary>
        NAMES_DB,

        /// <summary>
        /// Workflow that deals with POS database
        /// </summary>
        POS_DB,

        /// <summary>
        /// Workflow that deals with store database
        /// </summary>
        STORE_DB,

        /// <summary>
        /// Workflow not specified
        /// </summary>
        NotSet,

        /// <summary>
        /// Workflow that deals with POS messages
        /// </summary>
        POS_MESSAGES,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
    }
}
