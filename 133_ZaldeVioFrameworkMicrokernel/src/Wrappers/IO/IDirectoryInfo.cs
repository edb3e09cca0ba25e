/*
 * A directory with a settable name and deletion, recursive on request.
 */
namespace ZaldeVio.Framework.Microkernel.Wrappers.IO
{
    public interface IDirectoryInfo
    {
        string Name { get; set; }
        void Delete(bool recursive);
    }
}
