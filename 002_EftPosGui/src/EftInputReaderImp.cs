/*
 * Drives a modal WPF window that collects operator input for card payment steps: bank or meal
 * voucher choice, point usage, installments, operation type, contactless choice, refund and void
 * details, and a balance message. Each public method stores the timeout, fetches an action object
 * by numeric ID from the window's application, fills its inputs, stores it in currentAction and
 * blocks in showAppWindow; results are then read from the action's fields and its
 * actionControlResult. The window is created lazily and shared through one instance, and its
 * render and visibility handlers display whatever currentAction holds, so currentAction must be
 * set before the window is shown. A DispatcherTimer running while the dialog is open calls the
 * application's timeoutAction after the timeout. When the window cannot be created, every method
 * returns a fallback without showing anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Encore.Log;
using EftPosGui.actions;
using JaltaNex;
using JaltaNex.Action;
using DALMEDEX;

namespace EftPosGui
{
    /// <summary>
    /// Holds one lazily created window and the action being shown; the public methods share this
    /// state and are meant to run one at a time, since each overwrites currentAction and timeOut.
    /// </summary>
    public class EftInputReaderImp
    {
        /// <summary>
        /// Keys passed to getAction to fetch each screen's action object from the application built
        /// from eft_app.xml.
        /// </summary>
        public const int ACTION_ID_POINT_USAGE = 1;
        public const int ACTION_ID_SELECT_BANK = 2;
        public const int ACTION_ID_REFUND = 3;
        /// <summary>
        /// Void screens, shown one after another by refundVoid (41 to 45) and mealVocuherRefundVoid
        /// (46, then 42 and 43).
        /// </summary>
        public const int ACTION_ID_VOID1 = 41;
        public const int ACTION_ID_VOID2 = 42;
        public const int ACTION_ID_VOID3 = 43;
        public const int ACTION_ID_VOID4 = 44;
        public const int ACTION_ID_VOID5 = 45;         
        public const int ACTION_ID_VOID6 = 46;

        public const int ACTION_ID_INSTALLMENT = 5;
        public const int ACTION_ID_OPERATIONTYPE = 6;
        public const int ACTION_ID_POINT_USAGEYN = 7;
        public const int ACTION_ID_CONTACTLESS = 8;
        public const int ACTION_ID_SELECT_MEAL_VOUCHER = 9;
        public const int ACTION_ID_SHOW_BALANCE = 10;

        /// <summary>
        /// Show commands passed to the Win32 ShowWindow call.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        /// <summary>
        /// Fallback returned by several methods when no window exists; selectBank and
        /// selectMealVoucher return 0 in that case instead.
        /// </summary>
        private const int DEFAULT_INT_VALUE = -1;

        [DllImport("User32", EntryPoint = "ShowWindow")]
        private static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Set by each public method just before the dialog opens and read by the render and
        /// visibility handlers, and afterwards to produce the method's return value.
        /// </summary>
        private ActionBase currentAction;
        private static EftInputReaderImp _instance;

        /// <summary>
        /// Creates the instance on first read and returns the same object afterwards.
        /// </summary>
        public static EftInputReaderImp Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EftInputReaderImp();
                }
                return _instance;
            }
        }

        private ApplicationManagerWindow _appWindow;
        private IntPtr _parentWindowPtr;

        /// <summary>
        /// On failure the error is logged and null is returned; _appWindow stays null, so the next
        /// read tries to create the window again. Callers test for null to choose their fallback.
        /// </summary>
        public ApplicationManagerWindow AppWindow
        {
            get
            {
                if (_appWindow == null)
                {
                    try
                    {
                        _appWindow = createAppWindow();
                    }
                    catch (Exception ex)
                    {
                        EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_ERROR, "Appwindow Yaratılamadı: " + ex.Message + " : \n" + ex.StackTrace); ;
                    }
                }

                return _appWindow;
            }
        }

        /// <summary>
        /// Builds the window from the text of data/eft_app.xml under the GUI root path; a missing
        /// or unreadable file throws, which AppWindow catches and logs.
        /// </summary>
        private ApplicationManagerWindow createAppWindow()
        {
            string dataPath = System.IO.Path.Combine(EftHandler.EftGuiRootPath, "data");
            string eftConfigXML = System.IO.Path.Combine(dataPath, "eft_app.xml");

            EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "path of eft_app.xml : " + eftConfigXML);

            // WPF windows require a single-threaded apartment thread.
            Thread.CurrentThread.SetApartmentState(ApartmentState.STA);

            ApplicationManagerWindow wnd = new ApplicationManagerWindow(File.ReadAllText(eftConfigXML), EftHandler.EftGuiRootPath);
            // The two handlers below are how an action gets onto the screen: ContentRendered
            // covers the first display, IsVisibleChanged covers each later show of the same hidden
            // window.
            wnd.disableWindowNagivationMenu();
            wnd.ContentRendered += onWindowContentRendered;
            wnd.IsVisibleChanged += onVisibleChanged;
            return wnd;
        }

        /// <summary>
        /// The getter ignores any value set earlier: each read replaces it with whatever window is
        /// in the foreground at that moment.
        /// </summary>
        public IntPtr parentWindowPtr
        {
            set { _parentWindowPtr = value; }
            get
            {
                _parentWindowPtr = GetForegroundWindow();
                return _parentWindowPtr;
            }
        }

        private void onWindowContentRendered(object sender, EventArgs e)
        {
            showNewAction(currentAction);
        }

        private void onVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
                showNewAction(currentAction);
        }

        /// <summary>
        /// Prepares currentAction for a fresh run: its result is reset to 0, so a run that ends
        /// without setting a result reads as success.
        /// </summary>
        private void showNewAction(ActionBase action)
        {
            currentAction.ShowExitControl = true;
            currentAction.actionControlResult = 0;
            // When the action completes, the window is hidden rather than closed; hiding ends the
            // modal ShowDialog in showAppWindow while keeping the window alive for the next call.
            // A handler is added on every show.
            action.ActionExecuteHandler += (ActionBase a1, bool ok) =>
                {
                    AppWindow.Visibility = Visibility.Hidden;
                };
            AppWindow.Topmost = true;
            // The content manager receives a one-element list, so only this action is displayed.
            AppWindow.Application.ContentManager.showAction(new List<ActionBase>() { action });
        }

        /// <summary>
        /// Blocks until the dialog ends, either by the action hiding the window or through the
        /// timeout path; the timer runs only for that span.
        /// </summary>
        private void showAppWindow()
        {
            startTimer();
            AppWindow.Topmost = true;
            AppWindow.ShowDialog();
            stopTimer();
        }


        #region  Timer
        /// <summary>
        /// Timeout in seconds for the open dialog, set by each public method; zero or less disables
        /// the timer.
        /// </summary>
        long timeOut;
        DispatcherTimer timer;

        /// <summary>
        /// Creates a new timer on each call. Example: timeOut 30 makes Timer_Tick run 30 seconds
        /// after the dialog opens and again every 30 seconds until stopTimer.
        /// </summary>
        private void startTimer()
        {
            if (timeOut <= 0) { return; }
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(timeOut);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void stopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Hands the timeout to the application's timeoutAction; any exception is logged and
        /// swallowed, so it cannot escape the dispatcher tick.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                AppWindow.Application.timeoutAction();

            }
            catch (Exception ex )
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_ERROR, "Timeout Message =>" + ex.ToString()); 
            }
        }
        #endregion

        /// <summary>
        /// Reads parentWindowPtr twice, and each read queries the current foreground window, so the
        /// handle passed to ShowWindow is the one found at that second read.
        /// </summary>
        private void showParentWindow()
        {
            if (parentWindowPtr != IntPtr.Zero)
                ShowWindow(parentWindowPtr.ToInt32(), SW_SHOW);
        }

        private void hideParentWindow()
        {
            if (parentWindowPtr != IntPtr.Zero)
                ShowWindow(parentWindowPtr.ToInt32(), SW_HIDE);
        }

        /// <summary>
        /// Lets the operator choose from availableBanks. Example: banks [3, 7], operator picks 7
        /// and the result is 0, so nselectedBankID is 7; any nonzero result gives -1. Without a
        /// window the first bank is taken and 0 returned; an empty list then throws on index 0.
        /// </summary>
        public int selectBank(List<int> availableBanks, out int nselectedBankID, int ntimeout)
        {
            nselectedBankID = DEFAULT_INT_VALUE;
            timeOut = ntimeout;
            if (AppWindow == null)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. First bank will be selected automatically. Selected bank id: " + availableBanks[0].ToString());
                nselectedBankID = availableBanks[0];
                return 0;
            }

            SelectBankAction action = AppWindow.Application.getAction(ACTION_ID_SELECT_BANK) as SelectBankAction;
            action.availableBanks = availableBanks;
            currentAction = action;

            showAppWindow();
            // The selection is trusted only when actionControlResult is 0.
            nselectedBankID = currentAction.actionControlResult == 0 ? action.selectedBankID : -1;
            return currentAction.actionControlResult;
        }

        /// <summary>
        /// Same flow as selectBank, over meal voucher IDs: the first ID is used when no window
        /// exists, and -1 is returned in the out value unless the result is 0.
        /// </summary>
        public int selectMealVoucher(List<int> availableMealVoucher, out int nselectedMealVoucherID, int ntimeout)
        {
            nselectedMealVoucherID = DEFAULT_INT_VALUE;
            timeOut = ntimeout;
            if (AppWindow == null)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. First meal voucher will be selected automatically. Selected meal voucher id: " + availableMealVoucher[0].ToString());
                nselectedMealVoucherID = availableMealVoucher[0];
                return 0;
            }

            SelectMealVoucherAction action = AppWindow.Application.getAction(ACTION_ID_SELECT_MEAL_VOUCHER) as SelectMealVoucherAction;
            action.availableMealVouchers = availableMealVoucher;
            currentAction = action;

            showAppWindow();
            nselectedMealVoucherID = currentAction.actionControlResult == 0 ? action.selectedMealVoucherID : -1;
            return currentAction.actionControlResult;
        }

        /// <summary>
        /// A point with specialType 1 gets a yes/no screen offering point.amount; any other point
        /// gets a screen that takes an amount between minAmount and amount with the balance shown.
        /// Without a window no points are used and 0 is returned.
        /// </summary>
        public long readPointUsage(Point point, long balance, out long lusedPoints, int ntimeout)
        {
            lusedPoints = 0;
            timeOut = ntimeout;
            if (AppWindow == null)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. Point will not be used.");
                return 0;
            }

            if (point.specialType == 1)
            {
                var ptAction = (AppWindow.Application.getAction(ACTION_ID_POINT_USAGEYN) as PointUseActionYN);
                ptAction.UsablePoint = point.amount;
                currentAction = ptAction;

                showAppWindow();
                // UsedPoints is read only on result 0; otherwise lusedPoints becomes -1.
                lusedPoints = currentAction.actionControlResult == 0 ? ptAction.UsedPoints : -1;
                return currentAction.actionControlResult;
            }

            PointUseAction action = AppWindow.Application.getAction(ACTION_ID_POINT_USAGE) as PointUseAction;
            action.Title = point.definition;
            action.Min = point.minAmount;
            action.Max = point.amount;
            action.Balance = balance;
            currentAction = action;

            showAppWindow();
            lusedPoints = currentAction.actionControlResult == 0 ? action.UsedPoints : -1;
            return currentAction.actionControlResult;
        }

        /// <summary>
        /// Type 1 runs a single refund screen returning bank and amount. Type 0 runs the void
        /// screens in order: bank, batch number, STAN, amount, then terminal number if the void
        /// screen with ID 45 exists. Any other type shows nothing and returns the result left on
        /// currentAction by the previous call.
        /// </summary>
        public long refundVoid(int type, out long amount, out int bankId, out int batchNo, out int stanNo, int ntimeout, List<string> availableBanks, int posType,out string terminalNo)
        {
            // Outputs start at -1 or empty so values not reached, or lost to an exception, read as
            // unset.
            amount = -1;
            bankId = -1;
            batchNo = -1;
            stanNo = -1;
            terminalNo = "";
            timeOut = ntimeout;

            try
            {
                if (AppWindow == null)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. RefundVoid will not be used.");
                    return 0;
                }

                // Refund outputs are copied without checking actionControlResult, so a cancelled
                // screen still yields whatever the action holds.
                if (type == 1)
                {
                    Refund action = AppWindow.Application.getAction(ACTION_ID_REFUND) as Refund;
                    action.availableBanks = availableBanks;
                    currentAction = action;

                    showAppWindow();
                    bankId = action.bankId;
                    amount = action.amount;
                }
                else if (type == 0)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "void1 run0");

                    // Every void screen is shown whatever the previous screen's result was; the
                    // returned value is the result of the last screen shown.
                    Void1 action1 = AppWindow.Application.getAction(ACTION_ID_VOID1) as Void1;
                    action1.availableBanks = availableBanks;
                    currentAction = action1;
                    showAppWindow();

                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "void2 run0");

                    Void2 action2 = AppWindow.Application.getAction(ACTION_ID_VOID2) as Void2;
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "void2 run0.1");

                    currentAction = action2;

                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "void2 run0.2");

                    showAppWindow();
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "void3 run0");

                    Void3 action3 = AppWindow.Application.getAction(ACTION_ID_VOID3) as Void3;
                    currentAction = action3;
                    showAppWindow();

                    Void4 action4 = AppWindow.Application.getAction(ACTION_ID_VOID4) as Void4;
                    currentAction = action4;
                    showAppWindow();

                    // The as cast yields null when getAction returns no Void5, in which case that
                    // step is skipped and terminalNo stays empty.
                    Void5 action5 = AppWindow.Application.getAction(ACTION_ID_VOID5) as Void5;
                    if (action5 != null)
                    {
                        action5.posType = posType;
                        currentAction = action5;

                        showAppWindow();
                    }

                    bankId = action1.bankId;
                    batchNo = action2.batchNo;
                    stanNo = action3.stanNo;
                    amount = action4.amount;
                    terminalNo =(action5 != null) ? action5.terminalNo : "" ;
                }
            }
            catch (Exception ex)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "refundVoid exception" + ex.StackTrace);
            }

            return currentAction.actionControlResult;
        }

        /// <summary>
        /// Chains four screens, each shown only if the previous one returned 0: meal voucher
        /// choice, reference number, batch number and STAN. Example: a cancel on the batch screen
        /// leaves stanNo -1 while mealVoucherId and refNo keep their values. Without a window -1 is
        /// returned.
        /// </summary>
        public int mealVocuherRefundVoid(out int mealVoucherId, out string refNo, out int batchNo, out int stanNo, int ntimeout, List<int> availableMealVouchers)
        {
            mealVoucherId = -1;
            batchNo = -1;
            stanNo = -1;
            refNo = null;
            timeOut = ntimeout;

            try
            {
                if (AppWindow == null)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. mealVocuherRefundVoid will not be used.");
                    return DEFAULT_INT_VALUE;
                }

                SelectMealVoucherAction meal_voucher_action = AppWindow.Application.getAction(ACTION_ID_SELECT_MEAL_VOUCHER) as SelectMealVoucherAction;
                meal_voucher_action.availableMealVouchers = availableMealVouchers;
                currentAction = meal_voucher_action;

                showAppWindow();
                mealVoucherId = currentAction.actionControlResult == 0 ? meal_voucher_action.selectedMealVoucherID : -1;

                Void6 action6 = null;

                // Testing currentAction's result stops the chain at the first nonzero result; the
                // later steps' outputs keep their defaults.
                if (currentAction.actionControlResult == 0)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid:void6");

                     action6 = AppWindow.Application.getAction(ACTION_ID_VOID6) as Void6;
                    currentAction = action6;
                    showAppWindow();
                }

                Void2 action2=null;

                if (currentAction.actionControlResult == 0)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid:void2");

                    action2 = AppWindow.Application.getAction(ACTION_ID_VOID2) as Void2;
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid:void2");
                    currentAction = action2;
                    showAppWindow();
                }

                Void3 action3=null;

                if (currentAction.actionControlResult == 0)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid:void3");

                     action3 = AppWindow.Application.getAction(ACTION_ID_VOID3) as Void3;
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid:void3");
                    currentAction = action3;
                    showAppWindow();
                }

                // Null checks cover steps that were never reached because an earlier screen
                // returned nonzero.
                batchNo = (action2 != null) ? action2.batchNo : -1;
                stanNo = (action3 != null) ? action3.stanNo : -1;
                refNo = (action6 != null) ? action6.refNo : null;
            }
            catch (Exception ex)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid exception" + ex.StackTrace);
            }

            return currentAction.actionControlResult;
        }


        /// <summary>
        /// Shows the given message on the balance screen and returns its result; -1 is returned
        /// when no window exists.
        /// </summary>
        public int showBalance(String message, int ntimeout)
        {
            timeOut = ntimeout;
            try
            {
                if (AppWindow == null)
                {
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. showBalance will not be used.");
                    return DEFAULT_INT_VALUE;
                }

                ShowBalance action = AppWindow.Application.getAction(ACTION_ID_SHOW_BALANCE) as ShowBalance;
                action.text = message;
                currentAction = action;

                showAppWindow();
            }
            catch (Exception ex)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_INFO, "mealVocuherRefundVoid exception" + ex.StackTrace);
            }

            return currentAction.actionControlResult;
        }

        /// <summary>
        /// Reads an installment count; -1 both in the out value on a nonzero result and as the
        /// return value without a window.
        /// </summary>
        public int readInstallment(out int ninstallment, int ntimeout)
        {
            ninstallment = -1;
            timeOut = ntimeout;
            if (AppWindow == null)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. Point will not be used.");
                return DEFAULT_INT_VALUE;
            }

            InstallmentAction action = AppWindow.Application.getAction(ACTION_ID_INSTALLMENT) as InstallmentAction;
            currentAction = action;

            showAppWindow();
            ninstallment = currentAction.actionControlResult == 0 ? action.installment : -1;

            return currentAction.actionControlResult;
        }

        /// <summary>
        /// The array and its count are passed to the action separately; the action receives both as
        /// given, with no check here that count matches the array length.
        /// </summary>
        public int selectOperationType(OperationType[] operationTypes, int count, out int nselectedType, int ntimeout)
        {
            nselectedType = -1;
            timeOut = ntimeout;
            if (AppWindow == null)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. Point will not be used.");
                return -1;
            }

            SelectOperationType action = AppWindow.Application.getAction(ACTION_ID_OPERATIONTYPE) as SelectOperationType;
            action.availableOperationTypes = operationTypes;
            action.OperationTypesCount = count;
            currentAction = action;

            showAppWindow();
            nselectedType = currentAction.actionControlResult == 0 ? action.selectedOperationID : -1;
            return currentAction.actionControlResult;
        }

        /// <summary>
        /// Returns the contactless choice made on screen, or -1 in selection when the result is
        /// nonzero or no window exists.
        /// </summary>
        public int isContactless(out int selection, int ntimeout)
        {
            selection = -1;
            timeOut = ntimeout;
            if (AppWindow == null)
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.LOG_LEVEL_WARN, "AppWindow is null. Point will not be used.");
                return DEFAULT_INT_VALUE;
            }

            ContactlessUseAction action = AppWindow.Application.getAction(ACTION_ID_CONTACTLESS) as ContactlessUseAction;
            currentAction = action;

            showAppWindow();
            selection = currentAction.actionControlResult == 0 ? action.selectedContactlessID : -1;
            return currentAction.actionControlResult;
        }
    }
}
