/*
 * Command that takes a manual Z report on the fiscal printer and runs the follow-up steps. _run
 * acts only when fcuOpen returns 0. It then prepares the shared LorrevexAdapter with getInst and
 * calls fcuZ, and only when that returns 0 does it write missing KZR files, check for a new
 * LANNELIX version and run the SOD operations. getInst fills the adapter's ralmetec from
 * TRInfo.xml, the fiscal unit and RALMETEC.ini. setStoreDBParameters builds the NewPOS VAT tables
 * in Definitions and fetches the printer's current and next-day department VAT tables. Failures
 * are logged and not rethrown.
 */
using ActionLib;
using TalvaBex;
using TalvaBex.Serializable;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

using System.Xml;
using System.Xml.Serialization;

namespace dorlaVia
{
    public class ManuelZReport : NonDisplayableCommand
    {

        /// <summary>
        /// Reads the gzip-compressed StoreDB.xml fully into memory and writes the plain text to
        /// tmpStoreDB.xml. _run does not call it.
        /// </summary>
        public void Decompress()
        {

            try
            {
                string content1 = "";
                using (StreamReader sr = new StreamReader(new GZipStream(File.OpenRead("E:\\NewPos\\POSData\\StoreDB.xml"), CompressionMode.Decompress)))
                {
                    content1 = sr.ReadToEnd();
                    sr.Close();
                }

                File.WriteAllText("E:\\NewPos\\POSData\\tmpStoreDB.xml",content1);

            }
            catch (Exception Ex)
            {
                LogManager logMngr = new LogManager();
                logMngr.AddToLog("[!Decompress] Error Msg:" + Ex.Message, LogType.ERROR);
            }

        }
        /// <summary>
        /// Returns null when the file is missing or cannot be parsed. The root element name is set
        /// to "Document", and only the first StoreDB element is returned, so an empty list throws,
        /// is logged, and gives null.
        /// </summary>
        public StoreDB getStoreDBInst()
        {
            string filePath = "/Newpos61/POSData/store-db.xml";
            if (!File.Exists(filePath))
            {
                return null;
            }

            StoreDB inst = null;
            try
            {
                
                var elementName = "Document";
                XmlSerializer serializer = new XmlSerializer(typeof(Document), new XmlRootAttribute { ElementName = elementName });

                using (XmlReader reader = XmlReader.Create(filePath))
                    inst = ((Document)serializer.Deserialize(reader)).StoreDB[0];
            }
            catch (Exception Ex)
            {
                LogManager logMngr = new LogManager();
                logMngr.AddToLog("[!getStoreNumber] Error Msg:" + Ex.Message, LogType.ERROR);
            }

            return inst;
        }



        /// <summary>
        /// Returns -1 when the fiscal unit does not open; otherwise it returns fcuZ's result.
        /// </summary>
        public override int _run(List<ParameterInfo> actionParams)
        {
            int Result = -1;

            if (FiscalPrinterManager.Instance.FiscalPrinter.fcuOpen() == 0)
            {
                LorrevexAdapter lorrevexAdapter = getInst();              
                lorrevexAdapter.AddToLog("[+ManuelZReport]");

                lorrevexAdapter.fPrinter = FiscalPrinterManager.Instance.FiscalPrinter;
                Result = lorrevexAdapter.fPrinter.fcuZ();

                if (Result == 0)
                {
                    // Eksik KZR lari bulma, alma ve olusturma
                    lorrevexAdapter.writeMissingKZRFiles();

                    // Yeni LANNELIX versiyonun kontrolu
                    lorrevexAdapter.UploadNewLANNELIXVersion();

                    // Mali Cozum Kz Raporu
                    lorrevexAdapter.SODOperations();
                }
               
                lorrevexAdapter.AddToLog("[-ManuelZReport]");
            }
            return Result;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
        }

        public LorrevexAdapter getInst()
        {
            LorrevexAdapter lorrevexAdapter = LorrevexAdapter.Instance; 
            try
            {
                lorrevexAdapter.AddToLog("[+getInstOfLorrevexAdapter]");

                var elementName = "Info";
                XmlSerializer info_serializer = new XmlSerializer(typeof(Info), new XmlRootAttribute { ElementName = elementName });

                Info infoInst;
                using (XmlReader reader = XmlReader.Create("/Newpos61/POSData/TRInfo.xml"))
                    infoInst = ((Info)info_serializer.Deserialize(reader));

                // Convert.ToInt32 throws on non-numeric text. getInst catches it, so ralmetec
                // keeps whatever it held before.
                lorrevexAdapter.ralmetec.RegNo = Convert.ToInt32(infoInst.PosInfo[0].PosNumber);
                lorrevexAdapter.ralmetec.StoreNo = Convert.ToInt32(infoInst.StoreInfo[0].StoreIdNumber);
                // Keeps the last four digits: store id 1234567 becomes 4567.
                lorrevexAdapter.ralmetec.StoreNo = lorrevexAdapter.ralmetec.StoreNo % 10000; // storeId kisaltiliyor

                
                // May be null. setStoreDBParameters then throws at the first TaxTable access, logs
                // it, and leaves the Definitions VAT tables unchanged.
                StoreDB storeDBInst =  getStoreDBInst();

                // The file name is built from the register number passed through RALMETEC.EditAndGet
                // with 3.
                lorrevexAdapter.ralmetec.RALMETECFileName = string.Format("RALMETEC{0}.dat", (RALMETEC.EditAndGet(lorrevexAdapter.ralmetec.RegNo, 3)));
                lorrevexAdapter.ralmetec.FcuSerNo = getFCUSerNo();
                lorrevexAdapter.ralmetec.SzDOB = getDOB();

                lorrevexAdapter = setStoreDBParameters(lorrevexAdapter, storeDBInst);
                lorrevexAdapter.AddToLog("[-getInstOfLorrevexAdapter]");
            }
            catch (Exception Ex)
            {                
                lorrevexAdapter.logMngr.AddToLog("[-getInstOfLorrevexAdapter] ErrorMsg:" + Ex.Message, LogType.ERROR);
            }
            return lorrevexAdapter;
        }

