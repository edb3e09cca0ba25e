using ZaldeVio.Contracts.TalvoNo.BeforeRoute;


namespace ZaldeVio.Contracts.TalvoNo
{
    /// <summary>
    /// This interface needs to be used in order to create an <c>ZaldeVio</c> routing extension
    /// </summary>
    public interface IBeforeRouteRule
    {
        /// <summary>
        /// Shoulds the run.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        ///   <c>true</c> if [should run] [the specified request]; otherwise, <c>false</c>.
        /// </returns>
        bool ShouldRun(BeforeRouteHookRequest request);

        /// <summary>
        /// Runs the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response);

    }
}
