/*
 * Assembles a DataListControl from a title, column headers and binding paths, and collects Data
 * items for it. setView then builds the columns and binds the collected list. A plain List is not
 * observable, so items added later appear only after setView binds again.
 */
using ActionLib.DataListControls;
using System.Collections.Generic;

namespace ActionLib.DataListControls
{
    public class DataListViewModel
    {
        DataListControl dlControl;
        List<Data> _dataList;

        public DataListViewModel(string title,List<string> headerList,List<string> bindingList)
        {
            _dataList = new List<Data>();
            dlControl = new DataListControl();
            dlControl.setHeader(headerList);
            dlControl.setBindingList(bindingList);
            dlControl.setTitle(title);
        }

        public void addData(Data data)
        {
            _dataList.Add(data);
        }

        public void setDataList(List<Data> dataList)
        {
            // Replaces the stored list by reference; later changes to the caller's list are the
            // ones bound by setView.
            _dataList = dataList;
        }

        public void setView()
        {
            dlControl.setColumn();
            dlControl.setItemSource(_dataList);
        }

        public System.Windows.Controls.Control getControl()
        {
            return dlControl;
        }

    }
}