        /// <summary>
        /// Builds eight VAT slots from the first tax table, storing each rate as its integer part
        /// times ten. For i from 0 to 6, an ACTIVE type at position i writes slot TaxId, and a
        /// missing position i writes 999 to slot i+1. For example, two ACTIVE types, TaxId 1 "8.00"
        /// and TaxId 2 "18.00", give 0,80,180,999,999,999,999,999. An inactive type leaves its slot
        /// at 0. A TaxId of 8 or more is out of range, and the exception is logged.
        /// </summary>
        public LorrevexAdapter setStoreDBParameters(LorrevexAdapter adptr, StoreDB inst)
        {
            try
            {
                 adptr.AddToLog("[+setStoreDBParameters]");           
                int[] vats = new int[8];

                for (int i = 0; i < 7; i++)
                {
                     if (i == 0)
                    {
                        vats[i] = 0;
                    }
                    if (inst.TaxTable[0].TaxType.Count > i)
                    {
                        int number = Convert.ToInt32(inst.TaxTable[0].TaxType[i].TaxRate.Split('.').FirstOrDefault());                   
                        if ("ACTIVE".Equals(inst.TaxTable[0].TaxType[i].statusCode))
                        {
                            vats[Convert.ToInt32(inst.TaxTable[0].TaxType[i].TaxId)] = number * 10;
                        }                     
                    }
                    else
                    {
                         vats[i + 1] = 999;
                     }
                }
              
                Definitions.VatTableFromNewPOS = new VatTable();
                Definitions.VatTableFromNewPOS.vats = new Vat[8];

                Definitions.DepartmentVatTableFromNewPos = new DepartmentVatTable();
                Definitions.DepartmentVatTableFromNewPos.deptVats = new DepartmentVat[8];

                // Copies the same index and percent into both tables, with no department names.
                for (int j = 0; j < vats.Length; j++)
                {
                    Definitions.VatTableFromNewPOS.vats[j].index = Definitions.DepartmentVatTableFromNewPos.deptVats[j].index = j;
                    Definitions.VatTableFromNewPOS.vats[j].percent = Definitions.DepartmentVatTableFromNewPos.deptVats[j].percent = vats[j];
                    Definitions.DepartmentVatTableFromNewPos.deptVats[j].deptName = null;
                }

                Definitions.CurrentDeptVatTable = new DepartmentVatTable();
                Definitions.NextDayDeptVatTable = new DepartmentVatTable();

                // The out arguments overwrite the two tables created just above with the printer's
                // own tables. The log then reads the first four current department entries.
                var returnVal = adptr.fPrinter.fcuGetVats(out Definitions.CurrentDeptVatTable, out Definitions.NextDayDeptVatTable);

                adptr.AddToLog("  Fiscal Dept Vat Table: -> " + Definitions.CurrentDeptVatTable.deptVats[0].percent.ToString() + "," + Definitions.CurrentDeptVatTable.deptVats[1].percent.ToString() + "," + Definitions.CurrentDeptVatTable.deptVats[2].percent.ToString() + "," + Definitions.CurrentDeptVatTable.deptVats[3].percent.ToString());
                adptr.AddToLog("[-setStoreDBParameters]");
            }
            catch (Exception Ex)
            {              
                adptr.logMngr.AddToLog("[!setStoreDBParameters] ErrorMsg:" + Ex.Message, LogType.ERROR);
            }
            return adptr;
        }

        /// <summary>
        /// Prefers the serial number reported by the fiscal unit. If fcuGetInfo fails, it uses the
        /// first line of the FCUSerNo file, and with neither it returns "".
        /// </summary>
        public string getFCUSerNo()
        {
            FCUState fcuState = new FCUState();
            if (FiscalPrinterManager.Instance.FiscalPrinter.fcuGetInfo(out fcuState) == 0)
            {
                return fcuState.SerialNumber;
            }
            else if (File.Exists("/FisManTR/FCUSerNo")) 
            {
                return File.ReadAllLines("/FisManTR/FCUSerNo")[0];
            }
            else
            {
                return "";
            }
            
        }

        /// <summary>
        /// Returns the first line containing "DOB=" with that text removed. If the file has no such
        /// line, Find returns null and the call throws; getInst catches this.
        /// </summary>
        public string getDOB()
        {
            if (File.Exists("/FisManTR/config/RALMETEC.ini"))
            {
                var lines = File.ReadAllLines("/FisManTR/config/RALMETEC.ini").ToList();
                return lines.Find(p => p.Contains("DOB=")).ToString().Replace("DOB=", "");
            }
            else
            {
                // A fixed fallback date string in yyyyMMdd form, used when RALMETEC.ini is missing.
                return "20120301";
            }
        }
    }
}
