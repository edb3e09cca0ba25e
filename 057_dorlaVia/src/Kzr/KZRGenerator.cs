using TalvaBex;
using TalvaBex.Serializable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TalvaBex.Definitions;

namespace dorlaVia.Kzr
{
    /// <summary>
    /// Each getter adds up one field over all entries in GroupFields, so an empty GroupFields gives
    /// 0.
    /// </summary>
    class ZReportDataValueParser
    {
        ZReportData zrd;

        public ZReportDataValueParser(ZReportData zrd)
        {
            this.zrd = zrd;
        }


        internal int getTotal()
        {
            var amount = zrd.GroupFields.Sum(o => o.TotalSales);

            // The sum is capped at int.MaxValue - 1 so Convert.ToInt32 does not overflow. For
            // example, a sum of 3,000,000,000 becomes 2,147,483,646. Only the upper bound is
            // capped.
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;

            return Convert.ToInt32(amount);
        }

        internal int getVatTotal()
        {
            var amount = zrd.GroupFields.Sum(o => o.TotalVat);
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;
            return Convert.ToInt32(amount);
        }

        internal int getReceiptCount()
        {
            var amount = zrd.GroupFields.Sum(o => o.Count);
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;
            return Convert.ToInt32(amount);
        }


        /// <summary>
        /// Flattens the per-group department lists and merges entries that share an Index. For
        /// example, if group A has Index 1 with Total 100 and group B has Index 1 with Total 50 and
        /// Index 2 with Total 30, the result is Index 1 with 150 and Index 2 with 30.
        /// </summary>
        internal List<DepartmentTotal> getDeptTotals()
        {
            List<List<DepartmentTotal>> totals = zrd.GroupFields.Select(o => o.departmentTotals).ToList();
            List<DepartmentTotal> finalTotals = new List<DepartmentTotal>();
            totals.ForEach(o =>
            {
                o.ForEach(dt => {
                    finalTotals.insertOrUpdate(dt);
                });
            });


            return finalTotals;
        }

        internal int getCanceledReceiptCount()
        {
            var amount = zrd.GroupFields.Sum(o => o.AbordCount);
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;
            return Convert.ToInt32(amount);
        }

        internal int getCanceledReceiptAmount()
        {
            var amount = zrd.GroupFields.Sum(o => o.AbortTotal);
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;
            return Convert.ToInt32(amount);
        }

        internal int getCanceledProductTotal()
        {
            var amount = zrd.GroupFields.Sum(o => o.AbortItemTotal);
            if (amount > int.MaxValue - 1) amount = int.MaxValue - 1;
            return Convert.ToInt32(amount);
        }

        internal int getDiscountTotal()
        {
            var amount = zrd.GroupFields.Sum(o => o.DiscountTotal);
            if (amount > int.MaxValue - 1) amount = int.MaxValue - 1;
            return Convert.ToInt32(amount);
        }


        internal int getCashAmount()
        {
            var amount = zrd.GroupFields.Sum(o => o.CashTotal);
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;
            return Convert.ToInt32(amount);
        }

        internal int getTicketAmount()
        {
            var amount = zrd.GroupFields.Sum(o => o.TicketTotal);
            if (amount > int.MaxValue - 1) amount = int.MaxValue -1;
            return Convert.ToInt32(amount);
        }

        internal int getTicketCount()
        {
            return Convert.ToInt32(zrd.GroupFields.Sum(o => o.TicketCount));
        }

        /// <summary>
        /// Cumulative sales are returned as long and are summed without a cap.
        /// </summary>
        internal long getCumulativeSales()
        {
            return Convert.ToInt64(zrd.GroupFields.Sum(o => o.CumulativeSales));
        }

        internal long getCumulativeVat()
        {
            return Convert.ToInt64(zrd.GroupFields.Sum(o => o.CumulativeVat));
        }

        internal int getCreditCardTotal()
        {
            return Convert.ToInt32(zrd.GroupFields.Sum(o => o.CreditTotal));
        }

        internal int getPaymentTotalsOtherThanCreditAndCash()
        {
            // Takes the uncapped sales sum and subtracts the credit-card total and the capped cash
            // amount. For example, sales 1000, credit 300 and cash 500 give 200.
            var paymentTotalsOtherThanCreditAndCash = zrd.GroupFields.Sum(o => o.TotalSales) - ( this.getCreditCardTotal()+  this.getCashAmount());
            return Convert.ToInt32(paymentTotalsOtherThanCreditAndCash);
        }
    }

    public static class ListExtension
    {
        public static void insertOrUpdate(this List<DepartmentTotal> list, DepartmentTotal item)
        {
            
            // Items are matched only by Index. When an item's Index is new, the item is appended.
            // When the Index already exists, only Total and Vat are added to the existing entry,
            // and the other fields of the incoming item are dropped.
            var existingItem = list.Find(o => o.Index == item.Index);

            if (existingItem == null)
            {
                list.Add(item);
            }
            else
            {
                existingItem.Total += item.Total;
                existingItem.Vat += item.Vat; 
            }

        }
    }


