/*
 * Builds the splash window's three version labels from machine data. The data comes from integer
 * version parts in a registry key, a hardware name looked up in an INI file beside the executing
 * assembly, and the product version of an executable one folder above the entry assembly's folder.
 * The constructor gathers these in order and composes display strings through properties that
 * raise PropertyChanged. It then binds each label to its property, with the window as its own data
 * context.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Reflection;

namespace Splash
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private int majorVersion;
        private int minorVersion;
        private int hotFixVersion;
        private int deviceMajorVersion;
        private int deviceMinorVersion;
        private int hardwareModel;
        private string strDevicepack;
        private string hardwareINI;
        private string line;
        private string hardwareName;
        private string _strImageVersion;
        private string _strDeviceVersion;
        private string _strPTVersion;
        public event PropertyChangedEventHandler PropertyChanged;

        public string StrImageVersion
        {
            get { return _strImageVersion; }
            set { _strImageVersion = value; OnPropertyChanged("StrImageVersion"); }
        }
        public string StrDeviceVersion
        {
            get { return _strDeviceVersion; }
            set { _strDeviceVersion = value; OnPropertyChanged("StrDeviceVersion"); }
        }
        public string StrPTVersion
        {
            get { return _strPTVersion; }
            set { _strPTVersion = value; OnPropertyChanged("StrPTVersion"); }
        }
        
        public MainWindow()
        {
            InitializeComponent();

            // Each value must exist as a DWORD: Registry.GetValue returns the "" default for a
            // missing value, or null for a missing key, and the int cast then throws, so the
            // window is never constructed.
            string registrykey = @"HKEY_LOCAL_MACHINE\SOFTWARE\XPeStaging\XPeImage";
            string MajorVersion = "Major Version Number";
            string MinorVersion = "Minor Version Number";
            string HotFixVersion = "Hotfix Version Number";
            string DeviceMajorVersion = "Device Major Version";
            string DeviceMinorVersion = "Device Minor Version";
            string HardwareModel = "Hardware Model";
            majorVersion = (int)Registry.GetValue(registrykey, MajorVersion, "");
            hardwareModel = (int)Registry.GetValue(registrykey, HardwareModel, "");
            minorVersion = (int)Registry.GetValue(registrykey, MinorVersion, "");
            hotFixVersion = (int)Registry.GetValue(registrykey, HotFixVersion, "");
            deviceMajorVersion = (int)Registry.GetValue(registrykey, DeviceMajorVersion, "");
            deviceMinorVersion = (int)Registry.GetValue(registrykey, DeviceMinorVersion, "");
                                
            // Drops the last folder of the path. An entry assembly at C:\App\bin\Splash.exe gives
            // tmp C:\App\bin and basePath C:\App, where the executable named below must exist.
            string tmp = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string basePath = tmp.Substring(0, tmp.LastIndexOf('\\'));

            FileVersionInfo myVersionInfo = FileVersionInfo.GetVersionInfo(basePath + "\\LorreVex.Provisioning.Windows.UI.exe");
            StrPTVersion = myVersionInfo.ProductVersion;

            // Readhardware needs hardwareModel from above and must run before hardwareName is
            // used. With name X and versions 2, 1 and 3, the label reads "X Gold Build Ver.2.1.3",
            // and device parts 4 and 0 give "4.0". If no line matches, hardwareName stays null and
            // the text starts with " Gold".
            strDevicepack = deviceMajorVersion + "." + deviceMinorVersion;
            Readhardware();

            StrImageVersion = hardwareName+" Gold Build Ver."+ majorVersion +"." + minorVersion + "." + hotFixVersion ;
            StrDeviceVersion = "Device specific image Ver."+strDevicepack;
            
            // The bindings resolve against DataContext, assigned just below. They then show the
            // values set above, and later property sets refresh the labels through
            // PropertyChanged.
            splashlabel.SetBinding(Label.ContentProperty, new Binding("StrImageVersion"));
            splashlabel1.SetBinding(Label.ContentProperty, new Binding("StrDeviceVersion"));
            labelPTVersion.SetBinding(Label.ContentProperty, new Binding("StrPTVersion"));
            this.DataContext = this;
        }
        public void Readhardware()
        {
            // The INI file is located beside the executing assembly, not the entry assembly used
            // for basePath.
            hardwareINI = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\hardware.ini";
            using (StreamReader rw = new StreamReader(hardwareINI))
            {
                // Every line is checked and the last match wins. The test is a prefix match, so
                // model 1 matches both "1=Alpha" and "12=Beta", and a later "12=Beta" leaves
                // "Beta". Only the text between the first and second '=' is kept, so "3=A=B"
                // yields "A".
                while ((line = rw.ReadLine()) != null)
                {              
                    if (line.StartsWith(hardwareModel.ToString())==true )
                    {
                        String[] tmp;
                        tmp = line.Split('=');
                        hardwareName = tmp[1];
                    }
                }
            }
        }
        /// <summary>
        /// Raises the event only when a handler is attached, passing the property name so bindings
        /// on that path re-read it.
        /// </summary>
        protected virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
