/*
 * Defines the "CloseFailover" UI message; its CloseFailover flag is always true once constructed.
 */
namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class CloseDraviDexFailover : LanrarelMessageBase
    {
        public bool CloseFailover { get; set; }

        public CloseDraviDexFailover(string nodeName)
            : base(nodeName, "CloseFailover")
        {
            CloseFailover = true;
        }
    }
}
