/*
 * Code-behind for the main window. The constructor logs a banner, initializes the shared model,
 * makes it the data context and wires log auto-scrolling. Card buttons send framed messages
 * through the communication singleton, and the send button delegates to the model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Diagnostics;
using TestHarness.EFTSimulator.Controller;
using TestHarness.EFTSimulator.View;
using System.ComponentModel;
using TestHarness.EFTSimulator.Model;

namespace TestHarness.EFTSimulator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// MainWindow Contructor
        /// </summary>
        public MainWindow()
        {
            Trace.TraceInformation("*************************************************************************");
            Trace.TraceInformation("*******          EFT Simulatior Version v1.0 (NP6.1)              *******");
            Trace.TraceInformation("*************************************************************************");           

            // The model is initialized before it becomes the DataContext and before
            // InitializeComponent, so the bindings start out against a prepared model.
            EFTSimXmlModel.Model.Initialize();


            this.DataContext = EFTSimXmlModel.Model;
            InitializeComponent();

            // TextBlock has no TextChanged event, so a property descriptor is used to observe
            // changes to its Text property.
            DependencyPropertyDescriptor textBox = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));

            if(textBox != null)
            {
                textBox.AddValueChanged(this.textBlockLog, Log_TextBlockChanged);
            }
        }

        /// <summary>
        /// A simple event to show the last text on Trace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Log_TextBlockChanged(object sender, EventArgs e)
        {
            // Keeps the newest log text visible each time the log text changes.
            this.ScrollLog.ScrollToBottom();
        }

        #region Members
        /// <summary>
        /// Exit ECT Simulation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Insert Card.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InsertCard_Click(object sender, RoutedEventArgs e)
        {
            // The message is framed as type digit, four-digit length, then text: "30013Card
            // inserted".
            ComunicationController.Comunication.SendMessage("Card inserted", MessageType.InsertCard); 
        }

        /// <summary>
        /// Remove Card
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveCard_Click(object sender, RoutedEventArgs e)
        {
            // This call produces the frame "20012Card removed".
            ComunicationController.Comunication.SendMessage("Card removed", MessageType.RemoveCard); 
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            EFTSimXmlModel.Model.SendSelectedScenario();
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            // Calls Abort on the model's ListeningMessage when the window closes.
            EFTSimXmlModel.Model.ListeningMessage.Abort();
        }
    }
}
