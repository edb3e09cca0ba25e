/*
 * Sends grill-panel screen updates through the communicator's queue, fire-and-forget, because the
 * returned tasks are discarded and callers neither wait for results nor see them. The anonymous
 * objects set the parameter names the service receives.
 */
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel;
using ZaldeVio.Contracts.ScreenDb.Model;
using ZaldeVio.Drivers.Pos.Ui.Communicator;

namespace ZaldeVio.Drivers.Pos.Ui.Grill
{
    public class GrillScreenCommand
    {

        private readonly IPosServiceCommunicator _posService;

        public GrillScreenCommand(IPosServiceCommunicator posService)
        {
            _posService = posService;
        }

        public void SetScreenGrillPanelButtonProperties(string itemId, int buttonIndex, ScreenButtonProperties button)
        {
            // Cloned now, so changes the caller makes to button after this call do not reach the
            // queued command.
            var buttonClone = GrillExtensions.CloneScreenButtonProperties(button);
            _posService.EnqueueCommand<object>("SetScreenGrillPanelButtonProperties", new
            {
                itemId,
                buttonIndex,
                screenButtonProperties = buttonClone
            });
        }

        public void SetScreenGrillPanel(ScreenGrillPanel screenGrillPanel)
        {
            // The panel is not cloned, so the queued command refers to the caller's object until
            // it is sent.
            _posService.EnqueueCommand<object>("SetScreenGrillPanel", new
            {
                screenGrillPanel
            });
        }
    }
}
