// Stand-in for Fenestra's BizzySpinner (Fenestra is not served by NuGet): a busy indicator that draws
// a turning arc while Spin is true. Only the members DALMEDEX uses: Spin, IsSpinning and their change events.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Fenestra
{
    public class BizzySpinner : Control
    {
        public static readonly DependencyProperty SpinProperty = DependencyProperty.Register(
            "Spin", typeof(bool), typeof(BizzySpinner), new PropertyMetadata(false, OnSpinChanged));

        private static readonly DependencyPropertyKey IsSpinningPropertyKey = DependencyProperty.RegisterReadOnly(
            "IsSpinning", typeof(bool), typeof(BizzySpinner), new PropertyMetadata(false, OnIsSpinningChanged));
        public static readonly DependencyProperty IsSpinningProperty = IsSpinningPropertyKey.DependencyProperty;

        public event DependencyPropertyChangedEventHandler IsSpinChanged;
        public event DependencyPropertyChangedEventHandler IsSpinningChanged;

        private readonly RotateTransform rotation = new RotateTransform();

        public BizzySpinner()
        {
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = rotation;
            IsEnabledChanged += delegate { UpdateSpinning(); };
        }

        public bool Spin
        {
            get { return (bool)GetValue(SpinProperty); }
            set { SetValue(SpinProperty, value); }
        }

        public bool IsSpinning
        {
            get { return (bool)GetValue(IsSpinningProperty); }
        }

        private static void OnSpinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BizzySpinner spinner = (BizzySpinner)d;
            if (spinner.IsSpinChanged != null) spinner.IsSpinChanged(spinner, e);
            spinner.UpdateSpinning();
        }

        private static void OnIsSpinningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BizzySpinner spinner = (BizzySpinner)d;
            if (spinner.IsSpinningChanged != null) spinner.IsSpinningChanged(spinner, e);
        }

        // Spins only while Spin is set and the control is enabled.
        private void UpdateSpinning()
        {
            bool spinning = Spin && IsEnabled;
            if (spinning == IsSpinning) return;
            SetValue(IsSpinningPropertyKey, spinning);
            if (spinning)
                rotation.BeginAnimation(RotateTransform.AngleProperty,
                    new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever });
            else
                rotation.BeginAnimation(RotateTransform.AngleProperty, null);
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (Background != null) dc.DrawRectangle(Background, null, new Rect(RenderSize));
            if (!IsSpinning) return;
            double r = Math.Min(RenderSize.Width, RenderSize.Height) / 2 - 4;
            if (r <= 0) return;
            Point c = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
            StreamGeometry arc = new StreamGeometry();
            using (StreamGeometryContext g = arc.Open())
            {
                g.BeginFigure(new Point(c.X, c.Y - r), false, false);
                g.ArcTo(new Point(c.X + r, c.Y), new Size(r, r), 0, false, SweepDirection.Clockwise, true, false);
            }
            dc.DrawGeometry(null, new Pen(Foreground ?? Brushes.Gray, 4), arc);
        }
    }
}
