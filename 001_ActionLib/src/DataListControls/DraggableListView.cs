using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ActionLib.DataListControls
{
    /// <summary>
    /// ListView whose rows can be dragged to another place in the list, when its ItemsSource is
    /// a list that can change.
    /// </summary>
    public class DraggableListView : ListView
    {
        private object dragged;

        public DraggableListView()
        {
            AllowDrop = true;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            ListViewItem row = rowAt(e.OriginalSource as DependencyObject);
            dragged = row != null ? row.Content : null;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (dragged != null && e.LeftButton == MouseButtonState.Pressed)
            {
                object item = dragged;
                dragged = null;
                DragDrop.DoDragDrop(this, item, DragDropEffects.Move);
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            IList list = ItemsSource as IList;
            ListViewItem target = rowAt(e.OriginalSource as DependencyObject);
            if (list == null || list.IsFixedSize || list.IsReadOnly || target == null)
                return;
            foreach (string format in e.Data.GetFormats())
            {
                object item = e.Data.GetData(format);
                int from = list.IndexOf(item);
                int to = list.IndexOf(target.Content);
                if (from < 0 || to < 0 || from == to)
                    continue;
                list.RemoveAt(from);
                list.Insert(to, item);
                Items.Refresh();
                return;
            }
        }

        private static ListViewItem rowAt(DependencyObject d)
        {
            while (d != null && !(d is ListViewItem))
                d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            return d as ListViewItem;
        }
    }
}
