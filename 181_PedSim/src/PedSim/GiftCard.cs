namespace PedSim
{
    /// <summary>
    /// The simulated gift (Arch) card: activated with a value, reloaded up to MaxBalance, spent by
    /// captures and emptied by GIFT_CLOSE.
    /// </summary>
    public class GiftCard
    {
        public const decimal MaxBalance = 500.00m;

        public GiftCard(int cardNumber)
        {
            AccountNumber = "600649" + cardNumber.ToString("0000000000");
            Reset();
        }

        public string AccountNumber { get; private set; }
        public decimal Amount { get; set; }
        public bool Active { get; private set; }

        public void Reset()
        {
            Active = false;
            Amount = 0.0m;
        }

        public void ActivateCard(decimal value)
        {
            Active = true;
            Amount = value;
        }

        public bool CanAddAmount(decimal value)
        {
            return Amount + value <= MaxBalance;
        }

        public void ReloadCard(decimal value)
        {
            Amount = Amount + value;
        }

        /// <summary>
        /// Empties the card and returns what it held.
        /// </summary>
        public decimal CashOut()
        {
            decimal amount = Amount;
            Amount = 0.0m;
            return amount;
        }

        public string GetMaskedNumber()
        {
            return new string('*', AccountNumber.Length - 4) + AccountNumber.Substring(AccountNumber.Length - 4);
        }

        public override string ToString()
        {
            return GetMaskedNumber();
        }
    }
}
