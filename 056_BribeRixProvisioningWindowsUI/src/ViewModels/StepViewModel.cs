/*
 * Wraps the core step objects in bindable view models, one per step kind. All of them share the
 * empty StepViewModel base so they can be held and handled as one type.
 */
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public abstract class StepViewModel : ViewModelBase{}

    public class InfoStepViewModel : StepViewModel
    {
        private InfoStep _step;

        public InfoStepViewModel(InfoStep step)
        {
            _step = step;
        }

        /// <summary>
        /// Read from the wrapped step on each access, so later changes made directly to the step
        /// raise no notification.
        /// </summary>
        public string Description
        {
            get
            {
                return _step.Description;
            }
        }
    }

    public class ProgressStepViewModel : StepViewModel
    {
        private ProgressStep _step;

        public ProgressStepViewModel(ProgressStep step)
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
        public int PercentDone
        {
            get
            {
                return _step.PercentDone;
            }
            // Writes through to the wrapped step, then notifies the view so a bound progress
            // display updates.
            set
            {
                _step.PercentDone = value;
                OnPropertyChanged(() => PercentDone);
            }
        }
    }

    public class ErrorStepViewModel : StepViewModel
    {
        private ErrorStep _step;

        public ErrorStepViewModel(ErrorStep step)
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

        /// <summary>
        /// Exposes the step's Details under the name ErrorDetails.
        /// </summary>
        public string ErrorDetails
        {
            get
            {
                return _step.Details;
            }
        }
    }
}
