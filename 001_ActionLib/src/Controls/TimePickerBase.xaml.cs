/*
 * Keeps a nullable time in TimeText and lets the plus and minus buttons move it one minute at a
 * time. The constructor that takes a click listener also starts the time at the current moment.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;

namespace ActionLib.Controls
{
    /// <summary>
    /// TimePickerBase.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TimePickerBase : UserControl
    {
        /// <summary>
        /// Set only by the second constructor, so it stays null when the parameterless one is used.
        /// </summary>
        IControlClickable clickListener;

        /// <summary>
        /// 생성자
        /// </summary>
        public TimePickerBase()
        {
            InitializeComponent();
        }

        public TimePickerBase(IControlClickable clickListener)
        {
            InitializeComponent();
            this.clickListener = clickListener;
            TimeText.Value = DateTime.Now;
        }

        private void btnPlusClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no time is set, because reading Value.Value would throw.
            if (!TimeText.Value.HasValue)
                return;
            // AddMinutes carries into the hour and date, so 23:59 becomes 00:00 of the next day.
            TimeText.Value = TimeText.Value.Value.AddMinutes(1);
        }

        private void btnMinusClick(object sender, RoutedEventArgs e)
        {
            if (!TimeText.Value.HasValue)
                return;
            TimeText.Value = TimeText.Value.Value.AddMinutes(-1);
        }
    }
}
