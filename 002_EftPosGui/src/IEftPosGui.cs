/*
 * Declares the COM interface through which a caller asks the terminal screen for bank,
 * meal-voucher, operation-type, installment, contactless and point choices, for refund or void
 * details, and for a message to be shown. It also declares the struct layouts those calls
 * exchange. Every method takes a timeout, returns an int and hands answers back through out
 * parameters. Array and string attributes fix the marshaled sizes so both sides agree on the
 * layout.
 */
using System;
using System.Runtime.InteropServices;

namespace EftPosGui
{
   /// <summary>
   /// COM clients bind to this identifier and to the order of the methods below, so changing either
   /// breaks existing callers.
   /// </summary>
   [Guid("E3611623-BC81-4A1B-ABA1-949441351958")]
   public interface IEftPosGui
   {
      int selectBank(
          [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] bankIds,
          int bankIdCount,
          out int selectedBankId,
          int timeout);

      int readPointUsage(PointList pointList, long balance,
          out PointList usedPointList,
          int timeout);

      int refundVoid(int type, out long amount, out int bankId, out int bacthNo, out int stanNo,
          int timeout,

          [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] bankIds,
          int bankIdCount,
          int posType,
          out string terminalNo);

      int readInstallment(
          out int installment,
          int timeout);

      int selectOperationType(
          [MarshalAs(UnmanagedType.LPArray, SizeConst = 8)]OperationType[] operationTypes,
          int count,
          out int selectedType,
          int timeout);

      int isContactless(
          out int selection,
          int timeout);

      int selectMealVoucherType(
            [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] mealVoucherIds,
            int mealVoucherCount,
            out int selectedMealVoucherId,
            int timeout);

      int mealVoucherRefundVoid(
          [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)]int[] bankIds,
          int bankIdCount,
          out String refNoId,
          out int mealVoucherId,
          out int batchNo,
          out int stanNo,
          int ntimeout);

      int showMessage(
          string message,
          int ntimeout);
                


   }

   [ComVisible(true)]
   public struct OperationType
   {
       public int id;
       /// <summary>
       /// ByValTStr embeds a 64-character buffer in the struct; longer text is cut to fit, leaving
       /// room for the terminator.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
       public String text;
   }


   [ComVisible(true)]
   public struct Point
   {
      public int type;
      public long amount;
      public long minAmount;
      public int specialType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
      public String definition;
      public long usedPoint;
   }

   [ComVisible(true)]
   public struct PointList
   {
      public int pointCount;
      /// <summary>
      /// The eight Point records sit inline in the struct; pointCount travels beside them as a
      /// separate field.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
      public Point[] Points;
   }
}
