/*
 * Exposes EFT point-of-sale prompts to COM callers through IEftPosGui. Each interface method
 * copies any fixed-size id array it receives into a list or passes values straight on, then
 * forwards the request and its timeout to one shared EftInputReaderImp. It logs the outcome and
 * returns that call's code. Out values are preset (to -1, an empty list, an empty string or null)
 * so a caller still reads defined values after a failure. An exception inside a method body is
 * caught, logged with its message and turned into EC_ERROR; the class also supplies the directory
 * the logger writes under.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Encore.Log;
using System.IO;
using System.Reflection;

namespace EftPosGui
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only the IEftPosGui interface and no generated
    /// class interface, and the fixed Guid keeps the class id the same across rebuilds.
    /// </summary>
    [ComVisible(true)]
    [Guid("B7AAD03E-1B60-4FB5-9E9D-4AE953C1566B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class EftHandler : IEftPosGui
    {
        /// <summary>
        /// Return codes: 0 for success; 1 replaces whatever the reader returned whenever a method
        /// catches an exception.
        /// </summary>
        private const int EC_SUCCESS = 0;
        private const int EC_ERROR = 1;

        #region statics
        /// <summary>
        /// Null until EftGuiRootPath is first read, then reused for every later read.
        /// </summary>
        private static string _EftGuiRootPath;
        private static EftInputReaderImp _imp = null;
        /// <summary>
        /// Directory of the calling dll is returned.
        /// </summary>
        public static string EftGuiRootPath
        {
            get
            {
                if (_EftGuiRootPath == null)
                {
                    // CodeBase is a file URI, so its path is unescaped (a space stored as %20
                    // comes back as a space) before GetDirectoryName strips the dll name, leaving
                    // the folder that holds this assembly.
                    UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                    _EftGuiRootPath = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
                }
                return _EftGuiRootPath;
            }
        }
        #endregion

        /// <summary>
        /// One reader shared by every EftHandler instance because the backing field is static; it
        /// is built on first access, so its constructor runs at the first prompt rather than at COM
        /// activation.
        /// </summary>
        public static EftInputReaderImp imp
        {
            get
            {
                if (_imp == null)
                {
                    _imp = new EftInputReaderImp();
                }
                return _imp;
            }
        }
        /// <summary>
        /// The marshaler treats the array as 16 slots; only the first bankIdCount entries are
        /// copied. A count larger than the array makes the loop throw, which ends as EC_ERROR with
        /// selectedBankId still -1.
        /// </summary>
        public int selectBank([MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] bankIds, int bankIdCount, out int selectedBankId, int timeout)
        {
            int ret = EC_SUCCESS;
            // Preset so the caller reads -1 if the call fails first; C# also requires out values
            // to be assigned on the catch path.
            selectedBankId = -1;
            try
            {
                List<int> bankIdList = new List<int>();
                for (int i = 0; i < bankIdCount; i++)
                {
                    bankIdList.Add(bankIds[i]);
                }

                ret = imp.selectBank(bankIdList, out selectedBankId, timeout);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("Selected bank id:{0} res:{1} ", selectedBankId, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }

        /// <summary>
        /// Asks the reader how much of each point type to use against the balance, and returns only
        /// the types with a positive amount, packed from slot 0 of an 8-slot array. Example: inputs
        /// A, B and C answered with 0, 50 and 20 give Points[0] = B with usedPoint 50, Points[1] =
        /// C with 20, and pointCount 2.
        /// </summary>
        public int readPointUsage(PointList pointList, long balance, out PointList usedPointList, int timeout)
        {
            int ret = EC_SUCCESS;
            usedPointList = new PointList();
            usedPointList.Points = new Point[8];
            try
            {
                // ret is overwritten on each pass, so the returned code is that of the last point
                // read, and a failing code for an earlier point does not stop the loop.
                for (int i = 0; i < pointList.pointCount; i++)
                {
                    long usedPoint = -1;
                    ret = (int)imp.readPointUsage(pointList.Points[i], balance, out usedPoint, timeout);
                    // Zero or negative answers are skipped; pointCount doubles as the index of the
                    // next free slot.
                    if (usedPoint > 0)
                    {
                        // Every field of the input point is copied and usedPoint is added, so the
                        // caller gets the whole point definition back, not just the amount.
                        usedPointList.Points[usedPointList.pointCount].type = pointList.Points[i].type;
                        usedPointList.Points[usedPointList.pointCount].amount = pointList.Points[i].amount;
                        usedPointList.Points[usedPointList.pointCount].definition = pointList.Points[i].definition;
                        usedPointList.Points[usedPointList.pointCount].minAmount = pointList.Points[i].minAmount;
                        usedPointList.Points[usedPointList.pointCount].specialType = pointList.Points[i].specialType;
                        usedPointList.Points[usedPointList.pointCount].usedPoint = usedPoint;
                        usedPointList.pointCount++;
                    }
                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("UsedPoint:{0} res:{1} ", usedPoint, ret));
                }
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }

        /// <summary>
        /// Runs a refund or void through the reader. Amount, bank, batchNo, stanNo and terminal
        /// number come back as out values, staying -1 or empty if the reader call throws first.
        /// </summary>
        public int refundVoid(int type, out long amount, out int bankId, out int batchNo, out int stanNo, int timeout,
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] bankIds, int bankIdCount, int posType, out string terminalNo)
        {
            amount = -1;
            bankId = -1;
            batchNo = -1;
            stanNo = -1;
            terminalNo = "";
            int ret = EC_SUCCESS;
            try
            {
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, "refundVoid1");
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("refundVoid:type:{0} timeout:{1} bankIdCount:{2} posType:{3} stanNo:{4} res:{5}",
                                                                                    type, timeout, bankIdCount, posType, stanNo, ret));

                // The reader takes bank ids as decimal strings, so 12 is passed as "12".
                List<string> bankIdList = new List<string>();
                for (int i = 0; i < bankIdCount; i++)
                {
                    bankIdList.Add(bankIds[i].ToString());
                }

                ret = (int)imp.refundVoid(type, out amount, out bankId, out batchNo, out stanNo, timeout, bankIdList, posType, out terminalNo);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("refundVoid:type:{0} amount:{1} bankID:{2} batchNo:{3} stanNo:{4} res:{5}",
                                                                                    type, amount, bankId, batchNo, stanNo, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }

        public int readInstallment(out int installment, int timeout)
        {
            int ret = EC_SUCCESS;
            installment = -1;
            try
            {
                ret = imp.readInstallment(out installment, timeout);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("Installment:{0} res:{1} ", installment, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }

        /// <summary>
        /// Unlike the id-based selectors, the marshaled array (8 slots) and its count are passed on
        /// as they are, not copied into a list.
        /// </summary>
        public int selectOperationType([MarshalAs(UnmanagedType.LPArray, SizeConst = 8)]OperationType[] operationTypes, int count, out int selectedType, int timeout)
        {
            int ret = EC_SUCCESS;
            selectedType = -1;
            try
            {
                ret = imp.selectOperationType(operationTypes, count, out selectedType, timeout);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("Selected OperationType:{0} res:{1} ", selectedType, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }
        /// <summary>
        /// selection stays -1 if the reader call throws before assigning it.
        /// </summary>
        public int isContactless(out int selection, int timeout)
        {
            int ret = EC_SUCCESS;
            selection = -1;
            try
            {
                ret = imp.isContactless(out selection, timeout);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("isContactless:{0} res:{1} ", selection, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }


        /// <summary>
        /// Same copy-then-forward shape as selectBank, but the chosen id comes from the reader's
        /// selectMealVoucher.
        /// </summary>
        public int selectMealVoucherType([MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] mealVoucherIds, int mealVoucherCount, out int selectedMealVoucherId, int timeout)
        {
            int ret = EC_SUCCESS;
            selectedMealVoucherId = -1;
            try
            {
                List<int> mealVoucherIdList = new List<int>();
                for (int i = 0; i < mealVoucherCount; i++)
                {
                    mealVoucherIdList.Add(mealVoucherIds[i]);
                }

                ret = imp.selectMealVoucher(mealVoucherIdList, out selectedMealVoucherId, timeout);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("Selected Meal Voucher id:{0} res:{1} ", selectedMealVoucherId, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }

        /// <summary>
        /// Meal-voucher refund or void: each incoming id, the count and the timeout are logged
        /// before the call. The reader then returns the chosen voucher id, refNo, batchNo and
        /// stanNo, and each is logged on its own line.
        /// </summary>
        public int mealVoucherRefundVoid([MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] mealVoucherIds, int mealVoucherCount, out string refNo, out int selectedMealVoucherId, out int batchNo, out int stanNo, int timeout)
        {
            int ret = EC_SUCCESS;
            selectedMealVoucherId = -1;
            batchNo = -1;
            stanNo = -1;
            // refNo starts as null, not an empty string as terminalNo does in refundVoid, so a
            // failed call hands the caller a null string.
            refNo = null;            
            try
            {
                List<int> mealVoucherIdList = new List<int>();
                for (int i = 0; i < mealVoucherCount; i++)
                {

                    EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("mealVoucherIds[{0}] :{1} ", i, mealVoucherIds[i]));
                    mealVoucherIdList.Add(mealVoucherIds[i]);
                }
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("mealVoucherCount :{0} ", mealVoucherCount));
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("timeout :{0} ", timeout));

                ret = imp.mealVocuherRefundVoid(out selectedMealVoucherId, out refNo, out batchNo, out stanNo, timeout, mealVoucherIdList);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("Selected Meal Voucher id:{0}", selectedMealVoucherId));
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("batchNo :{0} ", batchNo));
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("stanNo :{0} ", stanNo));
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("refNo :{0} ", refNo));
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("res :{0} ", ret));

            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }

        /// <summary>
        /// The text is shown through the reader's showBalance with the given timeout, and the log
        /// entry names it showBalance.
        /// </summary>
        public int showMessage(string message, int ntimeout)
        {
            int ret = EC_SUCCESS;
            try
            {
                ret = imp.showBalance(message, ntimeout);
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.INFO, string.Format("showBalance message:{0} res:{1} ", message, ret));
            }
            catch (Exception exception)
            {
                ret = EC_ERROR;
                EftLogWrapper.LoggerInstance.logMsg(LOG_LEVEL.ERROR, "ErrorMessage : " + exception.Message);
            }
            return ret;
        }
    }
}
