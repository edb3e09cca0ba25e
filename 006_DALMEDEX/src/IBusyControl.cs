/*
 * Contract for showing and hiding a busy indicator during long work.
 */
namespace DALMEDEX
{
    public interface IBusyControl
    {
        void showWait();
        void hideWait();

    }
}
