/*
 * Defines the WCF service contract a client uses to drive a point-of-sale screen. It shows main
 * and floating screens, sets button and price display, updates status fields and opens dialogs,
 * numpads, pinpads and special screens. Every member uses a default OperationContract, so each
 * call is request-reply, void calls included, and the client waits for the service's reply. Dialog
 * operations return their outcome in that reply. CloseDialog, ResolveDialog and DialogButtonAction
 * let a caller end or drive a dialog from outside it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Models.Dialogs;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PrintPreview;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ScPwdDiscount;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ButtonPickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Message;
using ZaldeVio.Contracts.Pos.Models.Dialogs.PickList;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TabView;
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
    /// With no Name or Namespace set, the contract takes the interface name and the WCF default
    /// namespace, so renaming the interface changes the contract clients bind to.
    /// </summary>
    [ServiceContract]
    public interface IPos : IService
    {
        [OperationContract]
        void Initialize();

        /// <summary>
        /// Screens are addressed by number, but CloseFloatingScreen takes none, so it cannot name
        /// which floating screen to close.
        /// </summary>
        [OperationContract]
        void ShowScreen(int screenNumber);

        [OperationContract]
        void ShowFloatingScreen(int floatingScreenNumber);

        [OperationContract]
        void CloseFloatingScreen();


        /// <summary>
        /// Not a WCF async pattern operation: it returns void and is still request-reply. At
        /// contract level it differs from ActivateScreenNumpad only in returning no
        /// ScreenNumpadResponse.
        /// </summary>
        [OperationContract]
        void ActivateScreenNumpadAsync(ScreenNumpad screenNumpad);

        [OperationContract]
        ScreenNumpadResponse ActivateScreenNumpad(ScreenNumpad screenNumpad);

        [OperationContract]
        void DeactivateScreenNumpad();


        /// <summary>
        /// Operation names come from method names and WCF rejects duplicates, so single and batch
        /// calls differ by name (Button versus Buttons) rather than by overloading.
        /// </summary>
        [OperationContract]
        void SetScreenButtonProperties(ScreenButtonProperties screenButtonProperties);

        [OperationContract]
        void SetScreenButtonsProperties(IEnumerable<ScreenButtonProperties> screenButtonsProperties);

        [OperationContract]
        void SetFloatingScreenButtonProperties(ScreenButtonProperties screenButtonProperties);

        [OperationContract]
        void SetFloatingScreenButtonsProperties(IEnumerable<ScreenButtonProperties> screenButtonsProperties);

        /// <summary>
        /// The product strings come back as a serialized collection, so the caller receives a
        /// copied list rather than a live view of the service's data.
        /// </summary>
        [OperationContract]
        IEnumerable<string> GetScreenProducts(int screenNumber);


        /// <summary>
        /// Prices go to the main or the floating screen through separate calls, but HidePrices
        /// takes no target.
        /// </summary>
        [OperationContract]
        void ShowPricesOnScreen(IEnumerable<ShowPriceProperties> showPriceProperties);

        [OperationContract]
        void ShowPricesOnFloatingScreen(IEnumerable<ShowPriceProperties> showPriceProperties);

        [OperationContract]
        void HidePrices();


        [OperationContract]
        void SetStatus(Status status);

        [OperationContract]
        void SetQuantity(int quantity);

        [OperationContract]
        void ClearQuantity();

        /// <summary>
        /// DataContractSerializer keeps the DateTime's Kind, so a UTC and a local start time with
        /// the same clock reading are sent differently.
        /// </summary>
        [OperationContract]
        void StartOrderTime(DateTime startTime, int alertThreshold);

        [OperationContract]
        void StopOrderTime();

        [OperationContract]
        void SetOrderMemory(string orderMemory);

        [OperationContract]
        void SetOperatorName(string operatorName);

        [OperationContract]
        void SetDimension(string dimension);

        [OperationContract]
        void SetTerminalId(string terminalId);

        [OperationContract]
        void SetOperationMode(string operationMode);

        [OperationContract]
        void SetStoredOrders(int storedOrders);

        [OperationContract]
        void SetCashDrawerStatus(string cashDrawerStatus);

        [OperationContract]
        void SetMessage(string message, bool isAlert);


        /// <summary>
        /// Returns the user's outcome as a DialogResponse; GetMessageDialog and UpdateMessageDialog
        /// read and replace the message dialog's content as separate calls.
        /// </summary>
        [OperationContract]
        DialogResponse ShowMessageDialog(MessageDialog messageDialog);

        [OperationContract]
        MessageDialog GetMessageDialog();

        [OperationContract]
        void UpdateMessageDialog(MessageDialog messageDialog);

        [OperationContract]
        DialogResponse ShowButtonPickListDialog(ButtonPickListDialog buttonPickListDialog);

        [OperationContract]
        DialogResponse ShowPickListDialog(PickListDialog pickListDialog);

        /// <summary>
        /// Takes no identifier, so it cannot choose among dialogs; ResolveDialog instead lets the
        /// caller supply the DialogResponse itself.
        /// </summary>
        [OperationContract]
        void CloseDialog();

        [OperationContract]
        NumpadResponse ShowNumpad(Numpad numpad);


        [OperationContract]
        PinpadResponse ShowPinpad(Pinpad pinpad);


        [OperationContract]
        void SetSalesPanel(SalesPanel salesPanel);

        /// <summary>
        /// Written fully qualified because the System namespace, also imported here, has its own
        /// Action delegate, and the bare name would be ambiguous.
        /// </summary>
        [OperationContract]
        void ExecuteAction(ZaldeVio.Contracts.ScreenDb.Model.Action action);

        [OperationContract]
        void SetRecallByPreview(RecallByPreview recallByPreview);

        [OperationContract]
        void ToggleRecallByPreviewDetailVisibility();

        [OperationContract]
        void DialogButtonAction(int buttonIndex, IEnumerable<int> selectedOptionsIndexes);

        [OperationContract]
        DialogResponse ShowPrintPreviewDialog(PrintPreviewDialog printPreviewDialog);

        [OperationContract]
        void ShowSaleMessageArea(SaleMessageArea saleMessageArea);

        [OperationContract]
        void HideSaleMessageArea();

        [OperationContract]
        void ShowPromotionMessageArea(PromotionMessageArea promotionMessageArea);

        [OperationContract]
        void HidePromotionMessageArea();

        [OperationContract]
        void SetDynamicProperty(DynamicProperty dynamicProperty);

        [OperationContract]
        void ToggleSalesPanelPosition();

        [OperationContract]
        void ShowDoubleCrew(DoubleCrew doubleCrew);

        [OperationContract]
        void ShowDoubleCrewCarImage(DoubleCrewCarImage doubleCrewCarImage);

        [OperationContract]
        void HideDoubleCrewPanel();

        [OperationContract]
        DialogResponse ShowDetailDialog(DetailDialog detailDialog);

        /// <summary>
        /// Targets one option by index with a new TextContainer, so a caller does not have to send
        /// a whole DetailDialog again.
        /// </summary>
        [OperationContract]
        void UpdateDetailDialogOptionDetail(int optionIndex, TextContainer detail);

        [OperationContract]
        void SetScreenGrillPanel(ScreenGrillPanel screenGrillPanel);

        /// <summary>
        /// A grill panel button is identified by an item id string plus a button index.
        /// </summary>
        [OperationContract]
        void SetScreenGrillPanelButtonProperties(string itemId, int buttonIndex, ScreenButtonProperties screenButtonProperties);

        [OperationContract]
        void SetTitleBar(TitleBar titleBar);

        [OperationContract]
        void SetScreenButtonsState(IEnumerable<ScreenButtonStateWrapper> screenButtonsState);

        [OperationContract]
        void ShowOutageScreen(OutageScreen outageScreen);

        [OperationContract]
        void ShowAutoComplete();

        [OperationContract]
        void UpdateOutageScreenItems(OutageScreenItems outageScreenItems);

        [OperationContract]
        void PosSetLanrarelGroupButtons(LanrarelGroupButtons lanrarelGroupButtons);

        [OperationContract]
        void PosShowMoreLanrarelProductsOfGroup(string category);

        [OperationContract]
        void ShowMobileRecallScreen(MobileRecallScreen mobileRecallScreen);

        [OperationContract]
        void ShowMobileRecallOrder(MobileRecallOrderView mobileRecallOrderView);

        [OperationContract]
        void ShowMobileSearchScreen(MobileSearchScreen mobileSearchScreen);

        /// <summary>
        /// From here on, specialized dialogs return their own response types instead of
        /// DialogResponse.
        /// </summary>
        [OperationContract]
        EmergencyRollbackResponse ShowEmergencyRollback(EmergencyRollbackDialog emergencyRollback);

        [OperationContract]
        TabWaveDialogResponse ShowTabWaveDialog(TabWaveDialog dialog);

        /// <summary>
        /// Takes and returns nothing, but as a request-reply call it still makes a full round trip
        /// to the service.
        /// </summary>
        [OperationContract]
        void KeepAlive();

        /// <summary>
        /// Takes the same DialogResponse type that the Show dialog calls return, so a caller can
        /// hand in a dialog's outcome itself.
        /// </summary>
        [OperationContract]
        void ResolveDialog(DialogResponse dialogResponse);

        [OperationContract]
        ScPwdDialogResponse ShowScPwdDialog(ScPwdDialog scPwdDialog);

        [OperationContract]
        ProductTaggingDialogResponse ShowProductTaggingDialog(ProductTaggingDialog dialog);

        [OperationContract]
        void SetGenericCounter(GenericCounterData genericCounterData);

        /// <summary>
        /// DoubleCrewPanelMode values are explicit (Visible -1, Hidden 1, Off 0), so a
        /// default-constructed mode sent here is Off.
        /// </summary>
        [OperationContract]
        void SetDoubleCrewPanelMode(DoubleCrewPanelMode mode);

        [OperationContract]
        EditOutageDialogResponse ShowEditOutageDialog(EditOutageDialog dialog);

        [OperationContract]
        TestScriptDialogResponse ShowTestScriptDialog(TestScriptDialog dialog);
    }
}
