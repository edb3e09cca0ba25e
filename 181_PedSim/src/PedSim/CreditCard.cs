namespace PedSim
{
    /// <summary>
    /// The card the simulated PED reports as swiped.
    /// </summary>
    public class CreditCard
    {
        public string Number { get; set; }
        public string Type { get; set; }
        public int MonthExpire { get; set; }
        public int YearExpire { get; set; }
    }
}
