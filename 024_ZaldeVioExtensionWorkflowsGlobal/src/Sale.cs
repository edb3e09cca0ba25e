using System.ComponentModel.Composition;
using ZaldeVio.Contracts.Workflows;

namespace ZaldeVio.Extension.Workflows.Global
{
    /// <summary> 
    /// Test implementation for features related to the sales process
    /// </summary>
    [Export(typeof(IWorkflowsExtension))]
    public class Sale : WorkflowsExtensionBase
    {
        #region WF_DoNothing

        /// <summary>
        /// Workflow for doing nothing
        /// </summary>
        [Workflow("WF_DoNothing", WorkflowPriority.Additional + 0)]
        public void DoNothing()
        {
        }

        #endregion

        #region WF_ShowPOSVersion

        /// <summary>
        /// Workflow used to show an information about the version of the POS client
        /// </summary>
        [Workflow("WF_ShowPOSVersion", WorkflowPriority.Additional + 100)]
        public void ShowPosVersion()
        {
            // Delegates to the host's business command named "PosShowVersion"; the till itself
            // displays the version, so this workflow holds no version data and the name must match
            // what the host recognises.
            this.CallBc("PosShowVersion");
        }

        #endregion
    }
}
