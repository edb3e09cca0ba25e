/*
 * Declares the operations a POS user-interface driver exposes: screens and buttons, status
 * indicators, modal dialogs, the sales panel, recall by preview, floating screens, double crew,
 * outage and mobile screens. Connection details reach an implementation only through Initialize,
 * and implementations are disposable. Most dialog methods return an int code and hand back the
 * chosen value, index or file through an out parameter. Some newer dialogs return a typed command
 * or response object instead.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Models.Dialogs.Detail;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage;
using ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ScPwdDiscount;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TestScript;
using ZaldeVio.Contracts.Pos.Models.MessageAreas;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.Pos.Models.Screens.DraviDex;
using ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew;
using ZaldeVio.Contracts.Pos.Models.Screens.Mobile;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;
using ZaldeVio.Drivers.Pos.Ui.Dialog;
using ZaldeVio.Drivers.Pos.Ui.Enums;
using ZaldeVio.Drivers.Pos.Ui.Screen;
using ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen;

namespace ZaldeVio.Drivers.Pos.Ui
{
    /// <summary>
    /// Extends IDisposable, so the owner should dispose an implementation when it is finished with
    /// it.
    /// </summary>
    public interface INpGuiSharp : IDisposable
    {
        /// <summary>
        /// Takes the same node, logical name, host, port and prefix as
        /// IPosServiceCommunicator.Initialize. It adds two crew panel visibility flags and the iSrv
        /// value that every Np6DriverDll call also takes.
        /// </summary>
        void Initialize(string nodeName, string logicalName, string hostAddress, int portNumber, string httpPrefix, bool isDynamicCrewVisible, bool isDoubleCrewVisible, int iSrv);

        void EndEvent();

        void FinalizeNpSharGui();

        void ShowScreen(int screenNumber);

        void ChangeFloatScreenButton(int buttonNumber, string productCode, string property);

        void ChangeScreenButton(int buttonNumber, string productCode, string property);

        void ChangeFloatScreenButtons(List<ButtonProperties> buttonPropertyDictionary);

        List<string> GetProductCodeList(int screenNumber);

        void ShowPrices(List<ShowPriceInfo> showPriceInfo, bool fromFloatScreen);

        void HidePrices();

        /// <summary>
        /// The parameters match the properties of ScreenNumPad one for one, but the format here is
        /// the NumpadFormat enum while ScreenNumPad holds a TextContainerType.
        /// </summary>
        void SetScreenNumPad(bool onCore, NumpadFormat numpadFormat, int decimalPlaces, string text, string textTopLeft, string textBottomLeft, string textTopRigth, string value, string currencySymbol);

        void DeactivateScreenNumPad();

        void ChangeScreenButtons(List<ButtonProperties> buttonPropertyDictionary);

        void SetDynamicProperty(string propertyKey, string value);

        void SetScreenButtonsState(IEnumerable<ScreenButtonStateWrapper> screenButtonsState);

        void SetPosStatus(string posStatus);

        void SetQuantityIndicator(int quantity);

        void StartOrderTime(int initialTime, int alertThreshold);

        void StopOrderTime();

        void SetOrderMemoryIndicator(string orderMemory);

        void SetGenericCounter(bool active, int timeout);

        void SetOperatorName(string operatorName);

        void SetDimension(string dimension);

        void SetTerminalId(string terminalId);

        void SetOperationMode(string mode);

        void SetStoredOrders(int storedOrders);

        void SetCashDrawerStatus(string status);

        void SetInfoText(string text);

        int ShowMessageDialog(string message, string buttonMessage, bool isDefaultFont, int timeout);

        int ShowMessageDialogEx(string message, bool isDefaultFont, string button1Text, string button2Text, int timeout);

        void CloseDialog();

        void UpdateMessageDialog(string message, string buttonText, int timeout);

        int ShowYesNoDialog(string message, string yesButtonText, string noButtonText, bool defaultYes, bool isDefaultFont, int timeout);

        int ShowCustomDialog(string message, List<Button> buttons, int defaultResponse, int indexFocused, int timeout);

        int ShowDialog();

        void ResolveDialog(int dialogResponseCode);

        /// <summary>
        /// Returns an int code and passes the entered text back through response. The format picks
        /// one of the NumpadFormat values, such as Date or Percent.
        /// </summary>
        int ShowNumpadDialog(NumpadFormat format, string message, string textBackgroundColor, string maxValueAllowed, string initialValue, int maxDigits, int timeout, out string response);

        int ShowPinpadDialog(PinpadFormat format, string message, string textBackgroundColor, string maxValueAllowed, string initialValue, int maxDigits, int timeout , out string response);

        /// <summary>
        /// The returned int can be passed to pickListDialogData.GetResponseCode only if it is a
        /// button index, which this signature does not settle. The selection comes back as a
        /// string.
        /// </summary>
        int ShowPickListDialog(PickListDialogData pickListDialogData, out string response);

        void SetSalesPanel(SalesPanel coreSalesPanel, string date, string startTime);

        void ToggleSalesPanelPosition();

        /// <summary>
        /// Takes the picture as raw bytes, whereas RecallByPreviewData.AddCell stores the picture
        /// as a base64 string.
        /// </summary>
        void AddPreviewCell(string orderKey, string header, bool isSelected, byte[] picture, SalesPanelOrder cell);

        void SetRecallByPreview();

        void ClearRecallByPreviewOrderList();

        void TogglePreviewMode();

        int SetPrintPreview(string text, bool isDefaultFont, int timeout);

        void ShowSaleMessageArea(string message, bool isQuestion);

        void HideSaleMessageArea();

        void ShowPromotionMessage(PromotionMessageArea message);

        void HidePromotionMessage();

        int ShowPickListButtonDialog(string title, string message, string key, string buttonInfo, int timeout);

        /// <summary>
        /// dynamicButtonNumbers maps an int key to a list of button numbers.
        /// </summary>
        void ShowFloatingScreen(int floatingScreenNumber, Dictionary<int, List<int>> dynamicButtonNumbers);

        void CloseFloatingScreen();

        void SetFloatScreenDynamicList(FloatScreenDynamicList floatScreenDynamicList);

        void TryClearFloatScreenDynamicList();

        void ResetFloatingScreenOffset();

        /// <summary>
        /// Returns a code and gives the chosen row position through selectedIndex.
        /// </summary>
        int ShowRecallByListDialog(IEnumerable<DetailDialogOption> options, int timeout, out int selectedIndex);

        void SetDoubleCrewType(DoubleCrewType type);

        void SetDynamicCrewPanel(string state);

        void SetDoubleCrew(DoubleCrew doubleCrew);

        void SetDoubleCrewCarImage(SalesPanelOrder order, DoubleCrewMode mode);

        void HideDoubleCrewPanel();

        void SetPicture(string orderKey, byte[] picture);

        void SetDoubleCrewPanelMode(int mode);

	    /// <summary>
	    /// Returns a code and identifies the chosen receipt by a string in selectedFile.
	    /// ShowRecallFromMemoryDialog reports an index instead.
	    /// </summary>
	    int ShowReprintPreviewDialog(string infoMessage, List<ReceiptData> receiptDataList, int timeout, out string selectedFile);

        int ShowRefundDialog(string infoMessage, List<ReceiptData> receiptDataList, int timeout, out string selectedFile);

        int ShowRecallFromMemoryDialog(List<ReceiptData> receiptDataList, int timeout, out int selectedIndex);

        int ShowSelectOrderDialog(List<ReceiptData> receiptDataList, string okButtonText, string cancelButtonText, int timeout, out string selectedFile);

        void ShowOutageScreen(List<string> dynamicButtons, ScreenType screenType);

        void UpdateOutageScreenItems(OutageScreenItems outageScreenItems);

        void SetLanrarelGroupButtons(LanrarelGroupButtons lanrarelGroupButtons);

        void ShowMobileRecallScreen(MobileRecallScreen mobileRecallScreen);

        void ShowMobileRecallOrderView(MobileRecallOrderView mobileRecallOrderView);

        void ShowMobileSearchScreen(MobileSearchScreen mobileSearchScreen);

        void SetTitleBar(string title);

        /// <summary>
        /// DialogResponseCode defines EmergencyRollback codes for local rollback, store-wide
        /// rollback, close and cancel.
        /// </summary>
        int ShowEmergencyRollback(EmergencyRollbackDialog dialog, int timeout);

        /// <summary>
        /// Returns a BasicDialogCommand instead of an int, with the entered quantity in the out
        /// parameter.
        /// </summary>
        BasicDialogCommand ShowScPwdDialog(ScPwdDialog dialog, out int quantity);
        
        /// <summary>
        /// Returns the item list directly and the command through the out parameter, the reverse of
        /// ShowScPwdDialog.
        /// </summary>
        List<ProductTaggingItem> ShowProductTaggingDialog(ProductTaggingDialog dialog, out BasicDialogCommand responseCommand);

        /// <summary>
        /// Packs the whole result into one response object, with no out parameter.
        /// </summary>
        EditOutageDialogResponse ShowEditOutageDialog(EditOutageDialog dialog);

        /// <summary>
        /// Returns a code and names the function to run through the out parameter.
        /// </summary>
        int ShowTestScriptDialog(TestScriptDialog dialog, out string functionNameToExecute);
    }
}
