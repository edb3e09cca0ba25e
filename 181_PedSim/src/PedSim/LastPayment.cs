namespace PedSim
{
    /// <summary>
    /// The last approved capture, kept so a VOID can give it back.
    /// </summary>
    public class LastPayment
    {
        public decimal Amount { get; set; }
        public bool Credit { get; set; }
        public string AccountNumber { get; set; }
    }
}
