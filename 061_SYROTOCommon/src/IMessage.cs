namespace SYROTO.Common
{
    /// <summary>
    /// A message that the kiosk publishes (analytics hits); JsonExtensions.ToJSON writes it.
    /// </summary>
    public interface IMessage
    {
    }
}
