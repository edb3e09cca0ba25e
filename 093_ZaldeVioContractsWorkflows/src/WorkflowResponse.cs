/*
 * Outcome of a workflow request: whether it was found, whether it faulted, its result and any
 * error text.
 */
namespace ZaldeVio.Contracts.Workflows
{
    public class WorkflowResponse
    {
        public bool IsFound { get; set; }
        public bool IsFaulted { get; set; }
        public bool Result { get; set; }
        public string ErrorMessage { get; set; }
    }
}