    /// <summary>
    /// Kzr Generator Class.
    /// </summary>
    public class KZRGenerator
    {
        public const string KZR_FOLDER = @"/FisManTR/KZR/";

        const string TempFileDirectory = @"/FisManTR/tmp";
        LorrevexAdapter adapter;
        public KZRGenerator(LorrevexAdapter adapter)
        {
            this.adapter = adapter;
        }
        /// <summary>
        /// The current report is saved first, then earlier ones in descending order.
        /// </summary>
        internal void generateMissingKZRFiles()
        {
            //Current Z number
            int currentZNumber = getCurrentZNumber();
            adapter.AddToLog("generateMissingKZRFiles-> currentZNumber:" + currentZNumber.ToString() + "storeid,regno:" +
                   adapter.ralmetec.StoreNo.ToString() + " ," + adapter.ralmetec.RegNo.ToString());
            readAndCreateKZRFile(currentZNumber);

            // The pre-decrement passes currentZNumber - 1, so the current report is not read
            // twice.
            createKZRFilesForAutoGeneratedZReports(--currentZNumber);
        }

        private void createKZRFilesForAutoGeneratedZReports(int startZNumber)
        {
            if (startZNumber < 1)
                return;
            var zData = getZData(startZNumber);
            if (zData.MetaData.Auto != 0)
            {
                saveZReportDataAsKZR(zData);
                createKZRFilesForAutoGeneratedZReports(--startZNumber);
            }
        }

        private void readAndCreateKZRFile(int zNumber)
        {
            var zData = getZData(zNumber);
            saveZReportDataAsKZR(zData);
        }


        /// <summary>
        /// Builds the report file, stamps it with store, register and serial number, saves it, and
        /// also writes the end-of-day info to the RALMETEC file.
        /// </summary>
        public void saveZReportDataAsKZR(ZReportData zrd)
        {
            adapter.AddToLog("+adaptToKzrDataHolder");
            KzrDataHolder kzrDataHolder = KzrDataHolder.from(zrd);
            // Store, register and serial number are set after KzrDataHolder.from and before save,
            // so they are written into the file.
            kzrDataHolder.storeid = adapter.ralmetec.StoreNo;
            kzrDataHolder.registerNo = adapter.ralmetec.RegNo;
            kzrDataHolder.SERI_NO = adapter.ralmetec.FcuSerNo;
            kzrDataHolder.save();
            Definitions.zrd = zrd;
            Definitions.dh = kzrDataHolder;
            adapter.AddToLog(string.Format("kzr.NAKIT:{0}", kzrDataHolder.NAKIT));
            // The RALMETEC path is /FisManTR/DATA joined with the file name held by
            // adapter.ralmetec.
            adapter.writeEODInfoToRALMETEC(Path.Combine("/FisManTR/DATA", adapter.ralmetec.RALMETECFileName));
            adapter.AddToLog("-adaptToKzrDataHolder");
        }

        private ZReportData getZData(int zNumber)
        {
            adapter.AddToLog("+getZData");
            string tmpFileName = readZReport(zNumber);
            ZReportData zrd = ZReportData.deserialize(tmpFileName);
            // The temporary file is deleted once it has been deserialized, so each read uses a new
            // file.
            File.Delete(tmpFileName);
            adapter.AddToLog("-getZData");
            return zrd;
        }

        private string readZReport(int zNumber)
        {
            string tmpFileName = createTempFileName();

            // Removes any leftover file with the same name and makes sure the temp directory
            // exists before the driver writes to it.
            prepareNewTempFile(tmpFileName);

            // A nonzero driver result becomes an LANNELIX exception, so no file is parsed after a
            // failed read.
            adapter.fPrinter.fcuZFile(zNumber, tmpFileName).throwLANNELIXExceptionIfNotEqualsZero();

            return tmpFileName;
        }

        private void prepareNewTempFile(string tmpFileName)
        {
            if (File.Exists(tmpFileName))
                File.Delete(tmpFileName);

            Directory.CreateDirectory(Path.GetDirectoryName(tmpFileName));
        }

        private string createTempFileName()
        {
            // The name is based on the current time down to the second, so two reads within the
            // same second get the same name. prepareNewTempFile deletes the old file first.
            return Path.Combine(TempFileDirectory, DateTime.Now.ToString("yyyyMMddhhmmss") + ".xml");
        }

        private int getCurrentZNumber()
        {

            FCUState state;
            // A nonzero result from fcuGetInfo throws before ZNumber is read, so no number is
            // returned from an unfilled state.
            this.adapter.fPrinter.fcuGetInfo(out state).throwLANNELIXExceptionIfNotEqualsZero();
            return state.ZNumber;
         
        }
    }
}
