/*
 * Code-behind for a WPF user control that draws low, mid and high band filter curves on a
 * logarithmic frequency canvas and wires its controls to a QuanJu settings object. bindings() runs
 * from the Loaded handler. It binds the three frequency boxes two-way to this control's Low_Hz,
 * Mid_Hz and High_Hz properties, and binds the six filter combo boxes, four DEQ_Num panels and the
 * bypass checkbox to paths under quanju.DEQ. setPloyLine walks each pixel column of canvas1, turns
 * it into a frequency, and asks EQ_lvboqi_TYPE for one or two filter attenuations; the finished
 * curve goes into a PointCollection dependency property. EQ_lvboqi_TYPE and DEQtype first write
 * the shared Omega..Omega8 and Hz fields, and the tongyong_* coefficient methods then read them,
 * so that order must hold for every pixel. HzForX and XForHZ convert between frequency and canvas
 * x for the grid lines and for the draggable thumbs that set the band frequencies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// DEQ.xaml 的交互逻辑
    /// </summary>
    public partial class DEQ : UserControl
    {
        /// <summary>
        /// Shared scratch state for the curve math: Omega is the current pixel's frequency divided
        /// by the active cutoff Hz, and Omega2..Omega8 are its powers. EQ_lvboqi_TYPE and DEQtype
        /// overwrite all of them on every call, and the tongyong_* methods and DEQLine read them
        /// instead of taking a frequency argument.
        /// </summary>
        public double Omega, Omega2, Omega3, Omega4, Omega5, Omega6, Omega7,Omega8,Hz;
        /// <summary>
        /// Helper built with the argument 10; only its Round method is used here, by HzForX and
        /// XForHZ.
        /// </summary>
        MyTool.EQ_Math eq_math = new MyTool.EQ_Math(10);
        /// <summary>
        /// Settings object used as the Source of every ComboBox, DEQ_Num and CheckBox binding;
        /// setDEQ_num reads its knee arrays and the reset button writes its members directly.
        /// </summary>
        private QuanJu quanju = new QuanJu();

        public DEQ()
        {
            InitializeComponent();
            // With the control as its own DataContext, bindings that name no source resolve
            // against this control's dependency properties, such as the point_* collections.
            this.DataContext = this;
            // YN stays false from construction until UserControl_Loaded_1 has finished bindings();
            // it is set to true only there.
            quanju.DEQ.YN = false;
        }
        /// <summary>
        /// Creates every binding in code, so it must run after InitializeComponent has created the
        /// named controls; UserControl_Loaded_1 calls it on each Loaded event. All bindings are
        /// TwoWay with UpdateSourceTrigger.PropertyChanged, so a change on either side crosses over
        /// at once instead of waiting for focus loss.
        /// </summary>
        public void bindings()
        {
            // The three frequency boxes bind to dependency properties on this control, not on
            // quanju, so values typed into them pass through the 20..20000 clamp in the
            // property-changed callbacks below.
            Binding myBinding4 = new Binding("Low_Hz");
            myBinding4.Source = this;
            myBinding4.Mode = BindingMode.TwoWay;
            myBinding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            low_hz.SetBinding(NumericBox.numberProperty, myBinding4);

            Binding myBinding5 = new Binding("Mid_Hz");
            myBinding5.Source = this;
            myBinding5.Mode = BindingMode.TwoWay;
            myBinding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            mid_hz.SetBinding(NumericBox.numberProperty, myBinding5);

            Binding myBinding6 = new Binding("High_Hz");
            myBinding6.Source = this;
            myBinding6.Mode = BindingMode.TwoWay;
            myBinding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            high_hz.SetBinding(NumericBox.numberProperty, myBinding6);

            #region 低音滤波器选择
            // The combo boxes keep their SelectedIndex in quanju.DEQ. EQ_lvboqi_TYPE reads that
            // same index back from the combo box to pick the filter: 0 is flat, and 1..9 cover
            // three families at orders 2, 4 and 8.
            Binding myBinding = new Binding("DEQ.LowFilter");
            myBinding.Source = quanju;
            myBinding.Mode = BindingMode.TwoWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            com_low.SetBinding(ComboBox.SelectedIndexProperty, myBinding);

            Binding myBinding2 = new Binding("DEQ.Mid1Filter_H");
            myBinding2.Source = quanju;
            myBinding2.Mode = BindingMode.TwoWay;
            myBinding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            com_mid1L.SetBinding(ComboBox.SelectedIndexProperty, myBinding2);

            Binding myBinding3 = new Binding("DEQ.Mid1Filter_L");
            myBinding3.Source = quanju;
            myBinding3.Mode = BindingMode.TwoWay;
            myBinding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            com_mid1R.SetBinding(ComboBox.SelectedIndexProperty, myBinding3);

            Binding myBinding4s = new Binding("DEQ.Mid2Filter_H");
            myBinding4s.Source = quanju;
            myBinding4s.Mode = BindingMode.TwoWay;
            myBinding4s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            com_mid2L.SetBinding(ComboBox.SelectedIndexProperty, myBinding4s);

            Binding myBinding5s = new Binding("DEQ.Mid2Filter_L");
            myBinding5s.Source = quanju;
            myBinding5s.Mode = BindingMode.TwoWay;
            myBinding5s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            com_mid2R.SetBinding(ComboBox.SelectedIndexProperty, myBinding5s);

            Binding myBinding6s = new Binding("DEQ.HighFilter");
            myBinding6s.Source = quanju;
            myBinding6s.Mode = BindingMode.TwoWay;
            myBinding6s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            com_high.SetBinding(ComboBox.SelectedIndexProperty, myBinding6s);
            #endregion

            #region DEQ1 2 3 4相关参数
            //index
            Binding myBinding7 = new Binding("DEQ.sendIndex1");
            // Each DEQ_Num panel gets five bindings to its own numbered quanju.DEQ members. DEQ2
            // to DEQ4 below repeat the pattern with suffixes 2 to 4.
            myBinding7.Source = quanju;
            myBinding7.Mode = BindingMode.TwoWay;
            myBinding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ1.SetBinding(DEQ_Num.indexProperty, myBinding7);

            // knee
            Binding myBinding7s = new Binding("DEQ.Knee1");
            myBinding7s.Source = quanju;
            myBinding7s.Mode = BindingMode.TwoWay;
            myBinding7s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ1.SetBinding(DEQ_Num.kneeNumProperty, myBinding7s);

            //AttackTime 
            Binding myBinding7ss = new Binding("DEQ.AttackTime1");
            myBinding7ss.Source = quanju;
            myBinding7ss.Mode = BindingMode.TwoWay;
            myBinding7ss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ1.SetBinding(DEQ_Num.AttackTimeProperty, myBinding7ss);

            // HoldTime
            Binding myBinding7sss = new Binding("DEQ.HoldTime1");
            myBinding7sss.Source = quanju;
            myBinding7sss.Mode = BindingMode.TwoWay;
            myBinding7sss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ1.SetBinding(DEQ_Num.HoldTimeProperty, myBinding7sss);

            // ReleaseTime
            Binding myBinding7ssss = new Binding("DEQ.ReleaseTime1");
            myBinding7ssss.Source = quanju;
            myBinding7ssss.Mode = BindingMode.TwoWay;
            myBinding7ssss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ1.SetBinding(DEQ_Num.ReleaseTimeProperty, myBinding7ssss);

            //index 2
            Binding myBinding8 = new Binding("DEQ.sendIndex2");
            myBinding8.Source = quanju;
            myBinding8.Mode = BindingMode.TwoWay;
            myBinding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ2.SetBinding(DEQ_Num.indexProperty, myBinding8);

            // knee
            Binding myBinding8s = new Binding("DEQ.Knee2");
            myBinding8s.Source = quanju;
            myBinding8s.Mode = BindingMode.TwoWay;
            myBinding8s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ2.SetBinding(DEQ_Num.kneeNumProperty, myBinding8s);

            //AttackTime 
            Binding myBinding8ss = new Binding("DEQ.AttackTime2");
            myBinding8ss.Source = quanju;
            myBinding8ss.Mode = BindingMode.TwoWay;
            myBinding8ss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ2.SetBinding(DEQ_Num.AttackTimeProperty, myBinding8ss);

            // HoldTime
            Binding myBinding8sss = new Binding("DEQ.HoldTime2");
            myBinding8sss.Source = quanju;
            myBinding8sss.Mode = BindingMode.TwoWay;
            myBinding8sss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ2.SetBinding(DEQ_Num.HoldTimeProperty, myBinding8sss);

            // ReleaseTime
            Binding myBinding8ssss = new Binding("DEQ.ReleaseTime2");
            myBinding8ssss.Source = quanju;
            myBinding8ssss.Mode = BindingMode.TwoWay;
            myBinding8ssss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ2.SetBinding(DEQ_Num.ReleaseTimeProperty, myBinding8ssss);

            //index 3
            Binding myBinding9 = new Binding("DEQ.sendIndex3");
            myBinding9.Source = quanju;
            myBinding9.Mode = BindingMode.TwoWay;
            myBinding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ3.SetBinding(DEQ_Num.indexProperty, myBinding9);

            // knee
            Binding myBinding9s = new Binding("DEQ.Knee3");
            myBinding9s.Source = quanju;
            myBinding9s.Mode = BindingMode.TwoWay;
            myBinding9s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ3.SetBinding(DEQ_Num.kneeNumProperty, myBinding9s);

            //AttackTime 
            Binding myBinding9ss = new Binding("DEQ.AttackTime3");
            myBinding9ss.Source = quanju;
            myBinding9ss.Mode = BindingMode.TwoWay;
            myBinding9ss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ3.SetBinding(DEQ_Num.AttackTimeProperty, myBinding9ss);

            // HoldTime
            Binding myBinding9sss = new Binding("DEQ.HoldTime3");
            myBinding9sss.Source = quanju;
            myBinding9sss.Mode = BindingMode.TwoWay;
            myBinding9sss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ3.SetBinding(DEQ_Num.HoldTimeProperty, myBinding9sss);

            //ReleaseTime
            Binding myBinding9ssss = new Binding("DEQ.ReleaseTime3");
            myBinding9ssss.Source = quanju;
            myBinding9ssss.Mode = BindingMode.TwoWay;
            myBinding9ssss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ3.SetBinding(DEQ_Num.ReleaseTimeProperty, myBinding9ssss);

            //index 4
            Binding myBinding10 = new Binding("DEQ.sendIndex4");
            myBinding10.Source = quanju;
            myBinding10.Mode = BindingMode.TwoWay;
            myBinding10.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ4.SetBinding(DEQ_Num.indexProperty, myBinding10);

            // knee
            Binding myBinding10s = new Binding("DEQ.Knee4");
            myBinding10s.Source = quanju;
            myBinding10s.Mode = BindingMode.TwoWay;
            myBinding10s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ4.SetBinding(DEQ_Num.kneeNumProperty, myBinding10s);

            //attacktime 
            Binding myBinding10ss = new Binding("DEQ.AttackTime4");
            myBinding10ss.Source = quanju;
            myBinding10ss.Mode = BindingMode.TwoWay;
            myBinding10ss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ4.SetBinding(DEQ_Num.AttackTimeProperty, myBinding10ss);

            // HoldTime
            Binding myBinding10sss = new Binding("DEQ.HoldTime4");
            myBinding10sss.Source = quanju;
            myBinding10sss.Mode = BindingMode.TwoWay;
            myBinding10sss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ4.SetBinding(DEQ_Num.HoldTimeProperty, myBinding10sss);

            //ReleaseTime
            Binding myBinding10ssss = new Binding("DEQ.ReleaseTime4");
            myBinding10ssss.Source = quanju;
            myBinding10ssss.Mode = BindingMode.TwoWay;
            myBinding10ssss.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DEQ4.SetBinding(DEQ_Num.ReleaseTimeProperty, myBinding10ssss);
            #endregion

            #region 去激活bypass
            Binding myBinding1s = new Binding("DEQ.isByPass");
            myBinding1s.Source = quanju;
            myBinding1s.Mode = BindingMode.TwoWay;
            myBinding1s.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            C_bypass.SetBinding(CheckBox.IsCheckedProperty, myBinding1s);

            #endregion
            // Once the bindings exist, each knee panel is filled from its stored curve values.
            // setDEQ_num picks the source array by the panel's Name, so these controls must keep
            // the names DEQ1 to DEQ4.
            setDEQ_num(DEQ1);
            setDEQ_num(DEQ2);
            setDEQ_num(DEQ3);
            setDEQ_num(DEQ4);
            


        }
        /// <summary>
        /// Copies six knee values from the panel's array into its three curve points and their Y
        /// read-outs, and sets a maxY limit. Array order is X then Y for point 0, X then Y for
        /// point 1, and X then Y for point 2; the local names do not follow that order, since x1
        /// holds the first Y. A panel whose Name matches no case keeps the defaults: points
        /// (-10,0), (0,0), (10,0) and maxY 15.
        /// </summary>
        public void setDEQ_num(DEQ_Num DEQs)
        {
            double x1 = 0, x2 = -10, y1 = 0, x3 = 0, y2 = 0, x4 = 10, maxy = 15;
            switch (DEQs.Name)
            {
                case "DEQ1":
                    x2 = quanju.DEQ.KneeValue_x1[0];
                    x1 = quanju.DEQ.KneeValue_x1[1];
                    x3 = quanju.DEQ.KneeValue_x1[2];
                    y1 = quanju.DEQ.KneeValue_x1[3];
                    x4 = quanju.DEQ.KneeValue_x1[4];
                    y2 = quanju.DEQ.KneeValue_x1[5];
                    // maxY is element 53 of KneeValue1 plus 21, so KneeValue1 must hold at least
                    // 54 entries or this index throws.
                    maxy = quanju.DEQ.KneeValue1[53]+21;
                    break;
                case "DEQ2":
                    x2 = quanju.DEQ.KneeValue_x2[0];
                    x1 = quanju.DEQ.KneeValue_x2[1];
                    x3 = quanju.DEQ.KneeValue_x2[2];
                    y1 = quanju.DEQ.KneeValue_x2[3];
                    x4 = quanju.DEQ.KneeValue_x2[4];
                    y2 = quanju.DEQ.KneeValue_x2[5];

                    maxy = quanju.DEQ.KneeValue1[53]+21;
                    break;
                case "DEQ3":
                    x2 = quanju.DEQ.KneeValue_x3[0];
                    x1 = quanju.DEQ.KneeValue_x3[1];
                    x3 = quanju.DEQ.KneeValue_x3[2];
                    y1 = quanju.DEQ.KneeValue_x3[3];
                    x4 = quanju.DEQ.KneeValue_x3[4];
                    y2 = quanju.DEQ.KneeValue_x3[5];


                    maxy = quanju.DEQ.KneeValue1[53]+21;
                    break;
                case "DEQ4":
                    x2 = quanju.DEQ.KneeValue_x4[0];
                    x1 = quanju.DEQ.KneeValue_x4[1];
                    x3 = quanju.DEQ.KneeValue_x4[2];
                    y1 = quanju.DEQ.KneeValue_x4[3];
                    x4 = quanju.DEQ.KneeValue_x4[4];
                    y2 = quanju.DEQ.KneeValue_x4[5];

                    maxy = quanju.DEQ.KneeValue1[53]+21;
                    break;
                default:
                    break;
            }
            // pointP takes array element 0 as X and element 1 as Y, so numY1 repeats that same Y.
            // The other two points follow the same X,Y pairing.
            DEQs.pointP = new Point(x2, x1);
            DEQs.pointP1 = new Point(x3, y1);
            DEQs.pointP2 = new Point(x4, y2);
            DEQs.numY1 = x1;
            DEQs.numY2 = y1;
            DEQs.numY3 = y2;
            DEQs.maxY = maxy;
        }

        /// <summary>
        /// Redraws the static grid whenever canvas1 resizes: seven horizontal lines, plus one
        /// vertical line per tick frequency. Children.Clear() runs first so the lines from the
        /// previous size do not pile up under the new ones.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            canvas1.Children.Clear();
            
            for (int i = 0; i < 7; i++)
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                // SetResourceReference keeps the stroke linked to the DefaultColor resource, so
                // later changes to that resource recolor lines already drawn.
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");

                line.X1 = 0;
                line.X2 = canvas1.ActualWidth;

                if(i==1||i==0)
                {
                    line.Y1 = canvas1.ActualHeight / 27 * 2 * i;
                }
                else
                {
                    line.Y1 = canvas1.ActualHeight / 27 * (i - 1) * 5 + canvas1.ActualHeight / 27 * 2;
                }


                line.Y2 = line.Y1;
 
                canvas1.Children.Add(line);
            }
            //x轴，重新调整起始频率，不能太贴着边
            double[] kedu = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000,20000,30000 };
            // Each tick frequency goes through HzForX. 10 Hz lands at x 0 and 30000 Hz lands at
            // the full width, because log10(30000) minus 1 equals the span constant HzForX divides
            // by.
            for (int i = 0; i < kedu.Length; i++)
            {
                Line line = new Line();
                line.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line.X1 = HzForX(kedu[i]);
                line.Y1 = 0;

                line.X2 = HzForX(kedu[i]);
                line.Y2 = canvas1.ActualHeight;
                canvas1.Children.Add(line);
            }
        }

        /// <summary>
        /// Rebuilds the curves and repositions the thumbs when canvas11 resizes. Codes 2 and 3 both
        /// fill point_Mid1, and 4 and 5 both fill point_Mid2 with the same sums, so drawing 1, 2, 4
        /// and 6 refreshes all four band collections.
        /// </summary>
        private void canvas11_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //重新画这些线
            setPloyLine(1);
            // setPloyLine also rebuilds point_Sum on each of these calls.
            setPloyLine(2);
            setPloyLine(4);
            setPloyLine(6);

            // Thumbs sit vertically on the 0 dB line at 24/54 of canvas11's height, and
            // horizontally at their band frequency. The -10 matches the half-width offset the drag
            // handler uses. HzForX measures against canvas1's width, so the thumbs line up with
            // the grid only while both canvases share a width.
            Canvas.SetTop(thump_low, canvas11.ActualHeight / 54 * 24 - 10);
            Canvas.SetTop(thump_mid, canvas11.ActualHeight / 54 * 24 - 10);
            Canvas.SetTop(thump_high, canvas11.ActualHeight / 54 * 24 - 10);

            Canvas.SetLeft(thump_low, HzForX(Low_Hz) - 10);
            Canvas.SetLeft(thump_mid, HzForX(Mid_Hz) - 10);
            Canvas.SetLeft(thump_high, HzForX(High_Hz) - 10);
        }

        //HZ值在canvas上映射对应的数值  每一像素
        public double HzForX(double HZ)
        {

            // Maps a frequency to an x pixel on a log scale that starts at 10 Hz: x = (log10(HZ) -
            // 1) * width / 3.4771212547196626. The *1000/1000 and the *10000 before /10000 cancel,
            // leaving the eq_math.Round call with argument 1. Example with width 600: the scale
            // factor is about 172.56, so 1000 Hz gives (3 - 1) * 172.56, about 345.1. Frequencies
            // below 10 Hz give negative x.
            double kuandu = 0;
            double cpointX = 0;

            //图像宽度/对数区间=换算成像素的比例 
            kuandu = (canvas1.ActualWidth /  3.4771212547196626);


            cpointX = (Math.Log10(HZ) * 1000 / 1000 - 1) * 10000 * kuandu;
            cpointX = eq_math.Round((cpointX / 10000), 1);

            return cpointX;
        }
        /// <summary>
        /// Inverse of HzForX for an integer pixel: HZ = 10^(X * 3.4771212547196626 / width + 1),
        /// then eq_math.Round with argument 1. With width 600, X 345 gives 10^2.99934, about 998.5.
        /// The int cast in the drag handler therefore lets a round trip land slightly off the
        /// frequency that placed the thumb.
        /// </summary>
        public double XForHZ(int X)
        {
            double HZ = 0;


            HZ = eq_math.Round((Math.Pow(10, X * 3.4771212547196626 / canvas1.ActualWidth + 1)), 1);

            return HZ;
        }

        #region 判断折线是变几的
        /// <summary>
        /// Point sets for the low, mid1, mid2 and high curves and the summed curve. setPloyLine
        /// always assigns a fresh collection instead of editing one in place, so each update raises
        /// a property change. The default in PropertyMetadata is a single PointCollection instance
        /// shared by every DEQ control until a real collection is assigned.
        /// </summary>
        public static readonly DependencyProperty point_LowProperty=DependencyProperty.Register("point_Low", typeof(PointCollection), typeof(DEQ), new PropertyMetadata(new PointCollection()));
        public PointCollection point_Low
        {
            get { return (PointCollection)GetValue(point_LowProperty); }
            set { SetValue(point_LowProperty, value); }
        }
        public static readonly DependencyProperty point_Mid1Property = DependencyProperty.Register("point_Mid1", typeof(PointCollection), typeof(DEQ), new PropertyMetadata(new PointCollection()));
        public PointCollection point_Mid1
        {
            get { return (PointCollection)GetValue(point_Mid1Property); }
            set { SetValue(point_Mid1Property, value); }
        }
        public static readonly DependencyProperty point_Mid2Property = DependencyProperty.Register("point_Mid2", typeof(PointCollection), typeof(DEQ), new PropertyMetadata(new PointCollection()));
        public PointCollection point_Mid2
        {
            get { return (PointCollection)GetValue(point_Mid2Property); }
            set { SetValue(point_Mid2Property, value); }
        }
        public static readonly DependencyProperty point_HighProperty = DependencyProperty.Register("point_High", typeof(PointCollection), typeof(DEQ), new PropertyMetadata(new PointCollection()));
        public PointCollection point_High
        {
            get { return (PointCollection)GetValue(point_HighProperty); }
            set { SetValue(point_HighProperty, value); }
        }
        public static readonly DependencyProperty point_SumProperty = DependencyProperty.Register("point_Sum", typeof(PointCollection), typeof(DEQ), new PropertyMetadata(new PointCollection()));
        public PointCollection point_Sum
        {
            get { return (PointCollection)GetValue(point_SumProperty); }
            set { SetValue(point_SumProperty, value); }
        }

        
        #endregion

        #region HZ
        /// <summary>
        /// Low band frequency, default 112.5 Hz. It drives filter slots 1 and 2 and the low thumb's
        /// position.
        /// </summary>
        public static readonly DependencyProperty Low_HzProperty = DependencyProperty.Register("Low_Hz", typeof(double), typeof(DEQ), new PropertyMetadata((double)112.5, new PropertyChangedCallback(Low_HzPropertyChanged)));
        public double Low_Hz
        {
            get
            {
                return (double)GetValue(Low_HzProperty);
            }
            set
            {
                SetValue(Low_HzProperty, value);
            }
        }

        /// <summary>
        /// Clamps the new value to 20..20000 and writes it back. When clamping changes the value,
        /// SetValue fires this callback once more with the in-range value. That second call writes
        /// an equal value, which raises no further change. Example: 50000 becomes 20000, and 5
        /// becomes 20.
        /// </summary>
        private static void Low_HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            double val = (double)e.NewValue;
            if (val > 20000)
            {
                val = 20000;
            }
            if (val < 20)
            {
                val = 20;
            }
            obj.SetValue(Low_HzProperty, val);
        }

        /// <summary>
        /// Mid band frequency, default 1000 Hz. It is the cutoff for slots 3 and 4, with the same
        /// clamp.
        /// </summary>
        public static readonly DependencyProperty Mid_HzProperty = DependencyProperty.Register("Mid_Hz", typeof(double), typeof(DEQ), new PropertyMetadata((double)1000, new PropertyChangedCallback(Mid_HzPropertyChanged)));
        public double Mid_Hz
        {
            get
            {
                return (double)GetValue(Mid_HzProperty);
            }
            set
            {
                SetValue(Mid_HzProperty, value);
            }
        }

        private static void Mid_HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            double val = (double)e.NewValue;
            if (val > 20000)
            {
                val = 20000;
            }
            if (val < 20)
            {
                val = 20;
            }
            obj.SetValue(Mid_HzProperty, val);
        }

        /// <summary>
        /// High band frequency, default 10000 Hz. It is the cutoff for slots 5 and 6, with the same
        /// clamp.
        /// </summary>
        public static readonly DependencyProperty High_HzProperty = DependencyProperty.Register("High_Hz", typeof(double), typeof(DEQ), new PropertyMetadata((double)10000, new PropertyChangedCallback(High_HzPropertyChanged)));
        public double High_Hz
        {
            get
            {
                return (double)GetValue(High_HzProperty);
            }
            set
            {
                SetValue(High_HzProperty, value);
            }
        }

        private static void High_HzPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            double val = (double)e.NewValue;
            if (val > 20000)
            {
                val = 20000;
            }
            if (val < 20)
            {
                val = 20;
            }
            obj.SetValue(High_HzProperty, val);
        }
        #endregion

        /// <summary>
        /// Builds the curve for band code duan by sampling each pixel column of canvas1 from 0
        /// through ActualWidth, which gives 601 samples for width 600. Codes 1 and 6 are single
        /// filters; 2 and 3 both give the mid1 pair, and 4 and 5 both give the mid2 pair. Canvas y
        /// grows downward, so the positive attenuation returned by the filter math moves the curve
        /// below the 0 dB line.
        /// </summary>
        public void setPloyLine(int duan)
        {


            int i = 0;
            double y = 0;
            PointCollection point = new PointCollection();
            PointCollection pointSum = new PointCollection();
            //划线的持续区间
            for (i = 0; i <= canvas1.ActualWidth; i++)
            {
                double ysum = 0;
                // EQ_lvboqi_TYPE must run first for this pixel, because it sets Hz and the Omega
                // fields that the formulas read.
                y = EQ_lvboqi_TYPE(i, duan);
                // Mid bands add two slots. Mid1 combines slot 2, a high-pass at Low_Hz, with slot
                // 3, a low-pass at Mid_Hz. Mid2 combines slot 4, a high-pass at Mid_Hz, with slot
                // 5, a low-pass at High_Hz. Adding values on this log scale stacks the two
                // filters' drops.
                switch (duan)
                {
                    case 2:
                        y = y + EQ_lvboqi_TYPE(i, 3);
                        break;
                    case 3:
                        y = y + EQ_lvboqi_TYPE(i, 2);
                        break;
                    case 4:
                        y = y + EQ_lvboqi_TYPE(i, 5);
                        break;
                    case 5:
                        y = y + EQ_lvboqi_TYPE(i, 4);
                        break;
                }
                 //0dB
                y = y + canvas1.ActualHeight / 54 * 24;   //24格
                // Converts attenuation into canvas y by adding the 0 dB baseline at 24/54 of the
                // height; with height 540 the baseline is y 240.
                point.Add(new Point(i, y));

                //新增显示第四根线
                ysum = ysum + ysum + canvas1.ActualHeight / 54 * 24;
                // The summed curve starts from the same baseline and adds DEQtype(i, 8). It is
                // rebuilt on every call whatever duan is, and it is assigned to point_Sum below.
                ysum = ysum + DEQtype(i, 8);
                pointSum.Add(new Point(i, ysum));

            }
            point_Sum = pointSum;
            // After the loop, i is one column past the last sample. These two extra points go to
            // the bottom right beyond the last sample, then back to the left edge one canvas
            // height below the first sample. That closes the outline so it can be drawn as a
            // filled shape.
            point.Add(new Point(i + 1, canvas1.ActualHeight));
            //FILL图形补一个点
            point.Add(new Point(0, point[0].Y + canvas1.ActualHeight));

            // Codes outside 1..6 compute points but store them nowhere.
            switch (duan)
            {
                case 1:
                    point_Low = point;
                    break;
                case 2:
                    point_Mid1 = point;
                    break;
                case 3:
                    point_Mid1 = point;
                    break;
                case 4:
                    point_Mid2 = point;
                    break;
                case 5:
                    point_Mid2 = point;
                    break;
                case 6:
                    point_High = point;
                    break;
                default:
                    break;
            }
        }
        //滤波器选择
        public double EQ_lvboqi_TYPE(int i, int j)
        {
            // Returns the attenuation, in canvas pixels, of filter slot j at pixel column i. Slot
            // j chooses which combo box's SelectedIndex picks the filter and which band frequency
            // becomes the cutoff Hz. A null combo box, or SelectedIndex -1, leaves number outside
            // 1..9, so the result is 0. A j outside 1..6 leaves Hz at whatever the previous call
            // set.
            int number = 0;
            switch (j)
            {
                case 1:
                    if (com_low != null)
                    {
                        number = com_low.SelectedIndex;
                    }
                    Hz = Low_Hz;
                    break;
                case 2:
                    if (com_mid1L != null)
                    {
                        number = com_mid1L.SelectedIndex;
                    }
                    Hz = Low_Hz;
                    break;
                case 3:
                    if (com_mid1R != null)
                    {
                        number = com_mid1R.SelectedIndex;
                    }
                    Hz = Mid_Hz;
                    break;
                case 4:
                    if (com_mid2L != null)
                    {
                        number = com_mid2L.SelectedIndex;
                    }
                    Hz = Mid_Hz;
                    break;
                case 5:
                    if (com_mid2R != null)
                    {
                        number = com_mid2R.SelectedIndex;
                    }
                    Hz = High_Hz;
                    break;
                case 6:
                    if (com_high != null)
                    {
                        number = com_high.SelectedIndex;
                    }
                    Hz = High_Hz;
                    break;
                default:
                    break;
            }

            // Pixel to frequency uses the XForHZ scale without rounding: column 0 is 10 Hz and
            // column ActualWidth is 30000 Hz. Omega is 1 at the cutoff. For example, at 225 Hz
            // with Low_Hz 112.5, Omega is 2.
            double pointf = 0;
            //将像素位置转换成频率值
            pointf = Math.Pow(10, i * 3.4771212547196626 / canvas1.ActualWidth + 1);
            Omega = pointf / Hz;  //频率除以截止频率
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);
            double yaa = 0;


            // Slots 1, 3 and 5 use the low-pass formulas; every other slot uses the high-pass
            // ones. Indexes 1 to 3 give Butterworth, Bessel and the lnkwtz set at order 2, indexes
            // 4 to 6 give them at order 4, and indexes 7 to 9 at order 8. Index 0, or any value
            // outside 0..9, leaves yaa at 0.
            switch (j)
            {
                case 1:
                case 3:
                case 5:
                    switch (number)
                    {
                        case 0:
                            yaa = 0;
                            break;
                        case 1: //butterworth
                            yaa = tongyong_Butterworth_Low(2);
                            break;
                        case 2://bessel
                            yaa = tongyong_bessel_low(2);
                            break;
                        case 3: //linkwitz
                            yaa = tongyong_lnkwtz_low(2);
                            break;
                        case 4://butterworth
                            yaa = tongyong_Butterworth_Low(4);
                            break;
                        case 5://贝塞尔
                            yaa = tongyong_bessel_low(4);
                            break;
                        case 6://linkwitz
                            yaa = tongyong_lnkwtz_low(4);
                            break;
                        case 7://butterworth
                            yaa = tongyong_Butterworth_Low(8);
                            break;
                        case 8://bessel
                            yaa = tongyong_bessel_low(8);
                            break;
                        case 9://linkwitz
                            yaa = tongyong_lnkwtz_low(8);
                            break;

                    }
                    break;
                default:
                    switch (number)
                    {
                        case 0:
                            yaa = 0;
                            break;
                        case 1:
                            yaa = tongyong_Butterworth_high(2);
                            break;
                        case 2:
                            yaa = tongyong_bessel_high(2);
                            break;
                        case 3:
                            yaa = tongyong_lnkwtz_high(2);
                            break;

                        case 4:

                            yaa = tongyong_Butterworth_high(4);
                            break;
                        case 5:
                            yaa = tongyong_bessel_high(4);
                            break;
                        case 6:
                            yaa = tongyong_lnkwtz_high(4);
                            break;
                        case 7:
                            yaa = tongyong_Butterworth_high(8);
                            break;
                        case 8:
                            yaa = tongyong_bessel_high(8);
                            break;
                        case 9:
                            yaa = tongyong_lnkwtz_high(8);
                            break;
                    }
                    break;
            }
            return yaa;
        }

        //滤波器选择
        public double DEQtype(int i, int j)
        {
            // Uses the same slot selection and formula dispatch as EQ_lvboqi_TYPE, but each cutoff
            // is moved by a factor of two: slots 1, 3 and 5 double their band frequency, and slots
            // 2, 4 and 6 halve it. For example, Low_Hz 100 gives Hz 200 for slot 1 and Hz 50 for
            // slot 2. It overwrites the same shared Omega fields and Hz.
            int number = 0;
            switch (j)
            {
                case 1:
                    if (com_low != null)
                    {
                        number = com_low.SelectedIndex;
                    }
                    Hz = Low_Hz * 2;
                    break;
                case 2:
                    if (com_mid1L != null)
                    {
                        number = com_mid1L.SelectedIndex;
                    }
                    Hz = Low_Hz /2;
                    break;
                case 3:
                    if (com_mid1R != null)
                    {
                        number = com_mid1R.SelectedIndex;
                    }
                    Hz = Mid_Hz *2;
                    break;
                case 4:
                    if (com_mid2L != null)
                    {
                        number = com_mid2L.SelectedIndex;
                    }
                    Hz = Mid_Hz /2;
                    break;
                case 5:
                    if (com_mid2R != null)
                    {
                        number = com_mid2R.SelectedIndex;
                    }
                    Hz = High_Hz *2;
                    break;
                case 6:
                    if (com_high != null)
                    {
                        number = com_high.SelectedIndex;
                    }
                    Hz = High_Hz /2;
                    break;
                default:
                    break;
            }

            double pointf = 0;
            //将像素位置转换成频率值
            pointf = Math.Pow(10, i * 3.4771212547196626 / canvas1.ActualWidth + 1);
            Omega = pointf / Hz;  //频率除以截止频率
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);
            double yaa = 0;


            switch (j)
            {
                case 1:
                case 3:
                case 5:
                    switch (number)
                    {
                        case 0:
                            yaa = 0;
                            break;
                        case 1: //butterworth
                            yaa = tongyong_Butterworth_Low(2);
                            break;
                        case 2://bessel
                            yaa = tongyong_bessel_low(2);
                            break;
                        case 3: //linkwitz
                            yaa = tongyong_lnkwtz_low(2);
                            break;
                        case 4://butterworth
                            yaa = tongyong_Butterworth_Low(4);
                            break;
                        case 5://贝塞尔
                            yaa = tongyong_bessel_low(4);
                            break;
                        case 6://linkwitz
                            yaa = tongyong_lnkwtz_low(4);
                            break;
                        case 7://butterworth
                            yaa = tongyong_Butterworth_Low(8);
                            break;
                        case 8://bessel
                            yaa = tongyong_bessel_low(8);
                            break;
                        case 9://linkwitz
                            yaa = tongyong_lnkwtz_low(8);
                            break;

                    }
                    break;
                default:
                    switch (number)
                    {
                        case 0:
                            yaa = 0;
                            break;
                        case 1:
                            yaa = tongyong_Butterworth_high(2);
                            break;
                        case 2:
                            yaa = tongyong_bessel_high(2);
                            break;
                        case 3:
                            yaa = tongyong_lnkwtz_high(2);
                            break;

                        case 4:

                            yaa = tongyong_Butterworth_high(4);
                            break;
                        case 5:
                            yaa = tongyong_bessel_high(4);
                            break;
                        case 6:
                            yaa = tongyong_lnkwtz_high(4);
                            break;
                        case 7:
                            yaa = tongyong_Butterworth_high(8);
                            break;
                        case 8:
                            yaa = tongyong_bessel_high(8);
                            break;
                        case 9:
                            yaa = tongyong_lnkwtz_high(8);
                            break;
                    }
                    break;
            }
            return yaa;
        }
        //DEQ折线
        public double DEQLine(int jieshu)
        {

            // Evaluates a response from the Omega fields set by the last EQ_lvboqi_TYPE or DEQtype
            // call. For jieshu 2 and 4 it matches tongyong_lnkwtz_low. For 8 it adds ppo1 and
            // qpo1, each the squared real part minus the squared imaginary part of the
            // fourth-order polynomial: ppo1 in Omega, qpo1 in 1/Omega. Any other jieshu returns 0.
            double yaa = 0;
            //B
            double ppo1 = Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) - Math.Pow((-(Omega3 * 2.613) + Omega * 2.613), 2);
            //A
            double qpo1 = Math.Pow((1 / Omega4 - 3.414 / Omega2 + 1), 2) - Math.Pow((-(1 / Omega3) * 2.613 + 1 / Omega * 2.613), 2);

            double qpo = Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2);
            double ppo = Math.Pow((-(Omega3 * 2.613) + Omega * 2.613), 2);
            double qop = Math.Pow((1 / Omega4 - 3.414 / Omega2 + 1), 2);
            double pop = Math.Pow((-(1 / Omega3) * 2.613 + 1 / Omega * 2.613), 2);
            switch (jieshu)
            {
                case 2:  //EQUATION 
                    yaa = 20 * Math.Log10(1 + Omega2) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 109
                    yaa = 20 * Math.Log10(Math.Pow((-Omega2 + 1), 2) + Math.Pow((1.414 * Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION109 
                    yaa = 20 * Math.Log10(ppo1 + qpo1) * (canvas1.ActualHeight / 54);
                    break;

                case 3:
                    break;
            }
            return yaa;
        }
        #region 系数
        //巴特沃斯滤波器低通系数      2阶数代表12db 衰减  表示为12dB线，
        public double tongyong_Butterworth_Low(int jieshu)
        {
            // Butterworth low-pass attenuation for orders 2, 4 and 8. Each case is 20*log10(Re^2 +
            // Im^2) of the filter's denominator polynomial evaluated at jOmega, scaled by
            // ActualHeight/54 pixels per unit. A value of 0 means no drop, and larger values sit
            // lower on the canvas. Example: order 2 at Omega 1 gives 0^2 + 1.414^2 = 2.0, and
            // 20*log10(2) is about 6.02, or about 60 pixels on a 540-pixel canvas. Any other
            // order, including 3, returns 0.
            double yaa = 0;
            switch (jieshu)
            {
                case 2:  //EQUATION 
                    yaa = 20 * Math.Log10(Math.Pow((-Omega2 + 1), 2) + Math.Pow((1.414 * Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 109
                    yaa = 20 * Math.Log10(Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) + Math.Pow((-(Omega3 * 2.613) + Omega * 2.613), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION 92
                    yaa = 20 * Math.Log10(Math.Pow((Omega8 - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1), 2) + Math.Pow((-(Omega7 * 5.126) + (Omega5 * 21.85) - (Omega3 * 21.85) + (Omega * 5.126)), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 3:
                    break;
            }
            return yaa;
        }


        //贝塞尔滤波器低通系数
        public double tongyong_bessel_low(int jieshu)
        {
            // Bessel low-pass in the same 20*log10(Re^2 + Im^2) form with the same pixel scale.
            // Order 2 uses 1.732 where Butterworth uses 1.414, so at Omega 1 it gives 20*log10(3),
            // about 9.54 units. Orders other than 2, 4 and 8 return 0.
            double yaa = 0;
            switch (jieshu)
            {
                case 2:  //EQUATION 
                    yaa = 20 * Math.Log10(Math.Pow((-Omega2 + 1), 2) + Math.Pow((1.732 * Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 109
                    yaa = 20 * Math.Log10(Math.Pow((Omega4 - 4.392 * Omega2 + 1), 2) + Math.Pow((-(Omega3 * 3.124) + Omega * 3.201), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION 92
                    yaa = 20 * Math.Log10(Math.Pow((Omega8 - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1), 2) + Math.Pow((-(Omega7 * 5.861) + (Omega5 * 29.9) - (Omega3 * 30.9) + (Omega * 6.143)), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 3:
                    break;
            }
            return yaa;
        }
        //lnkwtz滤波器
        public double tongyong_lnkwtz_low(int jieshu)
        {
            // These orders reuse Butterworth-style polynomials: order 2 uses 1 + Omega^2, order 4
            // the second-order Butterworth polynomial, and order 8 the fourth-order one. At Omega
            // 1 all three give about 6.02 units, because each sum of squares comes to about 2.
            double yaa = 0;
            switch (jieshu)
            {
                case 2:  //EQUATION 
                    yaa = 20 * Math.Log10(1 + Omega2) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 103
                    yaa = 20 * Math.Log10(Math.Pow((-Omega2 + 1), 2) + Math.Pow((1.414 * Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION98
                    yaa = 20 * Math.Log10(Math.Pow((Omega4 - 3.414 * Omega2 + 1), 2) + Math.Pow((-(Omega3 * 2.613) + Omega * 2.613), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 3:
                    break;
            }
            return yaa;
        }

        //lnkwtz滤波器
        public double tongyong_lnkwtz_high(int jieshu)
        {
            // High-pass counterpart of tongyong_lnkwtz_low, with Omega replaced by 1/Omega. It is
            // near 0 far above the cutoff, rises below it, and at Omega 1 gives the same value as
            // the low-pass. Omega is never 0 here, because both the pixel frequency and Hz are
            // positive.
            double yaa = 0;
            switch (jieshu)
            {
                case 2:  //EQUATION 
                    yaa = 20 * Math.Log10(1 + 1 / Omega2) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 103
                    yaa = 20 * Math.Log10(Math.Pow((-1 / Omega2 + 1), 2) + Math.Pow((1.414 / Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION98
                    yaa = 20 * Math.Log10(Math.Pow((1 / Omega4 - 3.414 / Omega2 + 1), 2) + Math.Pow((-(1 / Omega3) * 2.613 + 1 / Omega * 2.613), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 3:
                    break;
            }
            return yaa;
        }

        //贝塞尔高通83
        public double tongyong_bessel_high(int jieshu)
        {
            // Bessel high-pass in the same form with powers of 1/Omega. Order 2 keeps 1.732. For
            // order 4 the Omega coefficients 3.124 and 3.201 swap places compared with the
            // low-pass, and order 8 uses a similarly reordered set.
            double yaa = 0;
            switch (jieshu)
            {
                case 2:  //EQUATION 83
                    yaa = 20 * Math.Log10(Math.Pow((-1 / Omega2 + 1), 2) + Math.Pow((1.732 / Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 89
                    yaa = 20 * Math.Log10(Math.Pow(((1 / Omega4) - 4.392 / Omega2 + 1), 2) + Math.Pow((-(1 / Omega3) * 3.201 + (1 / Omega) * 3.124), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION81
                    yaa = 20 * Math.Log10(Math.Pow((1 / Omega8 - 17.6 / Omega6 + 36.51 / Omega4 - 16.7 / Omega2 + 1), 2) + Math.Pow((-(1 / Omega7) * 6.143 + 1 / Omega5 * 30.9 - 1 / Omega3 * 29.9 + 1 / Omega * 5.861), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 3:
                    break;
            }
            return yaa;
        }
        //巴特沃斯
        public double tongyong_Butterworth_high(int jieshu)
        {
            // Butterworth low-pass polynomials with Omega replaced by 1/Omega. Their coefficients
            // read the same forwards and backwards, so at Omega 1 the high-pass and low-pass give
            // equal values, about 6 units at each order.
            double yaa = 0;
            switch (jieshu)
            {
                case 2:  //EQUATION 
                    yaa = 20 * Math.Log10(Math.Pow((-1 / Omega2 + 1), 2) + Math.Pow((1.414 / Omega), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 4: //EQUATION 109
                    yaa = 20 * Math.Log10(Math.Pow(((1 / Omega4) - 3.414 / Omega2 + 1), 2) + Math.Pow((-(1 / Omega3) * 2.613 + (1 / Omega) * 2.613), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 8:  //EQUATION92
                    yaa = 20 * Math.Log10(Math.Pow((1 / Omega8 - 13.14 / Omega6 + 25.69 / Omega4 - 13.14 / Omega2 + 1), 2) + Math.Pow((-(1 / Omega7) * 5.126 + 1 / Omega5 * 21.85 - 1 / Omega3 * 21.85 + 1 / Omega * 5.126), 2)) * (canvas1.ActualHeight / 54);
                    break;
                case 3:
                    break;
            }
            return yaa;
        }
        #endregion

        #region 移动控件
        //滤波器 CUT OFF FREQUENCY改变
        private void com_low_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Redraws the curve for the combo box that changed by mapping its Name to band code
            // 1..6. The sender must be a ComboBox; any name not listed does nothing.
            // SelectionChanged also fires when quanju pushes a new SelectedIndex through the
            // binding, so a stored filter change redraws the curve as well.
            ComboBox combobox = sender as ComboBox;
            switch (combobox.Name)
            {
                case "com_low":
                    setPloyLine(1);
                    break;
                case "com_mid1L":
                    setPloyLine(2);
                    break;
                case "com_mid1R":
                    setPloyLine(3);
                    break;
                case "com_mid2L":
                    setPloyLine(4);
                    break;
                case "com_mid2R":
                    setPloyLine(5);
                    break;
                case "com_high":
                    setPloyLine(6);
                    break;

                default:
                    break;
            }
        }
        //HZ改变 移动改变
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // Redraws the two curves that depend on the edited frequency and moves that band's
            // thumb. The TextBox Tag must be "1", "2" or "3". Tag 1, the low frequency, feeds
            // codes 1 and 2; tag 2, the mid frequency, feeds 3 and 4; tag 3, the high frequency,
            // feeds 5 and 6. This matches which slots EQ_lvboqi_TYPE ties to Low_Hz, Mid_Hz and
            // High_Hz.
            TextBox tbox = sender as TextBox;
            if (tbox != null)
            {
                Action action = () =>
                {
                    switch (tbox.Tag.ToString())
                    {
                        case "1":
                            setPloyLine(1);
                            setPloyLine(2);
                            Canvas.SetLeft(thump_low, HzForX(Low_Hz) - 10);//Hz变移动
                            break;
                        case "2":
                            setPloyLine(3);
                            setPloyLine(4);
                            Canvas.SetLeft(thump_mid, HzForX(Mid_Hz) - 10);//Hz变移动
                            break;
                        case "3":
                            setPloyLine(5);
                            setPloyLine(6);
                            Canvas.SetLeft(thump_high, HzForX(High_Hz) - 10);//Hz变移动
                            break;
                    }
                };
                // BeginInvoke queues the redraw on the UI dispatcher, so it runs after this
                // handler returns instead of in the middle of the text change.
                this.Dispatcher.BeginInvoke(action);

            }
        }

        private void thump_low_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Moves the thumb horizontally only; its y stays on the 0 dB line. Canvas.GetLeft plus
            // 10 recovers the thumb's center, and the drag delta is added to that.
            Point position;
            var thumb = e.Source as Thumb;
            //移动的时候，y不用移动
            position = new Point(Canvas.GetLeft(thumb) + 10 + e.HorizontalChange, canvas1.ActualHeight / 54 * 24);

            //需要设置最大最小值。
            if (position.X <= HzForX(20))
            {
                // Clamps x to the same 20..20000 Hz range the frequency properties enforce,
                // allowing one pixel past HzForX(20000). With width 600 the allowed x runs from
                // about 51.9 to about 570.6.
                position.X = HzForX(20);
            }
            else if (position.X > HzForX(20000) + 1)
            {
                position.X = HzForX(20000) + 1;
            }

            // The thumb position and the band frequency are both applied on the dispatcher. The
            // frequency comes from the truncated integer x through XForHZ, passes the clamp
            // callback, and then updates the bound NumericBox through the two-way binding.
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                Canvas.SetLeft(thumb, position.X - 10);//异步执行。
                // thump_low 宽=20 高=20,修改点后，往左10
                switch (thumb.Name)
                {
                    case "thump_low":
                        Low_Hz = XForHZ((int)position.X);
                        break;
                    case "thump_mid":
                        Mid_Hz = XForHZ((int)position.X);
                        break;
                    case "thump_high":
                        High_Hz = XForHZ((int)position.X);
                        break;
                    default:
                        break;
                }
            }));
        }
        #endregion

        /// <summary>
        /// bindings() runs first, then MainWindow.Sleep(100) is called, and only then is YN set to
        /// true. YN therefore turns true only after every binding and setDEQ_num call has run.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            bindings();
            MainWindow.Sleep(100);
            quanju.DEQ.YN = true;
        }

        /// <summary>
        /// Restores defaults by writing quanju.DEQ members one at a time, calling
        /// MainWindow.Sleep(10) after each write. Attack and hold become 10, release 100 and knee 0
        /// on all four panels; the frequencies become 100, 1000 and 10000; and all six filter slots
        /// get index 7. The four knee panels are reset last.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            #region  反初始化
            quanju.DEQ.AttackTime1 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.AttackTime2 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.AttackTime3 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.AttackTime4 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.HoldTime1 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.HoldTime2 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.HoldTime3 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.HoldTime4 = 10;
            MainWindow.Sleep(10);

            quanju.DEQ.ReleaseTime1 = 100;
            MainWindow.Sleep(10);

            quanju.DEQ.ReleaseTime2 = 100;
            MainWindow.Sleep(10);

            quanju.DEQ.ReleaseTime3 = 100;
            MainWindow.Sleep(10);

            quanju.DEQ.ReleaseTime4 = 100;
            MainWindow.Sleep(10);

            quanju.DEQ.Knee1 = 0;
            MainWindow.Sleep(10);

            quanju.DEQ.Knee2 = 0;
            MainWindow.Sleep(10);

            quanju.DEQ.Knee3 = 0;
            MainWindow.Sleep(10);

            quanju.DEQ.Knee4 = 0;
            MainWindow.Sleep(10);

            quanju.DEQ.LowHz = 100;
            MainWindow.Sleep(10);

            quanju.DEQ.MidHz = 1000;
            MainWindow.Sleep(10);

            quanju.DEQ.HighHz = 10000;
            MainWindow.Sleep(10);

            // Index 7 selects the order-8 Butterworth formula in both the low-pass and high-pass
            // branches. Through the combo box bindings it also triggers a redraw for each slot.
            quanju.DEQ.LowFilter = 7;
            MainWindow.Sleep(10);

            quanju.DEQ.Mid1Filter_H = 7;
            MainWindow.Sleep(10);

            quanju.DEQ.Mid1Filter_L = 7;
            MainWindow.Sleep(10);

            quanju.DEQ.Mid2Filter_H = 7;
            MainWindow.Sleep(10);

            quanju.DEQ.Mid2Filter_L = 7;
            MainWindow.Sleep(10);

            quanju.DEQ.HighFilter = 7;
            MainWindow.Sleep(10);

            // The reset points lie on the line y = x: (-100,-100), (-50,-50) and (0,0). Their Y
            // values become the numY read-outs.
            Point p1 = new Point(-100, -100);
            Point p2 = new Point(-50, -50);
            Point p3 = new Point(0, 0);
            Reset_DEQ_point(p1 , p2 ,p3 );
            #endregion
        }

        /// <summary>
        /// Gives all four knee panels the same three points, sets each numY to the matching point's
        /// Y, and sets maxY to 21, calling MainWindow.Sleep(100) after each panel. Unlike
        /// setDEQ_num, it reads nothing from quanju.
        /// </summary>
        public void Reset_DEQ_point(Point p1, Point p2, Point p3)
        {
            DEQ1.pointP = p1;
            DEQ1.pointP1 = p2;
            DEQ1.pointP2 = p3;
            DEQ1.numY1 = p1.Y;
            DEQ1.numY2 = p2.Y;
            DEQ1.numY3 = p3.Y;
            DEQ1.maxY = 21;
            MainWindow.Sleep(100);

            DEQ2.pointP = p1;
            DEQ2.pointP1 = p2;
            DEQ2.pointP2 = p3;
            DEQ2.numY1 = p1.Y;
            DEQ2.numY2 = p2.Y;
            DEQ2.numY3 = p3.Y;
            DEQ2.maxY = 21;
            MainWindow.Sleep(100);

            DEQ3.pointP = p1;
            DEQ3.pointP1 = p2;
            DEQ3.pointP2 = p3;
            DEQ3.numY1 = p1.Y;
            DEQ3.numY2 = p2.Y;
            DEQ3.numY3 = p3.Y;
            DEQ3.maxY = 21;
            MainWindow.Sleep(100);

            DEQ4.pointP = p1;
            DEQ4.pointP1 = p2;
            DEQ4.pointP2 = p3;
            DEQ4.numY1 = p1.Y;
            DEQ4.numY2 = p2.Y;
            DEQ4.numY3 = p3.Y;
            DEQ4.maxY = 21;
            MainWindow.Sleep(100);
        }
    }
}
