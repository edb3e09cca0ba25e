/*
 * Abstract base for before-route rules: ShouldRun decides whether a rule applies, and Run receives
 * both request and response.
 */
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Contracts.TalvoNo
{
    public abstract class BeforeRouteRuleBase : IBeforeRouteRule
    {
        public abstract bool ShouldRun(BeforeRouteHookRequest request);

        public abstract bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response);
    }
}
