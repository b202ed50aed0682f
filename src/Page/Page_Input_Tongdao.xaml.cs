/*
 * Drives the interactive EQ graph of one input channel. Ten draggable thumbs on canvas1 stand for
 * the HP filter, eight EQ bands and the LP filter, numbered 0 to 9 by their Tag and by the Tag of
 * the matching EQ_Type combo box. Band edits (dragging, typing or scrolling frequency, gain and Q,
 * changing a type) write pixel or Q values into the shared QuanJu.eq_math.EQ_duan_list, move the
 * thumb when the value has a place on the graph, redraw through setPloyLine_one and setPloyLine,
 * and send a header plus payload through Udp.UDP.send. Per-band and channel bypass change the
 * enabled state and the curve colour. UserControl_SizeChanged has to run first, because it fills
 * My_EQs, builds the thumbs and attaches the handlers that the other methods depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;


namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Input_Tongdao.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Input_Tongdao : UserControl
    {
        public Page_Input_Tongdao()
        {
            this.InitializeComponent();
            // Makes bindings in the XAML resolve against this control's own members.
            this.DataContext = this;
        }

        /// <summary>
        /// Holds one thumb per band, with the index equal to the band number and to the thumb's Tag
        /// string. It also marks first-time setup: UserControl_SizeChanged builds the thumbs only
        /// while this list is empty.
        /// </summary>
        public List<System.Windows.Controls.Primitives.Thumb> thumbs = new List<System.Windows.Controls.Primitives.Thumb>();



        //调整频点和增益
        private int delayCount = 0;
        /// <summary>
        /// Runs on each drag step of a thumb. It raises the thumb above the other canvas children,
        /// clamps and applies the new position, and converts the thumb centre back into the band's
        /// pixel gain and frequency. It then refreshes that band's text boxes and curve and
        /// throttles the messages it sends. delayCount is shared by all thumbs, so the throttle
        /// counts steps across bands, not per band.
        /// </summary>
        public void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Throttle counter. Starting from 0, calls 1 to 10 send nothing and call 11 sends and
            // resets, so a long drag sends about one message per 11 steps; the final values go out
            // in Thumb_PreviewMouseLeftButtonUp.
            delayCount++; 
            System.Windows.Controls.Primitives.Thumb d = (System.Windows.Controls.Primitives.Thumb)sender;
            Canvas canvas = d.Parent as Canvas;
            if (canvas != null)
            {
                // Finds the highest ZIndex among the other children and puts this thumb one above
                // it, so the dragged thumb draws over the grid, the curves and the other thumbs.
                // This step is skipped when the thumb is the only child.
                var items = canvas.Children.OfType<UIElement>().Where(x => x != sender);
                if (items.Count() > 0)
                {
                    int maxZIndex = items.Max(x => Canvas.GetZIndex(x));
                    Canvas.SetZIndex(d, maxZIndex + 1);
                }

            }
            // The proposed position is the current Canvas offset plus this step's change, clamped
            // below before use.
            double top = Canvas.GetTop(d) + e.VerticalChange;
            double left = Canvas.GetLeft(d) + e.HorizontalChange;
            
            // Clamps top and left to -15 up to the canvas size minus half the thumb. With the
            // 30-pixel thumbs, -15 is minus half a thumb, so the centre can reach every edge: on a
            // 400-high canvas top stays within [-15, 385] and the centre within [0, 400].
            if (top <= -15)
            {
                top = -15;
            }
            if (top >= canvas1.ActualHeight - d.ActualHeight / 2)
            {
                top = canvas1.ActualHeight - d.ActualHeight / 2;
            }
            if (left <= -15)
            {
                left = -15;
            }
            if (left >= canvas1.ActualWidth - d.ActualWidth / 2)
            {
                left = canvas1.ActualWidth - d.ActualWidth / 2;
            }
            // The band index is parsed from the thumb's Tag, 0 to 9 as set in
            // UserControl_SizeChanged.
            int ch = Convert.ToInt32(d.Tag.ToString());
           
            
            //第一路和第二路控制频率
            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            // Drag messages carry chx 0 and the band as Segment. This_DUAN records the band so
            // that Thumb_PreviewMouseLeftButtonUp knows which band was dragged last.
            mes1.chx = 0;
            mes1.Head = 0x55;
            mes1.Segment = (byte)ch;
            
            QuanJu.This_DUAN = (sbyte)ch;
           
            mes1.Status_code = 1;
            // HP (0) and LP (9) move only sideways: their top is pinned so the centre sits on the
            // canvas midline. Only the frequency is sent, with function code 32, which is the 0x20
            // used by the other frequency messages.
            if (d.Tag.ToString()=="0"|| d.Tag.ToString()=="9")
            {
                

                Canvas.SetTop(d, canvas1.ActualHeight / 2 - d.Height / 2);
                mes1.Function_code = 32;
                Struct_test.freq_data freqData1 = new Struct_test.freq_data();
                // The frequency comes from the stored EQduan_Hz, which is rewritten further down,
                // so a throttled send carries the position stored by the previous step.
                freqData1.freq_datas = (float)QuanJu.eq_math.XForHZ(QuanJu.eq_math.EQ_duan_list[ch].EQduan_Hz);
                if (delayCount > 10)
                {
                    delayCount = 0;
                   
                    上位机控制程序1.Udp.UDP.send(mes1, freqData1);
                }
            }
            else
            {

                // For EQ bands, a type index below 4 follows the vertical drag. Higher indexes pin
                // the thumb to the midline, so the gain read back below becomes 0.
                if (QuanJu.eq_math.My_EQs[ch].EQ_Type.SelectedIndex < 4)
                {
                    Canvas.SetTop(d, top);
                }
                else
                {
                    Canvas.SetTop(d, canvas1.ActualHeight / 2 - d.Height / 2);
                }
                

                // Function code 33 (0x21) carries both gain in dB and frequency in Hz, converted
                // from the stored pixel values by YFordb and XForHZ.
                mes1.Function_code = 33;
                Struct_test.filter_freq_and_boost_data filter_freq_and_boostData = new Struct_test.filter_freq_and_boost_data();
                filter_freq_and_boostData.f_boost.boost_datas = (float)QuanJu.eq_math.YFordb(QuanJu.eq_math.EQ_duan_list[ch].EQduan_Boost);
                filter_freq_and_boostData.f_freq.freq_datas = (float)QuanJu.eq_math.XForHZ(QuanJu.eq_math.EQ_duan_list[ch].EQduan_Hz);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    
                    上位机控制程序1.Udp.UDP.send(mes1, filter_freq_and_boostData);
                }
               
            }
            // The horizontal position is applied for every band type, after the vertical handling.
            Canvas.SetLeft(d, left);

            //写入数据
            QuanJu.eq_math.EQ_duan_list[Convert.ToInt32(d.Tag.ToString())].EQduan_Boost =(int)(Canvas.GetTop(d) + d.Height / 2 - canvas1.ActualHeight / 2);
            // Together with the gain line above, this stores the thumb centre in pixels: gain is
            // its offset from the midline and frequency is its x. Example on a 400-high canvas
            // with a 30-pixel thumb at top 85, left 285: EQduan_Boost = 85 + 15 - 200 = -100 and
            // EQduan_Hz = 285 + 15 = 300.
            QuanJu.eq_math.EQ_duan_list[Convert.ToInt32(d.Tag.ToString())].EQduan_Hz = (int)(Canvas.GetLeft(d) + d.Width / 2);

            // The boxes show whole Hz and the dB value derived from the pixel values just stored,
            // so they follow the thumb during the drag.
            QuanJu.eq_math.My_EQs[ch].Fre.Text = ((int)QuanJu.eq_math.XForHZ(QuanJu.eq_math.EQ_duan_list[ch].EQduan_Hz)).ToString();
            QuanJu.eq_math.My_EQs[ch].Boost.Text = QuanJu.eq_math.YFordb(QuanJu.eq_math.EQ_duan_list[ch].EQduan_Boost).ToString();
            // Redraws this band's own curve first, then the combined curve over all ten bands; the
            // other edit paths repeat this pair.
            QuanJu.eq_math.setPloyLine_one(ch);
            QuanJu.eq_math.setPloyLine(10);


            

        }


        /// <summary>
        /// Stores the canvas size on every resize but runs the rest only once, while thumbs is
        /// still empty. That first run sets up the panels, type lists, handlers, grid and thumbs,
        /// sends the fetch command, applies the band types and places the curve and thumbs on the
        /// canvas. Later resizes update only the stored size, so grid lines and thumb positions
        /// keep their first-layout values.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stored before the early return so that eq_math holds the current canvas size on
            // every resize.
            QuanJu.eq_math.canvas_ActualHeight = canvas1.ActualHeight;
            QuanJu.eq_math.canvas_ActualWidth = canvas1.ActualWidth;
            if (thumbs.Count > 0)
            {
                return;
            }

            //隐藏默认输入通道的HP和LP的增益和Q值
            HP.Boost.Visibility = Visibility.Hidden;HP.Q.Visibility = Visibility.Hidden;
            // The HP and LP panels keep only frequency and type visible; their gain and Q boxes
            // are hidden.
            LP.Boost.Visibility = Visibility.Hidden;LP.Q.Visibility = Visibility.Hidden;


            // The order of these adds sets the band index: HP is 0, EQ1 to EQ8 are 1 to 8 and LP
            // is 9, matching the thumb Tags and the EQ_duan_list indexes. The panels are taken
            // from QuanJu.allInput_tongdao.
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.HP);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ1);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ2);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ3);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ4);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ5);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ6);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ7);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.EQ8);
            QuanJu.eq_math.My_EQs.Add(QuanJu.allInput_tongdao.LP);
            for (int i = 0; i < 10; i++)
            {
                // Items are cleared before filling, so each list holds exactly 11 entries. The
                // SelectedIndex stored in EQduan_type and sent to the device is a position in
                // these lists.
                QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Clear();
                if (i == 0 || i == 9)
                {
                    // HP and LP share the same 11 slope choices. My_EQ_SelectionChanged leaves
                    // their enabled controls alone, so a choice here changes only the stored type,
                    // the curve and the message.
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("18dB_Bworth");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                }
                else
                {
                    // Sets the EQ band types. My_EQ_SelectionChanged enables controls by index: 0
                    // to 2 allow frequency, gain and Q; 3 allows frequency only; 4 and 5 allow
                    // frequency and Q; 6 and above allow frequency only.
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("General_High");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    QuanJu.eq_math.My_EQs[i].EQ_Type.Items.Add("Bessel_High");
                }

            }
            for (int i = 0; i < 10; i++)
            {
                
                // All panels share these handlers. Each handler finds its band through the EQ_Type
                // Tag set at the end of this loop, so that Tag must remain the band index as a
                // string.
                QuanJu.eq_math.My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                QuanJu.eq_math.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                QuanJu.eq_math.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                QuanJu.eq_math.My_EQs[i].Q.KeyUp += Q_KeyUp;
                QuanJu.eq_math.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                QuanJu.eq_math.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                QuanJu.eq_math.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                QuanJu.eq_math.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;
                QuanJu.eq_math.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                QuanJu.eq_math.My_EQs[i].bypass.Checked += bypass_Checked;
                QuanJu.eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();
            }

            //绘制网格空间
            for (int i = 0; i < 9; i++)
            {
                // Draws nine horizontal lines at eighths of the height, from the top edge (i = 0)
                // to the bottom edge (i = 8).
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = 0;
                l.Y1 = canvas1.ActualHeight / 8 * i;
                l.X2 = canvas1.ActualWidth;
                l.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Remove(l);
                canvas1.Children.Add(l);
            }
            // Vertical grid lines go at these 28 frequencies, placed through HzForX after the
            // canvas size was stored above.
            double[] hzlist = { 20,30,40,50,60,70,80,90,100,200,300,400,500,600,700,800,900,1000,2000,3000,4000,5000,6000,7000,8000,9000,10000,20000 };
            for (int i = 0; i < 28; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = QuanJu.eq_math.HzForX(hzlist[i]);
                l.Y1 = 0;
                l.X2 = QuanJu.eq_math.HzForX(hzlist[i]);
                l.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(l);
                canvas1.Children.Add(l);
            }

            //绘制点
            for (int i = 0; i < 10; i++)
            {

                // Thumbs are 30 by 30, and the ±15 limits and Height / 2 offsets elsewhere depend
                // on this size. The starting left is width / 10 * i, so on a 1000-wide canvas
                // thumb 3 sits at 300, and every thumb starts vertically centred.
                System.Windows.Controls.Primitives.Thumb thumb = new System.Windows.Controls.Primitives.Thumb() { Width = 30, Height = 30,FontSize=18,FontFamily=new System.Windows.Media.FontFamily("Arial")};
                thumbs.Add(thumb);
                
                Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                Canvas.SetLeft(thumbs[i], canvas1.ActualWidth / 10 * i);

                // Tag holds the band index as a string. The drag and mouse-up handlers parse it,
                // and tags 0 and 9 select the HP and LP styles below.
                thumbs[i].Tag = i.ToString();
                if (i == 0)
                {
                    thumbs[i].Style = (System.Windows.Style)thumbs[i].FindResource("Thumb_IIR_Style_HP");
                }
                else if (i == 9)
                {
                    thumbs[i].Style = (System.Windows.Style)thumbs[i].FindResource("Thumb_IIR_Style_LP");
                }
                else
                {
                    thumbs[i].Style = (System.Windows.Style)thumbs[i].FindResource("Thumb_IIR_Style");
                }
                // Thumbs are created before the SelectedIndex loop further down, because
                // My_EQ_SelectionChanged indexes thumbs[i] as soon as a selection changes.
                thumbs[i].DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(Thumb_DragDelta);
                thumbs[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }

            //发送调取EQ参数的指令
            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            // Sends function code 0x1B with status code 2 and segment 0, then blocks 300 ms
            // through MainWindow.Sleep before the band types are read from EQ_duan_list. Setting
            // onlyone_flag to 1 afterwards lets Slider_ValueChanged send and lets
            // UserControl_Loaded apply the bypass look.
            mes1.chx = 0x00;
            mes1.Function_code = 0x1B;
            mes1.Head = 0x55;
            mes1.Segment = 0;
            mes1.Status_code = 2;
            mes1.in_out_flag = 0;
            上位机控制程序1.Udp.UDP.send(mes1, null);
            MainWindow.Sleep(300);
            QuanJu.onlyone_flag = 1;



            
            //算法初始化EQcoef
            for (int i = 0; i < 10; i++)
            {
                // The lists were cleared above, so when the stored type is a valid index, setting
                // it changes the selection and fires My_EQ_SelectionChanged. That handler places
                // the thumb, sets the enabled controls and pixel values, and sends the type with
                // 0x1E.
                QuanJu.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.eq_math.EQ_duan_list[i].EQduan_type;
            }
            //算法初始化polyline
            QuanJu.eq_math.setPloyLine(10);

            //设置曲线颜色         
            QuanJu.eq_math.LineColor=Colors.Red;
            // The curve starts red, the colour used while channel bypass is off.
            QuanJu.eq_math.polyline.Stroke = new SolidColorBrush(Colors.Red);
            QuanJu.eq_math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);

            //在canvas中追加网格点的路径和算法曲线的路径
            QuanJu.allInput_tongdao.canvas1.SnapsToDevicePixels = true;
            // Remove then Add puts the path and the curve at the end of Children, so they draw
            // over the grid, and an element already on the canvas is not added twice. The thumbs
            // are re-added last so they sit above the curve.
            QuanJu.allInput_tongdao.canvas1.Children.Remove(QuanJu.eq_math.path);
            QuanJu.allInput_tongdao.canvas1.Children.Add(QuanJu.eq_math.path);
            QuanJu.allInput_tongdao.canvas1.Children.Remove(QuanJu.eq_math.polyline);
            QuanJu.allInput_tongdao.canvas1.Children.Add(QuanJu.eq_math.polyline);

            for (int i = 0; i < 10; i++)
            {
                QuanJu.allInput_tongdao.canvas1.Children.Remove(thumbs[i]);
                QuanJu.allInput_tongdao.canvas1.Children.Add(thumbs[i]);
            }
        }
        //初始化Bypass类型
        public void Init_Type()
        {
            // Decodes the stored types. A negative value means the band is bypassed and holds
            // -(index + 1), the encoding that My_EQ_SelectionChanged and bypass_Checked send.
            // Example: -3 becomes |-3| - 1 = 2, with bypass checked. Setting IsChecked and
            // SelectedIndex can fire the hooked bypass and selection handlers, which send the
            // state back.
            for (int i = 0; i < 10; i++)
            {
                if (QuanJu.eq_math.EQ_duan_list[i].EQduan_type < 0)
                {
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_type = Math.Abs(QuanJu.eq_math.EQ_duan_list[i].EQduan_type) - 1;
                    QuanJu.eq_math.My_EQs[i].bypass.IsChecked = true;
                    QuanJu.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.eq_math.EQ_duan_list[i].EQduan_type;

                }
                else
                {
                    QuanJu.eq_math.My_EQs[i].bypass.IsChecked = false;
                    QuanJu.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.eq_math.EQ_duan_list[i].EQduan_type;

                }
            }
        }
        //EQtype类型改变
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Handles a type change for one band. For EQ bands 1 to 8 it decides whether the thumb
            // and the Fre, Q and Boost boxes are enabled and where the thumb sits. For every band
            // it then reads the pixel values back from the thumb, redraws and sends the type.
            System.Windows.Controls.ComboBox item = (System.Windows.Controls.ComboBox)sender;

            QuanJu.eq_math.EQ_duan_list[Convert.ToInt32(item.Tag.ToString())].EQduan_type = item.SelectedIndex;

            //更改拖拽按钮的可用性
            int i = Convert.ToInt32(item.Tag.ToString());
           
            // HP and LP skip the control changes; only their stored values, curve and message are
            // refreshed below.
            if (item.Tag.ToString() != "0" && item.Tag.ToString() != "9")
            {
                QuanJu.eq_math.My_EQs[i].Fre.Text = ((int)QuanJu.eq_math.XForHZ(QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz)).ToString();
                // A bypassed band leaves its boxes as they were, but its thumb can no longer be
                // dragged.
                if (QuanJu.eq_math.My_EQs[i].bypass.IsChecked == true)
                {
                    thumbs[i].IsEnabled = false;
                    
                }

                else if (QuanJu.eq_math.My_EQs[i].EQ_Type.SelectedIndex < 6)
                {
                    if (QuanJu.eq_math.My_EQs[i].EQ_Type.SelectedIndex < 3)
                    {
                        thumbs[i].IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Fre.IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Q.IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Boost.IsEnabled = true;
                        // Gain types put the thumb centre back at the stored gain with top =
                        // EQduan_Boost - 15 + height / 2, the inverse of the read-back below.
                        Canvas.SetTop(thumbs[i], QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost - thumbs[i].Height / 2 + canvas1.ActualHeight / 2);
                        QuanJu.eq_math.My_EQs[i].Boost.Text = QuanJu.eq_math.YFordb(QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost).ToString();
                    }
                    else if (QuanJu.eq_math.My_EQs[i].EQ_Type.SelectedIndex == 3)
                    {
                        thumbs[i].IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Fre.IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Q.IsEnabled = false;
                        QuanJu.eq_math.My_EQs[i].Boost.IsEnabled = false;
                        // Pinned to the midline, so the read-back below sets EQduan_Boost to 0:
                        // with height 400, top = 185 and 185 + 15 - 200 = 0.
                        Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                    }
                    else
                    {
                        
                        thumbs[i].IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Fre.IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Q.IsEnabled = true;
                        QuanJu.eq_math.My_EQs[i].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                    }
                    // The Q text is refreshed for every type index from 0 to 5.
                    QuanJu.eq_math.My_EQs[i].Q.Text = QuanJu.eq_math.EQ_duan_list[i].EQduan_Q.ToString();
                }
                else
                {
                    thumbs[i].IsEnabled = true;
                    QuanJu.eq_math.My_EQs[i].Fre.IsEnabled = true;
                    QuanJu.eq_math.My_EQs[i].Q.IsEnabled = false;
                    QuanJu.eq_math.My_EQs[i].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);

                }
            }
            //写入波特
            QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost = (int)(Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);//写入数据
            // Reads both pixel values back from the thumb for every band, including HP and LP, so
            // a pinned thumb zeroes the gain and EQduan_Hz follows the thumb's current x.
            QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz = (int)(Canvas.GetLeft(thumbs[i]) + thumbs[i].Width / 2);


            QuanJu.eq_math.setPloyLine_one(i);
            QuanJu.eq_math.setPloyLine(10);

            // Builds the type message with function code 0x1E and the band as segment. Bypass is
            // folded into the value: index 2 with bypass on sends -2 - 1 = -3, which Init_Type
            // decodes back to 2.
            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            mes1.chx = 0x00;
            mes1.Function_code = 0x1E;
            mes1.Head = 0x55;
            mes1.Segment = (byte)i;
            mes1.Status_code = 1;
            Struct_test.type_data mes2;
            if (QuanJu.eq_math.My_EQs[i].bypass.IsChecked == false)
            {
                mes2.type_datas = (sbyte)item.SelectedIndex;
            }
            else
            {
                mes2.type_datas = (sbyte)(item.SelectedIndex * (-1) - 1);
            }


            上位机控制程序1.Udp.UDP.send(mes1, mes2);

        }


        //bypass被取消
        void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // Finds the band by locating the sibling EQ_Type combo box under the checkbox's visual
            // parent and reading its Tag. It re-enables the thumb, sends the plain type index with
            // 0x1E and redraws.
            CheckBox item = (CheckBox)sender;

            DependencyObject g = VisualTreeHelper.GetParent(item);
            System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");
            int i = Convert.ToInt32(dependency.Tag);
            thumbs[i].IsEnabled = true;

            Struct_test.structHeader mes1 = new Struct_test.structHeader();



            mes1.Function_code = 0x1E;

            mes1.Segment = (byte)i;

            mes1.Status_code = 1;
            Struct_test.type_data mes2;
            mes2.type_datas = (sbyte)dependency.SelectedIndex;

            上位机控制程序1.Udp.UDP.send(mes1, mes2);
            QuanJu.eq_math.setPloyLine_one(i);
            QuanJu.eq_math.setPloyLine(10);

        }
        //bypass被选中
        void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Uses the same lookup as bypass_Unchecked but disables the thumb and sends -(index +
            // 1). Index 0 sends -1, so a bypassed value is negative even for the first type.
            CheckBox item = (CheckBox)sender;

            DependencyObject g = VisualTreeHelper.GetParent(item);
            System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");
            int i = Convert.ToInt32(dependency.Tag);
            thumbs[i].IsEnabled = false;

            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            mes1.chx = 0x00;

            mes1.Function_code = 0x1E;
 
            mes1.Head = 0x55;
  
            mes1.Segment = (byte)i;
  
            mes1.Status_code = 1;
            Struct_test.type_data mes2;
            
            mes2.type_datas = (sbyte)(dependency.SelectedIndex * (-1) - 1);



            上位机控制程序1.Udp.UDP.send(mes1, mes2);
            QuanJu.eq_math.setPloyLine_one(i);
            QuanJu.eq_math.setPloyLine(10);
        }
        //输入频点文本框按下回车时
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Enter, and text that does not parse as a float changes nothing. The
            // frequency is stored as its x pixel, truncated to int, and the thumb moves so its
            // centre sits on that x.
            if (e.Key == Key.Return)
            {
                System.Windows.Controls.TextBox item = (System.Windows.Controls.TextBox)sender;

                DependencyObject g = VisualTreeHelper.GetParent(item);
                System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");

                float fre;
                if (!float.TryParse(item.Text, out fre))
                {
                    return;
                }
                int i = Convert.ToInt32(dependency.Tag);
                //输入通道

                QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz = (int)QuanJu.eq_math.HzForX(fre);
                Canvas.SetLeft(thumbs[i], QuanJu.eq_math.HzForX(fre) - thumbs[i].ActualWidth / 2);
                QuanJu.eq_math.setPloyLine_one(i);
                QuanJu.eq_math.setPloyLine(10);
                Struct_test.structHeader mes1 = new Struct_test.structHeader();
                mes1.chx = 0x00;
                mes1.Function_code = 0x20;
                mes1.Head = 0x55;
                mes1.Segment = (byte)i;
                mes1.Status_code = 1;

                Struct_test.freq_data freqData1;
                freqData1.freq_datas = fre;
                

                // For HP, the new frequency is also copied to CH1To2s.EQ_HP_Fre and
                // Clipboard.getRMS_Auto runs immediately.
                if (i == 0)
                {
                    QuanJu.CH1To2s.EQ_HP_Fre = fre;
                    Clipboard.getRMS_Auto();
                }
                // Only the float value is passed as payload, with function code 0x20.
                上位机控制程序1.Udp.UDP.send(mes1, freqData1.freq_datas);

                
            }
        }
        //输入增益文本框按下回车时
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            // On Enter, with text that parses and Boost_flag at 0, stores the dB value as a pixel
            // offset. The thumb centre moves to height / 2 + offset, the inverse of the read-back
            // in Thumb_DragDelta, and the dB value is sent with 0x1F.
            if (e.Key == Key.Return)
            {
                System.Windows.Controls.TextBox item = (System.Windows.Controls.TextBox)sender;

                DependencyObject g = VisualTreeHelper.GetParent(item);
                System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");
                double boost_dB = 0;
                if (double.TryParse(item.Text,out boost_dB))
                { 
                    if (QuanJu.Boost_flag == 0)
                    {
                        int i = Convert.ToInt32(dependency.Tag);
                        //输入通道
                        QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost = (int)QuanJu.eq_math.dBForY(boost_dB);


                        Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 + QuanJu.eq_math.dBForY(boost_dB) - thumbs[i].ActualHeight / 2);
                        QuanJu.eq_math.setPloyLine_one(i);
                        QuanJu.eq_math.setPloyLine(10);

                        Struct_test.structHeader mes1 = new Struct_test.structHeader();
                        mes1.chx = 0x00;
                        mes1.Function_code = 0x1F;
                        mes1.Head = 0x55;
                        mes1.Segment = (byte)i;
                        mes1.Status_code = 1;

                        Struct_test.boost_data bostData1;

                        bostData1.boost_datas = (float)boost_dB;

                        上位机控制程序1.Udp.UDP.send(mes1, bostData1.boost_datas);
                    }
                }
            }
        }
        //输入Q文本框按下回车时
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            // On Enter, with text that parses and Q_flag at 0, stores Q, redraws and sends it with
            // 0x22. The thumb does not show Q, so nothing moves.
            if (e.Key == Key.Return)
            {
                System.Windows.Controls.TextBox item = (System.Windows.Controls.TextBox)sender;

                DependencyObject g = VisualTreeHelper.GetParent(item);
                System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");
                double q = 0;
                if (double.TryParse(item.Text, out q))
                { 
                    if (QuanJu.Q_flag == 0)
                    {
                        int i = Convert.ToInt32(dependency.Tag);
                        //输入通道
                        QuanJu.eq_math.EQ_duan_list[i].EQduan_Q = q;
                        QuanJu.eq_math.setPloyLine_one(i);
                        QuanJu.eq_math.setPloyLine(10);
                        Struct_test.structHeader mes1 = new Struct_test.structHeader();
                        mes1.chx = 0x00;
                        mes1.Function_code = 0x22;
                        mes1.Head = 0x55;
                        mes1.Segment = (byte)i;
                        mes1.Status_code = 1;

                        Struct_test.Q_data qData1;

                        qData1.Q_datas = (float)q;


                        上位机控制程序1.Udp.UDP.send(mes1, qData1.Q_datas);
                    }

                    
                }
            }
        }

        //输出通道当前通道的恢复出厂设置
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation using the tip_to_reset string from the first merged resource
            // dictionary, and a declined dialog sends nothing. The reset message uses segment 0
            // and status code 0, unlike the per-band messages.
            ResourceDictionary resourceDic = Application.Current.Resources.MergedDictionaries[0];
            string tip_to_reset = (String)resourceDic["tip_to_reset"];

            if (MainWindow.Show_isokWindow(tip_to_reset) == false)
            {
                return;
            }

            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            mes1.chx = 0x00;
            mes1.Function_code = 0x23;
            mes1.Head = 0x55;
            mes1.Segment = 0x00;
            mes1.Status_code = 0x00;
            Struct_test.CH_reset_data ch_resetData1;
            ch_resetData1.reset_datas = 1;
            上位机控制程序1.Udp.UDP.send(mes1, ch_resetData1.reset_datas);
        }

        // 输出通道当前通道的Bypass控制
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            // Channel-wide bypass. Checking greys the curve, disables the whole canvas so no thumb
            // can be dragged, calls CH_bypass_ON and sends 1. Unchecking restores red, re-enables
            // the canvas, calls CH_bypass_OFF and sends 0. LineColor and the polyline stroke are
            // set together so they match.
            System.Windows.Controls.CheckBox item = (System.Windows.Controls.CheckBox)sender;
            
            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            mes1.chx = 0x00;
            mes1.Function_code = 0x24;
            mes1.Head = 0x55;
            mes1.Segment = 0x00;
            mes1.Status_code = 1;
            Struct_test.CH_bypass_data ch_bypassData1;
            if (item.IsChecked==true)
            {
                ch_bypassData1.bypass_datas = 1;
                QuanJu.eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                 QuanJu.eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                
                canvas1.IsEnabled = false;
                QuanJu.eq_math.CH_bypass_ON(10);
                上位机控制程序1.Udp.UDP.send(mes1, ch_bypassData1.bypass_datas);
                
            }
            else
            {
                ch_bypassData1.bypass_datas = 0;
                QuanJu.eq_math.LineColor = Colors.Red;
                QuanJu.eq_math.polyline.Stroke = new SolidColorBrush(Colors.Red);
                canvas1.IsEnabled = true;
                QuanJu.eq_math.CH_bypass_OFF(10);
                上位机控制程序1.Udp.UDP.send(mes1, ch_bypassData1.bypass_datas);
            }
            
        }

        //Boost按滚轮
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // On each wheel notch, re-applies whatever value the gain box currently holds, using
            // the same checks, thumb move and 0x1F message as Boost_KeyUp but without waiting for
            // Enter.
            System.Windows.Controls.TextBox item = (System.Windows.Controls.TextBox)sender;

            DependencyObject g = VisualTreeHelper.GetParent(item);
            System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");
            double boost_dB = 0;
            if (double.TryParse(item.Text, out boost_dB))
            {
                if (QuanJu.Boost_flag == 0)
                {
                    int i = Convert.ToInt32(dependency.Tag);
                    //输入通道
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost = (int)QuanJu.eq_math.dBForY(boost_dB);


                    Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 + QuanJu.eq_math.dBForY(boost_dB) - thumbs[i].ActualHeight / 2);
                    QuanJu.eq_math.setPloyLine_one(i);
                    QuanJu.eq_math.setPloyLine(10);

                    Struct_test.structHeader mes1 = new Struct_test.structHeader();
                    mes1.chx = 0x00;
                    mes1.Function_code = 0x1F;
                    mes1.Head = 0x55;
                    mes1.Segment = (byte)i;
                    mes1.Status_code = 1;

                    Struct_test.boost_data bostData1;

                    bostData1.boost_datas = (float)boost_dB;

                    上位机控制程序1.Udp.UDP.send(mes1, bostData1.boost_datas);
                }
            }
        }
        //频点按滚轮
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Does the same update and 0x20 message as Fre_KeyUp, on every wheel notch. For HP,
            // the getRMS_Auto call goes through PulleyPaging so it does not run on every notch.
            System.Windows.Controls.TextBox item = (System.Windows.Controls.TextBox)sender;

            DependencyObject g = VisualTreeHelper.GetParent(item);
            System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");

            float fre;
            if (!float.TryParse(item.Text, out fre))
            {
                return;
            }
            int i = Convert.ToInt32(dependency.Tag);
            //输入通道

            QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz = (int)QuanJu.eq_math.HzForX(fre);
            Canvas.SetLeft(thumbs[i], QuanJu.eq_math.HzForX(fre) - thumbs[i].ActualWidth / 2);
            QuanJu.eq_math.setPloyLine_one(i);
            QuanJu.eq_math.setPloyLine(10);
            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            mes1.chx = 0x00;
            mes1.Function_code = 0x20;
            mes1.Head = 0x55;
            mes1.Segment = (byte)i;
            mes1.Status_code = 1;

            Struct_test.freq_data freqData1;
            freqData1.freq_datas = fre;
            

            if (i == 0)
            {
                QuanJu.CH1To2s.EQ_HP_Fre = fre;
                // pulleyStop marks fresh wheel activity. A new PulleyPaging starts only when none
                // is running (pulleySearchStop is true); otherwise the running one sees the flag
                // and waits longer.
                pulleyStop = true;
                if (pulleySearchStop==true)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
                
            }
            上位机控制程序1.Udp.UDP.send(mes1, freqData1.freq_datas);
        }
        //Q按滚轮
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Controls.TextBox item = (System.Windows.Controls.TextBox)sender;

            DependencyObject g = VisualTreeHelper.GetParent(item);
            System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g, "EQ_Type");
            double q = 0;
            if (double.TryParse(item.Text, out q))
            {
                if (QuanJu.Q_flag == 0)
                {
                    // Stores Q, redraws and sends it with 0x22, the same steps as Q_KeyUp, using
                    // the box's current text on each notch.
                    int i = Convert.ToInt32(dependency.Tag);
                    //输入通道
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Q = q;
                    QuanJu.eq_math.setPloyLine_one(i);
                    QuanJu.eq_math.setPloyLine(10);
                    Struct_test.structHeader mes1 = new Struct_test.structHeader();
                    mes1.chx = 0x00;
                    mes1.Function_code = 0x22;
                    mes1.Head = 0x55;
                    mes1.Segment = (byte)i;
                    mes1.Status_code = 1;

                    Struct_test.Q_data qData1;

                    qData1.Q_datas = (float)q;


                    上位机控制程序1.Udp.UDP.send(mes1, qData1.Q_datas);
                }


            }
        }


        //通道1和2中Q滑块的更改
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Copies the slider value into the panel's Q box, then finds EQ_Type through that
            // box's parent. Q is stored and drawn only when This_TONGDAO and Q_flag are both 0,
            // and it is sent only once onlyone_flag or onlyone_flag2 is 1; onlyone_flag is set
            // after the fetch command in UserControl_SizeChanged.
            System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)sender;
            DependencyObject g = VisualTreeHelper.GetParent(slider);
            System.Windows.Controls.TextBox dependencyText = QuanJu.eq_math.GetChildObject<System.Windows.Controls.TextBox>(g, "Q");
            dependencyText.Text= slider.Value.ToString();
            DependencyObject g1 = VisualTreeHelper.GetParent(dependencyText);
            System.Windows.Controls.ComboBox dependency = QuanJu.eq_math.GetChildObject<System.Windows.Controls.ComboBox>(g1, "EQ_Type");

            double q = 0;
            if (QuanJu.This_TONGDAO == 0)
            {
                if (double.TryParse(dependencyText.Text, out q))
                {
                    if (QuanJu.Q_flag == 0)
                    {
                        int i = Convert.ToInt32(dependency.Tag);
                        //输入通道
                        QuanJu.eq_math.EQ_duan_list[i].EQduan_Q = q;
                        QuanJu.eq_math.setPloyLine_one(i);
                        QuanJu.eq_math.setPloyLine(10);
                        Struct_test.structHeader mes1 = new Struct_test.structHeader();
                        mes1.chx = 0x00;
                        mes1.Function_code = 0x22;
                        mes1.Head = 0x55;
                        mes1.Segment = (byte)i;
                        mes1.Status_code = 1;

                        Struct_test.Q_data qData1;

                        qData1.Q_datas = (float)q;

                        if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                        {
                            上位机控制程序1.Udp.UDP.send(mes1, qData1.Q_datas);

                        }
                    }
                }
            }
           
        }

        //通道1和通道2中 任意switch关闭时候：
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Points the checkbox Tag at the Enable resource through SetResourceReference, so the
            // Tag follows that resource. It restores red, redraws band This_DUAN, re-enables the
            // canvas and calls CH_bypass_OFF before the full redraw; no message is sent here.
            CheckBox checkbox = sender as CheckBox;

            checkbox.SetResourceReference(CheckBox.TagProperty, "Enable");
            QuanJu.eq_math.LineColor = Colors.Red;
            QuanJu.eq_math.polyline.Stroke = new SolidColorBrush(Colors.Red);
            QuanJu.eq_math.setPloyLine_one(QuanJu.This_DUAN);
            canvas1.IsEnabled = true;
            QuanJu.eq_math.CH_bypass_OFF(10);
            QuanJu.eq_math.setPloyLine(10);

        }
        //通道1和通道2中 任意switch打开时候：
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Mirrors CheckBox_Unchecked with the Disable resource, the grey colour, a disabled
            // canvas and CH_bypass_ON; again nothing is sent.
            CheckBox checkbox = sender as CheckBox;
            checkbox.SetResourceReference(CheckBox.TagProperty, "Disable");

            QuanJu.eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
             QuanJu.eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            QuanJu.eq_math.setPloyLine_one(QuanJu.This_DUAN);
            canvas1.IsEnabled = false;
            QuanJu.eq_math.CH_bypass_ON(10);
            QuanJu.eq_math.setPloyLine(10);
            
        }

        //拖动结束后，当为高低通的时候，需要把增益的数值传给右边
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs when the mouse button is released over a thumb and sends the band's final
            // values, which the throttle in Thumb_DragDelta may have skipped. The band comes from
            // This_DUAN, set during the drag, while the sender's Tag only picks the message kind.
            // A click with no drag uses the band dragged last.
            System.Windows.Controls.Primitives.Thumb item = sender as System.Windows.Controls.Primitives.Thumb;
            string f = QuanJu.allInput_tongdao.HP.Fre.Text;
            // Reads the HP frequency from the HP box. If it parses, EQ_HP_Fre is updated and
            // getRMS_Auto runs on every release, whichever thumb moved.
            double fre_HP = 20;
            if (double.TryParse(f, out fre_HP))
            {
                QuanJu.CH1To2s.EQ_HP_Fre = fre_HP;
                Clipboard.getRMS_Auto();
            }

            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            // Unlike the drag messages, chx here is the current channel, This_TONGDAO.
            mes1.chx = (byte)QuanJu.This_TONGDAO;
            mes1.Head = 0x55;
            mes1.Segment = (byte)QuanJu.This_DUAN;
            mes1.Status_code = 1;

            // The frequency is taken from the stored pixel x of band This_DUAN and converted by
            // XForHZ.
            float fre1 = (float)QuanJu.eq_math.XForHZ(QuanJu.eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);


            if (item.Tag.ToString() == "0" || item.Tag.ToString() == "9")
            {
                // Link comes from LinkFunction for the input EQ. A zero link sends and returns at
                // once; otherwise the send happens only while chx equals This_TONGDAO.
                mes1.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, mes1.chx);
                mes1.Function_code = 0x20;

                if (mes1.Link == 0)
                {
                    上位机控制程序1.Udp.UDP.send(mes1, fre1);
                    return;
                }
                if (mes1.chx == QuanJu.This_TONGDAO)
                {
                    上位机控制程序1.Udp.UDP.send(mes1, fre1);
                }
            }
            else
            {
                // EQ bands send gain in dB and frequency in Hz with 0x21, the same pair
                // Thumb_DragDelta sends as 33, under the same link check.
                mes1.Function_code = 0x21;

                Struct_test.filter_freq_and_boost_data filter_freq_and_boostData = new Struct_test.filter_freq_and_boost_data();
                filter_freq_and_boostData.f_boost.boost_datas = (float)QuanJu.eq_math.YFordb(QuanJu.eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                filter_freq_and_boostData.f_freq.freq_datas = fre1;
                mes1.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, mes1.chx);
                if (mes1.Link == 0)
                {
                    上位机控制程序1.Udp.UDP.send(mes1, filter_freq_and_boostData);
                    return;
                }
                if (mes1.chx == QuanJu.This_TONGDAO)
                {
                    上位机控制程序1.Udp.UDP.send(mes1, filter_freq_and_boostData);
                }
            }
        }

        //滚轮时，频率在第一次更改时判断，以后每隔0.3秒判断
        private bool pulleyStop=true;
        private bool pulleySearchStop = true;
        /// <summary>
        /// Delays getRMS_Auto for the HP frequency wheel. It waits on a pool thread in jy until 300
        /// ms pass with no new notch, then, after the await returns to the calling context, runs
        /// getRMS_Auto once and clears the running mark.
        /// </summary>
        async void PulleyPaging()
        {
            await Task.Run(new Action(jy));//异步等待0.3秒
            Clipboard.getRMS_Auto();
            pulleySearchStop = true;

        }
        /// <summary>
        /// Loops while a notch arrived during the last sleep: each pass clears pulleyStop and
        /// sleeps 300 ms. Example with notches at 0, 100 and 500 ms: the pass ending at 300 sees
        /// the 100 ms notch, the pass ending at 600 sees the 500 ms notch, and the pass ending at
        /// 900 sees none, so the loop ends about 900 ms in.
        /// </summary>
        void jy()
        {
            while (pulleyStop)
            {
                pulleyStop = false;
                System.Threading.Thread.Sleep(300);
            }
        }
        //响应相位切换的按钮
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows the phase curve by adding polyline_XiangWei to the canvas when checked, and
            // removes it when unchecked.
            if (XiangWei.IsChecked.Value==true)
            {
                canvas1.Children.Add(QuanJu.eq_math.polyline_XiangWei);
            }
            else
            {
                canvas1.Children.Remove(QuanJu.eq_math.polyline_XiangWei);
            }
            
        }

        //显示输出通道的对话框左上角的勾勾
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Once onlyone_flag is 1, each load reapplies the channel bypass look from
            // tongdaoBypass. When it is checked: grey curve, disabled canvas and CH_bypass_ON.
            // Otherwise: red curve, enabled canvas and CH_bypass_OFF. Nothing is sent.
            if (QuanJu.onlyone_flag==1)
            {
                if (tongdaoBypass.IsChecked == true)
                {
                    QuanJu.eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                     QuanJu.eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));

                    canvas1.IsEnabled = false;
                    QuanJu.eq_math.CH_bypass_ON(10);
                    
                }
                else
                {
                    QuanJu.eq_math.LineColor = Colors.Red;
                     QuanJu.eq_math.polyline.Stroke = new SolidColorBrush(Colors.Red);

                    canvas1.IsEnabled = true;
                    QuanJu.eq_math.CH_bypass_OFF(10);
                   
                }
            }
        }
    }
}
