/*
 * Invoice customer details: tax or ID number, tax office, name, two address lines, e-mail and
 * phone. Attributes on each property carry a display label, field-kind flags from PropertyType,
 * length ranges and validation messages. setFatura copies text box contents into the properties by
 * name and saves the object as Invoice.xml. getFatura reads that file back into a new object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Configuration;
using System.ComponentModel.DataAnnotations;

namespace dorlaVia
{
    [Serializable]
    public class Fatura
    {
        [PropertyType(isNumeric = true)]
        [DisplayName("Vergi/TC Kimlik No :")]
        [Required(ErrorMessage = "* Required")]
        [System.ComponentModel.DataAnnotations.Range(10,11, ErrorMessage = "Bu alan için 10 veya 11 hane girmelisiniz!")]
        [StringValidator(InvalidCharacters = Definitions.illegalCharacters)]
        public string TCNo { get; set; }

        [DisplayName("Vergi Dairesi :")]
        [System.ComponentModel.DataAnnotations.Range(0, 40)]
        public string VergiDairesi { get; set; }

        [DisplayName("Isim :")]
        [System.ComponentModel.DataAnnotations.Range(0, 40)]
        public string Isim { get; set; }

        [DisplayName("Adres1 :")]
        [System.ComponentModel.DataAnnotations.Range(0, 40)]
        public string Adres1 { get; set; }

        [DisplayName("Adres2 :")]
        [System.ComponentModel.DataAnnotations.Range(0, 40)]
        public string Adres2 { get; set; }

        [PropertyType(isEmail = true)]
        [DisplayName("E-Mail :")]
        [System.ComponentModel.DataAnnotations.Range(0, 40, ErrorMessage = "E-Posta '@' işareti içermelidir!")]        
        public string EMail { get; set; }

        [PropertyType(isTelNo = true, isNumeric = true)]
        [DisplayName("Telefon No :")]
        [System.ComponentModel.DataAnnotations.Range(10, 11, ErrorMessage = "Bu alan için 10 veya 11 hane girmelisiniz!")]
        public string TelNo { get; set; }

        /// <summary>
        /// Each TextBox's Tag must hold the exact name of a writable string property of Fatura. A
        /// null Tag or an unknown name throws, is logged and returns EC_Error, and properties set
        /// before that stay set on inst. The values go into inst, not into this. FileMode.Create
        /// truncates the file, so Invoice.xml holds only the latest invoice.
        /// </summary>
        public int setFatura(Fatura inst, List<TextBox> listTxt)
        {
            LogManager logMngr = LogManager.Instance;          
            logMngr.AddToLog("[+setFatura]");
            int Result = Definitions.EC_Success;
            try
            {     
                foreach (TextBox txt in listTxt)
                {
                    inst.GetType().GetProperty(txt.Tag.ToString()).SetValue(inst, txt.Text, null);
                }
                using (FileStream tFile = new FileStream(Path.Combine("/FisManTR/DATA", "Invoice.xml"), FileMode.Create))
                {
                    XmlSerializer tSerializer = new XmlSerializer(typeof(Fatura));
                    tSerializer.Serialize(tFile, inst);
                }
                logMngr.AddToLog("[-setFatura]");
            }
            catch (Exception Ex)
            {                
                Result = Definitions.EC_Error;
                logMngr.AddToLog("[!setFatura] Error Msg:" + Ex.Message, LogType.ERROR);
            }
            return Result;
        }

        /// <summary>
        /// Never returns null. If the file is missing or unreadable, the error is logged and an
        /// empty Fatura is returned. The closing log line runs on both paths.
        /// </summary>
        public Fatura getFatura()
        {
            LogManager logMngr = LogManager.Instance;          
            logMngr.AddToLog("[+getFatura]");
            int Result = Definitions.EC_Success;
            Fatura inst = new Fatura();
            try
            {
                using (FileStream tFile = new FileStream(Path.Combine("/FisManTR/DATA", "Invoice.xml"), FileMode.Open))
                {
                    XmlSerializer tSerializer = new XmlSerializer(typeof(Fatura));
                    inst = (Fatura)tSerializer.Deserialize(tFile);
                }

            }
            catch (Exception Ex)
            {                
                logMngr.AddToLog("[!getFatura] Error Msg:" + Ex.Message, LogType.ERROR);
            }
            logMngr.AddToLog("[-getFatura]");
            return inst;
        }
      

    }
}
