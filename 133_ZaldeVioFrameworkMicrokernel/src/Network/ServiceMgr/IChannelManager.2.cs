/*
 * Exposes a current channel of T plus Reset; T is covariant, output only.
 */
namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public interface IChannelManager<out T>
    {
        T CurrentChannel { get; }
        void Reset();
    }
}
