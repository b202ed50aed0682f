/*
 * Draws an editable level curve on a canvas whose two axes both span the value range -135 to 21.
 * Three draggable thumbs sit inside the plot and a fourth is pinned to the right edge. The thumb
 * coordinates are dependency properties, two-way bound to numeric boxes and, through
 * setdData_band, to a DEQ_OutBand object. A change to any thumb coordinate or to KneeNum, whether
 * it comes from a drag, a box or the bound data, ends in SetThumbNums. That method reorders the
 * values, rebuilds Point_Line (which feeds the polyline DEQ_line) and moves the thumbs. The
 * IsWaitSetNum flag keeps the property callbacks from re-entering SetThumbNums while a drag or
 * SetThumbNums itself is writing values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Variable;
using System.Windows.Markup;
namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// DEQ_Curve.xaml 的交互逻辑
    /// </summary>
    public partial class DEQ_Curve : UserControl
    {
        /// <summary>
        /// Cached pixel size of canvas_bg, written only by the SizeChanged handler. Until that
        /// handler runs, both are zero, so NumToX and NumToY map every value to 0.
        /// </summary>
        double canvasWidth, canvasHeight;
        /// <summary>
        /// Tracks the grid lines this control has added, so a resize can remove exactly those and
        /// leave the thumbs and the polyline on the canvas.
        /// </summary>
        private readonly List<Line> gridLines = new List<Line>();
        /// <summary>
        /// Pixel points of the curve, bound one-way to DEQ_line.Points in bindings. Each redraw
        /// assigns a new collection rather than editing this one, so the binding sees a property
        /// change.
        /// </summary>
        public static readonly DependencyProperty Point_LineProperty = DependencyProperty.Register("Point_Line", typeof(PointCollection), typeof(DEQ_Curve), new PropertyMetadata(new PointCollection()));

        public PointCollection Point_Line
        {
            get { return (PointCollection)GetValue(Point_LineProperty); }
            set { SetValue(Point_LineProperty, value); }
        }


        /// <summary>
        /// Each thumb coordinate below is stored in axis units (-135 to 21), not pixels. All of
        /// them share ThumpDragPropertyChanged, so any change to one can redraw the curve.
        /// </summary>
        public static readonly DependencyProperty ThumpY1Property =
                        DependencyProperty.Register("ThumpY1", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(-135.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpY1
        {
            set { SetValue(ThumpY1Property, value); }
            get { return (double)GetValue(ThumpY1Property); }
        }

        public static readonly DependencyProperty ThumpY2Property =
                        DependencyProperty.Register("ThumpY2", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(-80.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpY2
        {
            set { SetValue(ThumpY2Property, value); }
            get { return (double)GetValue(ThumpY2Property); }
        }

        public static readonly DependencyProperty ThumpY3Property =
                        DependencyProperty.Register("ThumpY3", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(-20.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpY3
        {
            set { SetValue(ThumpY3Property, value); }
            get { return (double)GetValue(ThumpY3Property); }
        }

        public static readonly DependencyProperty ThumpY4Property =
                        DependencyProperty.Register("ThumpY4", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(21.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpY4
        {
            set { SetValue(ThumpY4Property, value); }
            get { return (double)GetValue(ThumpY4Property); }
        }

        public static readonly DependencyProperty ThumpX1Property =
                        DependencyProperty.Register("ThumpX1", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(-135.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpX1
        {
            set { SetValue(ThumpX1Property, value); }
            get { return (double)GetValue(ThumpX1Property); }
        }

        public static readonly DependencyProperty ThumpX2Property =
                        DependencyProperty.Register("ThumpX2", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(-80.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpX2
        {
            set { SetValue(ThumpX2Property, value); }
            get { return (double)GetValue(ThumpX2Property); }
        }

        public static readonly DependencyProperty ThumpX3Property =
                        DependencyProperty.Register("ThumpX3", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(-20.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double ThumpX3
        {
            set { SetValue(ThumpX3Property, value); }
            get { return (double)GetValue(ThumpX3Property); }
        }

        /// <summary>
        /// Knee rounding as a percentage. It is divided by 100 in getKneePoints, and values below
        /// 10 draw straight segments instead of curves.
        /// </summary>
        public static readonly DependencyProperty KneeNumProperty =
                        DependencyProperty.Register("KneeNum", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(0.0, new PropertyChangedCallback(ThumpDragPropertyChanged)));
        public double KneeNum
        {
            set { SetValue(KneeNumProperty, value); }
            get { return (double)GetValue(KneeNumProperty); }
        }
        /// <summary>
        /// The three time properties have no change callback, so setting them never redraws the
        /// curve; they only relay values between the numeric boxes and the bound data.
        /// </summary>
        public static readonly DependencyProperty AttackTimeProperty =
                        DependencyProperty.Register("AttackTime", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(0.0));
        public double AttackTime
        {
            set { SetValue(AttackTimeProperty, value); }
            get { return (double)GetValue(AttackTimeProperty); }
        }

        public static readonly DependencyProperty HoldTimeProperty =
                        DependencyProperty.Register("HoldTime", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(0.0));
        public double HoldTime
        {
            set { SetValue(HoldTimeProperty, value); }
            get { return (double)GetValue(HoldTimeProperty); }
        }

        public static readonly DependencyProperty ReleaseTimeProperty =
                        DependencyProperty.Register("ReleaseTime", typeof(double), typeof(DEQ_Curve), new PropertyMetadata(0.0));
        public double ReleaseTime
        {
            set { SetValue(ReleaseTimeProperty, value); }
            get { return (double)GetValue(ReleaseTimeProperty); }
        }
        public DEQ_Curve()
        {
            InitializeComponent();
            // Bindings are set after InitializeComponent because they reference the named
            // NumericBox and polyline elements that it creates.
            bindings();
        }


        /// <summary>
        /// Links every numeric box to its property. There is no X box for the fourth thumb because
        /// its X is always the right edge of the plot.
        /// </summary>
        public void bindings()
        {
            setNumericBoxBinding(NB_Knee, "KneeNum");
            setNumericBoxBinding(NB_Attack, "AttackTime");
            setNumericBoxBinding(NB_Hold, "HoldTime");
            setNumericBoxBinding(NB_Release, "ReleaseTime");

            setNumericBoxBinding(NumBX1, "ThumpX1");
            setNumericBoxBinding(NumBY1, "ThumpY1");

            setNumericBoxBinding(NumBX2, "ThumpX2");
            setNumericBoxBinding(NumBY2, "ThumpY2");

            setNumericBoxBinding(NumBX3, "ThumpX3");
            setNumericBoxBinding(NumBY3, "ThumpY3");

            setNumericBoxBinding(NumBY4, "ThumpY4");

            Binding myBinding = new Binding("Point_Line") { Source = this, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            DEQ_line.SetBinding(Polyline.PointsProperty, myBinding);

        }
        public void setNumericBoxBinding(Page.NumericBox nbox, String name)
        {
            // TwoWay with PropertyChanged pushes each box edit into this control at once, and the
            // property callback then redraws the curve.
            Binding binAttack = new Binding(name) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            nbox.SetBinding(Page.NumericBox.numberProperty, binAttack);
        }
        /// <summary>
        /// Makes this control the binding target of a DEQ_OutBand, with P1Value to P3Value feeding
        /// ThumpX1 to ThumpX3, P4Value feeding ThumpY4, and Knee feeding KneeNum. The 50 ms Delay
        /// only throttles writes back to the data object. With no data object set it returns early,
        /// and any earlier bindings stay in place.
        /// </summary>
        public void BinDEQData_Band()
        {
            if (deqData_band == null) return;
            Binding binding = new Binding("AttackTime") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(AttackTimeProperty, binding);
            binding = new Binding("HoldTime") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(HoldTimeProperty, binding);

            binding = new Binding("ReleaseTime") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(ReleaseTimeProperty, binding);

            binding = new Binding("Knee") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(KneeNumProperty, binding);

            binding = new Binding("P1Value") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(ThumpX1Property, binding);

            binding = new Binding("P2Value") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(ThumpX2Property, binding);

            binding = new Binding("P3Value") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(ThumpX3Property, binding);

            binding = new Binding("P4Value") { Source = deqData_band, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Delay = 50 };
            this.SetBinding(ThumpY4Property, binding);
        }

        /// <summary>
        /// Data object for the current band. It must be stored before BinDEQData_Band runs, since
        /// that method reads this field.
        /// </summary>
        DEQ_OutBand deqData_band;
        public void setdData_band(DEQ_OutBand data)
        {
            this.deqData_band = data;
            this.BinDEQData_Band();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// Rebuilds the background grid whenever the canvas is resized. Old lines are removed first
        /// so they don't pile up. Then one horizontal and one vertical line are drawn for each
        /// inner scale value, 0 through -120, which gives 14 lines. The end values 21 and -135 are
        /// skipped because they fall on the canvas edges.
        /// </summary>
        private void canvasbg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.canvasHeight = canvas_bg.ActualHeight;
            this.canvasWidth = canvas_bg.ActualWidth;
            //刻度
            Double[] scale = new Double[] { 21, 0, -20, -40, -60, -80, -100, -120, -135 };
            foreach (Line oldLine in gridLines) canvas_bg.Children.Remove(oldLine);
            gridLines.Clear();
            for (int i = 1; i < scale.Length - 1; i++)
            {
                //LevelX
                Line line = new Line();
                line.Opacity = 0.5;
                line.SnapsToDevicePixels = true;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = 0;
                line.X2 = canvasWidth;
                line.Y1 = NumToY(scale[i]);
                line.Y2 = line.Y1;
                canvas_bg.Children.Add(line);
                gridLines.Add(line);



                //LevelY
                Line lineY = new Line();
                lineY.Opacity = 0.5;
                lineY.SnapsToDevicePixels = true;
                lineY.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                lineY.Y1 = 0;
                lineY.Y2 = canvasHeight;
                lineY.X1 = NumToX(scale[i]);
                lineY.X2 = lineY.X1;
                canvas_bg.Children.Add(lineY);
                gridLines.Add(lineY);



            }

            // Pins the fourth thumb to the right edge, so Thumb_DragDelta only ever changes its Y.
            Canvas.SetLeft(thump4, canvasWidth);

            // Index 0 applies no per-thumb ordering, only the clamp of X values against ThumpY4,
            // then redraws the curve and thumbs with the new pixel scale.
            SetThumbNums(0);
        }
        /// <summary>
        /// Evaluates a Bézier polynomial at t by repeated linear interpolation, narrowing the
        /// working array by one entry per pass. degree must be at most 9 (the array holds 10
        /// entries) and coeff must hold degree+1 values. Example: degree 1, coeff {0, 10}, t = 0.3
        /// gives 0.7*0 + 0.3*10 = 3.
        /// </summary>
        public double decas(int degree, double[] coeff, double t)
        {
            int i, j;
            double mt;
            double[] swap_area = new double[10];
            mt = 1 - t;
            for (j = 0; j <= degree; j++)
            {
                swap_area[j] = coeff[j];
            }
            for (i = 1; i <= degree; i++)
            {
                for (j = 0; j <= degree - i; j++)
                {
                    swap_area[j] = mt * swap_area[j] + t * swap_area[j + 1];
                }
            }


            return swap_area[0];
        }
        /// <summary>
        /// True while values are being written by a drag or by SetThumbNums.
        /// ThumpDragPropertyChanged checks it, so those writes don't start a nested SetThumbNums.
        /// </summary>
        Boolean IsWaitSetNum = false;
        /// <summary>
        /// SetThumbNums caps each inner thumb's Y at its X plus 23. Example: with ThumpX1 = -60,
        /// ThumpY1 is capped at -37.
        /// </summary>
        double LimitY_DifferX = 20 + 3;
        /// <summary>
        /// Turns the thumb's new pixel position into axis values rounded to two decimals and
        /// clamped to -135..21. The thumb itself is not moved here; SetThumbNums moves it later
        /// through SetThump. Setting the flag first stops each property setter from redrawing on
        /// its own, so the redraw runs once through the explicit SetThumbNums call.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            this.IsWaitSetNum = true;
            Thumb thumb = e.Source as Thumb;
            double resultX = Canvas.GetLeft(thumb) + e.HorizontalChange;
            double resultY = Canvas.GetTop(thumb) + e.VerticalChange;
            double dX = Math.Round(XToNum(resultX), 2);
            double dY = Math.Round(YToNum(resultY), 2);
            if (dX > 21)
                dX = 21;
            else if (dX < -135)
                dX = -135;
            if (dY > 21)
                dY = 21;
            else if (dY < -135)
                dY = -135;
            switch (thumb.Name)
            {
                case "thump1":
                    this.ThumpX1 = dX;
                    SetThumbNums(1);
                    break;
                case "thump2":
                    this.ThumpX2 = dX;
                    this.ThumpY2 = dY;
                    SetThumbNums(2);
                    break;
                case "thump3":
                    this.ThumpX3 = dX;
                    this.ThumpY3 = dY;
                    SetThumbNums(3);
                    break;
                case "thump4":
                    // The fourth thumb only takes a Y value because it stays on the right edge.
                    this.ThumpY4 = dY;
                    SetThumbNums(4);
                    break;
            }
            this.IsWaitSetNum = false;
        }
        /// <summary>
        /// Builds the curve with rounded corners. It walks each pixel column from 1 to
        /// canvasWidth-1 and converts the column to an axis value. When that value lies inside one
        /// of three knee spans (points 0-1, 2-3 and 4-5 from getKneePoints), it adds a quadratic
        /// Bézier point. Each span uses a thumb position as its control point, and t is the pixel
        /// distance from the span start divided by the span width. Columns outside every span add
        /// no point, so the polyline joins the span ends with straight lines.
        /// </summary>
        public void SetKneePloyLine()
        {
            PointCollection point = new PointCollection();
            point.Add(new Point(0, canvasHeight));
            Point[] kneePoints = getKneePoints();
            Boolean[] isset = new Boolean[3];
            double t = 0;
            double width = getDistanceX(kneePoints[1].X, kneePoints[0].X);
            for (int i = 1; i < canvasWidth; i++)
            {
                double d = XToNum(i);
                if (d >= kneePoints[0].X && d <= kneePoints[1].X)
                {
                    // The span width is taken once, on the first column that falls inside the
                    // span, and is reused for the rest of that span.
                    if (!isset[0])
                    {
                        width = getDistanceX(kneePoints[1].X, kneePoints[0].X);
                    }

                    t = getDistanceX(d, kneePoints[0].X) / width;
                    point.Add(getBessel2Point(kneePoints[0], new Point(ThumpX1, ThumpY1), kneePoints[1], t));
                    isset[0] = true;
                }
                if (d >= kneePoints[2].X && d <= kneePoints[3].X)
                {
                    if (!isset[1])
                    {
                        width = getDistanceX(kneePoints[3].X, kneePoints[2].X);
                    }
                    t = getDistanceX(d, kneePoints[2].X) / width;
                    point.Add(getBessel2Point(kneePoints[2], new Point(ThumpX2, ThumpX2), kneePoints[3], t));
                    isset[1] = true;
                }
                if (d >= kneePoints[4].X && d <= kneePoints[5].X)
                {
                    if (!isset[2])
                    {
                        width = getDistanceX(kneePoints[5].X, kneePoints[4].X);
                    }

                    t = getDistanceX(d, kneePoints[4].X) / width;
                    point.Add(getBessel2Point(kneePoints[4], new Point(ThumpX3, ThumpX3), kneePoints[5], t));
                    isset[2] = true;
                }
            }

            // Closes the shape by going one pixel past the right edge at the fourth thumb's level,
            // then down to the bottom-right corner, just as the path started at the bottom-left
            // corner.
            point.Add(new Point(canvasWidth + 1, NumToY(ThumpY4)));
            point.Add(new Point(canvasWidth + 1, canvasHeight));
            Point_Line = point;
        }
        /// <summary>
        /// Places knee points in axis units on each side of every inner thumb. With i =
        /// KneeNum/100, each point lies i/2 of the way from the thumb toward its neighbour, or
        /// toward -135 and 21 at the ends. Example for X: ThumpX1 = -80 and KneeNum = 50 give
        /// points[0].X = -80 - 55/2*0.5 = -93.75.
        /// </summary>
        public Point[] getKneePoints()
        {
            double i = this.KneeNum / 100;
            Point[] points = new Point[6];
            points[0].X = ThumpX1 - (ThumpX1 - (-135)) / 2 * i;
            points[0].Y = ThumpY1 - (ThumpY1 - (-135)) / 2 * i;

            points[1].X = (ThumpX2 - ThumpX1) / 2 * i + ThumpX1;
            points[1].Y = (ThumpX2 - ThumpY1) / 2 * i + ThumpY1;

            points[2].X = ThumpX2 - (ThumpX2 - ThumpX1) / 2 * i;
            points[2].Y = ThumpX2 - (ThumpX2 - ThumpY1) / 2 * i;

            points[3].X = (ThumpX3 - ThumpX2) / 2 * i + ThumpX2;
            points[3].Y = (ThumpX3 - ThumpX2) / 2 * i + ThumpX2;

            points[4].X = ThumpX3 - (ThumpX3 - ThumpX2) / 2 * i;
            points[4].Y = ThumpX3 - (ThumpX3 - ThumpX2) / 2 * i;

            points[5].X = (21 - ThumpX3) / 2 * i + ThumpX3;
            points[5].Y = (ThumpY4 - ThumpX3) / 2 * i + ThumpX3;
            return points;
        }
        /// <summary>
        /// Length of the two-segment path p1-p2-p3 in pixels, with the points given in axis units.
        /// </summary>
        public double getDistanceP3(Point p1, Point p2, Point p3)
        {
            double L1 = getDistanceP2(p1, p2);
            double L2 = getDistanceP2(p2, p3);
            return L1 + L2;
        }
        /// <summary>
        /// Straight-line pixel distance between two points given in axis units, found by mapping
        /// each axis to pixels and applying Pythagoras.
        /// </summary>
        public double getDistanceP2(Point p1, Point p2)
        {
            double W = getDistanceX(p1.X, p2.X);
            double H = getDistanceY(p1.Y, p2.Y);
            return Math.Sqrt(Math.Pow(W, 2) + Math.Pow(H, 2));
        }
        public double getDistanceY(double d1, double d2)
        {
            return Math.Abs(NumToY(d1) - NumToY(d2));
        }
        public double getDistanceX(double d1, double d2)
        {
            // Example: on a 312-pixel-wide canvas, values -135 and -57 map to 0 and 156, so the
            // result is 156.
            return Math.Abs(NumToX(d1) - NumToX(d2));
        }
        public void setStrokColor(Color color)
        {
            // Colours the curve stroke and plc2 with the same colour so they stay matched.
            this.DEQ_line.Stroke = new SolidColorBrush(color);
            this.plc2.Color = color;

        }
        /// <summary>
        /// Draws straight segments from the bottom-left corner through the inner thumbs to the
        /// right edge at ThumpY4, then down to the bottom-right corner. SetThumbNums uses this path
        /// when KneeNum is below 10.
        /// </summary>
        public void SetPloyLine()
        {
            PointCollection point = new PointCollection();
            point.Add(new Point(0, canvasHeight));

            point.Add(new Point(NumToX(ThumpX1), NumToY(ThumpY1)));
            point.Add(new Point(NumToX(ThumpX2), NumToY(ThumpX2)));
            point.Add(new Point(NumToX(ThumpX3), NumToY(ThumpX3)));

            point.Add(new Point(canvasWidth + 1, NumToY(ThumpY4)));
            point.Add(new Point(canvasWidth + 1, canvasHeight));
            Point_Line = point;
        }
        /// <summary>
        /// Moves the thumbs to the pixel positions of their values. The fourth thumb only has its
        /// Top set, since its Left is pinned in the SizeChanged handler.
        /// </summary>
        public void SetThump()
        {
            Canvas.SetLeft(thump1, NumToX(ThumpX1));
            Canvas.SetTop(thump1, NumToY(ThumpY1));

            Canvas.SetLeft(thump2, NumToX(ThumpX2));
            Canvas.SetTop(thump2, NumToY(ThumpX2));

            Canvas.SetLeft(thump3, NumToX(ThumpX3));
            Canvas.SetTop(thump3, NumToY(ThumpX3));

            Canvas.SetTop(thump4, NumToY(ThumpY4));
        }
        /// <summary>
        /// Reconciles the values after the given thumb changes, redraws the curve and repositions
        /// the thumbs. Cases 1 to 3 cap the moved thumb's Y at its X plus 23 and push the other
        /// inner thumbs so that X and Y stay non-decreasing from thumb 1 to thumb 3. Example:
        /// dragging thumb 1 to X = -50 while ThumpX2 is -80 raises ThumpX2 to -50. Each assignment
        /// fires the property callback, and it is the IsWaitSetNum flag set by the callers that
        /// prevents recursion.
        /// </summary>
        public void SetThumbNums(int thumbIndex)
        {
            switch (thumbIndex)
            {
                case 1:
                    if (ThumpY1 > ThumpX1 + LimitY_DifferX) ThumpY1 = ThumpX1 + LimitY_DifferX;
                    if (ThumpY1 > ThumpY2) ThumpY2 = ThumpY1;
                    if (ThumpY1 > ThumpY3) ThumpY3 = ThumpY1;
                    if (ThumpX1 > ThumpX2) ThumpX2 = ThumpX1;
                    if (ThumpX1 > ThumpX3) ThumpX3 = ThumpX1;
                    break;
                case 2:
                    if (ThumpY2 > ThumpX2 + LimitY_DifferX) ThumpY2 = ThumpX2 + LimitY_DifferX;
                    if (ThumpY2 < ThumpY1) ThumpY1 = ThumpY2;
                    if (ThumpY2 > ThumpY3) ThumpY3 = ThumpY2;
                    if (ThumpX2 < ThumpX1) ThumpX1 = ThumpX2;
                    if (ThumpX2 > ThumpX3) ThumpX3 = ThumpX2;
                    if (ThumpX2 > ThumpY4) ThumpY4 = ThumpX3;
                    break;
                case 3:
                    if (ThumpY3 > ThumpX3 + LimitY_DifferX) ThumpY3 = ThumpX3 + LimitY_DifferX;
                    if (ThumpY3 < ThumpY2) ThumpY2 = ThumpY3;
                    if (ThumpY3 < ThumpY1) ThumpY1 = ThumpY3;
                    if (ThumpX3 < ThumpX2) ThumpX2 = ThumpX3;
                    if (ThumpX3 < ThumpX1) ThumpX1 = ThumpX3;
                    if (ThumpX3 > ThumpY4) ThumpY4 = ThumpX3;
                    break;
                case 4:
                    break;
            }

            // Whatever thumb moved, no inner X may pass ThumpY4. This also runs for index 0 and 4,
            // which is how a resize or a fourth-thumb drag pulls the inner thumbs back.
            if (ThumpX3 > ThumpY4) ThumpX3 = ThumpY4;
            if (ThumpX2 > ThumpY4) ThumpX2 = ThumpY4;
            if (ThumpX1 > ThumpY4) ThumpX1 = ThumpY4;
            if (KneeNum < 10)
            {
                SetPloyLine();
            }
            else
            {
                SetKneePloyLine();
            }

            SetThump();
        }
        /// <summary>
        /// Shared change callback for the thumb coordinates and KneeNum. The ThumpY4Changed event
        /// is raised on every ThumpY4 change, even nested ones, because it is raised before the
        /// flag is checked. The flag is set before SetThumbNums so that the values it writes don't
        /// call back into it, and it is cleared afterwards so the next outside change is handled.
        /// </summary>
        private static void ThumpDragPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DEQ_Curve da = obj as DEQ_Curve;
            if(e.Property.Name.Equals("ThumpY4"))
            {
                da.Raise_ThumpY4ChangedEvent(da);
            }
            if (!da.IsWaitSetNum)
            {
                da.IsWaitSetNum = true;
                switch (e.Property.Name)
                {
                    case "ThumpY1":
                        da.SetThumbNums(1);
                        break;
                    case "ThumpY2":
                        da.SetThumbNums(2);
                        break;
                    case "ThumpY3":
                        da.SetThumbNums(3);
                        break;
                    case "ThumpY4":
                        da.SetThumbNums(4);
                        break;
                    case "ThumpX1":
                        da.SetThumbNums(1);
                        break;
                    case "ThumpX2":
                        da.SetThumbNums(2);
                        break;
                    case "ThumpX3":
                        da.SetThumbNums(3);
                        break;
                    case "KneeNum":
                        da.SetThumbNums(0);
                        break;
                }
                da.IsWaitSetNum = false;
            }
        }
        /// <summary>
        /// Maps an axis value to a horizontal pixel: -135 is the left edge and 21 the right edge, a
        /// span of 156. Example: width 312 and value -57 give 78/156*312 = 156.
        /// </summary>
        public double NumToX(double num)
        {
            return (num + 135) / 156 * canvasWidth;
        }
        /// <summary>
        /// Maps an axis value to a vertical pixel with the axis inverted, so 21 is the top and -135
        /// the bottom. Example: height 156 and value 0 give 21.
        /// </summary>
        public double NumToY(double num)
        {
            return (21 - num) / 156 * canvasHeight;
        }
        /// <summary>
        /// Inverse of NumToX. It divides by canvasWidth, so it needs the size from the SizeChanged
        /// handler.
        /// </summary>
        public double XToNum(double X)
        {
            return X / canvasWidth * 156 - 135;
        }
        /// <summary>
        /// Inverse of NumToY. Example: height 156 and Y = 21 give 21 - 21 = 0.
        /// </summary>
        public double YToNum(double Y)
        {
            return 21 - Y / canvasHeight * 156;
        }
        /// <summary>
        /// Quadratic Bézier point at t, computed in axis units and then mapped to pixels. Example:
        /// t = 0.5 weights p0, p1 and p2 by 0.25, 0.5 and 0.25.
        /// </summary>
        public Point getBessel2Point(Point p0, Point p1, Point p2, double t)
        {
            double ttr = Math.Pow(1 - t, 2);
            double x = ttr * p0.X + (2 * t * (1 - t)) * p1.X + t * t * p2.X;
            double y = ttr * p0.Y + (2 * t * (1 - t)) * p1.Y + t * t * p2.Y;
            return new Point(NumToX(x), NumToY(y));
        }


        public event RoutedEventHandler ThumpY4Changed
        {
            add { this.AddHandler(DEQ_Curve.ThumpY4ChangedEvent, value); }
            remove { this.RemoveHandler(DEQ_Curve.ThumpY4ChangedEvent, value); }
        }
        /// <summary>
        /// Bubbling routed event, so a parent element can handle ThumpY4Changed without holding a
        /// reference to this control.
        /// </summary>
        public static readonly RoutedEvent ThumpY4ChangedEvent = EventManager.RegisterRoutedEvent("ThumpY4Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DEQ_Curve));
        private void Raise_ThumpY4ChangedEvent(object Soure)
        {
            RoutedEventArgs newArgs = new RoutedEventArgs(DEQ_Curve.ThumpY4ChangedEvent, Soure);
            RaiseEvent(newArgs);
        }
    }
}
