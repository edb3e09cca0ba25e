/*
 * Lifecycle of the dump UI: open, close, then unload.
 */
namespace ZaldeVio.Extension.SmartRouting.DumpUi
{
    public interface IDumpUi
    {
        void Open();
        void Close();
        void Unload();
    }
}
