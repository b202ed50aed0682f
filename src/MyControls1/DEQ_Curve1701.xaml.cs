/*
 * A WPF user control that draws a response curve on a canvas whose two axes both span the value
 * range -90 to 24, and lets the user shape it with four draggable thumbs. The seven Thump
 * coordinates and KneeNum are dependency properties in value units. Drags, numeric-box edits and
 * bound data changes all funnel into SetThumbNums. SetThumbNums restores the ordering between the
 * coordinates, rebuilds Point_Line either as straight segments or with quadratic Bezier knees, and
 * repositions the thumbs. IsWaitSetNum is the shared guard that stops the property-changed
 * callback from re-entering while a drag or callback is already adjusting values. setdData_band
 * must be called to tie the properties to an external data object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// DEQ_Curve1701.xaml 的互動邏輯
    /// </summary>
    public partial class DEQ_Curve1701 : UserControl
    {
        /// <summary>
        /// Defaults to true and is two-way bound both to the cb_bypass checkbox and, after
        /// setdData_band, to the data object's ByPass.
        /// </summary>
        public static readonly DependencyProperty IsEnabled_DEQProperty = DependencyProperty.Register("IsEnabled_DEQ", typeof(bool), typeof(DEQ_Curve1701), new PropertyMetadata(true));

        /// <summary>
        /// Holds canvas pixel coordinates, not value units, and is replaced as a whole collection
        /// on every redraw. The default PointCollection in the metadata is one instance shared by
        /// all controls until a redraw assigns a new one.
        /// </summary>
        public static readonly DependencyProperty Point_LineProperty = DependencyProperty.Register("Point_Line", typeof(PointCollection), typeof(DEQ_Curve1701), new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// All Thump coordinates are in value units (-90 to 24). Every change goes through
        /// ThumpDragPropertyChanged, which re-applies the ordering rules and redraws.
        /// </summary>
        public static readonly DependencyProperty ThumpY1Property = DependencyProperty.Register("ThumpY1", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(-90.0, ThumpDragPropertyChanged));
        public static readonly DependencyProperty ThumpY2Property = DependencyProperty.Register("ThumpY2", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(-80.0, ThumpDragPropertyChanged));
        public static readonly DependencyProperty ThumpY3Property = DependencyProperty.Register("ThumpY3", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(-20.0, ThumpDragPropertyChanged));
        public static readonly DependencyProperty ThumpY4Property = DependencyProperty.Register("ThumpY4", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(24.0, ThumpDragPropertyChanged));
        public static readonly DependencyProperty ThumpX1Property = DependencyProperty.Register("ThumpX1", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(-90.0, ThumpDragPropertyChanged));
        public static readonly DependencyProperty ThumpX2Property = DependencyProperty.Register("ThumpX2", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(-80.0, ThumpDragPropertyChanged));
        public static readonly DependencyProperty ThumpX3Property = DependencyProperty.Register("ThumpX3", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(-20.0, ThumpDragPropertyChanged));


        /// <summary>
        /// Read as a 0 to 100 percentage: values below 10 draw straight corners, and higher values
        /// widen the rounded knees (t = KneeNum / 100).
        /// </summary>
        public static readonly DependencyProperty KneeNumProperty = DependencyProperty.Register("KneeNum", typeof(double), typeof(DEQ_Curve1701), new PropertyMetadata(0.0, ThumpDragPropertyChanged));


        /// <summary>
        /// Cached on SizeChanged; both sizes stay 0 until the first layout, so every value-to-pixel
        /// conversion yields 0 before then.
        /// </summary>
        private double canvasWidth;
        private double canvasHeight;
        /// <summary>
        /// Maximum amount ThumpY2 or ThumpY3 may sit above its own X. For example, ThumpX2 = -40
        /// caps ThumpY2 at -17.
        /// </summary>
        private double LimitY_DifferX = 23;
        /// <summary>
        /// Re-entrancy guard. While it is true, property-changed callbacks return immediately, so
        /// values set during a drag or a callback do not trigger nested SetThumbNums calls.
        /// </summary>
        private bool IsWaitSetNum;
        /// <summary>
        /// Remembers the generated grid lines so a resize can remove them before drawing new ones.
        /// </summary>
        private List<Line> gridLines = new List<Line>();

        /// <summary>
        /// Null until setdData_band runs; BinDEQData_Band does nothing while it is null.
        /// </summary>
        DEQ_OutBand deqData_band;
        /// <summary>
        /// Taken from the data object and sent as a single byte in the reset command.
        /// </summary>
        int TD;
        #region 属性
        public bool IsEnabled_DEQ
        {
            get { return (bool)GetValue(IsEnabled_DEQProperty); }
            set { SetValue(IsEnabled_DEQProperty, value); }
        }
        public PointCollection Point_Line
        {
            get { return (PointCollection)GetValue(Point_LineProperty); }
            set { SetValue(Point_LineProperty, value); }
        }
        public double ThumpY1
        {
            get { return (double)GetValue(ThumpY1Property); }
            set { SetValue(ThumpY1Property, value); }
        }
        public double ThumpY2
        {
            get { return (double)GetValue(ThumpY2Property); }
            set { SetValue(ThumpY2Property, value); }
        }
        public double ThumpY3
        {
            get { return (double)GetValue(ThumpY3Property); }
            set { SetValue(ThumpY3Property, value); }
        }
        public double ThumpY4
        {
            get { return (double)GetValue(ThumpY4Property); }
            set { SetValue(ThumpY4Property, value); }
        }
        public double ThumpX1
        {
            get { return (double)GetValue(ThumpX1Property); }
            set { SetValue(ThumpX1Property, value); }
        }
        public double ThumpX2
        {
            get { return (double)GetValue(ThumpX2Property); }
            set { SetValue(ThumpX2Property, value); }
        }
        public double ThumpX3
        {
            get { return (double)GetValue(ThumpX3Property); }
            set { SetValue(ThumpX3Property, value); }
        }
        public double KneeNum
        {
            get { return (double)GetValue(KneeNumProperty); }
            set { SetValue(KneeNumProperty, value); }
        }
        #endregion
        public DEQ_Curve1701()
        {
            // Must run before bindings(), because the named child controls only exist after the
            // XAML is loaded.
            InitializeComponent();
            bindings();
        }
        /// <summary>
        /// Connects the child controls to this control's own dependency properties. Only the knee,
        /// the three X values and ThumpY4 get numeric boxes; ThumpY1 to ThumpY3 change only through
        /// dragging or code.
        /// </summary>
        public void bindings()
        {

            setNumericBoxBinding(NB_Knee, "KneeNum");
            setNumericBoxBinding(NumBX1, "ThumpX1");
            setNumericBoxBinding(NumBX2, "ThumpX2");
            setNumericBoxBinding(NumBX3, "ThumpX3");
            setNumericBoxBinding(NumBY4, "ThumpY4");

            // One-way because the polyline only displays points; SetPloyLine and SetKneePloyLine
            // produce them.
            Binding bindDEQLine = new Binding("Point_Line") { Source = this };
            bindDEQLine.Mode = BindingMode.OneWay;
            bindDEQLine.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ_line.SetBinding(Polyline.PointsProperty, bindDEQLine);

            Binding bd_IsEnabled_DEQ = new Binding("IsEnabled_DEQ") { Source = this };
            bd_IsEnabled_DEQ.Mode = BindingMode.TwoWay;
            bd_IsEnabled_DEQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cb_bypass.SetBinding(CheckBox.IsCheckedProperty, bd_IsEnabled_DEQ);
        }

        /// <summary>
        /// Two-way with PropertyChanged, so each edit in the box immediately sets the dependency
        /// property and triggers the redraw callback.
        /// </summary>
        public void setNumericBoxBinding(NumericBox nbox, String name)
        {
            Binding bindingThumpX1 = new Binding(name) { Source = this };
            bindingThumpX1.Mode = BindingMode.TwoWay;
            bindingThumpX1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nbox.SetBinding(NumericBox.numberProperty, bindingThumpX1);
        }
        /// <summary>
        /// Binds the control's properties to the band object: Knee to KneeNum, P1Value to P3Value
        /// to ThumpX1 to ThumpX3, and P4Value to ThumpY4. The 50 ms Delay holds back
        /// control-to-source updates until changes pause, so a drag pushes far fewer writes into
        /// the data object. Calling this again replaces the previous bindings.
        /// </summary>
        public void BinDEQData_Band()
        {
            if (deqData_band == null)
                return;
            Binding bindingthump_Knee = new Binding("Knee") { Source = deqData_band };
            bindingthump_Knee.Mode = BindingMode.TwoWay;
            bindingthump_Knee.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingthump_Knee.Delay = 50;
            SetBinding(KneeNumProperty, bindingthump_Knee);

            Binding bindingthump1 = new Binding("P1Value") { Source = deqData_band };
            bindingthump1.Mode = BindingMode.TwoWay;
            bindingthump1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingthump1.Delay = 50;
            SetBinding(ThumpX1Property, bindingthump1);

            Binding bindingthump2 = new Binding("P2Value") { Source = deqData_band };
            bindingthump2.Mode = BindingMode.TwoWay;
            bindingthump2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingthump2.Delay = 50;
            SetBinding(ThumpX2Property, bindingthump2);

            Binding bindingthump3 = new Binding("P3Value") { Source = deqData_band };
            bindingthump3.Mode = BindingMode.TwoWay;
            bindingthump3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingthump3.Delay = 50;
            SetBinding(ThumpX3Property, bindingthump3);

            Binding bindingthump4 = new Binding("P4Value") { Source = deqData_band };
            bindingthump4.Mode = BindingMode.TwoWay;
            bindingthump4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingthump4.Delay = 50;
            SetBinding(ThumpY4Property, bindingthump4);
        }
        /// <summary>
        /// The order matters: deqData_band must be assigned before BinDEQData_Band reads it. ByPass
        /// is bound two-way to IsEnabled_DEQ, which links the checkbox to the data object through
        /// this control.
        /// </summary>
        public void setdData_band(DEQ_Out data)
        {
            TD = data.TDNums;
            deqData_band = data.DEQ_Band1;   
            BinDEQData_Band();
            Binding bindinBypass = new Binding("ByPass") { Source = data };
            bindinBypass.Mode = BindingMode.TwoWay;
            bindinBypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SetBinding(IsEnabled_DEQProperty, bindinBypass);
        }


        //################################
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void canvasbg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both sizes are refreshed first because NumToX and NumToY, used below, scale by them.
            canvasHeight = canvas_bg.ActualHeight;
            canvasWidth = canvas_bg.ActualWidth;

            // Old lines are removed before new ones are added; otherwise every resize would stack
            // another grid on the canvas.
            foreach (Line old in gridLines)
                canvas_bg.Children.Remove(old);
            gridLines.Clear();

            // The loop skips the first and last entries (24 and -90), which fall on the canvas
            // edges. The 11 remaining values each get one horizontal and one vertical line, 22
            // lines in all.
            double[] lines = new double[] { 24, 20, 10, 0, -10, -20, -30, -40, -50, -60, -70, -80, -90 };
            for (int i = 1; i < lines.Length - 1; i++)
            {

                Line la = new Line();
                la.Opacity = 0.4;
                la.SnapsToDevicePixels = true;
                // A resource reference rather than a fixed brush, so the stroke follows later
                // changes to the DefaultColor resource.
                la.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                la.X1 = 0;
                la.X2 = canvasWidth;
                la.Y1 = NumToY(lines[i]);
                la.Y2 = la.Y1;
                canvas_bg.Children.Add(la);
                gridLines.Add(la);

                Line lb = new Line();
                lb.Opacity = 0.4;
                lb.SnapsToDevicePixels = true;
                lb.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                lb.Y1 = 0;
                lb.Y2 = canvasHeight;
                lb.X1 = NumToX(lines[i]);
                lb.X2 = lb.X1;
                canvas_bg.Children.Add(lb);
                gridLines.Add(lb);
            }

            // thump4 is pinned to the right edge and only ever moves vertically. SetThumbNums(0)
            // redraws the curve and thumbs for the new size without favouring any thumb.
            Canvas.SetLeft(this.thump4, canvasWidth);
            SetThumbNums(0);
            
        }

        /// <summary>
        /// 贝塞尔拟合2
        /// </summary>
        /// <param name="degree">阶数</param>
        /// <param name="coeff">拟合点 xy轴</param>
        /// <param name="t">400点细分值 t开始到结束</param>
        /// <returns></returns>
        public double decas(int degree, double[] coeff, double t)
        {
            // De Casteljau evaluation of a one-dimensional Bezier of the given degree at t. coeff
            // needs degree + 1 entries and c allows degree up to 9. Example: degree 2, coeff {0,
            // 10, 20}, t = 0.5; the first pass gives c = {5, 15}, the second gives 10.
            int i, j;
            double u;
            double[] c = new double[10];

            u = 1.0 - t;
            for (j = 0; j <= degree; j++)
            {         /* 将数组值赋给b */
                c[j] = coeff[j];
            }
            for (i = 1; i <= degree; i++)
            {     /* 计算c[i][j]的值 */
                for (j = 0; j <= degree - i; j++) {
                    c[j] = u * c[j] + t * c[j + 1];
                }
            }
            return c[0];
        }

        private void bt_reset_Click(object sender, RoutedEventArgs e)
        {
            // The command is sent only after the user confirms the localized prompt; no local
            // property is changed here.
            if (MainWindow.Show_isokWindow((String)this.FindResource("tip_to_reset")))
            {
                UDP.SendStruct(Gongneng.DEQ, Responsed.RESPONSE, (byte)TD, in_out_flag.WRITE, 0, null);
            }
        }

        //################################
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Set before any assignment so the property callbacks stay silent; this method calls
            // SetThumbNums itself with the dragged thumb's index.
            IsWaitSetNum = true;
            Thumb t = e.Source as Thumb;
            // The new position is the thumb's current canvas offset plus the drag change,
            // converted to value units and rounded to two decimals. Example: width 570 and X = 285
            // give 285 / 570 * 114 - 90 = -33.
            double X = Canvas.GetLeft(t) + e.HorizontalChange;
            double Y = Canvas.GetTop(t) + e.VerticalChange;
            double numX = Math.Round(XToNum(X), 2);
            double numY = Math.Round(YToNum(Y), 2);
            // Both values are clamped to the axis range because XToNum and YToNum do not clamp.
            if (numX > 24)
                numX = 24;
            else if (numX < -90)
                numX = -90;

            if (numY > 24)
                numY = 24;
            else if (numY < -90)
                numY = -90;
            // thump1 only takes a new X and thump4 only a new Y. The thumbs are not moved here;
            // SetThump places them at the clamped values inside SetThumbNums.
            switch (t.Name)
            {
                case "thump1":
                    ThumpX1 = numX;
                    SetThumbNums(1);
                    break;
                case "thump2":
                    ThumpX2 = numX;
                    ThumpY2 = numY;
                    SetThumbNums(2);
                    break;
                case "thump3":
                    ThumpX3 = numX;
                    ThumpY3 = numY;
                    SetThumbNums(3);
                    break;
                case "thump4":
                    ThumpY4 = numY;
                    SetThumbNums(4);
                    break;
                default:
                    break;
            }
            IsWaitSetNum = false;
        }

        public void SetKneePloyLine()
        {
            /*
         * 值0 点为Knee的1/2；缺陷：未创建坐标范围值[-90,24]判断，<0时，X1Point0 差值为 (ThumpX1-(-90)) /2 导致向左扩大,出图形丢失
         * */
            PointCollection pcs = new PointCollection();
            // The curve starts at the bottom-left corner and ends at the bottom-right corner,
            // closing the shape along the bottom edge.
            pcs.Add(new Point(0, canvasHeight));
            Point[] ps =  getKneePoints();
            bool[] ISDraw = new bool[3];
            double t = 0; //贝塞弥细分值
            double Dx= getDistanceX(ps[1].X ,ps[0].X);
            // Walks every pixel column, converts it to a value, and adds a Bezier point only when
            // the value lies inside one of the three knee intervals from getKneePoints. Columns
            // between intervals add nothing, so consecutive knees are joined by straight segments.
            for (int i = 1; i < canvasWidth; i++)
            {
                double x = (double)XToNum(i);
                // t is the pixel distance from the interval's start divided by its pixel width Dx.
                // Dx is computed once, on the first column that enters the interval, as tracked by
                // the ISDraw flags.
                if ((x >= ps[0].X) && (x <= ps[1].X))
                {
                    if (!ISDraw[0])
                    {
                        Dx = getDistanceX(ps[1].X, ps[0].X);
                        
                    }
                    
                    t = getDistanceX(x, ps[0].X) / Dx;

                    // The thumb's own corner is the Bezier control point, so the knee bends toward
                    // it without passing through it.
                    pcs.Add(getBessel2Point(ps[0], new Point(ThumpX1, ThumpY1), ps[1], t));
                    ISDraw[0] = true;
                }

                if ((x >= ps[2].X) && (x <= ps[3].X))
                {
                    if (!ISDraw[1])
                    {
                        Dx = getDistanceX(ps[3].X, ps[2].X);
                    }

                    t = getDistanceX(x, ps[2].X) / Dx;
                    pcs.Add(getBessel2Point(ps[2], new Point(ThumpX2, ThumpX2), ps[3], t));
                    ISDraw[1] = true;
                }

                if ((x >= ps[4].X) && (x <= ps[5].X))
                {
                    if (!ISDraw[2])
                    {
                        Dx = getDistanceX(ps[5].X, ps[4].X);
                    }

                    t = getDistanceX(x, ps[4].X) / Dx;
                    pcs.Add(getBessel2Point(ps[4], new Point(ThumpX3, ThumpX3), ps[5], t));
                    ISDraw[2] = true;
                }
            }
            // The right-edge points use canvasWidth + 1 so the line runs past the edge at ThumpY4
            // level before dropping to the bottom.
            pcs.Add(new Point(canvasWidth + 1, NumToY(ThumpY4)));
            pcs.Add(new Point(canvasWidth + 1, canvasHeight));
            Point_Line = pcs;
        }

        /// <summary>
        /// For each corner, the two knee endpoints are taken on the segments to its neighbours at t
        /// / 2 of their length. The left neighbour of the first corner is -90, and the right end of
        /// the last knee uses 24. Example: ThumpX1 = -60, ThumpX2 = -20, KneeNum = 50 give ps[0].X
        /// = -67.5 and ps[1].X = -50. At KneeNum 100, adjacent knees meet at the segment midpoints.
        /// </summary>
        public Point[] getKneePoints()
        {
            /*t  Knee（0 -100）
             * D 区域范围
             * TD1 bass X1(-90) Y1(-90)
             * TD ...
             * TD4 trebleD Y4(24)
             * 间隔有LIMIT 无需要判断极限
             * P0X=(P1X+ LIMIT _CONST/2)*t ;
             * P0Y=(P1Y + LIMIT_CONST/2)*t+点P1Y
             * */
            double t = KneeNum / 100;
            Point[] ps = new Point[6]; 
            ps[0].X= ThumpX1 - (ThumpX1 + 90) / 2 * t;
            ps[0].Y= ThumpY1 - (ThumpY1 + 90) / 2 * t;
            ps[1].X= (ThumpX2 - ThumpX1) / 2 * t + ThumpX1;
            ps[1].Y= (ThumpX2 - ThumpY1) / 2 * t + ThumpY1;
            ps[2].X= ThumpX2 - (ThumpX2 - ThumpX1) / 2 * t;
            ps[2].Y= ThumpX2 - (ThumpX2 - ThumpY1) / 2 * t;
            ps[3].X= (ThumpX3 - ThumpX2) / 2 * t + ThumpX2;
            ps[3].Y= (ThumpX3 - ThumpX2) / 2 * t + ThumpX2;
            ps[4].X= ThumpX3 - (ThumpX3 - ThumpX2) / 2 * t;
            ps[4].Y= ThumpX3 - (ThumpX3 - ThumpX2) / 2 * t;
            ps[5].X=(24 - ThumpX3) / 2 * t + ThumpX3;
            ps[5].Y= (ThumpY4 - ThumpX3) / 2 * t + ThumpX3;
            return ps;
        }

        /// <summary>
        /// Inputs are in value units and the result is in pixels: the length of the two-segment
        /// path p1 to p2 to p3.
        /// </summary>
        public double getDistanceP3(Point p1, Point p2, Point p3)
        {
            double L1 = getDistanceP2(p1, p2);
            double L2 = getDistanceP2(p2, p3);
            return L1 + L2;
        }

        /// <summary>
        /// Euclidean distance in pixels, built from the per-axis pixel differences.
        /// </summary>
        public double getDistanceP2(Point p1, Point p2)
        {
            return Math.Sqrt(Math.Pow(getDistanceX(p1.X, p2.X), 2) + Math.Pow(getDistanceY(p1.Y, p2.Y), 2));
        }

        public double getDistanceY(double d1, double d2)
        {
            return Math.Abs(NumToY(d1) - NumToY(d2));
        }
        /// <summary>
        /// Absolute pixel difference, so it inherits NumToX's clamping of values below -90.
        /// </summary>
        public double getDistanceX(double d1, double d2)
        {
            return Math.Abs(NumToX(d1) - NumToX(d2));
        }
        public void setStrokColor(System.Windows.Media.Color color)
        {
            // Also applies the same color to plc2, so both use one color.
            this.DEQ_line.Stroke = new System.Windows.Media.SolidColorBrush(color);
            plc2.Color = color;
        }
        //#############################

        public void SetPloyLine()
        {
            // Straight-corner version, used when KneeNum is below 10: bottom-left corner, the
            // three corners, the right edge at ThumpY4, then bottom-right.
            PointCollection pcs = new PointCollection();
            pcs.Add(new Point(0, canvasHeight));
            pcs.Add(new Point(NumToX(ThumpX1), NumToY(ThumpY1)));
            pcs.Add(new Point(NumToX(ThumpX2), NumToY(ThumpX2)));
            pcs.Add(new Point(NumToX(ThumpX3), NumToY(ThumpX3)));
            pcs.Add(new Point(canvasWidth + 1, NumToY(ThumpY4)));
            pcs.Add(new Point(canvasWidth + 1, canvasHeight));
            Point_Line = pcs;
        }

        /// <summary>
        /// Converts the values to canvas offsets. thump4 gets only a Top because its Left is fixed
        /// to the right edge on resize.
        /// </summary>
        public void SetThump()
        {
            Canvas.SetLeft(this.thump1, NumToX(ThumpX1));
            Canvas.SetTop(this.thump1, NumToY(ThumpY1));

            Canvas.SetLeft(this.thump2, NumToX(ThumpX2));
            Canvas.SetTop(this.thump2, NumToY(ThumpX2));

            Canvas.SetLeft(this.thump3, NumToX(ThumpX3));
            Canvas.SetTop(this.thump3, NumToY(ThumpX3));

            Canvas.SetTop(this.thump4, NumToY(ThumpY4));
        }

        //##############

        public void SetThumbNums(int thumbIndex)
        {
            // Enforces ordering by pushing neighbours instead of blocking the moved thumb.
            // Example: with ThumpX1 = -60, moving thumb 2 to ThumpX2 = -70 drags ThumpX1 to -70.
            // Index 0 and index 4 skip these neighbour rules. When this runs outside a drag or
            // callback, with IsWaitSetNum false, each assignment that changes a value re-enters
            // through ThumpDragPropertyChanged.
            switch (thumbIndex)
            {
                case 1:
                    if (ThumpY1 > ThumpY2)
                        ThumpY2 = ThumpY1;
                    if (ThumpY1 > ThumpY3)
                        ThumpY3 = ThumpY1;
                    if (ThumpX1 > ThumpX2)
                        ThumpX2 = ThumpX1;
                    if (ThumpX1 > ThumpX3)
                        ThumpX3 = ThumpX1;
                    break;
                case 2:
                    if (ThumpY2 > ThumpX2 + LimitY_DifferX)
                        ThumpY2 = ThumpX2 + LimitY_DifferX;
                    if (ThumpY2 < ThumpY1)
                        ThumpY1 = ThumpY2;
                    if (ThumpY2 > ThumpY3)
                        ThumpY3 = ThumpY2;

                    if (ThumpX2 < ThumpX1)
                        ThumpX1 = ThumpX2;
                    if (ThumpX2 > ThumpX3)
                        ThumpX3 = ThumpX2;
                    if (ThumpX2 > ThumpY4)
                        ThumpY4 = ThumpX3;
                    break;
                case 3:
                    if (ThumpY3 > ThumpX3 + LimitY_DifferX)
                        ThumpY3 = ThumpX3 + LimitY_DifferX;
                    if (ThumpY3 < ThumpY2)
                        ThumpY2 = ThumpY3;
                    if (ThumpY3 < ThumpY1)
                        ThumpY1 = ThumpY3;

                    if (ThumpX3 < ThumpX2)
                        ThumpX2 = ThumpX3;
                    if (ThumpX3 < ThumpX1)
                        ThumpX1 = ThumpX3;
                    // Pushing the third corner above the right-edge level raises ThumpY4 to match.
                    if (ThumpX3 > ThumpY4)
                        ThumpY4 = ThumpX3;
                    break;
                case 4:
                    break;
                default:
                    break;
            }

            // Applied for every index: no X may exceed ThumpY4. Example: lowering ThumpY4 to -30
            // while ThumpX3 is -20 pulls ThumpX3 down to -30.
            if (ThumpX3 > ThumpY4)
                ThumpX3 = ThumpY4;
            if (ThumpX2 > ThumpY4)
                ThumpX2 = ThumpY4;
            if (ThumpX1 > ThumpY4)
                ThumpX1 = ThumpY4;
            if (KneeNum < 10)
                SetPloyLine();
            else
                SetKneePloyLine();
            SetThump();
        }

        public double NumToX(double num)
        {
            if (num < -90)
            {
                num = -90;
            }
            // Linear map of -90..24 (a span of 114) onto 0..canvasWidth. Values below -90 are
            // clamped, but values above 24 land past the right edge. Example: width 570 and num 0
            // give 90 / 114 * 570 = 450.
            return (num + 90) / 114 * canvasWidth;
        }

        public double NumToY(double num)
        {
            if (num < -90)
            {
                num = -90;
            }
            // Inverted axis: 24 maps to the top and -90 to the bottom. Example: height 456 and num
            // -33 give 57 / 114 * 456 = 228, the middle.
            return (24 - num) / 114 * canvasHeight;
        }

        public double XToNum(double X)
        {
            // Inverse of NumToX without clamping. With canvasWidth still 0, the division gives an
            // infinite or NaN value.
            return X / canvasWidth * 114 - 90;
        }

        public double YToNum(double Y)
        {
            // Inverse of NumToY, also without clamping, so callers must limit the result to the
            // axis range.
            return 24 - (Y / canvasHeight) * 114;
        }

        /// <summary>
        /// 计算贝塞尔曲线2阶曲线上的点
        /// </summary>
        /// <param name="p0">起点坐标</param>
        /// <param name="p1">第二个点坐标</param>
        /// <param name="p2">第三个点坐标,即结束点坐标</param>
        /// <param name="t">当前曲线细分点,start 0.0f -------1.0f end</param>
        /// <returns></returns>
        public Point getBessel2Point(Point p0, Point p1, Point p2, double t)
        {
           // Standard quadratic Bezier evaluated in value units and converted to pixels at the
           // end. At t = 0.5 the weights are 0.25, 0.5 and 0.25; for x values -67.5, -60 and -50
           // the result is -59.375.
           double t1 = Math.Pow(1 - t, 2);
            double x = t1 * p0.X + 2 * t * (1 - t) * p1.X + Math.Pow(t, 2) * p2.X;
            double y = t1 * p0.Y + 2 * t * (1 - t) * p1.Y + Math.Pow(t, 2) * p2.Y;
            return new Point(NumToX(x), NumToY(y));
        }

        //bind class----------

        private static void ThumpDragPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast always matches, because these properties are registered with this control
            // as owner type.
            DEQ_Curve1701 w = obj as DEQ_Curve1701;
            // Returning early here is what keeps assignments made by SetThumbNums or a drag from
            // recursing.
            if (w.IsWaitSetNum)
                return;
            w.IsWaitSetNum = true;
            // The X and Y of the same thumb share one index, so either one applies that thumb's
            // rules. KneeNum uses index 0, which applies only the final caps and the redraw.
            switch (e.Property.Name)
            {
                case "ThumpY1":
                    w.SetThumbNums(1);
                    break;
                case "ThumpY2":
                    w.SetThumbNums(2);
                    break;
                case "ThumpY3":
                    w.SetThumbNums(3);
                    break;
                case "ThumpY4":
                    w.SetThumbNums(4);
                    break;
                case "ThumpX1":
                    w.SetThumbNums(1);
                    break;
                case "ThumpX2":
                    w.SetThumbNums(2);
                    break;
                case "ThumpX3":
                    w.SetThumbNums(3);
                    break;
                case "KneeNum":
                    w.SetThumbNums(0);
                    break;
                default:
                    break;
            }
            w.IsWaitSetNum = false;
        }

    }
}
