namespace ZaldeVio.Extension.Reports.USCashReports.Template {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZaldeVio.Extension.Reports.USCashReports.Template.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static byte[] ReportAccumulatedCash {
            get {
                object obj = ResourceManager.GetObject("ReportAccumulatedCash", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportCashByPeriod {
            get {
                object obj = ResourceManager.GetObject("ReportCashByPeriod", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportCashByPeriodStoreWide {
            get {
                object obj = ResourceManager.GetObject("ReportCashByPeriodStoreWide", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportCashierCloseByDate {
            get {
                object obj = ResourceManager.GetObject("ReportCashierCloseByDate", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportCashierFlash {
            get {
                object obj = ResourceManager.GetObject("ReportCashierFlash", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportCashInDrawer {
            get {
                object obj = ResourceManager.GetObject("ReportCashInDrawer", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportConsolidatedCash {
            get {
                object obj = ResourceManager.GetObject("ReportConsolidatedCash", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportDailyCloseByDate {
            get {
                object obj = ResourceManager.GetObject("ReportDailyCloseByDate", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportDrawerChange {
            get {
                object obj = ResourceManager.GetObject("ReportDrawerChange", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportEndDayStoreWide {
            get {
                object obj = ResourceManager.GetObject("ReportEndDayStoreWide", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportEndOfDay {
            get {
                object obj = ResourceManager.GetObject("ReportEndOfDay", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportISPMalfunction {
            get {
                object obj = ResourceManager.GetObject("ReportISPMalfunction", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportOperatorLogout {
            get {
                object obj = ResourceManager.GetObject("ReportOperatorLogout", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportRemoteDrawerChange {
            get {
                object obj = ResourceManager.GetObject("ReportRemoteDrawerChange", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ReportRemoteLogin {
            get {
                object obj = ResourceManager.GetObject("ReportRemoteLogin", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
