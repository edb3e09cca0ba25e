/*
 * Exposes a contract name and a CreateNew method returning an IChannelProvider.
 */
namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    public interface IChannelProviderFactory
    {
        string ContractName { get; }

        IChannelProvider CreateNew();
    }
}
