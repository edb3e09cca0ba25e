/*
 * Constant key strings for message metadata: a root key plus local and original message id,
 * publish time, path and last router.
 */
namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public static class Metadata
    {
        public const string Root = "@Metadata";
        public const string LocalMessageId = "MessageId";
        public const string OriginalMessageId = "OriginalMessageId";
        public const string PublishedAt = "PublishedAt";
        public const string Path = "Path";
        public const string LastRouter = "LastRouter";
    }
}
