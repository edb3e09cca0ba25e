namespace ZaldeVio.Plugin.ORB.Services.Formatter
{
    public interface IOrderFormatter
    {
        string GetOrderId(Contracts.ORB.Model.Order order);
    }
}
