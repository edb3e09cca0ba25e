using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace ActionLib.Controls
{
    /// <summary>
    /// ComboBoxBase.xaml에 대한 상호 작용 논리
    /// 이 클래스는 여러 메뉴 중 하나를 선택하게 함
    /// </summary>

    public partial class ComboBoxBase : UserControl
    {
        /// <summary>
        /// Null unless the listener constructor was used; clicks are then ignored.
        /// </summary>
        private IControlClickable clickListener;
        public ComboBoxBase()
        {         
            InitializeComponent();
        }
        public ComboBoxBase(IControlClickable clickListener) : this()
        {
            this.clickListener = clickListener;
        }

        // combobox에 들어갈 리스트를 생성자에서 받아옴.
        public ComboBoxBase(List<string> items) : this()
        {
            setSource(items);
        }
        private void setSource(List<string> items)
        {
            cmbContents.ItemsSource = items;
            // Starts on the first item so isSelected holds for a non-empty list.
            cmbContents.SelectedIndex = 0;
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Add)
            {
                this.incrementIndex();
                // Marking the key handled stops it bubbling to an enclosing ComboWithTextBox, so
                // one press moves one step.
                e.Handled = true;
            }
            // key가 마이너스일때
            else if (e.Key == Key.Subtract)
            {
                this.decrementKey();
                e.Handled = true;
            }

        } // end UserControl_KeyDown

        // 콤보박스 선택 인덱스가 감소하는 코드

        internal void decrementKey()
        {
            int index = cmbContents.SelectedIndex;
            // Stops at the first item; with no selection (-1) nothing changes.
            if (index > 0) cmbContents.SelectedIndex = cmbContents.SelectedIndex - 1;
        }

        // 콤보박스 선택 인덱스가 증가하는 코드
        internal void incrementIndex()
        {
            int index = cmbContents.SelectedIndex;
            int size = cmbContents.Items.Count;
            // Stops at the last item; from no selection it picks index 0.
            if (size - 1 > index) cmbContents.SelectedIndex = cmbContents.SelectedIndex + 1;
        }

        // 콤보박스의 선택이 되었는지 여부를 반환
        public bool isSelected()
        {
            return cmbContents.SelectedIndex >= 0;
        }
        
        // 선택이 변했을 때, 사용자가 원하는 기능을 추가시켜줌.
        public void AddSelectionChanged(SelectionChangedEventHandler eventHandler)
        {
            cmbContents.SelectionChanged += new SelectionChangedEventHandler(eventHandler.Invoke);
        }

        private void UserControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Tunnelling event: fires for any mouse button released anywhere inside, before inner
            // controls see it.
            if (this.clickListener != null) clickListener.onClick();
        }
    }
}
