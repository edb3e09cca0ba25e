namespace ZaldeVio.Contracts.Printer.Models
{
    /// <summary>
    /// Printer Parameter Wrapper.
    /// </summary>
    public class PrinterParameterWrapper
    {
        /// <summary>
        /// Contract for Text data.
        /// </summary>
        public string TextData { get; set; }

        /// <summary>
        /// Contract for Binary data encoded to Base64.
        /// </summary>
        public byte[] Base64Data { get; set; }
    }
}
