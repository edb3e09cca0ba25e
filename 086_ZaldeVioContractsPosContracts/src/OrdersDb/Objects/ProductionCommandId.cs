namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    /// <summary>
    ///  The production command identifier.
    /// </summary>
    public enum ProductionCommandId
    {
        /// <summary>
        /// The start.
        /// </summary>
        Start = 0,

        /// <summary>
        /// The sale.
        /// </summary>
        Sale = 1,

        /// <summary>
        /// The store.
        /// </summary>
        Store = 2,

        /// <summary>
        /// The recall.
        /// </summary>
        Recall = 3,

        /// <summary>
        /// The recall sq.
        /// </summary>
        RecallSq = 4,

        /// <summary>
        /// The recall mm.
        /// </summary>
        RecallMm = 5,

        /// <summary>
        /// The total.
        /// </summary>
        Total = 6,

        /// <summary>
        /// The tender.
        /// </summary>
        Tender = 7,

        /// <summary>
        /// The closed.
        /// </summary>
        Closed = 8,

        /// <summary>
        /// The ot cancel.
        /// </summary>
        OtCancel = 9,

        /// <summary>
        /// The cs cancel.
        /// </summary>
        CsCancel = 10,

        /// <summary>
        /// The bump recall.
        /// </summary>
        BumpRecall = 11,

        /// <summary>
        /// The bump serve.
        /// </summary>
        BumpServe = 12,

        /// <summary>
        /// The bump undo.
        /// </summary>
        BumpUndo = 13,

        /// <summary>
        /// The bump next.
        /// </summary>
        BumpNext = 14,

        /// <summary>
        /// The held.
        /// </summary>
        Held = 15,

        /// <summary>
        /// The bump zoom.
        /// </summary>
        BumpZoom = 16,

        /// <summary>
        /// The alridex refresh.
        /// </summary>
        AlridexRefresh = 17,

        /// <summary>
        /// The bump side on off.
        /// </summary>
        BumpSideOnOff = 18,

        /// <summary>
        /// The sos.
        /// </summary>
        Sos = 19,

        /// <summary>
        /// The alridex subscribe.
        /// </summary>
        AlridexSubscribe = 20,

        /// <summary>
        /// The waste.
        /// </summary>
        Waste = 21,

        /// <summary>
        /// The tick.
        /// </summary>
        Tick = 22,

        /// <summary>
        /// The clean up orders.
        /// </summary>
        CleanUpOrders = 23,

        /// <summary>
        /// The refresh area.
        /// </summary>
        RefreshArea = 24,

        /// <summary>
        /// The alridex update status.
        /// </summary>
        AlridexUpdateStatus = 25,

        /// <summary>
        /// The get properties.
        /// </summary>
        GetProperties = 26,

        /// <summary>
        /// The choose prod volume.
        /// </summary>
        ChooseProdVolume = 27,

        /// <summary>
        /// The update tandem.
        /// </summary>
        UpdateTandem = 28,

        /// <summary>
        /// The rotate.
        /// </summary>
        Rotate = 29,

        /// <summary>
        /// The bump previous.
        /// </summary>
        BumpPrevious = 30,

        /// <summary>
        /// The reroute.
        /// </summary>
        Reroute = 31,

        /// <summary>
        /// The take picture.
        /// </summary>
        TakePicture = 32,

        /// <summary>
        /// The save picture.
        /// </summary>
        SavePicture = 33,

        /// <summary>
        /// The get picture.
        /// </summary>
        GetPicture = 34,

        /// <summary>
        /// The del picture.
        /// </summary>
        DelPicture = 35,

        /// <summary>
        /// The crash point.
        /// </summary>
        CrashPoint = 36,

        /// <summary>
        /// The force tandem.
        /// </summary>
        ForceTandem = 37,

        /// <summary>
        /// The bump runner next.
        /// </summary>
        BumpRunnerNext = 38,

        /// <summary>
        /// The bump runner serve.
        /// </summary>
        BumpRunnerServe = 39,

        /// <summary>
        /// The bump runner held.
        /// </summary>
        BumpRunnerHeld = 40,

        /// <summary>
        /// The enable tandem.
        /// </summary>
        EnableTandem = 41,

        /// <summary>
        /// The query tandem.
        /// </summary>
        QueryTandem = 42,

        /// <summary>
        /// The enable runner.
        /// </summary>
        EnableRunner = 43,

        /// <summary>
        /// The bday just opened.
        /// </summary>
        BdayJustOpened = 44,

        /// <summary>
        /// The bday just closed.
        /// </summary>
        BdayJustClosed = 45,

        /// <summary>
        /// The check auto grill.
        /// </summary>
        CheckAutoGrill = 46,

        /// <summary>
        /// The detailed sos.
        /// </summary>
        DetailedSos = 47,

        /// <summary>
        /// The alridex refresh initial state.
        /// </summary>
        AlridexRefreshInitialState = 48,

        /// <summary>
        /// The que info.
        /// </summary>
        QueInfo = 49,

        /// <summary>
        /// The enable walk the line.
        /// </summary>
        EnableWalkTheLine = 50,

        /// <summary>
        /// The enable dual bump.
        /// </summary>
        EnableDualBump = 51,

        /// <summary>
        /// The set dual bump init.
        /// </summary>
        SetDualBumpInit = 52,

        /// <summary>
        /// The bump init undo.
        /// </summary>
        BumpInitUndo = 53,

        /// <summary>
        /// The set alridex orders.
        /// </summary>
        SetAlridexOrders = 54,

        /// <summary>
        /// The check dual bump init.
        /// </summary>
        CheckDualBumpInit = 55,

        /// <summary>
        /// The back from total.
        /// </summary>
        BackFromTotal = 56,

        /// <summary>
        /// The enable dual display.
        /// </summary>
        EnableDualDisplay = 57,

        /// <summary>
        /// The check grill failed.
        /// </summary>
        CheckGrillFailed = 58,

        /// <summary>
        /// The save invoice.
        /// </summary>
        SaveInvoice = 59,

        /// <summary>
        /// The get invoice.
        /// </summary>
        GetInvoice = 60,

        /// <summary>
        /// The del invoice.
        /// </summary>
        DelInvoice = 61,

        /// <summary>
        /// The del halted invoice.
        /// </summary>
        DelHaltedInvoice = 62,

        /// <summary>
        /// The set account mode.
        /// </summary>
        SetAccountMode = 63,

        /// <summary>
        /// The set blocked hot.
        /// </summary>
        SetBlockedHot = 64,

        /// <summary>
        /// The toggle expo routing.
        /// </summary>
        ToggleExpoRouting = 65,

        /// <summary>
        /// The recall recovery.
        /// </summary>
        RecallRecovery = 66,

        /// <summary>
        /// The enable dual point double bump.
        /// </summary>
        EnableDualPointDoubleBump = 67,

        /// <summary>
        /// The bump held scroll.
        /// </summary>
        BumpHeldScroll = 68,

        /// <summary>
        /// The set mobile payment.
        /// </summary>
        SetMobilePayment = 69,

        /// <summary>
        /// The recall mobile.
        /// </summary>
        RecallMobile = 70,

        /// <summary>
        /// The enable print on serve.
        /// </summary>
        EnablePrintOnServe = 71,

        /// <summary>
        /// The bump delivered.
        /// </summary>
        BumpDelivered = 72,

        /// <summary>
        /// The clear order.
        /// </summary>
        ClearOrder = 73,

        /// <summary>
        /// The get routes.
        /// </summary>
        GetRoutes = 74,

        /// <summary>
        /// The remove mobile payment.
        /// </summary>
        RemoveMobilePayment = 75,

        /// <summary>
        /// The change parked location.
        /// </summary>
        ChangeParkedLocation = 76,

        /// <summary>
        /// The picture ready.
        /// </summary>
        PictureReady = 77,

        /// <summary>
        /// The bump next parked.
        /// </summary>
        BumpNextParked = 78,

        /// <summary>
        /// The bump zoom parked.
        /// </summary>
        BumpZoomParked = 79,

        /// <summary>
        /// The bump previous parked.
        /// </summary>
        BumpPreviousParked = 80,

        /// <summary>
        /// The enable dt auto merge.
        /// </summary>
        EnableDtAutoMerge = 81,

        /// <summary>
        /// The init dt auto merge.
        /// </summary>
        InitDtAutoMerge = 82,

        /// <summary>
        /// The web service started.
        /// </summary>
        WebServiceStarted = 83,

        /// <summary>
        /// The external merge.
        /// </summary>
        ExternalMerge = 84,

        /// <summary>
        /// The external cashier.
        /// </summary>
        ExternalCashier = 85,

        /// <summary>
        /// The external expo.
        /// </summary>
        ExternalExpo = 86,

        /// <summary>
        /// The external app active.
        /// </summary>
        ExternalAppActive = 87,

        /// <summary>
        /// The reset load balance.
        /// </summary>
        ResetLoadBalance = 88,

        /// <summary>
        /// The enable mirror.
        /// </summary>
        EnableMirror = 89,

        /// <summary>
        /// The disable mirror.
        /// </summary>
        DisableMirror = 90,

        /// <summary>
        /// The smart routing command.
        /// </summary>
        SmartRoutingCommand = 91,

        /// <summary>
        /// The lanrarel start.
        /// </summary>
        LanrarelStart = 92,

        /// <summary>
        /// The lanrarel alert cell.
        /// </summary>
        LanrarelAlertCell = 93,

        /// <summary>
        /// The lanrarel bump alert.
        /// </summary>
        LanrarelBumpAlert = 94,

        /// <summary>
        /// The lanrarel stop.
        /// </summary>
        LanrarelStop = 95,

        /// <summary>
        /// The lanrarel reset.
        /// </summary>
        LanrarelReset = 96,
        
        /// <summary>
        /// The order update event.
        /// </summary>
        UpdateOrder = 97
    }
}
