using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using taldero.Module;
using Alridex.Messages.ORB;
using Alridex.Utils;

using Dispatcher = System.Windows.Threading.Dispatcher;

using System.Windows.Threading;


namespace Alridex.MiniORB
{
    /// <summary>
    /// Interaction logic for MiniORB.xaml
    /// </summary>
    public partial class MiniORB : Window
    {
        #region Public Constructors
        //this char is where we could set to consider reading the barcode
        private const char returnCharacter = '\r';
        /// <summary>
        /// Collects barcode characters until a carriage return arrives; it is emptied after every
        /// return, matched or not.
        /// </summary>
        private readonly StringBuilder _sb = new StringBuilder();
        private readonly talderoModule log;
        private Dispatcher dispatcher;
        private MiniORBController miniOrbController;

        public MiniORB()
        {
            // Reads the startup arguments and the shared settings instance; the controller is
            // created before the view is attached.
            miniOrbController = new MiniORBController(((App)Application.Current)._Args, MiniORBSettings.Current);
            // The controller raises this on its initialisation request, which builds the view
            // again through Initialize.
            miniOrbController.InitiAlridexEvent += new EventHandler(MiniOrbInit);
            dispatcher = Dispatcher.CurrentDispatcher;
            log = new talderoModule(talderoModule.ModuleCode.Dispatcher);
            log.Debug("Init Alridex.MiniOrb");
            this.PreviewTextInput += new TextCompositionEventHandler(UserControlTextInput);
            this.Initialize();
            // The view's DataContext is the window itself.
            this.DataContext = this;
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            InitializeComponent();
            // Full screen goes on the screen chosen by DesiredScreenIndex; the cursor is hidden
            // unless ShowMouseCursor is set.
            UtilScreen.SetFullScreen(this, MiniORBSettings.Current.DesiredScreenIndex);
            if (!MiniORBSettings.Current.ShowMouseCursor)
            {
                Mouse.OverrideCursor = Cursors.None;
            }
            else
            {
                Mouse.OverrideCursor = null;
            }
            // Attaching the view loads the style dictionary, binds the order list and marks the
            // controller initialised, so messages before this point are ignored.
            miniOrbController.View = this;
        }
        private void MiniOrbInit(object sender, EventArgs e)
        {
            // Runs InitializeComponent and the full-screen setup again each time the controller
            // asks for initialisation.
            Initialize();
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Use this Command to handle Messages for the MINIORB
        /// after some verifation, your order will be added on the Ui so it will be
        /// seen on the MINIORB goal apps.
        /// </summary>
        /// <param name="message">The Order ready struct.</param>
        public void Handle(ORBMessage message)
        {
            try
            {
                if (miniOrbController.HasInitialized) miniOrbController.ProcessOrderReadyMessage(message);
            }
            catch (Exception e)
            {
                log.Error("Could not handle ORBMessage. " + e.Message);
            }

        }
        // publish the order
        private void PublishOrder()
        {
            
            // An order already fading out is not cleared twice; SelectedItem is assumed to be an
            // OrderReadyViewModel here.
            if (!(Orders.SelectedItem as OrderReadyViewModel).StartOrderRemoval)
            {
                ORBMessage order = (Orders.SelectedItem as OrderReadyViewModel).GetPublishOrderReadyMessage();
                log.Debug(string.Format("Order cleared: Order Number {0}, Assembly Monitor Identifier {1}, Order Time {2}.",
                order.DisplayOrderNumber,
                order.AssemblyMonitorIdentifier,
                order.SendTime));
                // Clearing sends the order's own publish message through the normal message path,
                // which leads to the serve bump in the controller.
                Handle(order);

                // Resetting the selection lets the same order be selected again later and keeps
                // selection from sticking.
                Orders.SelectedIndex = -1;
            }
        }

        private void OrdersSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection raises this handler again with no item; that second call does
            // nothing because of this check.
            if (Orders.SelectedItem != null && Orders.SelectedIndex != -1) 
            {

                PublishOrder();  
                Orders.SelectedIndex = -1;                
            }
        }

        /// <summary>
        ///     when there is a click on the keyboard arrow up and down
        ///     those action are ignored
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrdersKeyboardNavigation(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    // Arrow and paging keys are swallowed so the list never moves selection by
                    // keyboard, which would count as clearing an order.
                    log.Debug(string.Format("KeyDown event for key {0} was discarded", e.Key));
                    //discard direction keys
                    e.Handled = true; //discard direction keys
                    break;
                default:
                    log.Debug(string.Format("KeyDown event for key {0} was kept", e.Key));
                    break;
            }
        }
#region UserControlTextInput
        // here is collected all the text (numbers) the is phisically draw 
        // in the keyboard
        private void UserControlTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each composition is taken as one character; a scanner is expected to send one
            // character per event, ending in a carriage return.
            char inputChar = e.Text[0];

            if(inputChar == returnCharacter){
                string matchString = _sb.ToString();

                //but we need to define how many char determine the matching
                if ( matchString.Length - MiniORBSettings.Current.CheckDigitLength > 0)
                {
                    // set the number of draws that get in to this method
                    matchString = matchString.Substring(0, matchString.Length - MiniORBSettings.Current.CheckDigitLength);

                    //log the search
                    log.Debug(string.Format("Attempting to match on input string '{0}'.", matchString));

                    ObservableCollection<OrderReadyViewModel> orderList = Orders.ItemsSource as ObservableCollection<OrderReadyViewModel>;

                    // Only an exact match on order number selects the order, and selecting it
                    // triggers the clear.
                    OrderReadyViewModel vm = orderList.FirstOrDefault(o => o.OrderNumber == matchString);

                    if (vm != null)
                    {
                        Orders.SelectedItem = vm;
                    }
                }

                // Reset on every return so a failed scan does not join the next one.
                _sb.Remove(0, _sb.Length);
            }
            else
            {
                _sb.Append(inputChar);
            }

            Console.WriteLine(_sb);
        }

#endregion

#endregion
    }
}
