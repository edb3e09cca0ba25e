/*
 * Parses a receipt-class reply datagram into public fields. The constructor drops the 21-byte
 * header and reads fixed-width fields at set offsets. It then walks three length-prefixed sections
 * (PAN, receipt text, extra data) with a running index and finally takes the two CRC bytes, which
 * are stored but not checked. Two-byte lengths arrive high byte first. Any exception is logged and
 * stops parsing, leaving the remaining fields at their initial values, so a partly filled object
 * can result.
 */
using System;
using System.Linq;
using System.Text;

namespace JalreNia
{
    public class Receipt
    {

        // receipt variables:
        public Int16 msgLength = 0x00;
        public byte msgCode = 0x00;
        public byte posID = 0x00;
        public byte currencyType = 0x00;
        public String amount = "";
        public byte typeOfPrint = 0x00;
        public String storeCode = "";
        public String terminalCode = "";
        public String transID = "";
        public String authorizationCode = "";
        public String receiptDate = "";
        public String receiptTime = "";
        public byte panLength = 0x00;
        public Int16 receiptLength = 0x00;
        public String pan = "";
        public String receiptData = "";
        public Int16 extraDataLength = 0x00;
        public String extraData = "";
        public byte errorCode = 0x00;
        public String errorDescription = "";
        /// <summary>
        /// Because this field is named CRC, the name CRC inside this class means the field, not the
        /// static CRC class.
        /// </summary>
        public byte[] CRC = {0x00, 0x00};

        //receipt constructor
        public Receipt(byte[] rawdata)
        {
            try
            {
                // From here on, offsets are relative to the payload: 0–1 length, 2 code, 3 POS id,
                // 4 currency, 5–13 amount, 14 print type, 15–29 store, 30–37 terminal, 38–45
                // transaction, 46–57 authorization, 58–65 date, 66–71 time, 72 PAN length.
                rawdata = Helper.SubArray(rawdata, 21, rawdata.Length - 21);
                byte[] lengthArray = Helper.SubArray(rawdata, 0, 2);
                // Reversed because the length is big-endian and BitConverter reads host order; on
                // a little-endian host the bytes 0x01 0x2C give 300.
                Array.Reverse(lengthArray);
                msgLength = BitConverter.ToInt16(lengthArray, 0);
                msgCode = rawdata[2];
                posID = rawdata[3];
                currencyType = rawdata[4];
                amount = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 5, 9));
                typeOfPrint = rawdata[14];
                storeCode = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 15, 15));
                terminalCode = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 30, 8));
                transID = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 38, 8));
                authorizationCode = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 46, 12));
                receiptDate = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 58, 8));
                receiptTime = Encoding.ASCII.GetString(Helper.SubArray(rawdata, 66, 6));
                panLength = rawdata[72];
                // index tracks the next unread byte once fields stop having fixed offsets.
                int index = 73;
                if (panLength != 0)
                {
                    pan = Encoding.ASCII.GetString(Helper.SubArray(rawdata, index, panLength));
                    // Example: panLength 16 takes bytes 73–88 and leaves index at 89, where the
                    // receipt length starts.
                    index += panLength;
                }
                byte[] receiptLengthArray = Helper.SubArray(rawdata, index, 2);
                index += 2;
                Array.Reverse(receiptLengthArray);
                // A length with the high bit set reads as negative, and SubArray then throws,
                // which ends parsing in the catch below.
                receiptLength = BitConverter.ToInt16(receiptLengthArray, 0);

                if (receiptLength != 0)
                {
                    receiptData = Encoding.ASCII.GetString(Helper.SubArray(rawdata, index, receiptLength));
                    index += receiptLength;
                }
                byte[] extraDataLengthArray = Helper.SubArray(rawdata, index, 2);
                index += 2;
                Array.Reverse(extraDataLengthArray);
                extraDataLength = BitConverter.ToInt16(extraDataLengthArray, 0);

                if (extraDataLength != 0)
                {
                    byte[] data = Helper.SubArray(rawdata, index, extraDataLength);
                    extraData = Encoding.ASCII.GetString(data);

                    // Scans for the tag 0x1F 0x82, and i + 4 < length keeps byte i + 4 inside the
                    // array. Sub-tag 0x02 has the error code at i + 4. Sub-tag 0x03 has a length
                    // at i + 3 and the description text after it. A later match overwrites an
                    // earlier one.
                    for (int i = 0; i + 4 < data.Length; i++)
                    {
                        if (data[i] == 0x1F && data[i + 1] == 0x82)
                        {
                            if (data[i + 2] == 0x02)
                            {
                                errorCode = data[i + 4];
                            }
                            else if (data[i + 2] == 0x03)
                            {
                                errorDescription = Encoding.ASCII.GetString(Helper.SubArray(data, i + 4, data[i + 3]));
                            }
                        }
                    }

                    index += extraDataLength;
                }


                // CRC LAST TWO BITES
                CRC[0] = rawdata[index++];
                // These are the two bytes after the extra data, the last two of a well-formed
                // reply.
                CRC[1] = rawdata[index];
            }
            catch (Exception e)
            {
                // Only the stack trace is logged; POS still keeps the object and sends the
                // acknowledgement.
                Helper.error("Exception with Parsing receipt: \r\n" + e.StackTrace);
            }

        }

        /// <summary>
        /// Resets every field to its initial value; CRC gets a fresh zeroed array instead of being
        /// overwritten in place.
        /// </summary>
        public void clearAll()
        {

            msgLength = 0x00;
            msgCode = 0x00;
            posID = 0x00;
            currencyType = 0x00;
            amount = "";
            typeOfPrint = 0x00;
            storeCode = "";
            terminalCode = "";
            transID = "";
            authorizationCode = "";
            receiptDate = "";
            receiptTime = "";
            panLength = 0x00;
            pan = "";
            receiptLength = 0x00;
            receiptData = "";
            extraDataLength = 0x00;
            extraData = "";
            errorCode = 0x00;
            errorDescription = "";
            CRC = new byte[2];
        }

        // prints the message contents
        public override string ToString()
        {
            // The error code prints as two hex digits, e.g. 10 becomes "0A", and the CRC prints as
            // e.g. "12 - 34".
            return "MsgLength     : " + msgLength +
                "\nMsgCode       : " + msgCode +
                "\nPos ID        : " + posID +
                "\nCurrency Type : " + currencyType +
                "\nAmount        : " + amount +
                "\nTypeOfPrint   : " + typeOfPrint +
                "\nStore Code    : " + storeCode +
                "\nTerminal Code : " + terminalCode +
                "\nTrans. ID     : " + transID +
                "\nAuth. Code    : " + authorizationCode +
                "\nReceipt Date  : " + receiptDate +
                "\nReceipt Time  : " + receiptTime +
                "\nPAN Length    : " + panLength +
                "\nPAN           : " + pan +
                "\nReceipt Data L: " + receiptLength +
                "\nReceipt Data  :\n" + receiptData +
                "\nExtra Data Len: " + extraDataLength +
                "\nExtra Data    : " + extraData +
                "\nError Code    : " + BitConverter.ToString(new byte[] { errorCode }, 0).ToUpper() +
                "\nError Desc.   : " + errorDescription +
                "\nCRC           : " + BitConverter.ToString(CRC, 0, 1).ToUpper() + " - " + BitConverter.ToString(CRC, 1, 1).ToUpper();
        }
    }
}
