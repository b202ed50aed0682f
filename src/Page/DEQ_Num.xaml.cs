/*
 * Draws and edits a piecewise-linear level curve on Canvas2 in a unit space where both axes run
 * from -135 to 21. Three corner points, pointP, pointP1 and pointP2, shape the curve; each can be
 * dragged as a thumb or typed as a number. Every edit is coerced by the dependency-property
 * callbacks, and then setKneePoint54 rebuilds the curve. It samples the curve at 53 positions
 * three units apart, optionally replaces samples near each corner with a quadratic Bézier whose
 * width follows kneeNum, and hands the result to PLtoPC. PLtoPC converts the samples to pixels for
 * point_Line, writes output-minus-input values and the corner coordinates into the shared QuanJu
 * arrays, and increments index. Canvas2_X and Canvas2_Y are pixels per unit and drive every
 * unit-to-pixel conversion, so any conversion before the first resize uses their registered
 * defaults.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// DEQ_Num.xaml 的交互逻辑
    /// </summary>
    public partial class DEQ_Num : UserControl
    {
        /// <summary>
        /// Pixels per unit vertically; the default only holds until Canvas2_SizeChanged replaces it
        /// with ActualHeight/156.
        /// </summary>
        public static readonly DependencyProperty Canvas2_YProperty =
            DependencyProperty.Register("Canvas2_Y", typeof(double), typeof(DEQ_Num), new PropertyMetadata(1.1154));

        public double Canvas2_Y
        {
            get { return (double)GetValue(Canvas2_YProperty); }
            set { SetValue(Canvas2_YProperty, value); }
        }
        /// <summary>
        /// Pixels per unit horizontally; Canvas2_SizeChanged replaces the default with
        /// ActualWidth/156.
        /// </summary>
        public static readonly DependencyProperty Canvas2_XProperty =
            DependencyProperty.Register("Canvas2_X", typeof(double), typeof(DEQ_Num), new PropertyMetadata(1.1346));

        public double Canvas2_X
        {
            get { return (double)GetValue(Canvas2_XProperty); }
            set { SetValue(Canvas2_XProperty, value); }
        }

        /// <summary>
        /// Counter that PLtoPC increments on every rebuild; once it has passed 10000 it restarts at
        /// 1.
        /// </summary>
        public static readonly DependencyProperty indexProperty =
            DependencyProperty.Register("index", typeof(int), typeof(DEQ_Num), new PropertyMetadata(0));

        public int index
        {
            get { return (int)GetValue(indexProperty); }
            set { SetValue(indexProperty, value); }
        }//序列**********************************************
        /// <summary>
        /// Upper limit on every corner's y in unit space. It is applied in both coercion callbacks,
        /// in the drag handlers and in the last curve segment, which ends at (21, maxY).
        /// </summary>
        public static readonly DependencyProperty maxYProperty =
            DependencyProperty.Register("maxY", typeof(double), typeof(DEQ_Num), new PropertyMetadata(21.0));

        public double maxY
        {
            get { return (double)GetValue(maxYProperty); }
            set { SetValue(maxYProperty, value); }
        }//y极限
        /// <summary>
        /// Corner rounding as a percentage: setKneePoint scales half of each adjacent segment by
        /// kneeNum/100, and 0 turns rounding off.
        /// </summary>
        public static readonly DependencyProperty kneeNumProperty =
            DependencyProperty.Register("kneeNum", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0));

        public double kneeNum
        {
            get { return (double)GetValue(kneeNumProperty); }
            set { SetValue(kneeNumProperty, value); }
        }//更改的膝盖数值
        /// <summary>
        /// AttackTime, HoldTime and ReleaseTime are only bound two-way to the Attack, Hold and
        /// Release boxes in bindings; nothing else here reads them.
        /// </summary>
        public static readonly DependencyProperty AttackTimeProperty =
            DependencyProperty.Register("AttackTime", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0));

        public double AttackTime
        {
            get { return (double)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        public static readonly DependencyProperty HoldTimeProperty =
            DependencyProperty.Register("HoldTime", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0));

        public double HoldTime
        {
            get { return (double)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }
        public static readonly DependencyProperty ReleaseTimeProperty =
            DependencyProperty.Register("ReleaseTime", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0));

        public double ReleaseTime
        {
            get { return (double)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }

        #region 线性
       
        //Dependency Property
        public static readonly DependencyProperty point_LineProperty =
             DependencyProperty.Register("point_Line", typeof(PointCollection), typeof(DEQ_Num), new PropertyMetadata(new PointCollection()));

        //CLR Property Wrapper
        public PointCollection point_Line
        {
            // Pixel polyline built by PLtoPC: the 53 curve samples followed by four points that
            // close the outline along the right and bottom edges.
            get { return (PointCollection)GetValue(point_LineProperty); }
            set { SetValue(point_LineProperty, value); }
        }

        #endregion

        #region 中心点

        //Dependency Property
        public static readonly DependencyProperty pointCProperty =
             DependencyProperty.Register("pointC", typeof(Point), typeof(DEQ_Num), new PropertyMetadata(new Point(20, 20), pointCPropertyPropertyChanged));

        //CLR Property Wrapper
        public Point pointC
        {
            // pointC, pointC1 and pointC2 are the pixel positions of the thumbs for pointP,
            // pointP1 and pointP2, using x*=(x+135)*Canvas2_X-7 and y*=(21-y)*Canvas2_Y-7. PLtoPC
            // copies them to Canvas.Left/Top of thump1..3.
            get { return (Point)GetValue(pointCProperty); }
            set { SetValue(pointCProperty, value); }
        }

        //Dependency Property
        public static readonly DependencyProperty pointC1Property =
             DependencyProperty.Register("pointC1", typeof(Point), typeof(DEQ_Num), new PropertyMetadata(new Point(50, 50), pointCPropertyPropertyChanged));

        //CLR Property Wrapper
        public Point pointC1
        {
            get { return (Point)GetValue(pointC1Property); }
            set { SetValue(pointC1Property, value); }
        }

        //Dependency Property
        public static readonly DependencyProperty pointC2Property =
             DependencyProperty.Register("pointC2", typeof(Point), typeof(DEQ_Num), new PropertyMetadata(new Point(0, 0), pointCPropertyPropertyChanged));

        //CLR Property Wrapper
        public Point pointC2
        {
            get { return (Point)GetValue(pointC2Property); }
            set { SetValue(pointC2Property, value); }
        }
        private static void pointCPropertyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Point n_point = (Point)e.NewValue;
            Point o_point = (Point)e.OldValue;
            double cv2x = (double)obj.GetValue(Canvas2_XProperty);
            double cv2y = (double)obj.GetValue(Canvas2_YProperty);
            double p_maxY = (double)obj.GetValue(maxYProperty);
            // Unit coordinates of the raw new position, computed before any clamping, so the y
            // limits below test the unclamped point.
            double xi = (n_point.X + 7) / cv2x - 135;
            double yi = 21 - (n_point.Y + 7) / cv2y;
            // Pixel -7 is unit x -135 and 156*Canvas2_X-7 is unit x 21. For Y, pixel -7 is unit y
            // 21, and nothing bounds the bottom here.
            n_point.X = n_point.X <= -7 ? -7 : n_point.X;
            n_point.X = n_point.X >= cv2x * 156 - 7 ? cv2x * 156 - 7 : n_point.X;
            n_point.Y = n_point.Y <= -7 ? -7 : n_point.Y;
            // Caps y at x+23 and then at maxY by replacing the pixel Y. Both tests use the
            // original yi, so when both trip, the maxY line applied last wins. Example with both
            // scales 2 and maxY 21: pixel (100, 10) gives xi -81.5 and yi 12.5 > -58.5, so Y
            // becomes (21+58.5)*2-7 = 152.
            n_point.Y = yi > xi + 23 ? (21-(xi + 23)) * cv2y - 7 : n_point.Y;
            n_point.Y = yi > p_maxY ? (21-p_maxY) * cv2y - 7 : n_point.Y;
            // Writing back the coerced point re-enters this callback once with it as the new
            // value. Coercing it again yields the same point, and setting a dependency property to
            // its current value raises no further change, so the recursion stops.
            if ((o_point.X != n_point.X) || (o_point.Y != n_point.Y))
            {
                // One callback serves all three thumb properties; the property name picks which
                // one receives the coerced value.
                switch (e.Property.Name)
                {
                    case ("pointC"):
                        obj.SetValue(pointCProperty, n_point);
                        break;
                    case ("pointC1"):
                        obj.SetValue(pointC1Property, n_point);
                        break;
                    case ("pointC2"):
                        obj.SetValue(pointC2Property, n_point);
                        break;
                    default:
                        break;
                }

            }
        }
        #endregion
        #region p点
        //Dependency Property
        public static readonly DependencyProperty pointPProperty =
             DependencyProperty.Register("pointP", typeof(Point), typeof(DEQ_Num), new PropertyMetadata(new Point(-135, -112), pointPPropertyPropertyChanged));

        //CLR Property Wrapper
        public Point pointP
        {
            get { return (Point)GetValue(pointPProperty); }
            set { SetValue(pointPProperty, value); }
        }

        //Dependency Property
        public static readonly DependencyProperty pointP1Property =
             DependencyProperty.Register("pointP1", typeof(Point), typeof(DEQ_Num), new PropertyMetadata(new Point(-135, -112), pointPPropertyPropertyChanged));

        //CLR Property Wrapper
        public Point pointP1
        {
            get { return (Point)GetValue(pointP1Property); }
            set { SetValue(pointP1Property, value); }
        }

        //Dependency Property
        public static readonly DependencyProperty pointP2Property =
             DependencyProperty.Register("pointP2", typeof(Point), typeof(DEQ_Num), new PropertyMetadata(new Point(8, 21), pointPPropertyPropertyChanged));

        //CLR Property Wrapper
        public Point pointP2
        {
            get { return (Point)GetValue(pointP2Property); }
            set { SetValue(pointP2Property, value); }
        }

        /// <summary>
        /// Coerces a corner in unit space, keeps the three corners ordered by x, and moves the
        /// matching thumb.
        /// </summary>
        private static void pointPPropertyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Point o_point = (Point)e.OldValue;
            Point n_point = (Point)e.NewValue;
            double p_maxY = (double)obj.GetValue(maxYProperty);
            Point pointP = (Point)obj.GetValue(pointPProperty);
            Point pointP1 = (Point)obj.GetValue(pointP1Property);
            Point pointP2 = (Point)obj.GetValue(pointP2Property);
            // Clamps both coordinates to -135..21, then y to x+23, then to maxY. These run in
            // sequence on the clamped value, so the lower limit wins; for example (-100, -50)
            // becomes (-100, -77).
            n_point.Y = n_point.Y <= -135 ? -135 : n_point.Y;
            n_point.Y = n_point.Y >= 21 ? 21 : n_point.Y;
            n_point.X = n_point.X <= -135 ? -135 : n_point.X;
            n_point.X = n_point.X >= 21 ? 21 : n_point.X;

            n_point.Y = n_point.Y >= n_point.X + 23 ? n_point.X + 23 : n_point.Y;
            n_point.Y = n_point.Y >= p_maxY ? p_maxY : n_point.Y;


            double cv2x = (double)obj.GetValue(Canvas2_XProperty);
            double cv2y = (double)obj.GetValue(Canvas2_YProperty);
            // pk is the thumb's pixel position for the coerced corner. Setting pointC/C1/C2 to it
            // also passes it through pointCPropertyPropertyChanged.
            Point pk = n_point;
            pk.Y = (21 - n_point.Y) * cv2y - 7;
            pk.X = (n_point.X + 135) * cv2x - 7;
            // Acts only when the coerced point differs from the old value; writing it back ends
            // recursion just as in pointCPropertyPropertyChanged.
            if ((o_point.X != n_point.X) || (o_point.Y != n_point.Y))
            {
                switch (e.Property.Name)
                {
                    // Moving P right past P1 drags P1.X along. The SetValue on pointP1 runs this
                    // callback again for that property, which can in turn push P2. The neighbour
                    // is written first, then this corner, then its thumb.
                    case ("pointP"):
                        pointP1.X = n_point.X > pointP1.X ? n_point.X : pointP1.X;
                        obj.SetValue(pointP1Property, pointP1);
                        obj.SetValue(pointPProperty, n_point);
                        obj.SetValue(pointCProperty, pk);
                        break;
                    case ("pointP1"):
                        pointP.X = n_point.X < pointP.X ? n_point.X : pointP.X;
                        // P2 is pushed to P1.X + 3, one sample step, whereas P is only pulled down
                        // to equal P1.X. For example, P1 moved to x -30 with P2 at -40 sets P2.X
                        // to -27.
                        pointP2.X = n_point.X > pointP2.X ? n_point.X + 3 : pointP2.X;
                        obj.SetValue(pointPProperty, pointP);
                        obj.SetValue(pointP2Property, pointP2);
                        obj.SetValue(pointP1Property, n_point);
                        obj.SetValue(pointC1Property, pk);
                        break;
                    case ("pointP2"):
                        // Moving P2 left past P1 pulls P1.X down to it, which cascades to P
                        // through the pointP1 case.
                        pointP1.X = n_point.X < pointP1.X ? n_point.X : pointP1.X;
                        obj.SetValue(pointP1Property, pointP1);
                        obj.SetValue(pointP2Property, n_point);
                        obj.SetValue(pointC2Property, pk);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region num
        //Dependency Property
        public static readonly DependencyProperty numY1Property =
             DependencyProperty.Register("numY1", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0, ThumpYPropertyChanged));


        public double numY1
        {
            get { return (double)GetValue(numY1Property); }
            set { SetValue(numY1Property, value); }
        }

        //Dependency Property
        public static readonly DependencyProperty numY2Property =
             DependencyProperty.Register("numY2", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0, ThumpYPropertyChanged));


        public double numY2
        {
            get { return (double)GetValue(numY2Property); }
            set { SetValue(numY2Property, value); }
        }

        //Dependency Property
        public static readonly DependencyProperty numY3Property =
             DependencyProperty.Register("numY3", typeof(double), typeof(DEQ_Num), new PropertyMetadata(0.0, ThumpYPropertyChanged));


        public double numY3
        {
            get { return (double)GetValue(numY3Property); }
            set { SetValue(numY3Property, value); }
        }
        private static void ThumpYPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Clamps to -135..21 and rounds to one decimal: 22.37 becomes 21 and -3.46 becomes
            // -3.5.
            double wh = (double)e.NewValue;
            wh = wh >= 21 ? 21 : wh;
            wh = wh < -135 ? -135 : wh;
            wh = Math.Round(wh, 1);
            // The comparison is on the raw values. The rounded write-back re-enters once and then
            // stops, because setting the same value again raises no change.
            if (!e.OldValue.Equals(e.NewValue))
            {
                switch (e.Property.Name)
                {
                    case ("numY1"):
                        obj.SetValue(numY1Property, wh);
                        break;
                    case ("numY2"):
                        obj.SetValue(numY2Property, wh);
                        break;
                    case ("numY3"):
                        obj.SetValue(numY3Property, wh);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        public DEQ_Num()
        {
            this.InitializeComponent();
            // With DataContext set to the control itself, bindings without an explicit source
            // resolve against these properties. bindings() needs the NumY and time boxes that
            // InitializeComponent creates.
            DataContext = this;
            bindings();
        }
        //绑定实时更改数值
        public void bindings()
        {

            // Each binding is two-way with UpdateSourceTrigger.PropertyChanged, so a changed
            // NumericBox value reaches the property immediately; for numY1..3 that runs
            // ThumpYPropertyChanged.
            Binding b1 = new Binding("numY1");
            b1.Source = this;
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumY1.SetBinding(NumericBox.numberProperty, b1);

            Binding b2 = new Binding("numY2");
            b2.Source = this;
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumY2.SetBinding(NumericBox.numberProperty, b2);
            Binding b3 = new Binding("numY3");
            b3.Source = this;
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumY3.SetBinding(NumericBox.numberProperty, b3);

            Binding b4 = new Binding("AttackTime");
            b4.Source = this;
            b4.Mode = BindingMode.TwoWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Attack.SetBinding(NumericBox.numberProperty, b4);

            Binding b5 = new Binding("HoldTime");
            b5.Source = this;
            b5.Mode = BindingMode.TwoWay;
            b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Hold.SetBinding(NumericBox.numberProperty, b5);

            Binding b6 = new Binding("ReleaseTime");
            b6.Source = this;
            b6.Mode = BindingMode.TwoWay;
            b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Release.SetBinding(NumericBox.numberProperty, b6);
        }

        //加载后获得显示图标初始大小
        private void Canvas2_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The 156 units span -135..21 on each axis; for example, a 312-pixel-wide canvas gives
            // Canvas2_X = 2. The curve is redrawn because every pixel position depends on these
            // scales.
            Canvas2_Y = Canvas2.ActualHeight / 156.0;
            Canvas2_X = Canvas2.ActualWidth / 156;
            setKneePoint54();
        }

        #region 曲线设置

        /// <summary>
        /// 计算膝盖点的位置
        /// </summary>
        /// <param name="index">曲线序列</param>
        /// <param name="p">曲线中心点</param>
        /// <returns>点坐标集合</returns>
        public PointCollection setKneePoint(int index, Point p)
        {
            Point pd = new Point();
            Point np = new Point();
            PointCollection lp = new PointCollection();
            double[] pd1 = new double[] { 0, 0, 0 };
            double[] pd2 = new double[] { 0, 0, 0 };
            switch (index)
            {
                // pd is half of the segment from (-135,-135) to P, and np is half of P→P1. Cases 2
                // and 3 apply the same pattern one corner further right, with the last segment
                // ending at (21, maxY).
                case 1:                    
                    pd.X = (pointP.X + 135) / 2;
                    pd.Y = (pointP.Y + 135) / 2;
                    np.X = (pointP1.X - pointP.X) / 2;
                    np.Y = (pointP1.Y - pointP.Y) / 2;
                    break;
                case 2:
                    pd.X = (pointP1.X - pointP.X) / 2;
                    pd.Y = (pointP1.Y - pointP.Y) / 2;
                    np.X = (pointP2.X - pointP1.X) / 2;
                    np.Y = (pointP2.Y - pointP1.Y) / 2;
                    break;
                case 3:
                    pd.X = (pointP2.X - pointP1.X) / 2;
                    pd.Y = (pointP2.Y - pointP1.Y) / 2;
                    np.X = (21 - pointP2.X) / 2;
                    // When P2 is less than 6 units from the right edge by x, the outgoing y extent
                    // is 0, so the third control point keeps P2's y.
                    np.Y = (21 - pointP2.X) < 6 ? 0 : (maxY - pointP2.Y) / 2;
                    break;
                default:
                    break;
            }
            // The three control points are p moved back along its incoming segment by kneeNum% of
            // that segment's half, p itself, and p moved forward along the outgoing one. Example:
            // P (-105,-75) with kneeNum 50 gives pd (15,30), so the first control point is
            // (-112.5,-90).
            pd1[0] = p.X - pd.X * kneeNum / 100;
            pd1[1] = p.X;
            pd1[2] = p.X + np.X * kneeNum / 100;
            pd2[0] = p.Y - pd.Y * kneeNum / 100;
            pd2[1] = p.Y;
            pd2[2] = p.Y + np.Y * kneeNum / 100;
            // Two samples per percent: kneeNum 50 gives n = 100, and t runs 0, 0.01 … 0.99, so the
            // end at t = 1 is never added. For kneeNum 0, n is 0 and null is returned;
            // setKneePoint54 only calls this with a non-zero kneeNum.
            int n = (int)Math.Ceiling(kneeNum * 2);
            for (int i = 0; i < n; i++)
            {
                float t = (float)i / n;
                Point np1 = new Point();
                np1.Y = decas(2, pd2, t);
                np1.X = decas(2, pd1, t);
                lp.Add(np1);
            }
            if (n == 0)
                return null;
            else
                return lp;
        }

        /// <summary>
        /// 设置基础54点坐标，并对应曲线
        /// </summary>
        /// <returns>线坐标集合</returns>
        public PointCollection setPoint54()
        {
            // Samples the linear curve at x = i*3-135 (-135, -132 … 21, 53 points) through
            // (-135,-135), P, P1, P2 and (21, maxY), rounding each y to one decimal.
            PointCollection a = new PointCollection();
            Point p = new Point();
            double pointT = 0;
            for (int i = 0; i < 53; i++)
            {
                int x = i * 3 - 135;
                p.X = x;
                if (x <= pointP.X)
                {
                    // pointT is the number of 3-unit steps the first segment spans. With P =
                    // (-105,-75) it is 10, so each step adds 6 and i = 5 (x -120) gives y -105. It
                    // is forced to 1 when P.X is -135, where only i = 0 reaches this branch and
                    // yields -135.
                    pointT = (pointP.X + 135) / 3;
                    if (pointT == 0)
                        pointT = 1;
                    p.Y = -135 + (pointP.Y + 135) / pointT * i;
                }
                else if (x <= pointP1.X)
                {
                    // pointK counts steps past the segment's start. pointT is never 0 in these
                    // branches, because a zero-width segment has no sample x that reaches its
                    // branch.
                    pointT = (pointP1.X - pointP.X) / 3;
                    double pointK = (p.X - pointP.X) / 3;
                    p.Y = pointP.Y + (pointP1.Y - pointP.Y) / pointT * pointK;
                }
                else if (x <= pointP2.X)
                {
                    pointT = (pointP2.X - pointP1.X) / 3;
                    double pointK = (p.X - pointP1.X) / 3;
                    p.Y = pointP1.Y + (pointP2.Y - pointP1.Y) / pointT * pointK;
                }
                else
                {
                    pointT = (21 - pointP2.X) / 3;
                    double pointK = (p.X - pointP2.X) / 3;
                    p.Y = pointP2.Y + (maxY - pointP2.Y) / pointT * pointK;
                }
                p.Y = Math.Round(p.Y, 1);
                a.Add(p);
            }
            return a;
        }
        /// <summary>
        /// 真实坐标点转显示坐标点
        /// </summary>
        /// <param name="Pct">真实坐标集合</param>
        /// <returns>显示坐标集合</returns>
        public PointCollection PLtoPC(PointCollection Pct)
        {
            PointCollection pct = new PointCollection();
            Point p = new Point();
            for (int get54 = 0; get54 < Pct.Count; get54++)
            {
                Point p1 = Pct[get54];
                // Each KneeValue entry is output minus input, both rounded to one decimal; sample
                // (-120,-105) stores 15. Entry 53 copies entry 52, so the shared array needs at
                // least 54 slots, and Pct is expected to hold 53 points.
                QuanJu.KneeValue[get54] = (float)(Math.Round(p1.Y, 1) - Math.Round(p1.X, 1));
                p.X = (p1.X + 135) * Canvas2_X;
                p.Y = (21 - p1.Y) * Canvas2_Y;
               pct.Add(p);
            }
            QuanJu.KneeValue[53] = QuanJu.KneeValue[52];
            // KneeValue_x holds the three corners interleaved as x, y: P at 0/1, P1 at 2/3 and P2
            // at 4/5.
            QuanJu.KneeValue_x[0] = (float)pointP.X;
            QuanJu.KneeValue_x[2] = (float)pointP1.X;
            QuanJu.KneeValue_x[4] = (float)pointP2.X;
            QuanJu.KneeValue_x[1] = (float)pointP.Y;
            QuanJu.KneeValue_x[3] = (float)pointP1.Y;
            QuanJu.KneeValue_x[5] = (float)pointP2.Y;

            if (index > 10000)
                index = 0;
            index += 1;

            // p still holds the last sample's pixel point. The four added points run right to
            // x=157 at that height, down to the bottom-right corner (added twice), then to the
            // bottom-left, closing the outline below the curve.
            p.X = 157 * Canvas2_X ;//占位点
            p.Y = p.Y;
            pct.Add(p);
            p.X = 157 * Canvas2_X;
            p.Y = 157 * Canvas2_Y;
            pct.Add(p);
            pct.Add(p);
            p.X = 0;
            p.Y = 157 * Canvas2_Y;
            pct.Add(p);

            // The thumbs are placed from pointC..C2, which the corner callbacks keep in step with
            // pointP..P2.
            Canvas.SetLeft(thump1, pointC.X);
            Canvas.SetTop(thump1, pointC.Y);
            Canvas.SetLeft(thump2, pointC1.X);
            Canvas.SetTop(thump2, pointC1.Y);
            Canvas.SetLeft(thump3, pointC2.X);
            Canvas.SetTop(thump3, pointC2.Y);
            return pct;
        }

        /// <summary>
        /// Each drag, text, slider, load and resize handler ends here, so this is the one path from
        /// the corners and kneeNum to the drawn line and the QuanJu values.
        /// </summary>
        public void setKneePoint54()
        {
            Point kPoint = new Point();
            PointCollection p54 = new PointCollection();
            p54 = setPoint54();

            if (kneeNum == 0)
            {
                point_Line = PLtoPC(p54);
            }
            else
            {
                PointCollection kPPoint = setKneePoint(1, pointP);
                PointCollection kPPoint1 = setKneePoint(2, pointP1);
                PointCollection kPPoint2 = setKneePoint(3, pointP2);
                // Half of each segment's x width, scaled by kneeNum%, is the Bézier's x reach on
                // each side of a corner. offectX2 and offectX3 are both the right reach of one
                // corner and the left reach of the next.
                double offectX1 = (pointP.X + 135) / 2 * kneeNum / 100;
                double offectX2 = (pointP1.X - pointP.X) / 2 * kneeNum / 100;
                double offectX3 = (pointP2.X - pointP1.X) / 2 * kneeNum / 100;
                double offectX4 = (21 - pointP2.X) / 2 * kneeNum / 100;
                
                for (int i=0;i<53;i++)
                {
                    int px = i * 3 - 135;
                    // Resetting Y to 0 marks that no Bézier point was found. A sample is replaced
                    // only when Y is non-zero, so a Bézier point at exactly y 0, or a window with
                    // no point far enough right, keeps the linear sample.
                    kPoint.Y = 0;
                    // A sample inside a corner's window takes the first Bézier point whose x is at
                    // or past the sample x, including that point's own x, so spacing there is no
                    // longer exactly 3. Windows are tested in the order P, P1, P2, and where they
                    // overlap the earlier corner wins.
                    if (px >= pointP.X - offectX1 && px <= pointP.X + offectX2)
                    {
                        foreach (Point p in kPPoint)
                        {
                            if (p.X >= px)
                            {
                                kPoint.Y = p.Y;
                                kPoint.X = p.X;
                                break;
                            }
                        }
                    }
                    else if (px >= pointP1.X - offectX2 && px <= pointP1.X + offectX3)
                    {
                        foreach (Point p in kPPoint1)
                        {
                            if (p.X >= px)
                            {
                                kPoint.Y = p.Y;
                                kPoint.X = p.X;
                                break;
                            }
                        }
                    }
                    else if (px >= pointP2.X - offectX3 && px <= pointP2.X + offectX4)
                    {
                        foreach (Point p in kPPoint2)
                        {
                            if (p.X >= px)
                            {
                                kPoint.Y = p.Y;
                                kPoint.X = p.X;
                                break;
                            }
                        }
                    }
                    if (kPoint.Y != 0)
                    {

                        // RemoveAt followed by Insert at i keeps the collection at 53 points in
                        // order.
                        p54.RemoveAt(i);
                        p54.Insert(i, kPoint);
                    }
                }
                point_Line = PLtoPC(p54);
            }
        }

        #endregion   
        /// <summary>
        /// 贝塞儿曲线公式解析
        /// </summary>
        /// <param name="degree">阶数，2次</param>
        /// <param name="coeff">x或者y坐标集合</param>
        /// <param name="t">循环单位值</param>
        /// <returns></returns>
        public double decas(int degree, double[] coeff, double t)
        {
            int i, j;
            double s;
            // The scratch array limits degree to 9.
            double[] pa = new double[10];
            s = 1 - t;
            for (j = 0; j <= degree; j++)
                {
                    pa[j] = coeff[j];
                }
            // De Casteljau evaluation repeatedly blends neighbours with weights 1-t and t until
            // pa[0] remains. For degree 2 this equals (1-t)²a + 2t(1-t)b + t²c; for example,
            // -112.5, -105, -97.5 at t 0.5 give -105.
            for (i = 1; i <= degree; i++)
            {
                for (j = 0; j <= degree - i; j++)
                {
                    pa[j] = s * pa[j] + t * pa[j + 1];
                }
            }
            return pa[0];
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            UIElement element = e.Source as UIElement;
            // Horizontal movement is snapped to multiples of 3 pixels, rounding away from zero:
            // 1.2 gives 3, 4.6 gives 6 ((int)4.6/3 = 1, plus 1), and -2 gives -3. Under 1 pixel
            // gives 0, and vertical movement is not snapped.
            double ofx = Math.Abs(e.HorizontalChange) >= 1 ? ((int)e.HorizontalChange / 3 + Math.Sign(e.HorizontalChange)) * 3 : 0;
            // Converts the thumb's pixel position plus the move into unit coordinates, the inverse
            // of the mapping used for pointC.
            double x = (Canvas.GetLeft(element) + ofx + 7) / Canvas2_X - 135;
            double y = 21 - (Canvas.GetTop(element) + e.VerticalChange + 7) / Canvas2_Y;
            // The y ≤ x+23 limit uses x before x itself is clamped below.
            y = ((y > x + 23) ? x + 23 : y);
            y = y < -135 ? -135 : y;
            y = y > 21 ? 21 : y;
            y = (y > maxY) ? maxY : y;
            x = x > 21 ? 21 : x;
            x = x < -135 ? -135 : x;
            // numY1 shows y after ThumpYPropertyChanged rounds it. pointP is then coerced by its
            // callback, which also moves the thumb through pointC, and the curve is rebuilt.
            numY1 = y;
            pointP = new Point(x, y);
            setKneePoint54();
        }

        /// <summary>
        /// Same steps as Thumb_DragDelta, feeding numY2 and pointP1.
        /// </summary>
        private void thump2_DragDelta(object sender, DragDeltaEventArgs e)
        {
            UIElement element = e.Source as UIElement;
            double ofx = Math.Abs(e.HorizontalChange) >= 1 ? ((int)e.HorizontalChange / 3 + Math.Sign(e.HorizontalChange)) * 3 : 0;
            double x = (Canvas.GetLeft(element) + ofx + 7) / Canvas2_X - 135;
            double y = 21 - (Canvas.GetTop(element) + e.VerticalChange + 7) / Canvas2_Y;
            y = ((y > x + 23) ? x + 23 : y);
            y = y < -135 ? -135 : y;
            y = y > 21 ? 21 : y;
            y = (y > maxY) ? maxY : y;
            x = x > 21 ? 21 : x;
            x = x < -135 ? -135 : x;
            numY2 = y;
            pointP1 = new Point(x, y);
            setKneePoint54();
        }

        /// <summary>
        /// Same steps as Thumb_DragDelta, feeding numY3 and pointP2.
        /// </summary>
        private void thump3_DragDelta(object sender, DragDeltaEventArgs e)
        {
            UIElement element = e.Source as UIElement;
            double ofx = Math.Abs(e.HorizontalChange) >= 1 ? ((int)e.HorizontalChange / 3 + Math.Sign(e.HorizontalChange)) * 3 : 0;
            double x = (Canvas.GetLeft(element) + ofx + 7) / Canvas2_X - 135;
            double y = 21 - (Canvas.GetTop(element) + e.VerticalChange + 7) / Canvas2_Y;
            y = ((y > x + 23) ? x + 23 : y);
            y = y < -135 ? -135 : y;
            y = y > 21 ? 21 : y;
            y = (y > maxY) ? maxY : y;
            x = x > 21 ? 21 : x;
            x = x < -135 ? -135 : x;
            numY3 = y;
            pointP2 = new Point(x, y);
            setKneePoint54();
        }
     

        private void Knees_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setKneePoint54();
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only the number is capped at maxY; pointP2 keeps its y until something else changes
            // it, while the last segment is redrawn toward the current maxY.
            numY3 = numY3 > maxY ? maxY : numY3;
            setKneePoint54();
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The box's Tag (y1, y2 or y3) selects which corner the typed number moves; the corner
            // keeps its current x.
            TextBox tb = sender as TextBox;
            Point n_point = new Point();
            switch (tb.Tag.ToString())
            {
                case "y1":
                    // A typed y is capped at its corner's x+23 before the corner is replaced. The
                    // other numbers are then pushed so that numY1 ≤ numY2 ≤ numY3, but only the
                    // numbers move, not the neighbouring corners.
                    numY1 = numY1 > pointP.X + 23 ? pointP.X + 23 : numY1;
                    n_point.Y = numY1;
                    n_point.X = pointP.X;
                    pointP = n_point;
                    numY2 = numY1 > numY2 ? numY1 : numY2;
                    break;
                case "y2":
                    numY2 = numY2 > pointP1.X + 23 ? pointP1.X + 23 : numY2;
                    n_point.Y = numY2;
                    n_point.X = pointP1.X;
                    pointP1 = n_point;

                    numY1 = numY1 > numY2 ? numY2 : numY1;
                    numY3 = numY2 > numY3 ? numY2 : numY3;
                    break;
                case "y3":
                    numY3 = numY3 > pointP2.X + 23 ? pointP2.X + 23 : numY3;
                    // y3 is also capped at maxY.
                    numY3 = numY3 >= maxY ? maxY : numY3;
                    n_point.Y = numY3;
                    n_point.X = pointP2.X;
                    pointP2 = n_point;

                    numY2 = numY2 > numY3 ? numY3 : numY2;
                    break;
                default:
                    break;
            }
            setKneePoint54();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setKneePoint54();
        }

        private void Knees_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider sd = sender as Slider;
            // e.Delta / 120 is integer division, so each standard wheel notch (±120) moves the
            // slider by 1 and smaller deltas move nothing. The value is then held within 0..100.
            sd.Value = sd.Value + e.Delta / 120;
            if (sd.Value <= 0)
                sd.Value = 0;
            if (sd.Value >= 100)
                sd.Value = 100;
        }
    }
}
