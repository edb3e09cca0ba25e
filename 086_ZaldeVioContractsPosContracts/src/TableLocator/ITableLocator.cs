/*
 * Declares operations to locate a tag ID and to start or stop tracking it.
 */
namespace ZaldeVio.Contracts.PosContracts.TableLocator
{
    public interface ITableLocator
    {
        string LocateTagId(string tagId);
        void StartTrackingTagId(string tagId);
        void StopTrackingTagId(string tagId);
    }
}
