/*
 * Turns actions from the ordering screens into workflow requests. Each public static method picks
 * a fixed workflow key, flattens its arguments into strings and passes them to
 * ExecuteWorkflowByKey, which is declared in another part of this partial class. Lists are joined
 * with "|", and sub-fields within an entry with ";" or ",". Booleans are sent lower-cased by some
 * methods and as "True"/"False" by others. RedeemBarcode and ValidateDiscountByItem also read the
 * session value "DelayedProductOutages" and forward delayed products with the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SYROTO.Common;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Entities;
using SYROTO.NewPOS.Screens.PopUps;
using log4net;
using SYROTO.NewPOS.Services;
using SYROTO.NewPOS.Events;
using SYROTO.NewPOS.Orders;
using SYROTO.NewPOS.Entities.Products;
using SYROTO.NewPOS.Entities.OfferPromotionActiveMode;
using SYROTO.NewPOS.Resources;
using SYROTO.NewPOS.Events.Handlers;
using SYROTO.NewPOS.Entities.Offers;
using SYROTO.NewPOS.Entities.Reports;
using System.ServiceModel.Channels;
using System.Net.Sockets;
using System.Windows;
using System.Runtime.Remoting.Contexts;

namespace SYROTO.NewPOS
{
    public partial class NewPOSHelper
    {
        private const string UIINITIALIZEWORKFLOW = "UIInitializeWorkFlow";
        /// <summary>
        /// Message template with a single placeholder for the workflow key; it is public, so code
        /// outside the class can format the same text.
        /// </summary>
        public const string MESSAGE_WORKFLOW = "Queuing workflow '{0}' to be sent to NewPOS.";
        /// <summary>
        /// Same message as MESSAGE_WORKFLOW, with {1} receiving the parameter text.
        /// </summary>
        private const string MESSAGE_WORKFLOW_PARAMS = "Queuing workflow '{0}' to be sent to NewPOS. Parameters: {1}";
        /// <summary>
        /// Operator codes sent as the second parameter of the grill add/remove workflows:
        /// GrillIncreaseItem sends "+", GrillDecreaseItem sends "-" and GrillResetItem sends "?".
        /// </summary>
        private const string GRILL_OPER_INC = "+";
        private const string GRILL_OPER_DEC = "-";
        private const string GRILL_OPER_RESET = "?";
        static private SocketCommunication _socketCommunication;
        
        /// <summary>
        /// The setter is private, so only code inside NewPOSHelper can assign ProductDb.
        /// </summary>
        static public IProductDb ProductDb { get; private set; }

        public static void InitializeUI()
        {
            ExecuteWorkflowByKey("WF_UI_INITIALIZE");
        }

        public static void CheckLocalPromotionsAvailability()
        {
            ExecuteWorkflowByKey("WF_LOCALPROMOTIONAVAILABILITY");
        }

        public static void ReloadLocalPromotions()
        {
            ExecuteWorkflowByKey("WF_RELOADPROMOTIONS");
        }

        public static void ShowLocalPromotionsChoices()
        {
            ExecuteWorkflowByKey("WF_SHOWLOCALPROMOTIONS");
        }

        /// <summary>
        /// Each product list is joined with "|". The options string starts with the lower-cased
        /// upsell flag, followed by the free codes. For example, conditions ["10","20"], upsell
        /// true and free ["5"] give "10|20" and "true|5". With no free codes, options becomes
        /// "true|" because the format keeps the separator.
        /// </summary>
        public static void DoPromotionSale(IEnumerable<string> conditionProductCodes, IEnumerable<string> offerProductCodes, bool userChoseUpsell, IEnumerable<string> freeProductCodes)
        {
            string conditions = string.Join("|", conditionProductCodes);
            string offers = string.Join("|", offerProductCodes);
            string options = string.Format("{0}|{1}", userChoseUpsell.ToString().ToLower(), string.Join("|", freeProductCodes));

            ExecuteWorkflowByKey("WF_FINISHPROMOTION", conditions, offers, options);
        }

        public static void SetDeliveryLater(int index, bool deliverLater)
        {
            // The index is sent as a decimal string and the flag as "true" or "false", so
            // SetDeliveryLater(2, true) sends "2" and "true".
            ExecuteWorkflowByKey("WF_SETDELIVERYLATER", index.ToString(), deliverLater.ToString().ToLower());
        }

        public static void SetDeliveryEarlier(int index, bool deliverEarlier)
        {
            ExecuteWorkflowByKey("WF_SETDELIVERYEARLIER", index.ToString(), deliverEarlier.ToString().ToLower());
        }

        public static void EndDeliveryEarlier(bool confirmChanges)
        {
            ExecuteWorkflowByKey("WF_ENDDELIVERYEARLIER", confirmChanges.ToString().ToLower());
        }
        
        /// <summary>
        /// This and the five Cancel methods after it all send the same key with no parameters, so
        /// they behave identically here and differ only by name.
        /// </summary>
        public static void CancelValueMealProcess()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void CancelOfferBarcodeReaderProcess()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void CancelLANRARELBarcodeReaderProcess()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void CancelPromotionsProcess()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void CancelPreBuildScreen()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void CancelLANRARELSelectionScreen()
        {
            ExecuteWorkflowByKey("WF_SHOW_PREVIOUS_SCREEN_TMP");
        }

        public static void GrillMakeItDefault()
        {
            ExecuteWorkflowByKey("WF_GRILL_MAKE_IT_DEFAULT");
        }

        public static void GrillMakeItPlain()
        {
            ExecuteWorkflowByKey("WF_GRILL_MAKE_IT_PLAIN");
        }

        public static void GrillIncreaseItem(int itemIndex)
        {
            // For example, GrillIncreaseItem(3) sends "3" and "+".
            ExecuteWorkflowByKey("WF_GRILL_ADDREMOVE", itemIndex.ToString(), GRILL_OPER_INC);
        }

        public static void GrillDecreaseItem(int itemIndex)
        {
            ExecuteWorkflowByKey("WF_GRILL_ADDREMOVE", itemIndex.ToString(), GRILL_OPER_DEC);
        }

        public static void GrillIncreasePortionBasedItem(int itemIndex)
        {
            // Portion-based items use their own workflow key but the same operator codes as the
            // plain grill methods.
            ExecuteWorkflowByKey("WF_GRILL_ADDREMOVE_PORTION", itemIndex.ToString(), GRILL_OPER_INC);
        }

        public static void GrillDecreasePortionBasedItem(int itemIndex)
        {
            ExecuteWorkflowByKey("WF_GRILL_ADDREMOVE_PORTION", itemIndex.ToString(), GRILL_OPER_DEC);
        }

        public static void GrillResetItem(int itemIndex)
        {
            ExecuteWorkflowByKey("WF_GRILL_ADDREMOVE", itemIndex.ToString(), GRILL_OPER_RESET);
        }

        public static void RedeemBarcode(string workflow, string barcode, string mode)
        {
            // The mode comparisons are case-sensitive, and mode must not be null because Equals is
            // called on it. Mobile modes send barcode, mode and delayed items; "MONOPOLY" sends
            // only the barcode; any other mode sends barcode and mode.
            if (mode.Equals("MOBILE")||mode.Equals("UNGATEDMOBILE"))
            {
                string delayedItems = string.Empty;
                // A direct cast lets null through but throws InvalidCastException if the session
                // holds another type.
                var pos = (List<string>)Global.Session.Get("DelayedProductOutages");
                
                if (pos != null)
                {
                    foreach (var item in pos)
                    {
                        // The separator is only added between items, so ["A","B"] becomes "A|B". A
                        // missing or empty list leaves an empty string.
                        if (delayedItems.Length > 0)
                        {
                            delayedItems += "|";
                        }
                        delayedItems += item;
                    }
                }
                ExecuteWorkflowByKey(workflow, barcode, mode, delayedItems);
            }
            else if(mode=="MONOPOLY")
            {
                ExecuteWorkflowByKey(workflow, barcode);
            }
            else
            {
                ExecuteWorkflowByKey(workflow, barcode, mode);
            }
        }

        #region DoSale from Home and grill cancel & submit
        private static string FormatProductCodeString(IEnumerable<string> codes, IEnumerable<string> deliveryLaterCodes)
        {
            // Codes are matched exactly. Codes ["100","200"] with delivery-later ["200"] give
            // "100|200;DELIVERY_LATER", and a code listed twice is marked at each occurrence.
            return string.Join("|", codes.Select(code =>deliveryLaterCodes.Contains(code) ? string.Format("{0};DELIVERY_LATER", code) : code.ToString()));
        }

        /// <summary>
        /// Builds one "|"-separated string. The first entry is base, BYB and grill codes joined by
        /// ";", and choice entries follow. Trace: base "500", byb "510", grill ["+8","-7"],
        /// bybChoice ["600"], choice ["700"], delivery ["700"], quantity 2 gives
        /// "500,2;510;-7;+8|600,2|700,2;DELIVERY_LATER".
        /// </summary>
        private static string FormatBYBProductCodeString(string baseCode, string bybCode, IEnumerable<string> choiceCodes, IEnumerable<string> bybChoiceCodes, IEnumerable<string> bybGrillCodes, IEnumerable<string> deliveryLaterCodes, int quantity, string customInfo)
        {
            var toR = string.Empty;
            var baseCodeToUse = string.Empty;
            StringBuilder qtyStr = new StringBuilder();
            // A quantity of 1 or less adds no ",qty" suffix to any entry.
            if (quantity > 1)
            {
                qtyStr.Append(",");
                qtyStr.Append(quantity.ToString());
            }
            
            // Non-empty customInfo is attached to the base code after "@", before the quantity
            // suffix, for example "500@X,2".
            baseCodeToUse = customInfo != string.Empty ? baseCode + "@" + customInfo : baseCode;

            var sb = new StringBuilder(baseCodeToUse.ToString());
            sb.Append(qtyStr.ToString());
            var list = new List<string> { sb.ToString() };
            // A BYB code equal to the base code is not written a second time.
            if (bybCode != baseCode)
            {
                list.Add(bybCode.ToString());
            }

            // Grill codes containing "-" move to the front. OrderByDescending is stable, so the
            // order is otherwise kept: ["+8","-7"] becomes ["-7","+8"].
            bybGrillCodes = bybGrillCodes.OrderByDescending(b => b.Contains("-")).ToList();
            list.AddRange(bybGrillCodes);

            toR = string.Join(";", list);

            // The list is restarted with the single ";"-joined entry, so the choice codes added
            // next become separate "|" entries.
            list = new List<string>() { toR };

            // Null or empty choice lists are skipped. Every choice entry gets the same quantity
            // suffix as the base.
            if (bybChoiceCodes != null && bybChoiceCodes.Any())
            {
                list.AddRange(bybChoiceCodes.Select(p => p.ToString() + qtyStr.ToString()));
            }

            if (choiceCodes != null && choiceCodes.Any())
            {
                list.AddRange(choiceCodes.Select(p => p.ToString() + qtyStr.ToString()));
            }

            var deliveryList = new List<string>();

            // A null delivery list means no entry gets the DELIVERY_LATER marker.
            if (deliveryLaterCodes != null)
            {
                deliveryList.AddRange(deliveryLaterCodes.Select(p => p.ToString()));
            }

            // Delivery-later codes are matched against whole entries, ignoring the ",qty" suffix,
            // so the base entry (which holds ";" and grill codes) will not match a bare product code.
            return string.Join("|", list.Select(s => (deliveryList.Contains(s) || (qtyStr.Length > 0 && s.EndsWith(qtyStr.ToString()) && deliveryList.Contains(s.Substring(0, s.Length - qtyStr.Length)))) ? string.Format("{0};DELIVERY_LATER", s) : s));
        }

        public static void DoValueMealSale(string baseProductCode, IEnumerable<string> choiceProductCodes, IEnumerable<string> deliveryLaterProductCodes)
        {
            // The base code always comes first, then the choices in their given order. A null
            // choice list makes AddRange throw.
            var products = new List<string> { baseProductCode };
            products.AddRange(choiceProductCodes);

            ExecuteWorkflowByKey("WF_DOSALE", FormatProductCodeString(products, deliveryLaterProductCodes));
        }

        public static void DoSideSaleOperation(string operation, string prodInfo = null, string grillInfo = null, string redirect = null,string currentSellSequence = null)
        {
            // Optional arguments left out are passed on as null.
            ExecuteWorkflowByKey("WF_SIDE_SALE_EXECUTE_OPERATION", operation, prodInfo, grillInfo, redirect,currentSellSequence);
        }

        public static void DoValueMealSale(string baseProductCode, List<string> choiceProductCodes)
        {
            // Forwards an empty delivery-later list, so no entry is marked.
            DoValueMealSale(baseProductCode, choiceProductCodes, Enumerable.Empty<string>());
        }

        public static void DoSale(string productCode)
        {
            ExecuteWorkflowByKey("WF_DOSALE", productCode);
        }

        public static void DoSaleHome(int productCode, bool isPromotionProduct = false)
        {
            // bool.ToString() gives "True" or "False", unlike the lower-cased flags other methods
            // send.
            var codePromo = isPromotionProduct.ToString();
            ExecuteWorkflowByKey("WF_DOSALEHOME", productCode.ToString(), codePromo);
        }

        public static void GrillCancel()
        {
            ExecuteWorkflowByKey("WF_GRILL_FINISH", "2");//2 cancel
        }

        public static void GrillSubmit()
        {
            ExecuteWorkflowByKey("WF_GRILL_FINISH", "3");//3 submit
        }

        public static void FinishGroupGrilling()
        {
            ExecuteWorkflowByKey("WF_FINISHITEMGROUPCUSTOMIZATION");
        }
        #endregion

        #region Review Screen Trigger Core Behavior
        public static void UserInactivityTimeoutReached()
        {
            ExecuteWorkflowByKey("WF_ORDER_TIMEOUT");
        }

        public static void IncreaseGroupQuantity(string groupId)
        {
            ExecuteWorkflowByKey("WF_ORDER_BASKET_INCREASE_GROUP_QUANTITY", groupId);
        }

        public static void IncreaseItemQuantity(string itemIndex, string promotionData)
        {
            ExecuteWorkflowByKey("WF_ORDER_BASKET_INCREASE_QUANTITY", itemIndex, promotionData);
        }

        public static void IncreaseItemQuantity(Action callback, int itemIndex)
        {
            // The callback is passed ahead of the workflow parameters, and the index is converted
            // to a decimal string.
            ExecuteWorkflowByKey("WF_ORDER_BASKET_INCREASE_QUANTITY", callback, itemIndex.ToString());
        }

        public static void DecreaseItemQuantity(string itemIndex)
        {
            ExecuteWorkflowByKey("WF_ORDER_BASKET_DECREASE_QUANTITY", itemIndex);
        }

        public static void DecreaseItemQuantity(Action callback, int itemIndex)
        {
            ExecuteWorkflowByKey("WF_ORDER_BASKET_DECREASE_QUANTITY", callback, itemIndex.ToString());
        }

        public static void RemoveItemFromOrder(string itemIndex)
        {
            ExecuteWorkflowByKey("WF_SYROTO_REMOVE_ITEM", itemIndex);
        }

        public static void PerformDonationItem(string donationButton)
        {
            ExecuteWorkflowByKey("WF_SYROTO_PERFORM_DONATION_ITEM", donationButton);
        }

        public static void StartGrillingItem(string itemIndex,string hasDiscount)
        {
            ExecuteWorkflowByKey("WF_GRILL_SHOW_CUSTOMIZE_SCREEN", itemIndex,hasDiscount);
        }

        public static void StartGrillingItemInGroup(int itemIndex, int groupId)
        {
            // Item and group travel as one "|"-joined parameter, so (4, 2) sends "4|2", whereas
            // StartGrillingItem sends two parameters.
            ExecuteWorkflowByKey("WF_GRILL_SHOW_CUSTOMIZE_SCREEN", string.Format("{0}|{1}", itemIndex, groupId));
        }
        public static void StartGrillingValueMealComponent(int grillComponentIndex)
        {
            ExecuteWorkflowByKey("WF_GRILL_INIT", grillComponentIndex.ToString());
        }

        public static void StartGrillingBYBComponent(string bybCode, int cartIndex)
        {
            ExecuteWorkflowByKey("KEY_WF_SYROTO_GRILL_BYB", bybCode, cartIndex.ToString());
        }

        public static void ShowMainScreen()
        {
            ExecuteWorkflowByKey("WF_SHOW_MAIN_SCREEN");
        }

        public static void ShowNutritionalInformation(string productCode, bool ignoreChoices, string cartIndex, bool allowAllergens = false, bool allowSale = false)
        {
            // The boolean flags are sent in "True"/"False" form.
            ExecuteWorkflowByKey("KEY_WF_SYROTO_SHOWNUTRITIONALINFORMATION", productCode, ignoreChoices.ToString(), cartIndex, allowAllergens.ToString(), allowSale.ToString());
        }
        #endregion

        #region Barcode Promotions (single barcode) and Promotion's Barcode Reader - Common functions
        public static void ExecuteBarcodeReader(string source)
        {
            ExecuteWorkflowByKey("WF_SHOWLOCALPROMOTIONBARCODEREADER", source);
        }
        public static void CouponProductSelected(PromoProduct productInfo)
        {
            // Runs no workflow; it wraps the chosen product in CouponEventArgs and hands it to
            // RaiseCouponConfirm.
            RaiseCouponConfirm(new CouponEventArgs(productInfo));
        }
        #endregion

        #region MOA Checkin

        public static void ContinueMoaCheckin()
        {
            ExecuteWorkflowByKey("WF_MOA_CHECKIN_CONTINUE");
        }
        #endregion

        #region Discount by Item

        public static void ValidateDiscountByItem(string productCode, string rate, string barCode)
        {
            // The flag is true only when the session list holds exactly this product code. A
            // missing list leaves it false, which is sent as "false".
            var pos = false;
            var delayedItems = (List<string>)Global.Session.Get("DelayedProductOutages");

            if (delayedItems != null)
            {
                pos = delayedItems.Contains(productCode);
            }
            ExecuteWorkflowByKey("WF_SYROTO_FINISH_DISCOUNT_BY_ITEM", productCode, rate, barCode, pos ? "true" : "false");
        }
        #endregion

        #region Global Promotions - MOA Offers

        public static void ExecuteOffersBarcodeReader()
        {
            ExecuteWorkflowByKey("WF_SCAN_MOA_OFFER");
        }

        public static void ExecuteRedeemOfferBarcode(string barcode, string inputMethod)
        {
            // The barcode and input method are forwarded unchanged.
            ExecuteWorkflowByKey("WF_REDEEM_MOA_OFFER", barcode, inputMethod);
        }

        public static void ExecuteShowOfferWelcome()
        {
            ExecuteWorkflowByKey("WF_SHOW_OFFER_WELCOME");
        }

        public static void ExecuteRemoveOffer(string offerId)
        {
            ExecuteWorkflowByKey("WF_REMOVE_OFFER", offerId);
        }
        #endregion
    }
}
