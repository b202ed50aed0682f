/*
 * Draws a 270° arc knob whose filled part shows Value between MinValue and MaxValue, with the
 * number in the centre. Value and IsUse are dependency properties that redraw through
 * OnValueChanged; the limits and NoStr are plain fields that redraw when set. Dragging vertically,
 * turning the wheel and clicking the number all write through SetCurrentValue, so bindings on
 * these properties survive user input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// ArcSlider.xaml 的交互逻辑
    /// 混音矩阵的圆弧旋钮：上下拖动或滚轮调节Value，点击中间的数值切换是否使用(IsUse)
    /// </summary>
    public partial class ArcSlider : UserControl
    {
        /// <summary>
        /// 圆弧起始角度（正上方为0，顺时针）
        /// </summary>
        private const double StartAngle = -135;
        /// <summary>
        /// 圆弧总角度
        /// </summary>
        private const double SweepAngle = 270;

        /// <summary>
        /// Binds two-way by default, so user changes flow back to a bound source without extra
        /// binding settings.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(ArcSlider),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty IsUseProperty = DependencyProperty.Register(
            "IsUse", typeof(bool), typeof(ArcSlider),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>
        /// 当前值(dB)
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// 是否使用（false时显示NoStr）
        /// </summary>
        public bool IsUse
        {
            get { return (bool)GetValue(IsUseProperty); }
            set { SetValue(IsUseProperty, value); }
        }

        private int maxValue = 18;
        /// <summary>
        /// 最大值
        /// </summary>
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; Redraw(); }
        }

        private int minValue = -80;
        /// <summary>
        /// 最小值
        /// </summary>
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; Redraw(); }
        }

        private string noStr = "Off";
        /// <summary>
        /// 不使用时显示的文字
        /// </summary>
        public string NoStr
        {
            get { return noStr; }
            set { noStr = value; Redraw(); }
        }

        /// <summary>
        /// 拖动调节
        /// </summary>
        private bool isDrag = false;
        private Point dragPoint;
        private double dragValue;

        public ArcSlider()
        {
            InitializeComponent();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ArcSlider arc = d as ArcSlider;
            if (arc != null)
                arc.Redraw();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Redraw();
        }

        /// <summary>
        /// 限定在最大最小值之间，并保留一位小数
        /// </summary>
        private double Limit(double v)
        {
            // Clamps, then rounds to one decimal: with the defaults, 20 becomes 18 and -3.46
            // becomes -3.5.
            if (v > maxValue) v = maxValue;
            if (v < minValue) v = minValue;
            return Math.Round(v, 1);
        }

        /// <summary>
        /// 设置值（保留绑定）
        /// </summary>
        private void setValue(double v)
        {
            v = Limit(v);
            // Skips the write when the clamped value equals the current one, avoiding a needless
            // change and redraw. SetCurrentValue keeps an existing binding, where SetValue would
            // replace it.
            if (v != Value)
                SetCurrentValue(ValueProperty, v);
        }

        /// <summary>
        /// 绘制圆弧和文字
        /// </summary>
        private void Redraw()
        {
            // Named parts are null until InitializeComponent has run, so earlier redraw calls do
            // nothing.
            if (path_back == null)
                return;
            double w = gd_main.ActualWidth;
            double h = gd_main.ActualHeight;
            double r = Math.Min(w, h) / 2 - path_back.StrokeThickness;
            // A zero size before layout, or a control thinner than the stroke, gives no positive
            // radius, so nothing is drawn.
            if (r <= 0)
                return;
            Point center = new Point(w / 2, h / 2);
            double range = maxValue - minValue;
            // Fraction of the arc to fill. With -80 to 18 and Value 0, rate = 80 / 98 ≈ 0.82,
            // about 220° of the 270°. A zero or negative range fills nothing.
            double rate = range <= 0 ? 0 : (Limit(Value) - minValue) / range;

            path_back.Data = ArcGeometry(center, r, StartAngle, SweepAngle);
            // At the minimum the rate is 0, and the value arc is removed rather than drawn with
            // zero length.
            path_value.Data = rate > 0 ? ArcGeometry(center, r, StartAngle, SweepAngle * rate) : null;

            path_value.Opacity = IsUse ? 1.0 : 0.3;
            tb_value.Opacity = IsUse ? 1.0 : 0.5;
            tb_value.Text = IsUse ? Limit(Value).ToString("0.0") : noStr;
            // The tooltip always shows the number, even when IsUse is false and the text shows
            // NoStr.
            this.ToolTip = Limit(Value).ToString("0.0") + "dB";
        }

        /// <summary>
        /// 由圆心、半径、起始角度、角度得到圆弧
        /// </summary>
        private static Geometry ArcGeometry(Point center, double r, double start, double sweep)
        {
            // A full 360° arc would end at its own start point and draw nothing, so the sweep is
            // capped just below that.
            if (sweep >= 360) sweep = 359.9;
            Point p1 = PointOf(center, r, start);
            Point p2 = PointOf(center, r, start + sweep);
            PathFigure figure = new PathFigure() { StartPoint = p1, IsClosed = false };
            // The large-arc flag is set past 180°, so the longer way round the circle is drawn.
            figure.Segments.Add(new ArcSegment(p2, new Size(r, r), 0, sweep > 180, SweepDirection.Clockwise, true));
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        private static Point PointOf(Point center, double r, double angle)
        {
            // Angles run clockwise from the top, with screen Y pointing down: 0° gives (cx, cy −
            // r) and 90° gives (cx + r, cy). So -135° is the lower left, and the 270° sweep ends
            // at 135°, the lower right.
            double rad = angle * Math.PI / 180;
            return new Point(center.X + r * Math.Sin(rad), center.Y - r * Math.Cos(rad));
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press already handled by the number text, which toggles IsUse, does not start a
            // drag.
            if (e.Handled)
                return;
            isDrag = true;
            dragPoint = e.GetPosition(this);
            dragValue = Value;
            // Capturing the mouse keeps move and up events arriving while the pointer is outside
            // the control.
            this.CaptureMouse();
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDrag || e.LeftButton != MouseButtonState.Pressed)
                return;
            //向上拖动增大，拖满控件高度的两倍为全范围
            double dy = dragPoint.Y - e.GetPosition(this).Y;
            // The full range maps to twice the height, at least 40 px. With a height of 50 this
            // gives 100 px, so dragging up 25 px adds 25 / 100 × 98 = 24.5 to the value at press
            // time.
            double h = Math.Max(this.ActualHeight, 20) * 2;
            setValue(dragValue + dy / h * (maxValue - minValue));
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDrag = false;
            this.ReleaseMouseCapture();
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The step is 0.5 above -20 and 1 at or below it. Delta / 120 is integer division, so
            // one notch gives one step. Marking the event handled stops it from scrolling a
            // parent.
            double step = Value > -20 ? 0.5 : 1;
            setValue(Value + (e.Delta / 120) * step);
            e.Handled = true;
        }

        /// <summary>
        /// 点击数值：切换使用/不使用
        /// </summary>
        private void tb_value_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps this click from starting a drag in the control's own
            // press handler.
            SetCurrentValue(IsUseProperty, !IsUse);
            e.Handled = true;
        }
    }
}
