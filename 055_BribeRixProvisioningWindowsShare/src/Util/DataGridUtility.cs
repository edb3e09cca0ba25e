/*
 * A shared SelectionChanged handler that immediately clears a DataGrid's selection; senders that
 * are not DataGrids are ignored.
 */
using System;
using System.Windows.Controls;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class DataGridUtility
    {
        public static Action<object, SelectionChangedEventArgs> DisableGridSelection = (sender, e) =>
        {
            var grid = sender as DataGrid;
            if (null != grid)
            {
                grid.UnselectAll();
            }
        };
    }
}
