/*
 * Drives a seven-segment equaliser graph for one input channel. The constructor builds one
 * draggable Thumb per segment and binds its canvas position to the matching My_EQ control.
 * Dragging, typing, mouse-wheel, slider, combo box and bypass edits all update
 * eq_math.EQ_duan_list, redraw the curve and pass a header plus payload to send, which reaches
 * UDP.send only after UserControl_SizeChanged has set init_flag. Link_Tool, Fakedata_Link_Tool and
 * Delete_Link_Tool tie a Page_Input_Tongdao_one's ten My_EQ controls to
 * QuanJu.allInput_tongdao_one. Each send sets fields on the one shared header sh first, so the
 * handlers rely on running one at a time on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using System.Threading;
using System.Threading.Tasks;
namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// Page_Input_Tongdao.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Input_Tongdao_5 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Segment count shared by every instance. It sizes eq_math, the thumbs list and every
        /// per-segment loop here. Index 0 is HP and index Allduan-1 (6) is LP, which is why 0 and 6
        /// are special-cased throughout.
        /// </summary>
        public static int Allduan = 7;
        /// <summary>
        /// While 1, send drops every message. Delete_Link_Tool raises it around its value copies so
        /// they are not echoed to the device.
        /// </summary>
        public int senddata_flag;
        /// <summary>
        /// Stays 0 until the end of UserControl_SizeChanged. Until then send drops everything, so
        /// values set during construction and loading are never transmitted.
        /// </summary>
        public int init_flag;
        public int tongdao;
        /// <summary>
        /// When true, frequencies are kept between 150 and 8000 and the bypass controls are hidden
        /// in UserControl_Loaded. The constructor reads it while it still has its initial false.
        /// </summary>
        public Boolean isMIC = false;
        /// <summary>
        /// Last channel-bypass value sent by tongdaoBypass_Click, 1 for checked and 0 for
        /// unchecked.
        /// </summary>
        public byte CH_Bypass = 0x00;
        public Boolean QuanJu_flag = false;
        public Page_Input_Tongdao_5 link_tongdao;
        /// <summary>
        /// Holds the Canvas.Left setter of the last thumb style the constructor built, which is the
        /// LP one.
        /// </summary>
        public Setter testsetter;
        /// <summary>
        /// Throttles sends during a drag. Thumb_DragDelta sends only when this passes 10 and then
        /// resets it, so roughly every eleventh DragDelta event goes out.
        /// </summary>
        private int delayCount = 0;
        /// <summary>
        /// Throttles curve redraws during a drag to every third DragDelta event.
        /// </summary>
        private int numCount = 0;
        /// <summary>
        /// While 1, My_EQ_SelectionChanged returns at once. Delete_Link_Tool raises it around its
        /// SelectedIndex copy.
        /// </summary>
        private int typelinkflag = 0;
        /// <summary>
        /// Grid lines currently on canvas1, kept so the next resize can remove them before
        /// redrawing.
        /// </summary>
        private List<Line> gridLines = new List<Line>();
        public EQ_Math eq_math = new EQ_Math(Allduan);
        public List<Thumb> thumbs = new List<Thumb>();
        /// <summary>
        /// Shared header reused by every handler. Each one overwrites Function_code, Segment,
        /// Status_code and Link before calling send, so values from a previous message carry over
        /// unless reset.
        /// </summary>
        Struct_test.structHeader sh;
        /// <summary>
        /// Debounce flags for Fre_MouseWheel. pulleyStop is re-armed on each HP wheel event, and
        /// pulleySearchStop is false while a PulleyPaging wait is running.
        /// </summary>
        private Boolean pulleyStop = true;
        private Boolean pulleySearchStop = true;
        /// <summary>
        /// Builds the combo box type lists, creates the thumbs and wires every event. Thumbs are
        /// not added to canvas1 here; UserControl_SizeChanged does that.
        /// </summary>
        public Page_Input_Tongdao_5()
        {
            sh.Head = (byte)0x55;
            sh.in_out_flag = 0;
            InitializeComponent();
            this.DataContext = this;
            // Takes the channel number from the control's Name. Index 10, the eleventh character,
            // must be a single digit; for example '3' gives chx 3. A shorter name makes Substring
            // throw, and a non-digit makes byte.Parse throw.
            if (this.Name != "")
            {
                string tongdao = this.Name.Substring(10, 1);//将阅读顺序第十位转化为string
                sh.chx = byte.Parse(tongdao);//将string转为byte
            }
            else
            {
                // An empty Name gives chx 0xfe.
                sh.chx = 0xfe;
            }
            // Fixed canvas size used before layout. Half the height, 226.12, is the vertical
            // centre the thumbs start on and the constant reused in UserControl_Loaded.
            eq_math.canvas_ActualHeight = 452.24;
            eq_math.canvas_ActualWidth = 1107.3;
            //确定每个thumb对应的EQ
            eq_math.My_EQs.Add(HP);
            eq_math.My_EQs.Add(EQ1);
            eq_math.My_EQs.Add(EQ2);
            eq_math.My_EQs.Add(EQ3);
            eq_math.My_EQs.Add(EQ4);
            eq_math.My_EQs.Add(EQ5);
            eq_math.My_EQs.Add(LP);
            // HP and LP (indices 0 and 6) get the eleven slope-type entries. EQ1 to EQ5 get the
            // eleven filter types, so SelectedIndex means a different thing for the end segments.
            // The last four HP/LP entries are the ones UserControl_Loaded may remove or re-add.
            for (int i = 0; i < Allduan; i++)
            {
                eq_math.My_EQs[i].EQ_Type.Items.Clear();
                if (i == 0 || i == 6)
                {
                    eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("18dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                }
                else
                {
                    eq_math.My_EQs[i].EQ_Type.Items.Add("Peaking");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("Low_Shelf");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("High_Shelf");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("All_Pass-1st");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("All_Pass-2nd");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("General_Low");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("General_High");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("Butterworth_Low");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("Butterworth_High");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("Bessel_Low");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("Bessel_High");
                }
            }
            // Creates one 30×30 thumb per segment. Its Tag holds the segment index as text, which
            // is how the handlers map a thumb back to EQ_duan_list.
            for (int i = 0; i < Allduan; i++)
            {
                Thumb t1 = new Thumb();
                t1.Width = 30;
                t1.Height = 30;
                t1.FontSize = 18;
                t1.FontFamily = new FontFamily("Arial");
                thumbs.Add(t1);
                thumbs[i].Tag = i.ToString();
                // HP and LP thumbs start vertically centred: 452.24 / 2 − 15 = 211.12. This style
                // is replaced later in this constructor.
                if (i == 0)
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_HP");
                    Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                }
                else if (i == 6)
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_LP");
                    Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                }
                else
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style");
                }
                // Both handlers read Tag to find the segment. DragDelta streams updates while
                // dragging, and the button-up handler sends the final position.
                thumbs[i].DragDelta += new DragDeltaEventHandler(Thumb_DragDelta);
                thumbs[i].PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonUp);
            }
            // Each combo box's Tag also gets the segment index. The text, wheel, slider and bypass
            // handlers find the combo box next to the control that raised the event and read this
            // Tag.
            for (int i = 0; i < Allduan; i++)
            {
                eq_math.My_EQs[i].EQ_Type.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(My_EQ_SelectionChanged);
                eq_math.My_EQs[i].Fre.KeyUp += new System.Windows.Input.KeyEventHandler(Fre_KeyUp);
                eq_math.My_EQs[i].Boost.KeyUp += new System.Windows.Input.KeyEventHandler(Boost_KeyUp);
                eq_math.My_EQs[i].Q.KeyUp += new System.Windows.Input.KeyEventHandler(Q_KeyUp);
                eq_math.My_EQs[i].Fre.MouseWheel += new MouseWheelEventHandler(Fre_MouseWheel);
                eq_math.My_EQs[i].Boost.MouseWheel += new MouseWheelEventHandler(Boost_MouseWheel);
                eq_math.My_EQs[i].Q.MouseWheel += new MouseWheelEventHandler(Q_MouseWheel);
                eq_math.My_EQs[i].slider_Q.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
                eq_math.My_EQs[i].bypass.Unchecked += new System.Windows.RoutedEventHandler(bypass_Unchecked);
                eq_math.My_EQs[i].bypass.Checked += new System.Windows.RoutedEventHandler(bypass_Checked);
                eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();
            }
            //设置滤波器的thumbleft与thumbtop           
            List<Page.My_EQ> myeqs = new List<Page.My_EQ>();
            // Sets the starting thumbtop and thumbleft on each My_EQ and binds the thumb to them.
            myeqs.Add(HP);
            myeqs.Add(EQ1);
            myeqs.Add(EQ2);
            myeqs.Add(EQ3);
            myeqs.Add(EQ4);
            myeqs.Add(EQ5);
            myeqs.Add(LP);
            int myeqcount = myeqs.Count;
            for (int j = 0; j < myeqcount; j++)
            {
                // Same centred top as above, 211.12, for every segment.
                myeqs[j].thumbtop = eq_math.canvas_ActualHeight / 2 - thumbs[j].Height / 2;
                if (isMIC == true)
                {
                    myeqs[j].thumbleft = eq_math.HzForX(150) - 15 + (eq_math.HzForX(8000) - eq_math.HzForX(150)) / Allduan * j;
                }
                else
                {
                    // Without MIC, thumbs are spread evenly by width: j = 1 gives 1107.3 / 7 ≈
                    // 158.19 and j = 6 gives ≈ 949.11. With MIC, the spread runs from the 150 Hz
                    // to the 8000 Hz position instead.
                    myeqs[j].thumbleft = eq_math.canvas_ActualWidth / 7 * j;
                }
                // Two-way bindings from the thumb's Canvas.Left and Canvas.Top to the My_EQ's
                // thumbleft and thumbtop, so either side can move the other.
                testsetter = new Setter { Property = Canvas.LeftProperty, Value = new Binding("thumbleft") { Source = myeqs[j], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                Setter setter2 = new Setter { Property = Canvas.TopProperty, Value = new Binding("thumbtop") { Source = myeqs[j], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };
                Style style;
                // The new style inherits from the same resource chosen earlier, so HP, LP and the
                // middle segments keep their look while gaining the position bindings.
                if (j == 0)
                {
                    style = new Style { BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style, Setters = { testsetter, setter2 }, TargetType = thumbs[j].GetType() };
                }
                else if (j == 6)
                {
                    style = new Style { BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style, Setters = { testsetter, setter2 }, TargetType = thumbs[j].GetType() };
                }
                else
                {
                    style = new Style { BasedOn = this.FindResource("Thumb_IIR_Style") as Style, Setters = { testsetter, setter2 }, TargetType = thumbs[j].GetType() };
                }
                // Replaces the style set in the previous loop with the bound one.
                thumbs[j].Style = style;
            }
        }

        /// <summary>
        ///  link_tongdao是可对多个通道进行控制的按钮（也就是硬件复制按钮旁边那些）
        /// link_tongdao对应各个通道下方的ui，具体对应哪个tongdao是某个值，比如1-32和33-64;
        /// QuanJu.allInput_tongdao是32个通道对应的全局变量
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Link_Tool(Page.Page_Input_Tongdao_one link_tongdao)
        {
            // Ten My_EQ controls (HP, EQ1–EQ8, LP) of the linked page, paired by index with the
            // same ten on QuanJu.allInput_tongdao_one.
            List<Page.My_EQ> MyEQ = new List<Page.My_EQ>();
            MyEQ.Add(link_tongdao.HP);
            MyEQ.Add(link_tongdao.EQ1);
            MyEQ.Add(link_tongdao.EQ2);
            MyEQ.Add(link_tongdao.EQ3);
            MyEQ.Add(link_tongdao.EQ4);
            MyEQ.Add(link_tongdao.EQ5);
            MyEQ.Add(link_tongdao.EQ6);
            MyEQ.Add(link_tongdao.EQ7);
            MyEQ.Add(link_tongdao.EQ8);
            MyEQ.Add(link_tongdao.LP);
            List<Page.My_EQ> allMyEQ = new List<Page.My_EQ>();
            allMyEQ.Add(QuanJu.allInput_tongdao_one.HP);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ1);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ2);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ3);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ4);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ5);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ6);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ7);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ8);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.LP);
            // For each pair, the linked control is made a two-way binding target of the global
            // one. A change on either page then shows on the other until Delete_Link_Tool clears
            // the bindings.
            for (int i = 0; i < MyEQ.Count; i++)
            {
                // Segment bypass follows the global control immediately, because of the
                // PropertyChanged trigger.
                Binding b1 = new Binding();
                b1.Source = allMyEQ[i];
                b1.Path = new PropertyPath("bypass_IsChecked");
                b1.Mode = BindingMode.TwoWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, b1);
                // Filter type is bound by SelectedIndex. Both lists must have the same entries in
                // the same order for the indices to mean the same type.
                Binding b2 = new Binding();
                b2.Source = allMyEQ[i].EQ_Type;
                b2.Path = new PropertyPath("SelectedIndex");
                b2.Mode = BindingMode.TwoWay;
                MyEQ[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, b2);
                Binding b3 = new Binding();
                b3.Source = allMyEQ[i].Fre;
                b3.Path = new PropertyPath("Text");
                b3.Mode = BindingMode.TwoWay;
                b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Fre.SetBinding(TextBox.TextProperty, b3);
                Binding b4 = new Binding();
                b4.Source = allMyEQ[i].Boost;
                b4.Path = new PropertyPath("Text");
                b4.Mode = BindingMode.TwoWay;
                b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Boost.SetBinding(TextBox.TextProperty, b4);
                Binding b5 = new Binding();
                b5.Source = allMyEQ[i].Q;
                b5.Path = new PropertyPath("Text");
                b5.Mode = BindingMode.TwoWay;
                b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Q.SetBinding(TextBox.TextProperty, b5);
                // The thumb positions are bound too, so the curves of both pages share one
                // geometry.
                Binding b6 = new Binding();
                b6.Source = allMyEQ[i];
                b6.Path = new PropertyPath("thumbleft");
                b6.Mode = BindingMode.TwoWay;
                b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbleftProperty, b6);
                Binding b7 = new Binding();
                b7.Source = allMyEQ[i];
                b7.Path = new PropertyPath("thumbtop");
                b7.Mode = BindingMode.TwoWay;
                b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbtopProperty, b7);
                // The channel bypass toggle is bound once per loop pass. Each pass sets the same
                // binding again.
                Binding b8 = new Binding();
                b8.Source = QuanJu.allInput_tongdao_one.tongdaoBypass;
                b8.Path = new PropertyPath("IsChecked");
                b8.Mode = BindingMode.TwoWay;
                b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link_tongdao.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, b8);

                // This page has only seven segments, so only the first seven global entries feed
                // this instance's EQ_duan_list. Boost is the pixel offset of the thumb centre from
                // the canvas centre, and Hz is the thumb centre x.
                if (i < Allduan)
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)((double)allMyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                    eq_math.EQ_duan_list[i].EQduan_Hz = (int)((double)allMyEQ[i].thumbleft + thumbs[i].Width / 2);
                }
            }
        }
        /// <summary>
        /// 虽然send设置了往全局变量发送数据，但是link_tongdao的tonaodaoBypass这些都要加载才会运行到，所以要增加init方法
        /// 
        /// QuanJu.allinput里面应该是存储着小数点后两位的数
        /// num表示的是交互的第几组数据
        ///如果打开的第一个通道是motro通道（1-8），而目前是MIC（9-32）那么畫布屬性是0.主要是這個情況需要特殊處理
        /// support主主板用
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Fakedata_Link_Tool(Page.Page_Input_Tongdao_one link_tongdao, int num)
        {
           
            // Copies the linked page's values into QuanJu.allInput_tongdao_one. The num argument
            // selects the QuanJu.input_Data record to use.
            List<Page.My_EQ> MyEQ = new List<Page.My_EQ>();
            MyEQ.Add(link_tongdao.HP);
            MyEQ.Add(link_tongdao.EQ1);
            MyEQ.Add(link_tongdao.EQ2);
            MyEQ.Add(link_tongdao.EQ3);
            MyEQ.Add(link_tongdao.EQ4);
            MyEQ.Add(link_tongdao.EQ5);
            MyEQ.Add(link_tongdao.EQ6);
            MyEQ.Add(link_tongdao.EQ7);
            MyEQ.Add(link_tongdao.EQ8);
            MyEQ.Add(link_tongdao.LP);
            List<Page.My_EQ> allMyEQ = new List<Page.My_EQ>();
            allMyEQ.Add(QuanJu.allInput_tongdao_one.HP);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ1);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ2);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ3);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ4);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ5);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ6);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ7);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ8);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.LP);


            // A zero canvas height means this page has not been laid out. In that case the copied
            // values are replaced by those from QuanJu.input_Data[num], converted through eq_math.
            // Otherwise positions are derived from the linked page's thumbs.
            if (canvas1.ActualHeight == 0)
            {
                // The first seven assignments copy the linked page's values. The later ones in the
                // same pass then overwrite the text, position and bypass fields with the
                // input_Data values.
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;
                    // dBForY and HzForX turn the stored dB and Hz values into pixel offsets, the
                    // same units Thumb_DragDelta stores.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas);
                    // Q is rounded to two decimals, for example 0.7071 becomes 0.71.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round((double)QuanJu.input_Data[num].input[i].f_Q.Q_datas, 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                    // Channel bypass is on only when bypass_datas equals 1. Any other value
                    // unchecks it.
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = (QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1) ? true : false;
                    allMyEQ[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();
                    allMyEQ[i].Fre.Text = ((int)QuanJu.input_Data[num].input[i].f_freq.freq_datas).ToString();
                    allMyEQ[i].Q.Text = (QuanJu.input_Data[num].input[i].f_Q.Q_datas).ToString();

                    // A negative stored type means the segment is bypassed. −t − 1 recovers the
                    // index, so −3 becomes 2. This mirrors the encoding used by
                    // My_EQ_SelectionChanged and bypass_Checked.
                    if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)
                    {
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas * -1 - 1;
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;

                    }
                    else
                    {
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = (int)QuanJu.input_Data[num].input[i].f_Type.type_datas;
                    }
                    // Thumb left is the frequency's x minus half the first thumb's width (15). Top
                    // is the boost offset, minus 15, plus the fixed centre 226.12, because the
                    // real canvas height is 0 here.
                    allMyEQ[i].thumbleft = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas) - thumbs[0].Width / 2;
                    allMyEQ[i].thumbtop = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[0].Height / 2 + eq_math.canvas_ActualHeight / 2;
                }
            }
            else
            {
                // Laid-out case: copies the linked page's values and derives the global segment
                // data from its thumb positions, using this page's real canvas height.
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;
                    // Boost is the thumb centre's offset from the canvas centre. For example, a
                    // top of 111.12 on a 452.24-high canvas gives 111.12 + 15 − 226.12 = −100.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = (int)((double)MyEQ[i].thumbtop + thumbs[0].Height / 2 - canvas1.ActualHeight / 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = (int)((double)MyEQ[i].thumbleft + thumbs[0].Width / 2);
                }

            }
        }


        /// <summary>
        /// Unlinks a page that Link_Tool bound. Each property keeps the value it showed, and
        /// nothing is sent while this runs.
        /// </summary>
        public void Delete_Link_Tool(Page.Page_Input_Tongdao_one link_tongdao)
        {
            List<Page.My_EQ> MyEQ = new List<Page.My_EQ>();
            MyEQ.Add(link_tongdao.HP);
            MyEQ.Add(link_tongdao.EQ1);
            MyEQ.Add(link_tongdao.EQ2);
            MyEQ.Add(link_tongdao.EQ3);
            MyEQ.Add(link_tongdao.EQ4);
            MyEQ.Add(link_tongdao.EQ5);
            MyEQ.Add(link_tongdao.EQ6);
            MyEQ.Add(link_tongdao.EQ7);
            MyEQ.Add(link_tongdao.EQ8);
            MyEQ.Add(link_tongdao.LP);
            List<Page.My_EQ> allMyEQ = new List<Page.My_EQ>();
            allMyEQ.Add(QuanJu.allInput_tongdao_one.HP);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ1);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ2);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ3);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ4);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ5);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ6);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ7);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.EQ8);
            allMyEQ.Add(QuanJu.allInput_tongdao_one.LP);
            // Runs later on the dispatcher, so the unlinking happens after the current event
            // finishes rather than inside it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Blocks send for the whole copy, so the value changes below do not reach UDP.
                senddata_flag = 1;
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    // ClearBinding returns a property to its non-bound value. Copying the global
                    // value right after keeps what was on screen instead of letting it jump back.
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    // Raised only around the SelectedIndex copy, so My_EQ_SelectionChanged in this
                    // class returns early for that change.
                    typelinkflag = 1;
                    BindingOperations.ClearBinding(MyEQ[i].EQ_Type, Selector.SelectedIndexProperty);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;
                    BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                    // The channel bypass is unbound and copied on every pass. Only the first pass
                    // changes anything.
                    BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;
                }
                // Sending is enabled again once all ten segments are copied.
                senddata_flag = 0;
            }));
        }
        /// <summary>
        /// Moves a thumb within limits, updates the segment, streams throttled updates to the
        /// device and refreshes the text boxes and curve. HP and LP move only horizontally; other
        /// segments move vertically only for types 0–2.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            /// <summary>
            /// pc指令设置小键盘通道：给32个通道的ui发送信使，比如现在在观察通道5，而通道4的P.EQ1-3会改变，观察通道5的那个滤波器的thumb不会动但是切换观察通道4的滤波器还会变
            /// QuanJu.This_TONGDAO:全局的通道数1-42（HP多一位为42）
            /// getCHOutput:一个32通道图的函数
            /// 通过tag来获取ui对应的通道，然后比较全局的通道有没有对上，对上了就改变ui，对不上只改变QuanJu.data.input保存的数据，这组数据只能直接发送过去，通过dsp串口应答来获取数据
            /// 
            /// </summary>
            var thumb = (Thumb)sender;
            // Nonzero CPCR for the current QuanJu.This_TONGDAO puts a lower limit of 120 Hz on the
            // HP thumb and on the HP frequency sent.
            byte support = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
            // Brings the dragged thumb above every other canvas child by giving it the highest
            // ZIndex plus one. If it is the only child, its ZIndex is left as it is.
            var parent = thumb.Parent as Canvas;
            if (parent != null)
            {
                var otherChildren = parent.Children.OfType<UIElement>().Where(x => x != sender);
                if (otherChildren.Count() > 0)
                {
                    var maxzIndex = otherChildren.Select(x => Panel.GetZIndex(x)).Max();
                    Panel.SetZIndex(thumb, maxzIndex + 1);
                }
            }
            // Proposed new position: the current canvas position plus the drag delta.
            var top = Canvas.GetTop(thumb) + e.VerticalChange;
            var left = Canvas.GetLeft(thumb) + e.HorizontalChange;
            // With a 30 px thumb, top is kept between −15 and canvas height − 15, so the thumb
            // centre stays between the canvas top and bottom edges. On a 452.24 canvas the range
            // is −15 to 437.24.
            if (top <= (-15))
            {
                top = (-15);
            }
            if (top >= (canvas1.ActualHeight - (thumb.ActualHeight / 2)))
            {
                top = (canvas1.ActualHeight - (thumb.ActualHeight / 2));
            }
            // Left lower limit: for HP with nonzero support the thumb is pushed to one pixel right
            // of the 120 Hz position; with MIC it stops at the 150 Hz position; otherwise it stops
            // at −15, the centre on the left edge.
            if (support != 0 && thumb.Tag.ToString() == "0")
            {
                if (left <= eq_math.HzForX(120) - 15)
                {
                    left = eq_math.HzForX(120) - 14;
                }
            }
            else if (isMIC == true)
            {
                if (left <= eq_math.HzForX(150) - 15)
                {
                    left = eq_math.HzForX(150) - 15;
                }
            }
            else
            {
                if (left <= (-15))
                {
                    left = (-15);
                }
            }
            // Left upper limit: with MIC the 8000 Hz position; otherwise the canvas width minus
            // half the thumb, the centre on the right edge.
            if (isMIC == true)
            {
                if (left >= eq_math.HzForX(8000) - 15)
                {
                    left = eq_math.HzForX(8000) - 15;
                }
            }
            else
            {
                if (left >= (canvas1.ActualWidth - (thumb.ActualWidth / 2)))
                {
                    left = (canvas1.ActualWidth - (thumb.ActualWidth / 2));
                }
            }
            // Segment index from the thumb Tag. It is written into the header and into
            // QuanJu.This_DUAN, which Thumb_PreviewMouseLeftButtonUp later reads.
            int num = Convert.ToInt32(thumb.Tag.ToString());
            sh.Segment = (byte)num;
            QuanJu.This_DUAN = (sbyte)num;
            sh.Status_code = 0x01;
            // Counts drag events for the send throttle.
            delayCount++;
            // HP and LP are pinned to the vertical centre and send frequency only, with
            // Function_code 0x20.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
            {
                Canvas.SetTop(thumb, (canvas1.ActualHeight / 2) - (thumb.Height / 2));
                sh.Function_code = 0x20;
                Struct_test.freq_data fre = new Struct_test.freq_data();
                // The frequency comes from EQ_duan_list, which is updated only after this block.
                // The value sent is therefore the position stored by the previous event.
                fre.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz);
                // With nonzero support, the HP frequency sent never drops below 120.
                if (thumb.Tag.ToString() == "0" && support != 0)//决定low cut是否用于支援模式
                {
                    if (fre.freq_datas < 120)
                    {
                        fre.freq_datas = 120;
                    }
                }
                // Link rule used by every send in this file: Link 0 means send; otherwise send
                // only when this page's chx is the current QuanJu.This_TONGDAO.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                // Sends on every eleventh event, when the count reaches 11, and resets the count.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, fre);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, fre);
                    }
                }
            }
            else
            {
                // Only types 0–2 (Peaking, Low_Shelf, High_Shelf) follow the vertical drag. Other
                // types are held at the centre, which gives a boost offset of 0.
                if (eq_math.My_EQs[num].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[num].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thumb, top);
                }
                else
                {
                    Canvas.SetTop(thumb, (canvas1.ActualHeight / 2) - (thumb.Height / 2));
                }
                // Middle segments send frequency and boost together with Function_code 0x21, using
                // the same throttle and link rule as above.
                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data filter_And_Boost = new Struct_test.filter_freq_and_boost_data();
                filter_And_Boost.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost);
                filter_And_Boost.f_freq.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, filter_And_Boost);
                    }
                    else if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, filter_And_Boost);
                    }
                }
            }
            // Left is applied after the sends, and EQ_duan_list is then rebuilt from the thumb's
            // actual position.
            Canvas.SetLeft(thumb, left);
            // Boost is stored as the centre offset in pixels, negative above the canvas middle,
            // and Hz as the thumb centre x. YFordb and XForHZ convert them back for the text
            // boxes.
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = Canvas.GetLeft(thumb) + thumb.Width / 2;
            // With MIC, the frequency text is capped at 8000. Otherwise the whole-number Hz is
            // shown.
            if (isMIC == true)
            {
                if (eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz) > 8000)
                {
                    eq_math.My_EQs[num].Fre.Text = "8000";
                }
                else
                {
                    eq_math.My_EQs[num].Fre.Text = ((int)(eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz))).ToString();
                }
            }
            else
            {
                eq_math.My_EQs[num].Fre.Text = ((int)(eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz))).ToString();
            }
            // Boost text is kept within ±24. Inside that range the converted value is shown
            // unrounded.
            if (eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost) > 24)
            {
                eq_math.My_EQs[num].Boost.Text = "24";
            }
            else if (eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost) < -24)
            {
                eq_math.My_EQs[num].Boost.Text = "-24";
            }
            else
            {
                eq_math.My_EQs[num].Boost.Text = (eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost)).ToString();
            }
            // Redraws this segment's curve and the combined curve on every third event. The final
            // position is redrawn by Thumb_PreviewMouseLeftButtonUp.
            numCount++;
            if (numCount > 2)
            {
                numCount = 0;
                eq_math.setPloyLine_one(num);
                eq_math.setPloyLine(Allduan);
            }
        }
        /// <summary>
        /// Rebuilds the grid for the new size, recomputes segment data from the thumb positions and
        /// puts the curve and thumbs on top. Setting init_flag at the end is what enables sending.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // HP and LP never show Boost or Q boxes.
            HP.Boost.Visibility = Visibility.Collapsed;
            HP.Q.Visibility = Visibility.Collapsed;
            LP.Boost.Visibility = Visibility.Collapsed;
            LP.Q.Visibility = Visibility.Collapsed;
            // Removes the previous grid so lines do not pile up across resizes.
            foreach (Line oldLine in gridLines)
            {
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            // Nine horizontal lines at eighths of the height, i = 0 to 8, so the top and bottom
            // edges are included.
            for (int i = 0; i < 9; i++)//画横线
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = 0;
                l.Y1 = canvas1.ActualHeight / 8 * i;
                l.X2 = canvas1.ActualWidth;
                l.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Remove(l);
                canvas1.Children.Add(l);
                gridLines.Add(l);
            }
            // 28 vertical lines at these frequencies, placed with HzForX. The loop count must
            // match the array length.
            double[] a = new double[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500,
                                        600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000};
            for (int i = 0; i < 28; i++)//画竖线
            {
                Line l = new Line();
                l.Stroke = Brushes.Gray;
                l.X1 = eq_math.HzForX(a[i]);
                l.Y1 = 0;
                l.X2 = eq_math.HzForX(a[i]);
                l.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(l);
                canvas1.Children.Add(l);
                gridLines.Add(l);
            }
            // Uses the fixed eq_math.canvas_ActualHeight (452.24), not canvas1's real height, when
            // turning thumb tops into boost offsets.
            for (int i = 0; i < Allduan; i++)
            {
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)(Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - eq_math.canvas_ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(Canvas.GetLeft(thumbs[i]) + thumbs[i].Width / 2);
            }
            // Sets the header fields only; nothing is sent here. chx is taken from
            // QuanJu.This_TONGDAO, so later messages from this page carry that channel.
            sh.Function_code = 0x1b;//通道总复位
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Segment = 0;
            sh.Status_code = 0x02;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            // Setting QuanJu.onlyone_flag to 1 allows Slider_ValueChanged to send.
            QuanJu.onlyone_flag = 1;
            // Sets each combo box back to its stored type. With init_flag still 0, any messages
            // My_EQ_SelectionChanged builds are dropped by send.
            for (int i = 0; i < Allduan; i++)
            {
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
            }
            // Redraws all segments after the type reset.
            eq_math.setPloyLine(Allduan);//通道总复位后调用一次id值变化事件
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            eq_math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            canvas1.SnapsToDevicePixels = true;
            // Children added later draw above earlier ones at equal ZIndex. Removing and re-adding
            // the curves and then the thumbs keeps them above the grid just drawn. Remove does
            // nothing the first time, when they are not yet children.
            canvas1.Children.Remove(eq_math.path);
            canvas1.Children.Add(eq_math.path);
            canvas1.Children.Remove(eq_math.polyline);
            canvas1.Children.Add(eq_math.polyline);
            canvas1.Children.Remove(eq_math.polyline_XiangWei);
            canvas1.Children.Add(eq_math.polyline_XiangWei);
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
            // Thumbs go in last so they stay clickable above the curves.
            for (int i = 0; i < Allduan; i++)
            {
                canvas1.Children.Remove(thumbs[i]);
                canvas1.Children.Add(thumbs[i]);
            }
            // From here on, send may pass messages to UDP.
            init_flag = 1;//代表此时不再需要反馈数据
        }
        /// <summary>
        /// Restores bypass state and type index from EQ_duan_list. A stored negative type is
        /// decoded as −t − 1 with bypass checked, for example −1 becomes type 0, bypassed. A
        /// non-negative type is shown as it is, unbypassed.
        /// </summary>
        public void Init_Type()
        {
            for (int i = 0; i < Allduan; i++)
            {
                if (eq_math.EQ_duan_list[i].EQduan_type < 0)
                {
                    eq_math.EQ_duan_list[i].EQduan_type = eq_math.EQ_duan_list[i].EQduan_type * -1 - 1;
                    eq_math.My_EQs[i].bypass_IsChecked = true;
                    eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
                }
                else
                {
                    eq_math.My_EQs[i].bypass_IsChecked = false;
                    eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
                }
            }
        }
        /// <summary>
        /// Handles a new filter type for a segment: enables or disables the thumb and boxes to fit
        /// the type, recentres the thumb where boost does not apply, redraws and sends the type
        /// followed by the boost.
        /// </summary>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // Ignores a cleared selection (−1) and the copy made by Delete_Link_Tool.
            if (comboBox.SelectedIndex < 0 || typelinkflag == 1)
            {
                return;
            }
            // The stored type is the plain index; bypass is encoded only in the message sent
            // below.
            eq_math.EQ_duan_list[Convert.ToInt32(comboBox.Tag.ToString())].EQduan_type = comboBox.SelectedIndex;
            int index = Convert.ToInt32(comboBox.Tag.ToString());
            // Reads the frequency back from the thumb's current x, so the text and the message
            // match where the thumb sits.
            eq_math.EQ_duan_list[index].EQduan_Hz = (int)((double)Canvas.GetLeft(thumbs[index]) + thumbs[index].Width / 2);
            // HP and LP skip the enable/disable rules; their boost and Q boxes are hidden anyway.
            if (comboBox.Tag.ToString() != "0" && comboBox.Tag.ToString() != "6")
            {
                eq_math.My_EQs[index].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[index].EQduan_Hz), 0)).ToString();
                // A bypassed segment's thumb is disabled, so it cannot be dragged.
                if (eq_math.My_EQs[index].bypass.IsChecked == true)
                {
                    thumbs[index].IsEnabled = false;
                }
                else
                {
                    // In the middle-segment list, indices 0–2 are Peaking, Low_Shelf and
                    // High_Shelf, 3 is All_Pass-1st, and 4–6 are All_Pass-2nd, General_Low and
                    // General_High.
                    if (eq_math.My_EQs[index].EQ_Type.SelectedIndex < 7 && eq_math.My_EQs[index].EQ_Type.SelectedIndex >= 0)//offset0-6;
                    {
                        // Boost types: every control is enabled and the boost text is taken from
                        // the thumb height.
                        if (eq_math.My_EQs[index].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[index].EQ_Type.SelectedIndex >= 0)//offset0-2;
                        {
                            thumbs[index].IsEnabled = true;
                            eq_math.My_EQs[index].Fre.IsEnabled = true;
                            eq_math.My_EQs[index].Q.IsEnabled = true;
                            eq_math.My_EQs[index].Boost.IsEnabled = true;
                            eq_math.My_EQs[index].Boost.Text = (eq_math.YFordb(eq_math.EQ_duan_list[index].EQduan_Boost)).ToString();
                        }
                        else if (eq_math.My_EQs[index].EQ_Type.SelectedIndex == 3)//offset3;
                        {
                            // Index 3 disables Q and Boost, centres the thumb and shows boost 0.
                            thumbs[index].IsEnabled = true;
                            eq_math.My_EQs[index].Fre.IsEnabled = true;
                            eq_math.My_EQs[index].Q.IsEnabled = false;
                            eq_math.My_EQs[index].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs[index], (canvas1.ActualHeight / 2) - (thumbs[index].Height / 2));
                            eq_math.My_EQs[index].Boost.Text = "0";
                        }
                        else
                        {
                            // Indices 4–6 keep Q but not Boost. The thumb is centred so the boost
                            // recomputed below is 0.
                            thumbs[index].IsEnabled = true;
                            eq_math.My_EQs[index].Fre.IsEnabled = true;
                            eq_math.My_EQs[index].Q.IsEnabled = true;
                            eq_math.My_EQs[index].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs[index], (canvas1.ActualHeight / 2) - (thumbs[index].Height / 2));
                            eq_math.My_EQs[index].Boost.Text = "0";
                        }
                        eq_math.My_EQs[index].Q.Text = eq_math.EQ_duan_list[index].EQduan_Q.ToString();
                    }
                    else
                    {
                        // Indices 7 and above (Butterworth, Bessel) disable Q and Boost and centre
                        // the thumb.
                        thumbs[index].IsEnabled = true;
                        eq_math.My_EQs[index].Fre.IsEnabled = true;
                        eq_math.My_EQs[index].Q.IsEnabled = false;
                        eq_math.My_EQs[index].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs[index], (canvas1.ActualHeight / 2) - (thumbs[index].Height / 2));
                        eq_math.My_EQs[index].Boost.Text = "0";
                    }
                }
            }
            // Boost is recomputed after any recentring, so a centred thumb sends an offset of 0.
            eq_math.EQ_duan_list[index].EQduan_Boost = (int)((double)Canvas.GetTop(thumbs[index]) + thumbs[index].Height / 2 - canvas1.ActualHeight / 2);
            eq_math.My_EQs[index].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[index].EQduan_Hz), 0)).ToString();
            eq_math.setPloyLine_one(index);
            eq_math.setPloyLine(Allduan);
            // Sends the type (0x1e) then the boost (0x1f) for this segment, both under the link
            // rule.
            sh.Function_code = 0x1e;
            sh.Segment = (byte)index;
            sh.Status_code = 0x01;
            Struct_test.type_data TYPE_DATA = new Struct_test.type_data();
            // A bypassed segment's type goes out as −index − 1, so 0 becomes −1 and 2 becomes −3.
            // Init_Type and Fakedata_Link_Tool reverse this.
            if (eq_math.My_EQs[index].bypass.IsChecked == false)
            {
                TYPE_DATA.type_datas = ((sbyte)comboBox.SelectedIndex);
            }
            else
            {
                TYPE_DATA.type_datas = ((sbyte)(comboBox.SelectedIndex * (-1) - 1));
            }
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, TYPE_DATA);
                sh.Function_code = 0x1f;
                Struct_test.boost_data bood_DATA = new Struct_test.boost_data();
                bood_DATA.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[index].EQduan_Boost);
                send(sh, bood_DATA);
            }
            else
            {
                if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, TYPE_DATA);
                    sh.Function_code = 0x1f;
                    Struct_test.boost_data bood_DATA = new Struct_test.boost_data();
                    bood_DATA.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[index].EQduan_Boost);
                    send(sh, bood_DATA);
                }
            }
        }
        /// <summary>
        /// Re-enables the segment's thumb and resends its type as the plain index, which the device
        /// reads as not bypassed.
        /// </summary>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox1 = (CheckBox)sender;
            // Finds the segment through the combo box named EQ_Type under the checkbox's visual
            // parent and reads the index from its Tag.
            DependencyObject objParent = VisualTreeHelper.GetParent(checkBox1);//获取checkbox父类
            ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
            int index = Convert.ToInt32(com.Tag);
            thumbs[index].IsEnabled = true;
            sh.Function_code = 0x1e;
            sh.Segment = (byte)index;
            sh.Status_code = 0x01;
            Struct_test.type_data TYPE_DATA = new Struct_test.type_data();
            TYPE_DATA.type_datas = ((sbyte)com.SelectedIndex);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, TYPE_DATA);
            }
            else
            {
                if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, TYPE_DATA);
                }
            }
            eq_math.setPloyLine_one(index);
            eq_math.setPloyLine(Allduan);
        }
        /// <summary>
        /// Disables the segment's thumb and resends its type encoded as −index − 1, which marks it
        /// bypassed.
        /// </summary>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox1 = (CheckBox)sender;
            DependencyObject objParent = VisualTreeHelper.GetParent(checkBox1);//获取checkbox父类
            ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
            int index = Convert.ToInt32(com.Tag);
            thumbs[index].IsEnabled = false;
            sh.Function_code = 0x1e;
            sh.Segment = (byte)index;
            sh.Status_code = 0x01;
            Struct_test.type_data TYPE_DATA = new Struct_test.type_data();
            TYPE_DATA.type_datas = ((sbyte)(com.SelectedIndex * (-1) - 1));
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, TYPE_DATA);
            }
            else
            {
                if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, TYPE_DATA);
                }
            }
            eq_math.setPloyLine_one(index);
            eq_math.setPloyLine(Allduan);
        }
        /// <summary>
        /// On Enter, applies a typed frequency: moves the thumb, redraws, sends it and, for HP,
        /// updates the channel's HP frequency.
        /// </summary>
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox1 = (TextBox)sender;
                DependencyObject objParent = VisualTreeHelper.GetParent(textBox1);//获取textbox父类
                ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
                float F;
                // Text that is not a number is ignored and left in the box.
                if (!float.TryParse(textBox1.Text, out F))
                {
                    return;
                }
                int index = Convert.ToInt32(com.Tag);
                // The 150–8000 limits apply only with MIC. Without MIC any parsed value is used as
                // it is.
                if (isMIC == true)
                {
                    if (F < 150)
                    {
                        F = 150;
                    }
                    else if (F > 8000)
                    {
                        F = 8000;
                    }
                }
                textBox1.Text = F.ToString();
                // The thumb is placed with its centre on the frequency's x, using the thumb's
                // actual rendered width.
                eq_math.EQ_duan_list[index].EQduan_Hz = (int)eq_math.HzForX(F);
                Canvas.SetLeft(thumbs[index], eq_math.HzForX(F) - thumbs[index].ActualWidth / 2);
                eq_math.setPloyLine_one(index);
                eq_math.setPloyLine(Allduan);
                sh.Function_code = 0x20;
                sh.Segment = (byte)index;
                sh.Status_code = 0x01;
                Struct_test.freq_data fre = new Struct_test.freq_data();
                fre.freq_datas = F;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    // Sends the float itself, not the freq_data struct, under Function_code 0x20.
                    send(sh, fre.freq_datas);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, fre.freq_datas);
                    }
                }
                // For HP, records the frequency on the channel's input and runs getCH_RMS_Auto at
                // once. The wheel handler waits for the wheel to stop before doing this.
                if (index == 0)
                {
                    Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = F;
                    Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
                }
            }
        }
        /// <summary>
        /// On Enter, applies a typed boost in dB: moves the thumb and sends the value with
        /// Function_code 0x1f.
        /// </summary>
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox1 = (TextBox)sender;
                DependencyObject objParent = VisualTreeHelper.GetParent(textBox1);//获取textbox父类
                ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
                Double B = 0;
                // Nothing happens unless the text parses and QuanJu.Boost_flag is 0.
                if (Double.TryParse(textBox1.Text, out B) && QuanJu.Boost_flag == 0)
                {
                    int index = Convert.ToInt32(com.Tag);
                    eq_math.EQ_duan_list[index].EQduan_Boost = (int)eq_math.dBForY(B);
                    // The thumb centre is set to the canvas centre plus the dB value's pixel
                    // offset.
                    Canvas.SetTop(thumbs[index], canvas1.ActualHeight / 2 + eq_math.dBForY(B) - thumbs[index].ActualHeight / 2);
                    eq_math.setPloyLine_one(index);
                    eq_math.setPloyLine(Allduan);
                    sh.Function_code = (0x1f);
                    sh.Segment = (byte)index;
                    sh.Status_code = (0x01);
                    Struct_test.boost_data boost = new Struct_test.boost_data();
                    boost.boost_datas = (float)B;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, boost.boost_datas);
                    }
                    else
                    {
                        if (this.sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, boost.boost_datas);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On Enter, stores and sends a typed Q value with Function_code 0x22. The thumb does not
        /// move. Nothing happens unless the text parses and QuanJu.Q_flag is 0.
        /// </summary>
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox1 = (TextBox)sender;
                DependencyObject objParent = VisualTreeHelper.GetParent(textBox1);//获取textbox父类
                ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
                Double Q = 0;
                if (Double.TryParse(textBox1.Text, out Q) && QuanJu.Q_flag == 0)
                {
                    int index = Convert.ToInt32(com.Tag);
                    eq_math.EQ_duan_list[index].EQduan_Q = (Q);
                    eq_math.setPloyLine_one(index);
                    eq_math.setPloyLine(Allduan);
                    sh.Function_code = (0x22);
                    sh.Segment = (byte)index;
                    sh.Status_code = (0x01);
                    Struct_test.Q_data q_data = new Struct_test.Q_data();
                    q_data.Q_datas = (float)Q;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, q_data.Q_datas);
                    }
                    else
                    {
                        if (this.sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, q_data.Q_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks for confirmation, then sends Function_code 0x23 with reset_datas 1 under the link
        /// rule. No local values are changed here.
        /// </summary>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // The prompt text is the "tip_to_reset" entry of the first merged resource dictionary,
            // so that dictionary must define it.
            ResourceDictionary rd = Application.Current.Resources.MergedDictionaries[0];
            string dictionaryReset = (string)rd["tip_to_reset"];
            if (MainWindow.Show_isokWindow(dictionaryReset) == false)
            {
                return;
            }
            sh.Function_code = 0x23;
            sh.Segment = 0;
            sh.Status_code = 0;
            Struct_test.CH_reset_data reset = new Struct_test.CH_reset_data();
            reset.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, reset.reset_datas);
            }
            else
            {
                if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, reset.reset_datas);
                }
            }
        }
        /// <summary>
        /// Switches the whole channel's bypass. It greys or restores the curve colour, locks or
        /// unlocks the canvas, applies CH_bypass_ON or CH_bypass_OFF, and sends 1 or 0 with
        /// Function_code 0x24.
        /// </summary>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox1 = (CheckBox)sender;
            sh.Function_code = 0x24;
            sh.Segment = 0;
            sh.Status_code = 1;
            Struct_test.CH_bypass_data bypass = new Struct_test.CH_bypass_data();
            if (checkBox1.IsChecked == true)
            {
                bypass.bypass_datas = 1;
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(Allduan);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypass.bypass_datas);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, bypass.bypass_datas);
                    }
                }
            }
            else
            {
                bypass.bypass_datas = 0;
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(Allduan);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, bypass.bypass_datas);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, bypass.bypass_datas);
                    }
                }
            }
            // Kept for other code to read the last channel-bypass value.
            CH_Bypass = bypass.bypass_datas;
        }
        /// <summary>
        /// Re-reads the boost text when the wheel turns over the box and applies it like
        /// Boost_KeyUp. This handler does not step the value itself.
        /// </summary>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox1 = (TextBox)sender;
            DependencyObject objParent = VisualTreeHelper.GetParent(textBox1);//获取textbox父类
            ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
            Double B = 0;
            if (Double.TryParse(textBox1.Text, out B) && QuanJu.Boost_flag == 0)
            {
                int index = Convert.ToInt32(com.Tag);
                eq_math.EQ_duan_list[index].EQduan_Boost = (int)eq_math.dBForY(B);
                Canvas.SetTop(thumbs[index], canvas1.ActualHeight / 2 + eq_math.dBForY(B) - thumbs[index].ActualHeight / 2);
                eq_math.setPloyLine_one(index);
                eq_math.setPloyLine(Allduan);
                sh.Function_code = (0x1f);
                sh.Segment = (byte)index;
                sh.Status_code = (0x01);
                Struct_test.boost_data boost = new Struct_test.boost_data();
                boost.boost_datas = (float)B;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, boost.boost_datas);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, boost.boost_datas);
                    }
                }
            }
        }
        /// <summary>
        /// Re-reads and applies the frequency text like Fre_KeyUp. For HP it delays getCH_RMS_Auto
        /// until the wheel has been still for about 300 ms.
        /// </summary>
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox1 = (TextBox)sender;
            DependencyObject objParent = VisualTreeHelper.GetParent(textBox1);//获取textbox父类
            ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
            float F;
            if (!float.TryParse(textBox1.Text, out F))
            {
                return;
            }
            int index = Convert.ToInt32(com.Tag);
            if (isMIC == true)
            {
                if (F < 150)
                {
                    F = 150;
                }
                else if (F > 8000)
                {
                    F = 8000;
                }
            }
            textBox1.Text = F.ToString();
            eq_math.EQ_duan_list[index].EQduan_Hz = (int)eq_math.HzForX(F);
            Canvas.SetLeft(thumbs[index], eq_math.HzForX(F) - thumbs[index].ActualWidth / 2);
            eq_math.setPloyLine_one(index);
            eq_math.setPloyLine(Allduan);
            sh.Function_code = 0x20;
            sh.Segment = (byte)index;
            sh.Status_code = 0x01;
            Struct_test.freq_data fre = new Struct_test.freq_data();
            fre.freq_datas = F;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, fre.freq_datas);
            }
            else
            {
                if (this.sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, fre.freq_datas);
                }
            }
            // Every HP wheel event re-arms pulleyStop. A new wait starts only when none is
            // running, which pulleySearchStop tracks.
            if (index == 0)
            {
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = F;
                pulleyStop = true;
                if (pulleySearchStop)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
            }
        }

        /// <summary>
        /// Waits on a worker thread until pulleyStop stays false through a whole 300 ms sleep, then
        /// runs getCH_RMS_Auto. For example, events at 0, 100 and 250 ms keep the loop going until
        /// about 600 ms, then it makes one call.
        /// </summary>
        private async void PulleyPaging()
        {
            await Task.Run(() =>
            {
                // Each pass clears the flag and sleeps. A wheel event during the sleep sets the
                // flag again and keeps the loop going.
                while (pulleyStop)
                {
                    pulleyStop = false;
                    Thread.Sleep(300);
                }
            });
            // After the await, execution resumes on the UI context that called it, so the RMS call
            // and the flag reset run on the UI thread.
            Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            pulleySearchStop = true;
        }

        /// <summary>
        /// Re-reads and applies the Q text when the wheel turns over the box, like Q_KeyUp.
        /// </summary>
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textBox1 = (TextBox)sender;
            DependencyObject objParent = VisualTreeHelper.GetParent(textBox1);//获取textbox父类
            ComboBox com = eq_math.GetChildObject<ComboBox>(objParent, "EQ_Type");//寻找父类中的子类为EQ_Type的子类的comboBox的值
            Double Q = 0;
            if (Double.TryParse(textBox1.Text, out Q) && QuanJu.Q_flag == 0)
            {
                int index = Convert.ToInt32(com.Tag);
                eq_math.EQ_duan_list[index].EQduan_Q = (Q);
                eq_math.setPloyLine_one(index);
                eq_math.setPloyLine(Allduan);
                sh.Function_code = (0x22);
                sh.Segment = (byte)index;
                sh.Status_code = (0x01);
                Struct_test.Q_data q_data = new Struct_test.Q_data();
                q_data.Q_datas = (float)Q;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, q_data.Q_datas);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, q_data.Q_datas);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the slider value into the sibling Q box, stores it and redraws. It sends only
        /// once QuanJu.onlyone_flag or onlyone_flag2 is 1.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            // The Q box is found under the slider's parent, and the combo box under the Q box's
            // parent. The segment index comes from that combo box's Tag.
            DependencyObject objParent = VisualTreeHelper.GetParent(slider);
            TextBox textBox1 = eq_math.GetChildObject<TextBox>(objParent, "Q");
            textBox1.Text = slider.Value.ToString();
            DependencyObject objParent1 = VisualTreeHelper.GetParent(textBox1);
            ComboBox com = eq_math.GetChildObject<ComboBox>(objParent1, "EQ_Type");
            Double Q = 0;
            if (Double.TryParse(textBox1.Text, out Q) && QuanJu.Q_flag == 0)
            {
                int index = Convert.ToInt32(com.Tag);
                eq_math.EQ_duan_list[index].EQduan_Q = (Q);
                eq_math.setPloyLine_one(index);
                eq_math.setPloyLine(Allduan);
                sh.Function_code = (0x22);
                sh.Segment = (byte)index;
                sh.Status_code = (0x01);
                Struct_test.Q_data q_data = new Struct_test.Q_data();
                q_data.Q_datas = (float)Q;
                // UserControl_SizeChanged sets onlyone_flag, so slider moves made before the first
                // layout are stored but not sent.
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, q_data.Q_datas);
                    }
                    else
                    {
                        if (this.sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, q_data.Q_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies MIC visibility and the channel bypass look, trims or restores the HP/LP slope
        /// list, and rebuilds EQ_duan_list from the My_EQ positions before redrawing.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            List<My_EQ> myeqs = new List<My_EQ>();
            myeqs.Add(HP);
            myeqs.Add(EQ1);
            myeqs.Add(EQ2);
            myeqs.Add(EQ3);
            myeqs.Add(EQ4);
            myeqs.Add(EQ5);
            myeqs.Add(LP);
            int myeqcount = myeqs.Count;
            // With MIC, both channel bypass controls are hidden.
            if (isMIC == true)
            {
                tongdaoBypass.Visibility = Visibility.Hidden;
                Bypass_ONOFF.Visibility = Visibility.Hidden;
            }
            else
            {
                tongdaoBypass.Visibility = Visibility.Visible;
                Bypass_ONOFF.Visibility = Visibility.Visible;
            }
            // The literal 7 matches Allduan.
            if (tongdaoBypass.IsChecked == true)
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(7);
            }
            else
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(7);
            }
            for (int i = 0; i < myeqcount; i++)
            {
                if (isMIC == true)
                {
                    eq_math.My_EQs[i].bypass.Visibility = Visibility.Hidden;
                }
                else
                {
                    eq_math.My_EQs[i].bypass.Visibility = Visibility.Visible;
                }
                // Uesr.IsEQ24dB removes the four steepest slope entries. Only the HP and LP lists
                // hold them, so the other combo boxes are unaffected.
                if (Uesr.IsEQ24dB() == true)
                {
                    eq_math.My_EQs[i].EQ_Type.Items.Remove("36dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Remove("48dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Remove("48dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Remove("48dB_L-R");
                }
                else
                {
                    // Otherwise the four entries are re-added to HP and LP if they are missing.
                    // They were the last four, so their indices return to the constructor's order.
                    if ((i == 0 || i == 6) && eq_math.My_EQs[i].EQ_Type.Items.Contains("48dB_L-R") == false)
                    {
                        eq_math.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                        eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                        eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                        eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                    }
                }
                // Before layout, 226.12 (half of 452.24) stands in for half the canvas height.
                if (canvas1.ActualHeight == 0)//canvas尚未布局时按默认高度的一半计算
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(myeqs[i].thumbtop + thumbs[i].Height / 2 - 226.12);//计算
                }
                else
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(myeqs[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);//计算
                }
                // Hz is stored as the thumb centre x: thumbleft + 15.
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(myeqs[i].thumbleft + thumbs[i].Width / 2);
            }
            // Redraws the last segment set by a drag, then the full curve.
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(Allduan);
        }
        /// <summary>
        /// Restores the blue curve and enables the canvas. Unlike tongdaoBypass_Click it sends
        /// nothing. The Tag resource reference switches to "Enable".
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox bypass = sender as CheckBox;
            bypass.SetResourceReference(System.Windows.Controls.CheckBox.TagProperty, "Enable");
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            eq_math.CH_bypass_OFF(Allduan);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(Allduan);
        }

        /// <summary>
        /// Greys the curve, disables the canvas and applies CH_bypass_ON without sending. The Tag
        /// resource reference switches to "Disable".
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox bypass = sender as CheckBox;
            bypass.SetResourceReference(System.Windows.Controls.CheckBox.TagProperty, "Disable");
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            eq_math.CH_bypass_ON(Allduan);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(Allduan);
        }
        /// <summary>
        /// On button release, redraws the curve and sends the final position without throttling, so
        /// the last place reaches the device even if the drag throttle skipped it.
        /// </summary>
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            int index = Convert.ToInt32(thumb.Tag.ToString());
            eq_math.setPloyLine_one(index);
            eq_math.setPloyLine(Allduan);
            // Whatever segment moved, a numeric HP text updates the channel's HP frequency and
            // runs getCH_RMS_Auto.
            string hp = HP.Fre.Text;
            double hpfre = 20;
            if (Double.TryParse(hp, out hpfre))
            {
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = hpfre;
                Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            }
            // Segment and stored data come from QuanJu.This_DUAN, which Thumb_DragDelta set. A
            // click with no drag therefore uses the segment dragged last.
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = 0x01;
            float freq = (float)eq_math.XForHZ(eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
            // HP and LP send the frequency alone (0x20). Middle segments send frequency and boost
            // (0x21).
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "6")
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                sh.Function_code = 0x20;
                if (sh.Link == 0)
                {
                    send(sh, freq);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, freq);
                    }
                }
            }
            else
            {
                sh.Function_code = 0x21;
                Struct_test.filter_freq_and_boost_data filter_And_Boost = new Struct_test.filter_freq_and_boost_data();
                filter_And_Boost.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                filter_And_Boost.f_freq.freq_datas = freq;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, filter_And_Boost);
                }
                else
                {
                    if (this.sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, filter_And_Boost);
                    }
                }
            }
        }

        /// <summary>
        /// Every outgoing message passes through here. It reaches UDP.send only after the first
        /// UserControl_SizeChanged (init_flag 1) and outside Delete_Link_Tool's copy (senddata_flag
        /// 0).
        /// </summary>
        private void send(Struct_test.structHeader heder, Object obj)
        {
            if (init_flag == 1)
            {
                if (senddata_flag == 0)
                {
                    UDP.send(heder, obj);
                }
            }
        }

        /// <summary>
        /// Shows or hides the phase curve. IsChecked.Value throws if the checkbox is ever in its
        /// null third state.
        /// </summary>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            if (XiangWei.IsChecked.Value == true)
            {
                eq_math.polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }
    }
}
