/*
 * Builds the fixed-layout request that asks the remote agent for a payment, a void or a pinpad
 * initialisation. A caller creates an instance and sets the message code and operation code. For
 * payments it also sets the amount, cashier and receipt numbers. It then calls pack, which lays
 * the fields out in a fixed order as ASCII digits and single bytes and appends a two-byte CRC from
 * the CRC class. Fields that are never set keep their initial values, so a void or pinpad request
 * carries zero amounts and space-filled cashier and receipt numbers. pack only reads state, so it
 * can be called more than once.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace JalreNia
{
    public class Authorization
    {
        /// <summary>
        /// Values of the message-kind byte; the receive loop in POS compares byte 23 of a reply
        /// against ERROR, EXTENDED_ERROR and RECEIPT.
        /// </summary>
        public enum MsgCode
        {
            INIT_AUTH          = 0xA1,
            ERROR              = 0xA4,
            EXTENDED_ERROR     = 0xA5,
            STATUS_NOTIFY      = 0xA8,
            RECEIPT            = 0xB0
        }
        /// <summary>
        /// Values placed in the operation byte of a request; POS also matches PINPAD_INIT, VOID and
        /// ERROR_OR_DECLINE against the message-code byte of a reply.
        /// </summary>
        public enum OperationCode
        {
            NEW_STATUS       = 0x01,
            PAYMENT          = 0xB0,
            VOID             = 0xB2,
            PINPAD_INIT      = 0xB8,
            ERROR_OR_DECLINE = 0xFF
        }
        
        /// <summary>
        /// Stays 0 until setMsgCode is called, and pack sends whatever is here.
        /// </summary>
        private byte msgCode = 0;
        private byte operationType;
        
        /// <summary>
        /// Big-endian 0x002F = 47, which equals the bytes pack lays out before the CRC:
        /// 2+1+1+1+9+1+8+8+1+1+9+3+2 = 47. Changing the layout means changing this value.
        /// </summary>
        private byte[] msgLength = { 0x00, 0x2F };

        // fixed value
        private byte currencyType = 0x57;    
        private String purchaseAmount = "000000000";
        private String _cashierNumber = "        ";
        /// <summary>
        /// Sets the cashier number, and pads left with zeros to length 8
        /// </summary>
        public String CashierNumber { 
            get { return _cashierNumber;}
            // A null value throws NullReferenceException here; a value longer than 8 characters is
            // stored whole, but pack sends only its first 8.
            set { _cashierNumber = value.ToString().PadLeft(8, '0'); }
        }
        private String receiptNumber = "        ";
        
        /// <summary>
        /// manualTrans, plugin, RFU and the three track bytes are never assigned in this class, so
        /// they always pack as 0.
        /// </summary>
        private byte manualTrans;
        private byte plugin;
        private byte RFU;

        // fixed values
        private String totalAmount = "000000000";
        private byte track1;
        private byte track2;
        private byte track3;
        private byte[] extraData = { 0x00, 0x00 };

        public Authorization()
        {
        }

        /// <summary>
        /// Used to build messages to pinpad. Sets the message code
        /// (see MsgCode for values).
        /// </summary>
        public void setMsgCode(MsgCode r)
        {
            msgCode = (byte)r;
        }
        /// <summary>
        /// Used to build messages to pinpad. Sets the operation code
        /// (see OperationCode for values).
        /// </summary>
        /// <param name="op"></param>
        public void setOperationType(OperationCode op)
        {
            operationType = (byte)op;
        }

        public void setPurchaseAmount(int number)
        {
            // Example: 1250 becomes "000001250". A ten-digit value stays ten characters, and pack
            // sends only the first nine.
            purchaseAmount = number.ToString().PadLeft(9, '0');
            // Keeps the total equal to the purchase amount; pack fills the total-amount slot from
            // the purchase amount bytes as well.
            totalAmount = purchaseAmount;
        }

        public int getPurchaseAmount()
        {
            // Parses the padded string back, so "000001250" returns 1250.
            return System.Int32.Parse(purchaseAmount);
        }

        public void setReceiptNumber(String number)
        {
            // PadLeft never shortens, so a longer number is stored whole and pack sends only its
            // first 8 characters; null throws.
            receiptNumber = number.PadLeft(8,'0');
        }

        public String getReceiptNumber()
        {
            return receiptNumber;
        }    

        /// <summary>
        /// Packs all the data into an array to be sent to the pinpad. does
        /// CRC checksum as needed.
        /// </summary>
        /// <returns></returns>
        public byte[] pack()
        {
            // ASCII gives one byte per character, which is why the fixed indexes below map one
            // character to one byte; a string shorter than its slot would make the indexing throw
            // IndexOutOfRangeException.
            byte[] purchaseAmountArray = Encoding.ASCII.GetBytes(purchaseAmount);
            byte[] cashierArray = Encoding.ASCII.GetBytes(_cashierNumber);
            byte[] recptArray = Encoding.ASCII.GetBytes(receiptNumber);
            byte[] raw = {msgLength[0]      ,msgLength[1]            //MSG LENGTH
                            ,msgCode                                 //MSG CODE
                            ,operationType                           //OPERATION_CODE
                            ,currencyType                            //CURRENCY TYPE
                            ,purchaseAmountArray[0]                  //PURCHASE Amnt
                            ,purchaseAmountArray[1]
                            ,purchaseAmountArray[2]
                            ,purchaseAmountArray[3]
                            ,purchaseAmountArray[4]
                            ,purchaseAmountArray[5]
                            ,purchaseAmountArray[6]
                            ,purchaseAmountArray[7]
                            ,purchaseAmountArray[8]
                            ,manualTrans                             //MANUAL TRANS
                            ,cashierArray[0]                         //CASHIER NUMBER
                            ,cashierArray[1]
                            ,cashierArray[2]
                            ,cashierArray[3]
                            ,cashierArray[4]
                            ,cashierArray[5]
                            ,cashierArray[6]
                            ,cashierArray[7]
                            ,recptArray[0]                           //RECEIPT NUMBER
                            ,recptArray[1]
                            ,recptArray[2]
                            ,recptArray[3]
                            ,recptArray[4]
                            ,recptArray[5]
                            ,recptArray[6]
                            ,recptArray[7]
                            ,plugin                                  //PLUGIN
                            ,RFU                                     //RFU
                            ,purchaseAmountArray[0]                  //TOTAL AMOUNT
                            ,purchaseAmountArray[1]
                            ,purchaseAmountArray[2]
                            ,purchaseAmountArray[3]
                            ,purchaseAmountArray[4]
                            ,purchaseAmountArray[5]
                            ,purchaseAmountArray[6]
                            ,purchaseAmountArray[7]
                            ,purchaseAmountArray[8]
                            ,track1                                  //TRACK 1
                            ,track2                                  //TRACK 2
                            ,track3                                  //TRACK 3
                            ,extraData[0]                            //EXTRA DATA
                            ,extraData[1] };
            byte[] beforeCRC = raw;
            // The CRC covers every byte from the length field through the extra data; calc_crc
            // needs the table that the POS constructor fills through CRC.init_crc.
            byte[] crc = CRC.calc_crc(beforeCRC);
            byte[] result = new byte[beforeCRC.Length + crc.Length];
            beforeCRC.CopyTo(result, 0);
            // The result is 47 + 2 = 49 bytes with the CRC last; POS puts its 21-byte header in
            // front before sending.
            crc.CopyTo(result, beforeCRC.Length);
            return result;
        }
    }
}
