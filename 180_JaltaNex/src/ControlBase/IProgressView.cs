/*
 * Contract with paired calls to show and hide a waiting state.
 */
namespace JaltaNex.ControlBase
{
    public interface IProgressView
    {
        void showWait();

        void hideWait();
    }
}
