using static ActionLib.Restaurant.Struct;
using TalvaBex;
using System.Collections.Generic;

namespace ActionLib.DataListControls
{
    /// <summary>
    /// header와 해더에 바인드 할 항목을 입력으로 받음
    /// 해더에 출력될 항목들의 아이템이 담김 dataList가 바인드됨
    /// </summary>
    public class DataGridViewModel
    {
        /// <summary>
        /// The view model creates and owns this grid; callers reach it only through getControl.
        /// </summary>
        DataGridControl dlControl;

        List<TmpItem> _dataList;

        public DataGridViewModel(List<string> headerList, List<string> bindingList)
        {
            _dataList = new List<TmpItem>();
            dlControl = new DataGridControl();
            dlControl.setHeader(headerList);
            dlControl.setBindingList(bindingList);
        }

        /// <summary>
        /// DataGrid 에 추가될 항목에 추가
        /// </summary>
        /// <param name="data"></param>
        public void addData(TmpItem data) {
            _dataList.Add(data);
        }
        /// <summary>
        /// Keeps the caller's list itself instead of copying it, so later addData calls also add to
        /// the caller's list.
        /// </summary>
        public void setDataList(List<TmpItem> dataList) {
            this._dataList = dataList;
        }


        /// <summary>
        /// _dataList 항목을 아이템 컨트롤에 출력한다.
        /// </summary>
        public void setView() {
            // setColumn runs before setItemSource, so the columns from the constructor's header
            // and binding lists exist before rows arrive.
            dlControl.setColumn();
            dlControl.setItemSource(_dataList);
        }


        public void setView(Dictionary<string, ItemList> itemDict)
        {
            dlControl.setColumn();
            dlControl.setItemSource(itemDict);
        }

        /// <summary>
        /// Sets the grouping property; it must be set before setView to affect that view.
        /// </summary>
        public void setPropertyGroupDescription(string _PropertyGroupDescription)
        {
            dlControl.PropertyGroupDescription = _PropertyGroupDescription;
        }


        /// <summary>
        /// 뷰모델 클래스가 소유한 컨트롤을 반환한다.
        /// </summary>
        /// <returns></returns>
        public System.Windows.Controls.Control getControl(){
            return dlControl;
        }




    }
}
