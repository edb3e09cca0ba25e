/*
 * Sends a package file to the device as a sequence of TLV messages and reports the outcome as an
 * integer code. sendUpdatePackage wraps the work; sendFile opens the file and cuts it into chunks
 * of up to 700 bytes. Each chunk is wrapped in a PackageData and turned into a TLV, then passed to
 * the communicator one at a time. The first failure stops the loop, and the remaining chunks are
 * not sent.
 */
using System;
using System.IO;
using TalvaBex;
using TalvaBex.Communication;
using TalvaBex.Log;
using TalvaBex.LANNELIXException;
using TalvaBex.Tlv;

namespace TalvaBex
{
    internal class PackageUpdater
    {
        /// <summary>
        /// Bytes read per package. The package count is derived from this value, so the count and
        /// the chunking always agree.
        /// </summary>
        private const int SINGLE_PACKAGE_SIZE = 700;

        string packageFilePath;
        private IOKCCommunucator iLANNELIXCommunucator;

        public PackageUpdater(string packageFilePath, IOKCCommunucator iLANNELIXCommunucator)
        {
            this.packageFilePath = packageFilePath;
            this.iLANNELIXCommunucator = iLANNELIXCommunucator;
        }

        /// <summary>
        /// Returns 0 once every package has been sent. A LANNELIXException, including the
        /// missing-file case from openFile, returns its own ErrorCode after the code's text is
        /// logged. Any other exception is logged and mapped to EC_ERR_FAILED.
        /// </summary>
        internal int sendUpdatePackage()
        {
            try
            {
                sendFile();
                return 0;
            }
            catch (LANNELIXException.LANNELIXException okce)
            {
                string result;
                FiscalPrinter.Instance.fcuErrorCodeAsString(okce.ErrorCode, out result);
                LogWrapper.logError(string.Format("Error while sending update package\tResult: {0}\nMessage: {1}", result, okce.Message));
                return okce.ErrorCode;
            }
            catch (Exception ex)
            {
                LogWrapper.logExeption("Error while sending update package", ex);
                return ERROR_CODE.EC_ERR_FAILED.toInt();
            }
        }

        private void sendFile()
        {
            // Example: a 1500-byte file gives 3 packages of 700, 700 and 100 bytes. They are
            // numbered 1, 2 and 3, and each carries the total of 3. An empty file gives zero
            // packages, so nothing is sent and the result is 0.
            using (FileStream fileToBeSent = openFile())
            {
                // One buffer is reused for every chunk. This works only because each chunk's TLV
                // is built and sent before the next Read overwrites the buffer.
                byte[] packageBlockData = new byte[SINGLE_PACKAGE_SIZE];

                int totalPackageNumber = calculatePackageCount(fileToBeSent.Length, SINGLE_PACKAGE_SIZE);
                for (int currentPackage = 0; currentPackage < totalPackageNumber; currentPackage++)
                {
                    int readCount = fileToBeSent.Read(packageBlockData, 0, SINGLE_PACKAGE_SIZE);
                    PackageData packageData = new PackageData(totalPackageNumber, currentPackage + 1, packageBlockData, readCount);
                    sendFileData(packageData);
                }
            }
        }

        private int calculatePackageCount(long totalSizeInBytes, int pageSize)
        {
            double packageNumber = (double)totalSizeInBytes / (double)pageSize;
            return (int)Math.Ceiling(packageNumber);
        }

        private void sendFileData(PackageData pd)
        {
            TLVELement packageTlv = pd.createTlvMsg();
            sendPackageMsg(packageTlv);
        }

        private void sendPackageMsg(TalvaBex.Tlv.TLVELement tlvData)
        {
            // The returned code goes through throwLANNELIXExceptionIfNotEqualsZero. Any exception
            // from it propagates out of sendFile and skips the remaining packages.
            int errorCode = iLANNELIXCommunucator.sendUpdatePackageCommand(tlvData);
            errorCode.throwLANNELIXExceptionIfNotEqualsZero();
        }

        private FileStream openFile()
        {
            if (!File.Exists(packageFilePath))
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), string.Format("Package not found. PackageFilePath: {0}", packageFilePath));
            
            return File.Open(packageFilePath, FileMode.Open, FileAccess.Read);
        }

        private static byte[] msgBuffer = new byte[2048];
    }
}
