/*
 * A delegate with no parameters or result, so handlers learn only that a change happened.
 */
namespace TalvaBex.FCUConfig
{
    public delegate void PropertyChangeHandler();
}
