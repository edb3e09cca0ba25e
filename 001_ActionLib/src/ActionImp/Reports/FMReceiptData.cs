/*
 * Holds one receipt row (type, Z number, receipt number, date, time, VAT and amount) for a data
 * list control, either copied field by field from an FMReceipt or set to empty defaults. The
 * column names for binding and the translated header names come in the same order, so each header
 * lines up with its column. XML serialization skips the char Type and writes it through a string
 * property instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaBex;
using JaltaNex;
using System.Xml.Serialization;
using System.ComponentModel;


namespace ActionLib.ActionImp.Reports
{
    [Serializable]
    public class FMReceiptData : DataListControls.Data
    {
        /// <summary>
        /// Shared default-constructed object, created the first time Instance is read and reused
        /// after that.
        /// </summary>
        static private FMReceiptData _instance;
        private char _type;

        [XmlIgnore]
        public char Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Stands in for Type in XML, because the char property is marked XmlIgnore.
        /// </summary>
        [XmlElement("Type")]
        [Browsable(false)]
        public string TypePropertyString
        {
            get { return Type.ToString(); }
            // Single() requires exactly one character; an empty or longer string throws
            // InvalidOperationException.
            set { Type = value.Single(); }
        }

        private int _zno;

        public int ZNo
        {
            get { return _zno; }
            set { _zno = value; }
        }
        private int _receiptNo;

        public int ReceiptNo
        {
            get { return _receiptNo; }
            set { _receiptNo = value; }
        }
        private string _date;

        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }
        private string _time;

        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }
        private double _VAT;

        public double VAT
        {
            get { return _VAT; }
            set { _VAT = value; }
        }
        private double _amount;

        public double Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public FMReceiptData(FMReceipt receipt)
        {
            Type = receipt.Type;
            ZNo  = receipt.ZNo;
            ReceiptNo = receipt.ReceiptNo;
            Date = receipt.Date;
            Time = receipt.Time;
            VAT  = receipt.VAT;
            Amount = receipt.Amount;
        }
        public FMReceiptData()
        {
            // The null char marks "no type" and still serializes as a one-character string, so it
            // reads back through Single().
            Type = '\0';
            ZNo  = 0;
            ReceiptNo = 0;
            Date = "";
            Time = "";
            VAT = 0;
            Amount = 0;

        }
        public static FMReceiptData Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new FMReceiptData();
                return _instance;
            }
        }
        /// <summary>
        /// These strings must match the property names so the control can bind them, and they
        /// follow the same order as getHeaderNames.
        /// </summary>
        public override List<string> getBindingColumnNames()
        {
            return new List<string>() { "Type", "ZNo", "ReceiptNo", "Date", "Time", "VAT", "Amount" };
        }

        public override List<string> getHeaderNames()
        {
            // Each "#" key is passed through translateString, and the position of each result
            // matches its column in getBindingColumnNames.
            return new List<String>() { StringGenerator.translateString("#Type"), StringGenerator.translateString("#zno"), StringGenerator.translateString("#ReceiptNo"), StringGenerator.translateString("#Date"), StringGenerator.translateString("#Time"), StringGenerator.translateString("#VAT"), StringGenerator.translateString("#Amount") };
        }
    }
}
