/*
 * Edits the two output EQ chains (high and low) of a one-in-two-out device on one shared canvas.
 * Each chain has seven bands, a parameter panel and seven draggable thumbs, and only the current
 * chain's curves and thumbs sit on the canvas. Any edit, whether typed, wheel, slider, combo or
 * drag, updates the band data in QuanJu.EqMath_H or EqMath_L as pixel positions, redraws through
 * setPloyLine_one/setPloyLine, and sends a UDP packet built by getHeader. Packets are dropped
 * until the first SizeChanged has drawn the grid and placed the thumbs (isInit), and while
 * Init_Type copies device data into the panel (senddata_flag). The visible chain is read from
 * QuanJu.HLbutton_falge, which showChannel writes together with QuanJu.This_TONGDAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.BackGroudns
{
    /// <summary>
    /// Page_Output_Tongdao.xaml 的交互逻辑
    /// 1进2出机型的输出EQ：高音(H, 输出1)、低音(L, 输出2)两路共用一个画布，
    /// 通过btn_H/btn_L切换（QuanJu.HLbutton_falge 1:高 0:低），曲线由QuanJu.EqMath_H/EqMath_L计算
    /// </summary>
    public partial class Page_Output_Tongdao : UserControl
    {
        /// <summary>
        /// 每路的段数(HP,EQ1-EQ5,LP)
        /// </summary>
        public const int Allduan = 7;

        //高音、低音的EQ参数面板（其My_EQ由MainWindow.init12EQ加入EqMath_H/EqMath_L）
        public H H = new H();
        public H L = new H();

        /// <summary>
        /// Index i is the thumb for band i, the same index used by getEQs, EQ_duan_list and the
        /// packet Segment.
        /// </summary>
        public List<Thumb> thumbs_H = new List<Thumb>();
        public List<Thumb> thumbs_L = new List<Thumb>();

        /// <summary>
        /// Counts DragDelta events so that a drag sends on every eleventh move; it is reset after
        /// each send.
        /// </summary>
        private int delayCount = 0;
        /// <summary>
        /// 画布是否已初始化
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// 1:正在用设备返回的数据填写界面，不发送
        /// </summary>
        private int senddata_flag;

        /// <summary>
        /// Both panels are wired here so their handlers exist before either is shown; the thumbs
        /// are created now but only put on the canvas by showChannel.
        /// </summary>
        public Page_Output_Tongdao()
        {
            InitializeComponent();
            this.DataContext = this;
            initPanel(H, thumbs_H, 0);
            initPanel(L, thumbs_L, 1);
        }

        #region 高低音的选择
        /// <summary>
        /// 当前显示的通道 0:高(H) 1:低(L)
        /// </summary>
        private int curCH
        {
            // The flag and ch run in opposite senses: flag 1 gives ch 0 (high), and any other flag
            // value gives ch 1 (low).
            get { return QuanJu.HLbutton_falge == 1 ? 0 : 1; }
        }
        private EQ_Math getMath(int ch)
        {
            return ch == 0 ? QuanJu.EqMath_H : QuanJu.EqMath_L;
        }
        private List<Thumb> getThumbs(int ch)
        {
            return ch == 0 ? thumbs_H : thumbs_L;
        }
        private H getPanel(int ch)
        {
            return ch == 0 ? H : L;
        }
        /// <summary>
        /// 一路的各段参数(HP,EQ1-EQ5,LP)
        /// </summary>
        private List<My_EQ> getEQs(int ch)
        {
            H panel = getPanel(ch);
            // List order is the band index: 0 is HP, 6 is LP, and 1–5 are the middle bands.
            return new List<My_EQ>() { panel.HP, panel.EQ1, panel.EQ2, panel.EQ3, panel.EQ4, panel.EQ5, panel.LP };
        }
        /// <summary>
        /// 发送的包头：输出通道 高音=0 低音=1
        /// </summary>
        private Struct_test.structHeader getHeader(int ch, byte function_code, int duan)
        {
            // Status_code 1 and in_out_flag 1 are the defaults; the fetch request overrides
            // Status_code with 2 and the reset overrides it with 0.
            Struct_test.structHeader mes1 = new Struct_test.structHeader();
            mes1.Head = 0x55;
            mes1.chx = ch == 0 ? (byte)Struct_test.Tongdao.out_H : (byte)Struct_test.Tongdao.out_L;
            mes1.Function_code = function_code;
            mes1.Segment = (byte)duan;
            mes1.Status_code = 1;
            mes1.in_out_flag = 1;
            return mes1;
        }
        /// <summary>
        /// 重画一段和总曲线（段参数尚未加入EqMath时不计算）
        /// </summary>
        private void drawLine(EQ_Math math, int duan)
        {
            // All seven bands must be registered in My_EQs, because the total curve is drawn with
            // Allduan bands; before that an edit only changes EQ_duan_list.
            if (math == null || math.My_EQs.Count < Allduan)
                return;
            math.setPloyLine_one(duan);
            math.setPloyLine(Allduan);
        }
        private void send(Struct_test.structHeader mes1, object obj)
        {
            // The packet is dropped, not queued, before initialisation or while device data is
            // being loaded.
            if (isInit && senddata_flag == 0)
            {
                上位机控制程序1.Udp.UDP.send(mes1, obj);
            }
        }
        #endregion

        /// <summary>
        /// 初始化一路EQ面板与拖动点
        /// </summary>
        private void initPanel(H panel, List<Thumb> thumbs, int ch)
        {
            //高低通不显示增益和Q
            panel.HP.Boost.Visibility = Visibility.Hidden; panel.HP.Q.Visibility = Visibility.Hidden;
            panel.LP.Boost.Visibility = Visibility.Hidden; panel.LP.Q.Visibility = Visibility.Hidden;

            List<My_EQ> myEQs = getEQs(ch);
            for (int i = 0; i < Allduan; i++)
            {
                // Copies i into a fresh variable so each lambda keeps its own band index;
                // capturing i would give every handler the final loop value.
                int duan = i;
                My_EQ eq = myEQs[i];
                eq.Tag = i.ToString();
                eq.EQ_Type.Tag = i.ToString();
                eq.Q.Text = "1.41";
                eq.EQ_Type.SelectionChanged += (s, e) => My_EQ_SelectionChanged(ch, duan);
                // Frequency and gain take effect only on Return or on the mouse wheel, not on each
                // keystroke.
                eq.Fre.KeyUp += (s, e) => { if (e.Key == Key.Return) Fre_Changed(ch, duan, eq.Fre); };
                eq.Boost.KeyUp += (s, e) => { if (e.Key == Key.Return) Boost_Changed(ch, duan, eq.Boost); };
                eq.Q.KeyUp += (s, e) => { if (e.Key == Key.Return) Q_Changed(ch, duan, eq.Q.Text); };
                eq.Fre.MouseWheel += (s, e) => Fre_Changed(ch, duan, eq.Fre);
                eq.Boost.MouseWheel += (s, e) => Boost_Changed(ch, duan, eq.Boost);
                eq.Q.MouseWheel += (s, e) => Q_Changed(ch, duan, eq.Q.Text);
                // The slider writes into the Q box first, so Q_Changed parses the same text a
                // typed value would produce.
                eq.slider_Q.ValueChanged += (s, e) =>
                {
                    eq.Q.Text = eq.slider_Q.Value.ToString();
                    Q_Changed(ch, duan, eq.Q.Text);
                };
                eq.bypass.Checked += (s, e) => bypass_Changed(ch, duan, true);
                eq.bypass.Unchecked += (s, e) => bypass_Changed(ch, duan, false);

                //绘制点
                Thumb thumb = new Thumb() { Width = 30, Height = 30, FontSize = 18, FontFamily = new FontFamily("Arial") };
                thumb.Tag = i.ToString();
                string style = "Thumb_IIR_Style";
                if (i == 0)
                    style = "Thumb_IIR_Style_HP";
                else if (i == Allduan - 1)
                    style = "Thumb_IIR_Style_LP";
                // The thumb is not in a visual tree yet, so the lookup falls back to application
                // resources; the as cast leaves Style null if the key is missing.
                thumb.Style = thumb.TryFindResource(style) as Style;
                thumb.DragDelta += (s, e) => Thumb_DragDelta(ch, thumb, e);
                thumb.PreviewMouseLeftButtonUp += (s, e) => Thumb_PreviewMouseLeftButtonUp(ch, thumb);
                thumbs.Add(thumb);
            }
            // ch is captured per panel, so reset and bypass packets address the output the panel
            // belongs to.
            panel.tongdaofuwei.Click += (s, e) => tongdaofuwei_click(ch);
            panel.tongdaoBypass.Click += (s, e) => tongdaoBypass_Click(ch, panel.tongdaoBypass.IsChecked == true);
            // Checked and Unchecked also fire when IsChecked is set in code, so the grey view
            // follows the box even when no Click or packet happens.
            panel.tongdaoBypass.Checked += (s, e) => setBypassView(ch);
            panel.tongdaoBypass.Unchecked += (s, e) => setBypassView(ch);
        }

        #region 画布
        /// <summary>
        /// Runs on every resize. The EqMath sizes always track the canvas, but grid drawing, thumb
        /// placement and the fetch run only once, on the first call with a non-zero height and both
        /// EqMath objects present.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (canvas1.ActualHeight == 0 || QuanJu.EqMath_H == null || QuanJu.EqMath_L == null)
            {
                return;
            }
            QuanJu.EqMath_H.canvas_ActualHeight = QuanJu.EqMath_L.canvas_ActualHeight = canvas1.ActualHeight;
            QuanJu.EqMath_H.canvas_ActualWidth = QuanJu.EqMath_L.canvas_ActualWidth = canvas1.ActualWidth;
            if (isInit)
            {
                return;
            }

            //绘制网格空间
            for (int i = 0; i < 9; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = 0;
                // Nine lines divide the height into eight equal bands, edges included; for example
                // a height of 400 puts a line every 50 px from 0 to 400.
                l.Y1 = canvas1.ActualHeight / 8 * i;
                l.X2 = canvas1.ActualWidth;
                l.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Add(l);
            }
            double[] hzlist = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < hzlist.Length; i++)
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                // Vertical lines use EqMath_H's mapping only; EqMath_L was given the same size
                // above, so the grid fits both chains.
                l.X1 = QuanJu.EqMath_H.HzForX(hzlist[i]);
                l.Y1 = 0;
                l.X2 = QuanJu.EqMath_H.HzForX(hzlist[i]);
                l.Y2 = canvas1.ActualHeight;
                canvas1.Children.Add(l);
            }

            //点的默认位置
            for (int ch = 0; ch < 2; ch++)
            {
                EQ_Math math = getMath(ch);
                List<Thumb> thumbs = getThumbs(ch);
                math.LineColor = Colors.Red;
                math.polyline.Stroke = new SolidColorBrush(Colors.Red);
                math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
                for (int i = 0; i < Allduan; i++)
                {
                    // EQduan_Hz and EQduan_Boost hold pixels: Hz is the thumb centre X, and Boost
                    // is the centre Y offset from the canvas middle, positive downward.
                    if (math.EQ_duan_list[i].EQduan_Hz > 0)
                    {
                        //已有数据时按数据放置
                        Canvas.SetTop(thumbs[i], math.EQ_duan_list[i].EQduan_Boost - thumbs[i].Height / 2 + canvas1.ActualHeight / 2);
                        Canvas.SetLeft(thumbs[i], math.EQ_duan_list[i].EQduan_Hz - thumbs[i].Width / 2);
                    }
                    else
                    {
                        Canvas.SetTop(thumbs[i], canvas1.ActualHeight / 2 - thumbs[i].Height / 2);
                        // Bands without data are spread evenly. With width 700, band i gets left
                        // 100*i and a stored X of 100*i+15 for a 30 px thumb.
                        Canvas.SetLeft(thumbs[i], canvas1.ActualWidth / Allduan * i);
                        math.EQ_duan_list[i].EQduan_Boost = 0;
                        math.EQ_duan_list[i].EQduan_Hz = (int)(canvas1.ActualWidth / Allduan * i + thumbs[i].Width / 2);
                        if (math.EQ_duan_list[i].EQduan_Q <= 0)
                            math.EQ_duan_list[i].EQduan_Q = 1.41;
                    }
                    // Setting SelectedIndex raises My_EQ_SelectionChanged, but isInit is still
                    // false, so its type packet is dropped.
                    getEQs(ch)[i].EQ_Type.SelectedIndex = math.EQ_duan_list[i].EQduan_type;
                }
            }
            canvas1.SnapsToDevicePixels = true;
            isInit = true;
            QuanJu.onlyone_flag2 = 1;

            //发送调取EQ参数的指令（高音、低音）
            for (int ch = 0; ch < 2; ch++)
            {
                // Function 0x1B with Status_code 2 requests a chain's parameters. It goes straight
                // to UDP.send, so senddata_flag does not block it.
                Struct_test.structHeader mes1 = getHeader(ch, 0x1B, 0);
                mes1.Status_code = 2;
                上位机控制程序1.Udp.UDP.send(mes1, null);
            }
            // Places the current chain's curve and thumbs on the canvas for the first time.
            showChannel(curCH);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Before the first size pass only the panel is swapped in; SizeChanged fills the
            // canvas later.
            if (isInit)
            {
                showChannel(curCH);
            }
            else
            {
                setPanel(curCH);
            }
        }

        /// <summary>
        /// 显示一路的参数面板
        /// </summary>
        private void setPanel(int ch)
        {
            H panel = getPanel(ch);
            // Leaves the grid alone when this panel is already its only child, so the panel is not
            // detached and re-added on each Loaded.
            if (HL_grid.Children.Count != 1 || HL_grid.Children[0] != panel)
            {
                HL_grid.Children.Clear();
                HL_grid.Children.Add(panel);
            }
            btn_H.FontWeight = ch == 0 ? FontWeights.Bold : FontWeights.Normal;
            btn_L.FontWeight = ch == 1 ? FontWeights.Bold : FontWeights.Normal;
        }

        /// <summary>
        /// 切换显示高音或低音
        /// </summary>
        private void showChannel(int ch)
        {
            // The global flags are written first so that curCH returns ch inside setBypassView
            // below.
            QuanJu.HLbutton_falge = ch == 0 ? 1 : 0;
            QuanJu.This_TONGDAO = (sbyte)ch;
            setPanel(ch);

            //画布上只保留当前一路的曲线和点
            for (int c = 0; c < 2; c++)
            {
                EQ_Math math = getMath(c);
                canvas1.Children.Remove(math.path);
                canvas1.Children.Remove(math.polyline);
                canvas1.Children.Remove(math.polyline_XiangWei);
                foreach (Thumb t in getThumbs(c))
                {
                    canvas1.Children.Remove(t);
                }
            }
            EQ_Math cur = getMath(ch);
            canvas1.Children.Add(cur.path);
            canvas1.Children.Add(cur.polyline);
            // The phase curve is added only while XiangWei is checked; XiangWei_Click keeps it in
            // step afterwards.
            if (XiangWei.IsChecked == true)
            {
                canvas1.Children.Add(cur.polyline_XiangWei);
            }
            foreach (Thumb t in getThumbs(ch))
            {
                canvas1.Children.Add(t);
            }
            setBypassView(ch);
        }

        /// <summary>
        /// 通道bypass时曲线灰显，画布不可用
        /// </summary>
        private void setBypassView(int ch)
        {
            EQ_Math math = getMath(ch);
            if (math == null)
                return;
            bool bypass = getPanel(ch).tongdaoBypass.IsChecked == true;
            // Grey while the chain is bypassed, and the same red as at initialisation otherwise.
            Color color = bypass ? (Color)ColorConverter.ConvertFromString("#FFC1C1C1") : Colors.Red;
            math.LineColor = color;
            math.polyline.Stroke = new SolidColorBrush(color);
            // Only the visible chain may disable the canvas, so bypassing the hidden chain cannot
            // lock the shown chain's thumbs.
            if (ch == curCH)
            {
                canvas1.IsEnabled = !bypass;
            }
            //段参数尚未加入EqMath时(MainWindow.init12EQ之前)不计算
            if (math.My_EQs.Count < Allduan)
                return;
            if (bypass)
                math.CH_bypass_ON(Allduan);
            else
                math.CH_bypass_OFF(Allduan);
            // Redraws the band in QuanJu.This_DUAN clamped to 0–6; for example a value of -1
            // redraws band 0.
            math.setPloyLine_one(Math.Min(Math.Max((int)QuanJu.This_DUAN, 0), Allduan - 1));
            math.setPloyLine(Allduan);
        }

        private void btn_H_Click(object sender, RoutedEventArgs e)
        {
            selectChannel(0);
        }

        private void btn_L_Click(object sender, RoutedEventArgs e)
        {
            selectChannel(1);
        }

        /// <summary>
        /// 选择高音(0)或低音(1)；画布未初始化时只切换面板
        /// </summary>
        private void selectChannel(int ch)
        {
            if (isInit)
                showChannel(ch);
            else
            {
                // Without a canvas only the flag and panel change; showChannel reads the flag
                // through curCH once SizeChanged runs.
                QuanJu.HLbutton_falge = ch == 0 ? 1 : 0;
                setPanel(ch);
            }
        }

        //响应相位切换的按钮
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            EQ_Math math = getMath(curCH);
            // Removing before adding means the phase curve is never added twice.
            canvas1.Children.Remove(math.polyline_XiangWei);
            if (XiangWei.IsChecked == true)
            {
                canvas1.Children.Add(math.polyline_XiangWei);
            }
        }
        #endregion

        #region 初始化Bypass类型
        public void Init_TypeH()
        {
            Init_Type(0);
        }

        public void Init_TypeL()
        {
            Init_Type(1);
        }

        /// <summary>
        /// 由设备返回的类型（负数表示该段bypass）更新界面
        /// </summary>
        private void Init_Type(int ch)
        {
            EQ_Math math = getMath(ch);
            List<My_EQ> myEQs = getEQs(ch);
            // Blocks sending while the Checked, Unchecked and SelectionChanged handlers raised
            // below run, so device data is not echoed back.
            senddata_flag = 1;
            for (int i = 0; i < Allduan; i++)
            {
                if (math.EQ_duan_list[i].EQduan_type < 0)
                {
                    // A negative type marks a bypassed band and reverses sendType's encoding: -1
                    // becomes type 0, and -4 becomes type 3.
                    math.EQ_duan_list[i].EQduan_type = Math.Abs(math.EQ_duan_list[i].EQduan_type) - 1;
                    myEQs[i].bypass.IsChecked = true;
                }
                else
                {
                    myEQs[i].bypass.IsChecked = false;
                }
                myEQs[i].EQ_Type.SelectedIndex = math.EQ_duan_list[i].EQduan_type;
            }
            senddata_flag = 0;
        }
        #endregion

        #region 拖动点调整频点和增益
        private void Thumb_DragDelta(int ch, Thumb d, DragDeltaEventArgs e)
        {
            EQ_Math math = getMath(ch);
            int duan = Convert.ToInt32(d.Tag.ToString());
            delayCount++;
            // Lifts the dragged thumb above every other canvas child so it stays on top while
            // passing them.
            var items = canvas1.Children.OfType<UIElement>().Where(x => x != d);
            if (items.Count() > 0)
            {
                Canvas.SetZIndex(d, items.Max(x => Canvas.GetZIndex(x)) + 1);
            }
            double top = Canvas.GetTop(d) + e.VerticalChange;
            double left = Canvas.GetLeft(d) + e.HorizontalChange;
            // With a 30 px thumb, these limits keep the thumb centre inside the canvas: at most 15
            // px may leave the top and left, and half the thumb may pass the bottom and right.
            if (top <= -15) top = -15;
            if (top >= canvas1.ActualHeight - d.ActualHeight / 2) top = canvas1.ActualHeight - d.ActualHeight / 2;
            if (left <= -15) left = -15;
            if (left >= canvas1.ActualWidth - d.ActualWidth / 2) left = canvas1.ActualWidth - d.ActualWidth / 2;

            QuanJu.This_DUAN = (sbyte)duan;
            //高低通和不能调增益的类型只移动频率
            My_EQ eq = getEQs(ch)[duan];
            // A type index above 2 has no gain, so the thumb is pinned to the centre line, as for
            // HP and LP.
            if (duan == 0 || duan == Allduan - 1 || eq.EQ_Type.SelectedIndex > 2)
            {
                Canvas.SetTop(d, canvas1.ActualHeight / 2 - d.Height / 2);
            }
            else
            {
                Canvas.SetTop(d, top);
            }
            Canvas.SetLeft(d, left);

            //写入数据
            math.EQ_duan_list[duan].EQduan_Boost = (int)(Canvas.GetTop(d) + d.Height / 2 - canvas1.ActualHeight / 2);
            math.EQ_duan_list[duan].EQduan_Hz = (int)(Canvas.GetLeft(d) + d.Width / 2);
            eq.Fre.Text = ((int)math.XForHZ(math.EQ_duan_list[duan].EQduan_Hz)).ToString();
            eq.Boost.Text = math.YFordb(math.EQ_duan_list[duan].EQduan_Boost).ToString();
            drawLine(math, duan);

            // Between sends only the curve is redrawn; mouse-up sends the final values.
            if (delayCount > 10)
            {
                delayCount = 0;
                sendThumb(ch, duan);
            }
        }

        //拖动结束后发送最终的频点和增益
        private void Thumb_PreviewMouseLeftButtonUp(int ch, Thumb d)
        {
            int duan = Convert.ToInt32(d.Tag.ToString());
            drawLine(getMath(ch), duan);
            sendThumb(ch, duan);
        }

        private void sendThumb(int ch, int duan)
        {
            EQ_Math math = getMath(ch);
            float fre = (float)math.XForHZ(math.EQ_duan_list[duan].EQduan_Hz);
            // HP and LP carry frequency only (0x20); middle bands send frequency and gain together
            // (0x21), with gain converted from the stored pixel offset.
            if (duan == 0 || duan == Allduan - 1)
            {
                Struct_test.freq_data freqData = new Struct_test.freq_data();
                freqData.freq_datas = fre;
                send(getHeader(ch, 0x20, duan), freqData.freq_datas);
            }
            else
            {
                Struct_test.filter_freq_and_boost_data data = new Struct_test.filter_freq_and_boost_data();
                data.f_boost.boost_datas = (float)math.YFordb(math.EQ_duan_list[duan].EQduan_Boost);
                data.f_freq.freq_datas = fre;
                send(getHeader(ch, 0x21, duan), data);
            }
        }
        #endregion

        #region EQ参数面板
        //EQtype类型改变
        private void My_EQ_SelectionChanged(int ch, int duan)
        {
            EQ_Math math = getMath(ch);
            if (math == null)
                return;
            My_EQ eq = getEQs(ch)[duan];
            if (eq.EQ_Type.SelectedIndex < 0)
                return;
            List<Thumb> thumbs = getThumbs(ch);
            math.EQ_duan_list[duan].EQduan_type = eq.EQ_Type.SelectedIndex;

            //更改拖拽按钮和参数的可用性
            if (duan != 0 && duan != Allduan - 1)
            {
                int type = eq.EQ_Type.SelectedIndex;
                // The thumb stays disabled while the band is bypassed, whatever the type.
                thumbs[duan].IsEnabled = eq.bypass.IsChecked != true;
                eq.Fre.IsEnabled = true;
                eq.Q.IsEnabled = type < 3 || (type > 3 && type < 6);
                eq.Boost.IsEnabled = type < 3;
                if (type < 3)
                {
                    Canvas.SetTop(thumbs[duan], math.EQ_duan_list[duan].EQduan_Boost - thumbs[duan].Height / 2 + canvas1.ActualHeight / 2);
                    eq.Boost.Text = math.YFordb(math.EQ_duan_list[duan].EQduan_Boost).ToString();
                }
                else
                {
                    Canvas.SetTop(thumbs[duan], canvas1.ActualHeight / 2 - thumbs[duan].Height / 2);
                    eq.Boost.Text = "0";
                }
                eq.Q.Text = math.EQ_duan_list[duan].EQduan_Q.ToString();
            }
            // Reads the offset back from the thumb, so a type without gain stores 0; this is
            // skipped while the canvas has no height.
            if (canvas1.ActualHeight > 0)
            {
                math.EQ_duan_list[duan].EQduan_Boost = (int)(Canvas.GetTop(thumbs[duan]) + thumbs[duan].Height / 2 - canvas1.ActualHeight / 2);
            }
            drawLine(math, duan);

            // send drops this packet before initialisation or while Init_Type is filling the
            // panel.
            sendType(ch, duan);
        }

        //段bypass选中/取消
        private void bypass_Changed(int ch, int duan, bool bypass)
        {
            EQ_Math math = getMath(ch);
            getThumbs(ch)[duan].IsEnabled = !bypass;
            sendType(ch, duan);
            if (math != null)
            {
                drawLine(math, duan);
            }
        }

        /// <summary>
        /// 发送类型，bypass时类型为负数
        /// </summary>
        private void sendType(int ch, int duan)
        {
            My_EQ eq = getEQs(ch)[duan];
            if (eq.EQ_Type.SelectedIndex < 0)
                return;
            Struct_test.type_data mes2;
            // Bypass is sent as -(index+1) so that index 0 still turns negative; index 2 goes out
            // as -3.
            if (eq.bypass.IsChecked == true)
                mes2.type_datas = (sbyte)(eq.EQ_Type.SelectedIndex * (-1) - 1);
            else
                mes2.type_datas = (sbyte)eq.EQ_Type.SelectedIndex;
            send(getHeader(ch, 0x1E, duan), mes2);
        }

        //输入频点
        private void Fre_Changed(int ch, int duan, TextBox item)
        {
            EQ_Math math = getMath(ch);
            double fre;
            // Text that is not a number, or not above zero, is ignored before it is converted to a
            // pixel X.
            if (!double.TryParse(item.Text, out fre) || fre <= 0)
                return;
            math.EQ_duan_list[duan].EQduan_Hz = (int)math.HzForX(fre);
            Canvas.SetLeft(getThumbs(ch)[duan], math.HzForX(fre) - getThumbs(ch)[duan].ActualWidth / 2);
            drawLine(math, duan);
            Struct_test.freq_data freqData;
            freqData.freq_datas = (float)fre;
            // The band travels in the header's Segment, and the payload is the frequency alone.
            send(getHeader(ch, 0x20, duan), freqData.freq_datas);
        }

        //输入增益
        private void Boost_Changed(int ch, int duan, TextBox item)
        {
            EQ_Math math = getMath(ch);
            double boost_dB;
            // Edits are ignored unless QuanJu.Boost_flag is 0. Negative dB values pass, unlike
            // frequency.
            if (!double.TryParse(item.Text, out boost_dB) || QuanJu.Boost_flag != 0)
                return;
            math.EQ_duan_list[duan].EQduan_Boost = (int)math.dBForY(boost_dB);
            // dBForY gives the offset from the middle, so the thumb centre lands at the middle
            // plus that offset.
            Canvas.SetTop(getThumbs(ch)[duan], canvas1.ActualHeight / 2 + math.dBForY(boost_dB) - getThumbs(ch)[duan].ActualHeight / 2);
            drawLine(math, duan);
            Struct_test.boost_data bostData;
            bostData.boost_datas = (float)boost_dB;
            send(getHeader(ch, 0x1F, duan), bostData.boost_datas);
        }

        //输入Q
        private void Q_Changed(int ch, int duan, string text)
        {
            EQ_Math math = getMath(ch);
            double q;
            // Edits are ignored while QuanJu.Q_flag is not 0 or before EqMath exists.
            if (math == null || !double.TryParse(text, out q) || QuanJu.Q_flag != 0)
                return;
            math.EQ_duan_list[duan].EQduan_Q = q;
            drawLine(math, duan);
            Struct_test.Q_data qData;
            qData.Q_datas = (float)q;
            send(getHeader(ch, 0x22, duan), qData.Q_datas);
        }
        #endregion

        #region 通道复位与bypass
        //当前通道的恢复出厂设置
        private void tongdaofuwei_click(int ch)
        {
            // The prompt text comes from the first merged resource dictionary, and nothing is sent
            // unless the user confirms.
            ResourceDictionary resourceDic = Application.Current.Resources.MergedDictionaries[0];
            string tip_to_reset = (String)resourceDic["tip_to_reset"];
            if (MainWindow.Show_isokWindow(tip_to_reset) == false)
            {
                return;
            }
            Struct_test.structHeader mes1 = getHeader(ch, 0x23, 0);
            // The reset goes out with Status_code 0 instead of the default 1 and a payload of 1.
            mes1.Status_code = 0x00;
            Struct_test.CH_reset_data ch_resetData;
            ch_resetData.reset_datas = 1;
            send(mes1, ch_resetData.reset_datas);
        }

        //当前通道的Bypass控制
        private void tongdaoBypass_Click(int ch, bool bypass)
        {
            Struct_test.CH_bypass_data ch_bypassData;
            // The checkbox state is sent as one byte, 1 for on and 0 for off; the grey view comes
            // from the Checked/Unchecked handlers instead.
            ch_bypassData.bypass_datas = bypass ? (byte)1 : (byte)0;
            send(getHeader(ch, 0x24, 0), ch_bypassData.bypass_datas);
        }
        #endregion
    }
}
