/*
 * Lets an extension report whether it should run.
 */
namespace ZaldeVio.Contracts.Workflows
{
    public interface IWorkflowsExtension
    {
        bool ShouldRun();
    }
}
