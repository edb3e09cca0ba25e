/*
 * Parameter object holding a single integer Timeout value.
 */
namespace ZaldeVio.Contracts.CardReader.Models 
{
    public class CardReaderParameterWrapper
    {
        public int Timeout { get; set; }
    }
}
