/*
 * Collects the machine's manufacturer, model and BIOS serial number and shares them through one
 * lazily created instance. Construction runs initilize, which on Linux sets fixed values and
 * otherwise reads WMI's Win32_ComputerSystem, calling getSerial for the Win32_BIOS serial. Errors
 * are logged rather than thrown, so the fields keep whatever values they held when the error
 * occurred.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using TalvaBex.GMP;
using TalvaBex.Util;
using TalvaBex.Log;
using System.Xml.Serialization;

namespace TalvaBex.GMP.Groups
{
    class DeviceManager
    {
        private static DeviceManager _instance = null;
        public String Manufacturer = "";
        public String Model = "";
        public String DeviceID = "";


        public DeviceManager()
        {
            initilize();
        }

        private void initilize()
        {
            try
            {
                if (GenericFunctions.workOnLinux)
                {
                    Manufacturer = "URC";
                    Model = "MiniClient";
                    DeviceID = "12345678";
                }
                else
                {
                    ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                    ManagementObjectCollection moc = mc.GetInstances();
                    // Each returned instance overwrites the fields, so the last one wins.
                    foreach (ManagementObject mo in mc.GetInstances())
                    {
                        // If a property is null, ToString throws and the catch below leaves the
                        // remaining fields unchanged.
                        Manufacturer = mo["Manufacturer"].ToString();
                        Model = mo["Model"].ToString();
                        DeviceID = getSerial();
                    }

                }
            }
            catch (Exception ex)
            {
                LogWrapper.logExeption("Cannot Read Device Serial NUmber", ex);
            }

        }

        private String getSerial()
        {
            String serial = "";
            if (GenericFunctions.workOnLinux)
                serial = "URC";
            else
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(" Select * From Win32_BIOS ");
                // As above, the serial from the last BIOS row returned is kept; no rows yields an
                // empty string.
                foreach (ManagementObject process in searcher.Get())
                {
                    serial = process["SerialNumber"].ToString();
                }
            }
            return serial;
        }

        static public DeviceManager Instance
        {
            get
            {
                // The first access runs the queries, and later accesses reuse that result.
                if (_instance == null)
                    _instance = new DeviceManager();
                return _instance;
            }
        }

    }
}
