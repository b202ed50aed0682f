/*
 * Edits the seven-band output equalizer of one channel: band 0 is a high-pass, bands 1–5 are
 * parametric, and band 6 is a low-pass. Each band has a draggable Thumb on canvas1 and a panel of
 * controls (type combo, frequency, boost, Q, bypass). Drags, Enter key presses, wheel events and
 * combo changes write canvas pixel positions into EqMath_H.EQ_duan_list, redraw the single-band
 * and summed curves, and then build a packet in the shared header `sh` that goes out through
 * `send`. `send` only forwards to UDP.send once init_flag is 1 and senddata_flag is 0, so nothing
 * is transmitted until UserControl_SizeChanged has run to its end. Link_Tool, Fakedata_Link_Tool
 * and Delete_Link_Tool bind another channel's controls to QuanJu.Output_tongdao_one, copy values
 * across, and later detach them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Oupu_Tongdao_one.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Output_Tongdao_one : UserControl
    {
        //实例化类
        public EQ_Math EqMath_H = new EQ_Math(7);
        //实例化面板
        public H H = new H();
        public H C = new H();
        public H L = new H();
        //放thumb
        public List<Thumb> thumbs_H = new List<Thumb>();
        //发送头指令
        Struct_test.structHeader sh = new Struct_test.structHeader();
        //是否发送数据
        public int senddata_flag = 0;
        //初始化标志
        public int init_flag = 0;
        //通道号
        public int tongdao;
        //中间点Y值
        double nTop = 0;
        /// <summary>
        /// Set only at the end of Htongdaobypass_click, to the same 1 or 0 that was sent as the
        /// channel bypass value.
        /// </summary>
        public byte CH_Bypass = 0;
        //comboBox_type连接标志
        int typelinkflag = 0;
        //每次拖动，判断发送标志
        int delayCount = 0;
        /// <summary>
        /// With delayCount above, this throttles work during a drag. delayCount lets only every
        /// 11th DragDelta event send a packet. numCount lets every third event redraw the curves.
        /// </summary>
        int numCount = 0;
        /// <summary>
        /// Keeps the grid lines added by UserControl_SizeChanged so they can be removed before the
        /// next redraw; otherwise every resize would stack another set of lines on the canvas.
        /// </summary>
        private List<Line> gridLines = new List<Line>();
        /// <summary>
        /// Fills the fixed header fields, registers the seven bands in index order, fills the type
        /// lists, wires the handlers, and creates one Thumb per band whose Left and Top come from a
        /// style bound to the band's thumbleft/thumbtop.
        /// </summary>
        public Page_Output_Tongdao_one()
        {
            InitializeComponent();
            // Head and in_out_flag are set once here. Every handler overwrites Function_code,
            // Segment, Status_code and Link before it sends, so the same `sh` instance is reused
            // by every packet.
            sh.Head = 0x55;
            //标志位发送边
            sh.in_out_flag = 0x01;
            //H-L EQ滤波器数据绑定
            this.DataContext = this;
            // Layout has not run yet inside the constructor, so fixed design sizes are handed to
            // EqMath_H. The thumb start positions below are computed from these values rather than
            // from canvas1.ActualHeight or canvas1.ActualWidth.
            EqMath_H.canvas_ActualHeight = 432;
            EqMath_H.canvas_ActualWidth = 1190 - 84;
            // The channel number is the character at index 10 of the control's Name; for example,
            // a '3' there gives chx 3. A non-digit makes byte.Parse throw, and a Name shorter than
            // 11 characters makes Substring throw. With no Name, chx is 0xFE.
            // UserControl_SizeChanged later overwrites chx with QuanJu.This_TONGDAO.
            if (this.Name != "")
            {
                string chname = this.Name.Substring(10, 1);
                sh.chx = byte.Parse(chname);
            }
            else
            {
                sh.chx = 0xFE;
            }
            //添加元素
            EqMath_H.My_EQs.Add(this.H.HP);
            // The order of these calls fixes the band index: 0 = HP, 1–5 = EQ1–EQ5, 6 = LP. The
            // same index is used as each thumb's Tag, each type combo's Tag, the list position in
            // EQ_duan_list, and the Segment byte sent in the header.
            EqMath_H.My_EQs.Add(this.H.EQ1);
            EqMath_H.My_EQs.Add(this.H.EQ2);
            EqMath_H.My_EQs.Add(this.H.EQ3);
            EqMath_H.My_EQs.Add(this.H.EQ4);
            EqMath_H.My_EQs.Add(this.H.EQ5);
            EqMath_H.My_EQs.Add(this.H.LP);            
            #region //控件属性设置            
            //类型           
            for (int i = 0; i < 7; i++)
            {
                EqMath_H.My_EQs[i].EQ_Type.Items.Clear();
                // Bands 0 and 6 get slope types, and the middle bands get parametric types. The
                // selected index itself is sent as the type value, so the order in which items are
                // added is the encoding the packets carry.
                if (i == 0 || i == 6)
                {
                    // The last four entries (36dB and 48dB) are removed or re-added by
                    // UserControl_Loaded. Because they sit at the end, indexes 0–6 of this list
                    // stay the same in both cases.
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");                   
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("18dB_Bworth");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                }
                else
                {
                    // For middle bands, My_EQ_SelectionChanged_H groups these indexes: 0–2 enable
                    // both Boost and Q and let the thumb move vertically; 3 disables Q and Boost;
                    // 4–6 keep Q but disable Boost; 7–10 disable both.
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("General_High");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    EqMath_H.My_EQs[i].EQ_Type.Items.Add("Bessel_High");
                }
            }
            //只有滤波器显示boost文本框
            H.HP.Boost.Visibility = Visibility.Hidden;
            // DragDelta pins the HP and LP thumbs to the vertical middle and sends only frequency
            // for them, so their Boost and Q boxes are hidden.
            H.LP.Boost.Visibility = Visibility.Hidden;
            //滤波器Boost不高亮显示时，不能用
            H.HP.Q.Visibility = Visibility.Hidden;
            H.LP.Q.Visibility = Visibility.Hidden;
            //******
            //恒压//          
            L.HP.Boost.Visibility = Visibility.Hidden;
            // The L panel's HP and LP get the same treatment as H.
            L.LP.Boost.Visibility = Visibility.Hidden;
            L.HP.Q.Visibility = Visibility.Hidden;
            L.LP.Q.Visibility = Visibility.Hidden;            
            //******
            //H-L 控件事件
            for (int i = 0; i < 7; i++)
            {
                //EQ_type_SelectionChanged事件
                EqMath_H.My_EQs[i].EQ_Type.SelectionChanged += new SelectionChangedEventHandler(My_EQ_SelectionChanged_H);
                // Every text-box and checkbox handler finds its band by walking up the visual tree
                // to the panel, finding the EQ_Type combo there and reading this Tag. The Tag must
                // therefore stay the band index as a string.
                EqMath_H.My_EQs[i].EQ_Type.Tag = i.ToString();
                //EQ_Hz_KeyUp事件
                EqMath_H.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                //EQ_Boost_KeyUp事件
                EqMath_H.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                //EQ_Q_KeyUp事件
                EqMath_H.My_EQs[i].Q.KeyUp += Q_KeyUp;
                //EQ_Hz_文本框滚轮改变
                EqMath_H.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                // The wheel handlers re-read whatever text the box holds, then store, redraw and
                // send it exactly as pressing Enter does.
                EqMath_H.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                EqMath_H.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                //EQ_Q_slider高亮时数据显示           
                EqMath_H.My_EQs[i].slider_Q.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
                //bypass_EQ事件
                EqMath_H.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                // Toggling a band's bypass sends that band's type again: as the plain index when
                // unchecked, or encoded as -index-1 when checked.
                EqMath_H.My_EQs[i].bypass.Checked += bypass_Checked;
                //设置默认Q=1.41
                EqMath_H.My_EQs[i].Q.Text = "1.41";
            }
            //H-L 按钮事件   
            //频率复位
            this.H.tongdaofuwei.Click += new RoutedEventHandler(Htongdaofuwei_click);      
            //通道的bypass事件
            this.H.tongdaoBypass.Click += Htongdaobypass_click;
            // Click runs only on user interaction and is the handler that sends the 0x24 packet.
            // Checked and Unchecked also run when IsChecked is set by code or by a binding (for
            // example the link binding in Link_Tool), so those two only update visuals.
            this.H.tongdaoBypass.Checked += CheckBox_Checked_H;
            this.H.tongdaoBypass.Unchecked += CheckBox_Unchecked_H;
            //******
            #endregion
            #region //创建Thumb按钮  
            //创建Thumb按钮,将需要用到的Thumb按钮赋予属性并存放到集合中           
            //H-L
            for (int i = 0; i < 7; i++)
            { 
                // All seven thumbs are 30×30. Code elsewhere uses half of this (15) to convert
                // between a thumb's top-left corner and its centre, which is the point that
                // EQ_duan_list stores.
                Thumb thumb = new Thumb()
                {
                    Width = 30,
                    Height = 30,
                    FontSize = 18,
                    FontFamily = new System.Windows.Media.FontFamily("Arial")
                };
                thumbs_H.Add(thumb);
                //给创建的7个Thumb赋值属性                   
                thumbs_H[i].Tag = i + "";
                //绑定动态样式
                if (i == 0)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_HP");
                    // HP and LP start vertically centred: 432 / 2 − 30 / 2 = 201. The block below
                    // assigns the final styles.
                    Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else if (i == 6)
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style_LP");
                    Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else
                {
                    thumbs_H[i].Style = (Style)thumbs_H[i].FindResource("Thumb_IIR_Style");
                }

                //处理事件
                thumbs_H[i].DragDelta += Thumb_DragDelta_H;
                // DragDelta sends only every 11th event, so the mouse-up handler sends the value
                // the thumb ends on.
                thumbs_H[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }
            //为滤波器对应的thumb创建Style，并绑定数据，因为创建的样式重复，所以用这个方法比较好
            {
                // Replaces each thumb's style with one based on the same resource but with extra
                // setters. These bind Canvas.Left and Canvas.Top two-way to the band's thumbleft
                // and thumbtop, which Link_Tool then binds across channels.
                List<My_EQ> MyEQ = new List<My_EQ>() { H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.LP };
                //绑定动态Style
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    // Starting positions: top is 201 as above, and left spreads the bands evenly
                    // across the design width. For example, 1106 / 7 = 158, so band 3 starts at x
                    // = 474.
                    MyEQ[i].thumbtop = EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2;
                    MyEQ[i].thumbleft = EqMath_H.canvas_ActualWidth / 7 * i;
                    Setter two = new Setter() { Property = Canvas.LeftProperty, Value = new Binding("thumbleft") { Source = MyEQ[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                    Setter three = new Setter() { Property = Canvas.TopProperty, Value = new Binding("thumbtop") { Source = MyEQ[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                    if (i == 0)
                    {
                        // TargetType must match the Thumb type so that the BasedOn style and the
                        // two Canvas setters can be applied to it.
                        Style one = new Style() { BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style, Setters = { two, three }, TargetType = thumbs_H[i].GetType() };
                        thumbs_H[i].Style = one;
                    }
                    else if (i == 6)
                    {
                        Style one = new Style() { BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style, Setters = { two, three }, TargetType = thumbs_H[i].GetType() };
                        thumbs_H[i].Style = one;
                    }
                    else
                    {
                        Style one = new Style() { BasedOn = this.FindResource("Thumb_IIR_Style") as Style, Setters = { two, three }, TargetType = thumbs_H[i].GetType() };
                        thumbs_H[i].Style = one;
                    }
                }
            }           
            #endregion         
        }
        //连接
        public void Link_Tool(Page_Output_Tongdao_one link_tongdao)
        {
            //H-L
            {
                // Binds each band of link_tongdao (the target) two-way to the matching band of
                // QuanJu.Output_tongdao_one (the source). SetBinding copies the source value into
                // the target right away, so the linked channel takes on the shared instance's
                // settings. Later edits on either side then flow to the other.
                List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.LP };
                List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.Output_tongdao_one.H.HP, QuanJu.Output_tongdao_one.H.EQ1, QuanJu.Output_tongdao_one.H.EQ2, QuanJu.Output_tongdao_one.H.EQ3, QuanJu.Output_tongdao_one.H.EQ4, QuanJu.Output_tongdao_one.H.EQ5, QuanJu.Output_tongdao_one.H.LP };
                //借鉴：赋值与绑定挨着来
                //创建关系绑定        
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    //滤波器bypass绑定
                    Binding bypassBinding = new Binding();
                    // Band bypass is a dependency property on My_EQ, so it is bound on the band
                    // object itself rather than on the checkbox.
                    bypassBinding.Source = allMyEQ[i];
                    bypassBinding.Path = new PropertyPath("bypass_IsChecked");
                    bypassBinding.Mode = BindingMode.TwoWay;
                    bypassBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, bypassBinding);
                    //滤波器类型绑定
                    Binding typeBinding = new Binding();
                    typeBinding.Source = allMyEQ[i].EQ_Type;
                    typeBinding.Path = new PropertyPath("SelectedIndex");
                    typeBinding.Mode = BindingMode.TwoWay;
                    // The type index is bound without an UpdateSourceTrigger, which leaves the
                    // default for SelectedIndex in place.
                    MyEQ[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, typeBinding);
                    //滤波器频率绑定
                    Binding freBinding = new Binding();
                    freBinding.Source = allMyEQ[i].Fre;
                    freBinding.Path = new PropertyPath("Text");
                    freBinding.Mode = BindingMode.TwoWay;
                    freBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    MyEQ[i].Fre.SetBinding(TextBox.TextProperty, freBinding);
                    //Boost
                    Binding boostBinding = new Binding();
                    boostBinding.Source = allMyEQ[i].Boost;
                    boostBinding.Path = new PropertyPath("Text");
                    boostBinding.Mode = BindingMode.TwoWay;
                    boostBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    MyEQ[i].Boost.SetBinding(TextBox.TextProperty, boostBinding);
                    //Q
                    Binding qBinding = new Binding();
                    qBinding.Source = allMyEQ[i].Q;
                    qBinding.Path = new PropertyPath("Text");
                    qBinding.Mode = BindingMode.TwoWay;
                    qBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    MyEQ[i].Q.SetBinding(TextBox.TextProperty, qBinding);
                    //滤波器Thumb绑定
                    Binding thumbLeftBinding = new Binding();
                    thumbLeftBinding.Source = allMyEQ[i];
                    thumbLeftBinding.Path = new PropertyPath("thumbleft");
                    thumbLeftBinding.Mode = BindingMode.TwoWay;
                    thumbLeftBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // Thumb positions are bound through the bands' thumbleft and thumbtop
                    // properties, which the thumb styles from the constructor bind to Canvas.Left
                    // and Canvas.Top.
                    MyEQ[i].SetBinding(My_EQ.thumbleftProperty, thumbLeftBinding);
                    Binding thumbTopBinding = new Binding();
                    thumbTopBinding.Source = allMyEQ[i];
                    thumbTopBinding.Path = new PropertyPath("thumbtop");
                    thumbTopBinding.Mode = BindingMode.TwoWay;
                    thumbTopBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    MyEQ[i].SetBinding(My_EQ.thumbtopProperty, thumbTopBinding);
                    //通道bypass绑定
                    Binding bypass_Binding = new Binding();
                    bypass_Binding.Source = QuanJu.Output_tongdao_one.H.tongdaoBypass;
                    bypass_Binding.Path = new PropertyPath("IsChecked");
                    bypass_Binding.Mode = BindingMode.TwoWay;
                    bypass_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // The channel bypass checkbox of link_tongdao is bound on every pass of the
                    // loop, always to the same source.
                    link_tongdao.H.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, bypass_Binding);
                    //左声道绑定链表
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(allMyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                    EqMath_H.EQ_duan_list[i].EQduan_Hz = (int)(allMyEQ[i].thumbleft + thumbs_H[i].Width / 2);
                }
            }
        }
        //断开连接     
        public void Fakedata_Link_Tool(Page_Output_Tongdao_one link_tongdao, int num)
        {
            //H-L
            {
                List<My_EQ> myEQ = new List<My_EQ>() { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.LP };
                List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.Output_tongdao_one.H.HP, QuanJu.Output_tongdao_one.H.EQ1, QuanJu.Output_tongdao_one.H.EQ2, QuanJu.Output_tongdao_one.H.EQ3, QuanJu.Output_tongdao_one.H.EQ4, QuanJu.Output_tongdao_one.H.EQ5, QuanJu.Output_tongdao_one.H.LP };
                //如果跳转到未加载的视图，赋值
                if (canvas1.ActualHeight == 0)
                {
                    // This copy happens first in both branches so the shared controls match
                    // link_tongdao before anything else is assigned.
                    for (int i = 0; i < allMyEQ.Count; i++)
                    {
                        //给快捷编辑界面所有控件赋值，保证一致性
                        allMyEQ[i].bypass_IsChecked = myEQ[i].bypass_IsChecked;
                        allMyEQ[i].EQ_Type.SelectedIndex = myEQ[i].EQ_Type.SelectedIndex;
                        allMyEQ[i].Fre.Text = myEQ[i].Fre.Text;
                        allMyEQ[i].Boost.Text = myEQ[i].Boost.Text;
                        allMyEQ[i].Q.Text = myEQ[i].Q.Text;
                        allMyEQ[i].thumbleft = myEQ[i].thumbleft;
                        allMyEQ[i].thumbtop = myEQ[i].thumbtop;
                        QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                        // When test mode is off, each band is loaded from
                        // output_Data[num].output[i]. Boost and frequency are converted to canvas
                        // coordinates, and Q is rounded to two decimals (1.414 becomes 1.41).
                        if (QuanJu.TestFalge == false)
                        {
                            QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Boost = EqMath_H.dBForY(QuanJu.output_Data[num].output[i].f_boost.boost_datas);
                            QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Hz = EqMath_H.HzForX(QuanJu.output_Data[num].output[i].f_freq.freq_datas);
                            QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.output_Data[num].output[i].f_Q.Q_datas, 2);
                            QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.output_Data[num].output[i].f_Type.type_datas;
                            // The channel bypass becomes checked only when the stored value is
                            // exactly 1.
                            QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked= QuanJu.output_Data[num].f_CH_bypass.bypass_datas == 1;
                            allMyEQ[i].Boost.Text = QuanJu.output_Data[num].output[i].f_boost.boost_datas.ToString();
                            allMyEQ[i].Fre.Text = ((int)QuanJu.output_Data[num].output[i].f_freq.freq_datas).ToString();
                            allMyEQ[i].Q.Text = QuanJu.output_Data[num].output[i].f_Q.Q_datas.ToString();
                            // A negative stored type means the band is bypassed; it was encoded as
                            // -index-1. For example, -3 decodes to 3 − 1 = 2. The −1 offset lets
                            // type 0 be bypassed as −1 instead of colliding with an active type 0.
                            if (QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                            {
                                QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.output_Data[num].output[i].f_Type.type_datas * -1 - 1;
                                QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].bypass_IsChecked = true;
                                QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_type;

                            }
                            else
                            {
                                QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].bypass_IsChecked = false;
                                QuanJu.Output_tongdao_one.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.output_Data[num].output[i].f_Type.type_datas;
                            }
                            // Thumb positions are rebuilt from the stored values. Half the thumb
                            // size is subtracted so the thumb's centre lands on the converted
                            // point. Half of canvas_ActualHeight (432 → 216) is added back because
                            // dBForY measures from the canvas middle; this is the inverse of the
                            // EQduan_Boost formula.
                            allMyEQ[i].thumbleft = EqMath_H.HzForX(QuanJu.output_Data[num].output[i].f_freq.freq_datas) - thumbs_H[i].Width / 2;
                            allMyEQ[i].thumbtop = EqMath_H.dBForY(QuanJu.output_Data[num].output[i].f_boost.boost_datas) - thumbs_H[i].Height / 2 + EqMath_H.canvas_ActualHeight / 2;
                        }
                    }
                }
                //如果当前界面已经加载
                else
                {
                    // The view is laid out here, so the shared list is derived from myEQ's thumb
                    // positions and this instance's real canvas height instead of from stored
                    // device data.
                    for (int i = 0; i < allMyEQ.Count; i++)
                    {
                        //给快捷编辑界面所有控件赋值，保证一致性
                        allMyEQ[i].bypass_IsChecked = myEQ[i].bypass_IsChecked;
                        allMyEQ[i].EQ_Type.SelectedIndex = myEQ[i].EQ_Type.SelectedIndex;
                        allMyEQ[i].Fre.Text = myEQ[i].Fre.Text;
                        allMyEQ[i].Boost.Text = myEQ[i].Boost.Text;
                        allMyEQ[i].Q.Text = myEQ[i].Q.Text;
                        allMyEQ[i].thumbleft = myEQ[i].thumbleft;
                        allMyEQ[i].thumbtop = myEQ[i].thumbtop;
                        QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                        //左声道绑定链表
                        QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(myEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                        QuanJu.Output_tongdao_one.EqMath_H.EQ_duan_list[i].EQduan_Hz = (int)(myEQ[i].thumbleft + thumbs_H[i].Width / 2);
                    }
                }
            }
        }
        //删除联动
        public void Delete_Link_Tool(Page_Output_Tongdao_one link_tongdao)
        {
            // Detaches link_tongdao from the shared instance. For each property it clears the
            // binding and then immediately assigns the shared value, so the channel keeps the
            // shared settings as its own local values. The work is posted to the Dispatcher and
            // runs on the UI thread after the current work item.
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.Output_tongdao_one.H.HP, QuanJu.Output_tongdao_one.H.EQ1, QuanJu.Output_tongdao_one.H.EQ2, QuanJu.Output_tongdao_one.H.EQ3, QuanJu.Output_tongdao_one.H.EQ4, QuanJu.Output_tongdao_one.H.EQ5, QuanJu.Output_tongdao_one.H.LP };            
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                //发送数据标志位
                senddata_flag = 1;
                                                
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    //滤波器bypass
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    BindingOperations.ClearAllBindings(MyEQ[i].Fre);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    BindingOperations.ClearAllBindings(MyEQ[i].Boost);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    BindingOperations.ClearAllBindings(MyEQ[i].Q);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    // Makes this instance's My_EQ_SelectionChanged_H return early while
                    // SelectedIndex is reassigned, so the reassignment does not recompute the
                    // boost or send type and boost packets.
                    typelinkflag = 1;
                    BindingOperations.ClearAllBindings(MyEQ[i].EQ_Type);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;
                    //thumb问题：当从start到end断链时，最好不要赋值，因为和当前不一样那么mouse拖动时，会回到之前的位置，所以考虑会弹到之前的位置
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;

                    // The channel bypass binding is cleared and copied on every pass, with the
                    // same source and target each time.
                    BindingOperations.ClearBinding(link_tongdao.H.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.H.tongdaoBypass.IsChecked = QuanJu.Output_tongdao_one.H.tongdaoBypass.IsChecked;
                }
                //发送数据标志位,允许发送
                senddata_flag = 0;
            }));
        }
        #region//将坐标赋值给滤波器界面的文本与坐标进行显示
        /// <summary>
        /// CanvasWidth Hz值转换为坐标值
        /// </summary>
        /// <param name="Hz"></param>
        /// <returns></returns>
        private double HzForX(double HZ)
        {
            double X = 0;
            // Maps frequency to an x coordinate on a log scale, with one decade per third of
            // canvas1's actual width. The *1000/1000 and *10000/10000 pairs cancel. For a width of
            // 1106: 200 Hz → (2.301 − 1.3) × 368.7 ≈ 369, and 20000 Hz → (4.301 − 1.3) × 368.7 ≈
            // 1106. This method is used here only for the grid lines.
            X = (((Math.Log10(HZ) * 1000) / 1000) - 1.3) * 10000 * (this.canvas1.ActualWidth / 3) / 10000;
            return X;
        }
        #endregion
        #region//H-L EQ 动态修改HighEQ,动态修改LowEQ              
        private void HCL_change(object sender, RoutedEventArgs e)
        {

        }
        //鼠标点击并拖动Thumb按钮所执行的方法
        private void Thumb_DragDelta_H(object sender, DragDeltaEventArgs e)
        {
            //创建将要拖动的Thumb
            Thumb thumb = (Thumb)sender;
            //获取当前模式
            Byte mode = (Byte)Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
            //移动控件时置顶
            if (thumb.Parent is Canvas canvas)
            {
                // Brings the dragged thumb to the front: its ZIndex becomes one above the highest
                // ZIndex among the canvas's other children. If the canvas has no other children,
                // the thumb's ZIndex is left as it is.
                var otherThumbs = canvas.Children.OfType<UIElement>().Where(x => x != sender);
                if (otherThumbs.Count() > 0)
                {
                    int topIndex = otherThumbs.Max(x => Canvas.GetZIndex(x));
                    Canvas.SetZIndex(thumb, ++topIndex);
                }
            }
            //控制保留中间小部分，防止按钮移除控件
            nTop = Canvas.GetTop(thumb) + e.VerticalChange;
            // The new position is the current position plus the drag delta. Top is clamped to
            // [−15, height − thumbHeight / 2], so at least half of a 30-px thumb stays visible; on
            // a 432-high canvas that is −15 to 417.
            double nLeft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            ////以Canvas为视野范围进行移动
            if (nTop <= -15)
            { nTop = -15; }
            if (nTop >= canvas1.ActualHeight - (thumb.ActualHeight) / 2)
            { nTop = canvas1.ActualHeight - (thumb.ActualHeight) / 2; }
            // When mode is non-zero and the thumb is the HP (tag 0), its left edge has a floor
            // instead of −15. The floor is HzForX(40) or HzForX(120), depending on
            // Uesr.IsMIDARA_Software(). Crossing the floor minus 15 snaps the thumb back to the
            // floor minus 14.
            if (mode != 0 && thumb.Tag.ToString() == "0")
            {
                //测试1.6以前都不发送40，小于40没有下限
                if (Uesr.IsMIDARA_Software())
                {
                    if (nLeft <= EqMath_H.HzForX(40) - 15)
                    {
                        nLeft = EqMath_H.HzForX(40) - 14;
                    }
                }
                else
                {
                    if (nLeft <= EqMath_H.HzForX(120) - 15)
                    {
                        nLeft = EqMath_H.HzForX(120) - 14;
                    }
                }
            }
            else
            {
                if (nLeft <= -15)
                { nLeft = -15; }
            }
            //控制保留中间小部分，防止按钮移除控件end
            //通过获取捕获的段数(thumb的tag所对应的数)来与集合中的相对应,改变对应的值
            int x = Convert.ToInt32(thumb.Tag.ToString());
            // The tag becomes both the packet segment and the global QuanJu.This_DUAN.
            // Thumb_PreviewMouseLeftButtonUp and UserControl_Loaded read This_DUAN to know which
            // band was last dragged.
            sh.Segment = (byte)x;
            QuanJu.This_DUAN = (sbyte)x;
            //操作编辑
            sh.Status_code = 0x01;
            // Counts events for the send throttle used further down: once the count passes 10, it
            // resets and one packet goes out.
            delayCount += 1;
            //如果拖到0或者6，Y固定在中间
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
            {
                // HP and LP stay on the vertical middle (432 / 2 − 15 = 201 on the design height)
                // and send only frequency (0x20). The frequency is read from EQ_duan_list before
                // the list is updated below, so it reflects the previous event's position.
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 0x20;
                Struct_test.freq_data freq = new Struct_test.freq_data();
                freq.freq_datas = (float)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[x].EQduan_Hz));
                if (thumb.Tag.ToString() == "0")
                {
                    if (Uesr.IsMIDARA_Software())
                    {
                        // The same 40 Hz or 120 Hz floor as the drag clamp is applied again to the
                        // value that is sent, again only when mode is non-zero.
                        if (mode != 0 && freq.freq_datas < 40)
                        {
                            freq.freq_datas = 40;
                        }
                    }
                    else
                    {
                        if (mode != 0 && freq.freq_datas < 120)
                        {
                            freq.freq_datas = 120;
                        }
                    }
                }
                // This pattern is used throughout the file. When getLinkNum returns 0, the channel
                // is not linked and always sends. When the channel is linked, it sends only if its
                // header channel equals the currently selected QuanJu.This_TONGDAO.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, freq);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, freq);
                    }
                }
            }
            else
            {
                //通过给文本框赋值来显示数据
                EqMath_H.My_EQs[x].Fre.Text = ((int)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[x].EQduan_Hz))).ToString();
                // Only Peaking, Low_Shelf and High_Shelf (indexes 0–2) may move vertically. Every
                // other type keeps the thumb on the middle line, which gives a boost offset of 0
                // px.
                if (EqMath_H.My_EQs[x].EQ_Type.SelectedIndex >= 0 && EqMath_H.My_EQs[x].EQ_Type.SelectedIndex < 3)
                {
                    Canvas.SetTop(thumb, nTop);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }
                // Function 0x21 carries boost and frequency together in one
                // filter_freq_and_boost_data payload.
                sh.Function_code = 0x21;
                //发送boost与频率
                Struct_test.filter_freq_and_boost_data filter_freq_boost = new Struct_test.filter_freq_and_boost_data();
                filter_freq_boost.f_boost.boost_datas = (float)(EqMath_H.YFordb(EqMath_H.EQ_duan_list[x].EQduan_Boost));
                filter_freq_boost.f_freq.freq_datas = (float)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[x].EQduan_Hz));
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, filter_freq_boost);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, filter_freq_boost);
                    }
                }
            }
            //以Canvas为视野范围进行移动
            if (nLeft <= -15)
            { nLeft = -15; }
            // The final horizontal clamp keeps half the thumb inside the canvas. It runs after the
            // HP floor, so the floor cannot push the thumb past the right edge.
            if (nLeft >= canvas1.ActualWidth - (thumb.ActualWidth) / 2)
            { nLeft = canvas1.ActualWidth - (thumb.ActualWidth) / 2; }
            Canvas.SetLeft(thumb, nLeft);
            //将按钮对应的boost与Hz值赋值给链表
            EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            EqMath_H.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = Canvas.GetLeft(thumb) + thumb.Width / 2;
            //拖动的时候，控件上的数值赋值，对应的功能代码:0x21 H-L      
            EqMath_H.My_EQs[x].Fre.Text = ((int)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[x].EQduan_Hz))).ToString();
            // Writing Text here does not cause a send, because the KeyUp handlers act only on
            // Enter.
            EqMath_H.My_EQs[x].Boost.Text = (EqMath_H.YFordb(EqMath_H.EQ_duan_list[x].EQduan_Boost)).ToString();
            //绘制滤波器线
            numCount += 1;
            // Every third event redraws this band's curve and the summed curve of all seven bands.
            if (numCount > 2)
            {
                numCount = 0;
                EqMath_H.setPloyLine_one(x);
                EqMath_H.setPloyLine(7);
            }
        }
        #endregion
        //窗口尺寸大小改变时方法执行
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //绘制背景，绘制背景网格线，绘制曲线            
            foreach (Line oldLine in gridLines)
            {
                // Rebuilds the background on every resize: 9 horizontal lines at eighths of the
                // height (both edges included; 54 px apart at 432) and 28 vertical lines at the
                // frequencies in Hz_text, placed with this file's HzForX.
                this.canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = System.Windows.Media.Brushes.Gray;
                line.X1 = 0;
                line.Y1 = this.canvas1.ActualHeight / 8 * i;
                line.X2 = this.canvas1.ActualWidth;
                line.Y2 = this.canvas1.ActualHeight / 8 * i;
                this.canvas1.Children.Remove(line);
                this.canvas1.Children.Add(line);
                gridLines.Add(line);
            }
            double[] Hz_text = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            // The loop count of 28 equals the length of Hz_text.
            for (int i = 0; i < 28; i++)
            {
                Line line = new Line();
                line.SnapsToDevicePixels = true;
                line.Stroke = System.Windows.Media.Brushes.Gray;
                line.X1 = HzForX(Hz_text[i]);
                line.Y1 = 0;
                line.X2 = HzForX(Hz_text[i]);
                line.Y2 = this.canvas1.ActualHeight;
                this.canvas1.Children.Remove(line);
                this.canvas1.Children.Add(line);
                gridLines.Add(line);
            }
            // A UIElement can have only one parent, so each element is removed before it is added
            // again. Adding an element that is already a child would throw.
            this.HCL_cavans.Children.Remove(this.H);
            this.HCL_cavans.Children.Add(this.H);       
            // Prepares the header for the currently selected channel. Assigning SelectedIndex
            // below can raise My_EQ_SelectionChanged_H, which reuses this header and sends.
            sh.chx = (byte)(QuanJu.This_TONGDAO);
            //发送滤波器频率，boost与类型      
            sh.Function_code = 0x1B;
            sh.Head = 0x55;
            sh.Segment =0;
            //操作编辑
            sh.Status_code = 0x02;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            //发送滤波器类型
            //如果是缩小和放大，发送最大值
            QuanJu.onlyone_flag2 = 1;
            for (int i = 0; i < 7; i++)
            {
                // Reapplies each band's stored type. If the index actually changes,
                // SelectionChanged recomputes the band and tries to send. On the first run
                // init_flag is still 0, so send() drops those packets; on later resizes they go
                // out.
                EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;
            }
            EqMath_H.setPloyLine(7);
            EqMath_H.LineColor= (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1");
            // Applies the normal blue stroke, the same colour used when channel bypass is off.
            // Bypass on switches it to grey.
            EqMath_H.polyline.Stroke= new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1"));
            EqMath_H.polyline_XiangWei.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            this.canvas1.SnapsToDevicePixels = true;
            this.canvas1.Children.Remove(EqMath_H.path);
            this.canvas1.Children.Add(EqMath_H.path);
            this.canvas1.Children.Remove(EqMath_H.polyline);
            this.canvas1.Children.Add(EqMath_H.polyline);
            this.canvas1.Children.Remove(EqMath_H.polyline_XiangWei);
            this.canvas1.Children.Add(EqMath_H.polyline_XiangWei);
            // The phase curve starts hidden; XiangWei_Click toggles it.
            EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;
            //添加thumb必须在后边，防止莫名其妙的数据出现，比如输入频率数据后会莫名奇妙改变右声道的数据，2023.1.5添加Canvas图形上的显示，添加之前Line与thumb显示的都没问题，添加之后都出现看不见的问题
            for (int i = 0; i < 7; i++)
            {
                // Children with the same ZIndex are drawn in insertion order, so adding the thumbs
                // last keeps them above the grid lines and curves.
                this.canvas1.Children.Remove(thumbs_H[i]);
                this.canvas1.Children.Add(thumbs_H[i]);
            }
            // From this point send() may transmit.
            init_flag = 1;
        }
        //每次通道改变时调用，赋值
        public void Init_TypeH()
        {
            // Decodes the stored types for the current channel. Negative values become bypass plus
            // a positive index (for example −1 → type 0 bypassed), and the list entry is
            // overwritten with the decoded index.
            for (int i = 0; i < 7; i++)
            {
                if (EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                {
                    EqMath_H.EQ_duan_list[i].EQduan_type = EqMath_H.EQ_duan_list[i].EQduan_type * -1 - 1;
                    EqMath_H.My_EQs[i].bypass_IsChecked = true;
                    EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;

                }
                else
                {
                    EqMath_H.My_EQs[i].bypass_IsChecked = false;
                    EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;
                }
            }
        }
        //EQ_type下拉事件
        private void My_EQ_SelectionChanged_H(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is −1 while items are cleared or nothing is selected. Returning early
            // then avoids Convert and list writes with a bad index.
            ComboBox SE = (ComboBox)sender;
            if (SE.SelectedIndex < 0)
                return;
            //如果是拖动链接，这个的事件不执行
            if (typelinkflag == 1)
            {
                return;
            }

            // Stores the new type. The enable rules below apply only to the middle bands; HP and
            // LP skip them and only have their frequency text refreshed and the curves redrawn.
            EqMath_H.EQ_duan_list[Convert.ToInt32(SE.Tag.ToString())].EQduan_type = SE.SelectedIndex;
            int row = Convert.ToInt32(SE.Tag.ToString());
            if (SE.Tag.ToString() != "0" && SE.Tag.ToString() != "6")
            {
                EqMath_H.My_EQs[row].Fre.Text = ((int)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[row].EQduan_Hz))).ToString();
                if (EqMath_H.My_EQs[row].bypass.IsChecked == true)
                {
                    // A bypassed band's thumb cannot be dragged. Enabling the controls is left to
                    // bypass_Unchecked.
                    thumbs_H[row].IsEnabled = false;
                }
                else
                {
                    // The branches below follow the item order set in the constructor. Indexes 0–2
                    // enable Q and Boost and show the stored boost. Index 3 disables both and
                    // centres the thumb. Indexes 4–6 keep Q but disable Boost and centre the
                    // thumb. Indexes 7 and above disable both and centre the thumb.
                    if (EqMath_H.My_EQs[row].EQ_Type.SelectedIndex < 7 && EqMath_H.My_EQs[row].EQ_Type.SelectedIndex >= 0)
                    {
                        if (EqMath_H.My_EQs[row].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[row].EQ_Type.SelectedIndex >= 0)
                        {
                            thumbs_H[row].IsEnabled = true;
                            EqMath_H.My_EQs[row].Q.IsEnabled = true;
                            EqMath_H.My_EQs[row].Boost.IsEnabled = true;
                            EqMath_H.My_EQs[row].Boost.Text = (EqMath_H.YFordb(EqMath_H.EQ_duan_list[row].EQduan_Boost)).ToString();
                        }
                        else if (EqMath_H.My_EQs[row].EQ_Type.SelectedIndex == 3)
                        {
                            thumbs_H[row].IsEnabled = true;
                            EqMath_H.My_EQs[row].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[row].Q.IsEnabled = false;
                            EqMath_H.My_EQs[row].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[row], canvas1.ActualHeight / 2 - thumbs_H[row].Height / 2);
                            EqMath_H.My_EQs[row].Boost.Text = "0";
                        }
                        else
                        {
                            thumbs_H[row].IsEnabled = true;
                            EqMath_H.My_EQs[row].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[row].Q.IsEnabled = true;
                            EqMath_H.My_EQs[row].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[row], canvas1.ActualHeight / 2 - thumbs_H[row].Height / 2);
                            EqMath_H.My_EQs[row].Boost.Text = "0";
                        }
                    }
                    else
                    {
                        thumbs_H[row].IsEnabled = true;
                        EqMath_H.My_EQs[row].Fre.IsEnabled = true;
                        EqMath_H.My_EQs[row].Q.IsEnabled = false;
                        EqMath_H.My_EQs[row].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_H[row], canvas1.ActualHeight / 2 - thumbs_H[row].Height / 2);
                        EqMath_H.My_EQs[row].Boost.Text = "0";
                    }
                }
            }
            //左边赋值的地方
            //20190419获取thumb的位置
            EqMath_H.EQ_duan_list[row].EQduan_Boost = (int)(Canvas.GetTop(thumbs_H[row]) + thumbs_H[row].Height / 2 - canvas1.ActualHeight / 2);
            EqMath_H.My_EQs[row].Fre.Text = ((int)Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[row].EQduan_Hz), 0)).ToString();
            EqMath_H.setPloyLine_one(row);
            EqMath_H.setPloyLine(7);
            // Sends the type (0x1E) and then the boost (0x1F), reusing `sh` and changing only
            // Function_code between the two. The linked path waits 5 ms between the two sends.
            sh.Function_code = 0x1E;
            sh.Segment = (byte)row;
            sh.Status_code = 0x01;
            //通过UDP发送类型
            Struct_test.type_data one = new Struct_test.type_data();
            if (EqMath_H.My_EQs[row].bypass.IsChecked == false)
            {
                one.type_datas = (sbyte)SE.SelectedIndex;
            }
            else
            {
                // A bypassed band's type is sent as −index−1, the encoding that Init_TypeH and
                // Fakedata_Link_Tool decode. For example, index 4 → −5, and index 0 → −1.
                one.type_datas = (sbyte)((Byte)SE.SelectedIndex * -1 - 1);
            }
            //发送boost数据
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, one);
                sh.Function_code = 0x1F;
                Struct_test.boost_data fBoost = new Struct_test.boost_data();
                fBoost.boost_datas = (float)(EqMath_H.YFordb(EqMath_H.EQ_duan_list[row].EQduan_Boost));
                send(sh, fBoost);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, one);
                sh.Function_code = 0x1F;
                Struct_test.boost_data fBoost = new Struct_test.boost_data();
                fBoost.boost_datas = (float)(EqMath_H.YFordb(EqMath_H.EQ_duan_list[row].EQduan_Boost));
                MainWindow.Sleep(5);
                send(sh, fBoost);
            }
        }
        //断开挂载Checked
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // The band index comes from the Tag of the EQ_Type combo that shares this checkbox's
            // parent. Unchecking re-enables the thumb and sends the plain type index.
            CheckBox bypass = (CheckBox)sender;
            DependencyObject eqs = VisualTreeHelper.GetParent(bypass);
            ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eqs, "EQ_Type");
            int index = Convert.ToInt32(eq_type.Tag);
            thumbs_H[index].IsEnabled = true;
            //结构体头
            sh.Function_code = 0x1E;
            sh.Segment = (byte)index;
            sh.Status_code = 0x01;
            //UDP发送数据
            Struct_test.type_data one = new Struct_test.type_data();
            one.type_datas = (sbyte)eq_type.SelectedIndex;
            //20190218逐渐挂载的时候发送数据问题：DSP那没问题，就是上位机本身滤波器频率和类型赋值有问题
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, one);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, one);
            }
            EqMath_H.setPloyLine_one(index);
            EqMath_H.setPloyLine(7);
        }
        //挂载Checked
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Checking disables the thumb and sends the type in the negative bypass encoding, so
            // the device keeps the type while it is bypassed.
            CheckBox bypass = (CheckBox)sender;
            DependencyObject eqs = VisualTreeHelper.GetParent(bypass);
            ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eqs, "EQ_Type");
            int index = Convert.ToInt32(eq_type.Tag);
            thumbs_H[index].IsEnabled = false;
            //结构体头
            sh.Function_code = 0x1E;
            sh.Segment = (byte)index;
            sh.Status_code = 0x01;
            //UDP发送数据
            Struct_test.type_data one = new Struct_test.type_data();
            one.type_datas = (sbyte)((Byte)(eq_type.SelectedIndex) * -1 - 1);
            //20190218逐渐挂载的时候发送数据问题：DSP那没问题，就是上位机本身滤波器频率和类型赋值有问题
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, one);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, one);
            }
            EqMath_H.setPloyLine_one(index);
            EqMath_H.setPloyLine(7);
        }
        //频率文本框赋值
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Enter. Unparsable text returns without changing anything. On the HP
            // band, when mode is non-zero, the value is raised to the 40 Hz or 120 Hz floor and
            // written back to the box before it is used.
            if (e.Key == Key.Return)
            {
                TextBox fre = (TextBox)sender;
                DependencyObject eq = VisualTreeHelper.GetParent(fre);
                DependencyObject eqs = VisualTreeHelper.GetParent(eq);
                Button tongdao_fuwei = EqMath_H.GetChildObject<Button>(eqs, "LOW");
                ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eq, "EQ_Type");
                double Hz_frequency;
                if (!double.TryParse(fre.Text, out Hz_frequency))
                {
                    return;
                }
                int x = Convert.ToInt32(eq_type.Tag);
                Byte mode;
                if (x == 0)
                {
                    //获取当前模式
                    mode = (Byte)Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                    //测试1.6以前都不发送40，小于40没有下限
                    if (Uesr.IsMIDARA_Software())
                    {
                        if (mode != 0 && Hz_frequency < 40)
                        {
                            Hz_frequency = 40;
                            fre.Text = Hz_frequency.ToString();
                        }
                    }
                    else
                    {
                        if (mode != 0 && Hz_frequency < 120)
                        {
                            Hz_frequency = 120;
                            fre.Text = Hz_frequency.ToString();
                        }
                    }
                }
                // Stores the x coordinate and centres the thumb on it. The packet carries the
                // typed frequency itself as a bare float rather than a freq_data struct.
                EqMath_H.EQ_duan_list[x].EQduan_Hz = (int)(EqMath_H.HzForX(Hz_frequency));
                Canvas.SetLeft(thumbs_H[x], EqMath_H.HzForX(Hz_frequency) - thumbs_H[x].ActualWidth / 2);
                EqMath_H.setPloyLine_one(x);
                EqMath_H.setPloyLine(7);
                sh.Function_code = 0x20;
                sh.Segment = (byte)x;
                sh.Status_code = 0x01;
                Struct_test.freq_data freq = new Struct_test.freq_data();
                freq.freq_datas = (float)Hz_frequency;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, freq.freq_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, freq.freq_datas);
                }
            }
        }
        //Boost文本框赋值
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Enter with parseable text, and only while QuanJu.Boost_flag is 0. The
            // dB value is converted to a pixel offset from the middle, and the thumb is placed so
            // its centre sits at middle + offset.
            if (e.Key == Key.Return)
            {
                TextBox boost = (TextBox)sender;
                DependencyObject eq = VisualTreeHelper.GetParent(boost);
                ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eq, "EQ_Type");
                double db_boost = 0;
                if (double.TryParse(boost.Text, out db_boost) == true)
                {
                    if (QuanJu.Boost_flag == 0)
                    {
                        int x = Convert.ToInt32(eq_type.Tag);
                        EqMath_H.EQ_duan_list[x].EQduan_Boost = (int)(EqMath_H.dBForY(db_boost));
                        Canvas.SetTop(thumbs_H[x], canvas1.ActualHeight / 2 + EqMath_H.dBForY(db_boost) - thumbs_H[x].ActualHeight / 2);
                        EqMath_H.setPloyLine_one(x);
                        EqMath_H.setPloyLine(7);
                        sh.Function_code = 0x1F;
                        sh.Segment = (byte)x;
                        sh.Status_code = 0x01;
                        Struct_test.boost_data boostData = new Struct_test.boost_data();
                        boostData.boost_datas = (float)db_boost;
                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                        if (sh.Link == 0)
                        {
                            send(sh, boostData.boost_datas);
                        }
                        else if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, boostData.boost_datas);
                        }
                    }
                }
            }
        }
        //Q文本框赋值
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Enter with parseable text, and only while QuanJu.Q_flag is 0. Q changes
            // only the curve shape, so the thumb is not moved.
            if (e.Key == Key.Return)
            {
                TextBox Q = (TextBox)sender;
                DependencyObject eq = VisualTreeHelper.GetParent(Q);
                ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eq, "EQ_Type");
                double Q_double = 0;
                if (double.TryParse(Q.Text, out Q_double) == true)
                {
                    if (QuanJu.Q_flag == 0)
                    {
                        int x = Convert.ToInt32(eq_type.Tag);
                        EqMath_H.EQ_duan_list[x].EQduan_Q = Q_double;
                        EqMath_H.setPloyLine_one(x);
                        EqMath_H.setPloyLine(7);
                        sh.Function_code = 0x22;
                        sh.Segment = (byte)x;
                        sh.Status_code = 0x01;
                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                        Struct_test.Q_data QData = new Struct_test.Q_data();
                        QData.Q_datas = (float)Q_double;
                        if (sh.Link == 0)
                        {
                            send(sh, QData.Q_datas);
                        }
                        else if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, QData.Q_datas);
                        }
                    }
                }
            }
        }
        //H,通道复位
        private void Htongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation using the "tip_to_reset" text from the first merged resource
            // dictionary, and returns if the user declines. In test mode the demo data for this
            // channel is reset before the 0x23 packet is sent.
            ResourceDictionary rd = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string str = rd["tip_to_reset"].ToString();
            if (!MainWindow.Show_isokWindow(str))
            {
                return;
            }
            //测试
            if (QuanJu.TestFalge)
            {
                DemoData.EQ_Reset(sh.chx, false);
            }
            sh.Function_code = 0x23;
            sh.Head = 0x55;
            sh.Segment = 0x00;
            sh.Status_code = 0x00;
            Struct_test.CH_reset_data tongdao_reset = new Struct_test.CH_reset_data();
            tongdao_reset.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, tongdao_reset.reset_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, tongdao_reset.reset_datas);
            }
        }
        //L,通道复位无弹出框
        private void Ltongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // Same reset packet as Htongdaofuwei_click but with no confirmation dialog and with
            // Status_code 0x01 instead of 0x00.
            sh.Function_code = 0x23;
            sh.Head = 0x55;
            sh.Segment = 0x00;
            sh.Status_code = 0x01;
            Struct_test.CH_reset_data tongdao_reset = new Struct_test.CH_reset_data();
            tongdao_reset.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, tongdao_reset.reset_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, tongdao_reset.reset_datas);
            }
        }
        //H,通道bypass
        private void Htongdaobypass_click(object sender, RoutedEventArgs e)
        {
            // Runs on user clicks. It sets the grey or blue stroke, the canvas IsEnabled state and
            // the curve bypass to match the new IsChecked, then sends 1 or 0 with function 0x24.
            CheckBox channelBypass = (CheckBox)sender;
            sh.Function_code = 0x24;
            sh.Head = 0x55;
            sh.Segment = 0x00;
            sh.Status_code = 0x01;
            Struct_test.CH_bypass_data bypas_data = new Struct_test.CH_bypass_data();
            if (channelBypass.IsChecked == true)
            {
                bypas_data.bypass_datas = 1;
                EqMath_H.LineColor= (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke= new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(7);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypas_data.bypass_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, bypas_data.bypass_datas);
                }
            }
            else
            {
                bypas_data.bypass_datas = 0;
                EqMath_H.LineColor= (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke= new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(7);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypas_data.bypass_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, bypas_data.bypass_datas);
                }
            }
            CH_Bypass = (Byte)bypas_data.bypass_datas;
        }
        //Boost鼠标滚轮事件
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Repeats Boost_KeyUp's logic on every wheel event, using the box's current text and
            // the same Boost_flag gate.
            TextBox boost = (TextBox)sender;
            DependencyObject eq = VisualTreeHelper.GetParent(boost);
            ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eq, "EQ_Type");
            double db_boost = 0;
            if (double.TryParse(boost.Text, out db_boost) == true)
            {
                if (QuanJu.Boost_flag == 0)
                {
                    int x = Convert.ToInt32(eq_type.Tag);
                    EqMath_H.EQ_duan_list[x].EQduan_Boost = (int)(EqMath_H.dBForY(db_boost));
                    Canvas.SetTop(thumbs_H[x], canvas1.ActualHeight / 2 + EqMath_H.dBForY(db_boost) - thumbs_H[x].ActualHeight / 2);
                    EqMath_H.setPloyLine_one(x);
                    EqMath_H.setPloyLine(7);
                    sh.Function_code = 0x1F;
                    sh.Segment = (byte)x;
                    sh.Status_code = 0x01;
                    Struct_test.boost_data boostData = new Struct_test.boost_data();
                    boostData.boost_datas = (float)db_boost;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, boostData.boost_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, boostData.boost_datas);
                    }
                }
            }
        }
        //频率鼠标滚轮事件
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Repeats Fre_KeyUp's logic on every wheel event, including the HP floor.
            TextBox fre = (TextBox)sender;
            DependencyObject eq = VisualTreeHelper.GetParent(fre);
            DependencyObject eqs = VisualTreeHelper.GetParent(eq);
            ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eq, "EQ_Type");
            double Hz_frequency;
            if (!double.TryParse(fre.Text, out Hz_frequency))
            {
                return;
            }
            int x = Convert.ToInt32(eq_type.Tag);
            //获取当前模式
            Byte mode;
            if (x == 0)
            {
                //获取当前模式
                mode = (Byte)Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                //测试1.6以前都不发送40，小于40没有下限
                if (Uesr.IsMIDARA_Software())
                {
                    if (mode != 0 && Hz_frequency < 40)
                    {
                        Hz_frequency = 40;
                        fre.Text = Hz_frequency.ToString();
                    }
                }
                else
                {
                    if (mode != 0 && Hz_frequency < 120)
                    {
                        Hz_frequency = 120;
                        fre.Text = Hz_frequency.ToString();
                    }
                }
            }
            EqMath_H.EQ_duan_list[x].EQduan_Hz = (int)(EqMath_H.HzForX(Hz_frequency));
            Canvas.SetLeft(thumbs_H[x], EqMath_H.HzForX(Hz_frequency) - thumbs_H[x].ActualWidth / 2);
            EqMath_H.setPloyLine_one(x);
            EqMath_H.setPloyLine(7);
            sh.Function_code = 0x20;
            sh.Segment = (byte)x;
            sh.Status_code = 0x01;
            Struct_test.freq_data freq = new Struct_test.freq_data();
            freq.freq_datas = (float)Hz_frequency;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, freq.freq_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, freq.freq_datas);
            }
        }
        //Q值文本框鼠标变化事件
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Repeats Q_KeyUp's logic on every wheel event, with the same Q_flag gate.
            TextBox Q = (TextBox)sender;
            DependencyObject eq = VisualTreeHelper.GetParent(Q);
            ComboBox eq_type = EqMath_H.GetChildObject<ComboBox>(eq, "EQ_Type");
            double Q_double = 0;
            if (double.TryParse(Q.Text, out Q_double) == true)
            {
                if (QuanJu.Q_flag == 0)
                {
                    int x = Convert.ToInt32(eq_type.Tag);
                    EqMath_H.EQ_duan_list[x].EQduan_Q = Q_double;
                    EqMath_H.setPloyLine_one(x);
                    EqMath_H.setPloyLine(7);
                    sh.Function_code = 0x22;
                    sh.Segment = (byte)x;
                    sh.Status_code = 0x01;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    Struct_test.Q_data QData = new Struct_test.Q_data();
                    QData.Q_datas = (float)Q_double;
                    if (sh.Link == 0)
                    {
                        send(sh, QData.Q_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, QData.Q_datas);
                    }
                }
            }
        }
        //滤波器Q值高亮显示事件
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //高亮显示的赋值    
            Slider Val = (Slider)sender;         
            DependencyObject eq = VisualTreeHelper.GetParent(Val);
            // Returns for an unnamed instance before touching the Q box. Otherwise it copies the
            // slider value into the band's Q text and stores it in the list.
            if (this.Name == "")
            {
                return;
            }
            // The child lookups use QuanJu.eq_math's GetChildObject, while the value is written to
            // this instance's EqMath_H.
            TextBox Q = QuanJu.eq_math.GetChildObject<TextBox>(eq, "Q");
            Q.Text = Val.Value + "";
            DependencyObject eqs = VisualTreeHelper.GetParent(Q);
            ComboBox eq_type = QuanJu.eq_math.GetChildObject<ComboBox>(eqs, "EQ_Type");
            double Q_double = 0;
            if (double.TryParse(Q.Text, out Q_double) == true)
            {
                if (QuanJu.Q_flag == 0)
                {
                    int x = Convert.ToInt32(eq_type.Tag);
                    EqMath_H.EQ_duan_list[x].EQduan_Q = Q_double;
                    EqMath_H.setPloyLine_one(x);
                    EqMath_H.setPloyLine(7);
                    sh.Function_code = 0x22;
                    sh.Segment = (byte)x;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data QData = new Struct_test.Q_data();
                    QData.Q_datas = (float)Q_double;
                    // Q from the slider is sent only while QuanJu.onlyone_flag2 or
                    // QuanJu.onlyone_flag is 1. UserControl_SizeChanged sets onlyone_flag2.
                    if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                    {
                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                        if (sh.Link == 0)
                        {
                            send(sh, QData.Q_datas);
                        }
                        else if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, QData.Q_datas);
                        }                        
                    }
                }
            }
        }
        //初始化方法
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Brings the view in line with the current state: channel bypass visuals, the HP and
            // LP type lists for the 24 dB setting, and EQ_duan_list rebuilt from the bands' thumb
            // positions. It then redraws the curve for QuanJu.This_DUAN and the summed curve.
            List<My_EQ> MyEQ = new List<My_EQ>() { this.H.HP, this.H.EQ1, this.H.EQ2, this.H.EQ3, this.H.EQ4, this.H.EQ5, this.H.LP };
            if (this.H.tongdaoBypass.IsChecked == true)
            {
                EqMath_H.LineColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(7);
            }
            else
            {
                EqMath_H.LineColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(7);
            }
            for (int i = 0; i < MyEQ.Count; i++)
            {
                if (i == 0 || i == MyEQ.Count - 1)
                {
                    // When Uesr.IsEQ24dB() is true, the four steepest slopes are removed.
                    // Otherwise they are re-added unless "48dB_L-R" is already present, which
                    // keeps the list from gaining duplicates on repeated loads.
                    if (Uesr.IsEQ24dB())
                    {

                        EqMath_H.My_EQs[i].EQ_Type.Items.Remove("36dB_Bworth");
                        EqMath_H.My_EQs[i].EQ_Type.Items.Remove("48dB_Bworth");
                        EqMath_H.My_EQs[i].EQ_Type.Items.Remove("48dB_Bessel");
                        EqMath_H.My_EQs[i].EQ_Type.Items.Remove("48dB_L-R");

                    }
                    else
                    {
                        if (!EqMath_H.My_EQs[i].EQ_Type.Items.Contains("48dB_L-R"))
                        {
                            EqMath_H.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                            EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                            EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                            EqMath_H.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                        }
                    }
                }
                //给数据赋值
                if (this.canvas1.ActualHeight == 0)
                {
                    // Before layout ActualHeight is 0, so a fixed 219 is subtracted instead of
                    // half the height. For example, thumbtop 201 gives 201 + 15 − 219 = −3.
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs_H[i].Height / 2 - 219);
                }
                else
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                }
                EqMath_H.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs_H[i].Width / 2);
                // Q is copied only when the text parses; otherwise the list keeps its previous Q.
                if (MyEQ[i].Q.Text != "" && double.TryParse(MyEQ[i].Q.Text, out double qValue))
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Q = qValue;
                }
            }
            //防止高级界面中只显示了6阶EQ
            if (QuanJu.This_DUAN > 6)
            {
                // Only indexes 0–6 exist, so a larger QuanJu.This_DUAN is capped at 6 before it is
                // used as an index below.
                QuanJu.This_DUAN = 6;
            }
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.setPloyLine(7);
        }
        //断开旁通事件
        private void CheckBox_Unchecked_H(object sender, RoutedEventArgs e)
        {
            // Handles only the visual side of turning channel bypass off, whether it came from a
            // click or from code. The Tag resource reference is switched, the blue stroke restored
            // and the canvas re-enabled. Nothing is sent here.
            CheckBox bypass = sender as CheckBox;
            bypass.SetResourceReference(CheckBox.TagProperty, "Enable");
            EqMath_H.LineColor= (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H.polyline.Stroke= new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.CH_bypass_OFF(7);
            EqMath_H.setPloyLine(7);
        }
        //旁通事件
        private void CheckBox_Checked_H(object sender, RoutedEventArgs e)
        {
            // The checked counterpart: grey stroke, disabled canvas and curve bypass on. Nothing
            // is sent here either.
            CheckBox bypass = sender as CheckBox;
            bypass.SetResourceReference(CheckBox.TagProperty, "Disable");
            EqMath_H.LineColor= (System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            EqMath_H.polyline.Stroke= new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            EqMath_H.CH_bypass_ON(7);
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.setPloyLine(7);
        }
        //滤波器松开鼠标时事件
        private void Thumb_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Sends the band's final value when the mouse is released, because DragDelta sends
            // only every 11th event. The segment and values come from QuanJu.This_DUAN, which
            // DragDelta sets, while the redraw uses the thumb's own tag.
            Thumb thumb = sender as Thumb;
            int tag = Convert.ToInt32(thumb.Tag.ToString());
            EqMath_H.setPloyLine_one(tag);
            EqMath_H.setPloyLine(7);
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = 0x01;
            float Hz = (float)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz));
            // HP and LP send frequency only (0x20). Middle bands send boost and frequency together
            // (0x21).
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                sh.Function_code = 0x20;
                if (sh.Link == 0)
                {
                    send(sh, Hz);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, Hz);
                }
            }
            else
            {
                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data filter_freq_boost = new Struct_test.filter_freq_and_boost_data();
                filter_freq_boost.f_boost.boost_datas = (float)(EqMath_H.YFordb(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost));
                filter_freq_boost.f_freq.freq_datas = Hz;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, filter_freq_boost);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, filter_freq_boost);
                }
            }
        }
        //发送数据
        private void send(Struct_test.structHeader heder, object obj)
        {
            // Every packet in this class goes through this gate. Sends are dropped until
            // UserControl_SizeChanged has finished once (init_flag 1), and while Delete_Link_Tool
            // holds senddata_flag at 1.
            if (init_flag == 1 && senddata_flag == 0)
            {
                UDP.send(heder, obj);
            }
        }
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows the phase curve when the toggle is checked and hides it otherwise.
            if (XiangWei.IsChecked.Value)
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }
    }
}
