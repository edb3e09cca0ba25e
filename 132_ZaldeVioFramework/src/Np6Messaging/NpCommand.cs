/*
 * Two short-based command numbers; passing one to SendReceive needs an explicit cast.
 */
namespace ZaldeVio.Framework.Np6Messaging
{
    public enum NpCommand : short
    {
        ExecuteValleroCommand = 25000,

        ExecuteZaldeVioCommand = 25001
    }
}
