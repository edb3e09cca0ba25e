/*
 * Handles controller commands for a CMS process and passes them on to subscribers. Construction
 * sets a default zipped image path under the data directory, and INIT then reads properties into
 * that path and into the shared CmsSettings.Current before raising the init event. HOME and
 * REFRESH both raise the order event with the incoming message. Subscribers attach through events
 * whose add and remove accessors are synchronized on the controller instance.
 */
using System;
using System.Runtime.CompilerServices;
using Alridex.Utils;
using taldero.Module;
using System.Xml;

namespace Alridex.CMS
{
    public class CmsController : AlridexBase
    {
        private OnOrderDelegate onOrder;
        private OnInitDelegate onInit;
        private readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.NPREM_ORB);

        public delegate void OnOrderDelegate(CommandMessage msg);
        public delegate void OnInitDelegate();

        public event OnOrderDelegate OnOrderDelegateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onOrder += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onOrder -= value; }
        }

        public event OnInitDelegate OnInitDelegateEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onInit += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onInit -= value; }
        }

        public CmsController(string[] args, AlridexSettings _baseSettings)
            : base(args, _baseSettings, "KVSCMS")
        {
            // With a data directory of "C:/data/", this yields
            // "C:/data/./images/repository.1024x768.zip".
            Util.zipImageFileName = _DataDir + @"./images/repository.1024x768.zip";
        }

        #region Command Functions

        protected override string OnInitCommand(XmlDocument doc)
        {
            try
            {
                // The image path from construction is replaced on every INIT. When "imagesSource"
                // is absent, it falls back to the default path under the data directory.
                Util.zipImageFileName = GetPropertyValueString("imagesSource", _DataDir + @"./images/repository.1024x768.zip");

                CmsSettings cmsSettings = CmsSettings.Current;
                // The default string "false" applies when the INIT property is absent.
                cmsSettings.ShowTitleBar = GetPropertyValue<bool>("ShowTitleBar", "false");

                // Subscribers run after the settings are written, so they see this INIT's values.
                if (onInit != null) onInit();

                return "ORBController INIT OK";
            }
            catch (Exception e)
            {
                // Any failure from property reads or init subscribers is logged and reported in
                // the reply string rather than rethrown.
                _log.Error("Exception: " + e.ToString());
                return "ORBController INIT ERROR";
            }
        }
        protected override string OnHomeCommand(CommandMessage msg)
        {
            // HOME and REFRESH share DoOrderMessage and differ only in the reply prefix.
            return "CmsController HOME " + DoOrderMessage(msg);
        }
        protected override string OnRefreshCommand(CommandMessage msg)
        {
            return "CmsController REFRESH " + DoOrderMessage(msg);
        }
        protected override string OnKeepAliveCommand(CommandMessage msg)
        {
            // Keep-alive replies without raising the order event.
            return "ACK";
        }
        protected override string OnUnknownCommand(CommandMessage msg)
        {
            return "CmsController UNKNOWN OK";
        }

        private string DoOrderMessage(CommandMessage msg)
        {
            // There is no catch here, so a subscriber's exception propagates to the command
            // handler.
            if (onOrder != null) onOrder(msg);
            return "OK";
        }
        #endregion
    }


    public class CmsSettings : AlridexSettings
    {
        public CmsSettings()
        { }

        /// <summary>
        /// INIT writes to whichever instance this static field holds at that moment.
        /// </summary>
        public static CmsSettings Current = new CmsSettings();

        /// <summary>
        /// The window keeps a title bar and border; set from the INIT property ShowTitleBar.
        /// </summary>
        public bool ShowTitleBar { get; set; }

    }
}
