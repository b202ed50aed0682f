/*
 * Draws an editable curve on a canvas whose two axes both span -135 to 21, and keeps it in step
 * with one of four bands of a DEQ_Out object. Values reach the dependency properties through
 * two-way bindings, both from the numeric boxes and from the selected band's properties. Each
 * change runs ThumpDragPropertyChanged, which calls SetThumbNums to apply the ordering limits,
 * rebuild Point_Line and move the thumbs. Dragging a thumb turns its canvas position back into
 * numbers with XToNum and YToNum. IsWaitSetNum is the shared flag that keeps property writes made
 * during that work from re-entering the callback. Pixel positions stay at zero until
 * canvasbg_SizeChanged has recorded the canvas size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// DEQ_Curve_MIDARA.xaml 的交互逻辑
    /// </summary>
    public partial class DEQ_Curve_MIDARA : UserControl
    {
        public DEQ_Curve_MIDARA()
        {
            // InitializeComponent must run first, because bindings() uses the named controls
            // (NB_Knee, NumBX1, DEQ_line and the rest) that it creates; before it, those fields
            // are null.
            InitializeComponent();
            bindings();
        }

        #region Dependency
        /// <summary>
        /// The list of canvas points drawn by DEQ_line. SetPloyLine and SetKneePloyLine replace the
        /// whole collection rather than editing it, so the one-way binding to the polyline sees a
        /// new value each time.
        /// </summary>
        public System.Windows.Media.PointCollection Point_Line
        {
            get { return (System.Windows.Media.PointCollection)GetValue(Point_LineProperty); }
            set { SetValue(Point_LineProperty, value); }
        }
        /// <summary>
        /// Vertical level of the first breakpoint, in the same -135 to 21 units as the axes; it is
        /// set by dragging but is not bound to a band property.
        /// </summary>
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

        /// <summary>
        /// Knee amount as a percentage: getKneePoints divides it by 100, and SetThumbNums only
        /// draws the rounded curve once it reaches 10.
        /// </summary>
        public double KneeNum
        {
            get { return (double)GetValue(KneeNumProperty); }
            set { SetValue(KneeNumProperty, value); }
        }

        /// <summary>
        /// AttackTime, HoldTime and ReleaseTime are only relayed between the numeric boxes and the
        /// band object; nothing in this control reads them.
        /// </summary>
        public double AttackTime
        {
            get { return (double)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        public double HoldTime
        {
            get { return (double)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }

        public double ReleaseTime
        {
            get { return (double)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }

        /// <summary>
        /// The default is one PointCollection created at registration, which an instance shows
        /// until the first redraw assigns its own collection.
        /// </summary>
        public static readonly DependencyProperty Point_LineProperty = DependencyProperty.Register(
         "Point_Line", typeof(System.Windows.Media.PointCollection), typeof(DEQ_Curve_MIDARA), new PropertyMetadata(new System.Windows.Media.PointCollection())
            );
        /// <summary>
        /// The seven breakpoint properties and KneeNum share ThumpDragPropertyChanged. Their
        /// defaults place the points along the diagonal, with -135, -80 and -20 on both axes, and
        /// put the right edge at 21.
        /// </summary>
        public static readonly DependencyProperty ThumpY1Property = DependencyProperty.Register(
            "ThumpY1", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)-135, new PropertyChangedCallback(ThumpDragPropertyChanged))
            );

        public static readonly DependencyProperty ThumpY2Property = DependencyProperty.Register(
        "ThumpY2", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)-80, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        public static readonly DependencyProperty ThumpY3Property = DependencyProperty.Register(
         "ThumpY3", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)-20, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        public static readonly DependencyProperty ThumpY4Property = DependencyProperty.Register(
         "ThumpY4", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)21, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        public static readonly DependencyProperty ThumpX1Property = DependencyProperty.Register(
        "ThumpX1", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)-135, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        public static readonly DependencyProperty ThumpX2Property = DependencyProperty.Register(
        "ThumpX2", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)-80, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        public static readonly DependencyProperty ThumpX3Property = DependencyProperty.Register(
         "ThumpX3", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)-20, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        public static readonly DependencyProperty KneeNumProperty = DependencyProperty.Register(
        "KneeNum", typeof(double), typeof(DEQ_Curve_MIDARA), new PropertyMetadata((double)0, new PropertyChangedCallback(ThumpDragPropertyChanged))
        );

        /// <summary>
        /// Registered without metadata, so these three properties start at 0.0 and trigger no
        /// redraw when they change.
        /// </summary>
        public static readonly DependencyProperty AttackTimeProperty = DependencyProperty.Register(
        "AttackTime", typeof(double), typeof(DEQ_Curve_MIDARA)
        );

        public static readonly DependencyProperty HoldTimeProperty = DependencyProperty.Register(
        "HoldTime", typeof(double), typeof(DEQ_Curve_MIDARA)
        );

        public static readonly DependencyProperty ReleaseTimeProperty = DependencyProperty.Register(
        "ReleaseTime", typeof(double), typeof(DEQ_Curve_MIDARA)
        );

        /// <summary>
        /// Reacts to any change of a breakpoint or knee value. A change to ThumpY4 raises
        /// ThumpY4Changed before the IsWaitSetNum check, so that event fires even for writes made
        /// during a drag or a SetThumbNums pass. Otherwise the flag is set, SetThumbNums runs for
        /// the thumb that owns the property (KneeNum uses index 0, which applies only the shared
        /// limits and the redraw), and the flag is cleared. While the flag is set, property writes
        /// inside SetThumbNums come back here and return at once instead of recursing.
        /// </summary>
        private static void ThumpDragPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DEQ_Curve_MIDARA dc = obj as DEQ_Curve_MIDARA;
            if (e.Property.Name.Equals("ThumpY4"))
            {
                dc.Raise_ThumpY4ChangedEvent(dc);
            }

            // Set by Thumb_DragDelta and by this method itself, so the writes made there do not
            // each start another limit pass.
            if (dc.IsWaitSetNum) return;
            dc.IsWaitSetNum = true;
            switch (e.Property.Name)
            {
                case "ThumpY1":
                    dc.SetThumbNums(1);
                    break;
                case "ThumpY2":
                    dc.SetThumbNums(2);
                    break;
                case "ThumpY3":
                    dc.SetThumbNums(3);
                    break;
                case "ThumpY4":
                    dc.SetThumbNums(4);
                    break;
                case "ThumpX1":
                    dc.SetThumbNums(1);
                    break;
                case "ThumpX2":
                    dc.SetThumbNums(2);
                    break;
                case "ThumpX3":
                    dc.SetThumbNums(3);
                    break;
                case "KneeNum":
                    dc.SetThumbNums(0);
                    break;
            }
            dc.IsWaitSetNum = false;
        }


        #endregion Dependency
        #region RoutedEvent
        //注册路由事件
        public static readonly RoutedEvent ThumpY4ChangedEvent = EventManager.RegisterRoutedEvent("ThumpY4Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DEQ_Curve_MIDARA));
        /// <summary>
        /// CLR wrapper over the bubbling routed event, so handlers can be attached here or on any
        /// ancestor element.
        /// </summary>
        public event RoutedEventHandler ThumpY4Changed
        {
            add { this.AddHandler(ThumpY4ChangedEvent, value); }
            remove { this.RemoveHandler(ThumpY4ChangedEvent, value); }
        }

        //引发注册的路由事件
        private void Raise_ThumpY4ChangedEvent(object Soure)
        {
            // The source passed in is the control itself, and the event bubbles up from this
            // element.
            RoutedEventArgs args = new RoutedEventArgs(DEQ_Curve_MIDARA.ThumpY4ChangedEvent, Soure);
            this.RaiseEvent(args);
        }
        #endregion RoutedEvent
        /// <summary>
        /// Actual size of canvas_bg, cached on each size change. Both stay 0 until then, so NumToX
        /// and NumToY return 0, and XToNum and YToNum divide by zero.
        /// </summary>
        private double canvasWidth, canvasHeight;

        /// <summary>
        /// Largest amount by which a breakpoint's Y may exceed its X. With ThumpX1 = -80, for
        /// example, ThumpY1 is capped at -57.
        /// </summary>
        private double LimitY_DifferX = 23;

        private bool IsWaitSetNum;

        /// <summary>
        /// Keeps the grid lines added to canvas_bg so the next size change can remove exactly these
        /// lines and leave the thumbs and curve in place.
        /// </summary>
        private readonly List<Line> gridLines = new List<Line>();


        /// <summary>
        /// Band shown and edited, from 1 to 4; it is set by Radio_Checked and picks both the band
        /// object and the stroke colour.
        /// </summary>
        int BandNumber = 1;

        上位机控制程序1.Variable.DEQ_OutBand deqData_band;

        上位机控制程序1.Variable.DEQ_Out DEQData;

        #region binding
        /// <summary>
        /// Binds four settings boxes and four point boxes two-way to the matching dependency
        /// properties, and binds DEQ_line's Points one-way to Point_Line. Edits in a box therefore
        /// flow through the property callbacks into the curve.
        /// </summary>
        public void bindings()
        {
            setNumericBoxBinding(NB_Knee, "KneeNum");
            setNumericBoxBinding(NB_Attack, "AttackTime");
            setNumericBoxBinding(NB_Hold, "HoldTime");
            setNumericBoxBinding(NB_Release, "ReleaseTime");
            setNumericBoxBinding(NumBX1, "ThumpX1");
            setNumericBoxBinding(NumBX2, "ThumpX2");
            setNumericBoxBinding(NumBX3, "ThumpX3");
            setNumericBoxBinding(NumBY4, "ThumpY4");
            Binding binding = new Binding("Point_Line");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ_line.SetBinding(System.Windows.Shapes.Polyline.PointsProperty, binding);
        }
        /// <summary>
        /// Two-way binding with PropertyChanged trigger, so every change of the box's number
        /// property is written straight into the named property of this control.
        /// </summary>
        public void setNumericBoxBinding(Page.NumericBox nbox, string name)
        {
            Binding binding = new Binding(name);
            binding.Source = this;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nbox.SetBinding(Page.NumericBox.numberProperty, binding);
        }


        /// <summary>
        /// Entry point for supplying the data object; it keeps the object and at once attaches the
        /// currently selected band.
        /// </summary>
        public void setDEQData(Variable.DEQ_Out data)
        {
            DEQData = data;
            setdData_band();
        }

        /// <summary>
        /// Picks the band object for BandNumber and rebinds the control to it, then recolours the
        /// line and redraws. With no data set yet, it does nothing. A BandNumber outside 1 to 4
        /// leaves the previous band object selected.
        /// </summary>
        public void setdData_band()
        {
            if (DEQData is null) return;
            switch (BandNumber)
            {
                case 1:
                    deqData_band = DEQData.DEQ_Band1;
                    break;
                case 2:
                    deqData_band = DEQData.DEQ_Band2;
                    break;
                case 3:
                    deqData_band = DEQData.DEQ_Band3;
                    break;
                case 4:
                    deqData_band = DEQData.DEQ_Band4;
                    break;

            }
            BinDEQData_Band();
            setStrokColor();
            // Index 0 applies only the shared limits against ThumpY4 and the redraw, so the values
            // just pulled from the new band are drawn without first being pushed toward any one
            // breakpoint.
            SetThumbNums(0);
        }


        /// <summary>
        /// Binds the control's properties as targets to the band object's properties as sources.
        /// Calling SetBinding again replaces the binding to the previously selected band, and the
        /// new source's current values flow in at once, which triggers the property callbacks and
        /// redraws. The 50 ms Delay postpones writes from the control back to the band object, so a
        /// drag updates the band only after changes pause briefly.
        /// </summary>
        public void BinDEQData_Band()
        {
            if (deqData_band is null) return;
            Binding binding_attack = new Binding("AttackTime");
            binding_attack.Source = deqData_band;
            binding_attack.Mode = BindingMode.TwoWay;
            binding_attack.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_attack.Delay = 50;
            SetBinding(AttackTimeProperty, binding_attack);




            Binding binding_Hold = new Binding("HoldTime");
            binding_Hold.Source = deqData_band;
            binding_Hold.Mode = BindingMode.TwoWay;
            binding_Hold.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_Hold.Delay = 50;
            SetBinding(HoldTimeProperty, binding_Hold);



            Binding binding_Release = new Binding("ReleaseTime");
            binding_Release.Source = deqData_band;
            binding_Release.Mode = BindingMode.TwoWay;
            binding_Release.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_Release.Delay = 50;
            SetBinding(ReleaseTimeProperty, binding_Release);





            // The band's Knee property maps to KneeNum here; the band property names differ from
            // the control's.
            Binding binding_Knee = new Binding("Knee");
            binding_Knee.Source = deqData_band;
            binding_Knee.Mode = BindingMode.TwoWay;
            binding_Knee.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_Knee.Delay = 50;
            SetBinding(KneeNumProperty, binding_Knee);





            // P1Value, P2Value and P3Value feed the X of the three breakpoints, and P4Value feeds
            // the right-edge level ThumpY4.
            Binding binding_p1 = new Binding("P1Value");
            binding_p1.Source = deqData_band;
            binding_p1.Mode = BindingMode.TwoWay;
            binding_p1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_p1.Delay = 50;
            SetBinding(ThumpX1Property, binding_p1);



            Binding binding_p2 = new Binding("P2Value");
            binding_p2.Source = deqData_band;
            binding_p2.Mode = BindingMode.TwoWay;
            binding_p2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_p2.Delay = 50;
            SetBinding(ThumpX2Property, binding_p2);





            Binding binding_p3 = new Binding("P3Value");
            binding_p3.Source = deqData_band;
            binding_p3.Mode = BindingMode.TwoWay;
            binding_p3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_p3.Delay = 50;
            SetBinding(ThumpX3Property, binding_p3);


            Binding binding_p4 = new Binding("P4Value");
            binding_p4.Source = deqData_band;
            binding_p4.Mode = BindingMode.TwoWay;
            binding_p4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding_p4.Delay = 50;
            SetBinding(ThumpY4Property, binding_p4);
        }
        #endregion binding
        #region 显示 Control

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Runs on every resize of canvas_bg, including the first layout. It rebuilds the grid and
        /// moves every thumb to match the new size. The old lines are removed first so that
        /// repeated resizes do not pile up duplicate lines.
        /// </summary>
        private void canvasbg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            canvasHeight = canvas_bg.ActualHeight;
            canvasWidth = canvas_bg.ActualWidth;
            // Tick values from top to bottom. The loop skips the first and last entries, 21 and
            // -135, because they fall on the canvas edges. That leaves 7 values and 14 lines, one
            // horizontal and one vertical per value.
            double[] values = { 21, 0, -20, -40, -60, -80, -100, -120, -135 };
            foreach (Line old in gridLines)
                canvas_bg.Children.Remove(old);
            gridLines.Clear();

            for (int i = 1; i < values.Length - 1; i++)
            {
                Line lw = new Line();
                lw.Opacity = 0.5;
                lw.SnapsToDevicePixels = true;
                lw.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                lw.X1 = 0;
                lw.X2 = canvasWidth;

                lw.Y1 = NumToY(values[i]);
                lw.Y2 = lw.Y1;
                canvas_bg.Children.Add(lw);
                gridLines.Add(lw);

                Line lh = new Line();
                lh.Opacity = 0.5;
                lh.SnapsToDevicePixels = true;
                lh.SetResourceReference(Line.StrokeProperty, "DefaultColor");

                lh.Y1 = 0;
                lh.Y2 = canvasHeight;
                lh.X1 = NumToX(values[i]);
                lh.X2 = lh.X1;
                canvas_bg.Children.Add(lh);
                gridLines.Add(lh);
            }

            // The right-edge thumb is pinned to the canvas's right edge; SetThump only changes its
            // top after this.
            Canvas.SetLeft(thump4, canvasWidth);
            SetThumbNums(0);
        }
        #endregion 显示 Control
        #region Radio_选项处理


        /// <summary>
        /// Switches the edited band when a radio button is checked. Checks raised before the
        /// control is loaded are ignored, because the canvas size and data may not be ready yet. A
        /// name not listed keeps the current BandNumber but still rebinds and redraws.
        /// </summary>
        private void Radio_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded) return;
            RadioButton rb = sender as RadioButton;
            switch (rb.Name)
            {
                case "ra_dot0":
                    BandNumber = 1;
                    break;
                case "ra_dot1":
                    BandNumber = 2;
                    break;
                case "ra_dot2":
                    BandNumber = 3;
                    break;
                case "ra_dot3":
                    BandNumber = 4;
                    break;
            }
            setdData_band();
        }
        #endregion Radio_选项处理

        #region 拉动 pont处理
        /// <summary>
        /// Moves a thumb by converting its new canvas position into axis numbers. It takes the
        /// thumb's current left and top plus the drag change, rounds to two decimals and clamps
        /// both values to -135 to 21. For example, on a 312-pixel-wide canvas, left 156 plus a
        /// change of 6 gives 162 / 312 * 156 - 135 = -54. The guard flag keeps the property writes
        /// from each starting their own limit pass; SetThumbNums is then called once for the
        /// dragged thumb.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            IsWaitSetNum = true;
            Thumb thumb = (e.Source as Thumb);
            double tleft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            double ttop = Canvas.GetTop(thumb) + e.VerticalChange;
            double tleftNum = Math.Round(XToNum(tleft), 2);
            double ttopNum = Math.Round(YToNum(ttop), 2);

            if (tleftNum > 21)
                tleftNum = 21;
            else if (tleftNum < -135)
                tleftNum = -135;

            if (ttopNum > 21)
                ttopNum = 21;
            else if (ttopNum < -135)
                ttopNum = -135;



            switch (thumb.Name)
            {
                // The first thumb only takes a new X, and the last thumb only a new Y, since it
                // stays pinned to the right edge.
                case "thump1":
                    ThumpX1 = tleftNum;
                    SetThumbNums(1);
                    break;
                case "thump2":
                    ThumpX2 = tleftNum;
                    ThumpY2 = ttopNum;
                    SetThumbNums(2);
                    break;
                case "thump3":
                    ThumpX3 = tleftNum;
                    ThumpY3 = ttopNum;
                    SetThumbNums(3);
                    break;
                case "thump4":
                    ThumpY4 = ttopNum;
                    SetThumbNums(4);
                    break;
            }
            IsWaitSetNum = false;
        }

        /// <summary>
        /// Builds the rounded curve used when KneeNum is at least 10. It starts at the bottom-left
        /// corner and walks each pixel column from 1 to the width. Any column whose X number falls
        /// inside one of the three spans from getKneePoints gets a point on a quadratic Bezier for
        /// that span. The gaps between spans are bridged by the polyline's straight segments. It
        /// ends at the right edge at ThumpY4 and then the bottom-right corner.
        /// </summary>
        public void SetKneePloyLine()
        {
            PointCollection pc = new PointCollection();
            pc.Add(new Point(0, canvasHeight));

            Point[] points = getKneePoints();

            // One flag per span, so the span's pixel width is measured when the walk first enters
            // it.
            bool[] kis = new bool[3];


            double ux = 0;
            double distancex = getDistanceX(points[1].X, points[0].X);
            for (int ix = 1; ix < canvasWidth; ix++)
            {
                double nunX = XToNum(ix);
                if (nunX >= points[0].X && nunX <= points[1].X)
                {
                    if (!kis[0])
                        distancex = getDistanceX(points[1].X, points[0].X);
                    // t is the pixel distance from the span start divided by the span's pixel
                    // width, so it runs from 0 at the start to 1 at the end.
                    ux = getDistanceX(nunX, points[0].X) / distancex;
                    pc.Add(getBessel2Point(points[0], new Point(ThumpX1, ThumpY1), points[1], ux));
                    kis[0] = true;
                }
                if (nunX >= points[2].X && nunX <= points[3].X)
                {
                    if (!kis[1])
                        distancex = getDistanceX(points[3].X, points[2].X);
                    ux = getDistanceX(nunX, points[2].X) / distancex;
                    pc.Add(getBessel2Point(points[2], new Point(ThumpX2, ThumpX2), points[3], ux));
                    kis[1] = true;
                }
                if (nunX >= points[4].X && nunX <= points[5].X)
                {
                    if (!kis[2])
                        distancex = getDistanceX(points[5].X, points[4].X);
                    ux = getDistanceX(nunX, points[4].X) / distancex;
                    pc.Add(getBessel2Point(points[4], new Point(ThumpX3, ThumpX3), points[5], ux));
                    kis[2] = true;
                }
            }
            pc.Add(new Point(canvasWidth+1, NumToY(ThumpY4)));
            pc.Add(new Point(canvasWidth + 1, canvasHeight));
            Point_Line = pc;
        }
        /// <summary>
        /// Computes the start and end of the rounded span around each breakpoint, as six points in
        /// axis units. kn is KneeNum / 100, and each span reaches kn times half the distance toward
        /// the neighbouring breakpoint or the axis edge. For example, with ThumpX1 = -80 and kn =
        /// 0.5, points[0].X = -80 - 55 / 2 * 0.5 = -93.75. At kn = 1, points[1] and points[2] meet
        /// halfway between the first two breakpoints.
        /// </summary>
        public Point[] getKneePoints()
        {
            double kn = KneeNum / 100;
            Point[] points = new Point[6];
            points[0].X = ThumpX1 - (ThumpX1 + 135) / 2 * kn;
            points[0].Y = ThumpY1 - (ThumpY1 + 135) / 2 * kn;
            points[1].X = (ThumpX2 - ThumpX1) / 2 * kn + ThumpX1;
            points[1].Y = (ThumpX2 - ThumpY1) / 2 * kn + ThumpY1;
            points[2].X = ThumpX2 - (ThumpX2 - ThumpX1) / 2 * kn;
            points[2].Y = ThumpX2 - (ThumpX2 - ThumpY1) / 2 * kn;
            points[3].X = (ThumpX3 - ThumpX2) / 2 * kn + ThumpX2;
            points[3].Y = (ThumpX3 - ThumpX2) / 2 * kn + ThumpX2;
            points[4].X = ThumpX3 - (ThumpX3 - ThumpX2) / 2 * kn;
            points[4].Y = ThumpX3 - (ThumpX3 - ThumpX2) / 2 * kn;
            points[5].X = (21 - ThumpX3) / 2 * kn + ThumpX3;
            points[5].Y = (ThumpY4 - ThumpX3) / 2 * kn + ThumpX3;
            return points;

        }

        /// <summary>
        /// Sum of the two pixel distances from p1 to p2 and from p2 to p3, with the points given in
        /// axis units.
        /// </summary>
        public double getDistanceP3(Point p1, Point p2, Point p3)
        {
            double d1 = getDistanceP2(p1, p2);
            double d2 = getDistanceP2(p2, p3);
            return d1 + d2;
        }

        /// <summary>
        /// Straight-line distance in pixels between two points given in axis units.
        /// </summary>
        public double getDistanceP2(Point p1, Point p2)
        {
            return Math.Sqrt(Math.Pow(getDistanceX(p1.X, p2.X), 2) + Math.Pow(getDistanceY(p1.Y, p2.Y), 2));
        }

        /// <summary>
        /// getDistanceY and getDistanceX convert both values to canvas pixels before taking the
        /// absolute difference, so the result depends on the current canvas size.
        /// </summary>
        public double getDistanceY(double d1, double d2)
        {
            return Math.Abs(NumToY(d1) - NumToY(d2));
        }

        public double getDistanceX(double d1, double d2)
        {
            return Math.Abs(NumToX(d1) - NumToX(d2));
        }

        /// <summary>
        /// 循环波段颜色
        /// </summary>
        public void setStrokColor()
        {
            // The first band's colour doubles as the fallback when BandNumber is outside 1 to 4.
            Color cd = (Color)ColorConverter.ConvertFromString("#FF0FCCEA");
            switch (BandNumber)
            {
                case 1:
                    cd = (Color)ColorConverter.ConvertFromString("#FF0FCCEA");
                    break;

                case 2:
                    cd = (Color)ColorConverter.ConvertFromString("#FFF912F9");
                    break;
                case 3:
                    cd = (Color)ColorConverter.ConvertFromString("#FF22C911");
                    break;
                case 4:
                    cd = (Color)ColorConverter.ConvertFromString("#FFF7960A");
                    break;
            }
            // DEQ_line gets a new brush, and plc2 takes the same colour.
            DEQ_line.Stroke = new SolidColorBrush(cd);
            plc2.Color = cd;
        }
        /// <summary>
        /// 设置线的折线位置
        /// </summary>
        public void SetPloyLine()
        {
            // Builds the straight-segment curve used when KneeNum is below 10. It starts at the
            // bottom-left corner, runs through the three breakpoints to the right edge at ThumpY4,
            // and closes at the bottom-right corner.
            System.Windows.Media.PointCollection pc = new System.Windows.Media.PointCollection();
            pc.Add(new System.Windows.Point(0, canvasHeight));
            pc.Add(new System.Windows.Point(NumToX(ThumpX1), NumToY(ThumpY1)));
            pc.Add(new System.Windows.Point(NumToX(ThumpX2), NumToY(ThumpX2)));
            pc.Add(new System.Windows.Point(NumToX(ThumpX3), NumToY(ThumpX3)));
            pc.Add(new System.Windows.Point(canvasWidth+1, NumToY(ThumpY4)));
            pc.Add(new System.Windows.Point(canvasWidth + 1, canvasHeight));
            Point_Line = pc;

            return;
        }

        /// <summary>
        /// Places each thumb's top-left corner at its breakpoint's canvas position; the last thumb
        /// only moves vertically.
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
        /// Enforces the ordering limits after a change to breakpoint thumbIndex, then redraws the
        /// curve and thumbs. Each case first caps the breakpoint's Y at its X plus LimitY_DifferX,
        /// then pushes the other breakpoints so the X and Y values stay in order around it. Index 0
        /// or 4 skips straight to the shared limits. When this is called with IsWaitSetNum false,
        /// as from setdData_band or a resize, each property write below re-enters through
        /// ThumpDragPropertyChanged and runs a nested pass first.
        /// </summary>
        public void SetThumbNums(int thumbIndex)
        {

            switch (thumbIndex)
            {
                case 1:
                    // For example, ThumpX1 = -80 and ThumpY1 = -50 gives ThumpY1 = -57. Raising
                    // ThumpY1 then lifts ThumpY2 and ThumpY3 to at least that level.
                    if (ThumpY1 > ThumpX1 + LimitY_DifferX)
                        ThumpY1 = ThumpX1 + LimitY_DifferX;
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
                    if (ThumpX3 > ThumpY4)
                        ThumpY4 = ThumpX3;
                    break;
                case 4:

                    break;
            }

            // Applies to every case: no breakpoint's X may exceed the right-edge level ThumpY4.
            if (ThumpX3 > ThumpY4)
                ThumpX3 = ThumpY4;
            if (ThumpX2 > ThumpY4)
                ThumpX2 = ThumpY4;
            if (ThumpX1 > ThumpY4)
                ThumpX1 = ThumpY4;

            // Below a knee of 10 the corners are drawn sharp, so small knee values show no
            // rounding.
            if (KneeNum < 10)
                SetPloyLine();
            else
                SetKneePloyLine();
            SetThump();
        }




        #endregion 拉动 pont处理

        #region NumToX/Y
        /// <summary>
        /// -135-21
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public double NumToX(double num)
        {
            // Maps an axis value from -135 to 21 to a canvas X from 0 to the width, over a span of
            // 156 units. For example, -57 is 78 / 156, which puts it at half the width. Values
            // outside the range map outside the canvas.
            return (num + 135) / 156 * canvasWidth;
        }
        /// <summary>
        /// -135-21
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public double NumToY(double num)
        {
            // Y grows downward on the canvas, so 21 maps to the top (0) and -135 to the bottom
            // (the height).
            return (21 - num) / 156 * canvasHeight;
        }
        /// <summary>
        /// 0-collewidth
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        public double XToNum(double X)
        {
            // Inverse of NumToX: 0 gives -135 and the full width gives 21. A zero width gives a
            // non-finite result.
            return X / canvasWidth * 156 - 135;
        }
        /// <summary>
        ///  0-collewidth
        /// </summary>
        /// <param name="Y"></param>
        /// <returns></returns>
        public double YToNum(double Y)
        {
            // Inverse of NumToY: 0 gives 21 and the full height gives -135.
            return 21 - Y / canvasHeight * 156;
        }

        /// <summary>
        /// Evaluates the quadratic Bezier (1-t)^2 p0 + 2t(1-t) p1 + t^2 p2 on axis values and
        /// returns the result in canvas pixels. For example, t = 0.5 weights the points 0.25, 0.5
        /// and 0.25, so the curve bends toward the control point p1 without reaching it.
        /// </summary>
        public Point getBessel2Point(Point p0, Point p1, Point p2, double t)
        {
            double powt2 = Math.Pow(1 - t, 2);
            var x = powt2 * p0.X + 2 * t * (1 - t) * p1.X + t * t * p2.X;
            var y = powt2 * p0.Y + 2 * t * (1 - t) * p1.Y + t * t * p2.Y;
            return new Point(NumToX(x), NumToY(y));
        }
        #endregion NumToX/Y
    }
}
