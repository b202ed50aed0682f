/*
 * Draws the combined response of a two-band equalizer on a log-frequency canvas and lets the user
 * edit each band through numeric boxes or by dragging handles. Each band's frequency, gain, Q,
 * filter type and enable flag live in dependency properties. setPloyLine samples every pixel
 * column through getY_Type and the EQ_* magnitude formulas, then publishes the band curve and the
 * summed curve as PointCollections. setThump and setThump_Q then move the handles to match those
 * values. Dragging works the other way: thump_DragDelta turns handle positions back into Hz, dB
 * and Q, writes the properties and redraws. All coordinate helpers read width, height and the log
 * bounds that Canvas_SizeChanged sets, so drawing depends on the canvas having been sized first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Limiter_Fre_Shaping.xaml 的交互逻辑
    /// </summary>
    public partial class Limiter_Fre_Shaping : UserControl
    {
        /// <summary>
        /// Frequency rank of the band whose Hz handle is visible: 0 when that band has the lower or
        /// equal frequency, 1 when it has the higher one. Only setThump writes it.
        /// </summary>
        public static readonly DependencyProperty select_line_numProperty =
    DependencyProperty.Register(
    "select_line_num",
          typeof(int),
          typeof(Limiter_Fre_Shaping),
    new PropertyMetadata(0));

        public int select_line_num
        {
            get { return (int)GetValue(select_line_numProperty); }
            set { SetValue(select_line_numProperty, value); }
        }


        /// <summary>
        /// The metadata default is a single PointCollection shared by every instance of the
        /// control. setPloyLine always assigns a fresh collection instead of adding points to the
        /// existing one.
        /// </summary>
        public static readonly DependencyProperty point_Line1Property =
          DependencyProperty.Register(
          "point_Line1",
                typeof(PointCollection),
                typeof(Limiter_Fre_Shaping),
          new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Band 1 curve: a 0 dB start point at X=0, one point per pixel column, and a 0 dB end
        /// point just past the right edge, so a filled shape closes along the 0 dB line.
        /// </summary>
        public PointCollection point_Line1
        {
            get { return (PointCollection)GetValue(point_Line1Property); }
            set { SetValue(point_Line1Property, value); }
        }

        public static readonly DependencyProperty point_Line2Property =
         DependencyProperty.Register(
         "point_Line2",
               typeof(PointCollection),
               typeof(Limiter_Fre_Shaping),
         new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// Band 2 curve, built the same way as point_Line1 but written by setPloyLine(1).
        /// </summary>
        public PointCollection point_Line2
        {
            get
            {
                return (PointCollection)GetValue(point_Line2Property);
            }

            set { SetValue(point_Line2Property, value); }
        }
        public static readonly DependencyProperty point_LineSumProperty =
    DependencyProperty.Register(
    "point_LineSum",
          typeof(PointCollection),
          typeof(Limiter_Fre_Shaping),
    new PropertyMetadata(new PointCollection()));

        /// <summary>
        /// 总线的点
        /// </summary>
        public PointCollection point_LineSum
        {

            get
            {
                return (PointCollection)GetValue(point_LineSumProperty);
            }

            set { SetValue(point_LineSumProperty, value); }
        }
        /// <summary>
        /// Centre or corner frequency of band 1, defaulting to 100 Hz. Dragged values are clamped
        /// to 20..20000 and rounded to whole Hz. Several handlers compare Hz_Line1 &gt; Hz_Line2 to
        /// decide which band counts as the lower one.
        /// </summary>
        public static readonly DependencyProperty Hz_Line1Property =
       DependencyProperty.Register(
         "Hz_Line1",
         typeof(double),
         typeof(Limiter_Fre_Shaping),
       new PropertyMetadata(100.0));
        public double Hz_Line1
        {
            get
            {
                return (double)GetValue(Hz_Line1Property);
            }

            set { SetValue(Hz_Line1Property, value); }
        }
        /// <summary>
        /// Defaults to 1000 Hz. This value also fixes the sub-pixel phase of the sampling loop in
        /// setPloyLine.
        /// </summary>
        public static readonly DependencyProperty Hz_Line2Property =
       DependencyProperty.Register(
         "Hz_Line2",
         typeof(double),
         typeof(Limiter_Fre_Shaping),
       new PropertyMetadata(1000.0));

        public double Hz_Line2
        {
            get
            {
                return (double)GetValue(Hz_Line2Property);
            }

            set { SetValue(Hz_Line2Property, value); }
        }
        /// <summary>
        /// Band gain in dB, defaulting to +15. A drag clamps it to -15..15 and rounds it to 0.1 dB.
        /// </summary>
        public static readonly DependencyProperty Gain_Line1Property =
                  DependencyProperty.Register(
                    "Gain_Line1",
                    typeof(double),
                    typeof(Limiter_Fre_Shaping),
                  new PropertyMetadata(15.0));

        public double Gain_Line1
        {

            get
            {
                return (double)GetValue(Gain_Line1Property);
            }

            set { SetValue(Gain_Line1Property, value); }
        }
        public static readonly DependencyProperty Gain_Line2Property =
                   DependencyProperty.Register(
                     "Gain_Line2",
                     typeof(double),
                     typeof(Limiter_Fre_Shaping),
                   new PropertyMetadata(-15.0));

        public double Gain_Line2
        {
            get
            {
                return (double)GetValue(Gain_Line2Property);
            }

            set { SetValue(Gain_Line2Property, value); }
        }
        /// <summary>
        /// Centre frequency divided by bandwidth. Drags produce values from 0.1 to 30, rounded to
        /// 0.1. setThump_Q divides the frequency by this value to get the bandwidth.
        /// </summary>
        public static readonly DependencyProperty Q_Line1Property =
              DependencyProperty.Register(
                "Q_Line1",
                typeof(double),
                typeof(Limiter_Fre_Shaping),
              new PropertyMetadata(0.5));

        public double Q_Line1
        {

            get
            {
                return (double)GetValue(Q_Line1Property);
            }

            set { SetValue(Q_Line1Property, value); }
        }
        public static readonly DependencyProperty Q_Line2Property =
                   DependencyProperty.Register(
                     "Q_Line2",
                     typeof(double),
                     typeof(Limiter_Fre_Shaping),
                   new PropertyMetadata(0.5));

        public double Q_Line2
        {

            get
            {
                return (double)GetValue(Q_Line2Property);
            }

            set { SetValue(Q_Line2Property, value); }
        }
        /// <summary>
        /// 0 selects peaking, 1 low shelf and 2 high shelf. getY_Type draws any other value as a
        /// flat 0 dB line.
        /// </summary>
        public static readonly DependencyProperty Type_Line1Property =
                     DependencyProperty.Register(
                       "Type_Line1",
                       typeof(int),
                       typeof(Limiter_Fre_Shaping),
                     new PropertyMetadata(0));

        public int Type_Line1
        {

            get
            {
                return (int)GetValue(Type_Line1Property);
            }

            set { SetValue(Type_Line1Property, value); }
        }
        public static readonly DependencyProperty Type_Line2Property =
                  DependencyProperty.Register(
                    "Type_Line2",
                    typeof(int),
                    typeof(Limiter_Fre_Shaping),
                  new PropertyMetadata(0));

        public int Type_Line2
        {

            get
            {
                return (int)GetValue(Type_Line2Property);
            }

            set { SetValue(Type_Line2Property, value); }
        }
        /// <summary>
        /// When false, the band contributes 0 dB to both curves, and showThump hides its three
        /// handles.
        /// </summary>
        public static readonly DependencyProperty Isuse_Line1Property =
                 DependencyProperty.Register(
                   "Isuse_Line1",
                   typeof(bool),
                   typeof(Limiter_Fre_Shaping),
                 new PropertyMetadata(false));

        public bool Isuse_Line1
        {

            get
            {
                return (bool)GetValue(Isuse_Line1Property);
            }

            set { SetValue(Isuse_Line1Property, value); }
        }
        public static readonly DependencyProperty Isuse_Line2Property =
                DependencyProperty.Register(
                  "Isuse_Line2",
                  typeof(bool),
                  typeof(Limiter_Fre_Shaping),
                new PropertyMetadata(false));

        public bool Isuse_Line2
        {
            get
            {
                return (bool)GetValue(Isuse_Line2Property);
            }

            set { SetValue(Isuse_Line2Property, value); }
        }

        /// <summary>
        /// Frequencies at the left edge (10 Hz) and right edge (25000 Hz) of the canvas.
        /// </summary>
        double maxHz = 25000;
        double minHz = (10);
        /// <summary>
        /// Canvas_SizeChanged overwrites these with log10(minHz), log10(maxHz) and their
        /// difference. Until then HzToX uses these initial values, for example 100 Hz → (2−1)·800/2
        /// = 400 with the initial width of 800.
        /// </summary>
        double log10_minHz = 1;
        double log10_maxHz = 2;
        double loghz_divisor = 2;

        /// <summary>
        /// Setting DataContext to the control itself lets bindings without an explicit source
        /// resolve against its own dependency properties.
        /// </summary>
        public Limiter_Fre_Shaping()
        {
            InitializeComponent();
            Polyline pl2 = new Polyline();
            this.DataContext = this;
        }

        /// <summary>
        /// Both are copied from canvas1's actual size. height starts at 0, so before the first size
        /// change dBToY maps every gain to Y=0.
        /// </summary>
        double width = 800;
        double height;
        /// <summary>
        /// X positions of 20 Hz and 20 kHz, and Y positions of +15 dB and -15 dB.
        /// getPoints_forhz_db keeps Hz handle centres inside this box. margeY1 is the smaller Y
        /// because positive gain is drawn higher.
        /// </summary>
        double margeX1, margeX2, margeY1, margeY2;

        /// <summary>
        /// Set to false by thump_DragDelta for the length of a drag step, so TextBox_TextChanged_1
        /// does not redraw in the middle of it.
        /// </summary>
        bool isSetLine = true;
        /// <summary>
        /// Rebuilds only the grid lines and frequency labels. Curves and handles keep the positions
        /// computed from the previous size until setPloyLine runs again.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Removes every child of canvas1, so each resize starts from an empty canvas instead
            // of stacking new grid lines on old ones.
            canvas1.Children.Clear();
            width = canvas1.ActualWidth;
            height = canvas1.ActualHeight;
            // With width 800: divisor = log10(25000) − 1 ≈ 3.398, so 20 Hz → 70.9, 1 kHz → 470.9
            // and 20 kHz → 777.2 pixels.
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = log10_maxHz - log10_minHz;
            margeX1 = HzToX(20);
            margeX2 = HzToX(20000);
            margeY1 = dBToY(15);
            margeY2 = dBToY(-15);
            // j runs 0..8, so the lines include both the top and bottom edges. With 48 dB spread
            // over the full height, each step is 6 dB: +24 at the top, 0 dB at j=4 and -24 at the
            // bottom.
            for (int j = 0; j < 9; j++)         //横线
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = 0;
                line.X2 = width;
                line.Y1 = height / 8 * j;
                line.Y2 = line.Y1;
                canvas1.Children.Add(line);
            }
            // Uses steps 1 to 9 in each decade from 10 Hz, plus 20000 and the right edge at 25000.
            // 10 Hz lands at X=0.
            double[] vertical_Line_num = new double[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000, 25000 };
            for (int i = 0; i < vertical_Line_num.Length; i++)          //竖线
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = HzToX(vertical_Line_num[i]);
                line.Y1 = 0;
                line.X2 = HzToX(vertical_Line_num[i]);
                line.Y2 = height;
                canvas1.Children.Add(line);
            }
            // Each label's left margin is its grid line's X minus 10 px.
            x_10.Margin = new Thickness(HzToX(10) - 10, 0, 0, 0);
            x_20.Margin = new Thickness(HzToX(20) - 10, 0, 0, 0);
            x_50.Margin = new Thickness(HzToX(50) - 10, 0, 0, 0);
            x_100.Margin = new Thickness(HzToX(100) - 10, 0, 0, 0);
            x_200.Margin = new Thickness(HzToX(200) - 10, 0, 0, 0);
            x_500.Margin = new Thickness(HzToX(500) - 10, 0, 0, 0);
            x_1k.Margin = new Thickness(HzToX(1000) - 10, 0, 0, 0);
            x_2k.Margin = new Thickness(HzToX(2000) - 10, 0, 0, 0);
            x_5k.Margin = new Thickness(HzToX(5000) - 10, 0, 0, 0);
            x_10k.Margin = new Thickness(HzToX(10000) - 10, 0, 0, 0);
            x_20k.Margin = new Thickness(HzToX(20000) - 10, 0, 0, 0);
        }



        //此方法设置加载后的UI
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings come first, then both curves are drawn, and each setPloyLine call also
            // positions that band's handles through setThump. After that, only the lower-frequency
            // band's handles are shown.
            setBinding();
            setPloyLine(0);
            setPloyLine(1);

            // Band 1 counts as the lower band when the frequencies are equal, which is the same
            // rule RadioButton_Click uses for tag "0".
            if (Hz_Line1 > Hz_Line2)
            {
                showThump(1);
            }
            else
            {
                showThump(0);
            }
        }

        #region 绘制EQ曲线

        public void setPloyLine(int duan)
        {
             PointCollection points1 = new PointCollection();             //当前段的曲线
            PointCollection points3 = new PointCollection();
            // The loop starts at the fractional part of band 2's centre X, so one sample lands
            // exactly on that centre. For example, defx = 470.9 gives d = 0.9, 1.9, …, 470.9.
            double defx = HzToX(Hz_Line2);
            double y_line1 = 0;
            double y_line2 = 0;
            points1.Add(new Point(0, height / 2));          //保证曲线图能从零开始
            for (double d = defx - (int)defx; d <= canvas1.ActualWidth; d+=1)  //这里的d 为像素级 step为1
            {
                // Both bands are evaluated at every column whatever duan is, because the summed
                // curve needs both.
                y_line1 = getY_Type(d, 0);
                y_line2 = getY_Type(d, 1);
                if (duan == 0)
                {
                    points1.Add(new Point(d, dBToY(y_line1)));
                }
                else if(duan == 1)
                {
                    points1.Add(new Point(d, dBToY(y_line2)));
                }
                // Adding dB values multiplies the two magnitudes, which is the response of the two
                // filters in series. For example, +6 dB and +6 dB at one frequency plot as +12 dB.
                points3.Add(new Point(d, dBToY(y_line1 + y_line2)));
            }
            points1.Add(new Point(width + 1, height / 2));

            points3.Add(new Point(width + 3, points3.Count > 0 ? points3[points3.Count - 1].Y : height / 2));  //这样能顺序且完整的显示下降线
            // Only the requested band's curve is replaced; the other band's curve stays as it was.
            // The sum is rebuilt every time, so a redraw of either band refreshes it.
            if (duan == 0)
            {
                point_Line1 = points1;
            }
            else if(duan == 1)
            {
                point_Line2 = points1;
            }
            
            point_LineSum = points3;
            // Moves this band's handles to the new values. It runs after the properties are
            // written so the handles and curves agree.
            setThump(duan);
        }
        /// <summary>
        /// Returns the gain in dB of one band at pixel column X. A disabled band, or one with an
        /// unknown type, returns 0.
        /// </summary>
        public double getY_Type(double X, int duan)
        {
            if (duan == 0)
            {
                if (!Isuse_Line1)
                {
                    return 0;
                }
                switch (Type_Line1)
                {
                    case 0: return EQ_Peaking(X, Gain_Line1, Q_Line1, Hz_Line1);
                    case 1: return EQ_lowShelf(X, Gain_Line1, Q_Line1, Hz_Line1);
                    case 2: return EQ_highShelf(X, Gain_Line1, Q_Line1, Hz_Line1);
                }
            }
            else
            {
                if (!Isuse_Line2)
                {
                    return 0;
                }
                switch (Type_Line2)
                {
                    case 0: return EQ_Peaking(X, Gain_Line2, Q_Line2, Hz_Line2);
                    case 1: return EQ_lowShelf(X, Gain_Line2, Q_Line2, Hz_Line2);
                    case 2: return EQ_highShelf(X, Gain_Line2, Q_Line2, Hz_Line2);
                }
            }
            return 0;
        }

        /// <summary>
        /// Test drawing: gives band 1 a random frequency and gain, then draws band 1 and the sum as
        /// peaking filters with Q fixed at 0.5. It ignores type and enable flags, and it does not
        /// move the handles.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            PointCollection points1 = new PointCollection();
            PointCollection points2 = new PointCollection();
            Random r1 = new System.Random();
            Line2.Opacity = 0.2;
            Line1.Opacity = 0.4;
            // Next(25000) yields 0..24999 and Next(-15, 15) yields -15..14, since the upper bounds
            // are exclusive.
            Hz_Line1 = r1.Next(25000);
            Gain_Line1 = r1.Next(-15, 15);
            double defx = HzToX(Hz_Line1);
            for (double d = defx - (int)defx; d < width; d++)
            {
                // Negating here and then adding the scaled value gives the same Y as dBToY of the
                // un-negated gain.
                double y1 = -EQ_Peaking(d, Gain_Line1, 0.5, Hz_Line1);
                double y2 = -EQ_Peaking(d, Gain_Line2, 0.5, Hz_Line2);
                points1.Add(new Point(d, y1 * (height / 48) + height / 2));
                points2.Add(new Point(d, (y1 + y2) * (height / 48) + height / 2));
            }
            points1.Add(new Point(width + 1, height / 2));
            points2.Add(new Point(width + 3, height / 2));
            point_Line1 = points1;
            point_LineSum = points2;
        }
        #endregion

        #region 滤波器算法及点绘制算法
        //峰值
        public double EQ_Peaking(double x, double dB, double Q, double Hz)
        {
            // Ratio of the sampled frequency to the centre frequency: 1 at the centre, 0.5 one
            // octave below. A = 10^(dB/40). The result is 10·log10 of the squared magnitude ratio.
            // At w=1 the ratio is (A/Q)²/(1/(AQ))² = A⁴, so the band returns exactly its gain: 15
            // dB at its own frequency when the gain is 15. Far from the centre the ratio tends to
            // 1, giving 0 dB, and a larger Q narrows the bump.
            double w = XToHZ(x) / Hz;
            double A = Math.Pow(10, dB / 40);
            double pow_w = Math.Pow(w, 2);
            double den1 = Math.Pow(1 - pow_w, 2) + Math.Pow(w * A / Q, 2);
            double den2 = Math.Pow(1 - pow_w, 2) + Math.Pow(w / (A * Q), 2);
            double y = Math.Log10(den1 / den2) * 10;
            return y;
        }

        //低频
        public double EQ_lowShelf(double x, double dB, double Q, double Hz)
        {
            // As w→0 the ratio tends to A⁴, giving the full gain below the corner. As w→∞ it tends
            // to 1, giving 0 dB above. At w=1 it is A², so the corner sits at half the gain, for
            // example +6 dB for a +12 dB shelf. getPoints_forhz_db draws shelf handles at that
            // half-gain point.
            double w = XToHZ(x) / Hz;
            double A = Math.Pow(10, dB / 40);
            double pow_w = Math.Pow(w, 2);
            double alpha = Math.Sqrt(A);
            double den1 = Math.Pow(A * (A - pow_w), 2) + Math.Pow(A * alpha / Q * w, 2);
            double den2 = Math.Pow(1 - A * pow_w, 2) + Math.Pow(alpha / Q * w, 2);
            double y = Math.Log10(den1 / den2) * 10;
            return y;
        }

        //高频
        public double EQ_highShelf(double x, double dB, double Q, double Hz)
        {
            // Mirror of the low shelf. It gives 0 dB as w→0, the full gain as w→∞, and half the
            // gain (ratio A²) at the corner frequency.
            double w = XToHZ(x) / Hz;
            double A = Math.Pow(10, dB / 40);
            double pow_w = Math.Pow(w, 2);
            double alpha = Math.Sqrt(A);
            double den1 = Math.Pow(A * (1 - A * pow_w), 2) + Math.Pow(A * alpha / Q * w, 2);
            double den2 = Math.Pow(A - pow_w, 2) + Math.Pow(alpha / Q * w, 2);
            double y = Math.Log10(den1 / den2) * 10;

            return y;
        }


        /// <summary>
        /// Maps frequency to pixels by taking the fraction of the log-frequency range covered above
        /// minHz and multiplying it by the width.
        /// </summary>
        public double HzToX(double hz)
        {
            double x = (Math.Log10(hz) - log10_minHz) * (width / loghz_divisor);            //这里自己跟自己做商是为了保持和具体坐标大小无关
            return x;
        }

        /// <summary>
        /// Inverse of HzToX. With width 800 after sizing, X = 470.9 returns about 1000 Hz.
        /// </summary>
        public double XToHZ(double X)
        {
            double hz = Math.Pow(10, X * (loghz_divisor) / width + log10_minHz);
            return hz;
        }

        /// <summary>
        /// The full height spans 48 dB, with +24 at the top and 0 dB in the middle. With height
        /// 400, +15 dB → 75 and -15 dB → 325.
        /// </summary>
        public double dBToY(double dB)
        {
            return -dB * (height / 48) + height / 2;
        }

        /// <summary>
        /// Inverse of dBToY: with height 400, Y = 75 returns 15 dB.
        /// </summary>
        public double YTodB(double Y)
        {
            return -((Y / height * 48) - 24);
        }
        #endregion

        /// <summary>
        /// Tag "0" selects whichever band has the lower frequency and "1" the higher, so the choice
        /// follows frequency order rather than band number.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            switch (rb.Tag.ToString())
            {
                case "0":
                    if (Hz_Line1 > Hz_Line2)
                    {
                        showLine(1);
                    }
                    else
                    {
                        showLine(0);
                    }
                    break;
                case "1":
                    if (Hz_Line1 > Hz_Line2)
                    {
                        showLine(0);
                    }
                    else
                    {
                        showLine(1);
                    }
                    break;
            }
        }

        #region 双向绑定数据
        /// <summary>
        /// The Tag picks which band to redraw. The handler does nothing while a drag step is
        /// running, because the drag handler redraws on its own.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if ( !isSetLine )
            {
                return;
            }
            TextBox tb = sender as TextBox;
            switch (tb.Tag.ToString())
            {
                case "0":
                    setPloyLine(0);
                    break;
                case "1":
                    setPloyLine(1);
                    break;
            }

        }
        /// <summary>
        /// Ties six NumericBox number properties two-way to the frequency, gain and Q of both
        /// bands. With the PropertyChanged trigger, each edit is written back at once. Type and
        /// enable flags are not bound here.
        /// </summary>
        private void setBinding()
        {
            Binding binding_Fre1 = new Binding("Hz_Line1");
            binding_Fre1.Source = this;
            binding_Fre1.Mode = BindingMode.TwoWay;
            binding_Fre1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Fre1.SetBinding(Page.NumericBox.numberProperty, binding_Fre1);

            Binding binding_Gain1 = new Binding("Gain_Line1");
            binding_Gain1.Source = this;
            binding_Gain1.Mode = BindingMode.TwoWay;
            binding_Gain1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Gain1.SetBinding(Page.NumericBox.numberProperty, binding_Gain1);
            Binding binding_Q1 = new Binding("Q_Line1");
            binding_Q1.Source = this;
            binding_Q1.Mode = BindingMode.TwoWay;
            binding_Q1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Q1.SetBinding(Page.NumericBox.numberProperty, binding_Q1);

            Binding binding_Fre2 = new Binding("Hz_Line2");
            binding_Fre2.Source = this;
            binding_Fre2.Mode = BindingMode.TwoWay;
            binding_Fre2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Fre2.SetBinding(Page.NumericBox.numberProperty, binding_Fre2);

            Binding binding_Gain2 = new Binding("Gain_Line2");
            binding_Gain2.Source = this;
            binding_Gain2.Mode = BindingMode.TwoWay;
            binding_Gain2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Gain2.SetBinding(Page.NumericBox.numberProperty, binding_Gain2);

            Binding binding_Q2 = new Binding("Q_Line2");
            binding_Q2.Source = this;
            binding_Q2.Mode = BindingMode.TwoWay;
            binding_Q2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_Q2.SetBinding(Page.NumericBox.numberProperty, binding_Q2);
        }



        #endregion

        /// <summary>
        /// The ComboBox name picks which band to redraw once its type changes.
        /// </summary>
        private void type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            switch(cb.Name)
            {
                case "com_type1":
                    setPloyLine(0);
                    break;
                case "com_type2":
                    setPloyLine(1);
                    break;
            }
        }

        /// <summary>
        /// showThump and getY_Type read Isuse_Line1 and Isuse_Line2, so the result depends on those
        /// properties already holding the checkbox's new state.
        /// </summary>
        private void CK_Line1_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            switch(cb.Name)
            {
                case "CK_Line1":
                    showThump(0);
                    setPloyLine(0);
                    break;
                case "CK_Line2":
                    showThump(1);
                    setPloyLine(1);
                    break;
            }
            
        }

        /// <summary>
        /// Converts a dragged handle position into band values, writes them, and redraws. The
        /// handle itself is not moved here.
        /// </summary>
        private void thump_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            Thumb th = sender as Thumb;
            // The new position is the handle's current Canvas position plus this step's delta.
            // setPloyLine then calls setThump, which places the handle from the clamped and
            // rounded values, so the handle stops at the limits.
            double x = Canvas.GetLeft(th) + e.HorizontalChange;
            double y = Canvas.GetTop(th) + e.VerticalChange;
            // Keeps TextBox_TextChanged_1 from redrawing while the properties below are being
            // written.
            isSetLine = false;

            switch(th.Name )
            {
                // Q handles use only the horizontal position; vertical movement is ignored.
                case "thump1_Q1":
                    Q_Line1 = getQ_forPoint(Hz_Line1, x, true);
                    setPloyLine(0);
                    break;
                case "thump1_Q2":
                    Q_Line1 = getQ_forPoint(Hz_Line1, x, false);
                    setPloyLine(0);
                    break;
                case "thump1_Hz":
                    Point val = new Point();
                    // The thumb's own height serves as the handle size. The round trip with
                    // setThump matches when that height equals the 25 used there.
                    val = getValue_forX_Y(x, y, Type_Line1, th.Height);
                    Hz_Line1 = val.X;
                    Gain_Line1 = val.Y;
                    setPloyLine(0);
                    break;
                case "thump2_Q1":
                    Q_Line2 = getQ_forPoint(Hz_Line2, x, true);
                    setPloyLine(1);
                    break;
                case "thump2_Q2":
                    Q_Line2 = getQ_forPoint(Hz_Line2, x, false);
                    setPloyLine(1);
                    break;
                case "thump2_Hz":
                    Point val2 = new Point();
                    val2 = getValue_forX_Y(x, y, Type_Line2, th.Height);
                    Hz_Line2 = val2.X;
                    Gain_Line2 = val2.Y;
                    setPloyLine(1);
                    break;
            }
            isSetLine = true;
        }

        /// <summary>
        /// 由滑块的位置求出频率和增益
        /// </summary>
        /// <param name="x">滑块的X坐标</param>
        /// <param name="y">滑块的Y坐标</param>
        /// <param name="type">0为峰值，1为低频 2为高频</param>
        /// <param name="h">滑块大小</param>
        public Point getValue_forX_Y(double x, double y, int type, double h)
        {
            // Inverse of getPoints_forhz_db, using the handle's centre.
            if(type != 0)
            {
                // Shelf handles are drawn at half gain, so this doubles the centre's distance from
                // the 0 dB line. With height 400 and h 25, a top of 125 (centre 137.5, i.e. 7.5
                // dB) becomes 62.5, and YTodB(75) gives 15 dB.
                y = (y + h/2- height/2) * 2 + height /2 - h/2;
            }
            double hz = XToHZ(x +h/2);
            double dB = YTodB(y +h/2);
            if (hz > 20000)
            {
                hz = 20000;
            }
            else if (hz < (20))
            {
                hz = 20;
            }
            if (dB > (15))
            {
                dB = 15;
            }
            else if (dB < (-15))
            {
                dB = -15;
            }
            // The frequency is rounded to whole Hz and the gain to 0.1 dB.
            return new Point(Math.Round(hz), Math.Round(dB, 1));
        }
        /// <summary>
        /// Returns the top-left position that centres a handle of size h on the given frequency and
        /// gain.
        /// </summary>
        public Point getPoints_forhz_db(double hz, double dB, int type,double h)
        {
            if(type != 0)
            {
                // Shelf handles sit where the curve reaches half the gain at the corner frequency.
                dB = dB / 2;
            }
            double temp = h / 2;
            double x_position = HzToX(hz) - temp;
            double y_position = dBToY(dB) - temp;
            // The clamps apply to the top-left corner, so the handle centre stays between 20 Hz
            // and 20 kHz and between +15 and -15 dB.
            if (x_position < margeX1 - temp)
            {
                x_position = margeX1 - temp;
            }
            else if (x_position > margeX2 - temp)
            {
                x_position = margeX2 - temp;
            }
            if (y_position < margeY1 - temp)
            {
                y_position = margeY1 - temp;
            }
            else if (y_position > margeY2 - temp)
            {
                y_position = margeY2 - temp;
            }
            return new Point(x_position, y_position);            //聚焦在方块的中心
        }

        /// <summary>
        /// 更精确的方法计算Q值
        /// </summary>
        public double getQ_forPoint(double hz,double x,bool isfirst)
        {
            // isfirst marks the lower-frequency Q handle. Dragging it past the centre, or the
            // upper handle below it, gives the narrowest Q of 30.
            double X_Hz = XToHZ(x);
            if (isfirst && X_Hz > hz)
            {
                return 30;
            }
            else if(!isfirst && X_Hz < hz)
            {
                return 30;
            }
            // Mirrors the dragged frequency about the centre on a log scale, so the two edges
            // multiply to hz², then returns centre over bandwidth. For example, hz 1000 and X_Hz
            // 500 give a mirror of 2000 and Q = 1000/1500, which rounds to 0.7.
            double Hz_sobstitute = Math.Pow(hz, 2)/X_Hz;
            double Q = Math.Abs(hz / (Hz_sobstitute - X_Hz));
            
            // A drag exactly onto the centre makes the bandwidth 0, the quotient infinite, and
            // this clamp returns 30.
            if (Q > 30)
            {
                Q = 30;
            }
            else if (Q < 0.1)
            {
                Q = 0.1;
            }
            return Math.Round(Q,1);
        }

        public void setThump(int duan)
        {
            
            // Computed from handle visibility before any handle moves: the visible band's
            // frequency rank becomes select_line_num.
            if(thump1_Hz.Visibility ==Visibility.Visible)
            {
                if (Hz_Line1 > Hz_Line2)
                {
                    select_line_num = 1;
                }
                else
                {
                    select_line_num = 0;
                }
            }
            else if(thump2_Hz.Visibility == Visibility.Visible)
            {
                if (Hz_Line1 > Hz_Line2)
                {
                    select_line_num = 0;
                }
                else
                {
                    select_line_num = 1;
                }
            }
            if (Hz_Line1 > Hz_Line2)                //改变hz的位置顺序 保证在上方的控制器总能被聚焦
            {
                thump1_Hz.Tag = "2";
                thump2_Hz.Tag = "1";
            }
            else
            {
                thump1_Hz.Tag = "1";
                thump2_Hz.Tag = "2";
            }
           
            // Only this band's Hz handle is moved, using a handle size of 25.
            switch (duan)
            {
                case 0:
                    Point firstHz_f = getPoints_forhz_db(Hz_Line1, Gain_Line1, Type_Line1,25);
                    Canvas.SetLeft(thump1_Hz, firstHz_f.X);
                    Canvas.SetTop(thump1_Hz, firstHz_f.Y);
                    break;
                case 1:
                    Point SecondHz_f = getPoints_forhz_db(Hz_Line2, Gain_Line2, Type_Line2,25);
                    Canvas.SetLeft(thump2_Hz, SecondHz_f.X);
                    Canvas.SetTop(thump2_Hz, SecondHz_f.Y);

                    break;
            }

            // The Q handles are placed with a size of 15.
            setThump_Q(duan, 15);
        }

        /// <summary>
        /// Makes one band the editable one: brightens its curve, shows its handles (subject to its
        /// enable flag), hides the other band's handles, and swaps which gd_line panel is visible.
        /// </summary>
        public void showLine(int index)
        {
            switch(index)
            {
                case 0:
                    Line1.Opacity = 0.4;
                    Line2.Opacity = 0.2;
                    showThump(0);
                    thump2_Hz.Visibility = Visibility.Hidden;
                    thump2_Q1.Visibility = Visibility.Hidden;
                    thump2_Q2.Visibility = Visibility.Hidden;
                    gd_line1.Visibility = Visibility.Visible;
                    gd_line2.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    Line1.Opacity = 0.2;
                    Line2.Opacity = 0.4;
                    showThump(1);
                    thump1_Hz.Visibility = Visibility.Hidden;
                    thump1_Q1.Visibility = Visibility.Hidden;
                    thump1_Q2.Visibility = Visibility.Hidden;
                    gd_line1.Visibility = Visibility.Hidden;
                    gd_line2.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so hidden handles keep their layout space.
        /// </summary>
        public void showThump(int duan)
        {
            switch(duan)
            {
                case 0:
                    if(Isuse_Line1)
                    {
                        thump1_Hz.Visibility = Visibility.Visible;
                        thump1_Q1.Visibility = Visibility.Visible;
                        thump1_Q2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        thump1_Hz.Visibility = Visibility.Hidden;
                        thump1_Q1.Visibility = Visibility.Hidden;
                        thump1_Q2.Visibility = Visibility.Hidden;
                    }
                    break;
                case 1:
                    if (Isuse_Line2)
                    {
                        thump2_Hz.Visibility = Visibility.Visible;
                        thump2_Q1.Visibility = Visibility.Visible;
                        thump2_Q2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        thump2_Hz.Visibility = Visibility.Hidden;
                        thump2_Q1.Visibility = Visibility.Hidden;
                        thump2_Q2.Visibility = Visibility.Hidden;
                    }
                    break;

            }

        }


        /// <summary>
        /// Q 滑块的设定位置
        /// </summary>
        /// <param name="duan">曲线段</param>
        /// <param name="h">滑块大小</param>
        public void setThump_Q(int duan,double h)
        {
            
            double hz_q1 = 0;
            double hz_q2 = 0;
            double dB_q1=0;
            double dB_q2 = 0;
            double defq = 0.5;
            double defdB = 15;
            double defhz = 20;
            int type = 0;
            switch (duan)
            {
                case 0:
                    type = Type_Line1;
                    defdB = Gain_Line1;
                    defq = Q_Line1;
                    defhz = Hz_Line1;
                    break;

                case 1:
                    type = Type_Line2;
                    defdB = Gain_Line2;
                    defq = Q_Line2;
                    defhz = Hz_Line2;
                    break;
 
            }
            // Bandwidth in Hz, centre divided by Q. For example, 1000 Hz at Q 0.5 gives 2000.
            double radio = defhz / defq;
            // Allowed distance, in Hz, between the centre and the geometric mean of a candidate
            // edge pair.
            double lowHz = 1;
            hz_q1 = HzToX(defhz);
            // If no pair matches, both Q handles stay on the centre frequency's X.
            hz_q2 = hz_q1;
            // Searches in steps of 0.1 Hz for a lower edge i whose upper edge i+bandwidth has a
            // geometric mean within 1 Hz of the centre. Later matches overwrite earlier ones, so
            // the last match wins. For 1000 Hz at Q 0.5 the edges come out near 414 Hz and 2414
            // Hz. The number of passes is bandwidth/0.1.
            for (double i = defhz - radio; i < defhz; i = i + 0.1)      //中点值 以及寻找上下边缘
            {
                double temp = i + radio;
                // On the first pass temp equals the centre, so the strict comparison skips it.
                // Negative i values give a NaN square root, which never matches.
                if (temp > defhz && getCircaNum(defhz, Math.Sqrt(i * temp), lowHz))//hz平方等于下降值和上升值 正好就是曲线顶点
                {
                    hz_q1 = HzToX(i);
                    hz_q2 = HzToX(temp);
                }

            }

            // For peaking, both handles sit at half the gain. A low shelf puts the lower handle at
            // full gain and the upper one at 0 dB; a high shelf does the reverse.
            int tempType = type;
            switch (tempType)
            {
                case 0:
                    dB_q1 = dBToY(defdB / 2);
                    dB_q2 = dB_q1;
                    break;
                case 1:
                    dB_q1 = dBToY(defdB);
                    // height/2 is the Y of 0 dB.
                    dB_q2 = height/2;
                    break;
                case 2:
                    dB_q1 = height/2;
                    dB_q2 = dBToY(defdB);
                    break;
            }
            switch (duan)
            {
                case 0:
                    Canvas.SetLeft(thump1_Q1, hz_q1 - h / 2);
                    Canvas.SetTop(thump1_Q1, dB_q1 - h / 2);
                    Canvas.SetLeft(thump1_Q2, hz_q2 - h / 2);
                    Canvas.SetTop(thump1_Q2, dB_q2 - h / 2);
                    break;
                case 1:
                    Canvas.SetLeft(thump2_Q1, hz_q1 - h / 2);
                    Canvas.SetTop(thump2_Q1, dB_q1 - h / 2);
                    Canvas.SetLeft(thump2_Q2, hz_q2 - h / 2);
                    Canvas.SetTop(thump2_Q2, dB_q2 - h / 2);
                    break;
            }
            
        }
        /// <summary>
        /// Returns true only when num1 lies strictly inside (num2 − Circa, num2 + Circa). For
        /// example, 1000 against 999.98 with Circa 1 returns true.
        /// </summary>
        public bool getCircaNum(double num1, double num2, double Circa)
        {
            if (num1 > (num2 - Circa) && num1 < (num2 + Circa))        //在二者的近似值内 为true，相反
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
