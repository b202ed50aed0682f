/*
 * Draws and edits a ten-band equalizer on a log-frequency, ±24 dB canvas, one band at a time.
 * SetEQData supplies the band list, and setBinding_Data binds the page's Hz/Gain/Q/Type properties
 * two-way to the band chosen by Dot. A change to any of these flips IsReFresh1, whose binding
 * writes IsReFresh2, and that setter redraws through setPloyLine unless a drag is in progress.
 * Canvas_SizeChanged must run before the coordinate converters give useful results, because it
 * sets width, height and the cached logarithms. Dragging the thumbs goes the other way, turning
 * pixels back into frequency, gain and Q.
 */
using System;
using System.Collections.Generic;
 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// EQ_Page.xaml 的交互逻辑
    /// </summary>
    public partial class EQ_Page : System.Windows.Controls.Page
    {
        /// <summary>
        /// 整体高度
        /// </summary>
        double height = 0;
        /// <summary>
        /// The horizontal axis runs logarithmically from minHz at x = 0 to maxHz at x = width.
        /// </summary>
        double maxHz = 25000;//最大
        double minHz = 10;//最小
        /// <summary>
        /// These three cached values are recomputed from minHz and maxHz in Canvas_SizeChanged;
        /// until that runs, HzToX and XToHZ use these initial values.
        /// </summary>
        double log10_minHz = 1;
        double log10_maxHz = 2;
        double loghz_divisor = 2;//Log10(maxHz) − Log10(minHz)
        double width = 800;
        /// <summary>
        /// Frequency and gain values set by dragging are clamped to these limits, which are tighter
        /// than the drawn range of 10 Hz to 25 kHz.
        /// </summary>
        double maxLimitHz = 20000;//限制最大Hz
        double minLimitHz = 20;//限制最小Hz
        double maxLimitdB = 24;//限制最大dB
        double minLimitdB = -24;//限制最小dB
        /// <summary>
        /// Pixel bounds for the main thumb, derived from the limits above in Canvas_SizeChanged:
        /// X1/X2 at 20 Hz and 20 kHz, Y1 at +24 dB (top) and Y2 at -24 dB (bottom).
        /// </summary>
        double margeX1 = 0;
        double margeX2 = 0;
        double margeY1 = 0;
        double margeY2 = 0;
        /// <summary>
        /// Records which item list com_type holds at present, so SetCombox_items only swaps lists
        /// when the filter category changes.
        /// </summary>
        bool isHL = false;//是否高低通
        /// <summary>
        /// While true, the IsReFresh2 setter skips its redraw; the drag handlers set it around
        /// their own redraw calls.
        /// </summary>
        bool isDrag = false;//是否拖动
        /// <summary>
        /// Set by SetPreview; Page_Loaded copies that page's Dot so the preview selects the same
        /// band.
        /// </summary>
        EQ_Page PreviewEqPage = null;
        /// <summary>
        /// 依赖属性
        /// </summary>
        public static readonly DependencyProperty Q1_PointProperty = DependencyProperty.Register(
             "Q1_Point", typeof(Point), typeof(EQ_Page), new PropertyMetadata(new Point(0, 0)));
        /// <summary>
        /// Q1_Point and Q2_Point hold the pixel positions of the two Q thumbs and are written only
        /// by SetThump_Q.
        /// </summary>
        public static readonly DependencyProperty Q2_PointProperty = DependencyProperty.Register(
             "Q2_Point", typeof(Point), typeof(EQ_Page), new PropertyMetadata(new Point(0, 0)));
        /// <summary>
        /// HZ_Point is the main thumb position; setBinding_Data binds it two-way to the selected
        /// band's DotPoint, so SetThumb_Main also writes the clamped point back into that band.
        /// </summary>
        public static readonly DependencyProperty HZ_PointProperty = DependencyProperty.Register(
             "HZ_Point", typeof(Point), typeof(EQ_Page), new PropertyMetadata(new Point(0, 0)));

        /// <summary>
        /// Hz_Line, Gain_Line, Q_Line and Type_Line are bound two-way to the selected band by
        /// setBinding_Data; each change goes through MyPropertyChanged and triggers a redraw.
        /// </summary>
        public static readonly DependencyProperty Hz_LineProperty = DependencyProperty.Register(
             "Hz_Line", typeof(double), typeof(EQ_Page), new PropertyMetadata(100.0, MyPropertyChanged));

        public static readonly DependencyProperty Gain_LineProperty = DependencyProperty.Register(
             "Gain_Line", typeof(double), typeof(EQ_Page), new PropertyMetadata(15.0, MyPropertyChanged));
        public static readonly DependencyProperty Q_LineProperty = DependencyProperty.Register(
             "Q_Line", typeof(double), typeof(EQ_Page), new PropertyMetadata(0.5, MyPropertyChanged));
        public static readonly DependencyProperty Type_LineProperty = DependencyProperty.Register(
             "Type_Line", typeof(int), typeof(EQ_Page), new PropertyMetadata(0, MyPropertyChanged));

        /// <summary>
        /// Changing this updates the enabled state of the editing controls, then triggers a redraw.
        /// </summary>
        public static readonly DependencyProperty IsDotEnabledProperty = DependencyProperty.Register(
             "IsDotEnabled", typeof(bool), typeof(EQ_Page), new PropertyMetadata(true, MyPropertyChanged));

        /// <summary>
        /// IsHasGain and IsHasQ have no change callback; they drive control visibility through
        /// bindings, and SetHzdB_X_Y reads IsHasGain to force gain to 0.
        /// </summary>
        public static readonly DependencyProperty IsHasGainProperty = DependencyProperty.Register(
            "IsHasGain", typeof(bool), typeof(EQ_Page), new PropertyMetadata(true));
        public static readonly DependencyProperty IsHasQProperty = DependencyProperty.Register(
            "IsHasQ", typeof(bool), typeof(EQ_Page), new PropertyMetadata(true));

        /// <summary>
        /// Index into EQData of the band being edited; the switches and the Line/radio wiring only
        /// handle 0 through 9.
        /// </summary>
        public static readonly DependencyProperty DotProperty = DependencyProperty.Register(
             "Dot", typeof(int), typeof(EQ_Page), new PropertyMetadata(0, MyPropertyChanged));

        /// <summary>
        /// Points of the summed response curve; it is always replaced with a new collection, never
        /// changed in place.
        /// </summary>
        public static readonly DependencyProperty LineSum_PCProperty = DependencyProperty.Register(
             "LineSum_PC", typeof(PointCollection), typeof(EQ_Page), new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Offset in dB added to every column of the summed curve; a change shifts the existing
        /// curve by the difference instead of recomputing it.
        /// </summary>
        public static readonly DependencyProperty LineSumGainProperty = DependencyProperty.Register(
             "LineSumGain", typeof(double), typeof(EQ_Page), new PropertyMetadata(0.0, LineSumGainPropertyChanged));

        /// <summary>
        /// A toggle flag whose only job is to carry a redraw request through its binding to
        /// IsReFresh2.
        /// </summary>
        public static readonly DependencyProperty IsReFresh1Property = DependencyProperty.Register(
     "IsReFresh1", typeof(bool), typeof(EQ_Page), new PropertyMetadata(false, MyPropertyChanged));


        public Point Q1_Point
        {
            get { return (Point)GetValue(Q1_PointProperty); }
            set { SetValue(Q1_PointProperty, value); }
        }
        public Point Q2_Point
        {
            get { return (Point)GetValue(Q2_PointProperty); }
            set { SetValue(Q2_PointProperty, value); }
        }
        public Point HZ_Point
        {
            get { return (Point)GetValue(HZ_PointProperty); }
            set { SetValue(HZ_PointProperty, value); }
        }

        public double Hz_Line
        {
            get { return (Double)GetValue(Hz_LineProperty); }
            set { SetValue(Hz_LineProperty, value); }
        }
        public double Gain_Line
        {
            get { return (Double)GetValue(Gain_LineProperty); }
            set { SetValue(Gain_LineProperty, value); }
        }
        public double Q_Line
        {
            get { return (Double)GetValue(Q_LineProperty); }
            set { SetValue(Q_LineProperty, value); }
        }
        public int Type_Line
        {
            get { return (int)GetValue(Type_LineProperty); }
            set { SetValue(Type_LineProperty, value); }
        }
        public bool IsDotEnabled
        {
            get { return (bool)GetValue(IsDotEnabledProperty); }
            set { SetValue(IsDotEnabledProperty, value); }
        }
        public bool IsHasGain
        {
            get { return (bool)GetValue(IsHasGainProperty); }
            set { SetValue(IsHasGainProperty, value); }
        }
        public bool IsHasQ
        {
            get { return (bool)GetValue(IsHasQProperty); }
            set { SetValue(IsHasQProperty, value); }
        }

        public int Dot
        {
            get { return (int)GetValue(DotProperty); }
            set { SetValue(DotProperty, value); }
        }

        public PointCollection LineSum_PC
        {
            get { return (PointCollection)GetValue(LineSum_PCProperty); }
            set { SetValue(LineSum_PCProperty, value); }
        }
        public double LineSumGain
        {
            get { return (Double)GetValue(LineSumGainProperty); }
            set { SetValue(LineSumGainProperty, value); }
        }

        public bool IsReFresh1
        {
            get { return (bool)GetValue(IsReFresh1Property); }
            set { SetValue(IsReFresh1Property, value); }
        }
        /// <summary>
        /// Plain CLR backing field for IsReFresh2, the source end of the IsReFresh1 binding.
        /// </summary>
        public bool isReFresh2 = false;
        /// <summary>
        /// Receives each IsReFresh1 flip through the two-way binding made in setBinding_Contorl and
        /// redraws the selected band and the sum, but only once the page is loaded and no drag
        /// handler is running.
        /// </summary>
        public bool IsReFresh2
        {
            get { return isReFresh2; }
            set { isReFresh2 = value;
            if (!isDrag&&IsLoaded)
            {

                setPloyLine();
            }
            }
        }

        /// <summary>
        /// 属性变化时，重新绘制
        /// </summary>
        static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Shared by every callback-bearing property above; the property name decides the extra
            // work, and then all cases except IsReFresh1 end in a redraw request.
            var this1 = obj as EQ_Page;
            // Changes that arrive before SetEQData has supplied the bands are ignored.
            if (this1.EQData == null) return;
            switch (e.Property.Name)
            {
                case "Hz_Line":
                case "Gain_Line":
                case "Q_Line":
                case "Type_Line":
                    {
                        break;
                    }
                // Only the enabled state changes here; the redraw still follows at the end of the
                // method.
                case "IsDotEnabled":
                    {
                        this1.SetThumb_Visibility();
                        break;
                    }
                // Selecting a different band rebinds Hz/Gain/Q/Type to it, which fires this
                // callback again for each value that differs from the previous band.
                case "Dot":
                    {
                        this1.setBinding_Data();
                        break;
                    }
                // IsReFresh1's own change must stop here, because the flip below would otherwise
                // call this callback again without end.
                case "IsReFresh1":
                    {
                        return;
                    }
            }
            // Flipping the flag is what requests the redraw: the change flows through the binding
            // into the IsReFresh2 setter.
            this1.IsReFresh1 = !this1.IsReFresh1;
        }
        static void LineSumGainPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var this1 = obj as EQ_Page;
            // Example: going from 0 to 3 dB passes +3, and the sum curve moves 3 dB up without
            // being rebuilt.
            if (this1.EQData == null) return;
            //获取现在的值与之前的增益的差值
            double changeGain = (double)e.NewValue - (double)e.OldValue;
            this1.setSumLine4SumGain(changeGain);
        }



        /// <summary>
        /// Band list from SetEQData; setBinding_Line and the Line/radio wiring index entries 0 to
        /// 9, so the list must hold at least ten bands.
        /// </summary>
        List<EQ_dot> EQData = null;
        /// <summary>
        /// Counts DragDelta events so the curves are rebuilt only on every fifth one.
        /// </summary>
        int DragCount = 0;

        public EQ_Page()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="eqdata"></param>
        public void SetEQData(List<EQ_dot> eqdata)
        {
            // The list is kept by reference, so the page edits the caller's band objects directly
            // through the bindings.
            this.EQData = eqdata;

            // This is set only once the bands exist, so bindings to the page's own properties
            // become active here.
            this.DataContext = this;//设置自己为源绑定

            setBinding_Line();
        }
        /// <summary>
        /// 页面加载
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Control bindings are made before SetAll_line so that Hz_Line already reflects the
            // selected band when the first curves are built.
            setBinding_Contorl();
            SetAll_line();
            // A preview page takes its band selection from the page it previews; setting Dot then
            // rebinds to that band.
            if (PreviewEqPage != null)
            {
                Dot = PreviewEqPage.Dot;
            }

        }
        /// <summary>
        /// 改变大小
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Grid lines are rebuilt from scratch at every size, so old lines are removed first.
            if (canvas_bg.Children != null)
            {
                canvas_bg.Children.Clear();
            }

            //画线
            width = canvas_bg.ActualWidth;
            height = canvas_bg.ActualHeight;

            //计算log10数
            log10_minHz = Math.Log10(minHz);
            // The log bounds must be set before HzToX and dBToY are used below, since the margins
            // and grid positions depend on them.
            log10_maxHz = Math.Log10(maxHz);

            loghz_divisor = log10_maxHz - log10_minHz;

            // With width 800, 20 Hz maps to about 70.9 px and 20 kHz to about 776.3 px.
            margeX1 = HzToX(minLimitHz);
            margeX2 = HzToX(maxLimitHz);

            // dBToY(24) is 0 and dBToY(-24) is height, so the vertical thumb bounds are the canvas
            // edges.
            margeY1 = dBToY(maxLimitdB);
            margeY2 = dBToY(minLimitdB);


            // Nine lines at height/8 steps from 0 to height split the 48 dB span into eight 6 dB
            // bands.
            for (int i = 0; i < 9; i++)
            {

                Line line1 = new Line();
                line1.SnapsToDevicePixels = true;
                line1.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line1.X1 = 0;
                line1.X2 = width;
                line1.Y1 = height / 8 * i;
                line1.Y2 = line1.Y1;
                canvas_bg.Children.Add(line1);
            }
            // One vertical line per decade step from 10 Hz to 25 kHz; on a log axis, the spacing
            // shrinks within each decade.
            double[] hz = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500,
                600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000,
                25000};
            for (int i = 0; i < hz.Length; i++)
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = HzToX(hz[i]);
                line.Y1 = 0;
                line.X2 = HzToX(hz[i]);
                line.Y2 = height;
                canvas_bg.Children.Add(line);
            }
            //改变文字位置
            x_10.Margin = new Thickness(HzToX(10) - 20, 0, 0, 0);
            // Each label is placed 20 px left of its grid line.
            x_20.Margin = new Thickness(HzToX(20) - 20, 0, 0, 0);
            x_50.Margin = new Thickness(HzToX(50) - 20, 0, 0, 0);
            x_100.Margin = new Thickness(HzToX(100) - 20, 0, 0, 0);
            x_200.Margin = new Thickness(HzToX(200) - 20, 0, 0, 0);
            x_500.Margin = new Thickness(HzToX(500) - 20, 0, 0, 0);
            x_1k.Margin = new Thickness(HzToX(1000) - 20, 0, 0, 0);
            x_2k.Margin = new Thickness(HzToX(2000) - 20, 0, 0, 0);
            x_5k.Margin = new Thickness(HzToX(5000) - 20, 0, 0, 0);
            x_10k.Margin = new Thickness(HzToX(10000) - 20, 0, 0, 0);
            x_20k.Margin = new Thickness(HzToX(20000) - 20, 0, 0, 0);

            // Every curve depends on width and height, so all bands and the sum are recomputed for
            // the new size.
            SetAll_line();

        }
        /// <summary>
        /// 频率转化为横坐标
        /// </summary>
        public double HzToX(double hz)
        {
            // Example with width 800: log10(25000) - log10(10) ≈ 3.398, so 1000 Hz gives (3 - 1) ×
            // 800 / 3.398 ≈ 470.9 px.
            double x = (Math.Log10(hz) - log10_minHz) * (width / loghz_divisor);
            return x;
        }
        /// <summary>
        /// 横坐标转化为频率
        /// </summary>
        public double XToHZ(double X)
        {
            // Exact inverse of HzToX: x ≈ 470.9 with width 800 returns about 1000 Hz.
            double hz = Math.Pow(10, X * loghz_divisor / width + log10_minHz);
            return hz;
        }

        /// <summary>
        /// dB转化为 Y坐标
        /// </summary>
        public double dBToY(double dB)
        {
            // 48 dB span over the full height, with 0 dB at the middle and up as positive; for
            // height 400, +12 dB gives -100 + 200 = 100 px.
            double y = -dB * (height / 48) + height / 2;
            return y;
        }
        /// <summary>
        /// Y坐标转化为dB
        /// </summary>
        public double YTodB(double Y)
        {
            // Inverse of dBToY: for height 400, Y = 100 gives -(12 - 24) = 12 dB.
            double dB = -(Y / height * 48 - 24);
            return dB;
        }


        /// <summary>
        /// 拖动滑块，改变线条
        /// </summary>
        private void thump_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Raised first so that property changes made while handling the drag do not each
            // trigger a redraw through IsReFresh2.
            isDrag = true;
            Thumb thump = sender as Thumb;

            // The new position is the thumb's current Canvas.Left plus this event's offset; the
            // thumb is not moved here, only the values are set, and the curve redraw repositions
            // it.
            double X = Canvas.GetLeft(thump) + e.HorizontalChange;
            switch (thump.Name)
            {
                case "thump_Q1":
                    SetQ_Line_X(X, true);
                    break;
                case "thump_Q2":
                    SetQ_Line_X(X, false);
                    break;
                case "thump_Hz":
                    // Only the main thumb uses vertical movement; the Q thumbs change Q from their
                    // horizontal position alone.
                    double Y = Canvas.GetTop(thump) + e.VerticalChange;
                    SetHzdB_X_Y(X, Y);
                    break;
            }

            // Throttles the full curve computation to every fifth drag event; the rest of the drag
            // only updates values.
            DragCount++;
            if (DragCount >= 5)
            {
                setPloyLine();
                DragCount = 0;
            }

            isDrag = false;
        }
        /// <summary>
        /// 松开鼠标时
        /// </summary>
        private void thump_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button always does a final redraw, so the curve catches up with the up
            // to four drag events the throttle skipped.
            isDrag = true;
            setPloyLine();
            isDrag = false;
        }



        /// <summary>
        /// 设置Q值
        /// </summary>
        /// <param name="x">Q值滑块横坐标</param>
        /// <param name="isLeft">是否是左边滑块</param>
        public void SetQ_Line_X(double x, bool isLeft)
        {

            // A thumb position gives one edge of the band, and Q is computed from its distance to
            // the center frequency.
            double hz_x = XToHZ(x);       //滑块所在的频率
            // A left thumb dragged past the center, or a right thumb dragged below it, snaps Q to
            // the maximum of 20.
            if (isLeft && hz_x > Hz_Line) //如果隔着中心滑动且超过了，就设置最大
            {
                Q_Line = 20;
                return;
            }
            if (!isLeft && hz_x < Hz_Line) //如果隔着中心滑动且超过了，就设置最大
            {
                Q_Line = 20;
                return;
            }
            // Mirrors the thumb frequency about the center on the log axis so that the center is
            // the geometric mean: for a 1000 Hz center and a thumb at 500 Hz, the other edge is
            // 2000 Hz.
            double hz_a = Math.Pow(Hz_Line, 2) / hz_x; //根据中心算出求的另外一个频率
            // Continuing the example, Q = 1000 / |2000 - 500| ≈ 0.667, which the clamp keeps and
            // the rounding below turns into 0.7.
            double Q = Math.Abs(Hz_Line / (hz_a - hz_x)); //Q=F/(f2-f1)

            if (Q > 20)//Q值最大20
            {
                Q = 20;
            }
            else if (Q < 0.1) //Q值最小
            {
                Q = 0.1;
            }
            // Q is kept to one decimal place, and always within 0.1 to 20.
            Q_Line = Math.Round(Q, 1);
        }
        /// <summary>
        /// 设置频率和增益
        /// </summary>
        public void SetHzdB_X_Y(double x, double y)
        {

            //增益确定
            if (Type_Line != 0)
            {
                // Example for height 400: a thumb at y = 150, which would read as 6 dB, becomes y
                // = 100, which is 12 dB, so shelf types use half the vertical scale per dB.
                y = ((y - height / 2) * 2 + height / 2); //如果是低/高架，就放大一倍坐标，但是要恢复原来的0dB的坐标
            }

            // Clamping is done in Hz and dB after converting, so the drag can go past the limit
            // lines but the stored values cannot.
            double Hz_x = XToHZ(x);   //频率
            double dB_y = YTodB(y);  //增益

            //限制
            if (Hz_x > maxLimitHz)  //最大值
            {
                Hz_x = maxLimitHz;
            }
            else if (Hz_x < minLimitHz)  //最小值
            {
                Hz_x = minLimitHz;
            }
            if (dB_y > maxLimitdB)
            {
                dB_y = maxLimitdB;
            }
            else if (dB_y < minLimitdB)
            {
                dB_y = minLimitdB;
            }
            // For band types without gain, the vertical movement is ignored entirely.
            if (!IsHasGain)//如果没有增益功能类型，增益默认为0
            {
                dB_y = 0;
            }

            // Frequency is stored in whole Hz and gain to 0.1 dB; writing them fires the bindings
            // back into the selected band.
            Hz_Line = Math.Round(Hz_x);
            Gain_Line = Math.Round(dB_y, 1);

        }
        /// <summary>
        /// 设置滑块，根据数值大小，改变滑块位置
        /// </summary>
        public void SetThumb_Main()
        {
            // Inverse of SetHzdB_X_Y: it positions the main thumb from the stored values instead
            // of the mouse.
            double dB_y = Gain_Line;

            if (Type_Line != 0)//低高架，使数值显示正确
            {
                dB_y = dB_y / 2;
            }

            // Clamping in pixels keeps the thumb between the 20 Hz and 20 kHz lines and inside the
            // ±24 dB height, even for stored values outside those limits.
            double X_Hz = HzToX(Hz_Line); //滑块位置
            double Y_dB = dBToY(dB_y);


            //移动范围限制            
            if (X_Hz < margeX1)
            {
                X_Hz = margeX1;
            }
            else if (X_Hz > margeX2)
            {
                X_Hz = margeX2;
            }
            if (Y_dB < margeY1)
            {
                Y_dB = margeY1;
            }
            else if (Y_dB > margeY2)
            {
                Y_dB = margeY2;
            }

            HZ_Point = new Point(X_Hz, Y_dB);
        }
        /// <summary>
        /// Places the two Q thumbs at the band edges implied by the center frequency and Q, at
        /// heights set by the band type.
        /// </summary>
        public void SetThump_Q()
        {

            double X_Q1 = 0;
            double X_Q2 = 0;
            double Y_Q1 = 0;
            double Y_Q2 = 0;

            // Bandwidth in Hz from Q = F / (f2 - f1); for a 1000 Hz center and Q 1 it is 1000 Hz.
            double hzQ_da = Hz_Line / Q_Line;


            // Tolerance in Hz allowed between the center and the geometric mean of a candidate
            // edge pair.
            double Circa = 1;
            //从起始位置开始，每次递加0.1，直到终点位置
            X_Q1 = HzToX(Hz_Line);
            X_Q2 = X_Q1;
            // Scans lower edges in 0.1 Hz steps, with the upper edge held one bandwidth above. The
            // number of steps is bandwidth / 0.1, for example 10000 for a 1000 Hz bandwidth. If no
            // pair matches, both thumbs stay at the center.
            for (double i = Hz_Line - hzQ_da; i < Hz_Line; i += 0.1)
            {
                double hz = i + hzQ_da;
                //频率2的值必须大于中心频率值才能计算
                if (hz > Hz_Line)
                {
                    // Pairs whose geometric mean is within ±1 Hz of the center are accepted, and
                    // the last one in the scan wins; for 1000 Hz and Q 1 the edges come out near
                    // 619 and 1619 Hz.
                    if (getCircaNum(Hz_Line, Math.Sqrt(i * hz), Circa))//求取的频率2的值，要等于中心频率值。有浮点型所以有环绕值，在浮动值要对应的上！
                    {
                        X_Q1 = HzToX(i);
                        X_Q2 = HzToX(hz);
                    }
                }
            }
            // Heights by type: 0 puts both thumbs at half the gain, while 1 and 2 put one thumb at
            // the full gain and the other on the 0 dB line.
            switch (Type_Line)
            {
                case 0:
                    Y_Q1 = dBToY(Gain_Line / 2);
                    Y_Q2 = Y_Q1;
                    break;
                case 1:
                    Y_Q1 = dBToY(Gain_Line);
                    Y_Q2 = height / 2;
                    break;
                case 2:
                    Y_Q1 = height / 2;
                    Y_Q2 = dBToY(Gain_Line);
                    break;
                // Type 5 and every other type not listed place the thumbs 20 px above and below
                // the center line, in opposite order.
                case 5:
                    Y_Q1 = height / 2 - 20; Y_Q2 = Y_Q1 + 20 * 2;
                    break;
                default:
                    Y_Q1 = height / 2 + 20; Y_Q2 = Y_Q1 - 20 * 2;
                    break;
            }
            Q1_Point = new Point(X_Q1, Y_Q1);
            Q2_Point = new Point(X_Q2, Y_Q2);
        }

        public void setThump_dot()
        {

            // Does nothing unless the list holds exactly ten bands.
            if (EQData == null || EQData.Count != 10) return;

            PointCollection pc = new PointCollection();

            //画小线
            for (int i = 0; i < EQData.Count; i++)
            {
                Point v = new Point();
                v.X = HzToX(EQData[i].Hz);
                v.Y = dBToY(EQData[i].Gain);
                pc.Add(v);
            }
        }
        /// <summary>
        /// 判断是否在环绕值范围内
        /// </summary>
        public bool getCircaNum(double num1, double num2, double Circa)
        {
            // The bounds are strict, so a gap of exactly Circa counts as outside: 1000 against
            // 999.5 with Circa 1 is true, and 1000 against 999 is false.
            if (num1 > num2 - Circa && num1 < num2 + Circa)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置单个曲线
        /// </summary>
        public void setPloyLine()
        {
            if (EQData == null) return;

            PointCollection pc = new PointCollection(),
                                pc2 = new PointCollection();

            // Columns start at the fractional part of the center's x, stepping by 1 px, so one
            // column falls exactly on the center frequency: with v = 470.9 the columns are 0.9,
            // 1.9, …, 470.9, and so on.
            double v = HzToX(Hz_Line);
            double dot = 0, sumDot = 0;
            // The band curve starts and ends on the 0 dB line at the canvas edges, so its shape
            // closes back to the baseline.
            pc.Add(new Point(0, height / 2)); //起始点补充
            //计算线条

            for (double i = v - (int)v; i <= canvas_bg.ActualWidth; i++)
            {

                // The selected band is evaluated once per column and reused in the sum below, so
                // it is not evaluated twice.
                dot = EQData[Dot].getdB_X(XToHZ(i));
                // Each column's sum starts from the LineSumGain offset, and every band's dB at
                // that frequency is added to it.
                sumDot = LineSumGain;
                for (int j = 0; j < EQData.Count; j++)
                {
                    if (Dot == j)//如果在当前调节中的线，在曲线和，就不添加两次相同的点
                    {
                        sumDot += dot;
                    }
                    else
                    {
                        sumDot += EQData[j].getdB_X(XToHZ(i));
                    }
                }
                pc.Add(new Point(i, dBToY(dot)));
                pc2.Add(new Point(i, dBToY(sumDot)));
            }
            // The end point sits 1 px past the width, back on the 0 dB line.
            pc.Add(new Point(width + 1, height / 2)); //补充终点
            // The sum curve is extended 3 px past the width at its last column's height, or at 0
            // dB if no column was drawn.
            pc2.Add(new Point(width + 3, pc2.Count > 0 ? pc2[pc2.Count - 1].Y : height / 2));

            // Replacing the collection, rather than editing it, is what lets bindings on Dot_Line
            // and LineSum_PC see the new points.
            EQData[Dot].Dot_Line = null;
            EQData[Dot].Dot_Line = pc;

            LineSum_PC = null;
            LineSum_PC = pc2;


            // The thumbs are moved to match the values the curves were built from.
            SetThumb_Main();
            SetThump_Q();
        }

        /// <summary>
        /// Full rebuild of every band's curve, every band's DotPoint and the sum; it is used on
        /// load and after a resize.
        /// </summary>
        public void SetAll_line()
        {
            // Nothing can be drawn until SetEQData has supplied the bands.
            if (EQData == null) return;

            PointCollection[] pcs = new PointCollection[EQData.Count];
            PointCollection pc = new PointCollection();

            double v = HzToX(Hz_Line);
            double sumDot = 0;
            double[] dots = new double[EQData.Count];
            // DotPoint uses the same halved gain as SetThumb_Main for shelf types, but without the
            // pixel clamping.
            for (int z = 0; z < EQData.Count; z++)
            {
                Point p = new Point();
                p.X = HzToX(EQData[z].Hz);

                double gain = EQData[z].Gain;
                // Any type other than 0 is drawn at half height, so it matches the scale used by
                // SetHzdB_X_Y.
                if (EQData[z].Type != 0) gain = gain / 2;
                p.Y = dBToY(gain);
                EQData[z].DotPoint = p;

                pcs[z] = new PointCollection();
                // Every band curve starts on the 0 dB line at x = 0, the same as in setPloyLine.
                pcs[z].Add(new Point(0, height / 2)); //起始点补充
            }


            //计算线条
            for (double i = v - (int)v; i <= canvas_bg.ActualWidth; i++)
            {
                // Columns use the same start offset as setPloyLine, based on the selected band's
                // center, and each column gives one point per band plus one summed point.
                sumDot = LineSumGain;

                for (int z = 0; z < EQData.Count; z++)
                {

                    // Each band is evaluated once per column, and the value serves both its own
                    // curve and the sum.
                    dots[z] = EQData[z].getdB_X(XToHZ(i));
                    sumDot += dots[z];
                    pcs[z].Add(new Point(i, dBToY(dots[z])));
                }


                pc.Add(new Point(i, dBToY(sumDot)));
            }

            // Every band curve is closed back to 0 dB just past the right edge before it is
            // published.
            for (int z = 0; z < EQData.Count; z++)
            {
                pcs[z].Add(new Point(width + 1, height / 2)); //终点补充


                EQData[z].Dot_Line = null;
                EQData[z].Dot_Line = pcs[z];
            }
            // The sum ends 3 px past the width at its last column's height, matching setPloyLine.
            pc.Add(new Point(width + 3, pc.Count > 0 ? pc[pc.Count - 1].Y : height / 2));




            LineSum_PC = null;
            LineSum_PC = pc;

            // SetThumb_Main writes HZ_Point, and through its binding the clamped point goes back
            // into the selected band's DotPoint, replacing the unclamped one set above.
            SetThumb_Main();
            SetThump_Q();
        }
        /// <summary>
        /// 增益改变，线条根据相差的数值整齐划一
        /// </summary>
        private void setSumLine4SumGain(double changeGain)
        {
            // A zero change would produce an identical curve, so nothing is rebuilt.
            if (changeGain == 0)
            {
                return;
            }
            // Same scale as dBToY, height/48 px per dB, and negative because up is smaller y; with
            // height 480, +3 dB moves every point 30 px up.
            double y = -changeGain * (height / 48);
            PointCollection pc2 = new PointCollection();
            // Every point moves, including the end points, so the curve keeps its shape and only
            // its vertical position changes.
            foreach (Point p in LineSum_PC)
            {
                pc2.Add(new Point(p.X, p.Y + y));
            }
            LineSum_PC = null;
            LineSum_PC = pc2;
        }





        #region 各种事件

        private void RadioButton_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The checked radio's Tag is copied onto the main thumb; the selected index itself is
            // not changed here.
            RadioButton ra = sender as RadioButton;
            thump_Hz.Tag = ra.Tag;

            // The opacity follows Dot as it is at this moment.
            updateLineOpacity();
        }
        /// <summary>
        /// 设置线条透明度
        /// </summary>
        public void updateLineOpacity()
        {
            // All ten band curves are dimmed first, so only the selected one stands out
            // afterwards.
            Line1.Opacity = 0.1;
            Line2.Opacity = 0.1;
            Line3.Opacity = 0.1;
            Line4.Opacity = 0.1;
            Line5.Opacity = 0.1;
            Line6.Opacity = 0.1;
            Line7.Opacity = 0.1;
            Line8.Opacity = 0.1;
            Line9.Opacity = 0.1;
            Line10.Opacity = 0.1;
            // If Dot is outside 0 to 9, every curve stays dimmed.
            switch (Dot)
            {
                case 0: Line1.Opacity = 0.5; break;
                case 1: Line2.Opacity = 0.5; break;
                case 2: Line3.Opacity = 0.5; break;
                case 3: Line4.Opacity = 0.5; break;
                case 4: Line5.Opacity = 0.5; break;
                case 5: Line6.Opacity = 0.5; break;
                case 6: Line7.Opacity = 0.5; break;
                case 7: Line8.Opacity = 0.5; break;
                case 8: Line9.Opacity = 0.5; break;
                case 9: Line10.Opacity = 0.5; break;
            }
        }
        private void Line1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // One handler serves all ten curves; the click position is taken in canvas_line
            // coordinates so that it can be tested against the rendered shapes.
            Point p = e.GetPosition(canvas_line);
            //判断当前点是否点在了当前线条区域
            switch (Dot)
            {
                case 0:
                    if (Line1.RenderedGeometry.FillContains(p)) return;
                    break;
                case 1:
                    if (Line2.RenderedGeometry.FillContains(p)) return;
                    break;
                case 2:
                    if (Line3.RenderedGeometry.FillContains(p)) return;
                    break;
                case 3:
                    if (Line4.RenderedGeometry.FillContains(p)) return;
                    break;
                case 4:
                    if (Line5.RenderedGeometry.FillContains(p)) return;
                    break;
                case 5:
                    if (Line6.RenderedGeometry.FillContains(p)) return;
                    break;
                case 6:
                    if (Line7.RenderedGeometry.FillContains(p)) return;
                    break;
                case 7:
                    if (Line8.RenderedGeometry.FillContains(p)) return;
                    break;
                case 8:
                    if (Line9.RenderedGeometry.FillContains(p)) return;
                    break;
                case 9:
                    if (Line10.RenderedGeometry.FillContains(p)) return;
                    break;
            }
            //保证不在当前线条上点击之后，设置为当前线条
            Polyline line = sender as Polyline;

            // Otherwise the clicked curve's name selects its band, and setting Dot rebinds the
            // editing properties to that band.
            switch (line.Name)
            {
                case "Line1": Dot = 0; break;
                case "Line2": Dot = 1; break;
                case "Line3": Dot = 2; break;
                case "Line4": Dot = 3; break;
                case "Line5": Dot = 4; break;
                case "Line6": Dot = 5; break;
                case "Line7": Dot = 6; break;
                case "Line8": Dot = 7; break;
                case "Line9": Dot = 8; break;
                case "Line10": Dot = 9; break;
            }
        }
        /// <summary>
        /// 设置为预览界面
        /// </summary>
        public void SetPreview(EQ_Page EqPage)
        {
            // Preview mode collapses the second grid row, grid lines, labels and thumbs, leaving a
            // thicker sum curve inset by fixed margins.
            gd_all.RowDefinitions[1].Height = new GridLength(0);
            Line_sum.StrokeThickness = 7;
            canvas_thump.Visibility = Visibility.Collapsed;
            canvas_bg.Visibility = Visibility.Collapsed;
            gd_lable.Visibility = Visibility.Collapsed;
            thump_Q1.Visibility = Visibility.Collapsed;
            thump_Q2.Visibility = Visibility.Collapsed;

            canvas_line.Margin = new Thickness(35, 10, 35, 20);

            // Only stored here; Page_Loaded reads it to copy the other page's band selection.
            PreviewEqPage = EqPage;

        }




        #endregion

        #region 绑定
        private void setBinding_Contorl()
        {
            //设置控件绑定！
            Binding BindingUserFre = new Binding("Hz_Line") { Source = this };//绑定浮点属性
            BindingUserFre.Mode = BindingMode.TwoWay;
            BindingUserFre.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The numeric boxes write back on every change, so typing a value goes through the
            // same MyPropertyChanged redraw path as dragging.
            user_Fre.SetBinding(NumericBox.numberProperty, BindingUserFre);


            Binding BindingUserGain = new Binding("Gain_Line") { Source = this };//绑定浮点属性
            BindingUserGain.Mode = BindingMode.TwoWay;
            BindingUserGain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Gain.SetBinding(NumericBox.numberProperty, BindingUserGain);


            Binding BindingUserQ = new Binding("Q_Line") { Source = this };//绑定浮点属性
            BindingUserQ.Mode = BindingMode.TwoWay;
            BindingUserQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Q.SetBinding(NumericBox.numberProperty, BindingUserQ);

            // This binding forms the redraw chain: a flip of IsReFresh1 updates the source
            // IsReFresh2 at once, and its setter redraws.
            Binding BindingUserReFresh1 = new Binding("IsReFresh2") { Source = this };
            BindingUserReFresh1.Mode = BindingMode.TwoWay;
            BindingUserReFresh1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsReFresh1Property, BindingUserReFresh1);

            //增益(判断是否有增益)
            Binding BindingVisibilityGain = new Binding("IsHasGain") { Source = this };
            // The gain and Q boxes are shown or hidden from the page's IsHasGain and IsHasQ, which
            // setBinding_Data in turn binds to the selected band.
            BindingVisibilityGain.Converter = new fromat_VisToBool();
            BindingVisibilityGain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Gain.SetBinding(UserControl.VisibilityProperty, BindingVisibilityGain);

            //Q值(判断是否有Q值)
            Binding BindingVisibilityQ = new Binding("IsHasQ") { Source = this };
            BindingVisibilityQ.Converter = new fromat_VisToBool();
            BindingVisibilityQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Q.SetBinding(UserControl.VisibilityProperty, BindingVisibilityQ);

            // The band bindings and the curve/radio data contexts are set up after the control
            // bindings.
            setBinding_Data();
            setBinding_Line();


        }
        public void setBinding_Data()
        {
            // Before SetEQData there is no band to bind to.
            if (EQData == null)
            {
                return;
            }

            // Setting a new binding on each page property replaces the binding to the band
            // selected before, so only one band is edited at a time.
            EQ_dot eqDot = EQData[Dot];

            // The main thumb position is bound first, so later value changes that redraw also move
            // that band's DotPoint.
            Binding BindingHZ_Point = new Binding("DotPoint") { Source = eqDot };
            BindingHZ_Point.Mode = BindingMode.TwoWay;
            BindingHZ_Point.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.HZ_PointProperty, BindingHZ_Point);

            Binding BindingHZ_Line = new Binding("Hz") { Source = eqDot };
            BindingHZ_Line.Mode = BindingMode.TwoWay;
            BindingHZ_Line.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.Hz_LineProperty, BindingHZ_Line);

            Binding BindingGain_Line = new Binding("Gain") { Source = eqDot };//绑定浮点属性
            BindingGain_Line.Mode = BindingMode.TwoWay;
            BindingGain_Line.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.Gain_LineProperty, BindingGain_Line);

            Binding BindingQ_Line = new Binding("Q") { Source = eqDot };//绑定浮点属性
            BindingQ_Line.Mode = BindingMode.TwoWay;
            BindingQ_Line.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.Q_LineProperty, BindingQ_Line);

            Binding BindingType_Line = new Binding("Type") { Source = eqDot };
            BindingType_Line.Mode = BindingMode.TwoWay;
            BindingType_Line.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.Type_LineProperty, BindingType_Line);

            Binding BindingIsDotEnabled = new Binding("IsEnabled") { Source = eqDot };
            BindingIsDotEnabled.Mode = BindingMode.TwoWay;
            BindingIsDotEnabled.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.IsDotEnabledProperty, BindingIsDotEnabled);

            Binding BindingIsHasQ = new Binding("IsHasQ") { Source = eqDot };
            BindingIsHasQ.Mode = BindingMode.TwoWay;
            BindingIsHasQ.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.IsHasQProperty, BindingIsHasQ);

            Binding BindingIsHasGain = new Binding("IsHasGain") { Source = eqDot };
            BindingIsHasGain.Mode = BindingMode.TwoWay;
            BindingIsHasGain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(EQ_Page.IsHasGainProperty, BindingIsHasGain);

            // The filter list in com_type follows the new band's category.
            SetCombox_items(eqDot.DotType);
        }

        /// <summary>
        /// 设置色块背景与数据绑定
        /// </summary>
        public void setBinding_Line()
        {
            // Each curve and radio button takes its band as DataContext, in index order 0 to 9;
            // with fewer than ten bands the list indexer throws.
            if (EQData == null)
            {
                return;
            }
            //线条颜色
            Line1.DataContext = EQData[0];
            Line2.DataContext = EQData[1];
            Line3.DataContext = EQData[2];
            Line4.DataContext = EQData[3];
            Line5.DataContext = EQData[4];
            Line6.DataContext = EQData[5];
            Line7.DataContext = EQData[6];
            Line8.DataContext = EQData[7];
            Line9.DataContext = EQData[8];
            Line10.DataContext = EQData[9];

            //radio的色块颜色
            rb_H.DataContext = EQData[0];
            rb_1.DataContext = EQData[1];
            rb_2.DataContext = EQData[2];
            rb_3.DataContext = EQData[3];
            rb_4.DataContext = EQData[4];
            rb_5.DataContext = EQData[5];
            rb_6.DataContext = EQData[6];
            rb_7.DataContext = EQData[7];
            rb_8.DataContext = EQData[8];
            rb_L.DataContext = EQData[9];


        }
        /// <summary>
        /// Enables or disables the Q thumbs, the type list and the three numeric boxes together;
        /// the main thumb is not changed here.
        /// </summary>
        public void SetThumb_Visibility()
        {
            thump_Q1.IsEnabled = IsDotEnabled;
            thump_Q2.IsEnabled = IsDotEnabled;
            com_type.IsEnabled = IsDotEnabled;

            user_Fre.IsEnabled = IsDotEnabled;
            user_Gain.IsEnabled = IsDotEnabled;
            user_Q.IsEnabled = IsDotEnabled;
        }

        /// <summary>
        /// 设置ComBox滤波器类型的Items 源
        /// </summary>
        public void SetCombox_items(int type)
        {
            // Any positive type counts as category 1 and anything else as 0, so only two item
            // lists are possible.
            if (type > 0) type = 1;

            bool isHL_New = type > 0;
            // isHL starts false, so the list is assigned only when the category actually changes.
            if (isHL != isHL_New)
            {
                isHL = isHL_New;
                // Type_Line is read before the list is cleared and written back afterwards, so it
                // ends with its earlier value whatever happens while the combo box is empty.
                int dotIndex = Type_Line;
                com_type.ItemsSource = null;
                if (isHL)
                {
                    com_type.ItemsSource = EQ_dot.FilterStr_HL;
                }
                else
                {
                    com_type.ItemsSource = EQ_dot.FilterStr_TY;
                }
                // Writing the same value back causes no change callback and no redraw.
                Type_Line = dotIndex;
            }
        }

        #endregion


    }
}
