/*
 * A rotary knob that maps a pointer angle from 0 to 270 degrees linearly onto Value between
 * MinValue and MaxValue, rounded to one decimal. Dragging the thumb or turning the mouse wheel
 * sets the angle Ang, and setDatas then moves the arc end point and writes Value and ThumbAngle.
 * Setting Value from outside runs the property callback, which after loading derives Ang from
 * Value and redraws. Before loading, UserControl_Loaded does that sync.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// XDCP_Button.xaml 的交互逻辑
    /// </summary>
    public partial class XDCP_Button : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(XDCP_Button), new UIPropertyMetadata(0.0, MyPropertyChanged));
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// The range bounds are plain fields, not dependency properties, so they cannot be bound
        /// and changing them redraws nothing.
        /// </summary>
        private double maxValue = 50; public double MaxValue { get { return maxValue; } set { maxValue = value; } }
        private double minValue;  public double MinValue { get { return minValue; } set { minValue = value; } }
        public string danwei { get { return this.la_v.Tag.ToString(); } set { this.la_v.Tag = value; } }

       public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(XDCP_Button), new UIPropertyMetadata(""));
       public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty ThumbAngleProperty = DependencyProperty.Register("ThumbAngle", typeof(double), typeof(XDCP_Button), new UIPropertyMetadata(0.0));
        public double ThumbAngle
        {
            get { return (double)GetValue(ThumbAngleProperty); }
            set { SetValue(ThumbAngleProperty, value); }
        }
        /// <summary>
        /// A 30-unit radius inside a 60-unit square; the angle runs from 0 at the left through 90
        /// at the top to 270 at the bottom.
        /// </summary>
        private double radius = 30;
        private double radius_X2 = 60;
        private double maxAng = 270;
        private double Ang;

        public XDCP_Button()
        {
            InitializeComponent();
            this.DataContext = this;
        }
        /// <summary>
        /// When the knob already sits at either end, jumps over 90 degrees are ignored so the
        /// pointer cannot flip across the gap. An angle in the 270–360 gap snaps to whichever end
        /// Value is nearer; e.g. Value 10 in 0–50 snaps to 0.
        /// </summary>
        public void setThumpAngle(double X, double Y)
        {
            if (X < 0) X = 0;
            else if (X > radius_X2) X = radius_X2;
            if (Y < 0) Y = 0;
            else if (Y > radius_X2) Y = radius_X2;
            double _Ang = getAngle_tan(X, Y);
            if (Ang == maxAng || Ang == 0)
            {
                if (Math.Abs(_Ang - Ang) > 90) return;
            }
            if (Math.Abs(_Ang - Ang) > 270) _Ang = 360;
            if (_Ang > maxAng) { if ((maxValue - Value) > (Value - minValue)) _Ang = 0; else _Ang = maxAng; }
            Ang = _Ang;
            setDatas();
        }

        public void setDatas()
        {
            // Ang 0 gives (0,30) and Ang 90 gives (30,0); an end point below the centre, for
            // angles between 180 and 360, sets the large-arc flag.
            double Y = radius - Math.Sin(Ang / 180 * Math.PI) * radius;
            double X = radius - Math.Cos(Ang / 180 * Math.PI) * radius;
            ArcS.Point = new Point(X, Y);
            if (Y > radius) ArcS.IsLargeArc = true;
            else ArcS.IsLargeArc = false;
            // Example in 0–50: Ang 135 gives 25.0, and the rounded value maps back to the same
            // Ang, so the Value callback does not redraw again.
            double _count = Ang / maxAng * (maxValue - minValue) + minValue;
            this.Value = Math.Round(_count, 1);
            ThumbAngle = Ang;
        }
        /// <summary>
        /// Sets only ThumbAngle, not Ang or the arc, as (1 − log256(−3.2·Value))·270; e.g. Value
        /// −80 gives 0, −5 gives 135, and 0 gives 270.
        /// </summary>
        public void setDK_ThumbAngle()
        {
            double _value = Value * 3.2 * -1;
            double _base = 256;
            if (_value == 0) { ThumbAngle = maxAng; return; }
            _value = (1 - Math.Log10(_value) / Math.Log10(_base));
            ThumbAngle = (_value) * maxAng;
        }

        /// <summary>
        /// Same angle convention from x alone: x 0 gives 0, x 60 gives 180, and points below the
        /// centre become 360 minus the angle.
        /// </summary>
        public double getAngle_X(double x, double y)
        {
            x = x - radius;
            double _ang = Math.Asin(x / radius) * 180 / Math.PI + 90;
            if (y > radius) _ang = 360 - _ang;
            return _ang;
        }
        /// <summary>
        /// From y alone: the top gives 90, the right half becomes 180 minus the angle, and negative
        /// angles on the left gain 360.
        /// </summary>
        public double getAngle_Y(double x, double y)
        {
            y = radius - y;
            double _ang = Math.Asin(y / radius) * 180 / Math.PI;
            if (x > radius) _ang = 180 - _ang;
            else if (_ang < 0) _ang += 360;
            return _ang;
        }
        /// <summary>
        /// Atan2 with swapped, shifted axes puts 0 at the left, 90 at the top, 180 at the right and
        /// 270 at the bottom; e.g. (0,60) gives 315, inside the gap.
        /// </summary>
        public double getAngle_tan(double x, double y)
        {
            x = radius - x;
            y = y - radius;
            double _ang = Math.Atan2(x, y) * 180 / Math.PI;
            if (_ang < 90) _ang += 270;
            else _ang -= 90;
            return _ang;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Ang = (Value - minValue) / (maxValue - minValue) * maxAng;
            setDatas();
        }

        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta / 120 is integer division, so each full notch steps 0.1 and a delta below
            // 120 moves nothing; e.g. Delta −240 lowers Value by 0.2.
            double _value = Value + e.Delta / 120 * 0.1;
            if (_value > maxValue) _value = maxValue;
            else if (_value < minValue) _value = minValue;
            Ang = (_value - minValue) / (maxValue - minValue) * maxAng;
            setDatas();
        }
        private void setValueData()
        {
            // A mismatch between Value and the one derived from Ang means Value was set from
            // outside, so Ang follows Value; before loading this is skipped and UserControl_Loaded
            // catches up.
            if (this.IsLoaded)
            {
                double _Value = Ang / maxAng * (maxValue - minValue) + minValue;
                _Value = Math.Round(_Value, 1);
                if(_Value!=Value) 
                {
                    Ang = (Value - minValue) / (maxValue - minValue) * maxAng;
                    setDatas();
                }
            }
        }
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XDCP_Button _XDCP_Button = obj as XDCP_Button;
            switch (e.Property.Name)
            {
                case "Value":
                    _XDCP_Button.setValueData();
                    break;
            }
        }

        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Uses the pointer position relative to path_arc rather than the drag delta, so the
            // knob tracks the pointer directly.
            Point _Point = Mouse.GetPosition(this.path_arc);
            setThumpAngle(_Point.X, _Point.Y);
        }
    }
}
