/*
 * Drives a fiscal printer by hand from a WPF window. Each button handler gathers parameters, calls
 * one method on the shared FiscalPrinter reached through the fcu property, and logs the outcome in
 * rtbMessage. Most handlers split txtInput on '-' and parse the pieces; when parsing or the call
 * throws, the catch writes a hint with the expected field layout back into txtInput. Result codes
 * become text through ShowReturnVal, and other output goes through ShowString. The EFT handlers
 * build TLV trees, serialize them into InfoMsg buffers, and answer a payment's follow-up request
 * through onEftPayment and parseInfoRequestAndSendResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using TalvaBex;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;
using System.Drawing;
using System.Globalization;
using TalvaBex.GMP;
using System.Collections;
using System.Windows.Threading;
using TalvaBex.Tlv;
using TalvaBex.Util;

namespace TestGUI
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Code page (ISO-8859-9, Latin-5) that getPointsFromInfoRequest uses to turn each 20-byte
		/// point definition into text; the bytes are decoded as they are, so any trailing filler
		/// bytes become part of the string.
		/// </summary>
		private const string CURRENTENCODING = "iso-8859-9";
		/// <summary>
		/// Holds the BackgroundWorker built by CreateAutoReceiptThread; each thread-test click
		/// replaces it with a new worker before starting it.
		/// </summary>
		private BackgroundWorker worker;

		/// <summary>
		/// Every handler reaches the device through this property. The first read copies
		/// FiscalPrinter.Instance into _fcu, and later reads return that cached reference, so all
		/// handlers share one printer object. The background worker in CreateAutoReceiptThread is
		/// the one place that builds its own FiscalPrinter instead.
		/// </summary>
		private FiscalPrinter fcu {
			get {
				if (_fcu == null)
					_fcu = FiscalPrinter.Instance;
				return _fcu;
			}
		}

		private FiscalPrinter _fcu = null;
		/// <summary>
		/// Fixed identifiers reused by btnExternalInvoicece_Click, btnCollection_Click and
		/// btnSales_Click, so those documents carry the same tax, reference and serial values.
		/// </summary>
		private string TaxNumber = "111222333";
		private string ReferanceNumber = "444455556666";
		private string SerialNumber = "999888777";

		/// <summary>
		/// Template item for btnAddItem_Click. Each click writes the typed entry id into this
		/// shared field before fcuAddItem, and all other item values stay as initialised here.
		/// </summary>
		private Item item = new Item {
			nEntryId = 1,
			strItemCode = "123",
			strItemText = "deneme",
			nUnitPrice = 100,
			nQuantity = 1,
			nDiscount = 0,
			nDepartmentIndex = 0
		};

		/// <summary>
		/// Writes a separator into the log and adds an implicit Paragraph style with zero margin to
		/// rtbMessage's resources, so the log's paragraphs are laid out without the default spacing
		/// between them.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			rtbMessage.AppendText("\n=====================\n");
			rtbMessage.FontSize = 11;
			var style = new Style(typeof(Paragraph));
			style.Setters.Add(new Setter(Paragraph.MarginProperty, new Thickness(0)));
			rtbMessage.Resources.Add(typeof(Paragraph), style);
		}

		private void btnOpenDoc_Click(object sender, RoutedEventArgs e)
		{
			// Opens a document of type 'S' with fixed serial and tax numbers, two feed lines and a
			// long fixed header string; only the result code is logged, not the receipt number the
			// call returns.
			var doc = new Document {
				type = (byte)'S',
				mode = 0,
				totalLineCount = 0,
				feedLineCount = 2,
				serialNumber = "12345678",
				taxNumber = "321654987",
				slipHeader = "SABOTAJ DURUMUNA DUSULDUGUNU GOSTERIR.                        X KONUMUNDAYKEN TEKNIK ISLEMLER MENUSUNDEN SERVIS MODU GIRIS ISLEMI UYGULANIR. SERVIS MD. ISLEMLER SECILEREK SERVIS MODU MENUSUNE GELINIR. SABOTAJ KURTARMA ISLEMI YAPILIRSABOTAJ DURUMUNA DUSULDUGUNU GOSTERIR. KASA KLAVYESI ANAHTARI EX KONUMUNDAYKEN TEKNIK ISLEMLER MENUSUNDEN SERVIS MODU GIRIS ISLEMI UYGULANIR. SERVIS MD. ISLEMLER SEOL11"
			};
			int res = fcu.fcuOpenDocument(doc, out int receiptNo);
			ShowReturnVal(res);
		}

		private void btnclosedoc_Click(object sender, RoutedEventArgs e)
		{
			int res = fcu.fcuCloseDoc(0);
			ShowReturnVal(res);
		}

		private void btnOpen_Click(object sender, RoutedEventArgs e)
		{
			int res = fcu.fcuOpen();
			ShowReturnVal(res);
		}

		/// <summary>
		/// Turns a device result code into its text with fcuErrorCodeAsString, appends it as a new
		/// log line and scrolls to the end. Nearly every handler reports through here, so the log
		/// shows one line per reported device call.
		/// </summary>
		private void ShowReturnVal(int result)
		{
			var disstr = "";
			fcu.fcuErrorCodeAsString(result, out disstr);
			rtbMessage.AppendText(disstr + "\n");
			rtbMessage.ScrollToEnd();
		}

		/// <summary>
		/// Formats bytes as upper-case two-digit hex, each followed by a space, with capacity
		/// reserved for three characters per byte. Example: { 0x0A, 0xFF } gives "0a " and "ff "
		/// from Convert.ToString(b, 16) plus the padding, and ToUpper then makes "0A FF ", with a
		/// trailing space. Null or empty input returns the marker text "NULL".
		/// </summary>
		public static string ByteArrayToHexString(byte[] data)
		{
			if (data == null || data.Length == 0) {
				return "NULL";
			}

			StringBuilder sb = new StringBuilder(data.Length * 3);

			foreach (byte b in data)
				sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
			return sb.ToString().ToUpper();
		}

		/// <summary>
		/// Sells one item from 'vat-quantity-amount-isWeight[-discount-discountType]-code-text'.
		/// Example: '1-2-150-0-ABC-Tea' has six fields, so codeIndex is 4, the unit is "AD" and
		/// discount stays 0. '1-2-150-0-10-1-ABC-Tea' has eight fields, so codeIndex is 6, with
		/// discount 10 of type 1. Seven fields take the six-field path and ignore the last field.
		/// Because the text is split on '-', no field can hold a hyphen or a negative number.
		/// </summary>
		private void btnSell_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int vatindex = Int32.Parse(strArr[0]);
				int quantity = Int32.Parse(strArr[1]);
				int amount = Int32.Parse(strArr[2]);
				int isWeight = Int32.Parse(strArr[3]);
				int codeIndex = (strArr.Length > 7) ? 6 : 4;
				// The code is cut to 20 characters and the text to 40 before the "00" prefix is
				// added, so the text sent can be up to 42 characters long.
				string itemCode = (strArr[codeIndex].Length > 20) ? strArr[codeIndex].Substring(0, 20) : strArr[codeIndex];
				string itemText = (strArr[codeIndex + 1].Length > 40) ? strArr[codeIndex + 1].Substring(0, 40) : strArr[codeIndex + 1];
				int discount = 0;
				int discountType = 0;
				// With eight fields, strArr[4] and strArr[5] are read as discount and discount
				// type, and the item code and text follow them. With fewer than six
				// fields the parse above throws and the hint is shown.
				if (strArr.Length > 7) {
					Int32.TryParse(strArr[4], out discount);
					Int32.TryParse(strArr[5], out discountType);
				}
				// isWeight 0 selects the unit "AD" and any other value selects "KG"; the discount
				// label and the constant before the out argument are the same on every click.
				int res = fcu.fcuItem(0, itemCode, "00" + itemText, quantity, amount, vatindex, isWeight, (isWeight == 0) ?
				                      "AD" : "KG", discount,
				                      "00SampleItemDiscount", discountType, 505, out int total);
				ShowReturnVal(res);
				ShowString("Total : " + total);
			} catch (Exception) {
				txtInput.Text = "vatIndex(0-8)-quantity(int)-amount-isWeight(0,1 ,0 = false)[-discount-discountType(0:NoDisc; 1:AmountDisc; 2:PercentDisc)]-itemCode-itemText";
			}
		}

		/// <summary>
		/// Opens a receipt of type 'F'. A numeric box value becomes the order id; any other text
		/// leaves orderId at whatever new Receipt holds.
		/// </summary>
		private void btnOpenReceipt_Click(object sender, RoutedEventArgs e)
		{
			int receiptNo;
			Receipt r = new Receipt {
				type = (byte)'F',
			};
			int orderId;
			if (int.TryParse(txtInput.Text, out orderId))
				r.orderId = orderId;
			int res = fcu.fcuOpenReceipt(r, out receiptNo);
			ShowReturnVal(res);
			ShowString("receiptNO : " + receiptNo);
		}

		private void ShowString(string str)
		{
			rtbMessage.AppendText(str + "\n");
			rtbMessage.ScrollToEnd();
		}

		/// <summary>
		/// Pays with tender type 0 and the label "00Cash", using the box value or 500 when the box
		/// does not hold an integer; the remaining balance the device returns is logged after the
		/// result code.
		/// </summary>
		private void btnTender_Click(object sender, RoutedEventArgs e)
		{
			int amount;
			if (!int.TryParse(txtInput.Text, out amount))
				amount = 500;

			int res = fcu.fcuTender(amount, "00Cash", 0, out int remaining);
			ShowReturnVal(res);
			ShowString("Balance : " + remaining);
		}

		/// <summary>
		/// Same flow as btnTender_Click but with tender type 9 and its own label; the 500 fallback
		/// applies here too.
		/// </summary>
		private void btnOtherTender_Click(object sender, RoutedEventArgs e)
		{
			int amount;
			if (!int.TryParse(txtInput.Text, out amount))
				amount = 500;

			var res = fcu.fcuTender(amount, "00Other Payment", 9, out int remaining);
			ShowReturnVal(res);
			ShowString("Balance : " + remaining);
		}

		/// <summary>
		/// Tender type 3 with its own label and the same 500 fallback.
		/// </summary>
		private void btnRestaurantTicket_Click(object sender, RoutedEventArgs e)
		{
			int amount;
			if (!int.TryParse(txtInput.Text, out amount))
				amount = 500;

			var res = fcu.fcuTender(amount, "00Restaurant Ticket", 3, out int remaining);
			ShowReturnVal(res);
			ShowString("Balance : " + remaining);
		}

		/// <summary>
		/// Reads 'amount-cashBack': the first field is the tender amount and the second the
		/// cash-back amount, while the tender type argument is fixed at 1. Only the result and the
		/// remaining balance are logged; the EftPayment filled by the call is not displayed.
		/// </summary>
		private void btnTenderCashBack_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int amount = Int32.Parse(strArr[0]);
				int cashBackAmount = Int32.Parse(strArr[1]);

				int res = fcu.fcuTenderWithCashBack(amount, "00Sample Cashback Tender", cashBackAmount, 1, out int remaining, out EftPayment payment);
				ShowReturnVal(res);
				ShowString("Balance : " + remaining);
			} catch (Exception) {
				txtInput.Text = "tenderAmount-tenderType(0:cash,1:creditcard,3:restTicket,9:otherPayment)";
			}
		}

		private void btnCancelDoc_Click(object sender, RoutedEventArgs e)
		{
			var res = fcu.fcuCancelDoc();
			ShowReturnVal(res);
		}

		/// <summary>
		/// Opens a document of type 'R' with every other Document field left at its default.
		/// </summary>
		private void btnOpenDocument_Click(object sender, RoutedEventArgs e)
		{
			var doc = new Document {
				type = (byte)'R',
			};
			int res = fcu.fcuOpenDocument(doc, out int receiptNo);
			ShowReturnVal(res);
		}

		/// <summary>
		/// Item discount from 'discount-discountType-vatIndex'. It differs from
		/// btnVoidItemDiscount_Click only in the first argument (0 here, 1 there) and in the
		/// printed label.
		/// </summary>
		private void btnItemDiscount_Click_1(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');

				int res = fcu.fcuItemDiscount(0, Int32.Parse(strlist[0]), "00Sample Item Discount", Int32.Parse(strlist[1]), Int32.Parse(strlist[2]), out int total);
				ShowReturnVal(res);
				ShowString("total : " + total);
			} catch (Exception) {
				txtInput.Text = "discount-discountType(0:NoDisc; 1:AmountDisc; 2:PercentDisc)-vatIndex(0-8)";
			}
		}

		/// <summary>
		/// Total discount from 'discount-discountType'. It differs from btnTotalDiscountVoid_Click
		/// only in the first argument (0 here, 1 there) and in the label.
		/// </summary>
		private void btnTotalDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int res = fcu.fcuTotalDiscount(0, Int32.Parse(strlist[0]), "00Sample Total Discount", Int32.Parse(strlist[1]), out int total);
				ShowReturnVal(res);
				ShowString("total : " + total);
			} catch (Exception) {
				txtInput.Text = "discount-discountType(0:NoDisc; 1:AmountDisc; 2:PercentDisc)";
			}
		}

		private void btnSubTotal_Click(object sender, RoutedEventArgs e)
		{
			int total;
			int res = fcu.fcuSubtotal(out total);
			ShowReturnVal(res);
			ShowString("total : " + total);
		}

		/// <summary>
		/// Prints two fixed free-text lines and logs each call's result separately.
		/// </summary>
		private void btnFreeText_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuFreeText("00Sen ne kadder mikemmel bir puroğramcısın"));
			ShowReturnVal(fcu.fcuFreeText("00c# ağladı beyeaa ...."));
		}

		/// <summary>
		/// Prints FCUState.ToString() straight after fcuGetInfo; no result line is logged for this
		/// call.
		/// </summary>
		private void btnGetState_Click(object sender, RoutedEventArgs e)
		{
			FCUState fs;
			int res = fcu.fcuGetInfo(out fs);

			ShowString(fs.ToString());
		}

		private void btnZReport_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuZ());
		}

		private void btnxReport_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuX());
		}

		/// <summary>
		/// Fiscal memory report with first argument 1 and fixed start and end strings in yyyyMMdd
		/// form.
		/// </summary>
		private void btnFM_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuFM(1, "20141225", "20141230"));
		}

		/// <summary>
		/// Calls fcuDrawer with 0 and logs the drawer status the device reports; btnAutoSale_Click
		/// makes the same call with 1.
		/// </summary>
		private void btnDrawer_Click(object sender, RoutedEventArgs e)
		{
			var res = fcu.fcuDrawer(0, out int drawerStatus);
			ShowReturnVal(res);
			ShowString("drawer status : " + drawerStatus);
		}

		private void btnEJReport_Click(object sender, RoutedEventArgs e)
		{
			var res = fcu.fcuEJReport(0, 0, "0", "10");
			ShowReturnVal(res);
		}

		/// <summary>
		/// EJ copy from 'type-start-startDoc-end-endDoc'. Only the type is parsed; the other four
		/// fields go to the device as text. The hint lists type 0 as Z based and type 1 as date
		/// based.
		/// </summary>
		private void btnEjCopy_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuEJCopy(Int32.Parse(strlist[0]), strlist[1], strlist[2], strlist[3], strlist[4]));
			} catch (Exception) {
				txtInput.Text = "type(0:Z; 1:Date)-start-startDoc-end-endDoc";
			}
		}

		private void btnEJ_Dump_Click(object sender, RoutedEventArgs e)
		{
			int z_No = 256;


			TalvaBex.ErrorInformation errorDetails;

			fcu.fcuGetErrorDetails(z_No, out errorDetails);

			ShowReturnVal(fcu.fcuEJDump(1, "20150101", "00000933", "20191110", "00000933", null));
		}

		private void btnGetTime_Click(object sender, RoutedEventArgs e)
		{
			string time;
			ShowReturnVal(fcu.fcuGetTime(out time));
			ShowString("Time : " + time);
		}

		private void btnStorageTest_Click(object sender, RoutedEventArgs e)
		{
			string code;
			ShowReturnVal(fcu.fcuStorageTest(out code));
			ShowString("Code : " + code);
		}

		/// <summary>
		/// Requests a service-mode code for a fixed key string and logs the code returned.
		/// btnSMVerify_Click passes the box text unchanged to fcuServiceModeVerify, and
		/// btnSMExit_Click calls fcuServiceModeExit.
		/// </summary>
		private void btnServiceMode_Click(object sender, RoutedEventArgs e)
		{
			string code;
			ShowReturnVal(fcu.fcuServiceModeRequest("SERVICE_MODE_KEY", out code));
			ShowString("Code : " + code);
		}

		private void btnSMVerify_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuServiceModeVerify(txtInput.Text));
		}

		private void btnSMExit_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuServiceModeExit());
		}

		private void btnGetAppVer_Click(object sender, RoutedEventArgs e)
		{
			string fis, evnt, mem;

			ShowReturnVal(fcu.fcuAppVersions(out fis, out evnt, out mem));

			ShowString("Fiscal App : " + fis);
			ShowString("Event Log  : " + evnt);
			ShowString("Fiscal Memory : " + mem);
		}

		/// <summary>
		/// Fetches the current and next-day department VAT tables and prints both only when the
		/// result is 0; on any other code only the error text appears.
		/// </summary>
		private void btnGetVat_Click(object sender, RoutedEventArgs e)
		{
			DepartmentVatTable dt, dt2;
			int res = fcu.fcuGetVats(out dt, out dt2);
			ShowReturnVal(res);
			if (res == 0) {
				showDepartmentVat(dt, "current");
				showDepartmentVat(dt2, "nextday");
			}
		}

		/// <summary>
		/// Prints one line per entry: the index, the percent padded to three digits, and the name
		/// right-aligned in 20 columns. Example: index 2, percent 8 and name "GIDA" give "2-008-"
		/// followed by 16 spaces and "GIDA". The loop runs over every element of deptVats.
		/// </summary>
		private void showDepartmentVat(DepartmentVatTable tbl, string title)
		{
			ShowString(title);
			for (int i = 0; i < tbl.deptVats.Length; ++i) {
				ShowString(String.Format("{0}-{1,3:000}-{2,20}", tbl.deptVats[i].index, tbl.deptVats[i].percent, tbl.deptVats[i].DeptName));
			}
		}

		private void btnGetVatTable_Click(object sender, RoutedEventArgs e)
		{
			VatTable tbl, tbl2;
			int res = fcu.fcuGetVATTable(out tbl, out tbl2);
			ShowReturnVal(res);
			if (res == 0) {
				showVatData(tbl, "current");
				showVatData(tbl2, "nextday");
			}
		}

		/// <summary>
		/// Prints each VAT entry as a two-digit index and a three-digit percent; index 3 with
		/// percent 18 gives "03--018".
		/// </summary>
		private void showVatData(VatTable vatTable, string title)
		{
			ShowString(title);
			for (int i = 0; i < vatTable.vats.Length; ++i) {
				ShowString(String.Format("{0:00}--{1:000}", vatTable.vats[i].index, vatTable.vats[i].percent));
			}
		}

		/// <summary>
		/// When the call returns 0, shows the meal-voucher department flag and VAT as four-digit
		/// numbers; 4 and 10 give "0004--0010".
		/// </summary>
		private void BtnGetMealVoucherVat_Click(object sender, RoutedEventArgs e)
		{
			int depFlag = 0;
			int vat = 0;
			int res = fcu.fcuGetMealVoucherDepartmentInfo(out depFlag, out vat);
			ShowReturnVal(res);
			if (res == 0) {
				ShowString(String.Format("{0:0000}--{1:0000}", depFlag, vat));
			}
		}

		/// <summary>
		/// Reads 'departmentFlag-vat' with Convert.ToInt32, and the hint gives 1, 2 and 4 as flag
		/// examples. The out value from the device is printed as a plain number after the result
		/// text.
		/// </summary>
		private void BtnSetMealVoucherVat_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int res = 0;
				ShowReturnVal(fcu.fcuSetMealVoucherDepartmentInfo(Convert.ToInt32(strlist[0]), Convert.ToInt32(strlist[1]), out res));
				ShowString(Convert.ToString(res));
			} catch (Exception) {
				txtInput.Text = "departmentFlag(1,2,4,..)-Vat";
			}
		}

		/// <summary>
		/// Sets one receipt header line from 'lineNum-text'. The text is only what lies between the
		/// first and second hyphen, so a line containing '-' is cut there.
		/// </summary>
		private void btnReceiptHeader_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int lineNum = int.Parse(strlist[0]);
				ShowReturnVal(fcu.fcuSetReceiptHeader(lineNum, strlist[1]));
			} catch (Exception) {
				txtInput.Text = "linenum-[option]line";
			}
		}

		private void btnPrinterStatus_Click(object sender, RoutedEventArgs e)
		{
			string status;
			ShowReturnVal(fcu.fcuPrinterStatus(out status));
			ShowString("Status : " + status);
		}

		/// <summary>
		/// Passes the box text unchanged as the new time; unlike btnTimeAdjust_Click, this handler
		/// checks no format.
		/// </summary>
		private void btnSetTime_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuSetTime(txtInput.Text));
		}

		private void btnRecoverSabotage_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuRecoverSabotage());
		}

		private void btnFiscalMode_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuFiscal());
		}

		/// <summary>
		/// Reads five owner values and logs them one per line after the result code, whether or not
		/// the call succeeded.
		/// </summary>
		private void btnGetLANNELIXParams_Click(object sender, RoutedEventArgs e)
		{
			string storeId;
			string terminalId;
			string taxId;
			string altitude;
			string longtitude;
			int ret = fcu.fcuGetOwnerInfo(out storeId, out terminalId, out taxId, out altitude, out longtitude);
			ShowReturnVal(ret);
			ShowString("storeid: " + storeId);
			ShowString("terminal id: " + terminalId);
			ShowString("taxid: " + taxId);
			ShowString("altitude: " + altitude);
			ShowString("longtitude: " + longtitude);
		}

		/// <summary>
		/// Sets owner information from five hyphen-separated fields, in the same order the getter
		/// above prints them.
		/// </summary>
		private void btnSetLANNELIXParam_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuSetOwnerInfo(strlist[0], strlist[1], strlist[2], strlist[3], strlist[4]));
			} catch (Exception) {
				txtInput.Text = "StoreID-terminalID-taxID-altitude-longtitude";
			}
		}

		private void btnTSMInfo_Click(object sender, RoutedEventArgs e)
		{
			string priIp, priPort, secIp, secPort;
			ShowReturnVal(fcu.fcuGetTSMInfo(out priIp, out priPort, out secIp, out secPort));
			ShowString("Primary Ip : " + priIp);
			ShowString("Primary Port : " + priPort);
			ShowString("Secondary Ip : " + secIp);
			ShowString("Secondary Port : " + secPort);
		}

		private void btnSetTSM_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuSetTSMInfo(strlist[0], strlist[1], strlist[2], strlist[3]));
			} catch (Exception) {
				txtInput.Text = "primaryIp-primaryPort-secondaryIp-secondaryPort";
			}
		}

		/// <summary>
		/// Prints the log report from 'startday-endday-isLong'. The third field becomes a bool by
		/// comparison with 0, so 0 means true and any other number false, matching the hint. The
		/// first argument is fixed at true.
		/// </summary>
		private void btnLogReport_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuLogReportPrint(true, Int32.Parse(strlist[0]), Int32.Parse(strlist[1]), Int32.Parse(strlist[2]) == 0));
			} catch (Exception) {
				txtInput.Text = "startday-endday-isLong(0:true, 1:false)";
			}
		}

		private void btnMatch_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuMatchDevice(1, 1, 1, 4));
		}

		private void btnIntegrity_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuIntegrity(Int32.Parse(strlist[0]), Int32.Parse(strlist[1])));
			} catch (Exception) {
				txtInput.Text = "operation-memory";
			}
		}
		private void btnBarcode_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuBarcode(txtInput.Text));
		}

		private void btnLogo_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuLogoPrint(0));
		}

		private void btnGetSecurityInfo_Click(object sender, RoutedEventArgs e)
		{
			string securityStr;
			ShowReturnVal(fcu.fcuGetSecurityInfo(out securityStr));
			ShowString("SecurityString : " + securityStr);
		}

		/// <summary>
		/// Lets the user pick a file and sends its path to fcuSaveLogo with the fixed index 6.
		/// GetValueOrDefault is false for both null and false, so cancelling or closing the dialog
		/// sends nothing. The two tab-indented log lines bracket the call.
		/// </summary>
		private void btnSaveLogo_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			bool? dialogResult = fileDialog.ShowDialog();
			if (dialogResult.GetValueOrDefault() && dialogResult.HasValue) {
				ShowString("\t\timage sending");
				ShowReturnVal(fcu.fcuSaveLogo(6, fileDialog.FileName));
				ShowString("\t\timage send");
			}
		}

		/// <summary>
		/// Loads an image file and converts it with ImageConverter, which returns the image's
		/// encoded bytes in its stored format rather than raw pixels.
		/// </summary>
		private byte[] getImageAsByteArr(string path)
		{
			var image = System.Drawing.Image.FromFile(path);
			var converter = new ImageConverter();
			return (byte[])converter.ConvertTo(image, typeof(byte[]));
		}

		/// <summary>
		/// Opens an 'E' receipt that asks for a second copy and is not a transport document. The
		/// information text contains a newline, which splits it over two lines.
		/// </summary>
		private void btnEInvoice_Click(object sender, RoutedEventArgs e)
		{
			int receiptNo;

			var doc = new Receipt {
				type = (byte)'E',
				isPrintSecondCopy = true,
				isTransportDocument = false,
				invoiceInformation = "Ornek Yazilim\nE-Invoice sample",
			};

			ShowReturnVal(fcu.fcuOpenReceipt(doc, out receiptNo));

			ShowString("ReceiptNO : " + receiptNo);
		}

		/// <summary>
		/// Opens an 'A' receipt with a tax number and a commission of 100 booked to department
		/// index 0.
		/// </summary>
		private void btnEArchive_Click(object sender, RoutedEventArgs e)
		{
			int receiptNo;

			var doc = new Receipt {
				type = (byte)'A',
				taxNumber = "123456",
				commission = 100,
				commissinDepartmentIndex = 0
			};

			ShowReturnVal(fcu.fcuOpenReceipt(doc, out receiptNo));

			ShowString("ReceiptNO : " + receiptNo);
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			int receiptNo;
			ShowReturnVal(fcu.fcuOpenReceiptNonFiscal(out receiptNo));
			ShowString("Receipt : " + receiptNo);
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuCloseDoc(1));
		}

		/// <summary>
		/// Prints the box text, or a fixed sample when the box is empty. The box text is sent
		/// without an added "00" prefix, so any prefix has to be typed.
		/// </summary>
		private void btnFreeText_Click_1(object sender, RoutedEventArgs e)
		{
			string freetext = string.IsNullOrEmpty(txtInput.Text) ? "00..Some Free Text to print.." : txtInput.Text;
			ShowReturnVal(fcu.fcuFreeText(freetext));
		}

		/// <summary>
		/// Times free-text printing. The first Stopwatch run has nothing between Start and Stop, so
		/// its line is a near-zero baseline with count 1 and 0 lines. The second run sends test.txt
		/// in batches of 12 lines through freeTextFromFile and logs the batch size, elapsed time
		/// and line count.
		/// </summary>
		private void BtnFreeText_Click_2(object sender, RoutedEventArgs e)
		{
			var currentTimer = new Stopwatch();
			int i = 1;
			int totalLines = 0;
			currentTimer.Start();
			currentTimer.Stop();
			ShowString(String.Format("Gönderim adedi:{0} toplam zaman:{1} toplam satır:{2}", i, currentTimer.Elapsed, totalLines));

			i = 12;
			currentTimer.Reset();
			currentTimer.Start();
			freeTextFromFile("test.txt", i, out totalLines);
			currentTimer.Stop();
			ShowString(String.Format("Gönderim adedi:{0} toplam zaman:{1} toplam satır:{2}", i, currentTimer.Elapsed, totalLines));
		}

		/// <summary>
		/// Sends test.txt, opened relative to the working directory, as one fcuFreeText call per
		/// line with "00" in front. Reading stops at end of file or at the first empty line,
		/// because IsNullOrEmpty is true for both.
		/// </summary>
		private void freeTextFromFileSingular(string p, int recycle, out int totalLines)
		{
			totalLines = 0;
			FileStream fileStream = File.Open("test.txt", FileMode.Open);
			StreamReader freeTextReader = new StreamReader(fileStream);
			string freeTextLine;
			int functionCallTime = 0;
			while (!string.IsNullOrEmpty(freeTextLine = freeTextReader.ReadLine())) {
				ShowReturnVal(fcu.fcuFreeText("00" + freeTextLine));
				ShowString("Function call time : " + functionCallTime + "\n");
			}
			freeTextReader.Close();
			fileStream.Close();
		}

		private void freeTextFromFile(string fileName, int recycle, out int totalLines)
		{
			totalLines = 0;
			FileStream fileStream = File.Open("test.txt", FileMode.Open);
			StreamReader freeTextReader = new StreamReader(fileStream);
			var text = "00";
			string freeTextLine;
			int i = 0;
			int functionCallTime = 0;
			while (!string.IsNullOrEmpty(freeTextLine = freeTextReader.ReadLine())) {
				totalLines++;
				text = text + freeTextLine + "\n";
				i++;
				if (i >= recycle) {
					// A full batch is cut to its first 500 characters, prefix included, before it
					// is sent.
					text = (text.Length > 500) ? text.Substring(0, 500) : text;
					functionCallTime++;
					ShowReturnVal(fcu.fcuFreeText(text));
					ShowString("Function call time : " + functionCallTime + "\n");
					text = "00";
					i = 0;
				}
			}
			// Text longer than the bare "00" means lines remain from an incomplete batch, so they
			// go out in one last call.
			if (text.Length > 2) {
				functionCallTime++;
				ShowReturnVal(fcu.fcuFreeText(text));
				ShowString("Function call time : " + functionCallTime + "\n");
				text = "00";
			}
			freeTextReader.Close();
			fileStream.Close();
		}

		/// <summary>
		/// Sells four weighed items with amount 1699 and quantities 5, 95, 600 and 1000. The calls
		/// differ only in quantity and in the discount-type position, which runs from 0 to 3. Each
		/// total is logged after its result.
		/// </summary>
		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			int total;
			int res = fcu.fcuItem(0, "00452345", "00ITem", 5, 1699, 0, 1, "KG", 0, "", 0, 2, out total);
			ShowReturnVal(res);
			ShowString("Total:" + total);
			res = fcu.fcuItem(0, "00452345", "00ITem", 95, 1699, 0, 1, "KG", 0, "", 1, 2, out total);
			ShowReturnVal(res);
			ShowString("Total:" + total);
			res = fcu.fcuItem(0, "00452345", "00ITem", 600, 1699, 0, 1, "KG", 0, "", 2, 2, out total);
			ShowReturnVal(res);
			ShowString("Total:" + total);
			res = fcu.fcuItem(0, "00452345", "00ITem", 1000, 1699, 0, 1, "KG", 0, "", 3, 2, out total);
			ShowReturnVal(res);
			ShowString("Total:" + total);
		}

		private void btnCheckRestHealthClick(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuCheckRestoreHealth());
		}

		private void btnupdateSoftware_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuSoftwareUpdate());
		}

		/// <summary>
		/// Calls the same fcuSoftwareUpdate as btnupdateSoftware_Click.
		/// </summary>
		private void btnSmartSoftware_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuSoftwareUpdate());
		}

		private void btnUpdateParam_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuParamUpdate());
		}

		private void btnResetParam_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuResetParameters());
		}

		private void btnFmRecReport(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuFMReceipt(int.Parse(strlist[0]), strlist[1], strlist[2]));
			} catch (Exception) {
				txtInput.Text = "Opt(0-1)-param1-param2";
			}
		}

		/// <summary>
		/// Adds a user from 'type-name-pass'; only the type is parsed as a number.
		/// </summary>
		private void AddUserClick(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuAddUser(int.Parse(strlist[0]), strlist[1], strlist[2]));
			} catch (Exception) {
				txtInput.Text = "type-name-pass";
			}
		}

		/// <summary>
		/// Deletes the user named by the box text, then always writes "name" into the box, so the
		/// name has to be typed again before the next click.
		/// </summary>
		private void DeleteUserClick(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuDeleteUser(txtInput.Text));
			txtInput.Text = "name";
		}

		private void ResetUsersClick(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuResetUsers());
		}

		private void ChangeUserClick(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuChangePassword(strlist[0], strlist[1]));
			} catch (Exception) {
				txtInput.Text = "name-pass";
			}
		}

		/// <summary>
		/// Builds a VAT table from eight hyphen-separated percents, indexed 0 to 7 in input order;
		/// '1-8-18-0-0-0-0-0' sets vats[2].percent to 18. Fields after the eighth are ignored.
		/// Fewer than eight fields, or a table from create with fewer than eight entries, throw and
		/// bring up the hint.
		/// </summary>
		private void SetVATTable(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				VatTable vatTable = VatTable.create();
				for (int i = 0; i < 8; ++i) {
					vatTable.vats[i].index = i;
					vatTable.vats[i].percent = int.Parse(strlist[i]);
				}
				ShowReturnVal(fcu.fcuSetVATTable(vatTable));
			} catch (Exception) {
				txtInput.Text = "vat0-vat1-vat2-vat3-vat4-vat5-vat6-vat7";
			}
		}

		/// <summary>
		/// Each of the eight fields is 'percent:name'; '18:FOOD' sets percent 18 and copies "FOOD"
		/// into the first four chars of that entry's deptName. Names are cut to 20 characters, and
		/// chars past the copied length keep what create put there. A field without ':' makes
		/// splitted[1] throw, and the hint appears.
		/// </summary>
		private void SetVATSection(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				DepartmentVatTable deptTable = DepartmentVatTable.create();
				for (int i = 0; i < 8; ++i) {
					var splitted = strlist[i].Split(':');
					deptTable.deptVats[i].index = i;
					deptTable.deptVats[i].percent = int.Parse(splitted[0]);
					var deptname = (splitted[1].Length > 20 ? splitted[1].Substring(0, 20) : splitted[1]);
					deptname.CopyTo(0, deptTable.deptVats[i].deptName, 0, deptname.Length);
				}
				ShowReturnVal(fcu.fcuSetVats(deptTable));
			} catch (Exception) {
				txtInput.Text = "999:deptname0-999:deptname1-999:deptname2-999:deptname3-999:deptname4-999:deptname5-999:deptname6-999:deptname7";
			}
		}

		/// <summary>
		/// Logs in from 'type-userid-username-pass'; the hint lists types 1 to 4, and only the type
		/// is parsed.
		/// </summary>
		private void LoginClick(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int type = int.Parse(strlist[0]);
				string userId = strlist[1];
				string name = strlist[2];
				string pass = strlist[3];
				ShowReturnVal(fcu.fcuLogin(type, userId, name, pass));
			} catch (Exception) {
				txtInput.Text = "type(1,2,3,4)-userid-username-pass";
			}
		}

		private void LOGOUTClick(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuLogout());
		}

		/// <summary>
		/// Sends the box text to fcuFreeText ten times in a row; the results are not logged.
		/// </summary>
		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			for (int i = 0; i < 10; ++i) {
				fcu.fcuFreeText(txtInput.Text);
			}
		}

		private void getReceiptHeaderClick(object sender, RoutedEventArgs e)
		{
			ShowString("=====rec header=========");
			int lineNum = 0;
			string line;
			while (lineNum < 16) {
				int res = fcu.fcuGetReceiptHeader(lineNum, out line);
				if (res != 0)
					return;
				ShowString(String.Format("{0,2} {1}", lineNum, line));
				++lineNum;
			}
		}

		private void btnListUsers_Click(object sender, RoutedEventArgs e)
		{
			string userList;
			int ret = fcu.fcuGetUsers(out userList);
			ShowReturnVal(ret);
			ShowString(userList);
		}

		private void Button_Click_4(object sender, RoutedEventArgs e)
		{

		}

		private void btnSubTotal_Click_1(object sender, RoutedEventArgs e)
		{
			int total;
			ShowReturnVal(fcu.fcuSubtotal(out total));
			ShowString("total : +" + total);
		}

		/// <summary>
		/// Parses like btnSell_Click, but field 5 is the transactionType passed first to fcuItem (0
		/// sell, 1 void, 2 error correction per the hint). The code, the text, discount 0 and
		/// discount type 1 are fixed.
		/// </summary>
		private void btnVoidItem_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int vatindex = Int32.Parse(strArr[0]);
				int quantity = Int32.Parse(strArr[1]);
				int amount = Int32.Parse(strArr[2]);
				int isWeight = Int32.Parse(strArr[3]);
				int transactionType = Int32.Parse(strArr[4]);

				int res = fcu.fcuItem(transactionType, "TEST ITEM", "00SampeItemText", quantity, amount, vatindex, isWeight, (isWeight == 0) ?
				                      "AD" : "KG", 0,
				                      "", 1, 505, out int total);
				ShowReturnVal(res);
				ShowString("Total : " + total);
			} catch (Exception) {
				txtInput.Text = "vatIndex(0-8)-quantity(int)-amount-isWeight(0,1 ,0 = false)-transactionType(0:sell; 1:void; 2:errorCorrect)";
			}
		}

		/// <summary>
		/// fcuCloseDoc is called with 0 in btnclosedoc_Click, with 1 in Button_Click_1, and with 2
		/// here.
		/// </summary>
		private void btnCloseDoc_Click_1(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuCloseDoc(2));
		}

		/// <summary>
		/// Mirrors btnTotalDiscount_Click with 1 as the first argument and a different label.
		/// </summary>
		private void btnTotalDiscountVoid_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int res = fcu.fcuTotalDiscount(1, Int32.Parse(strlist[0]), "00Toplam indirim iptali", Int32.Parse(strlist[1]), out int total);
				ShowReturnVal(res);
				ShowString("total : " + total);
			} catch (Exception) {
				txtInput.Text = "discountAmount-discType(0:No discount, 1:AmountDisc, 2:PercentDisc)";
			}
		}

		private void btnVoidItemDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int total = 0;
				int res = fcu.fcuItemDiscount(1, Int32.Parse(strlist[0]), "00Urun indirim iptal", Int32.Parse(strlist[1]), Int32.Parse(strlist[2]), out total);
				ShowReturnVal(res);
				ShowString("total : " + total);
			} catch (Exception) {
				txtInput.Text = "discountAmount-discType(0:No discount, 1:AmountDisc, 2:PercentDisc)- vatIndex(0-8)";
			}
		}

		/// <summary>
		/// Matches an EFT terminal. The box value is parsed as the ECR information number, and the
		/// second argument is an empty string; the hint lists 0 and 1 as terminal types.
		/// </summary>
		private void btnMatchEft_Click(object sender, RoutedEventArgs e)
		{
			try {
				int ecrInformation = Int32.Parse(txtInput.Text);
				ShowReturnVal(fcu.fcuMatchEft(ecrInformation, ""));
			} catch (Exception) {
				txtInput.Text = "type[0:Verifone-1:Ingenico]";
			}
		}

		/// <summary>
		/// Opens a pick-up (0) or loan (1) document, per the hint; btnAddPickUpLoanAmt_Click adds
		/// amounts to it, and the void and close handlers below end it.
		/// </summary>
		private void btnOpenPickUpLoan_Click(object sender, RoutedEventArgs e)
		{
			try {
				ShowReturnVal(fcu.fcuOpenPickUpLoan(Int32.Parse(txtInput.Text)));
			} catch (Exception) {
				txtInput.Text = "0(0:pick Up / 1:Loan )";
			}
		}

		/// <summary>
		/// Adds 'currency-billCount-billAmount' to the open pick-up or loan, with an empty text
		/// argument.
		/// </summary>
		private void btnAddPickUpLoanAmt_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuAddPickUpLoanAmount(Int32.Parse(strArr[0]), Int32.Parse(strArr[1]), Int32.Parse(strArr[2]), ""));
			} catch (Exception) {
				txtInput.Text = "0(currency 0:TL)-5(billcount)-100(billAmount)";
			}
		}

		private void btnVoidPickUpLoan_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuVoidPickUpLoan());
		}

		private void btnClosePickUpLoan_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.fcuClosePickUpLoan());
		}

		private void btnDispCustMsg_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuDisplayCustomerMessage(int.Parse(strlist[0]), strlist[1]));
			} catch (Exception) {
				txtInput.Text = "1(line num: 1|2)-*20 chars Cust Mssg*";
			}
		}

		private void GetDeptInfo_Click(object sender, RoutedEventArgs e)
		{
			DepartmentVatTable deptVatTable;
			DepartmentVatTable nextDeptVatTable;
			int ret = fcu.fcuGetDepartmentInfo(out deptVatTable, out nextDeptVatTable);
			ShowReturnVal(ret);
			if (ret == 0) {
				showDepartmentVat(deptVatTable, "current");
				showDepartmentVat(nextDeptVatTable, "nextday");
			}
		}

		/// <summary>
		/// Same 'percent:name' parsing as SetVATSection, but over twelve department entries, sent
		/// with fcuSetDepartmentInfo.
		/// </summary>
		private void SetDeptInfo_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				DepartmentVatTable deptTable = DepartmentVatTable.create();
				for (int i = 0; i < 12; ++i) {
					var splitted = strlist[i].Split(':');
					deptTable.deptVats[i].index = i;
					deptTable.deptVats[i].percent = int.Parse(splitted[0]);
					var deptname = (splitted[1].Length > 20 ? splitted[1].Substring(0, 20) : splitted[1]);
					deptname.CopyTo(0, deptTable.deptVats[i].deptName, 0, deptname.Length);
				}
				ShowReturnVal(fcu.fcuSetDepartmentInfo(deptTable));
			} catch (Exception) {
				txtInput.Text = "999:deptname0-999:deptname1-999:deptname2-999:deptname3-999:deptname4-999:deptname5-999:deptname6-999:deptname7-999:deptname8-999:deptname9-999:deptname10-999:deptname11";
			}
		}

		/// <summary>
		/// Saves Z report files for one number or an inclusive range 'start[-end]'. The do-while
		/// always runs once: '5' saves Z 5, '5-7' saves 5, 6 and 7, and '7-5' saves only 7, because
		/// the check follows the first call. The logged name is "{zno}_z.rpt", while the path
		/// argument passed to fcuZFile is null.
		/// </summary>
		private void btnSaveZ_Click(object sender, RoutedEventArgs e)
		{
			try {
				var arr = txtInput.Text.Split('-');
				int zno = int.Parse(arr[0]);
				int last = 0;
				if (arr.Length > 1)
					last = int.Parse(arr[1]);

				int ret;
				do {
					ret = fcu.fcuZFile(zno, null);
					ShowString(String.Format("{0}_z.rpt", zno));
					ShowReturnVal(ret);
					++zno;
				} while (zno <= last);
			} catch (Exception) {
				txtInput.Text = "Start Z number [- End Z Number]";
			}
		}

		/// <summary>
		/// Requests a fiscal report for a fixed DateInfo with second argument 2 and a null path;
		/// the date comes from the initialiser, not from the box.
		/// </summary>
		private void btnSaveReport_Click(object sender, RoutedEventArgs e)
		{
			try {
				var arr = txtInput.Text.Split('-');

				var di = new DateInfo {
					year = 2018,
					month = 11,
					day = 1
				};

				int ret = fcu.fcuGetFiscalReport(di, 2, null);
				ShowReturnVal(ret);
			} catch (Exception) {
				txtInput.Text = "Start Z number [- End Z Number]";
			}
		}

		/// <summary>
		/// Asks for the device certificate to be written to a .cer file in a fixed folder, named
		/// from the current time formatted as yyyyMMdd_hhmmss.
		/// </summary>
		private void btnSaveCertClick(object sender, RoutedEventArgs e)
		{
			string dirPath = @"C:\TalvaBex\Certificates\tmp\";

			fcu.fcuGetDeviceCert(System.IO.Path.Combine(dirPath, DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".cer"));

			ShowReturnVal(fcu.fcuGetDeviceCert(System.IO.Path.Combine(dirPath, DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".cer")));
		}

		private void btnSecondCopy_Click(object sender, RoutedEventArgs e)
		{
			ShowReturnVal(fcu.eftPrintSecondCopy(3));
		}

		/// <summary>
		/// End of day for the acquirer id typed in the box; the hint gives 0 for all banks.
		/// </summary>
		private void btnEOD_Click(object sender, RoutedEventArgs e)
		{
			try {
				int res = fcu.eftEOD(Int32.Parse(txtInput.Text));
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "Enter Acquirer ID(0: for all banks)";
			}
		}

		/// <summary>
		/// Lists banks as 'index:AcquirerID' with the ID padded to four digits, so index 1 and ID
		/// 62 give "1:0062". The list is printed only when isSuccess holds, and the result text is
		/// logged after it.
		/// </summary>
		private void btnbanklist_Click(object sender, RoutedEventArgs e)
		{
			BankListHolder banks;
			int res = fcu.eftBankList(out banks);
			ShowString("banks[index:ID]");
			if (res.isSuccess()) {
				for (int i = 0; i < banks.count; ++i) {
					ShowString(String.Format("{0}:{1:0000}", banks.banks[i].index, banks.banks[i].AcquirerID));
				}
			}
			ShowReturnVal(res);
		}

		private void btnVoidEft_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int acquirerId = Int32.Parse(strArr[0]);
				int stan = Int32.Parse(strArr[1]);
				int batchNo = Int32.Parse(strArr[2]);
				int amount = Int32.Parse(strArr[3]);
				int res = fcu.eftVoid(acquirerId, stan, batchNo, amount);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "acquirerID-stan-batchNo-amount";
			}
		}

		private void btnRefundEft_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int acquirerId = Int32.Parse(strArr[0]);
				int stan = Int32.Parse(strArr[1]);
				int batchNo = Int32.Parse(strArr[2]);
				int amount = Int32.Parse(strArr[3]);
				int res = fcu.eftRefund(acquirerId, stan, batchNo, amount);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "acquirerID-stan-batchNo-amount";
			}
		}

		/// <summary>
		/// Starts an EFT sale from 'type-acquirerId-installment-amount-cashBack'. The amount and
		/// cash back go into a Tender of type 1; the first three fields are passed as separate
		/// arguments. The result, the returned info request and the payment go to onEftPayment,
		/// which may ask for more input. This catch also logs the exception message and stack trace
		/// before writing the hint.
		/// </summary>
		private void btnEftTender_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				var tender = new TalvaBex.Tender {
					nTenderType = 1,
					nTenderAmount = int.Parse(strArr[3]),
					nCashBack = int.Parse(strArr[4]),
				};

				int result = fcu.eftPayment(tender, int.Parse(strArr[0]), int.Parse(strArr[1]), int.Parse(strArr[2]), out EftPayment paymentOut, out InfoMsg reqOut, out long bonusBalanceAmount, out string receiptNumber);

				onEftPayment(result, reqOut, paymentOut);
			} catch (Exception ex) {
				ShowString(ex.Message);
				ShowString(ex.StackTrace);
				txtInput.Text = "type[1:sale,2:InstallMent,3:pointSales]-acquirerId-Installment-Amount-cashBack";
			}
		}

		/// <summary>
		/// Answers a request that came back with a payment result. For a request-from-EFT element,
		/// the first byte of its host-parameters child is a flag: bit value 1 calls addPoint, 2
		/// calls addPromotion and 4 calls addProcessList, so flag 5 runs addPoint and
		/// addProcessList. The response copies the host-parameters child first, then whatever those
		/// methods add. It is packed with the flag into an InfoMsg and sent through the eftPayment
		/// overload that takes an InfoMsg, and that result goes back to onEftPayment.
		/// </summary>
		private void parseInfoRequestAndSendResponse(InfoMsg infoRequest)
		{
			var ctr = new CompositeTlvReader();
			var received = ctr.read(infoRequest.msg.Data);
			if (received.ID == TAG_EXTENSIONS.toUint(TLV_TAG.TAG_REQUEST_FROM_EFT)) {
				var flag = received.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_HOST_PARAMETERS)).getDataAsByteArray()[0];
				var cte = new CompositeTlvElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_RESPONSE_FROM_ECR));
				cte.addChild(received.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_HOST_PARAMETERS)));
				if ((flag & 1) == 1)
					addPoint(cte, received);
				if ((flag & 2) == 2)
					addPromotion(cte, received);
				if ((flag & 4) == 4)
					addProcessList(cte, received);

				var infoResponse = new InfoMsg();
				infoResponse.from(cte, flag);

				int a_result = fcu.eftPayment(infoResponse, out InfoMsg reqOut, out EftPayment paymentOut, out long bonusBalanceAmount, out string receiptNumber);
				onEftPayment(a_result, reqOut, paymentOut);
				ShowString("Balance:" + bonusBalanceAmount);
			} else if (received.ID == TAG_EXTENSIONS.toUint(TLV_TAG.TAG_BANK_LIST)) {
				ShowString("Eft(Verifone) send bank list command choose bank then resend eft tender command.");
				ShowString("Banks:");
				ShowString(received.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_BANK_INFORMATION)).ToString());
			} else {
				ShowString("Undefined tag:" + received.ID);
			}
		}

		/// <summary>
		/// Logs the result first. A result of 0xef09 hands reqOut to
		/// parseInfoRequestAndSendResponse, which calls back here, so the rounds continue as long
		/// as each answer again returns 0xef09. The payment is displayed only when isSuccess holds.
		/// </summary>
		private void onEftPayment(int res, InfoMsg reqOut, EftPayment payment)
		{
			ShowReturnVal(res);
			if (res == 0xef09)
				parseInfoRequestAndSendResponse(reqOut);
			if (res.isSuccess())
				displayPayment(payment);
		}

		private void addProcessList(
			CompositeTlvElement cte,
			TLVELement received
		)
		{
			ShowString("!!!!!!AddProcessList Not Implemented!!!!!");
			ShowString("!!!!!!AddProcessList Not Implemented!!!!!");
			ShowString("!!!!!!AddProcessList Not Implemented!!!!!");
		}

		private void addPromotion(
			CompositeTlvElement cte,
			TLVELement received
		)
		{
			ShowString("!!!!!!AddPromotion Not Implemented!!!!!");
			ShowString("!!!!!!AddPromotion Not Implemented!!!!!");
			ShowString("!!!!!!AddPromotion Not Implemented!!!!!");
		}

		/// <summary>
		/// Lists the usable points and asks for 'type-amount' in a modal dialog. It then appends an
		/// 8-byte usable-point child: 2 bytes of type from BitConverter in machine byte order,
		/// followed by the amount as 6 BCD bytes from ToBcd. Input '1-250' gives type 1 and amount
		/// 250. A type above 65535, empty input or a missing '-' make the parse throw out of this
		/// method, up to the caller's catch.
		/// </summary>
		private void addPoint(
			CompositeTlvElement cte,
			TLVELement received
		)
		{
			List<TalvaBex.Point> points = getPointsFromInfoRequest(received);
			ShowString("---Usable points----");
			for (int i = 0; i < points.Count; ++i) {
				ShowString(points[i].ToString());
			}
			ShowString("---------------------");
			string chosen = readInputsAsync("type-amount [Choose Point]");
			string[] param = chosen.Split('-');
			var selectedPointType = UInt16.Parse(param[0]);
			var selectedAmount = Int32.Parse(param[1]);

			var bytes = new byte[8];
			var typeByte = BitConverter.GetBytes(selectedPointType);
			var amountBytes = TalvaBex.Util.GenericFunctions.ToBcd(selectedAmount, 6);
			Array.Copy(typeByte, 0, bytes, 0, 2);
			Array.Copy(amountBytes, 0, bytes, 2, 6);
			var tx = new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_USABLE_POINT_INFORMATION));
			tx.data = bytes;
			cte.addChild(tx);
		}

		/// <summary>
		/// Shows an InputReaderWindow owned by this window as a modal dialog and returns its Input
		/// after it closes. ShowDialog blocks here, so the method returns only after the user
		/// closes the dialog.
		/// </summary>
		private string readInputsAsync(string description)
		{
			InputReaderWindow win = new InputReaderWindow();
			win.Description = description;
			win.Owner = this;
			win.ShowDialog();
			return win.Input;
		}

		/// <summary>
		/// Reads each record as 2 bytes of type via BitConverter.ToInt16 in machine byte order, 20
		/// bytes of definition decoded with CURRENTENCODING, and 6 bytes of BCD amount. The three
		/// buffers are reused for every record; this works because each value is converted before
		/// the next copy overwrites its buffer.
		/// </summary>
		private List<TalvaBex.Point> getPointsFromInfoRequest(TLVELement received)
		{
			TLVELement points = received.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_USABLE_POINT_INFORMATION));
			byte[] pointData = points.getDataAsByteArray();
			byte[] type = new byte[2];
			byte[] definition = new byte[20];
			byte[] amount = new byte[6];

			List<TalvaBex.Point> ret = new List<TalvaBex.Point>();
			int startIndex = 0;
			for (int i = 0; i < (pointData.Length / 28); ++i) { // pointData.Length / 28 is how many points we have, 28 type definition and amount total size of usable-point is 28 bytes. Integer arithmetic used floor function is applied
				Array.Copy(pointData, startIndex, type, 0, type.Length);
				startIndex += type.Length;

				Array.Copy(pointData, startIndex, definition, 0, definition.Length);
				startIndex += definition.Length;

				Array.Copy(pointData, startIndex, amount, 0, amount.Length);
				startIndex += amount.Length;

				TalvaBex.Point p = new TalvaBex.Point();
				p.type = BitConverter.ToInt16(type, 0);
				p.definition = Encoding.GetEncoding(CURRENTENCODING).GetString(definition);
				p.amount = TalvaBex.Util.GenericFunctions.fromBcd(amount);
				ret.Add(p);
			}
			return ret;
		}

		/// <summary>
		/// Prints the payment summary, then parses its message bytes as a TLV tree and prints the
		/// host-related-data child with BitConverter.ToString, which joins bytes with dashes, as in
		/// "0A-FF".
		/// </summary>
		private void displayPayment(EftPayment payment)
		{
			ShowString(payment.ToString());
			//prepare emv

			CompositeTlvReader reader = new CompositeTlvReader();
			var received = reader.read(payment.msg.Data);
			TLVELement emv = received.getChildByTag(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_HOST_RELATED_DATA));
			ShowString(BitConverter.ToString(emv.getDataAsByteArray()));
		}

		/// <summary>
		/// Sends a bank-list request element with no children through _sendInfoReq.
		/// </summary>
		private void btnEftInfoMsg_Click(object sender, RoutedEventArgs e)
		{
			var req = getBankListRequest();
			_sendInfoReq(req);
		}

		private InfoMsg getBankListRequest()
		{
			CompositeTlvElement cte = new CompositeTlvElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_BANK_LIST_REQUEST));
			return _prepareInfoMsg(cte);
		}

		/// <summary>
		/// Serializes the TLV tree into a MemoryStream and copies the bytes and their count into a
		/// new InfoMsg's msg buffer; every request builder in this window ends with this call.
		/// </summary>
		private static InfoMsg _prepareInfoMsg(CompositeTlvElement cte)
		{
			var req = new InfoMsg();
			var ms = new MemoryStream();
			cte.write(ms);
			var byteSentStream = ms.ToArray();
			req.msg.setData(byteSentStream, byteSentStream.Length);
			return req;
		}

		/// <summary>
		/// Logs the outgoing bytes as hex and sends them with eftInfoRequest. The response bytes
		/// are logged only when isSuccess holds, and the result text comes last, so a failed
		/// request shows the request bytes followed directly by the error.
		/// </summary>
		private void _sendInfoReq(InfoMsg req)
		{
			ShowString("Message to send:");
			show(req);
			InfoMsg response;
			int res = fcu.eftInfoRequest(req, out response);
			if (res.isSuccess()) {
				ShowString("Message Received:");
				show(response);
			}

			ShowReturnVal(res);
		}

		private void btnInfoPoint_Click(object sender, RoutedEventArgs e)
		{
			var req = getPointInfoRequest();
			_sendInfoReq(req);
		}

		/// <summary>
		/// Builds a request-from-EFT element with host parameter byte 1 and a fixed two-byte
		/// acquirer id. Bit value 1 is the flag that parseInfoRequestAndSendResponse answers with
		/// addPoint.
		/// </summary>
		private InfoMsg getPointInfoRequest()
		{
			CompositeTlvElement cte = new CompositeTlvElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_REQUEST_FROM_EFT));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_HOST_PARAMETERS), new byte[] { 1 }));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_IDENTIFICATION), new byte[] { 0x00, 0x67 }));
			return _prepareInfoMsg(cte);
		}

		/// <summary>
		/// Reads 'AcquirerId-Amount-Batch-Stan' and BCD-encodes the values to 2, 6, 3 and 3 bytes.
		/// getVoidRequest takes them in that order. The element holds the fixed transaction-type
		/// byte first, then amount, acquirer, batch and stan.
		/// </summary>
		private void btnManuelVoid_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				InfoMsg cte = getVoidRequest(TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[0]), 2), TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[1]), 6), TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[2]), 3), TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[3]), 3));
				_sendInfoReq(cte);
			} catch (Exception) {
				txtInput.Text = "AcquirerId-Amount-Batch-Stan";
			}
		}

		private InfoMsg getVoidRequest(byte[] AcquirerId, byte[] EFT_PAYMENT_AMOUNT, byte[] Batch, byte[] Stan)
		{
			CompositeTlvElement cte = new CompositeTlvElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_VOID_REQUEST));

			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_TRANSACTION_TYPE), new byte[] { 0x50 }));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_EFT_PAYMENT_AMOUNT), EFT_PAYMENT_AMOUNT));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_IDENTIFICATION), AcquirerId));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_BATCH), Batch));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_INDIVITUAL_TRANSACTION), Stan));
			return _prepareInfoMsg(cte);
		}

		/// <summary>
		/// Reads 'SlipType-AcquirerId-Batch-Stan' and BCD-encodes the values to 1, 2, 3 and 3 bytes
		/// before building the second-copy request; the hint lists slip types 3, 4 and 8.
		/// </summary>
		private void btn2ndCopy_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				InfoMsg cte = get2ndCopyRequest(TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[0]), 1), TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[1]), 2), TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[2]), 3), TalvaBex.Util.GenericFunctions.ToBcd(int.Parse(strlist[3]), 3));
				_sendInfoReq(cte);
			} catch (Exception) {
				txtInput.Text = "SlipType(3 :Satış, 4 :Günsonu, 8 :Hata)-AcquirerId-Batch-Stan";
			}
		}

		private InfoMsg get2ndCopyRequest(byte[] SlipType, byte[] AcquirerId, byte[] Batch, byte[] Stan)
		{
			CompositeTlvElement cte = new CompositeTlvElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_SECOND_COPY_REQUEST));

			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_EFT_POS_PAGE_TYPE), SlipType));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_IDENTIFICATION), AcquirerId));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_BATCH), Batch));
			cte.addChild(new SimpleTLVElement(TAG_EXTENSIONS.toUint(TLV_TAG.TAG_ACQUIRER_INDIVITUAL_TRANSACTION), Stan));

			return _prepareInfoMsg(cte);
		}

		/// <summary>
		/// Logs the first msg.Length bytes of the message as hex, using the library's
		/// ByteArrayToHexString overload that takes a length, not the static helper in this class.
		/// </summary>
		private void show(InfoMsg response)
		{
			ShowString(TalvaBex.Util.GenericFunctions.ByteArrayToHexString(response.msg.Data, response.msg.Length));
		}

		/// <summary>
		/// Fixed tender of 100 with type 1; the balance the device reports is logged after the
		/// result.
		/// </summary>
		private void btnAutoTender_Click(object sender, RoutedEventArgs e)
		{
			int remaining = 0;
			ShowReturnVal(fcu.fcuTender(100, "00 auto tender", 1, out remaining));
			ShowString("balance: " + remaining);
		}

		private void btnGetAppVer2_Click(object sender, RoutedEventArgs e)
		{
			AppVersion appver;
			ShowReturnVal(fcu.fcuAppVersions2(out appver));
			Show(appver);
		}

		private void Show(AppVersion appVers)
		{
			ShowString("fiscalAppVersion: " + appVers.fiscalAppVersion);
			ShowString("eventLog:" + appVers.eventLog);
			ShowString("fiscalMemory:" + appVers.fiscalMemory);
			ShowString("secureIC:" + appVers.secureIC);
			ShowString("systemDate:" + appVers.systemDate);
			ShowString("batteryVoltage:" + appVers.batteryVoltage);
		}

		private void btnSetFooter_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				ShowReturnVal(fcu.fcuSetFooter(int.Parse(strlist[0]), strlist[1]));
			} catch (Exception) {
				txtInput.Text = "lineNum-Line";
			}
		}

		private void btnVatDistribution_Click(object sender, RoutedEventArgs e)
		{
			DeptVatDistributions dv;
			int ret = fcu.fcuGetVatDistributionsByDepartment(out dv);
			ShowReturnVal(ret);
			if (ret.isSuccess())
				Show(dv);
		}

		/// <summary>
		/// Prints one line per department up to dv.count; index 1, sale total 12345 and VAT total
		/// 2222 give "01-00012345-00002222".
		/// </summary>
		private void Show(DeptVatDistributions dv)
		{
			ShowString("VAts For depts.");
			for (int i = 0; i < dv.count; ++i) {
				ShowString(String.Format("{0:00}-{1:00000000}-{2:00000000}", dv.sales[i].index, dv.sales[i].saleTotal, dv.sales[i].vatTotal));
			}
		}

		/// <summary>
		/// Builds three 42-character lines back to back, 126 characters in all. PadRight(42) fills
		/// each line with spaces, including the first, which already ends in four spaces. The first
		/// line starts with "20" and the others with "00".
		/// </summary>
		private void btnFreeTextBlock_Click(object sender, RoutedEventArgs e)
		{
			string line = "20line1    ".PadRight(42)
			              + "00line2".PadRight(42)
			              + "00line3".PadRight(42);
			ShowReturnVal(fcu.fcuFreeTextBlock(line));
		}

		/// <summary>
		/// Opens a receipt whose fields are typed in, one dialog per public field. The Receipt is
		/// held in an object and passed by ref, so readObjectFields writes into the same instance
		/// that is later cast back; if Receipt is a value type, the boxed copy is the one changed,
		/// and the cast unboxes it. A parse error in any field puts "Failed" in the box and opens
		/// no receipt.
		/// </summary>
		private void btnRenegade_Click(object sender, RoutedEventArgs e)
		{
			try {
				object o = new Receipt();
				readObjectFields(ref o);
				int receiptNo;
				ShowReturnVal(fcu.fcuOpenReceipt((Receipt)o, out receiptNo));
			} catch (Exception) {
				txtInput.Text = "Failed";
			}
		}

		/// <summary>
		/// Walks the fields from Type.GetFields in the order reflection returns them, showing each
		/// field's name and type name in a modal InputReaderWindow. Empty or null input leaves that
		/// field unchanged.
		/// </summary>
		private void readObjectFields(ref object r)
		{
			Type t = r.GetType();
			IList<FieldInfo> l = new List<FieldInfo>(t.GetFields());

			foreach (FieldInfo f in l) {
				InputReaderWindow win = new InputReaderWindow();
				win.Description = f.Name + ":" + f.FieldType.Name;
				win.ShowDialog();
				if (!string.IsNullOrEmpty(win.Input))
					setFieldValue(f, r, win.Input);
			}
		}

		/// <summary>
		/// Converts text only for int, string and bool fields; a field of any other type is passed
		/// over without notice. Boolean.Parse accepts "true" or "false" in any letter case.
		/// </summary>
		private void setFieldValue(FieldInfo field, object r, string value)
		{
			Type t = field.FieldType;
			if (t == typeof(Int32)) {
				field.SetValue(r, Int32.Parse(value));
			} else if (t == typeof(string)) {
				field.SetValue(r, value);
			} else if (t == typeof(bool)) {
				field.SetValue(r, Boolean.Parse(value));
			}
		}

		/// <summary>
		/// Opens a receipt of type 0x48 carrying the shared tax and reference numbers, with its
		/// date set through the year, month and day fields.
		/// </summary>
		private void btnExternalInvoicece_Click(object sender, RoutedEventArgs e)
		{
			Receipt r = new Receipt();
			r.type = 0x48;
			r.taxNumber = TaxNumber;
			r.referanceNumber = ReferanceNumber;
			r.date.year = 2015;
			r.date.day = 3;
			r.date.month = 3;

			openReceipt(r);
		}

		/// <summary>
		/// Opens the given receipt and logs only the result; the returned receipt number is
		/// dropped.
		/// </summary>
		private void openReceipt(Receipt r)
		{
			int receiptNo;
			ShowReturnVal(fcu.fcuOpenReceipt(r, out receiptNo));
		}

		private void Button_Click_5(object sender, RoutedEventArgs e)
		{
			Receipt r = new Receipt();
			r.type = 0x54;
			openReceipt(r);
		}

		private void btnInvoice_Click(object sender, RoutedEventArgs e)
		{
			Receipt r = new Receipt();
			string[] args = txtInput.Text.Split('-');
			try {
				r.type = (byte)'I';
				r.invoiceInformation = args[0];
				r.commission = int.Parse(args[1]);
				r.commissinDepartmentIndex = int.Parse(args[2]);
				r.invoiceAmount = int.Parse(args[3]);
				openReceipt(r);
			} catch (Exception) {
				txtInput.Text = "invoiceInformation-commission-commissinDepartmentIndex-invoiceAmount";
			}
		}

		private void btnCollection_Click(object sender, RoutedEventArgs e)
		{
			Receipt r = new Receipt();
			r.type = 0x43;
			r.invoiceInformation = "Ornek collection deneme\n Avans ceki";
			r.taxNumber = TaxNumber;
			r.referanceNumber = ReferanceNumber;
			r.invoiceAmount = 1250;
			openReceipt(r);
		}

		/// <summary>
		/// Opens a document of type 0x53 with the shared tax and serial numbers, 20 total lines, 5
		/// feed lines and a two-line header.
		/// </summary>
		private void btnSales_Click(object sender, RoutedEventArgs e)
		{
			Document d = new Document();
			d.type = 0x53;
			d.taxNumber = TaxNumber;
			d.serialNumber = SerialNumber;
			d.feedLineCount = 5;
			d.totalLineCount = 20;
			d.slipHeader = "Ornek Fatura\nFatura Denemesi\n";
			openDocument(d);
		}

		private void openDocument(Document d)
		{
			int documentNO;
			ShowReturnVal(fcu.fcuOpenDocument(d, out documentNO));
		}

		/// <summary>
		/// Returns the chosen path; cancelling throws a plain Exception, which both package-update
		/// handlers catch and turn into "ERROR" in the box.
		/// </summary>
		private string chooseFile()
		{
			OpenFileDialog o = new OpenFileDialog();
			bool? dialogResult = o.ShowDialog();
			if (dialogResult.GetValueOrDefault() && dialogResult.HasValue) {
				return o.FileName;
			} else throw new Exception();
		}

		private void btnUpdatePackage_Click(object sender, RoutedEventArgs e)
		{
			try {
				String filepath = chooseFile();
				ShowReturnVal(fcu.fcuUploadSoftwarePackage(filepath));
			} catch (Exception) {
				txtInput.Text = "ERROR";
			}
		}

		private void btnSmartUpdatePackage_Click(object sender, RoutedEventArgs e)
		{
			try {
				String filepath = chooseFile();
				ShowReturnVal(fcu.fcuSmartSoftwareUpdate(filepath));
			} catch (Exception) {
				txtInput.Text = "ERROR";
			}
		}

		/// <summary>
		/// ParseExact only checks the format: the box must hold exactly 14 digits as yyyyMMddHHmmss
		/// with a 24-hour hour, and the original text, not the parsed DateTime, is sent. On a
		/// mismatch the box is refilled with the current local time in that format, ready to send
		/// on the next click.
		/// </summary>
		private void btnTimeAdjust_Click(object sender, RoutedEventArgs e)
		{
			try {
				DateTime.ParseExact(txtInput.Text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				ShowReturnVal(fcu.fcuTimeAdjust(txtInput.Text));
			} catch (Exception) {
				txtInput.Text = DateTime.Now.ToString("yyyyMMddHHmmss");
			}
		}

		private void btnAutoPayment(object sender, RoutedEventArgs e)
		{
			int[] readInts = readIntParams(new string[] { "type", "acquirerid", "installment", "maxInstallment", "amount", "cashback" });
		}

		/// <summary>
		/// Parses the box into titles.Length ints. On failure it writes a hint built from the
		/// titles and returns an array of that many zeros.
		/// </summary>
		private int[] readIntParams(string[] titles)
		{
			char seperator = '-';
			string hint = createHintForSplit(seperator, titles);
			try {
				return readIntParamsUnsafe(seperator, titles.Length);
			} catch (Exception) {
				txtInput.Text = hint;
				return new int[titles.Length];
			}
		}

		/// <summary>
		/// Uses only the first count fields; extra fields are ignored, and fewer fields throw
		/// IndexOutOfRangeException, which readIntParams turns into the hint.
		/// </summary>
		private int[] readIntParamsUnsafe(char seperator, int count)
		{
			string[] strlist = txtInput.Text.Split(seperator);
			int[] ret = new int[count];
			for (int i = 0; i < ret.Length; ++i) {
				ret[i] = int.Parse(strlist[i]);
			}
			return ret;
		}

		/// <summary>
		/// Joins the titles with the separator and puts none after the last; { "type", "amount" }
		/// with '-' gives "type-amount".
		/// </summary>
		private string createHintForSplit(char seperator, string[] titles)
		{
			string hint = "";
			for (int i = 0; i < titles.Length; ++i) {
				hint += titles[i];
				if (i != titles.Length - 1)
					hint += seperator;
			}
			return hint;
		}

		/// <summary>
		/// Reads 'dayIndex-startIndex-logCount'. On success the report's ToString is printed with
		/// no result line; otherwise only the result text is logged.
		/// </summary>
		private void btnGetLog_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				EventLogReport log;
				var res = fcu.fcuGetLogs(int.Parse(strlist[0]), int.Parse(strlist[1]), int.Parse(strlist[2]), out log);
				if (res.isSuccess())
					ShowString(log.ToString());
				else
					ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "dayIndex-startIndex-logCount";
			}
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			int res = fcu.fcuClose();
			ShowReturnVal(res);
		}

		private void btnGetFMReceipt_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				FMReceiptReport rep;
				var res = fcu.fcuGetFMReceipt(int.Parse(strlist[0]), strlist[1], strlist[2], int.Parse(strlist[3]), out rep);
				if (res.isSuccess())
					ShowString(rep.ToString());
				else
					ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "type(0=Z_No ; 1=Date)-start-end-startIndex";
			}
		}

		/// <summary>
		/// Configures EFT from 'ecrOptions-acquirerId-tsmIp-tsmPort'; the IP address is passed as
		/// text, and the other three fields are parsed as ints.
		/// </summary>
		private void btnConfigure_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int res = fcu.eftConfigure(int.Parse(strlist[0]), int.Parse(strlist[1]), strlist[2], int.Parse(strlist[3]));
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "ecrOptions-acquiredId-tsmIp-tsmPort";
			}
		}

		private void btnBeginOrder_Click(object sender, RoutedEventArgs e)
		{
			int id;
			int res = fcu.fcuBeginOrder(0, out id);
			ShowReturnVal(res);
			ShowString("Order Id: " + id);
		}

		/// <summary>
		/// Reads 'orderId-entryId', writes the entry id into the shared item template, and adds
		/// that item to the given order.
		/// </summary>
		private void btnAddItem_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				item.nEntryId = Int32.Parse(strArr[1]);
				int res = fcu.fcuAddItem(nOrderId, item);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nEntryId";
			}
		}

		private void btnRemoveItem_Click(object sender, RoutedEventArgs e)
		{
			try {
				int res = fcu.fcuRemoveItem(Int32.Parse(txtInput.Text));
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "nEntryId";
			}
		}

		/// <summary>
		/// Replaces the order's item collection with three fixed items; itemCount is 3 to match the
		/// array length.
		/// </summary>
		private void btnUpdateItemCollection_Click(object sender, RoutedEventArgs e)
		{
			try {
                int res = fcu.fcuUpdateItemCollection(Int32.Parse(txtInput.Text), new TalvaBex.ItemList {
					itemCount=3,
					items = new Item[3] {
						new Item {
						nEntryId = 1,
						nQuantity = 1,
						nUnitPrice = 100,
						strItemCode = "#123456",
						strItemText = "Test Item 1",
						nDiscount = 50},
						new Item
					{
						nEntryId = 2,
						nQuantity = 2,
						nUnitPrice = 200,
						strItemCode = "#123457",
						strItemText = "Test Item 2",
						nDiscount = 25},
						new Item
						{
							nEntryId = 3,
							nQuantity = 3,
							nUnitPrice = 300,
							strItemCode = "#123458",
							strItemText = "Test Item 3",
							nDiscount = 0}
					}
				});
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "nOrderId";
			}
		}

		private void btnAddItemDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				int nEntryId = Int32.Parse(strArr[1]);
				string strItemCode = strArr[2];
				int nDiscount = Int32.Parse(strArr[3]);
				int res = fcu.fcuAddItemDiscount(nOrderId, nEntryId, strItemCode, nDiscount);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nEntryId-strItemCode-nDiscount";
			}
		}

		private void btnAddTotalDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				int nEntryId = Int32.Parse(strArr[1]);
				int nDiscount = Int32.Parse(strArr[2]);
				int res = fcu.fcuAddTotalDiscount(nOrderId, nEntryId, nDiscount);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nEntryId-nDiscount";
			}
		}

		private void btnUpdateItemDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				int nEntryId = Int32.Parse(strArr[1]);
				string strItemCode = strArr[2];
				int nDiscount = Int32.Parse(strArr[3]);
				int res = fcu.fcuUpdateItemDiscount(nOrderId, nEntryId, strItemCode, nDiscount);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nEntryId-strItemCode-nDiscount";
			}
		}

		private void btnUpdateTotalDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				int nEntryId = Int32.Parse(strArr[1]);
				int nDiscount = Int32.Parse(strArr[2]);
				int res = fcu.fcuUpdateTotalDiscount(nOrderId, nEntryId, nDiscount);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nEntryId-nDiscount";
			}
		}

		private void btnAddTender_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				int amount = Int32.Parse(strArr[1]);
				string text = strArr[2];
				int type = Int32.Parse(strArr[3]);
				int res = fcu.fcuAddTender(nOrderId, amount, text, type);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nTenderAmount-text-TenderType";
			}
		}

		private void btnUpdateTenderTotal_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int nOrderId = Int32.Parse(strArr[0]);
				int amount = Int32.Parse(strArr[1]);
				string text = strArr[2];
				int type = Int32.Parse(strArr[3]);
				int res = fcu.fcuUpdateTenderTotal(nOrderId, amount, text, type);
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-nTenderAmount-text-TenderType";
			}
		}

		/// <summary>
		/// Parses like btnVoidItem_Click, plus a sixth field, the entry id, which is passed first
		/// to fcuRegisteredItem.
		/// </summary>
		private void btnRegisteredItem_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strArr = txtInput.Text.Split('-');
				int vatindex = Int32.Parse(strArr[0]);
				int quantity = Int32.Parse(strArr[1]);
				int amount = Int32.Parse(strArr[2]);
				int isWeight = Int32.Parse(strArr[3]);
				int transactionType = Int32.Parse(strArr[4]);
				int nEntryId = Int32.Parse(strArr[5]);
				int res = fcu.fcuRegisteredItem(nEntryId, transactionType, "TEST ITEM", "00SampeItemText", quantity, amount, vatindex, isWeight, (isWeight == 0) ?
				                                "AD" : "KG", 0,
				                                "", 1, 505, out int total);
				ShowReturnVal(res);
				ShowString("Total : " + total);
			} catch (Exception) {
				txtInput.Text = "vatIndex(0-8)-quantity(int)-amount-isWeight(0,1 ,0 = false)-transactionType(0:sell; 1:void; 2:errorCorrect)-nEntryId";
			}
		}

		/// <summary>
		/// Reads 'amount-discType-vatIndex-entryId'; the entry id goes first and 0 second, and the
		/// running total is logged.
		/// </summary>
		private void btnRegisteredItemDiscount_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int amount = Int32.Parse(strlist[0]);
				int discType = Int32.Parse(strlist[1]);
				int vatIndex = Int32.Parse(strlist[2]);
				int nEntryId = Int32.Parse(strlist[3]);
				int res = fcu.fcuRegisteredItemDiscount(nEntryId, 0, amount, "00SampeDiscountText", discType, vatIndex, out int total);
				ShowReturnVal(res);
				ShowString("Total : " + total);
			} catch (Exception) {
				txtInput.Text = "discount-discountType(0:NoDisc; 1:AmountDisc; 2:PercentDisc)-vatIndex(0-8)-nEntryId";
			}
		}

		/// <summary>
		/// Builds a Tender from 'amount-type-authCode-text' with cash back 0, then logs the
		/// remaining balance, the authorization code and the payment the call returns.
		/// </summary>
		private void btnTender_2_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				var Tender = new TalvaBex.Tender {
					nCashBack = 0,
					nTenderAmount = int.Parse(strlist[0]),
					nTenderType = int.Parse(strlist[1]),
					strAuthorizationCode = strlist[2],
					strText = strlist[3],
				};
				int res = fcu.fcuTender(Tender, out int remaining, out string auth, out EftPayment ep);
				ShowReturnVal(res);
				ShowString("Balance : " + remaining);
				ShowString("AuthCode : " + auth);
				ShowString("Payment : " + ep);
			} catch (Exception) {
				txtInput.Text = " nTenderAmount-nTenderType(0:cash,1:creditcard,3:restTicket,9:otherPayment)-strAuthorizationCode-strText";
			}
		}

		private void btnGetOpenOrders_Click(object sender, RoutedEventArgs e)
		{
			OrderList list;
			int res1 = fcu.fcuGetOpenOrders(out list);
			ShowReturnVal(res1);
			ShowString("Order Id: " + list);
		}

		private void btnGetAuthorizedEftPayments_Click(object sender, RoutedEventArgs e)
		{
			AuthorizedPaymentList authorizedPayments;
			int res1 = fcu.fcuGetAuthorizedEftPayments(out authorizedPayments);
			ShowReturnVal(res1);
			ShowString("Payments: " + authorizedPayments);
		}

		private void btnGetMissingItems_Click(object sender, RoutedEventArgs e)
		{
			try {
				ItemList list;
				int res1 = fcu.fcuGetMissingItems(Int32.Parse(txtInput.Text), out list);
				ShowReturnVal(res1);
				ShowString("Items: " + list);
			} catch (Exception) {
				txtInput.Text = "orderId";
			}
		}

		/// <summary>
		/// strlist[1] is the tender count. Tender i takes its type from field 2+2i and its amount
		/// from field 3+2i, so '7-2-0-500-1-300' gives order 7 with tenders (0, 500) and (1, 300).
		/// A negative count throws when the array is sized, and a short list throws on the missing
		/// field; both show the hint. The date, serial number, Z and receipt numbers are fixed.
		/// </summary>
		private void btnCloseCompletedOrder_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] strlist = txtInput.Text.Split('-');
				int id = int.Parse(strlist[1]);
				Tender[] tenders = new Tender[id];
				for (int i = 0; i < id; i++) {
					tenders[i] = new Tender {
						nTenderType = int.Parse(strlist[2 + (i * 2)]),
						nTenderAmount = int.Parse(strlist[3 + (i * 2)]),
					};
				}
				int res = fcu.fcuCloseCompletedOrder(new TalvaBex.CompletedOrderInfo {
                    nOrderId = int.Parse(strlist[0]),
					strDate = "1705051055",
					strSerialNumber = "TU 123546879",
					Zno = 2,
					nReceiptNo = 342,
					nTenderCount = id,
					tenders = tenders
				});

				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "orderId-TenderCount-[tendertype-tenderAmount]";
			}
		}

		/// <summary>
		/// Builds a new worker. Its DoWork runs on a thread-pool thread, appends to the test field,
		/// and calls fcuMatchDevice on a FiscalPrinter made with its own constructor rather than
		/// the shared fcu. RunWorkerCompleted is raised on the UI thread when RunWorkerAsync is
		/// called from that thread, so the handler writes to txtInput directly.
		/// </summary>
		private void CreateAutoReceiptThread()
		{
			worker = new BackgroundWorker();
			worker.DoWork += (object o, DoWorkEventArgs ea) => {
				test += "\nmatch Start";
				var coin = new FiscalPrinter();
				coin.fcuMatchDevice(1, 1, 1, 1);
			};

			worker.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs ea) => {
				txtInput.Text += test + "\nMatch End";
			};
		}

		/// <summary>
		/// Text shared between the worker thread and the completion handler. Nothing clears it, so
		/// each thread-test click adds another "match Start" after what earlier clicks left.
		/// </summary>
		private string test = "";

		/// <summary>
		/// Starts the worker, sleeps the UI thread for 100 ms, then queries security info on the
		/// shared printer while the worker may still be matching. The completion handler can run
		/// only after this handler returns, so "The End" reaches the box before "Match End".
		/// </summary>
		private void btnThreadTest_Click(object sender, RoutedEventArgs e)
		{
			CreateAutoReceiptThread();
			worker.RunWorkerAsync();
			System.Threading.Thread.Sleep(100);
			string securityInfo;
			fcu.fcuGetSecurityInfo(out securityInfo);

			txtInput.Text += "\n"+securityInfo+"\nThe End";
		}

		/// <summary>
		/// Writes Z report zno to Reports/{zno}_z.rpt under GenericFunctions.RootPath, deserializes
		/// that file, and prints two fields of its first group before the result text. Any
		/// exception, such as a missing file or an empty group list, puts the hint in the box.
		/// </summary>
		private void btnGetZReportData_Click(object sender, RoutedEventArgs e)
		{
			try {
				int zno = Int32.Parse(txtInput.Text);
				var fileName = System.IO.Path.Combine(GenericFunctions.RootPath, "Reports");
				var filePath = System.IO.Path.Combine(fileName, zno + "_z.rpt");
				int res = fcu.fcuZFile(zno, filePath);
				ShowString(String.Format("{0}_z.rpt", zno));
				TalvaBex.Serializable.ZReportData zdata = TalvaBex.Serializable.ZReportData.deserialize(filePath);
				ShowString("EJ_FREE_LINE : " + zdata.GroupFields[0].EJ_FREE_LINE.ToString());
				ShowString("Fiscal count : " + zdata.GroupFields[0].FiscalCount.ToString());
				ShowReturnVal(res);
			} catch (Exception) {
				txtInput.Text = "Z number";
			}
		}
        
		private void SelectBank_Click(object sender, RoutedEventArgs e)
		{
			try {
			} catch (Exception z) {
				rtbMessage.AppendText("Error Message: " + z.Message + "\n");
				rtbMessage.ScrollToEnd();
			}
		}

		private void PointUsageBtn_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnReboot_Click(object sender, RoutedEventArgs e)
		{
			int res = fcu.fcuReboot();
			ShowReturnVal(res);
		}

		private void btnEFTPermission_Click(object sender, RoutedEventArgs e)
		{
			try {

				int res = fcu.fcuEftPermission(Convert.ToInt32(txtInput.Text));
				ShowReturnVal(res);

			} catch (Exception) {
				txtInput.Text = "Amount";
			}
		}

		private void btnMatchDevice_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnMatchDeviceManuel_Click(object sender, RoutedEventArgs e)
		{
			int res = fcu.fcuMatchDeviceManuel();
			ShowReturnVal(res);
		}

		private void btnPrintBlockLines_Click(object sender, RoutedEventArgs e)
		{
			var ts = "00btnPrintBlockLines\n00btnPrintBlockLines\n00btnPrintBlockLinesbtnPrintBlockLinessssssss\n00xx";

			var a = System.Text.Encoding.ASCII.GetBytes(ts);
			var res = 0;
			ShowReturnVal(res);
		}

		private void btnGetStateLoop_Click(object sender, RoutedEventArgs e)
		{
			for (int i = 0; i < 50; ++i) {
				TalvaBex.FCUState fs;
				int res = fcu.fcuGetInfo(out fs);
				ShowString(fs.ToString());
			}
		}

		/// <summary>
		/// Takes ten fields. docType uses only the first character of field 0 (S, R or P per the
		/// hint), and an empty first field throws on s0[0]. A '-' inside a name or the address
		/// splits it and shifts every later field.
		/// </summary>
		private void btnOpenReceiptInvoice_Click(object sender, RoutedEventArgs e)
		{
			try {
				TalvaBex.ReceiptInvoice receiptInvoice = new TalvaBex.ReceiptInvoice();
				string[] list = txtInput.Text.Split('-');
				string s0 = list[0];
				receiptInvoice.type = s0[0];
				receiptInvoice.taxNumber = list[1];
				receiptInvoice.nameSurname = list[2];
				receiptInvoice.businessName = list[3];
				receiptInvoice.address = list[4];
				receiptInvoice.taxOffice = list[5];
				receiptInvoice.relatedDocumentNo = list[6];
				receiptInvoice.relatedDocumentDate = list[7];
				receiptInvoice.withHoldingRate = int.Parse(list[8]);
				receiptInvoice.additionalCopyCount = int.Parse(list[9]);
				String docNo = "";
				ShowReturnVal(fcu.fcuOpenReceiptInvoice(receiptInvoice, out docNo));
				ShowString("docSerialNO : " + docNo);
			} catch (Exception) {
				txtInput.Text = "docType(S-R-P)-taxNumber(string)-nameSurname(string)-businessName(string)-address(string)-taxOffice(string)-relatedDocumentNo(string)-relatedDocumentDate(string)-withHoldingRate(int)-additionalCopyCount(int)";
			}
		}

		/// <summary>
		/// Takes eight fields; only the last, signType, is parsed as an int, and a '-' inside any
		/// text field shifts the fields after it.
		/// </summary>
		private void btnSetMerchantInfo_Click(object sender, RoutedEventArgs e)
		{
			try {
				TalvaBex.MerchantInfo minfo = new TalvaBex.MerchantInfo();
				string[] list = txtInput.Text.Split('-');
				minfo.taxNumber = list[0];
				minfo.nameSurname = list[1];
				minfo.businessName = list[2];
				minfo.address = list[3];
				minfo.taxOffice = list[4];
				minfo.mersisNumber = list[5];
				minfo.phoneNumber = list[6];
				minfo.signType = int.Parse(list[7]);
				ShowReturnVal(fcu.fcuSetMerchantInfo(minfo));
			} catch (Exception) {
				txtInput.Text = "taxNumber(string)-nameSurname(string)-businessName(string)-address(string)-taxOffice(string)-mersisNo(string)-phoneNo(string)-(int)signType";
			}
		}

		private void btnGetPaymentRemaining_Click(object sender, RoutedEventArgs e)
		{
			try {
				int type = int.Parse(txtInput.Text);
				int remaining;
				ShowReturnVal(fcu.fcuGetPaymentRemaining(type, out remaining));
				ShowString("Balance : " + remaining);
			} catch (Exception) {
				txtInput.Text = "(int)tenderType";
			}
		}

		/// <summary>
		/// Reads 'amount-text-type' and sends the tender text as typed, so any "00" prefix must be
		/// part of the input.
		/// </summary>
		private void btnSetTenderDynamic_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] list = txtInput.Text.Split('-');
				int remaining;
				ShowReturnVal(fcu.fcuTender(int.Parse(list[0]), list[1], int.Parse(list[2]), out remaining));
				ShowString("Balance : " + remaining);
			} catch (Exception) {
				txtInput.Text = "tenderAmount(int)-tenderText(string)-tenderType(int)";
			}
		}

		/// <summary>
		/// Prints every TSMInfo field after the diagnostic call, whatever ret2 is; no result line
		/// is logged.
		/// </summary>
		private void btnTSMDiagnostic_Click(object sender, RoutedEventArgs e)
		{
			try {
				TalvaBex.TSMInfo tsminfo;
				int printReport = int.Parse(txtInput.Text);
				int ret2 = fcu.fcuTSMDiagnostic(printReport, out tsminfo);
				ShowString("---TSM Informations---");
				ShowString("configuration:" + tsminfo.configuration);
				ShowString("ethernetConnected:" + tsminfo.ethernetConnected);
				ShowString("fiscalReportingTime:" + tsminfo.FiscalReportingTime);
				ShowString("localGatewayAddress:" + tsminfo.localGatewayAddress);
				ShowString("localIPAddress:" + tsminfo.localIPAddress);
				ShowString("localNetmask:" + tsminfo.localNetmask);
				ShowString("MACAddress:" + tsminfo.MACAddress);
				ShowString("tsmPrimaryIP:" + tsminfo.tsmPrimaryIP);
				ShowString("tsmPrimaryIPReachable:" + tsminfo.tsmPrimaryIPReachable);
				ShowString("tsmPrimaryPort:" + tsminfo.tsmPrimaryPort);
				ShowString("tsmSecondaryIP:" + tsminfo.tsmSecondaryIP);
				ShowString("tsmSecondaryPort:" + tsminfo.tsmSecondaryPort);
				ShowString("tsmSecondIPReachable:" + tsminfo.tsmSecondIPReachable);
			} catch (Exception) {
				txtInput.Text = "PrintReportType(int)";
			}
		}

		private void btnPrintLastCopy_Click(object sender, RoutedEventArgs e)
		{
			fcu.fcuPrintCopyLastDocument();
		}

		private void btnLoadSecureIC_Click(object sender, RoutedEventArgs e)
		{
			fcu.fcuLoadSecureIC();
		}

		/// <summary>
		/// Only types 0 to 4 reach fcuResetMemory; any other integer does nothing and leaves no log
		/// line.
		/// </summary>
		private void btnDeletMemory_Click(object sender, RoutedEventArgs e)
		{
			try {
				int type = int.Parse(txtInput.Text);
				int ret;
				if (type > -1 && type < 5)
					ret = fcu.fcuResetMemory(type);
			} catch (Exception) {
				txtInput.Text = "type(int)";
			}
		}

		/// <summary>
		/// Builds a full sale from 'items-itemDiscounts-totalDiscounts-tenders'. It opens an 'F'
		/// receipt, sells itemCount items of amount 100 at VAT index 1, applies 100-unit item and
		/// total discounts, pays, sets the drawer with 1 and closes the document. With one tender
		/// the payment is 100 × (items − itemDiscounts − totalDiscounts), so '3-1-0-1' pays 200.
		/// Any other tender count sends that many payments of 100. No intermediate result is
		/// logged.
		/// </summary>
		private void btnAutoSale_Click(object sender, RoutedEventArgs e)
		{
			bool isSabotage = false;
			try {
				FCUState state;
				int ret;
				// isSabotage is a local fixed at false, so this branch of 50 open and state calls
				// is not taken while that assignment stays.
				if (isSabotage) {
					for (int i = 0; i < 50; ++i) {
						ret = fcu.fcuOpen();
						ret = fcu.fcuGetInfo(out state);
					}
				} else {
					string[] args = txtInput.Text.Split('-');
					int itemCountInTl,
						itemDiscountCountInTl,
						totalDiscountCountInTl,
						tenderCountInTl
					;

					// TryParse leaves 0 for a non-numeric field, so that step is skipped. Only
					// fewer than four fields throw and bring up the hint.
					Int32.TryParse(args[0], out itemCountInTl);
					Int32.TryParse(args[1], out itemDiscountCountInTl);
					Int32.TryParse(args[2], out totalDiscountCountInTl);
					Int32.TryParse(args[3], out tenderCountInTl);
					Receipt r = new Receipt();
					r.type = (byte)'F';
					ret = fcu.fcuOpenReceipt(r, out int ekuNo);
					for (int i = 0; i < itemCountInTl; ++i) {
						ret = fcu.fcuItem(0, "00452345", "00ITem", 1, 100, 1, 0, "AD", 0, "", 0, 2, out ret);
					}
					for (int i = 0; i < itemDiscountCountInTl; ++i) {
						ret = fcu.fcuItemDiscount(0, 100, "00Sample Item Discount", 1, 1, out ret);
					}
					for (int i = 0; i < totalDiscountCountInTl; ++i) {
						ret = fcu.fcuTotalDiscount(0, 100, "00Sample Total Discount", 1, out ret);
					}
					if (tenderCountInTl == 1)
						ret = fcu.fcuTender(100 * (itemCountInTl - itemDiscountCountInTl - totalDiscountCountInTl), "00Cash", 0, out int bozuntu);
					else {
						for (int i = 0; i < tenderCountInTl; ++i) {
							ret = fcu.fcuTender(100, "00Cash", 0, out int bozuntu);
						}
					}
					// Kasa Cekmecesi Kapa
					int drawerState = 0;
					fcu.fcuDrawer(1, out drawerState);
					// Belgeyi Kapatma Ekranina Git
					ret = fcu.fcuCloseDoc(0);
				}
			} catch (Exception) {
				txtInput.Text = "itemCount(1TL)(int)-itemDiscountCount(1TL)(int)-totalDiscountCount(1TL)(int)-tenderCount(1TL)(int)";
			}
		}

		/// <summary>
		/// Reads 'type-itemCount-itemAmount' and opens a pick-up (0) or loan (1) document. If
		/// opening fails, it puts the error code in the box and stops. Otherwise it adds itemCount
		/// amounts, each with currency 0 and count 1, then closes the document.
		/// </summary>
		private void btnAutoPickUpLoan_Click(object sender, RoutedEventArgs e)
		{
			try {
				string[] arr = txtInput.Text.Split('-');

				int itemCount = 0, itemAmount = 0, type = 0;
				Int32.TryParse(arr[0], out type);
				Int32.TryParse(arr[1], out itemCount);
				Int32.TryParse(arr[2], out itemAmount);
				int ret = fcu.fcuOpenPickUpLoan(type);
				if (ret != 0) {
					txtInput.Text = "ErrorCode:" + ret;
					return;
				}
				// Each pass blocks the UI thread for 100 ms, so 20 amounts hold the window for
				// about two seconds; the results of the add calls are not logged.
				for (int i = 0; i < itemCount; ++i) {
					fcu.fcuAddPickUpLoanAmount(0, 1, itemAmount, "Test");
					// We need to give time for job queue.
					System.Threading.Thread.Sleep(100);
				}
				fcu.fcuClosePickUpLoan();
			} catch (Exception) {
				txtInput.Text = "type(0-PickUp 1-Loan)(int)-itemCount(int)-itemAmount(int)";
			}
		}
	}
}
