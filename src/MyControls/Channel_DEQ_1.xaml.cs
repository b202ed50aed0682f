/*
 * Draws an interactive transfer curve for one channel on a canvas whose coordinates are doubled.
 * It keeps a threshold, two ratios (compressor and Expander), their percentage twins and a knee
 * amount in dependency properties that the XAML binds to through DataContext. Slider handlers and
 * two draggable thumbs write these values and then call setExpander, setCompressor and setKnee.
 * Those methods move points of segments in PathFigures and PathFigures1 and place the thumbs.
 * setKnee reads the line end points kept in the compressor_P and Expander_P fields, so they must
 * be current before the knee is redrawn. A button sends a UDP message for the channel held in TD.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Channel_DEQ1.xaml 的交互逻辑
    /// </summary>
    public partial class Channel_DEQ1 : UserControl
    {


        /// <summary>
        /// Channel index used by Button_Click, which casts it to byte, so values outside 0–255
        /// wrap.
        /// </summary>
        public int TD = 0;

        #region comress和expander自变量
        //bindingDP
        public static readonly DependencyProperty IsPassProperty =
            DependencyProperty.Register("IsPass", typeof(bool), typeof(Channel_DEQ1), new PropertyMetadata(false));
        public bool IsPass
        {
            set { SetValue(IsPassProperty, value); }
            get { return (bool)GetValue(IsPassProperty); }
        }
        public static readonly DependencyProperty AttackTimeProperty =
            DependencyProperty.Register("AttackTime", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0));
        public double AttackTime
        {
            set { SetValue(AttackTimeProperty, value); }
            get { return (double)GetValue(AttackTimeProperty); }
        }
        public static readonly DependencyProperty HoldTimeProperty =
            DependencyProperty.Register("HoldTime", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0));
        public double HoldTime
        {
            set { SetValue(HoldTimeProperty, value); }
            get { return (double)GetValue(HoldTimeProperty); }
        }
        public static readonly DependencyProperty ReleaseTimeProperty =
            DependencyProperty.Register("ReleaseTime", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0));
        public double ReleaseTime
        {
            set { SetValue(ReleaseTimeProperty, value); }
            get { return (double)GetValue(ReleaseTimeProperty); }
        }
        public static readonly DependencyProperty kneeNumProperty =
            DependencyProperty.Register("kneeNum", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0));
        public double kneeNum
        {
            set { SetValue(kneeNumProperty, value); }
            get { return (double)GetValue(kneeNumProperty); }
        }
        public static readonly DependencyProperty inputGainProperty =
            DependencyProperty.Register("inputGain", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0));
        public double inputGain
        {
            set { SetValue(inputGainProperty, value); }
            get { return (double)GetValue(inputGainProperty); }
        }
        /// <summary>
        /// Ratio kept in step with compressor_precision by DoublePropertyChanged; the default 1
        /// maps to 0 percent, and setCompressor clamps it to 1–100.
        /// </summary>
        public static readonly DependencyProperty compressorProperty =
            DependencyProperty.Register("compressor", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(1.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public double compressor
        {
            set { SetValue(compressorProperty, value); }
            get { return (double)GetValue(compressorProperty); }
        }
        public static readonly DependencyProperty ExpanderProperty =
            DependencyProperty.Register("Expander", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(1.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public double Expander
        {
            set { SetValue(ExpanderProperty, value); }
            get { return (double)GetValue(ExpanderProperty); }
        }
        /// <summary>
        /// The default 21 puts the knee point at (312, 0), the top-right corner of the doubled
        /// coordinate space used by the redraw methods.
        /// </summary>
        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register("Threshold", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(21.0));
        public double Threshold
        {
            set { SetValue(ThresholdProperty, value); }
            get { return (double)GetValue(ThresholdProperty); }
        }
        /// <summary>
        /// Percentage form of Expander, (1 - 1/ratio) * 100; writing either one updates the other.
        /// </summary>
        public static readonly DependencyProperty Expander_precisionProperty =
            DependencyProperty.Register("Expander_precision", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public double Expander_precision
        {
            set { SetValue(Expander_precisionProperty, value); }
            get { return (double)GetValue(Expander_precisionProperty); }
        }
        public static readonly DependencyProperty compressor_precisionProperty =
            DependencyProperty.Register("compressor_precision", typeof(double), typeof(Channel_DEQ1), new PropertyMetadata(0.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public double compressor_precision
        {
            set { SetValue(compressor_precisionProperty, value); }
            get { return (double)GetValue(compressor_precisionProperty); }
        }
        #endregion

        /// <summary>
        /// Line end points shared with setKnee, which interpolates from the knee toward them;
        /// setCompressor and setExpander replace them.
        /// </summary>
        private Point compressor_P = new Point(312, 0);
        private Point Expander_P = new Point(80, 312);


        /// <summary>
        /// Last canvas offsets of the two thumbs, 7 units before the point each one marks.
        /// </summary>
        double compressor_Y, Expander_X;

        public Channel_DEQ1()
        {
            InitializeComponent();
            //绑定当前usrcontroll为视图数据源
            this.DataContext = this;
        }
        //绑定的数据的对改变时的回调函数
        private static void DoublePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            double data = (double)e.NewValue;
            // Converts between ratio and percentage: ratio 4 gives (1 - 1/4) * 100 = 75, and 75
            // gives 1 / (1 - 0.75) = 4. Setting the partner property fires this callback again for
            // it. The chain stops once the written value equals the current one, because WPF skips
            // the callback for an unchanged value.
            switch (e.Property.Name)
            {
                case "Expander":
                    data = (1 - 1 / data) * 100;
                    obj.SetValue(Expander_precisionProperty, data);
                    break;
                case "Expander_precision":
                    data = 1 / (1 - data / 100);
                    // Rounding ends the ping-pong caused by floating error: a ratio of 3
                    // round-trips to a value slightly off 3, whose string is longer than four
                    // characters, so it is rounded back to 3. Short results such as 1.25 are kept
                    // as they are.
                    data = data.ToString().Length > 4 ? Math.Round(data, 2) : data;
                    obj.SetValue(ExpanderProperty, data);
                    break;
                case "compressor":
                    data = (1 - 1 / data) * 100;
                    obj.SetValue(compressor_precisionProperty, data);
                    break;
                case "compressor_precision":
                    data = 1 / (1 - data / 100);
                    data = data.ToString().Length > 4 ? Math.Round(data, 2) : data;
                    obj.SetValue(compressorProperty, data);
                    break;
                default:
                    break;
            }
        }

        #region 界面调整设置
        //初始化背景的网格
        private void bgline_grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears earlier lines so a repeated Loaded event does not stack duplicates;
            // ActualWidth and ActualHeight are only valid after layout, which is why this runs on
            // Loaded.
            bgline_grid.Children.Clear();

            // Vertical lines at x = (i*20+5)*2, that is 10, 50, … 490 for i = 0..12.
            for (int i = 0; i < 13; i++)
            {
                Line _line = new Line();
                _line.SnapsToDevicePixels = true;
                _line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                _line.X1 = (i * 20 + 5) * 2; _line.X2 = (i * 20 + 5) * 2;
                _line.Y1 = 0; _line.Y2 = bgline_grid.ActualHeight;
                bgline_grid.Children.Add(_line);

            }

            // Horizontal lines at y = (i*20+21)*2, that is 42, 82, … 282 for i = 0..6.
            for (int i = 0; i < 7; i++)
            {
                Line _line = new Line();
                _line.SnapsToDevicePixels = true;
                _line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                _line.X1 = 0; _line.X2 = bgline_grid.ActualWidth;
                _line.Y1 = (i * 20 + 21) * 2; _line.Y2 = (i * 20 + 21) * 2;
                bgline_grid.Children.Add(_line);

            }

        }
        //当前X域滚动
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider_x = sender as Slider;
            // Maps the slider value to a doubled offset: value 0 gives 180, the offset set in
            // UserControl_Loaded, and -90 gives 0.
            double _x = (90 + slider_x.Value) * 2;
            scroll_view.ScrollToHorizontalOffset(_x);
        }
        //依据阈值调整expand和compress线性位置
        private void Slider_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Reads Threshold rather than the event value. The knee point lies on the line x + y =
            // 312: Threshold 21 gives (312, 0), and Threshold -30 gives (210, 102).
            double y = (21 - Threshold) * 2;
            double x = (135 + Threshold) * 2;
            Point _p3 = new Point(x, y);
            // Both control points of the curve segment sit on the knee point; its end point is
            // placed by setKnee.
            PathFigures.Segments[3].SetValue(BezierSegment.Point1Property, _p3);
            PathFigures.Segments[3].SetValue(BezierSegment.Point2Property, _p3);
            PathFigures1.Segments[1].SetValue(LineSegment.PointProperty, _p3);
            // setExpander runs setKnee with the previous compressor_P. setCompressor then moves
            // compressor_P and rewrites segment 2 with it.
            setExpander();
            setCompressor();
        }
        //依据圆滑勾数重绘拐点
        public void setKnee()
        {
            double _y = (21 - Threshold) * 2;
            double _x = (135 + Threshold) * 2;

            // Each knee end point moves from the knee point toward the matching line end by
            // kneeNum percent, so 0 leaves it on the knee. Example: with knee (210, 102),
            // compressor_P (312, 51) and kneeNum 50, the point is (261, 76.5).
            double compresor_p2_x = (compressor_P.X - _x) * kneeNum / 100 + _x;
            double compresor_p2_y = _y - (_y - compressor_P.Y) * kneeNum / 100;

            double expend_p2_x = _x - (_x - Expander_P.X) * kneeNum / 100;
            double expend_p2_y = (Expander_P.Y - _y) * kneeNum / 100 + _y;

            Point p2 = new Point(compresor_p2_x, compresor_p2_y);
            Point p3 = new Point(expend_p2_x, expend_p2_y);

            //设置没有线拐点
            if (Expander == 100)
            {
                p2 = new Point(_x, _y);
                p3 = new Point(_x, _y);
            }

            // setCompressor also writes segment 2, so whichever of the two runs last decides this
            // point.
            PathFigures.Segments[2].SetValue(LineSegment.PointProperty, p2);
            PathFigures.Segments[3].SetValue(BezierSegment.Point3Property, p3);
        }
        //重绘expand线到X轴的位置
        public void setExpander()
        {
            // Clamps the value to 1–100; each assignment to Expander goes through
            // DoublePropertyChanged and updates Expander_precision.
            Expander = Expander > 100 ? 100 : Expander;
            Expander = Expander < 1 ? 1 : Expander;

            // Values above 10 are allowed one more character before rounding to two decimals:
            // 12.35 is kept and 12.3456 becomes 12.35, while below 10, 2.3456 becomes 2.35.
            if (Expander > 10)
            {
                Expander = Expander.ToString().Length > 5 ? Math.Round(Expander, 2) : Expander;
            }
            else
            {
                Expander = Expander.ToString().Length > 4 ? Math.Round(Expander, 2) : Expander;
            }

            double _x = (135 + Threshold) * 2;
            // The line end moves along the bottom edge as x = _x - _x/Expander. With _x = 312,
            // ratio 1 gives 0, ratio 2 gives 156 and ratio 100 gives 308.88.
            double x = _x - _x / Expander;
            Expander_X = x - 7;
            // Keeps the thumb within [-7, _x - 7].
            Expander_X = Expander_X <= -7 ? -7 : Expander_X;
            Expander_X = Expander_X >= _x - 7 ? _x - 7 : Expander_X;
            Canvas.SetLeft(EXpander_T, Expander_X);
            // Stored for setKnee, which runs at the end.
            Expander_P = new Point(x, 312);
            PathFigures.Segments[4].SetValue(LineSegment.PointProperty, Expander_P);
            PathFigures1.Segments[0].SetValue(LineSegment.PointProperty, Expander_P);
            setKnee();
        }
        //重绘compress线到Y轴的位置
        public void setCompressor()
        {
            compressor = compressor > 100 ? 100 : compressor;
            compressor = compressor < 1 ? 1 : compressor;

            if (compressor > 10)
            {
                compressor = compressor.ToString().Length > 5 ? Math.Round(compressor, 2) : compressor;
            }
            else
            {
                compressor = compressor.ToString().Length > 4 ? Math.Round(compressor, 2) : compressor;
            }

            // Same mapping on the vertical axis, y = _y - _y/compressor: with _y = 102, ratio 2
            // gives y = 51. At Threshold 21, _y is 0, so the line end stays at y = 0 for any
            // ratio.
            double _y = (21 - Threshold) * 2;
            double y = _y - _y / compressor;
            compressor_Y = y - 7;
            compressor_Y = compressor_Y <= -7 ? -7 : compressor_Y;
            compressor_Y = compressor_Y >= _y - 7 ? _y - 7 : compressor_Y;
            Canvas.SetTop(conpressor_T, compressor_Y);
            compressor_P = new Point(312, y);
            // Unlike setExpander, this method does not call setKnee, and writing segment 2 here
            // replaces the knee point that setKnee placed there.
            PathFigures.Segments[1].SetValue(LineSegment.PointProperty, compressor_P);
            PathFigures.Segments[2].SetValue(LineSegment.PointProperty, compressor_P);
            PathFigures1.Segments[2].SetValue(LineSegment.PointProperty, compressor_P);
        }
        //当knee变化
        private void Slider_ValueChanged_2(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setKnee();
        }
        //当compresss变化
        private void Slider_ValueChanged_3(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setCompressor();
        }
        //当expand变化
        private void Slider_ValueChanged_4(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setExpander();
        }
        //拖动时compress变化的位置和setcompress的重绘
        private void conpressor_T_DragDelta(object sender, DragDeltaEventArgs e)
        {

            // Inverts the mapping of setCompressor as ratio = _y / (_y - y) with y = top + 7. For
            // _y = 102, a thumb top of 44 gives y = 51 and ratio 2.
            double _y = (21 - Threshold) * 2;
            compressor_Y = Canvas.GetTop(conpressor_T) + e.VerticalChange;
            compressor_Y = compressor_Y >= _y - 7 ? _y - 7 : compressor_Y;
            // At Threshold 21 the vertical span is zero and no ratio can be derived, so the drag
            // is ignored. Dragging to the limit _y - 7 makes the divisor zero, and setCompressor
            // clamps the infinite ratio to 100; dragging above the top gives a ratio below 1,
            // which is clamped to 1.
            if (_y == 0) return;
            compressor = _y / (_y - (compressor_Y + 7));//给了值 setcompress通过

            setCompressor();
        }
        //拖动时expand变化的位置和setexpand的重绘
        private void EXpander_T_DragDelta(object sender, DragDeltaEventArgs e)
        {

            // Same inversion along the x axis, ratio = _x / (_x - x) with x = left + 7; _x is zero
            // only at Threshold -135.
            double _x = (135 + Threshold) * 2;
            Expander_X = Canvas.GetLeft(EXpander_T) + e.HorizontalChange;
            Expander_X = Expander_X >= _x - 7 ? _x - 7 : Expander_X;
            Expander = _x / (_x - (Expander_X + 7));

            setExpander();
        }
        //鼠标放到slider上下滑动时滚动的大小
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double v = slider.Value;
            // Tag must be set, or ToString throws. e.Delta / 120 is integer division, so one
            // standard wheel notch moves the value by exactly 1, and a smaller delta moves it by
            // 0.
            switch (slider.Tag.ToString())
            {
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                    v += e.Delta / 120;
                    break;
                default:
                    break;
            }
            // For other tags the value is unchanged but is still clamped to the slider range and
            // written back.
            v = v > slider.Maximum ? slider.Maximum : v;
            v = v < slider.Minimum ? slider.Minimum : v;
            slider.Value = v;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            #region 绑定Numbox和当前control

            // Two-way bindings with the PropertyChanged trigger push each NumericBox edit into the
            // property at once, and values set in code flow back to the box.
            Binding _a = new Binding("AttackTime");
            _a.Source = this;
            _a.Mode = BindingMode.TwoWay;
            _a.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Attack.SetBinding(Page.NumericBox.numberProperty, _a);

            Binding _h = new Binding("HoldTime");
            _h.Source = this;
            _h.Mode = BindingMode.TwoWay;
            _h.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Hold.SetBinding(Page.NumericBox.numberProperty, _h);

            Binding _R = new Binding("ReleaseTime");
            _R.Source = this;
            _R.Mode = BindingMode.TwoWay;
            _R.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Release.SetBinding(Page.NumericBox.numberProperty, _R);


            #endregion

            // Matches Slider_ValueChanged for a slider value of 0.
            scroll_view.ScrollToHorizontalOffset(180);//初始化X域位置

        }
        //同步normal
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Sends a UDP message for channel TD with the link index LinkFunction returns for the
            // DEQ link and TD. Apart from that index, the message carries only enum values and a
            // zero byte, none of this control's settings.
            int linkIndex = LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, TD);
            UDP.SendStruct(Struct_test.Gongneng.四段可调均衡器, Struct_test.Responsed.读, (byte)TD, Struct_test.in_out_flag.NULL, linkIndex, (byte)0);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {

            CheckBox btn = sender as CheckBox;
            // The Tag takes a dynamic resource reference, so it follows later changes to the
            // resource: unchecking gives Enable, and checking gives Disable.
            btn.SetResourceReference(CheckBox.TagProperty, "Enable");
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox btn = sender as CheckBox;
            btn.SetResourceReference(CheckBox.TagProperty, "Disable");
        }
    }
}
