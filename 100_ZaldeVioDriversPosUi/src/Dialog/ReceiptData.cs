namespace ZaldeVio.Drivers.Pos.Ui.Dialog
{
    /// <summary>
    /// Ties a receipt description to the file whose text is shown.
    /// </summary>
    public class ReceiptData
    {
        public string Description { get; set; }
        public string FilePath { get; set; }
    }
}
