namespace ZaldeVio.Drivers.Pos.Ui.Dialog
{
    /// <summary>
    /// Codes returned by the dialog methods of INpGuiSharp.
    /// </summary>
    public static class DialogResponseCode
    {
        /// <summary>
        /// Zero means an error, and it is also what PickListDialogData returns for an unknown
        /// button index.
        /// </summary>
        public const int DialogBoxError = 0;
        /// <summary>
        /// Ok and Yes share -2, so a caller cannot tell them apart by code alone.
        /// </summary>
        public const int DialogBoxOk = -2;
        public const int DialogBoxYes = -2;
        public const int DialogBoxNo = -3;
        public const int DialogBoxBack = -5;
        /// <summary>
        /// Print and Ok share 1, as do the RecallByPreviewDialog values that reuse 1 to 3; the
        /// meaning depends on which dialog was shown.
        /// </summary>
        public const int Print = 1;
        public const int Ok = 1;
        public const int Save = 2;
        public const int Cancel = 3;
        public const int RecallByPreviewDialogServe = 1;
        public const int RecallByPreviewDialogUpdate = 2;
        public const int RecallByPreviewDialogCancel = 3;

        /// <summary>
        /// Local Rollback button response code.
        /// </summary>
        public const int EmergencyRollbackLocalRollback = 1155;

        /// <summary>
        /// Store Wide Rollback (Core) response code.
        /// </summary>
        public const int EmergencyRollbackStoreWideRollback = 1153;

        /// <summary>
        /// Close button response code.
        /// </summary>
        public const int EmergencyRollbackClose = 1150;

        /// <summary>
        /// EmergencyRollback cancel response code.
        /// </summary>
        public const int EmergencyRollbackCancel = 1158;
    }
}
