/*
 * Defines the ALRIDEX plugin's configuration tree as classes derived from
 * ConfigurationSectionHolder. The root holder's readonly fields are either typed parameters
 * (string, int, boolean, double) or further holders for bump bar, sound and touch-bump settings.
 * Each parameter gets a key string and a description, and some also set a DefaultValue. All
 * holders are built as field initializers, so creating one Config creates the whole nested tree at
 * once. Callers reach values through the field chain, for example the sound timeout through
 * SoundConfig.Timeout.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.ALRIDEX.Configurations
{
    /// <summary>
    /// Root holder; KeyboardCommand is held here beside the three nested holder classes declared
    /// below.
    /// </summary>
    public class Config : ConfigurationSectionHolder 
    {
        /// <summary>
        /// Locale sets no DefaultValue, unlike Port and PerformanceEnabled.
        /// </summary>
        public readonly StringParameter Locale = new StringParameter(nameof(Locale), "The locale for this ALRIDEX Instance");
        /// <summary>
        /// Port has an empty description and a default of 225.
        /// </summary>
        public readonly IntParameter Port = new IntParameter(nameof(Port), "") { DefaultValue = 225 };
        public readonly BumpBarChromeExtensionConfig BumpBarChromeExtensionConfig = new BumpBarChromeExtensionConfig();
        public readonly KeyboardCommand KeyboardCommand = new KeyboardCommand();
        public readonly SoundConfig SoundConfig = new SoundConfig();
        /// <summary>
        /// Off unless configured: the default is false.
        /// </summary>
        public readonly BooleanParameter PerformanceEnabled = new BooleanParameter(nameof(PerformanceEnabled), "Defines if the performance response must be sent to NP6") { DefaultValue = false };
        public readonly EnhancedBumpByTouchEnableConfig EnhancedBumpByTouchEnableConfig = new EnhancedBumpByTouchEnableConfig();

        /// <summary>
        /// The root passes the literal name "AlridexPluginConfig" to the base, while the nested
        /// holders pass their class names through nameof.
        /// </summary>
        public Config() : base("AlridexPluginConfig", "ALRIDEX plugin configuration") { }
    }

    /// <summary>
    /// Holds three touch-bump keys, all with empty descriptions; only the first two set defaults.
    /// </summary>
    public class EnhancedBumpByTouchEnableConfig : ConfigurationSectionHolder
    {
        public readonly BooleanParameter EnhancedBumpByTouchEnable = new BooleanParameter("enhancedBumpByTouchEnable", "") { DefaultValue = false };

        /// <summary>
        /// DisplayMode is a string parameter, so its default is the text "3", not a number.
        /// </summary>
        public readonly StringParameter DisplayMode = new StringParameter("displayMode", "") { DefaultValue = "3" };

        public readonly StringParameter BackgroundColor = new StringParameter("backgroundColor", "");

        /// <summary>
        /// The section name comes from nameof, so renaming this class also changes the name passed
        /// to the base.
        /// </summary>
        public EnhancedBumpByTouchEnableConfig() : base(nameof(EnhancedBumpByTouchEnableConfig),
            "Enhanced Bump By Touch Enable Configurations") { }
    }

    /// <summary>
    /// Sound settings; only Enabled, BeepOnNewOrder and Timeout set defaults.
    /// </summary>
    public class SoundConfig : ConfigurationSectionHolder
    {
        public readonly BooleanParameter Enabled = new BooleanParameter("enabled", "Defines if the sound is enabled an d must be forwarded to UI") { DefaultValue = false };

        /// <summary>
        /// A file name with no default; the same holds for Command below.
        /// </summary>
        public readonly StringParameter BeepOnBump = new StringParameter("beepOnBump", "The file name to play when a sound beep was sent from the service.");

        /// <summary>
        /// Stored as free text; nothing here restricts it to FIRST, ALWAYS or NEVER, so any other
        /// spelling is still accepted by this declaration.
        /// </summary>
        public readonly StringParameter BeepOnNewOrder = new StringParameter("beepOnNewOrder", "Defines the behavior of the Command sound, could be FIRST, ALWAYS and NEVER") { DefaultValue = "NEVER" };

        /// <summary>
        /// A double whose default of 0 applies whatever BeepOnNewOrder holds; its description ties
        /// it to the FIRST option.
        /// </summary>
        public readonly DoubleParameter Timeout = new DoubleParameter("timeout", "Defines the timeout to the FIRST BeepOnNewOrder option") { DefaultValue = 0 };

        public readonly StringParameter Command = new StringParameter("command", "The file name to play when a sound command was sent from the service.");

        public SoundConfig() : base(nameof(SoundConfig), "Sound Configurations") { }
    }

    /// <summary>
    /// Serial port settings (data bits, stop bits, baud rate, port name, parity) with no defaults
    /// set here, plus the nested soft bump bar command holder.
    /// </summary>
    public class BumpBarChromeExtensionConfig : ConfigurationSectionHolder
    {
        /// <summary>
        /// The three numeric settings are IntParameter and the other two are strings, so parity is
        /// given as text.
        /// </summary>
        public readonly IntParameter Databits = new IntParameter("databits", "Used in ALRIDEX Bump Bar Chrome Extension");
        public readonly IntParameter Stopbits = new IntParameter("stopbits", "Used in ALRIDEX Bump Bar Chrome Extension");
        public readonly IntParameter Baudrate = new IntParameter("baudrate", "Used in ALRIDEX Bump Bar Chrome Extension");
        public readonly StringParameter Portname = new StringParameter("portname", "Used in ALRIDEX Bump Bar Chrome Extension");
        public readonly StringParameter Parity = new StringParameter("parity", "Used in ALRIDEX Bump Bar Chrome Extension");
        public readonly BumpBarChromeExtensionCommand BumpBarChromeExtensionCommand = new BumpBarChromeExtensionCommand();

        public BumpBarChromeExtensionConfig() 
            : base(nameof(BumpBarChromeExtensionConfig), "Used to integrate the ALRIDEX Bump Bar via Chrome Extension") { }
    }

    /// <summary>
    /// One string parameter per soft bump bar command, all sharing the same description and none
    /// with a default.
    /// </summary>
    public class BumpBarChromeExtensionCommand : ConfigurationSectionHolder
    {
        /// <summary>
        /// Each key's letter case differs from its field name in places, for example "splitDTFC",
        /// "sideon" and "serveHeldFW", so the key string is the exact spelling to keep.
        /// </summary>
        public readonly StringParameter SplitDTFC = new StringParameter("splitDTFC", "Known SoftBumpBar Command");
        public readonly StringParameter Zoom = new StringParameter("zoom", "Known SoftBumpBar Command");
        public readonly StringParameter Serve = new StringParameter("serve", "Known SoftBumpBar Command");
        public readonly StringParameter Sideon = new StringParameter("sideon", "Known SoftBumpBar Command");
        public readonly StringParameter Print = new StringParameter("print", "Known SoftBumpBar Command");
        public readonly StringParameter Recall = new StringParameter("recall", "Known SoftBumpBar Command");
        public readonly StringParameter Serveheld = new StringParameter("serveheld", "Known SoftBumpBar Command");
        public readonly StringParameter PickList = new StringParameter("pickList", "Known SoftBumpBar Command");
        public readonly StringParameter Next = new StringParameter("next", "Known SoftBumpBar Command");
        public readonly StringParameter Previous = new StringParameter("previous", "Known SoftBumpBar Command");
        public readonly StringParameter Sideoff = new StringParameter("sideoff", "Known SoftBumpBar Command");
        public readonly StringParameter Rotate = new StringParameter("rotate", "Known SoftBumpBar Command");
        public readonly StringParameter Home = new StringParameter("home", "Known SoftBumpBar Command");
        public readonly StringParameter Undo = new StringParameter("undo", "Known SoftBumpBar Command");
        public readonly StringParameter Held = new StringParameter("held", "Known SoftBumpBar Command");
        public readonly StringParameter BunOnOff = new StringParameter("bunOnOff", "Known SoftBumpBar Command");
        public readonly StringParameter BunNext = new StringParameter("bunNext", "Known SoftBumpBar Command");
        public readonly StringParameter BunServe = new StringParameter("bunServe", "Known SoftBumpBar Command");
        public readonly StringParameter RunnerServe = new StringParameter("runnerServe", "Known SoftBumpBar Command");
        public readonly StringParameter RunnerHeld = new StringParameter("runnerHeld", "Known SoftBumpBar Command");
        public readonly StringParameter RunnerNext = new StringParameter("runnerNext", "Known SoftBumpBar Command");
        public readonly StringParameter Globalserve = new StringParameter("globalserve", "Known SoftBumpBar Command");
        public readonly StringParameter Globalserveheld = new StringParameter("globalserveheld", "Known SoftBumpBar Command");
        /// <summary>
        /// Serve1 to Serve8 are eight separate keys, "serve1" to "serve8", not an indexed list.
        /// </summary>
        public readonly StringParameter Serve1 = new StringParameter("serve1", "Known SoftBumpBar Command");
        public readonly StringParameter Serve2 = new StringParameter("serve2", "Known SoftBumpBar Command");
        public readonly StringParameter Serve3 = new StringParameter("serve3", "Known SoftBumpBar Command");
        public readonly StringParameter Serve4 = new StringParameter("serve4", "Known SoftBumpBar Command");
        public readonly StringParameter Serve5 = new StringParameter("serve5", "Known SoftBumpBar Command");
        public readonly StringParameter Serve6 = new StringParameter("serve6", "Known SoftBumpBar Command");
        public readonly StringParameter Serve7 = new StringParameter("serve7", "Known SoftBumpBar Command");
        public readonly StringParameter Serve8 = new StringParameter("serve8", "Known SoftBumpBar Command");
        public readonly StringParameter ToggleSideOnOff = new StringParameter("toggleSideOnOff", "Known SoftBumpBar Command");
        public readonly StringParameter Heldscroll = new StringParameter("heldscroll", "Known SoftBumpBar Command");
        public readonly StringParameter Deliver = new StringParameter("deliver", "Known SoftBumpBar Command");
        public readonly StringParameter Changeheld = new StringParameter("changeheld", "Known SoftBumpBar Command");
        public readonly StringParameter ServeHeldFW = new StringParameter("serveHeldFW", "Known SoftBumpBar Command");
        public readonly StringParameter ServeHeldST = new StringParameter("serveHeldST", "Known SoftBumpBar Command");

        /// <summary>
        /// Like the other nested holders, the name passed to the base follows the class name
        /// through nameof.
        /// </summary>
        public BumpBarChromeExtensionCommand() 
            : base(nameof(BumpBarChromeExtensionCommand), "Soft Bump Bar Command Configuration for Bump Bar Chrome Extension") { }
    }
}
