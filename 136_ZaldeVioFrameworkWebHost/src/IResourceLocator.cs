/*
 * Looks up a static resource's cache tag and content stream by name.
 */
using System.IO;

namespace ZaldeVio.Framework.WebHost
{
    public interface IResourceLocator
    {
        string GetTag(string name);

        Stream GetResource(string name);
    }
}
