/*
 * Lazily creates one shared manager that holds the fiscal printer handle and records whether the
 * device was opened; openPrinTer calls fcuOpen only while it is not open.
 */
namespace ActionLib
{
    public class FiscalPrinterManager
    {
        public static string LoginedUserName;


        private static FiscalPrinterManager _instance;
        public static FiscalPrinterManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new FiscalPrinterManager();
                return _instance;
            }
        }

        private TalvaBex.FiscalPrinter _fpInstance;
        public TalvaBex.FiscalPrinter FiscalPrinter
        {
            get
            {
                if (_fpInstance == null)
                    _fpInstance = TalvaBex.FiscalPrinter.Instance;
                return _fpInstance;
            }
        }

        bool _isOpen = false;
        public bool IsFiscalPrinterOpened
        {
            get
            {
                return _isOpen;
            }
        }

        public bool openPrinTer(out int result)
        {
            result = 0;
            // When already open, no device call is made and result stays 0.
            if (!IsFiscalPrinterOpened)
            {
                int res = FiscalPrinter.fcuOpen();
                result = res;
                // Only a zero return counts as success; other codes come back through result, and
                // the flag stays false so later calls retry.
                if (res == 0)
                    _isOpen = true;
            }
            return IsFiscalPrinterOpened;
        }

    }
}
