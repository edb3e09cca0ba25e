using TalvaBex.Tlv;
using TalvaBex.Util;

namespace TalvaBex
{
    /**
     * This class is to create <code>packageDataTLV</code> message <br>
     * <code>CompositeTlv[tidPackageDataComposite(16747018)]</code> 
     * <code>SimpleTlv[tidPackageData(14667786)]</code><p> 
     * @param totalPackageCount = total amount of packages in program package 
     * @param currentPackage = package number
     * @param packageData = low level program package data for
     * @param dataSize size of BlockData = data size 
     */
    internal class PackageData
    {
        private int blockCount;
        private int currentBlock;
        private byte[] blockData;
        private int dataSize;

        public PackageData(int totalPackageCount, int currentPackage,
             byte[] packageData, int dataSize)
        {
            this.blockCount = totalPackageCount;
            this.currentBlock = currentPackage;
            this.blockData = packageData;
            this.dataSize = dataSize;
        }

        internal TLVELement createTlvMsg()
        {
            // The data element is always wrapped in this composite tag; the device reads the two
            // tags as one nested message.
            CompositeTlvElement packageData = new CompositeTlvElement(16747018u);
            SimpleTLVElement packageCMdData = new SimpleTLVElement(14667786u, createCmdData());
            packageData.addChild(packageCMdData);
            return packageData;
        }

        private byte[] createCmdData()
        {
            // The buffer holds the two 2-byte counters plus the payload, so a full 700-byte block
            // gives 704 bytes.
            byte[] cmdData = new byte[dataSize + 4];
            var bw = new System.IO.BinaryWriter(new System.IO.MemoryStream(cmdData));
            // Block count goes first, then the 1-based block number, each as a little-endian
            // ushort; values above 65535 wrap when cast.
            bw.Write(GenericFunctions.shortToLE((ushort)blockCount));
            bw.Write(GenericFunctions.shortToLE((ushort)currentBlock));
            // Only dataSize bytes are copied, so a reused buffer's leftover bytes from an earlier
            // block are not sent.
            bw.Write(blockData, 0, dataSize);
            return cmdData;
        }
    }
}
