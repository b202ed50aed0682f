/*
 * Draws an editable three-crossover frequency response graph for one output channel and keeps the
 * crossover frequencies in step with that channel's DEQ data. The X axis is logarithmic from 10 Hz
 * to 30 kHz and the Y axis runs linearly from +24 dB at the top to -30 dB at the bottom. Dragging
 * a thumb, typing in a numeric box or a change in the bound DEQ_Out object all set Low_Hz, Mid_Hz
 * or High_Hz. Each change runs HzPropertyChanged, which rebuilds the two band polygons on either
 * side of that crossover and moves its thumb. Selecting a channel swaps the DEQ_Out source and
 * rebinds it; resize recomputes the axis constants and redraws the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// DEQPage_MIDARA.xaml 的交互逻辑
    /// </summary>
    public partial class DEQPage_MIDARA : System.Windows.Controls.Page
    {
        #region//属性
        /// <summary>
        /// Filled outline of the lowest band. setPloyLine replaces the whole collection instead of
        /// editing it, so each redraw sets a new property value.
        /// </summary>
        public PointCollection point_Low
        {
            get { return (PointCollection)GetValue(point_LowProperty); }
            set { SetValue(point_LowProperty, value); }
        }
        public static readonly DependencyProperty point_LowProperty =
            DependencyProperty.Register("point_Low", typeof(PointCollection), typeof(DEQPage_MIDARA), new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Outline of the band between the low and mid crossovers.
        /// </summary>
        public PointCollection point_Mid1
        {
            get { return (PointCollection)GetValue(point_Mid1Property); }
            set { SetValue(point_Mid1Property, value); }
        }
        public static readonly DependencyProperty point_Mid1Property =
            DependencyProperty.Register("point_Mid1", typeof(PointCollection), typeof(DEQPage_MIDARA), new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Outline of the band between the mid and high crossovers.
        /// </summary>
        public PointCollection point_Mid2
        {
            get { return (PointCollection)GetValue(point_Mid2Property); }
            set { SetValue(point_Mid2Property, value); }
        }
        public static readonly DependencyProperty point_Mid2Property =
            DependencyProperty.Register("point_Mid2", typeof(PointCollection), typeof(DEQPage_MIDARA), new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Outline of the band above the high crossover.
        /// </summary>
        public PointCollection point_High
        {
            get { return (PointCollection)GetValue(point_HighProperty); }
            set { SetValue(point_HighProperty, value); }
        }
        public static readonly DependencyProperty point_HighProperty =
            DependencyProperty.Register("point_High", typeof(PointCollection), typeof(DEQPage_MIDARA), new PropertyMetadata(new PointCollection()));

        public PointCollection point_Sum
        {
            get { return (PointCollection)GetValue(point_SumProperty); }
            set { SetValue(point_SumProperty, value); }
        }
        public static readonly DependencyProperty point_SumProperty =
            DependencyProperty.Register("point_Sum", typeof(PointCollection), typeof(DEQPage_MIDARA), new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Selected channel number, 1 to 4; copy and paste use TD - 1 as the channel index.
        /// </summary>
        public int TD = 1;

        public bool Bypass
        {
            get { return (bool)GetValue(BypassProperty); }
            set { SetValue(BypassProperty, value); }
        }

        public static readonly DependencyProperty BypassProperty =
            DependencyProperty.Register("Bypass", typeof(bool), typeof(DEQPage_MIDARA), new PropertyMetadata(false));


        /// <summary>
        /// Low crossover frequency in Hz. Every change, whatever its source, goes through
        /// HzPropertyChanged and redraws the graph.
        /// </summary>
        public double Low_Hz
        {
            get { return (double)GetValue(Low_HzProperty); }
            set { SetValue(Low_HzProperty, value); }
        }

        public static readonly DependencyProperty Low_HzProperty =
            DependencyProperty.Register("Low_Hz", typeof(double), typeof(DEQPage_MIDARA), new PropertyMetadata(112.5,HzPropertyChanged));

        public double Mid_Hz
        {
            get { return (double)GetValue(Mid_HzProperty); }
            set { SetValue(Mid_HzProperty, value); }
        }

        public static readonly DependencyProperty Mid_HzProperty =
            DependencyProperty.Register("Mid_Hz", typeof(double), typeof(DEQPage_MIDARA), new PropertyMetadata(1000.0,HzPropertyChanged));

        public double High_Hz
        {
            get { return (double)GetValue(High_HzProperty); }
            set { SetValue(High_HzProperty, value); }
        }

        public static readonly DependencyProperty High_HzProperty =
            DependencyProperty.Register("High_Hz", typeof(double), typeof(DEQPage_MIDARA), new PropertyMetadata(10000.0,HzPropertyChanged));
        #endregion



        /// <summary>
        /// Canvas height in pixels, set on each size change and used by the dB-to-Y mapping.
        /// </summary>
        private double height;
        /// <summary>
        /// Y pixel of the 0 dB level; the thumbs sit on this row.
        /// </summary>
        private double dB0_Y;

        /// <summary>
        /// Plotted frequency range. It is wider than the drag limits below, so the 20 Hz and 20 kHz
        /// ends stay inside the canvas.
        /// </summary>
        private double maxHz = 30000, minHz = 10, width = 800;
        /// <summary>
        /// Log10 of the plot range and its span. These defaults apply only until the first
        /// Canvas_SizeChanged recomputes them from minHz and maxHz.
        /// </summary>
        private double log10_minHz = 1, log10_maxHz = 2, loghz_divisor = 2;

        /// <summary>
        /// Clamp range for frequencies chosen by dragging a thumb; getDuanHz also falls back to
        /// minLimitHz.
        /// </summary>
        private double maxLimitHz = 20000, minLimitHz = 20;
        /// <summary>
        /// Per-band dB offsets added to each curve in setPloyLine.
        /// </summary>
        private double gainLow, gainMid1, gainMid2, gainHigh;

        private DEQ_Out DEQData;

        public DEQPage_MIDARA()
        {
            InitializeComponent();
            // Makes the page's own dependency properties the default binding source for its XAML.
            this.DataContext = this;
        }


        #region//依赖属性变化
        /// <summary>
        /// Dependency property callbacks run only when the value really changes. Setting a
        /// frequency to its current value therefore neither redraws nor moves the thumb.
        /// </summary>
        private static void HzPropertyChanged(DependencyObject obj,DependencyPropertyChangedEventArgs e)
        {
            DEQPage_MIDARA page = obj as DEQPage_MIDARA;
            switch (e.Property.Name)
            {
                case "Low_Hz":
                    // Each crossover belongs to one segment index: low 1, mid 2, high 3.
                    page.setPloyLine(1);
                    break;
                case "Mid_Hz":
                    page.setPloyLine(2);
                    break;
                case "High_Hz":
                    page.setPloyLine(3);
                    break;
            }
        }
        #endregion

        //绑定
        public void bindings()
        {
            //绑定Hz
            Binding bindHz_Low = new Binding("Low_Hz")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // Two-way binding with the PropertyChanged trigger, so each number typed into the box
            // reaches Low_Hz and redraws at once.
            low_hz.SetBinding(Page.NumericBox.numberProperty, bindHz_Low);
            Binding bindHz_Mid = new Binding("Mid_Hz")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            mid_hz.SetBinding(Page.NumericBox.numberProperty, bindHz_Mid);
            Binding bindHz_High = new Binding("High_Hz")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            high_hz.SetBinding(Page.NumericBox.numberProperty, bindHz_High);
        }

        /// <summary>
        /// 绑定DEQdata
        /// </summary>
        public void BindDEQdata()
        {
            // With no channel data selected yet, the page keeps its local frequency values.
            if (DEQData == null)
                return ;
            //低频
            Binding bindHz_Low = new Binding("LowHz")
            {
                Source = this.DEQData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            // The 50 ms Delay holds back writes from the page to DEQData. A thumb drag therefore
            // updates the source only after 50 ms without a new value, not on every pixel.
            this.SetBinding(Low_HzProperty, bindHz_Low);

            //中频
            Binding bindHz_Mid = new Binding("MidHz")
            {
                Source = this.DEQData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            this.SetBinding(Mid_HzProperty, bindHz_Mid);

            //高频
            Binding bindHz_High = new Binding("HighHz")
            {
                Source = this.DEQData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Delay = 50
            };
            this.SetBinding(High_HzProperty, bindHz_High);
            //bypass
            Binding bindBypass = new Binding("ByPass")
            {
                Source = this.DEQData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // Bypass is bound without a delay, so a toggle reaches DEQData at once.
            this.SetBinding(BypassProperty, bindBypass);

        }

        public void setDEQData(DEQ_Out data)
        {
            this.DEQData = data;
            // Rebinding replaces the old bindings on the same properties, so only the newly
            // selected channel's object is updated from here on.
            BindDEQdata();
            // The separate curve control receives the same channel object.
            DEQcurveMIDARA.setDEQData(data);
        }

        /// <summary>
        /// Every size change rebuilds the grid from scratch, and all X and Y conversions depend on
        /// the width, height and log constants set here.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //清除画布
            canvas_bg.Children.Clear();
            //获取图像大小
            width = canvas_bg.ActualWidth;
            // Canvas height of 27 units of height/27, each worth 2 dB of the 54 dB span.
            height = canvas_bg.ActualHeight;
           
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            // With minHz 10 and maxHz 30000 the span is about 3.477 decades.
            loghz_divisor = log10_maxHz - log10_minHz;
            // 24 dB below the top of a 54 dB span: for a height of 540 this is Y = 240.
            dB0_Y = dBToY(0);
            //生成横线
            for (int i = 0; i < 7; i++)
            {
                Line line = new Line();
                line.Opacity = 0.5;
                line.SnapsToDevicePixels = true;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = 0;
                line.X2 = width;
                // Seven horizontal grid lines. i = 0 gives Y = 0 (+24 dB) and i = 1 gives 2h/27
                // (+20 dB). From i = 2 each step is 5h/27, or 10 dB, so the lines fall at +10, 0,
                // -10, -20 and -30 dB, the last on the bottom edge.
                if (i == 1 || i == 0)
                    line.Y1 = height / 27 * 2 * i;
                else 
                    line.Y1 = (height / 27) * (i - 1) * 5 + (height / 27) * 2;
                line.Y2 = line.Y1;
                canvas_bg.Children.Add(line);
            }
            // Vertical grid lines at 1 to 9 times each decade from 10 Hz, ending at the 30 kHz
            // right edge.
            double[] HzArray = { 10,20,30,40,50,60,70,80,90,100,200,300,
                            400,500,600,700,800,900,1000,2000,3000,4000,
                            5000,6000,7000,8000,9000,10000,20000,30000 };
            for (int i = 0; i < HzArray.Length; i++)
            {
                Line line = new Line();
                line.Opacity = 0.5;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = HzToX(HzArray[i]);
                line.Y1 = 0;
                line.X2 = HzToX(HzArray[i]);
                line.Y2 = height;
                canvas_bg.Children.Add(line);
            }

            // The thumbs are placed only after dB0_Y is recomputed for the new height.
            setThumpY();
            // All three segments are redrawn because every point depends on the new width and
            // height.
            setPloyLine(1);
            setPloyLine(2);
            setPloyLine(3);
        }

        /// <summary>
        /// Puts all three thumbs on the 0 dB row; only their horizontal position tracks frequency.
        /// </summary>
        public void setThumpY()
        {
            Canvas.SetTop(thump_low, dB0_Y);
            Canvas.SetTop(thump_mid, dB0_Y);
            Canvas.SetTop(thump_high, dB0_Y);
        }

        private void thump_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            //获取拖动的thump
            System.Windows.Controls.Primitives.Thumb thump = sender as System.Windows.Controls.Primitives.Thumb;
            // Position comes from the thumb's current left edge plus the drag offset. The thumb
            // itself is moved later by SetThumb once the frequency property changes.
            double x = Canvas.GetLeft(thump) + e.HorizontalChange;
            // Rounded to whole Hz. For example, with width 800, x = 460 maps to about 998 Hz.
            double newHz = Math.Round(XToHZ(x));

            // Clamped to 20 Hz to 20 kHz, although the plot reaches 10 Hz to 30 kHz.
            if (newHz > maxLimitHz)  
                newHz = maxLimitHz;
            else if (newHz < minLimitHz)
                newHz = minLimitHz;

            // The thumb is identified by its XAML name; any other sender is ignored.
            switch (thump.Name)
            {
                case "thump_low":
                    Low_Hz = newHz;
                    break;
                case "thump_mid":
                    Mid_Hz = newHz;
                    break;
                case "thump_high":
                    High_Hz = newHz;
                    break;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without selected channel data or if the user declines the
            // confirmation dialog.
            if (DEQData != null&&MainWindow.Show_isokWindow(this.FindResource("tip_to_reset") as string))
            {
                // With the test flag set, the reset applies to demo data; otherwise a reset
                // command for this channel number is sent over UDP.
                if (QuanJu.TestFalge == true)
                {
                    DemoData.ResetDEQ118((byte)DEQData.TDNums);
                }
                else
                {
                    Udp.UDP.SendStruct(Struct_test.Gongneng.Reset_dynamics_filter, (byte)Struct_test.Responsed.并发广播命令, (byte)DEQData.TDNums,
                        Struct_test.in_out_flag.发, 0, null);
                }
                // Waits 500 ms before redrawing from the current frequency values.
                MainWindow.Sleep(500);//延时
                setPloyLine(1);
                setPloyLine(2);
                setPloyLine(3);
            }
        }

        public void Reset_DEQ_point(Point p1, Point p2, Point p3)
        {

        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Number of output channels. 1 or fewer hides ra1 and ra2, 2 hides ra3 and ra4, and 3
            // hides only ra4.
            int num = QuanJu.Basic1.OutTDNum;
            if(num<=1)
            {
                ra1.Visibility = Visibility.Hidden;
                ra2.Visibility = Visibility.Hidden;
            }
            if (num <= 2)
            {
                ra3.Visibility = Visibility.Hidden;
            }
            if (num <= 3)
            {
                ra4.Visibility = Visibility.Hidden;
            }
            // Loads the channel held in TD and checks its radio button. Other values of TD leave
            // no data selected.
            switch (TD)
            {
                //1通道
                case 1:
                    setDEQData(QuanJu.CH_out1.DEQData);
                    ra1.IsChecked = true;
                    break;
                //2通道
                case 2:
                    setDEQData(QuanJu.CH_out2.DEQData);
                    ra2.IsChecked = true;
                    break;
                //3通道
                case 3:
                    setDEQData(QuanJu.CH_out3.DEQData);
                    ra3.IsChecked = true;
                    break;
                //4通道
                case 4:
                    setDEQData(QuanJu.CH_out4.DEQData);
                    ra4.IsChecked = true;
                    break;
            }
            // The numeric boxes are bound after the channel data, once the frequency properties
            // carry that channel's values.
            bindings();
        }


        /// <summary>
        /// Last copied channel settings; paste stays disabled until a copy has filled this.
        /// </summary>
        private SynDEQ_Data SDEQ_Copy = new SynDEQ_Data();
        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            // Reads the settings for the current channel index TD - 1 from demo data.
            SDEQ_Copy = DemoData.getSynDEQ_Data118(TD - 1);
            Udp.UDP_tool.showTip(0, true);
            this.bt_paste.IsEnabled = true;
        }
        private void PasteButton_Click(object sender, RoutedEventArgs e)
        {
            // The local store is updated between sendSwitch(false) and sendSwitch(true). The
            // explicit UDP send to channel TD - 1 follows after sending is switched back on.
            LinkFunction.sendSwitch(false);
            ReceiveDatas.RD_All.setDEQ(SDEQ_Copy, TD - 1);
            LinkFunction.sendSwitch(true);
            Udp.UDP.SendStructOut(Struct_test.Gongneng.Dynamics_filter_CH_data_code
                , (byte)((byte)TD - 1), 0, SDEQ_Copy);
            Udp.UDP_tool.showTip(1, true);
        }

        private void CH_Checked(object sender, RoutedEventArgs e)
        {
            // Radio buttons can raise Checked while the page is being built; those events are
            // ignored until the page has loaded.
            if (!this.IsLoaded)
                return;
            RadioButton ra = sender as RadioButton;
            switch (ra.Name)
            {
                case "ra1":
                    setDEQData(QuanJu.CH_out1.DEQData);
                    TD = 1;
                    break;
                case "ra2":
                    setDEQData(QuanJu.CH_out2.DEQData);
                    TD = 2;
                    break;
                case "ra3":
                    setDEQData(QuanJu.CH_out3.DEQData);
                    TD = 3;
                    break;
                case "ra4":
                    setDEQData(QuanJu.CH_out4.DEQData);
                    TD = 4;
                    break;
            }
            // All three segments are redrawn because the new channel's frequencies come in through
            // the bindings.
            setPloyLine(1);
            setPloyLine(2);
            setPloyLine(3);
        }

        #region 频率响应算法
        //折线段
        //y=Low_lnkwtz(x);带入折线点要注意转换Hz和dB
        public void setPloyLine(int duan)
        {
            // points gets the band below crossover duan and points2 the band above it. Each
            // becomes a closed polygon.
            PointCollection points = new PointCollection();
            PointCollection points2 = new PointCollection();

            //从X轴0开始绘制，但像素无限小，所以接近0时，取1
            //所以X值会有误差
            double duan1Hz = getDuanHz(duan);
            // Despite its name, startHz holds the X pixel of the crossover.
            double startHz = HzToX(duan1Hz);
            if (startHz < 0)
                startHz = 0;
            double y1 = 0, y2 = 0;
            // The loop starts at the fractional part of that X, a value in [0, 1), then steps one
            // pixel at a time to width. Every column is sampled, with the crossover falling on an
            // integer step. For example, startHz 460.2 gives x = 0.2, 1.2, … 799.2.
            for (double x = startHz - (int)startHz; x <= width; x++)
            {
                switch (duan)
                {
                    case 1:
                        // The lowest band is a low-pass at the low crossover. The first mid band
                        // is a high-pass at the low crossover plus a low-pass at the mid
                        // crossover. Adding dB values multiplies the two magnitudes.
                        y1 = Low_lnkwtz(XToHZ(x), getDuanHz(1))+gainLow;
                        y2 = High_lnkwtz(XToHZ(x), getDuanHz(1))+Low_lnkwtz(XToHZ(x), getDuanHz(2))+gainMid1;
                        break;
                    case 2:
                        y1 = High_lnkwtz(XToHZ(x), getDuanHz(1)) + Low_lnkwtz(XToHZ(x), getDuanHz(2))+gainMid1;
                        y2 = High_lnkwtz(XToHZ(x), getDuanHz(2)) + Low_lnkwtz(XToHZ(x), getDuanHz(3))+gainMid2;
                        break;
                    case 3:
                        y1 = High_lnkwtz(XToHZ(x), getDuanHz(2)) + Low_lnkwtz(XToHZ(x), getDuanHz(3))+gainMid2;
                        // The top band is a high-pass at the high crossover.
                        y2 = High_lnkwtz(XToHZ(x), getDuanHz(3))+gainHigh;
                        break;
                }

                points.Add(new Point(x, dBToY(y1)));
                points2.Add(new Point(x, dBToY(y2)));
            }
            //添加右下角
            points.Add(new Point(width + 2, points[points.Count - 1].Y));
            points.Add(new Point(width + 2, height));
            //添加左下角
            points.Add(new Point(-2, points[0].Y + height));
           
            points2.Add(new Point(width + 2, points2[points2.Count - 1].Y));
            points2.Add(new Point(width + 2, height));
            points2.Add(new Point(-2, points2[0].Y + height));

            // Each redraw replaces both bands next to the crossover. Moving the mid crossover, for
            // example, changes point_Mid1 and point_Mid2.
            switch (duan)
            {
                case 1:
                    point_Low = points;
                    point_Mid1 = points2;
                    break;
                case 2:
                    point_Mid1 = points;
                    point_Mid2 = points2;
                    break;
                case 3:
                    point_Mid2 = points;
                    point_High = points2;
                    break;
            }
            SetThumb(duan);
        }

        /// <summary>
        /// Moves only the thumb of the given segment to its crossover's X position.
        /// </summary>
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
        /// <summary>
        /// Returns the crossover frequency for the segment, or 20 Hz when it is not positive or the
        /// segment is unknown. This keeps the division and the logarithms in the filter formulas
        /// defined.
        /// </summary>
        public double getDuanHz(int duan)
        {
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
                    return minLimitHz;
            }
            return minLimitHz;
        }

        /// <summary>
        /// 低频线性公式，返回dB，输入频率Hz
        /// </summary>
        /// <param name="x_hz">点或曲线频率点</param>
        /// <param name="Hz">设置的Hz</param>
        /// <returns>dB</returns>
        public double Low_lnkwtz(double x_hz, double Hz)
        {
            // K is the frequency ratio. The denominator is the squared magnitude of a second-order
            // Butterworth low-pass, and -20·log10 of it gives that magnitude squared in dB. At K =
            // 1 the sum is about 2, giving about -6 dB. At K = 0.1 it is about 1.0001, or 0 dB; at
            // K = 10 it is about 10001, or -80 dB.
            double K = x_hz / Hz;
            double K2 = Math.Pow(K, 2);
            double dB = -20 * Math.Log10(Math.Pow(-K2 + 1, 2) + Math.Pow(1.414 * K, 2));
            return dB;
        }

        /// <summary>
        /// 高频线性公式，返回dB，输入频率Hz
        /// </summary>
        /// <returns></returns>
        public double High_lnkwtz(double x_hz, double Hz)
        {
            double K = x_hz / Hz;
            double K2 = Math.Pow(K, 2);
            // The same response mirrored with 1 / K: about -6 dB at the crossover, near 0 dB well
            // above it and falling about 80 dB per decade below it.
            double dB = -20 * Math.Log10(Math.Pow(-1 / K2 + 1, 2) + Math.Pow(1.414 / K, 2));
            return dB;
        }
        #endregion
        #region//Hz与X转换
        //频率转换成X轴
        public double HzToX(double hz)
        {
            //由于log0是没意义的数
            if (hz == 0)
                return 1;
            // Example with width 800: 1000 Hz gives (3 - 1) × 800 / 3.477 ≈ 460.2 px, and 10 Hz
            // gives 0.
            double x = (Math.Log10(hz) - log10_minHz) * (width / (loghz_divisor));
            return x;
        }

        //X轴转换成频率
        public double XToHZ(double X)
        {
            // Inverse of HzToX; X = 0 gives 10 Hz and X = width gives 30 kHz.
            double hz = Math.Pow(10, (X * loghz_divisor / width) + log10_minHz);
            return hz;
        }

        #endregion

        #region//dB与Y轴转换
        public double dBToY(double dB)
        {
            // Maps +24 dB to 0 and -30 dB to height across the 54 dB span. With height 540, each
            // dB is 10 px and -6 dB lands at Y = 300.
            return (24 - dB) * (height / (24 + 24 + 6));
        }
        public double YTodB(double Y)
        {
            // Inverse of dBToY: Y = 0 gives +24 dB and Y = height gives -30 dB.
            return 24 - Y / height * (24 + 24 + 6);
        }

        #endregion

    }
}
