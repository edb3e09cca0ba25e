/*
 * Declares the POS user-interface contract as an abstract class with no fields and no bodies. A
 * concrete subclass gets its service plumbing from ServiceBase and must implement every member
 * listed here to satisfy IPos. Most members come in matching groups: Show and Hide or Close, Start
 * and Stop, Set and Clear, main screen and floating screen versions, and single-button and batch
 * setters. Dialogs, numpads and pinpads that return a response type hand a result back to the
 * caller, while the void members only push state to the display. Nothing here tracks state or
 * enforces call order; any such rule belongs to the subclass.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ZaldeVio.Contracts.Pos.Models.Dialogs;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ButtonPickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Message;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PrintPreview;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ScPwdDiscount;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TabView;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript;
using ZaldeVio.Contracts.Pos.Models.MessageAreas;
using ZaldeVio.Contracts.Pos.Models.Numpad;
using ZaldeVio.Contracts.Pos.Models.Pinpad;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.Pos.Models.Screens.DraviDex;
using ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew;
using ZaldeVio.Contracts.Pos.Models.Screens.Mobile;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;
using ZaldeVio.Contracts.Pos.Models.Screens.RecallByPreview;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad;
using ZaldeVio.Contracts.Pos.Models.TitleBar;
using ZaldeVio.Contracts.ScreenDb.Model;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.Pos
{
    /// <summary>
    /// Because every member is abstract, adding a member here breaks each existing subclass until
    /// it implements the new member.
    /// </summary>
    public abstract class PosBase : ServiceBase, IPos
    {
        /// <summary>
        /// Has no parameters, so any setup data must reach the subclass some other way before or
        /// during this call.
        /// </summary>
        public abstract void Initialize();

        public abstract void ShowScreen(int screenNumber);

        public abstract void ShowFloatingScreen(int floatingScreenNumber);

        public abstract void CloseFloatingScreen();

        /// <summary>
        /// Returns void, unlike ActivateScreenNumpad below, so a caller of this variant gets no
        /// ScreenNumpadResponse back.
        /// </summary>
        public abstract void ActivateScreenNumpadAsync(ScreenNumpad screenNumpad);
        /// <summary>
        /// Same input as the Async variant, but the caller receives a ScreenNumpadResponse.
        /// </summary>
        public abstract ScreenNumpadResponse ActivateScreenNumpad(ScreenNumpad screenNumpad);
        public abstract void DeactivateScreenNumpad();

        /// <summary>
        /// Single-button form; the batch form below takes a sequence of the same
        /// ScreenButtonProperties type.
        /// </summary>
        public abstract void SetScreenButtonProperties(ScreenButtonProperties screenButtonProperties);

        public abstract void SetScreenButtonsProperties(IEnumerable<ScreenButtonProperties> screenButtonsProperties);

        /// <summary>
        /// Floating-screen counterpart of SetScreenButtonProperties, with the same parameter type.
        /// </summary>
        public abstract void SetFloatingScreenButtonProperties(ScreenButtonProperties screenButtonProperties);

        public abstract void SetFloatingScreenButtonsProperties(IEnumerable<ScreenButtonProperties> screenButtonsProperties);

        /// <summary>
        /// Looks up products by screen number and returns them as plain strings.
        /// </summary>
        public abstract IEnumerable<string> GetScreenProducts(int screenNumber);

        /// <summary>
        /// Takes a sequence of ShowPriceProperties; the floating-screen version below takes the
        /// same type.
        /// </summary>
        public abstract void ShowPricesOnScreen(IEnumerable<ShowPriceProperties> showPriceProperties);

        public abstract void ShowPricesOnFloatingScreen(IEnumerable<ShowPriceProperties> showPriceProperties);

        /// <summary>
        /// Takes no screen argument, so it is the only removal call for prices shown by either Show
        /// method above.
        /// </summary>
        public abstract void HidePrices();

        public abstract void SetStatus(Enumerations.Status status);

        /// <summary>
        /// Paired with ClearQuantity, which takes no argument.
        /// </summary>
        public abstract void SetQuantity(int quantity);

        public abstract void ClearQuantity();

        /// <summary>
        /// Takes the start as a DateTime and the threshold as an int. UiOrderTimerIndicator carries
        /// the same pair, but holds the start time as a string.
        /// </summary>
        public abstract void StartOrderTime(DateTime startTime, int alertThreshold);

        /// <summary>
        /// Takes no arguments and is paired with StartOrderTime.
        /// </summary>
        public abstract void StopOrderTime();

        public abstract void SetOrderMemory(string orderMemory);

        public abstract void SetOperatorName(string operatorName);

        public abstract void SetDimension(string dimension);

        public abstract void SetTerminalId(string terminalId);
        public abstract void SetOperationMode(string operationMode);
        public abstract void SetStoredOrders(int storedOrders);
        public abstract void SetCashDrawerStatus(string cashDrawerStatus);

        /// <summary>
        /// The two arguments line up with UiMessageIndicator's Text and IsAlert properties.
        /// </summary>
        public abstract void SetMessage(string message, bool isAlert);

        /// <summary>
        /// Returns a DialogResponse. GetMessageDialog and UpdateMessageDialog work with the same
        /// MessageDialog type.
        /// </summary>
        public abstract DialogResponse ShowMessageDialog(MessageDialog messageDialog);
        public abstract MessageDialog GetMessageDialog();
        public abstract void UpdateMessageDialog(MessageDialog messageDialog);
        public abstract DialogResponse ShowButtonPickListDialog(ButtonPickListDialog buttonPickListDialog);
        public abstract DialogResponse ShowPickListDialog(PickListDialog pickListDialog);
        /// <summary>
        /// Takes no argument, so it cannot name which dialog to close.
        /// </summary>
        public abstract void CloseDialog();
        public abstract NumpadResponse ShowNumpad(Numpad numpad);
        public abstract PinpadResponse ShowPinpad(Pinpad pinpad);
        public abstract void SetSalesPanel(SalesPanel salesPanel);

        /// <summary>
        /// The parameter type is written out in full because both System and ScreenDb.Model are
        /// imported, and a bare Action would be ambiguous between the two namespaces.
        /// </summary>
        public abstract void ExecuteAction(ScreenDb.Model.Action action);
        public abstract void SetRecallByPreview(RecallByPreview recallByPreview);
        public abstract void ToggleRecallByPreviewDetailVisibility();

        /// <summary>
        /// Identifies the pressed button and the chosen options by integer index, not by option
        /// object.
        /// </summary>
        public abstract void DialogButtonAction(int buttonIndex, IEnumerable<int> selectedOptionsIndexes);

        public abstract DialogResponse ShowPrintPreviewDialog(PrintPreviewDialog printPreviewDialog);

        /// <summary>
        /// Show and Hide pairs for the sale and promotion message areas; the Hide methods take no
        /// argument.
        /// </summary>
        public abstract void ShowSaleMessageArea(SaleMessageArea saleMessageArea);
        public abstract void HideSaleMessageArea();

        public abstract void ShowPromotionMessageArea(PromotionMessageArea promotionMessageArea);
        public abstract void HidePromotionMessageArea();

        public abstract void SetDynamicProperty(DynamicProperty dynamicProperty);

        public abstract void ToggleSalesPanelPosition();

        public abstract void ShowDoubleCrew(Models.Screens.DoubleCrew.DoubleCrew doubleCrew);

        public abstract void ShowDoubleCrewCarImage(DoubleCrewCarImage doubleCrewCarImage);

        public abstract void HideDoubleCrewPanel();

        public abstract DialogResponse ShowDetailDialog(DetailDialog detailDialog);

        /// <summary>
        /// Addresses a detail dialog option by its index and replaces that option's text with a
        /// TextContainer.
        /// </summary>
        public abstract void UpdateDetailDialogOptionDetail(int optionIndex, Common.Models.TextContainer detail);

        public abstract void SetScreenGrillPanel(ScreenGrillPanel screenGrillPanel);

        /// <summary>
        /// Addresses a grill-panel button by a string item id plus a button index within that item.
        /// </summary>
        public abstract void SetScreenGrillPanelButtonProperties(string itemId, int buttonIndex, ScreenButtonProperties screenButtonProperties);


        public abstract void SetTitleBar(TitleBar titleBar);

        /// <summary>
        /// Takes a sequence of ScreenButtonStateWrapper values, so several buttons can be set in
        /// one call.
        /// </summary>
        public abstract void SetScreenButtonsState(IEnumerable<ScreenButtonStateWrapper> screenButtonsState);

        public abstract void ShowOutageScreen(OutageScreen outageScreen);

        public abstract void ShowAutoComplete();

        public abstract void UpdateOutageScreenItems(OutageScreenItems outageScreenItems);

        /// <summary>
        /// The Lanrarel pair: one sets group buttons, the other takes a category string.
        /// </summary>
        public abstract void PosSetLanrarelGroupButtons(LanrarelGroupButtons lanrarelGroupButtons);

        public abstract void PosShowMoreLanrarelProductsOfGroup(string category);

        public abstract void ShowMobileRecallScreen(MobileRecallScreen mobileRecallScreen);

        public abstract void ShowMobileRecallOrder(MobileRecallOrderView mobileRecallOrderView);

        public abstract void ShowMobileSearchScreen(MobileSearchScreen mobileSearchScreen);

        /// <summary>
        /// Each of these Show methods returns its own response type, not the shared DialogResponse.
        /// </summary>
        public abstract EmergencyRollbackResponse ShowEmergencyRollback(EmergencyRollbackDialog emergencyRollback);

        public abstract TabWaveDialogResponse ShowTabWaveDialog(TabWaveDialog dialog);

        public abstract void KeepAlive();

        /// <summary>
        /// Takes a DialogResponse, the same type returned by ShowMessageDialog, ShowPickListDialog
        /// and the other generic dialogs.
        /// </summary>
        public abstract void ResolveDialog(DialogResponse dialogResponse);
        public abstract ScPwdDialogResponse ShowScPwdDialog(ScPwdDialog scPwdDialog);

        public abstract ProductTaggingDialogResponse ShowProductTaggingDialog(ProductTaggingDialog dialog);

        public abstract void SetGenericCounter(GenericCounterData genericCounterData);

        public abstract void SetDoubleCrewPanelMode(Enumerations.DoubleCrewPanelMode mode);

        public abstract EditOutageDialogResponse ShowEditOutageDialog(EditOutageDialog dialog);

        public abstract TestScriptDialogResponse ShowTestScriptDialog(TestScriptDialog dialog);
    }
}
