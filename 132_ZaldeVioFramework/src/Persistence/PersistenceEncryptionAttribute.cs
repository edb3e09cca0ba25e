/*
 * Class-level plugin metadata attribute that carries an encryption key string and an algorithm
 * choice as settable properties.
 */
namespace ZaldeVio.Framework.Persistence
{
    [System.Serializable]
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class PersistenceEncryptionAttribute : PluginMetaDataAttribute
    {
        public string EncryptionKey { get; set; }

        public EncryptionAlgorithm EncryptionAlgorithm { get; set; }
    }
}
