/*
 * Draws four adjacent frequency bands on a canvas and keeps them in step with a DEQ_Out object.
 * The bands are split at three frequencies held in dependency properties. These properties are
 * bound to numeric boxes and, after setDEQData, to the data object. Any change, whether typed,
 * dragged or arriving from the data, runs HzPropertyChanged, which rebuilds the two band outlines
 * beside that split and moves its thumb. Band gains come from each band's P4Value minus 21, and
 * later from the DEQcurve control's ThumpY4 for the band chosen by the radio buttons. X is log
 * frequency from 10 Hz to 30 kHz and Y is linear dB from +24 at the top to -60 at the bottom; the
 * conversion constants are recomputed only in Canvas_SizeChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;
using static 上位机控制程序1.Struct_test;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// Interaction logic for DEQPage.xaml
    /// </summary>
    public partial class DEQPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Canvas height in pixels, read in Canvas_SizeChanged; dBToY spreads 84 dB over it.
        /// </summary>
        private double height;
        /// <summary>
        /// Y of the 0 dB line, where setThumpY puts all three thumbs; with height 420 it is 120.
        /// </summary>
        private double dB0_Y;
 
     
 
        /// <summary>
        /// Band gains in dB, added to the filter shapes in setPloyLine; each is a raw value minus
        /// 21, so 21 means 0 dB and 27 means +6 dB.
        /// </summary>
        private double gainLow;
        private double gainMid1;
        private double gainMid2;
        private double gainHigh;

        /// <summary>
        /// Set by setDEQData; while null, the binding methods and the reset button do nothing.
        /// </summary>
        private DEQ_Out DEQData;

        #region 频率计算相关变量定义

        /// <summary>
        /// The log values and divisor below are recomputed from minHz, maxHz and the canvas width
        /// in Canvas_SizeChanged, so conversions made before the first size change use these
        /// initial numbers.
        /// </summary>
        private double maxHz = 30000;
        private double minHz = 10;
        private double width = 800;
        private double log10_minHz = 1;
        private double log10_maxHz = 2;
        private double loghz_divisor = 2;
        #endregion

        #region 频率界定控件允许滑动范围定义
        /// <summary>
        /// Applied only to dragged thumbs; values typed into the numeric boxes or coming from the
        /// data object are not clamped here.
        /// </summary>
        private double maxLimitHz = 20000;
        private double minLimitHz = 20;
        #endregion

  
        #region point_dot点dependencyproperty类型，数据
        /// <summary>
        /// Outlines of the four bands, rebuilt by setPloyLine; bands 2 and 3 are each written by
        /// two different splits.
        /// </summary>
        public static readonly DependencyProperty point_LowProperty =
            DependencyProperty.Register("point_Low", typeof(PointCollection), typeof(DEQPage),
            new PropertyMetadata(new PointCollection()));
        public PointCollection point_Low
        {
            get { return (PointCollection)GetValue(point_LowProperty); }
            set { SetValue(point_LowProperty, value); }
        }

        public static readonly DependencyProperty point_Mid1Property =
            DependencyProperty.Register("point_Mid1", typeof(PointCollection), typeof(DEQPage),
            new PropertyMetadata(new PointCollection()));
        public PointCollection point_Mid1
        {
            get { return (PointCollection)GetValue(point_Mid1Property); }
            set { SetValue(point_Mid1Property, value); }
        }

        public static readonly DependencyProperty point_Mid2Property =
            DependencyProperty.Register("point_Mid2", typeof(PointCollection), typeof(DEQPage),
            new PropertyMetadata(new PointCollection()));
        public PointCollection point_Mid2
        {
            get { return (PointCollection)GetValue(point_Mid2Property); }
            set { SetValue(point_Mid2Property, value); }
        }

        public static readonly DependencyProperty point_HighProperty =
            DependencyProperty.Register("point_High", typeof(PointCollection), typeof(DEQPage),
            new PropertyMetadata(new PointCollection()));
        public PointCollection point_High
        {
            get { return (PointCollection)GetValue(point_HighProperty); }
            set { SetValue(point_HighProperty, value); }
        }

        public static readonly DependencyProperty point_SumProperty =
            DependencyProperty.Register("point_Sum", typeof(PointCollection), typeof(DEQPage),
            new PropertyMetadata(new PointCollection()));

        public PointCollection point_Sum
        {
            get { return (PointCollection)GetValue(point_SumProperty); }
            set { SetValue(point_SumProperty, value); }
        }

        /// <summary>
        /// Bound two-way to DEQData's ByPass in BindDEQdata.
        /// </summary>
        public static readonly DependencyProperty BypassProperty =
         DependencyProperty.Register("Bypass", typeof(bool), typeof(DEQPage), new PropertyMetadata(false));

        public bool Bypass
        {
            get { return (bool)GetValue(BypassProperty); }
            set { SetValue(BypassProperty, value); }
        }
        #endregion

        #region 频率点设置

        /// <summary>
        /// Split between bands 1 and 2; like Mid_Hz and High_Hz, each change runs
        /// HzPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty Low_HzProperty =
            DependencyProperty.Register("Low_Hz", typeof(double), typeof(DEQPage),
            new PropertyMetadata(112.5, HzPropertyChanged));


        public static readonly DependencyProperty Mid_HzProperty =
            DependencyProperty.Register("Mid_Hz", typeof(double), typeof(DEQPage),
            new PropertyMetadata(1000.0, HzPropertyChanged));

        public static readonly DependencyProperty High_HzProperty =
            DependencyProperty.Register("High_Hz", typeof(double), typeof(DEQPage),
            new PropertyMetadata(10000.0, HzPropertyChanged));

        public double Low_Hz
        {
            get { return (double)GetValue(Low_HzProperty); }
            set { SetValue(Low_HzProperty, value); }
        }

        public double Mid_Hz
        {
            get { return (double)GetValue(Mid_HzProperty); }
            set { SetValue(Mid_HzProperty, value); }
        }

        public double High_Hz
        {
            get { return (double)GetValue(High_HzProperty); }
            set { SetValue(High_HzProperty, value); }
        }

        /// <summary>
        /// Maps the changed property to split 1, 2 or 3 and redraws the bands on both sides of it;
        /// because setPloyLine also calls SetThumb, a thumb follows values from the numeric boxes
        /// and the data object as well as from dragging.
        /// </summary>
        private static void HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DEQPage curThis = obj as DEQPage;
            switch(e.Property.Name)
            {
                case "Low_Hz":
                    curThis.setPloyLine(1);
                    break;
                case "Mid_Hz":
                    curThis.setPloyLine(2);
                    break;
                case "High_Hz":
                    curThis.setPloyLine(3);
                    break;
            
            }
        }
        #endregion

        /// <summary>
        /// Band 1–4 edited through DEQcurve, set by the radio buttons; it selects the band object,
        /// stroke colour and which gain ThumpY4 writes.
        /// </summary>
        int BandNumber=1;
        public DEQPage()
        {
            InitializeComponent();
            // Lets XAML bindings without an explicit source, such as those to the point
            // collections, resolve against this page.
            this.DataContext = this;
        }


        /// <summary>
        /// 数字框绑定数据
        /// </summary>
        public void bindings()
        {

            // Each NumericBox is bound two-way with the PropertyChanged trigger, so every edit
            // reaches the property and redraws at once; this runs from the Loaded handler.
            Binding bd_low_hz = new Binding("Low_Hz") { Source = this };
            bd_low_hz.Mode = BindingMode.TwoWay;
            bd_low_hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            low_hz.SetBinding(NumericBox.numberProperty, bd_low_hz);

            Binding bd_mid_hz = new Binding("Mid_Hz") { Source = this };
            bd_mid_hz.Mode = BindingMode.TwoWay;
            bd_mid_hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            mid_hz.SetBinding(NumericBox.numberProperty, bd_mid_hz);

            Binding bd_high_hz = new Binding("High_Hz") { Source = this };
            bd_high_hz.Mode = BindingMode.TwoWay;
            bd_high_hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            high_hz.SetBinding(NumericBox.numberProperty, bd_high_hz);




        }

        public void BindDEQdata()
        {
            if (DEQData == null)
                return;
            // Chains the page's split frequencies to DEQData's LowHz/MidHz/HighHz in both
            // directions; the 50 ms Delay holds back writes from the page to DEQData until the
            // value has been still that long, so a thumb drag does not push every intermediate
            // value. Together with bindings(), a box edit flows box → page property → DEQData.
            Binding bd_low_hz = new Binding("LowHz") { Source = DEQData };
            bd_low_hz.Mode = BindingMode.TwoWay;
            bd_low_hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_low_hz.Delay = 50;
            this.SetBinding(Low_HzProperty, bd_low_hz);

            Binding bd_mid_hz = new Binding("MidHz") { Source = DEQData };
            bd_mid_hz.Mode = BindingMode.TwoWay;
            bd_mid_hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_mid_hz.Delay = 50;
            this.SetBinding(Mid_HzProperty, bd_mid_hz);

            Binding bd_high_hz = new Binding("HighHz") { Source = DEQData };
            bd_high_hz.Mode = BindingMode.TwoWay;
            bd_high_hz.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_high_hz.Delay = 50;
            this.SetBinding(High_HzProperty, bd_high_hz);

            // No Delay here, so a bypass toggle reaches DEQData immediately.
            Binding bd_Bypass = new Binding("ByPass") { Source = DEQData };
            bd_Bypass.Mode = BindingMode.TwoWay;
            bd_Bypass.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BypassProperty, bd_Bypass);

            // Also hands the currently selected band's object to DEQcurve.
            BindDEQdata_band();


        }
        public void BindDEQdata_band()
        {
            if (DEQData == null)
                return;
            // For a BandNumber outside 1–4, band stays null and null is passed on.
            DEQ_OutBand band=null;
            switch (BandNumber)
            {
                case 1:
                    band = DEQData.DEQ_Band1;
                    break;
                case 2:
                    band = DEQData.DEQ_Band2;
                    break;
                case 3:
                    band = DEQData.DEQ_Band3;
                    break;
                case 4:
                    band = DEQData.DEQ_Band4;
                    break;
            }
            DEQcurve.setdData_band(band);
        }

        public void setDEQData(DEQ_Out data)
        {
            this.DEQData = data;
            BindDEQdata();
            // The gains are assigned after BindDEQdata, whose bindings may already have redrawn
            // the curves; the new gains show from the next setPloyLine call on.
            gainLow = data.DEQ_Band1.P4Value - 21;
            gainMid1 = data.DEQ_Band2.P4Value - 21;
            gainMid2 = data.DEQ_Band3.P4Value - 21;
            gainHigh = data.DEQ_Band4.P4Value - 21;
            

        }


        #region 线图相关定义


        /// <summary>
        /// Rebuilds the grid on every resize (Clear stops lines piling up) and recomputes every
        /// size-dependent constant read by HzToX, XToHZ and dBToY before thumbs and curves are
        /// placed.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            canvas_bg.Children.Clear();
            width = this.canvas_bg.ActualWidth;
            height = this.canvas_bg.ActualHeight;

            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = log10_maxHz - log10_minHz;
            dB0_Y = dBToY(0);
            // Ten horizontal lines at +24, +20, then every 10 dB from +10 to -60: height/42 is 2
            // dB, so j=1 is 4 units (+20 dB), j=2 is 7 units (+10 dB), j=3 is 12 units (0 dB) and
            // j=9 is 42 units, the bottom edge (-60 dB).
            for (int j = 0; j < 10; j++)
            {
                Line x_line = new Line();
                x_line.Opacity = 0.5;
                x_line.SnapsToDevicePixels = true;
                x_line.SetResourceReference(Shape.StrokeProperty, "DefaultColor");
                x_line.X1 = 0;
                x_line.X2 = width;

                if (j == 1 || j == 0)
                {
                    x_line.Y1 = height / 42 * 2 * j;
                }
                else
                {
                    x_line.Y1 = height / 42 * (j - 1) * 5 + height / 42 * 2;
                }

                x_line.Y2 = x_line.Y1;
                canvas_bg.Children.Add(x_line);
            }
            // Vertical lines at 1–9 times each decade from 10 Hz to 30 kHz, placed with the same
            // log mapping as the curves.
            double[] hz_leg = new double[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000, 30000 };
            for (int j = 0; j < hz_leg.Length; j++)
            {
                Line y_line = new Line();
                y_line.Opacity = 0.5;
                y_line.SetResourceReference(Shape.StrokeProperty, "DefaultColor");
                y_line.X1 = HzToX(hz_leg[j]);
                y_line.Y1 = 0;
                y_line.X2 = HzToX(hz_leg[j]);
                y_line.Y2 = height;
                canvas_bg.Children.Add(y_line);
            }


            // Thumbs first go to the 0 dB line; redrawing the three splits then sets their X.
            setThumpY();

            setPloyLine(1);
            setPloyLine(2);
            setPloyLine(3);
        }

        /// <summary>
        /// Vertical placement only; SetThumb sets X per split.
        /// </summary>
        public void setThumpY()
        {
            Canvas.SetTop(thump_low, dB0_Y);//dB增益
            Canvas.SetTop(thump_mid, dB0_Y);
            Canvas.SetTop(thump_high, dB0_Y);
        }
        #region 频率界定控件
        /// <summary>
        /// Turns a horizontal drag into a frequency: new left edge → XToHZ → rounded to whole Hz →
        /// clamped to 20–20000 Hz → written to the matching property. Vertical movement is ignored.
        /// The thumb moves only through HzPropertyChanged and SetThumb, so it snaps to the rounded
        /// frequency; when the clamped value equals the current one no callback fires and the thumb
        /// stays put. Example: at width 800, a left edge near 460.2 px gives 1000 Hz.
        /// </summary>
        private void thump_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb curthum = sender as Thumb;
            double x = Canvas.GetLeft(curthum) + e.HorizontalChange;
            double _hz = Math.Round(XToHZ(x));
            if (_hz > maxLimitHz)
            {
                _hz = maxLimitHz;
            }
            else if (_hz < minLimitHz)
            {
                _hz = minLimitHz;
            }

            switch (curthum.Name)
            {
                case "thump_low":
                    this.Low_Hz = _hz;
                    break;
                case "thump_mid":
                    this.Mid_Hz = _hz;
                    break;
                case "thump_high":
                    this.High_Hz = _hz;
                    break;
            }
        }
# endregion



        #region Reset 
        private void Button_Click(object sender, RoutedEventArgs e)
        {         

            if (DEQData != null)
            {              

                        //重置DUSP
                        if (MainWindow.Show_isokWindow((string)this.FindResource("tip_to_reset")))
                        {
                            // After confirmation, sends Set_DEQ_Bypass over UDP with
                            // DEQData.TDNums and the out_ flag, waits 500 ms, and only then
                            // re-reads the four gains and redraws all splits.
                            UDP.SendStruct(Gongneng.Set_DEQ_Bypass, Responsed.非响应, (byte)DEQData.TDNums, in_out_flag.out_, 0, null);
                            MainWindow.Sleep(500);
                            gainLow = DEQData.DEQ_Band1.P4Value - 21;
                            gainMid1 = DEQData.DEQ_Band2.P4Value - 21;
                            gainMid2 = DEQData.DEQ_Band3.P4Value - 21;
                            gainHigh = DEQData.DEQ_Band4.P4Value - 21;
                            setPloyLine(1);
                            setPloyLine(2);
                            setPloyLine(3);
                        }
                      

            }
        }

        #endregion
        public void Reset_DEQ_point(Point p1, Point p2, Point p3)
        {

        }  
        #endregion
        /// <summary>
        /// setBandNumber needs IsLoaded, so calling it here applies the starting band's colour and
        /// data, which Radio_Checked skipped during loading.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            bindings();
            setBandNumber();
        }

        private void Radio_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while the XAML is still being built; those calls are ignored and
            // the Loaded handler applies the initial band.
            if (!((bool)this.IsLoaded))
            {
                return;
            }
            RadioButton cur_ra = sender as RadioButton;
            switch (cur_ra.Name)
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
            setBandNumber();




        }

        /// <summary>
        /// Writes ThumpY4 minus 21 into the selected band's gain and redraws a split that includes
        /// that band: band 1 through split 1, band 2 through split 2, bands 3 and 4 through split
        /// 3.
        /// </summary>
        private void DEQcurve_ThumpY4Changed(object sender, RoutedEventArgs e)
        {
            switch (BandNumber)
            {
                case 1:
                    gainLow = DEQcurve.ThumpY4 - 21;
                    setPloyLine(1);
                    break;
                case 2:
                    gainMid1 = DEQcurve.ThumpY4 - 21;
                    setPloyLine(2);
                    break;
                case 3:
                    gainMid2 = DEQcurve.ThumpY4 - 21;
                    setPloyLine(3);
                    break;
                case 4:
                    gainHigh = DEQcurve.ThumpY4 - 21;
                    setPloyLine(3);
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Bands 1–4 take their stroke colour from plc1, plc3, plc4 and plc5; the band's data
        /// object is then passed to DEQcurve.
        /// </summary>
        public void setBandNumber()
        {
            if (!(bool)this.IsLoaded)
            {
                return;
            }
            switch (BandNumber)
            {
                case 1:
                    DEQcurve.setStrokColor(plc1.Color);
                    break;
                case 2:
                    DEQcurve.setStrokColor(plc3.Color);
                    break;
                case 3:
                    DEQcurve.setStrokColor(plc4.Color);
                    break;
                case 4:


                    DEQcurve.setStrokColor(plc5.Color);

                    break;
                default:
                    break;

            }
            BindDEQdata_band();
        }
        #region 获得计算PloyLine points
        /// <summary>
        /// Rebuilds the two bands meeting at split duan (1 → bands 1 and 2, 2 → bands 2 and 3, 3 →
        /// bands 3 and 4) into new PointCollection objects, so each dependency property gets a new
        /// value and bound shapes refresh.
        /// </summary>
        public void setPloyLine(int duan)
        {
            PointCollection p_band = new PointCollection();
            PointCollection p_sum = new PointCollection();
            double Hz = getDuanHz(duan);

            double start = HzToX(Hz);
            if (start < 0) start = 0;
            double this_stage = 0;//选中段位
            double base1 = 0;    //前一段位
            


            // The loop always covers 0..width in 1 px steps; only the fraction of the split's X is
            // used, so one sample falls exactly on the split. Example: split at 460.16 gives
            // samples at 0.16, 1.16 … 460.16.
            for (double i = start - (int)start; i <= width; i++)
            {
                // A band's level is its gain plus the filters at its edges: band 1 low-pass at
                // Low_Hz; band 2 high-pass at Low_Hz plus low-pass at Mid_Hz; band 3 high-pass at
                // Mid_Hz plus low-pass at High_Hz; band 4 high-pass at High_Hz. Bands 2 and 3 use
                // the same formula in both cases where they appear, so either call leaves the same
                // points.
                switch (duan)
                {
                    case 1:
                        this_stage = Low_lnkwtz(XToHZ(i), getDuanHz(1)) + gainLow;
                        base1 = High_lnkwtz(XToHZ(i), getDuanHz(1)) + Low_lnkwtz(XToHZ(i), getDuanHz(2)) + gainMid1;
                        break;
                    case 2:
                        this_stage = High_lnkwtz(XToHZ(i), getDuanHz(1)) + Low_lnkwtz(XToHZ(i), getDuanHz(2)) + gainMid1;
                        base1 = High_lnkwtz(XToHZ(i), getDuanHz(2)) + Low_lnkwtz(XToHZ(i), getDuanHz(3)) + gainMid2;
                        break;
                    case 3:
                        this_stage = High_lnkwtz(XToHZ(i), getDuanHz(2)) + Low_lnkwtz(XToHZ(i), getDuanHz(3)) + gainMid2;
                        base1 = High_lnkwtz(XToHZ(i), getDuanHz(3)) + gainHigh;
                        break;
                }
                p_band.Add(new Point(i, dBToY(this_stage)));
                p_sum.Add(new Point(i, dBToY(base1)));
            }
            // Closing points past the right edge and down at the bottom, so each outline can be
            // filled as an area under its curve.
            p_band.Add(new Point(width + 2, p_band[p_band.Count - 1].Y));
            p_band.Add(new Point(width + 2, height));
            p_band.Add(new Point(-2, p_band[0].Y + height));


            p_sum.Add(new Point(width + 2, p_sum[p_sum.Count - 1].Y));
            p_sum.Add(new Point(width + 2, height));
            p_sum.Add(new Point(-2, p_sum[0].Y + height));
            switch (duan)
            {
                case 1:
                    point_Low = p_band;
                    point_Mid1 = p_sum;
                    break;
                case 2:
                    point_Mid1 = p_band;
                    point_Mid2 = p_sum;

                    break;
                case 3:
                    point_Mid2 = p_band;
                    point_High = p_sum;

                    break;
            }
            // Keeps the thumb's X matched to the split frequency after every redraw.
            SetThumb(duan);

        }
        #endregion

        public void SetThumb(int duan)
        {
            switch (duan)
            {
                case 1:
                Canvas.SetLeft(thump_low, HzToX(Low_Hz));
                    break;
                    case 2:
                    Canvas.SetLeft(thump_mid, HzToX(Mid_Hz));
                    break;
                    case 3:
                Canvas.SetLeft(thump_high, HzToX(High_Hz));
                    break;
            }

        }
        #region 各段公式计算
        //公式计算同段频率相接位置不同，考虑为增益差异，应为除去增益差
        public double getDuanHz(int duan)
        {
            // A non-positive frequency, or an index outside 1–3, falls back to 20 Hz, which keeps
            // HzToX and the filter ratios away from log10(0) and division by zero.
            switch (duan)
            {
                case 1:
                    if (Low_Hz > 0)
                        return Low_Hz;
                    break;
                case 2:
                    if (Mid_Hz > 0)
                        return Mid_Hz;
                    break;
                case 3:
                    if (High_Hz > 0)
                        return High_Hz;
                    break;
                default:
                    return 20;
            }
            return 20;
        }
        public double Low_lnkwtz(double x_hz, double Hz)
        {
            // With r = x_hz/Hz this is -20·log10((1−r²)² + (1.414r)²): at r=1 it is -20·log10(2) ≈
            // -6 dB, far below Hz about 0 dB, and at r=10 it is -20·log10(10001) ≈ -80 dB.
            double hz_hz = x_hz / Hz;
            double hz_hz_p = Math.Pow(hz_hz, 2);
            double hp1 = Math.Pow((-hz_hz_p + 1), 2);
            double hp2 = Math.Pow((1.414 * hz_hz), 2);
            return -20 * Math.Log10(hp1 + hp2);

        }

        public double High_lnkwtz(double x_hz, double Hz)
        {
            // Same formula with r replaced by 1/r, a high-pass that is also about -6 dB at Hz, so
            // it meets the low-pass at an equal level at a shared split.
            double hz_hz = x_hz / Hz;
            double hz_hz_p = Math.Pow(hz_hz, 2);
            double hp1 = Math.Pow((-1 / hz_hz_p + 1), 2);
            double hp2 = Math.Pow((1.414 / hz_hz), 2);
            return -20 * Math.Log10(hp1 + hp2);
        }
        #endregion
        #region 坐标转换计算
        public double HzToX(double hz)
        {
            // A frequency of exactly 0 returns 1 instead of taking log10(0).
            if (hz == 0)
            {
                return 1;
            }
            // x = (log10 hz − log10 minHz) · width / (log10 maxHz − log10 minHz); with width 800,
            // 10 Hz gives 0 and 1000 Hz gives 2·800/3.477 ≈ 460.2.
            double x = (Math.Log10(hz) - log10_minHz) * (width / loghz_divisor);
            return x;
        }
        public double XToHZ(double X)
        {
            // Inverse of HzToX: x = 0 gives minHz and x = width gives maxHz.
            double hz = Math.Pow(10, X * loghz_divisor / width + log10_minHz);
            return hz;
        }

        public double dBToY(double dB)
        {
            // 84 dB spread over the height with +24 dB at the top; at height 420 each dB is 5 px,
            // 0 dB sits at 120 and -60 dB at 420.
            double yd = (24 - dB) * (height / 84);
            return yd;
        }

        public double YTodB(double Y)
        {
            // Inverse of dBToY.
            double db = 24 - (Y) / height * 84;
            return db;
        }
        #endregion



    }
}
