/*
 * Applies an order-ready message to the order board on the UI thread. When the message says the
 * order is ready for pick-up, it is added to every column whose status list holds the order's
 * state and taken out of all other columns; otherwise it is taken out of every column.
 * Table-service orders go only to columns whose status list also holds one of the configured
 * table-service statuses. After either branch the board re-checks which columns to display.
 * Failures inside Handle are logged and not passed to the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using Alridex.Messages.ORB;
using Alridex.Utils;
using taldero.Module;
using Alridex.ORB.View.Column;

namespace Alridex.ORB {
    public class OrderReadyMessageHandler {
        readonly private taldero.Module.talderoModule _log = new talderoModule(talderoModule.ModuleCode.orb);

        /// <summary>
        /// Read from ORBSettings.Current once, when the handler is built. Handle re-reads
        /// ORBSettings.Current only for its null check, so the filtering below uses the settings
        /// present at construction.
        /// </summary>
        private AlridexSettings _baseSettings = ORBSettings.Current;

        public OrderReadyMessageHandler() {
        }

        public void Handle(ORBMessage message) {
            
            try {
                if(ORBSettings.Current == null) return;
                if(MainWindow.Current == null || MainWindow.Current.orbView == null) {
                    var errorMessage = "Application was not initialized.";
                    _log.Error(errorMessage);
                    // The catch at the end of Handle catches this exception, so it is logged a
                    // second time there and never reaches the caller.
                    throw new ApplicationException(errorMessage);
                }
                var action = new Action(() => {
                    if(message.PickUpReady) {

                        List<ColumnView> columns = new List<ColumnView>();

                        string orderState = "";
                        // Maps the message's OrderState to the status text that columns keep in
                        // OrderStatusList; both filters below match columns on this text.
                        Util.OrderState.TryGetValue(message.OrderState, out orderState);

                        if (Util.IsTableServiceOrder(_baseSettings, message))
                        { 
                            columns = MainWindow.Current.orbView.Columns
                                .Where(columnView => columnView.OrderStatusList
                                    .Any(columnViewStatus => _baseSettings.TableServiceOrdersToDisplayOnOrb.Contains(columnViewStatus)))
                                .Where(c => c.OrderStatusList.Contains(orderState))
                                .ToList();
                            _log.Debug($"TableServiceOrder: Columns filtered by the parameter TableServiceOrdersToDisplayOnOrb={string.Join(",", _baseSettings.TableServiceOrdersToDisplayOnOrb.ToArray())}");
                        }
                        else
                        {
                            columns = MainWindow.Current.orbView.Columns
                                .Where(c => c.OrderStatusList.Contains(orderState))
                                .ToList();
                        }

                        // Removals run before the adds, so an order whose state changed is taken
                        // out of its old columns before it is added to its new ones.
                        foreach(var columnview in MainWindow.Current.orbView.Columns) {
                            if(!columns.Contains(columnview)) {
                                columnview.Remove(message);
                            }
                        }
                        columns.ForEach(c => c.Add(message));
                    }
                    else {
                        foreach(var columnview in MainWindow.Current.orbView.Columns) {
                            columnview.Remove(message);
                        }
                    }

                    MainWindow.Current.orbView.CheckColumnsDisplay();
                });
                // Invoke runs the action on the dispatcher's thread and waits for it, since the
                // columns are WPF controls.
                Application.Current.Dispatcher.Invoke(action);
            }
            catch(Exception ex) {
                _log.Error("Could not handle ORBMessage." + ex.Message);
            }
        }
    }
}
