using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TalvaBex
{
    /// <summary>
    /// A byte buffer that COM callers can pass by ref.
    /// </summary>
    [ComVisible(true)]
    public class ByteArray
    {
        public byte[] Data;

        public ByteArray()
        {
            Data = new byte[0];
        }

        public ByteArray(byte[] data)
        {
            Data = data ?? new byte[0];
        }

        public int Length
        {
            get { return Data == null ? 0 : Data.Length; }
        }

        /// <summary>
        /// Takes the first length bytes of data.
        /// </summary>
        public void setData(byte[] data, int length)
        {
            Data = new byte[length];
            Array.Copy(data, Data, length);
        }
    }

    /// <summary>
    /// Result of a finished card payment. Payload layout: amount 12, acquirer 4, batch 6,
    /// stan 6, installment 2, authorization code 12, reference 12, masked card 19; msg keeps the
    /// payload as the unit sent it.
    /// </summary>
    [ComVisible(true)]
    public class EftPayment
    {
        public long amount;
        public int acquirerID;
        public int batchNo;
        public int stanNo;
        public int installment;
        public string authorizationCode = "";
        public string referenceNo = "";
        public string maskedCardNo = "";
        public ByteArray msg = new ByteArray();

        public static void fromCmdBytes(ref EftPayment payment, byte[] data)
        {
            payment.msg = new ByteArray(data);
            FieldReader r = new FieldReader(data);
            payment.amount = r.lng(12);
            payment.acquirerID = r.num(4);
            payment.batchNo = r.num(6);
            payment.stanNo = r.num(6);
            payment.installment = r.num(2);
            payment.authorizationCode = r.str(12).Trim();
            payment.referenceNo = r.str(12).Trim();
            payment.maskedCardNo = r.str(19).Trim();
        }
    }

    /// <summary>
    /// An information exchange during a card payment: the step type and the raw message.
    /// </summary>
    [ComVisible(true)]
    public class InfoMsg
    {
        public int type;
        public ByteArray msg = new ByteArray();

        /// <summary>
        /// Request form: type 2 digits, then the message.
        /// </summary>
        public byte[] toCmdBytes()
        {
            return FieldReader.toBytes(FieldReader.field(type, 2)).Concat(msg.Data).ToArray();
        }

        /// <summary>
        /// Reply form, the same as the request form.
        /// </summary>
        public int fromReceivedCmd(byte[] data)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                type = r.num(2);
                msg = new ByteArray(data.Skip(2).ToArray());
                return ERROR_CODE.EC_ERR_NO_ERROR.toInt();
            }
            catch (Exception)
            {
                return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
            }
        }

        /// <summary>
        /// The payload of a payment that needs more information; the type is set by the caller.
        /// </summary>
        public static void fromCmdBytes(ref InfoMsg info, byte[] data)
        {
            info.msg = new ByteArray(data);
        }

        /// <summary>
        /// The cashier's answer to an info request: the TLV bytes of the answer element, with the
        /// request's type.
        /// </summary>
        public void from(TalvaBex.Tlv.TLVELement answer, int type)
        {
            this.type = type;
            msg = new ByteArray(answer.getTlvBytes());
        }
    }

    /// <summary>
    /// A usable loyalty point record of an info request: type 2, definition 20, amount 6 (BCD).
    /// </summary>
    [ComVisible(true)]
    public class Point
    {
        public int type;
        public string definition = "";
        public long amount;

        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", type, definition.TrimEnd('\0', ' '), amount);
        }
    }

    /// <summary>
    /// A bank application of the EFT terminal.
    /// </summary>
    [ComVisible(true)]
    public class Bank
    {
        public int index;
        public int AcquirerID;
        public string Name = "";
    }

    /// <summary>
    /// The bank list: count 2, then records of acquirer id 4 and name 20; a bank's index is its
    /// place in the list.
    /// </summary>
    [ComVisible(true)]
    public class BankListHolder
    {
        public Bank[] banks = new Bank[0];
        public int count;

        public static BankListHolder create()
        {
            return new BankListHolder();
        }

        public static int fromCmdBytes(byte[] data, ref BankListHolder holder)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                int count = r.num(2);
                Bank[] banks = new Bank[count];
                for (int i = 0; i < count; i++)
                    banks[i] = new Bank { index = i, AcquirerID = r.num(4), Name = r.str(20).Trim() };
                holder.banks = banks;
                holder.count = count;
                return ERROR_CODE.EC_ERR_NO_ERROR.toInt();
            }
            catch (Exception)
            {
                return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
            }
        }
    }

    /// <summary>
    /// Process-wide EFT state the driver shares with its callers.
    /// </summary>
    public class EftPosStatus
    {
        static readonly EftPosStatus _instance = new EftPosStatus();

        public static EftPosStatus Instance
        {
            get { return _instance; }
        }
    }
}
