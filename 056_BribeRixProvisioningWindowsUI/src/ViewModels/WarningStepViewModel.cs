/*
 * Wraps a WarningStep as a step view model, exposing its description through a read-only property
 * that reads the wrapped step on each access.
 */
namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    using BribeRix.Provisioning.Portable.Core;

    public class WarningStepViewModel : StepViewModel
    {
        WarningStep _step;

        public WarningStepViewModel(WarningStep step)
        {
            _step = step;
        }

        public string Description
        {
            get
            {
                return _step.Description;
            }
        }
    }
}
