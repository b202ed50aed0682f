/*
 * Draws and edits a dynamics curve for one channel. Threshold, the compressor and Expander ratios
 * and kneeNum place the points of the PathFigures and PathFigures1 figures on a canvas scaled by
 * pointSize, and dragging the conpressor_T and EXpander_T thumbs turns pixel positions back into
 * ratios. Slider handlers call setExpander and setCompressor, which clamp and round a ratio, move
 * its thumb and curve end point, then call setKnee, so the knee is rebuilt from the latest end
 * points. DoublePropertyChanged keeps each ratio and its percentage form in step in both
 * directions. Attack, hold and release times are bound two-way to numeric boxes on load, and the
 * button sends a UDP command for channel TD.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Interaction logic for Channel_DEQ.xaml
    /// </summary>
    public partial class Channel_DEQ : UserControl
    { 
        /// <summary>
        /// Channel index; Button_Click uses it to look up the link number and casts it to a byte
        /// for the UDP command.
        /// </summary>
        public int TD;
        /// <summary>
        /// Top of conpressor_T in canvas pixels, kept 7 pixels above the compressor end point so
        /// the drag handler can add 7 back to recover that point.
        /// </summary>
        private double compressor_Y;
        /// <summary>
        /// Left of EXpander_T in canvas pixels, kept 7 pixels left of the expander end point for
        /// the same reason.
        /// </summary>
        private double Expander_X;

        public static readonly DependencyProperty IsPassProperty =
            DependencyProperty.Register("IsPass", typeof(bool), typeof(Channel_DEQ), new PropertyMetadata(false));

        public static readonly DependencyProperty AttackTimeProperty =
          DependencyProperty.Register ("AttackTime", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0));
        public static readonly DependencyProperty HoldTimeProperty =
          DependencyProperty.Register("HoldTime", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0));
        public static readonly DependencyProperty ReleaseTimeProperty =
          DependencyProperty.Register("ReleaseTime", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0));
        public static readonly DependencyProperty kneeNumProperty =
          DependencyProperty.Register("kneeNum", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0));
        public static readonly DependencyProperty inputGainProperty =
          DependencyProperty.Register("inputGain", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0));
        /// <summary>
        /// Ratio of the upper straight part, default 1; any change writes (1 - 1/ratio) * 100 into
        /// compressor_precision, so 1 gives 0 and 4 gives 75.
        /// </summary>
        public static readonly DependencyProperty compressorProperty =
          DependencyProperty.Register("compressor", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(1.0,new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// Ratio of the lower straight part, default 1, mirrored into Expander_precision the same
        /// way.
        /// </summary>
        public static readonly DependencyProperty ExpanderProperty =
          DependencyProperty.Register("Expander", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(1.0, new PropertyChangedCallback(DoublePropertyChanged)));
        /// <summary>
        /// The default of 21 puts the threshold point at y = (21 - 21) * 2.5 = 0, the top edge, and
        /// x = 121 * 2.5 = 302.5.
        /// </summary>
        public static readonly DependencyProperty ThresholdProperty =
          DependencyProperty.Register("Threshold", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(21.0));
        /// <summary>
        /// Percentage form of Expander; setting it writes 1 / (1 - p / 100) back to Expander, so 50
        /// gives 2.
        /// </summary>
        public static readonly DependencyProperty Expander_precisionProperty =
          DependencyProperty.Register("Expander_precision", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0, new PropertyChangedCallback(DoublePropertyChanged)));
        public static readonly DependencyProperty compressor_precisionProperty =
          DependencyProperty.Register("compressor_precision", typeof(double), typeof(Channel_DEQ), new PropertyMetadata(0.0, new PropertyChangedCallback(DoublePropertyChanged)));

        /// <summary>
        /// Pixels per unit on both axes, used by the curve, the grid and the scroll offset.
        /// </summary>
        private double pointSize=2.5;
  
        public bool IsPass
        {
            get { return (bool)GetValue(IsPassProperty); }
            set { SetValue(IsPassProperty, value); }
        }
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
        public double kneeNum
        {
            get { return (double)GetValue(kneeNumProperty); }
            set { SetValue(kneeNumProperty, value); }
        }
        public double inputGain
        {
            get { return (double)GetValue(inputGainProperty); }
            set { SetValue(inputGainProperty, value); }
        }
        public double compressor
        {
            get { return (double)GetValue(compressorProperty); }
            set { SetValue(compressorProperty, value); }
        }
        public double Expander
        {
            get { return (double)GetValue(ExpanderProperty); }
            set { SetValue(ExpanderProperty, value); }
        }
        public double Threshold
        {
            get { return (double)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }
        public double Expander_precision
        {
            get { return (double)GetValue(Expander_precisionProperty); }
            set { SetValue(Expander_precisionProperty, value); }
        }
        public double compressor_precision
        {
            get { return (double)GetValue(compressor_precisionProperty); }
            set { SetValue(compressor_precisionProperty, value); }
        }


        /// <summary>
        /// End points of the upper and lower straight parts; these start values hold until
        /// setCompressor and setExpander first run, and setKnee reads whatever they hold last.
        /// </summary>
        Point compressor_P=new Point(302.5,0.0);
        Point Expander_P=new Point(80.0,302.5);

        public Channel_DEQ()
        {
            InitializeComponent();
            // Lets XAML bindings without an explicit source resolve against this control's own
            // dependency properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Each ratio and its percentage write one another, so a change bounces once: compressor 4
        /// writes compressor_precision 75, whose callback writes 1 / (1 - 0.75) = 4 back, and WPF
        /// raises no further change for an equal value. When the back-converted value is long, such
        /// as precision 30 giving 1.4285..., the ToString length test rounds it to 1.43 before
        /// writing.
        /// </summary>
        private static void DoublePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        { 
            double dchange = (double)e.NewValue ;
           switch (e.Property.Name)
           {
               case "Expander":
                   dchange = (1 - 1 / dchange) * 100;
                   obj.SetValue(Expander_precisionProperty, dchange); 
                   break;
               case "Expander_precision":
                   dchange = 1 / (1 - dchange / 100);
                   dchange = (dchange.ToString().Length > 4) ? Math.Round(dchange, 2) : dchange;
                   obj.SetValue(ExpanderProperty, dchange);
                   break;
               case "compressor":
                   dchange = (1 - 1 / dchange) * 100;
                   obj.SetValue(compressor_precisionProperty, dchange);
                   break;
               case "compressor_precision":
                   dchange = 1 / (1 - dchange / 100);
                   dchange = (dchange.ToString().Length > 4) ? Math.Round(dchange, 2) : dchange;
                   obj.SetValue(compressorProperty, dchange);
                   break;
           }
        }

        /// <summary>
        /// Clearing first keeps repeated Loaded events from stacking lines. Six vertical lines (i =
        /// 0 to 5) go at x = 0, 50, ... 250 across ActualHeight, and five horizontal ones at y =
        /// 52.5, 102.5, ... 252.5, offset by 21 units so the first matches the threshold height for
        /// Threshold 0.
        /// </summary>
        private void bgline_grid_Loaded(object sender, RoutedEventArgs e)
        {
            bgline_grid.Children.Clear();
            for (int i = 0; i <= 100 / 20; i++)
            {
                     Line line1 = new Line();
                    line1.SnapsToDevicePixels = true;
                    line1.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                    line1.X1 = i * 20.0 * pointSize;
                    line1.X2 = i * 20.0 * pointSize;
                    line1.Y1 = 0.0;
                    line1.Y2 = bgline_grid.ActualHeight;
                    bgline_grid.Children.Add(line1); 
            }

            for (int i = 0; i < 100 / 20; i++)
            {
                Line line2 = new Line();
                line2.SnapsToDevicePixels = true;
                line2.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line2.X1 = 0;
                line2.X2 = bgline_grid.ActualWidth;
                line2.Y1 = (i * 20 + 21) * pointSize;
                line2.Y2 = line2.Y1;
                bgline_grid.Children.Add(line2);
            }

        }

        /// <summary>
        /// Maps the slider value to a horizontal offset so that -90 scrolls to 0 and each unit
        /// moves pointSize pixels; 10 gives (90 + 10) * 2.5 = 250.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            double newscroll = (90.0 + s.Value)*pointSize;
            scroll_view.ScrollToHorizontalOffset(newscroll);
        }

        /// <summary>
        /// The threshold point x = (100 + Threshold) * 2.5, y = (21 - Threshold) * 2.5 becomes both
        /// Bezier control points of segment 3, so the knee bends toward it, and the corner of
        /// PathFigures1; Threshold -20 gives (200, 102.5). Both end points derive from these
        /// coordinates, so setExpander and setCompressor must follow.
        /// </summary>
        private void Slider_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double y =(21-Threshold) * pointSize;
            double x = (100+Threshold) * pointSize ;

            Point newtp=new Point(x, y);
            PathFigures.Segments[3].SetValue(BezierSegment.Point1Property, newtp);
            PathFigures.Segments[3].SetValue(BezierSegment.Point2Property, newtp);

            PathFigures1.Segments[1].SetValue(LineSegment.PointProperty, newtp);
            setExpander();
            setCompressor();
        }

        /// <summary>
        /// Moves kneeNum percent of the way from the threshold point toward each end point: in_knee
        /// toward compressor_P, out_knee toward Expander_P. With 0 both sit on the threshold point,
        /// a sharp corner; with 100 they reach the end points. Threshold point (250, 52.5),
        /// compressor_P (252.5, 26.25) and kneeNum 50 give in_knee (251.25, 39.375).
        /// </summary>
        public void setKnee()
        {
            double y = (21 - Threshold) * pointSize;
            double x = (100 + Threshold) * pointSize;

            double indoubleX = (compressor_P.X - x) * kneeNum / 100 + x;
            double indoubleY = y - (y - compressor_P.Y) * kneeNum / 100;
            double outdoubleX = x - (x - Expander_P.X) * kneeNum / 100;
            double outdoubleY = (Expander_P.Y - y) * kneeNum / 100 + y;

            Point in_knee = new Point(indoubleX, indoubleY);
            Point out_knee = new Point(outdoubleX, outdoubleY);
            // An Expander of 100, the top of its range, collapses both knee ends onto the
            // threshold point whatever kneeNum is.
            if (Expander == 100)
            {
                in_knee = new Point(x, y);
                out_knee = new Point(x, y);
            }
            // Segment 2 ends at in_knee, replacing the compressor_P that setCompressor writes
            // there just before calling this method.
            PathFigures.Segments[2].SetValue(LineSegment.PointProperty, in_knee);
            PathFigures.Segments[3].SetValue(BezierSegment.Point3Property, out_knee);
        }

        /// <summary>
        /// Clamps Expander to 1..100 and rounds long values to two places, such as 12.3456 to
        /// 12.35; each assignment fires DoublePropertyChanged, which updates Expander_precision.
        /// </summary>
        public void setExpander() {
            Expander = Expander > 100 ? 100 : Expander;
            Expander = Expander < 1 ? 1 : Expander;
            if (Expander > 10)
            {
                Expander = Expander.ToString().Length > 5 ? Math.Round(Expander, 2) : Expander;

            }
            else
            {
                Expander = Expander.ToString().Length > 4 ? Math.Round(Expander, 2) : Expander;
            }
            
            // outdoubleX = x - x / Expander, so ratio 1 gives 0 and larger ratios approach the
            // threshold x; with Threshold 0 (x = 250) and Expander 2 it is 125.
            double x = (100+Threshold) * pointSize;
            double outdoubleX = x - (x / Expander);

            // The thumb sits 7 pixels left of the end point and is held within -7 .. x - 7, the
            // positions for ratio 1 and for the threshold itself.
            Expander_X = outdoubleX - 7;
            Expander_X = Expander_X <= -7 ? -7 : Expander_X; Expander_X = Expander_X >= x - 7 ? x - 7 : Expander_X;
            Canvas.SetLeft(EXpander_T, Expander_X);
            // The end point lies on y = 100 * 2.5 + 2.5 = 252.5 and is shared by segment 4 of the
            // curve and segment 0 of PathFigures1.
            Expander_P = new Point(outdoubleX, 100 * pointSize + 2.5);
            PathFigures.Segments[4].SetValue(LineSegment.PointProperty, Expander_P);
            PathFigures1.Segments[0].SetValue(LineSegment.PointProperty, Expander_P);
            setKnee();
        }

        /// <summary>
        /// Mirrors setExpander on the vertical axis with the same clamping and rounding; outdoubleY
        /// = y - y / compressor, so Threshold 0 (y = 52.5) and compressor 2 put the end point at
        /// 26.25 and the thumb top at 19.25, within -7 .. y - 7.
        /// </summary>
        public void setCompressor()
        {
            compressor = compressor > 100? 100: compressor;
            compressor = compressor < 1 ? 1 : compressor;
            if (compressor > 10)
            {
                compressor = compressor.ToString().Length>5? Math.Round(compressor, 2): compressor;
            }
            else
            {
                compressor = compressor.ToString().Length > 4 ? Math.Round(compressor, 2) : compressor;
            }

            double y = (21 - Threshold) * pointSize;
            double outdoubleY = y - (y / compressor);

            compressor_Y = outdoubleY - 7;
            compressor_Y = compressor_Y <= -7 ? -7 : compressor_Y; compressor_Y = compressor_Y >= y - 7 ? y - 7 : compressor_Y;
            Canvas.SetTop(conpressor_T, compressor_Y);
                // The end point lies on x = 252.5 and feeds segments 1 and 2 of the curve and
                // segment 2 of PathFigures1; setKnee then replaces segment 2 with the knee start.
                compressor_P = new Point(100 * pointSize + 2.5, outdoubleY);
            PathFigures.Segments[1].SetValue(LineSegment.PointProperty, compressor_P);
            PathFigures.Segments[2].SetValue(LineSegment.PointProperty, compressor_P);
            PathFigures1.Segments[2].SetValue(LineSegment.PointProperty, compressor_P);
            setKnee();
        }
        /// <summary>
        /// Knee width reshapes only the knee; the end points stay as they are.
        /// </summary>
        private void Slider_ValueChanged_2(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setKnee();
        }

        private void Slider_ValueChanged_3(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setCompressor(); 
        }

        private void Slider_ValueChanged_4(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            setExpander();
        }
        /// <summary>
        /// Inverts setCompressor: the dragged top plus 7 is the end point y, and ratio = y / (y -
        /// endY), so a top of 19.25 with y = 52.5 gives 52.5 / 26.25 = 2. The top is capped at y -
        /// 7, where the denominator is 0 and setCompressor clamps the infinite ratio to 100; when y
        /// is 0 (Threshold 21) the ratio is left unchanged.
        /// </summary>
        private void conpressor_T_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double y = (21 - Threshold) * pointSize;

            compressor_Y = Canvas.GetTop(conpressor_T) + e.VerticalChange;
            compressor_Y = compressor_Y >= y - 7 ? y - 7 : compressor_Y;
            if (y != 0)
                compressor = (y) / (y - (compressor_Y + 7));
            setCompressor();

        }

        /// <summary>
        /// Same inversion horizontally: a left of 118 with x = 250 gives 250 / (250 - 125) = 2, and
        /// a zero x (Threshold -100) leaves the ratio unchanged.
        /// </summary>
        private void EXpander_T_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double x = (100+Threshold) * pointSize;

            Expander_X = Canvas.GetLeft(EXpander_T) + e.HorizontalChange;
            Expander_X = Expander_X >= x-7 ? x-7 : Expander_X;
            if (x != 0)
                Expander = x / (x - (Expander_X + 7));
            setExpander();

        }


        /// <summary>
        /// e.Delta / 120 is integer division, so each 120 notch moves the slider by 1, a negative
        /// delta subtracts, and a partial delta below 120 adds 0. Only tags "1" to "5" step the
        /// value, and the result is clamped to the slider's range before assignment.
        /// </summary>
        private void Slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;

            double dvalue = s.Value;
            switch (s.Tag.ToString())
            {
                case "1":
                    dvalue += e.Delta / 120;
                    break;
                case "2":
                    dvalue += e.Delta / 120; ;
                    break;
                case "3":
                    dvalue += e.Delta / 120; ;
                    break;
                case "4":
                    dvalue += e.Delta / 120;
                    break;
                case "5":
                    dvalue += e.Delta / 120;
                    break;
            }

            dvalue =dvalue> s.Maximum? s.Maximum: dvalue;
            dvalue = dvalue < s.Minimum ? s.Minimum :dvalue;
            s.Value = dvalue;
        }

        /// <summary>
        /// Each NumericBox edits its matching time two-way and writes back on every change rather
        /// than on focus loss; the scroll then resets to 0.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding bindingAT = new Binding("AttackTime");
            bindingAT.Source = this;
            bindingAT.Mode = BindingMode.TwoWay;
            bindingAT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Attack.SetBinding(Page.NumericBox.numberProperty, bindingAT);

            Binding bindingHT = new Binding("HoldTime");
            bindingHT.Source = this;
            bindingHT.Mode = BindingMode.TwoWay;
            bindingHT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Hold.SetBinding(Page.NumericBox.numberProperty, bindingHT);

            Binding bindingRT = new Binding("ReleaseTime");
            bindingRT.Source = this;
            bindingRT.Mode = BindingMode.TwoWay;
            bindingRT.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Release.SetBinding(Page.NumericBox.numberProperty, bindingRT);

            scroll_view.ScrollToHorizontalOffset(0);
        }

        /// <summary>
        /// Looks up the link number for this channel's DEQ link and sends one RTA command over UDP
        /// with TD as the channel byte and the all in/out flag.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            int LinkNum = LinkFunction.getLinkNum(LinkFunction.LinkName.link_DEQ, TD);
            UDP.SendStruct(Struct_test.Gongneng.RTA, Struct_test.Responsed.循环模块指令, (byte)TD, Struct_test.in_out_flag.all, LinkNum, (byte)0);
        }

        /// <summary>
        /// Unchecking assigns the "Enable" resource to Tag and checking assigns "Disable";
        /// SetResourceReference keeps Tag following that resource if it changes.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(CheckBox.TagProperty, "Enable");
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ck.SetResourceReference(CheckBox.TagProperty, "Disable");
        }
    }

}
