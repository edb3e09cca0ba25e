/*
 * Builds lists of simple TLV elements for outgoing messages. createTransactionGroup stamps each
 * call with the next order number and the current local date and time, each as a three-byte BCD
 * value. CreateDeviceBrandGroup adds one element per true flag and encodes each text with the
 * configured encoding.
 */
using TalvaBex.FCUConfig;
using TalvaBex.Tlv;
using TalvaBex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace TalvaBex.GMP.Groups
{
    class GroupFactory
    {
        /// <summary>
        /// Shared by every caller and never reset here; because it is pre-incremented, the first
        /// group carries 1 and the second 2.
        /// </summary>
        public static int TransactionOrderNum = 0;

        internal static List<TLVELement> createTransactionGroup()
        {
            List<TLVELement> group = new List<TLVELement>()
            {
                new SimpleTLVElement(TLV_TAG.TRANSACTION_ORDER_NUMBER.toUint(),GenericFunctions.ToBcd(++TransactionOrderNum,3))
                ,new SimpleTLVElement(TLV_TAG.DATE.toUint(),GenericFunctions.ToBcd(Int32.Parse(DateTime.Now.ToString("yyMMdd")),3))
                ,new SimpleTLVElement(TLV_TAG.TIME.toUint(),GenericFunctions.ToBcd(Int32.Parse(DateTime.Now.ToString("HHmmss")),3))
               
            };
            return group;
        }

        /// <summary>
        /// Elements follow parameter order, so the flags set both presence and sequence, and all
        /// false yields an empty list. Device values come from DeviceManager.Instance; the driver
        /// version and LANNELIX values are fixed literals.
        /// </summary>
        internal static List<TLVELement> CreateDeviceBrandGroup(bool brand,bool model,bool serialNum,bool driver,bool LANNELIXBrand,bool LANNELIXModel,bool LANNELIXSerialNum)
        {
            List<TLVELement> list = new List<TLVELement>();
            if (brand)
                list.Add(new SimpleTLVElement(TLV_TAG.DEVICE_BRAND.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(DeviceManager.Instance.Manufacturer)));
            if (model)
                list.Add(new SimpleTLVElement(TLV_TAG.DEVICE_MODEL.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(DeviceManager.Instance.Model)));
            if (serialNum)
                list.Add(new SimpleTLVElement(TLV_TAG.DEVICE_SERIAL_NUMBER.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(DeviceManager.Instance.DeviceID)));
            if (driver)
                list.Add(new SimpleTLVElement(TLV_TAG.DRIVER_VERSION.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("1.0")));

            if (LANNELIXBrand)
                list.Add(new SimpleTLVElement(TLV_TAG.LANNELIX_BRAND.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("NCR")));
            if (LANNELIXModel)
                list.Add(new SimpleTLVElement(TLV_TAG.LANNELIX_MODEL.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("E10")));
            if (LANNELIXSerialNum)
                list.Add(new SimpleTLVElement(TLV_TAG.LANNELIX_SERIAL_NUM.toUint(), Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("TEST00001802")));
            return list;

           
        }
    }
}
