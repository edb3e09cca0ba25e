/*
 * One toggleable setting: a title, its current state, and the actions that enable and disable it.
 */
namespace DALMEDEX.Settings {
    public interface ISettable {
        string Title { get; set; }
        bool IsActive { get; }

        void enable();
        void disable();
    }
}
