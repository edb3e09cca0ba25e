namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    /// <summary>
    /// The sideCode of an order: side 1 (buns), side 2 (meats) or both, with the numbers that
    /// OrderStatus reads for IsSide1/IsSide2.
    /// </summary>
    public enum Side
    {
        Buns = 1,
        Meats = 2,
        Both = 3
    }
}
