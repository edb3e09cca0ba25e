/*
 * Starts the WPF app and runs the main window, which chooses the active ORB schedule and builds
 * the ORB view from it. Main registers the assembly-resolve handler and runs App, and App keeps
 * the command-line arguments. MainWindow passes those arguments to an ORBController and waits for
 * the controller's init event, which builds the window and starts a 30-second timer. Each tick
 * runs on a timer thread and picks the schedule message that fits the current time. When that
 * choice changes, the tick marshals to the UI dispatcher to store it in the shared resource
 * manager and to create or refresh the OrbView and its columns.
 */
using System;
using System.Linq;
using System.Windows;
using taldero.Module;
using Alridex.ORB.MediaScheduler;
using Alridex.ORB.View;
using Alridex.ORB.View.Column;
using Alridex.Resource;
using Alridex.Test;
using Alridex.Utils;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Alridex.Orb;

namespace Alridex.ORB
{
    public class Program : ProgramBase
    {
        /// <summary>
        /// Static logger for Main, which runs before any window exists.
        /// </summary>
        private static readonly talderoModule _log = new talderoModule(talderoModule.ModuleCode.Orb);

        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // The handler is attached before App.Main so that assemblies loaded during WPF
                // startup already go through OnResolveAssembly.
                AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
                App.Main();
            }
            catch (Exception ex)
            {
                // Any exception from startup or the message loop is logged and not rethrown, so
                // Main then returns normally.
                _log.Error("Exception: " + ex.ToString());
            }
        }
    }

    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// MainWindow's constructor casts Application.Current to App and reads this array, so it
        /// must be set before that window is built.
        /// </summary>
        public string[] _Args;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            _Args = e.Args;
        }
    }

    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Properties

        /// <summary>
        /// Set in the constructor; other views reach the shared resourceManager and its
        /// ContentSchedule through it.
        /// </summary>
        public static MainWindow Current { get; private set; }
        public OrbView orbView;
        private readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.Orb);
        public readonly AlridexComponent.OrbResourceManager resourceManager = new AlridexComponent.OrbResourceManager();
        /// <summary>
        /// Becomes true only after OrbInitAfterTimer succeeds once, so the OrbView is created a
        /// single time.
        /// </summary>
        private bool hasInitialize = false;

        Resource.ResourceManagerServiceOrb resourceManagerServiceOrb = new Resource.ResourceManagerServiceOrb();

        Dispatcher dispatcher;

        private readonly System.Threading.Timer timer;

        private ORBController orbController;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            // Captures the constructing UI thread's dispatcher, because TimerTick runs on a timer
            // thread and must marshal UI work back here.
            this.dispatcher = Dispatcher.CurrentDispatcher;
            Current = this;

            // A timer built with only a callback stays idle until OrbInit calls Change.
            timer = new System.Threading.Timer(TimerTick);

            // Registers the resource manager under "ORBResources" and publishes the service to
            // ResourceHelperOrb before the controller is created.
            LoadResources();

            orbController = new ORBController(((App)Application.Current)._Args, ORBSettings.Current);
            orbController.resourceManager = resourceManager;
            // InitializeComponent is not called in the constructor; it runs in OrbInit when the
            // controller raises this event.
            orbController.InitiAlridexEvent += new EventHandler(OrbInit);
            log = new talderoModule(talderoModule.ModuleCode.Orb);
            log.Debug("Init Alridex.Orb");
        }

        #region Methods

        /// <summary>
        /// Runs on the UI thread after TimerTick has stored a new ContentSchedule. The frame-rate
        /// override and view creation stay behind hasInitialize so they run once, while the
        /// schedule refresh and column setup repeat on each new schedule. If an exception is thrown
        /// first, hasInitialize stays false and the next schedule change retries the creation.
        /// </summary>
        private void OrbInitAfterTimer()
        {
            try
            {
                if (!this.hasInitialize)
                {
                    Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = ORBSettings.Current.DesiredFrameRateProperty });
                    this.orbView = new OrbView();
                    this.orbControl.Content = this.orbView;
                }

                this.orbView.UpdateSchedule();
                this.OnWindowsLoaded(null, null);
                this.hasInitialize = true;
            }
            catch (Exception ex)
            {
                log.Error("Error initialize ORB: " + ex.Message);
            }
        }

        private void OrbInit(object sender, EventArgs e)
        {
            try
            {
                InitializeComponent();

                // On the first init the timer fires at once and then every 30000 ms, and view
                // creation waits for the first tick; on later init events an existing view is
                // refreshed directly.
                if (this.orbView == null)
                {
                    this.timer.Change(0, 30000);
                }
                else
                {
                    this.orbView.UpdateSchedule();
                }

                UtilScreen.SetFullScreen(this, ORBSettings.Current.DesiredScreenIndex);

                if (!ORBSettings.Current.ShowMouseCursor)
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.None;
                }

                // InstanceIndex is zero-based, so index 0 with 2 instances logs "instance 1 of 2".
                log.Info(string.Format("ORB module initialized. This is instance {0} of {1}.", ORBSettings.Current.InstanceIndex + 1, ORBSettings.Current.Instances));

                
            }
            catch (Exception ex)
            {
                log.Error("Error initialize ORB: " + ex.Message);
            }
        }

        private void LoadResources()
        {
            resourceManagerServiceOrb.RegisterManager("ORBResources", resourceManager);
            ResourceHelperOrb._resourceManagerServiceOrb = this.resourceManagerServiceOrb;
        }

        protected void OnWindowsLoaded(object sender, RoutedEventArgs e)
        {
            if (this.orbView != null)
            {
                // Columns are built only while the list is empty, so repeated calls after each
                // schedule change neither duplicate columns nor subscribe the handler twice.
                if (this.orbView.Columns.Count == 0)
                {
                    ColumnView columnView;

                    foreach (ColumnConfig config in ORBSettings.Current.Columns)
                    {
                        columnView = new ColumnView() { ColumnIndex = config.Index };
                        orbView.Columns.Add(columnView);
                        columnView.OrderDisplayed += new EventHandler<ColumnView.OrderDisplayedEventArgs>(columnView_OrderDisplayed);
                    }
                }

                orbView.ModuleLoaded();
            }
        }

        /// <summary>
        /// When a column shows an order, each other column is asked to drop entries older than it.
        /// For example, with three columns and e.ColumnIndex 1, positions 0 and 2 receive
        /// RemoveOlder.
        /// </summary>
        void columnView_OrderDisplayed(object sender, ColumnView.OrderDisplayedEventArgs e)
        {
            for (int i = 0; i < orbView.Columns.Count; i++)
            {
                if (i != e.ColumnIndex)
                {
                    orbView.Columns[i].RemoveOlder(e.Order);
                }
            }
        }

        /// <summary>
        /// Clearing Columns lets a later OnWindowsLoaded rebuild them from the settings.
        /// </summary>
        protected void OnWindowUnloaded()
        {
            if (this.orbView != null)
            {
                orbView.ModuleUnloaded();
                orbView.Columns.Clear();
            }
        }

        private void TimerTick(object args)
        {
            try
            {
                // The controller has not loaded schedules yet, so this tick does nothing and the
                // next one, 30 s later, tries again.
                if (this.orbController.orbScheduleMessageList == null)
                {
                    log.Debug("Return Init TimerTick because orbScheduleMessageList is null");
                    return;
                }
                

                OrbScheduleMessage orbScheduleMessageDefault = null;
                OrbScheduleMessage orbScheduleMessageToUse = null;

                // Entries with no or an empty "Value" parameter count as the default, and the
                // others are parsed as a TimeRange and checked. The last default and the last
                // valid range win. For example, with [A no value, B valid now, C not valid], B is
                // used; if B were also invalid, A would be used.
                foreach (var item in this.orbController.orbScheduleMessageList)
                {
                    var parameterMessage = item.Parameters.FirstOrDefault(p => p.ParameterName == "Value");
                    string timeRangeValue = parameterMessage != null ? parameterMessage.ParameterValue : "";

                    if (string.IsNullOrEmpty(timeRangeValue))
                    {
                        orbScheduleMessageDefault = item;
                    }
                    else
                    {
                        TimeRange timeRange = new TimeRange(timeRangeValue);
                        bool result = Alridex.Orb.TimeRangeValidationHelper.ValidateTimeRange(timeRange);

                        if (result)
                        {
                            orbScheduleMessageToUse = item;
                        }
                    }
                }

                // With neither a valid range nor a default, the current schedule stays in place
                // and only an error is logged.
                if (orbScheduleMessageDefault == null && orbScheduleMessageToUse == null)
                {
                    log.Error("[Invalid Configuration] There is no active schedule for this time, check the orb schedule configuration");
                    return;
                }
                else if (orbScheduleMessageToUse == null)
                {
                    orbScheduleMessageToUse = orbScheduleMessageDefault;
                }

                // The UI is rebuilt only when the chosen message differs from the stored one, so
                // unchanged 30-second ticks cost nothing on the UI thread.
                if (this.resourceManager.ContentSchedule != null && this.resourceManager.ContentSchedule == orbScheduleMessageToUse)
                {
                    return;
                }

                log.Debug("Init TimerTick calling new schedule");

                // Invoke blocks the timer thread until the UI work finishes. ContentSchedule is
                // set first because the view refresh reads it.
                dispatcher.Invoke(new Action(() =>
                {
                    this.resourceManager.ContentSchedule = orbScheduleMessageToUse;
                    OrbInitAfterTimer();
                }));
            }
            catch (Exception ex)
            {
                log.Error("Error processing timer event: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a simulated order-ready message and passes it through the same handler as real
        /// messages.
        /// </summary>
        private void SendMessage(string orderNumber, string orderKey, bool pickup, string state)
        {
            OrderReadyMessageHandler handler = new OrderReadyMessageHandler();
            handler.Handle(OrderReadySimulator.OrderReadyGetMessageSimulator(orderNumber, orderKey, pickup, state));
        }

        /// <summary>
        /// Plays a scripted order sequence on the UI dispatcher with 2 to 3 second gaps, then sends
        /// 60 orders 500 ms apart.
        /// </summary>
        private void SimulatorTest(object state)
        {
            System.Threading.Thread.Sleep(2000);

            dispatcher.Invoke(new Action(() => SendMessage("100", "POS0001:123456789", true, "1")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("100", "POS0001:123456789", true, "6")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("222", "POS0002:123456790", true, "1")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("333", "POS0003:123456791", true, "1")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("222", "POS0002:123456790", true, "6")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("333", "POS0003:123456791", true, "6")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("100", "POS0001:123456789", false, "1")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("333", "POS0003:123456791", false, "1")));

            System.Threading.Thread.Sleep(3000);

            dispatcher.Invoke(new Action(() => SendMessage("222", "POS0002:123456790", false, "1")));

            long baseOrderKey = 123456000;

            for (int i = 0; i < 60; i++)
            {
                System.Threading.Thread.Sleep(500);
                // Invoke runs the lambda before returning, so it reads i and baseOrderKey before
                // they advance; for example, the first pass sends "0" with key POS0001:123456000.
                dispatcher.Invoke(new Action(() => SendMessage(i.ToString(), "POS0001:" + baseOrderKey.ToString(), true, "1")));
                baseOrderKey++;
            }
        }

        #endregion
    }
}
