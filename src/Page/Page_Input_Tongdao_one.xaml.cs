/*
 * Drives one channel's ten-band parametric EQ editor. Ten draggable thumbs on canvas1 mirror the
 * ten My_EQ rows (HP, EQ1–EQ8, LP), and eq_math keeps each band's pixel position, Q and type and
 * draws the response curve from them. Band edits made by dragging a thumb, pressing Enter in a
 * box, turning the mouse wheel, moving the Q slider or changing a type follow the same path: they
 * update eq_math.EQ_duan_list, redraw through setPloyLine_one and setPloyLine, fill the shared
 * header sh and pass a body to send. send only forwards to Udp.UDP once init_flag is 1 and while
 * senddata_flag is 0. Link_Tool, Fakedata_Link_Tool and Delete_Link_Tool bind another instance's
 * controls to QuanJu.allInput_tongdao_one, copy values into it, or cut those bindings. Index i
 * means the same band in thumbs, My_EQs, EQ_duan_list and the EQ_Type combo's Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Collections.Generic;
using 上位机控制程序1.MyTool;
using System.Threading.Tasks;
using System.Linq;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Input_Tongdao_one.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Input_Tongdao_one : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Second send gate. While it is 1, send drops every message. Delete_Link_Tool sets it to 1
        /// before it writes copied values into the controls and back to 0 afterwards, so any send
        /// those writes trigger goes nowhere.
        /// </summary>
        public int senddata_flag;
        /// <summary>
        /// First send gate. It stays 0 until the end of UserControl_SizeChanged, so edits made
        /// during construction and the first layout never reach Udp.UDP.
        /// </summary>
        public int init_flag;
        public int tongdao;
        /// <summary>
        /// Holds the last channel bypass value built in tongdaoBypass_Click: 1 when the box was
        /// checked, 0 otherwise.
        /// </summary>
        public Byte CH_Bypass;
        public Boolean QuanJu_flag;
        public Page_Input_Tongdao_one link_tongdao;
        /// <summary>
        /// Reassigned in each pass of the constructor's style loop to that band's Canvas.Left
        /// setter. After construction it holds the setter built for band 9.
        /// </summary>
        public Setter testsetter;
        /// <summary>
        /// Counts DragDelta events across all thumbs. Thumb_DragDelta sends only once the count
        /// exceeds 10 and then resets it, so one message goes out per 11 drag events. Both message
        /// kinds share this counter.
        /// </summary>
        int delayCount;
        /// <summary>
        /// Counts DragDelta events for redraw throttling. The curve is rebuilt when the count
        /// exceeds 2, which is every third event.
        /// </summary>
        int numCount;
        /// <summary>
        /// Delete_Link_Tool sets this to 1 only around its EQ_Type write. My_EQ_SelectionChanged
        /// then returns at once, so it neither recomputes the band nor sends TYPE and BOOST for
        /// that write.
        /// </summary>
        private int typelinkflag;
        /// <summary>
        /// Curve model for ten bands. The constructor fills My_EQs in band order 0 (HP) to 9 (LP),
        /// and the handlers index EQ_duan_list with the same numbers. EQduan_Hz and EQduan_Boost
        /// hold canvas pixels; XForHZ and YFordb turn them into Hz and dB, and HzForX and dBForY go
        /// the other way.
        /// </summary>
        public EQ_Math eq_math=new EQ_Math(10);

        /// <summary>
        /// One thumb per band, created in the constructor. Each Tag holds the band index as a
        /// string, which the drag and release handlers parse back with Convert.ToInt32.
        /// </summary>
        public List<Thumb> thumbs = new List<Thumb> (); 
        /// <summary>
        /// Grid lines currently on canvas1. UserControl_SizeChanged removes these before it draws a
        /// new set, so grids from earlier sizes do not pile up.
        /// </summary>
        private List<Line> gridLines = new List<Line>();
        /// <summary>
        /// Header reused for every outgoing message. Head and in_out_flag are set here, and chx is
        /// set here and again in UserControl_SizeChanged. Each handler overwrites Function_code,
        /// Segment, Status_code and Link before it calls send, so values left over from an earlier
        /// message only matter for fields a handler does not set.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();
        #region 鼠标滚轮
        bool pulleyStop = true;//判断鼠标滚轮是否暂停
        /// <summary>
        /// True while no wait loop is running. Fre_MouseWheel clears it when it starts
        /// PulleyPaging, and PulleyPaging sets it back after its call has run, so bursts of events
        /// never start a second loop.
        /// </summary>
        bool pulleySearchStop = true;//判断搜索是否暂停
                                     //鼠标滚轮事件
        async void PulleyPaging()
        {
            // Wait loop on a pool thread. Each pass clears pulleyStop and sleeps 300 ms. If a
            // wheel event sets pulleyStop to true again during the sleep, the loop makes another
            // pass, so it ends only after a full 300 ms with no new event. For example, events at
            // 0, 100 and 200 ms keep it looping until 600 ms: the loop ends 300 to 600 ms after
            // the last event, depending on where that event falls in a sleep.
            await Task.Run(() =>
            {
                while (pulleyStop)//鼠标滚动停止
                {//每次鼠标滚动事件暂停300ms，待滚轮滚动停止后再取值
                    pulleyStop = false;
                    System.Threading.Thread.Sleep(300);

                }
            });
            // By default the await resumes on the captured context. When Fre_MouseWheel starts
            // this method on the UI thread, this call therefore runs on the UI thread, once per
            // burst of wheel events.
            Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            pulleySearchStop = true;
        }
        #endregion

        /// <summary>
        /// Builds the ten bands in order. It fills each type combo, creates the thumbs with their
        /// base styles, hooks the control events and seeds Q. Last, it replaces each thumb's style
        /// with one whose Canvas.Left and Canvas.Top bind two-way to the band's thumbleft and
        /// thumbtop. The thumbs are only added to canvas1 later, in UserControl_SizeChanged.
        /// </summary>
        public Page_Input_Tongdao_one()
        {
            sh.Head = 0x55;
            sh.in_out_flag = (byte)QuanJu.STRUCT_IN_OUT_FLAG.FLAG_IN;
            // Must run before everything below, which reads HP, EQ1–EQ8, LP and canvas1. Those
            // elements are created from the XAML during this call.
            InitializeComponent();
            this.DataContext = this;
            if (this.Name != "")
            {
                // Uses the eleventh character of the control name as the channel digit. A
                // non-empty name shorter than eleven characters makes Substring throw
                // ArgumentOutOfRangeException. A character that is not a digit makes Byte.Parse
                // throw FormatException.
                string strNum = this.Name.Substring(10, 1);
                sh.chx = Byte.Parse(strNum);
            }
            else
                sh.chx = 254;//广播模式
            // Fixed canvas size used before layout has produced real sizes. The thumb start
            // positions below and the EQ_duan_list refresh in UserControl_SizeChanged use these
            // numbers. The drag, text and type handlers use canvas1.ActualHeight and ActualWidth
            // instead.
            eq_math.canvas_ActualHeight = 452.24;
            eq_math.canvas_ActualWidth = 1107.3;


            // The order of these adds sets the band numbering: 0 is HP, 1–8 are EQ1–EQ8 and 9 is
            // LP. The thumb Tags, the combo Tags and the lists built in the link methods all
            // assume this order.
            eq_math.My_EQs.Add(HP);
            eq_math.My_EQs.Add(EQ1);
            eq_math.My_EQs.Add(EQ2);
            eq_math.My_EQs.Add(EQ3);
            eq_math.My_EQs.Add(EQ4);
            eq_math.My_EQs.Add(EQ5);
            eq_math.My_EQs.Add(EQ6);
            eq_math.My_EQs.Add(EQ7);
            eq_math.My_EQs.Add(EQ8);
            eq_math.My_EQs.Add(LP);

            for (int i = 0; i < 10; i++)
            {
                // The list is cleared first, so it holds only the eleven entries added below.
                eq_math.My_EQs[i].EQ_Type.Items.Clear();

                // Bands 0 and 9 get eleven crossover slopes; the other bands get eleven filter
                // shapes. My_EQ_SelectionChanged sends an entry's index as the type number, so
                // inserting or reordering entries changes what each number means on the device.
                if (i == 0 || i == 9)
                {
                    eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("12dB_L-R");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("18dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("24dB_L-R");
                    // The last four slope entries are removed or appended again by
                    // UserControl_Loaded. Keeping them at the end of the list lets appending them
                    // restore indices 7 to 10 without shifting the others.
                    eq_math.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                    eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                }
                else
                {
                    // Indices 0–2 are the only middle-band types with an editable boost.
                    // Thumb_DragDelta lets only these follow the pointer vertically, and
                    // My_EQ_SelectionChanged enables the Boost box only for them.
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

            for (int i = 0; i < 10; i++)
            {
                // Thumbs are 30 by 30. Half of that, 15, is the offset between a thumb's Left or
                // Top and its centre in every position formula in this class, and it is also the
                // lower drag clamp.
                Thumb thumb = new Thumb
                {
                    Width = 30,
                    Height = 30,
                    FontSize = 18,
                    FontFamily = new System.Windows.Media.FontFamily("Arial")
                };
                thumbs.Add(thumb);
                thumbs[i].Tag = i.ToString();
                if (i == 0)
                {
                    thumbs[i].Style=(Style)thumbs[i].FindResource("Thumb_IIR_Style_HP");
                    // HP and LP start on the vertical centre line: 452.24 / 2 − 30 / 2 = 211.12.
                    Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                }
                else if(i==9)
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_LP");
                    Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                }
                else
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style");
                // Dragging moves the thumb and sends throttled updates. Releasing the button
                // redraws the curve and sends the final position without the throttle.
                thumbs[i].DragDelta += Thumb_DragDelta;
                thumbs[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }

            for (int i = 0; i < 10; i++)
            {
                // Each handler finds its band from the sender. The combo handler reads the combo's
                // own Tag. The text box, slider and bypass handlers go to the sender's visual
                // parent and search it for the child named EQ_Type (the slider first looks for Q),
                // so the My_EQ layout must keep these children under that parent.
                eq_math.My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                eq_math.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                eq_math.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                eq_math.My_EQs[i].Q.KeyUp += Q_KeyUp;

                eq_math.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                eq_math.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                eq_math.My_EQs[i].Q.MouseWheel += Q_MouseWheel;

                // The Q slider writes its value into the Q text box, and Slider_ValueChanged then
                // stores and sends it.
                eq_math.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;

                // Unchecking sends the plain type index; checking sends the negative bypass
                // encoding.
                eq_math.My_EQs[i].bypass.Unchecked += new RoutedEventHandler(bypass_Unchecked);
                eq_math.My_EQs[i].bypass.Checked += new RoutedEventHandler(bypass_Checked);

                //1:定义的用来保存设置过的节点类型，方便给TAG赋值
                eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();

                //2:避免THUMB第一次拖动时，QFACTOR的计算值为NAN
                eq_math.My_EQs[i].Q.Text = "1.41";
            }

            //定义数据绑定
            List<My_EQ> MyEQ = new List<My_EQ>() { HP, EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7, EQ8, LP };
            //调用样式属性集
            for (int i = 0; i < MyEQ.Count; i++)
            {
                // Start layout: every thumb is vertically centred, and band i is placed 1107.3 /
                // 10 · i from the left edge. For example, band 3 starts at 332.19 and band 9 at
                // 996.57. The values go into the My_EQ properties that the position bindings below
                // read.
                MyEQ[i].thumbtop = eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2;
                MyEQ[i].thumbleft = eq_math.canvas_ActualWidth / 10 * i;
                // Binds the thumb's Canvas.Left two-way to this band's thumbleft, with
                // PropertyChanged as the update trigger. Sett1 below does the same for Canvas.Top
                // and thumbtop.
                testsetter = new Setter
                {
                    Property = Canvas.LeftProperty,
                    Value = new Binding("thumbleft")
                    {
                        Source = MyEQ[i],
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    },
                };
                Setter Sett1 = new Setter
                {
                    Property = Canvas.TopProperty,
                    Value = new Binding("thumbtop")
                    {
                        Source = MyEQ[i],
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    },
                };
                // Each new style is based on the resource style picked for that band (HP, LP or
                // middle), so the look stays the same and only the two position setters are added.
                Style testStyle;
                if (i == 0)
                {
                    testStyle = new Style()
                    {
                        BasedOn = FindResource("Thumb_IIR_Style_HP") as Style,
                        Setters = { testsetter, Sett1 },
                        TargetType = thumbs[i].GetType()
                    };
                }
                else if (i == 9)
                {
                    testStyle = new Style()
                    {
                        BasedOn = FindResource("Thumb_IIR_Style_LP") as Style,
                        Setters = { testsetter, Sett1 },
                        TargetType = thumbs[i].GetType()
                    };
                }
                else
                {
                    testStyle = new Style
                    {
                        BasedOn = FindResource("Thumb_IIR_Style") as Style,
                        Setters = { testsetter, Sett1 },
                        TargetType = thumbs[i].GetType()
                    };
                }
                // Replaces the plain style set in the previous loop.
                thumbs[i].Style = testStyle;
            }
        }
        /// <summary>
        /// 绑定其他通道
        /// </summary> 
        public void Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            // Binds each of link_tongdao's ten bands to the matching band of
            // QuanJu.allInput_tongdao_one: bypass, type, Fre, Boost, Q, thumbleft and thumbtop. It
            // also binds the channel bypass box to that instance's tongdaoBypass. After the
            // bindings are set, it refreshes this instance's EQ_duan_list from the source
            // positions.
            Binding binding;
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            for (int i = 0; i < MyEQ.Count; i++)
            {//绑定Checked
                binding = new Binding();
                binding.Source = allMyEQ[i];
                binding.Path = new PropertyPath("bypass_IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, binding);


                // Unlike the other bindings here, the SelectedIndex binding sets no
                // UpdateSourceTrigger, so it uses the property's default trigger.
                binding = new Binding();
                binding.Source = allMyEQ[i].EQ_Type;
                binding.Path = new PropertyPath("SelectedIndex");
                binding.Mode = BindingMode.TwoWay;
                MyEQ[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, binding);

                binding = new Binding();
                binding.Source = allMyEQ[i].Fre;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Fre.SetBinding(TextBox.TextProperty, binding);

                binding = new Binding();
                binding.Source = allMyEQ[i].Boost;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Boost.SetBinding(TextBox.TextProperty, binding);

                binding = new Binding();
                binding.Source = allMyEQ[i].Q;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].Q.SetBinding(TextBox.TextProperty, binding);

                binding = new Binding();
                binding.Source = allMyEQ[i];
                binding.Path = new PropertyPath("thumbleft");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbleftProperty, binding);

                binding = new Binding();
                binding.Source = allMyEQ[i];
                binding.Path = new PropertyPath("thumbtop");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                MyEQ[i].SetBinding(My_EQ.thumbtopProperty, binding);

                // The channel bypass binding has the same source and target in every pass, so it
                // is applied again ten times with the same effect.
                binding = new Binding();
                binding.Source = QuanJu.allInput_tongdao_one.tongdaoBypass;
                binding.Path = new PropertyPath("IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                link_tongdao.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, binding);

                // Boost is stored as the thumb centre's pixel offset from the vertical middle, and
                // Hz as the centre's x position; both are truncated to int. Example: thumbtop
                // 211.12 on a 452.24-high canvas gives 211.12 + 15 − 226.12 = 0. This uses this
                // instance's canvas1. If that canvas has no size yet, its height counts as 0 and
                // Boost becomes thumbtop + 15.
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)(allMyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(allMyEQ[i].thumbleft + thumbs[i].Width / 2);
            }

        }
        /// <summary>
        /// 伪通道绑定其他通道
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Fakedata_Link_Tool(Page_Input_Tongdao_one link_tongdao,int num)
        {
            // Copies link_tongdao's current band values into QuanJu.allInput_tongdao_one by plain
            // assignment, not by binding, and then sets that instance's EQ_duan_list. Which of the
            // two branches runs depends on whether this instance's canvas1 has been laid out yet.
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            //启动伪数据通道第二遍时会因没有绑定导致空值报错，解决方法是直接赋值
            if (this.canvas1.ActualHeight == 0)//canvas没赋值，未绑定时
            {
                // Branch for a canvas with no size yet. The loop copies the UI values. Unless
                // QuanJu.TestFalge is set, it then overwrites them with band i of
                // QuanJu.input_Data[num]: pixel positions through dBForY and HzForX, Q rounded to
                // two decimals, and the type decoded from its sign.
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked =link_tongdao.tongdaoBypass.IsChecked;
                    if (QuanJu.TestFalge == false)
                    {
                        //QuanJu.input_Data[i] 是结构体指针，采用指针指向的该对象被复制
                        //对应结构体中的对象也要进行相应的赋值，不然会出现对应结构体值为空，程序崩溃的情况
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.input_Data[num].input[i].f_Q.Q_datas, 2);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;

                        // Sets the channel bypass box from bypass_datas: 1 checks it, and any
                        // other value unchecks it.
                        QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1 ? true : false;

                        allMyEQ[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();
                        // The frequency is cast to Int32 for display, which truncates: 1234.7
                        // shows as 1234.
                        allMyEQ[i].Fre.Text = ((Int32)QuanJu.input_Data[num].input[i].f_freq.freq_datas).ToString();
                        allMyEQ[i].Q.Text = QuanJu.input_Data[num].input[i].f_Q.Q_datas.ToString();//这句话必须放在后面，因为前面QFACTOR事件的触发，导致计算值也赋了过去


                        // A negative type marks a bypassed band. −t − 1 gives back the index (for
                        // example −3 becomes 2 and −1 becomes 0), and the bypass box is checked. A
                        // non-negative type is used as it is, with bypass cleared.
                        if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)//节点类型为负时
                        {
                            QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas * -1 - 1;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;
                        }
                        else//节点类型为正时
                        {
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        }

                        // Thumb position from the device values: left = HzForX(freq) − 15 and top
                        // = dBForY(boost) − 15 + 226.12. It uses the fixed canvas height because
                        // canvas1 has no size in this branch.
                        allMyEQ[i].thumbleft = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas) - thumbs[i].Width / 2;
                        allMyEQ[i].thumbtop = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[i].Height / 2 + eq_math.canvas_ActualHeight / 2;
                    }
                }
            }
            else//canvas有赋值，已绑定时
            {
                // Branch for a laid-out canvas. The loop copies the UI values and derives the
                // shared instance's EQ_duan_list from link_tongdao's thumb positions, using this
                // canvas1's height. QuanJu.input_Data is not read in this branch.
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

                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs[i].Width / 2);
                }
            }
        }
        /// <summary>
        /// 清除所有绑定
        /// </summary>
        /// <param name="link_tongdao"></param>
        public void Delete_Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            //定义数据绑定
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            // The work is queued on this control's dispatcher. The two band lists are built now,
            // but the values copied are the ones present when the delegate runs.
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                //定义不发送变量
                senddata_flag = 1;
                //设置定值
                for (int i = 0; i < MyEQ.Count; i++)//切换时应断掉所有绑定
                {
                    // For each property the binding is cleared first and the source's current
                    // value is then written as a local value. The band keeps what it showed while
                    // it was linked, instead of the value it has once the binding is gone.
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    // typelinkflag wraps only the EQ_Type write, so My_EQ_SelectionChanged returns
                    // at once for it. Anything the other writes trigger is dropped by send,
                    // because senddata_flag is 1 at this point.
                    typelinkflag = 1;
                    BindingOperations.ClearBinding(MyEQ[i].EQ_Type, Selector.SelectedIndexProperty);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;

                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                    // The channel bypass binding is cleared and copied again in each of the ten
                    // passes; after the first pass nothing is left to clear.
                    BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;
                }
                //定义发送变量
                senddata_flag = 0;
            }));
        }
        /// <summary>
        /// Thumb的Drag事件处理函数，不需要发送数据到mcu端的控件修改值，需要发送数据到MCU的控制修改滑块的值，函数内部会自动处理
        /// </summary>
        /// <param name="e"></param>

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            //第一段
            Thumb thumb = (Thumb)sender;
            int z_index;
            // Brings the dragged thumb to the front. Its ZIndex becomes the highest ZIndex of
            // every other canvas child plus one, so each drag event raises it by at least one.
            Canvas canvas = thumb.Parent as Canvas;
            if (canvas != null)
            {
                // This local 'thumbs' hides the field and holds every other canvas child,
                // including grid lines and the curve polylines, not only the thumbs.
                var thumbs = canvas.Children.OfType<UIElement>().Where(x => x != sender);

                if (thumbs.Count() > 0)
                {
                    z_index = thumbs.Max(x => Panel.GetZIndex(x)) + 1;
                    Panel.SetZIndex(thumb, z_index);
                }
            }
            // The proposed position is the current position plus this event's delta. It is then
            // clamped so the thumb centre stays on the canvas: with a 30-pixel thumb, top stays
            // within [−15, height − 15] and left within [−15, width − 15].
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;
            if (top <= -15)
                top = -15;
            if (top >= canvas1.ActualHeight - thumb.ActualHeight / 2)
                top = canvas1.ActualHeight - thumb.ActualHeight / 2;
            if (left <= -15)
                left = -15;
            if (left >= canvas1.ActualWidth - thumb.ActualWidth / 2)
                left = canvas1.ActualWidth - thumb.ActualWidth / 2;
            //第二段
            int num = Convert.ToInt32(thumb.Tag.ToString());//当前拖动节点的序号，thumb[i] 对应 My_Eq[i] 对应  My_EQ_duan[i]
            // Segment and QuanJu.This_DUAN record the dragged band. Thumb_PreviewMouseLeftButtonUp
            // later reads This_DUAN to send the final value.
            sh.Segment = (byte)num;
            QuanJu.This_DUAN = (sbyte)num;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            delayCount++;
            // HP and LP (tags 0 and 9) are kept on the vertical centre line, and their messages
            // carry frequency only.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {//频率拖动，存了所有的message。发送时只需要发第一个
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.FRE;
                // The frequency is read from EQ_duan_list before this event's position is written
                // back further down, so it matches the position reached by the previous drag
                // event.
                Struct_test.freq_data chFreq = new Struct_test.freq_data
                {
                    freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz)//转化为float类型，不然会出错
                };

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

                if (delayCount > 10)
                {
                    delayCount = 0;
                    // Sends when the link state for this channel is alone. Otherwise it sends only
                    // when this page's channel sh.chx equals QuanJu.This_TONGDAO. Every send in
                    // this class is guarded by this same rule.
                    if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone 是，所有点都发
                        send(sh, chFreq);
                    else if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, chFreq);
                }
            }
            else
            {
                // Only types 0–2 follow the pointer vertically. Every other type, including an
                // empty selection (−1), stays on the centre line.
                if (eq_math.My_EQs[num].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[num].EQ_Type.SelectedIndex >= 0)
                    Canvas.SetTop(thumb, top);
                else
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);//不可以拖动的给一个固到定值

                // Middle bands send frequency and boost together in one FREQandBOOST message.
                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.FREQandBOOST;
                Struct_test.filter_freq_and_boost_data channelData = new Struct_test.filter_freq_and_boost_data();
                channelData.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost);
                channelData.f_freq.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz);

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == (byte)LinkFunction.LinkValue.alone)
                        send(sh, channelData);
                    else if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, channelData);
                }

            }
            // Left is applied to every band. EQ_duan_list then takes the centre from the positions
            // actually set, without truncating to int. Example: top 100 on a 452.24 canvas gives
            // Boost 100 + 15 − 226.12 = −111.12.
            Canvas.SetLeft(thumb, left);
            //拖动thumb,使EQ_duan_list对应点改变，界面AMI25端绘图，数值不改变
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost =
                Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz =
                Canvas.GetLeft(thumb) + thumb.Width / 2;
            //拖动thumb,使My_EQ的fre TextBox控件值上面也改变，MCU端绘图，数值改变
            eq_math.My_EQs[num].Fre.Text = ((Int32)eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz)).ToString();
            // The Boost text is limited to ±24 dB, and the frequency text above is truncated to a
            // whole number. EQ_duan_list keeps the unlimited pixel value.
            if (eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost) > 24)
                eq_math.My_EQs[num].Boost.Text = 24.ToString();
            else if (eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost) < -24)
                eq_math.My_EQs[num].Boost.Text = "-24";
            else
                eq_math.My_EQs[num].Boost.Text = (eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost)).ToString();
            //拖动thumb,重新绘图到canvas上，界面AMI25端绘图，MCU端绘图

            numCount++;
            // The curves are recomputed only on every third drag event, which keeps the rebuild
            // rate down during a drag.
            if (numCount > 2)
            {
                numCount = 0;
                eq_math.setPloyLine_one(num);//设置当前拖动的节点的线(用于绘制XIANGWEI线)                            
                eq_math.setPloyLine(10);//设置总的线                           
            }
        }

        /// <summary>
        /// Runs on every size change. It hides the HP and LP Boost and Q boxes and redraws the grid
        /// for the new size. It then refreshes EQ_duan_list from the thumbs, re-adds the curves and
        /// thumbs to canvas1 in drawing order, and finally opens the send gate by setting
        /// init_flag.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //隐藏高通和低通的增益和Q值
            HP.Boost.Visibility = Visibility.Collapsed;
            HP.Q.Visibility = Visibility.Collapsed;
            LP.Boost.Visibility = Visibility.Collapsed;
            LP.Q.Visibility = Visibility.Collapsed;
            //画背景上的线
            foreach (Line oldLine in gridLines)
                canvas1.Children.Remove(oldLine);
            // The old grid has been removed from the canvas above; clearing the list lets it
            // collect the new lines.
            gridLines.Clear();
            //横线
            for (int i = 0; i < 9; i++)//i控制的是线的数量
            {
                Line l1 = new Line();
                l1.Stroke = Brushes.Gray;
                l1.X1 = 0;
                // Nine horizontal lines at i/8 of the height, from the top edge (i = 0) down to
                // the bottom edge (i = 8).
                l1.Y1 = canvas1.ActualHeight / 8 * i;
                l1.X2 = canvas1.ActualWidth;
                l1.Y2 = canvas1.ActualHeight / 8 * i;

                gridLines.Add(l1);
                canvas1.Children.Add(l1);
            }
            //竖线
            double[] freList = new double[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < freList.Length; i++)
            {
                Line l1 = new Line();
                l1.Stroke = Brushes.Gray;
                l1.X1 = eq_math.HzForX(freList[i]);
                l1.Y1 = 0;
                l1.X2 = eq_math.HzForX(freList[i]);
                l1.Y2 = canvas1.ActualHeight;
                gridLines.Add(l1);
                canvas1.Children.Add(l1);
            }

            //在绑定模式下，切换通道：虽然目标通道的值绑定了源通道，但是对eq_math.EQ_duan_list还没有进行更新，
            //此时绘波形图eq_math.setPloyLine(10);,还会绘制原通道的值，久而久之，视图上会出现云影，这里进行更新
            for (int i = 0; i < 10; i++)
            {
                // Uses the fixed eq_math.canvas_ActualHeight (452.24), not canvas1.ActualHeight,
                // so Boost here is measured from 226.12. Both values are truncated to int.
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)(Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - eq_math.canvas_ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(Canvas.GetLeft(thumbs[i]) + thumbs[i].Width / 2);
            }

            // The header is set up for an INIT/GET on the current channel, but this method sends
            // nothing. chx keeps QuanJu.This_TONGDAO for later sends, and the next handler
            // overwrites the other fields.
            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.INIT;
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Segment = (byte)0;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.GET;

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);


            //代码里面修改 My_EQ 显示的值，会触发一遍第 “1节 修改 My_EQ 的值与EQ_Type绑定的变量”对应的代码
            //所以用 QuanJu.onlyone_flag变量屏蔽掉初始化过程
            QuanJu.onlyone_flag = 1;

            for (int i = 0; i < 10; i++)
            {
                // Each change of selection fires My_EQ_SelectionChanged for that band. On the
                // first size change init_flag is still 0, so send drops what those handlers build.
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;   
            }
            eq_math.setPloyLine(10);//最后绘制波形图，这个必须执行

            // Sets the normal, non-bypassed curve colour. This does not check the channel bypass
            // box; UserControl_Loaded applies the colour that matches the box.
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            eq_math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            canvas1.SnapsToDevicePixels = true;
            // Removing before adding keeps one copy of each curve element across repeated size
            // changes. Adding them after the grid draws them above the grid lines.
            canvas1.Children.Remove(eq_math.path);
            canvas1.Children.Add(eq_math.path);
            canvas1.Children.Remove(eq_math.polyline);
            canvas1.Children.Add(eq_math.polyline);

            canvas1.Children.Remove(eq_math.polyline_XiangWei);
            canvas1.Children.Add(eq_math.polyline_XiangWei);
            // The phase polyline starts hidden until XiangWei_Click shows it.
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;

            //(有点恶心)clearn()，重新new Line,addrang()， 不移除再增加，等到拖动thumb时才会重新刷新，此时取到的canvas大小=0，
            //重新移除增加后，设置Zindex，让Thumb显示在前面
            for (int i = 0; i < 10; i++)
            {
                // The thumbs are added last so that, at equal ZIndex, they draw above the grid and
                // the curves.
                canvas1.Children.Remove(thumbs[i]);
                canvas1.Children.Add(thumbs[i]);
            }
            //发送数据最后给,解决报警的问题
            init_flag = 1;

        }
        /// <summary>
        /// 设置布局中CombBox控件的类型
        /// </summary>
        /// <param name="i"></param>
        public void Set_Type(int i)
        {
            // Decodes band i's stored type in place. A negative t becomes −t − 1 with bypass
            // checked (for example −4 becomes 3); a non-negative t is shown as it is with bypass
            // cleared. Because the stored value is overwritten, a second call sees a non-negative
            // type and clears bypass, so call it once per freshly loaded value.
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
        public void Init_Type()
        {
            // Applies the same in-place decoding as Set_Type to all ten bands, with the same
            // once-only rule.
            for (int i = 0; i < 10; i++)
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
        /// My_EQ EQ_Type ComboBox的SelectionChanged事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //第一段
            ComboBox s = (ComboBox)sender;
            // An index of −1 (no selection, as happens while items are cleared or removed) is
            // ignored.
            if (s.SelectedIndex < 0)
                return;
            // Returns during Delete_Link_Tool's type write, so that copy neither changes geometry
            // nor sends.
            if (typelinkflag == 1)
                return;
            // Stores the new type, then reads Hz again from the thumb's current left so the curve
            // uses the thumb's real position.
            eq_math.EQ_duan_list[Convert.ToInt32(s.Tag.ToString())].EQduan_type = s.SelectedIndex;
            int num = Convert.ToInt32(s.Tag.ToString());
            eq_math.EQ_duan_list[num].EQduan_Hz = Canvas.GetLeft(thumbs[num]) + thumbs[num].Width / 2;
            //第二段
            if (s.Tag.ToString() != "0" && s.Tag.ToString() != "9")
            {
                //整理频率框值
                eq_math.My_EQs[num].Fre.Text = ((Int32)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz), 1)).ToString();

                // For middle bands only: types 0–2 enable Fre, Q and Boost and show the boost from
                // the thumb height, rounded to 0.1. Type 3 enables Fre only, types 4–6 enable Fre
                // and Q, and types 7 and up enable Fre only. Types 3 and up also move the thumb to
                // the centre line and show Boost 0.
                if (eq_math.My_EQs[num].EQ_Type.SelectedIndex < 7 && eq_math.My_EQs[num].EQ_Type.SelectedIndex >= 0)
                {
                    if (eq_math.My_EQs[num].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[num].EQ_Type.SelectedIndex >= 0)
                    {
                        thumbs[num].IsEnabled = true;

                        eq_math.My_EQs[num].Fre.IsEnabled = true;
                        eq_math.My_EQs[num].Q.IsEnabled = true;
                        eq_math.My_EQs[num].Boost.IsEnabled = true;
                        //整理Boost框值
                        eq_math.My_EQs[num].Boost.Text = Math.Round(eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost), 1).ToString();
                    }
                    else
                    {
                        if (eq_math.My_EQs[num].EQ_Type.SelectedIndex == 3)
                        {
                            thumbs[num].IsEnabled = true;

                            eq_math.My_EQs[num].Fre.IsEnabled = true;
                            eq_math.My_EQs[num].Q.IsEnabled = false;
                            eq_math.My_EQs[num].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs[num], canvas1.ActualHeight / 2 - thumbs[num].Height / 2);
                            //整理Boost框值
                            eq_math.My_EQs[num].Boost.Text = "0";
                        }
                        else
                        {
                            thumbs[num].IsEnabled = true;

                            eq_math.My_EQs[num].Fre.IsEnabled = true;
                            eq_math.My_EQs[num].Q.IsEnabled = true;
                            eq_math.My_EQs[num].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs[num], canvas1.ActualHeight / 2 - thumbs[num].Height / 2);
                            //整理Boost框值
                            eq_math.My_EQs[num].Boost.Text = "0";
                        }
                    }
                }
                else
                {
                    thumbs[num].IsEnabled = true;
                    eq_math.My_EQs[num].Fre.IsEnabled = true;
                    eq_math.My_EQs[num].Q.IsEnabled = false;
                    eq_math.My_EQs[num].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[num], canvas1.ActualHeight / 2 - thumbs[num].Height / 2);
                    //整理Boost框值
                    eq_math.My_EQs[num].Boost.Text = "0";
                }
            }
            // Boost is read again after any centring above, truncated to int, so the BOOST message
            // below matches the thumb's final height.
            eq_math.EQ_duan_list[num].EQduan_Boost = (int)(Canvas.GetTop(thumbs[num]) + thumbs[num].Height / 2 - canvas1.ActualHeight / 2);
           
            //整理频率框值
            eq_math.My_EQs[num].Fre.Text = ((Int32)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[num].EQduan_Hz))).ToString();
            // Draws the curve with the new type before anything is sent.
            eq_math.setPloyLine_one(num);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线

            // Sends TYPE and then BOOST for this band. A bypassed band's type is encoded as −index
            // − 1 (index 2 becomes −3), which is the form Set_Type and Fakedata_Link_Tool decode.
            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.TYPE;
            sh.Segment = (byte)num;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            Struct_test.type_data type_datas = new Struct_test.type_data();
            if (eq_math.My_EQs[num].bypass.IsChecked==false)
                type_datas.type_datas = (SByte)s.SelectedIndex;
            else
                type_datas.type_datas = (SByte)(s.SelectedIndex * -1 - 1);

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == (byte)LinkFunction.LinkValue.alone)//type type  
            {
                send(sh, type_datas);
                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.BOOST;
                Struct_test.boost_data boost_datas = new Struct_test.boost_data();
                boost_datas.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost);
                send(sh, boost_datas);
            }
            else
            {//启动时若先启动分布式，再启动联动，再禁用分布式会出现断线崩溃情况，原因是此时sh.chx=255，发送数据时会出错，所有加个判断
                Console.WriteLine("我进来了");
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, type_datas);
                    sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.BOOST;
                    Struct_test.boost_data boost_datas = new Struct_test.boost_data();
                    boost_datas.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[num].EQduan_Boost);
                    // In the linked case, a 5 ms MainWindow.Sleep separates the TYPE and BOOST
                    // messages.
                    MainWindow.Sleep(5);
                    send(sh, boost_datas);
                }
            }
        }
        /// <summary>
        /// 拖动EQ时，bypass状态点击打开，对应的Thumb启用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // The band index comes from the Tag of the EQ_Type combo under the checkbox's parent.
            // Convert.ToInt32 turns a null Tag into 0, so a missing Tag targets band 0.
            CheckBox checkbox = sender as CheckBox;
            DependencyObject item1 = VisualTreeHelper.GetParent(checkbox);
            //获取My_EQ的EQ_Type
            ComboBox bypass_com1 = eq_math.GetChildObject<ComboBox>(item1, "EQ_Type");
            int i_checked = Convert.ToInt32(bypass_com1.Tag);
            thumbs[i_checked].IsEnabled = true;

            //若bypass状态取消，改变类型重新通过通讯发送数据到MCU端，重新设置参数
            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.TYPE;
            sh.Segment = (byte)i_checked;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            Struct_test.type_data m_type_data = new Struct_test.type_data();
            // After bypass is cleared, the plain type index is sent.
            m_type_data.type_datas = (SByte)bypass_com1.SelectedIndex;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                send(sh, m_type_data);
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                    send(sh, m_type_data);
            }

            eq_math.setPloyLine_one(i_checked);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线
        }
        /// <summary>
        /// 拖动EQ时，bypass状态点击关闭，对应的Thumb禁用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            DependencyObject item0 = VisualTreeHelper.GetParent(checkbox);
            //获取My_EQ的EQ_Type
            ComboBox bypass_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
            int i_checked = Convert.ToInt32(bypass_com.Tag);
            thumbs[i_checked].IsEnabled = false;
            //若bypass状态选中，改变类型重新通过通讯发送数据到MCU端，重新设置参数
            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.TYPE;
            sh.Segment = (byte)i_checked;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            Struct_test.type_data m_type_data = new Struct_test.type_data();
            // After bypass is set, the type is sent as −index − 1; for example, index 0 becomes
            // −1.
            m_type_data.type_datas = (SByte)(bypass_com.SelectedIndex * -1 - 1);
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                send(sh, m_type_data);
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                    send(sh, m_type_data);
            }

            eq_math.setPloyLine_one(i_checked);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线
        }
        /// <summary>
        /// 设置布局中文本框中OnPreviewKeyDown数值，发送数据到MCU端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Enter. Other keys leave the stored value, the curve and the device
            // unchanged.
            if (e.Key == Key.Return)
            {
                TextBox fre = (TextBox)sender;
                DependencyObject item0 = VisualTreeHelper.GetParent(fre);
                //获取My_EQ的EQ_Type
                ComboBox fre_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
                //1:获取My_EQ的Text的值，用于创建发送结构体，设置MCU
                double dValue;
                // Parses with the current culture. Text that is not a number is ignored, and the
                // box keeps what was typed.
                if (!double.TryParse(fre.Text, out dValue))
                    return;
                float dTemp = (float)dValue;

                //每次修改对应EQ_duan_list[i].EQduan_Hz，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
                int duan = Convert.ToInt32(fre_com.Tag);
                // Hz is stored as the frequency's pixel x, truncated to int. The thumb's left uses
                // the untruncated x minus half its ActualWidth.
                eq_math.EQ_duan_list[duan].EQduan_Hz = (int)eq_math.HzForX(dTemp);
                Canvas.SetLeft(thumbs[duan], eq_math.HzForX(dTemp) - thumbs[duan].ActualWidth / 2);
                eq_math.setPloyLine_one(duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
                eq_math.setPloyLine(10);//设置总的线

                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.FRE;
                sh.Segment = (byte)duan;
                sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
                Struct_test.freq_data freq_datas = new Struct_test.freq_data();
                freq_datas.freq_datas = dTemp;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                    send(sh, freq_datas.freq_datas);
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, freq_datas.freq_datas);
                }
                 
                // Only band 0 feeds the high-pass frequency into Clipboard.getCHInput for the
                // current channel and recalculates with getCH_RMS_Auto. Here that happens at once;
                // the wheel path delays it through PulleyPaging.
                if (duan == 0)//只有输入的第一个节点设置会影响自动增益
                {//这三个参数有一个变化（Q值跟haspass值变化），EQ特性都会变化
                    Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = dTemp;
                    Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
                }
            }
        }
        /// <summary>
        /// 设置布局中文本框中OnPreviewKeyDown数值，发送数据到MCU端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox boost = (TextBox)sender;
                DependencyObject item0 = VisualTreeHelper.GetParent(boost);
                //获取My_EQ的EQ_Type
                ComboBox boost_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
                double dTemp = 0;
                // If the text does not parse, or QuanJu.Boost_flag is not 0, nothing is stored,
                // moved or sent.
                if (double.TryParse(boost.Text, out dTemp))
                {
                    if (QuanJu.Boost_flag == 0)//标识符，增益变化时一直在拖动，不让频率变
                    {
                        int i_duan = Convert.ToInt32(boost_com.Tag);
                        //每次修改对应EQ_duan_list[i].EQduan_Boost，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
                        eq_math.EQ_duan_list[i_duan].EQduan_Boost = (int)eq_math.dBForY(dTemp);
                        // top = height / 2 + dBForY(boost) − ActualHeight / 2. For example, y =
                        // −50 on a 452.24-high canvas with a 30-pixel thumb gives 226.12 − 50 − 15
                        // = 161.12. The typed value is used as given, without the ±24 limit that
                        // Thumb_DragDelta applies to the text.
                        Canvas.SetTop(thumbs[i_duan], canvas1.ActualHeight / 2 + eq_math.dBForY(dTemp) - thumbs[i_duan].ActualHeight / 2);
                        eq_math.setPloyLine_one(i_duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
                        eq_math.setPloyLine(10);//设置总的线

                        sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.BOOST;
                        sh.Segment = (byte)i_duan;
                        sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
                        Struct_test.boost_data boost_datas = new Struct_test.boost_data();
                        boost_datas.boost_datas = (float)dTemp;

                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                        if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone 是，所有点都发
                            send(sh, boost_datas.boost_datas);
                        else
                        {
                            if (sh.chx == QuanJu.This_TONGDAO)
                                send(sh, boost_datas.boost_datas);
                        }
                     }
                }
            }
        }
        /// <summary>
        ///设置布局中文本框中OnPreviewKeyDown数值，发送数据到MCU端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox q = (TextBox)sender;
                DependencyObject item0 = VisualTreeHelper.GetParent(q);
                //获取My_EQ的EQ_Type
                ComboBox q_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
                double dTemp = 0;
                // Q changes only the stored value and the curve. The thumb does not move, and the
                // Q_flag gate below must be 0.
                if (double.TryParse(q.Text, out dTemp))
                {
                    if (QuanJu.Q_flag == 0)//标识符，下面的绑定值无效，才进行改变
                    {
                        int i_duan = Convert.ToInt32(q_com.Tag);
                        //每次修改对应EQ_duan_list[i].EQduan_Q，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
                        eq_math.EQ_duan_list[i_duan].EQduan_Q = dTemp;
                        eq_math.setPloyLine_one(i_duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
                        eq_math.setPloyLine(10);//设置总的线
                        //发送值
                        sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.Q_FACTOR;
                        sh.Segment = (byte)i_duan;
                        sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
                        Struct_test.Q_data q_datas = new Struct_test.Q_data();
                        q_datas.Q_datas = (float)dTemp;

                        sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                        if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                            send(sh, q_datas.Q_datas);
                        else
                        {
                            if (sh.chx == QuanJu.This_TONGDAO)
                                send(sh, q_datas.Q_datas);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 色差通道复位，恢复出厂默认设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // The prompt text comes from the first merged resource dictionary, under the key
            // tip_to_reset. If the dialog is cancelled, the method returns before anything is
            // reset or sent.
            ResourceDictionary languange = Application.Current.Resources.MergedDictionaries[0];
            string str = (string)languange["tip_to_reset"];

            if (!MainWindow.Show_isokWindow(str))
                return;

            //对应通道进行设置，生成一个新的构造函数
            if (QuanJu.TestFalge)
                DemoData.EQ_Reset(sh.chx, sh.in_out_flag==(byte)QuanJu.STRUCT_IN_OUT_FLAG.FLAG_IN);

            // In test mode the local demo data is reset first, then CHANNEL_RESTORE is sent with
            // value 1 and status NONE. This method does not change the bands shown on screen.
            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.CHANNEL_RESTORE;
            sh.Segment = (byte)0;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.NONE;
            Struct_test.CH_reset_data CH_reset_datas = new Struct_test.CH_reset_data();
            CH_reset_datas.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                send(sh, CH_reset_datas.reset_datas);
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                    send(sh, CH_reset_datas.reset_datas);
            }
        }
        /// <summary>
        /// 色差通道旁路
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            // Checked: the curve turns grey, the canvas is disabled so its thumbs cannot be
            // dragged, eq_math switches to bypass and the value 1 is sent. Unchecked reverses each
            // step and sends 0.
            CheckBox cb = (CheckBox)sender;
            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.CHANNEL_Bypass;
            sh.Segment = (byte)0;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            Struct_test.CH_bypass_data CH_bypass_datas = new Struct_test.CH_bypass_data();
            if (cb.IsChecked == true)//选中
            {
                CH_bypass_datas.bypass_datas = 1;
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(10);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                    send(sh, CH_bypass_datas.bypass_datas);
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, CH_bypass_datas.bypass_datas);
                }
            }
            else
            {
                CH_bypass_datas.bypass_datas = 0;
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(10);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                    send(sh, CH_bypass_datas.bypass_datas);
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, CH_bypass_datas.bypass_datas);
                }
            }
            // Stores the value built above even when the link rule kept it from being sent.
            CH_Bypass = CH_bypass_datas.bypass_datas;
        }
        /// <summary>
        /// 鼠标滚轮的改变Boost值，ontextChange绑定事件的响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boost_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Reads the text box's current value and ignores e.Delta. Otherwise it does the same
            // work as Boost_KeyUp, without the Enter check.
            TextBox boost = (TextBox)sender;
            DependencyObject item0 = VisualTreeHelper.GetParent(boost);
            //获取My_EQ的EQ_Type
            ComboBox boost_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
            double dTemp = 0;
            if (double.TryParse(boost.Text, out dTemp))
            {
                if (QuanJu.Boost_flag == 0)//标识符，增益变化时一直在拖动，不让频率变
                {
                    int i_duan = Convert.ToInt32(boost_com.Tag);
                    //每次修改对应EQ_duan_list[i].EQduan_Boost，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
                    eq_math.EQ_duan_list[i_duan].EQduan_Boost = (int)eq_math.dBForY(dTemp);
                    Canvas.SetTop(thumbs[i_duan], canvas1.ActualHeight / 2 + eq_math.dBForY(dTemp) - thumbs[i_duan].ActualHeight / 2);
                    eq_math.setPloyLine_one(i_duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
                    eq_math.setPloyLine(10);//设置总的线

                    sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.BOOST;
                    sh.Segment = (byte)i_duan;
                    sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
                    Struct_test.boost_data boost_datas = new Struct_test.boost_data();
                    boost_datas.boost_datas = (float)dTemp;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                        send(sh, boost_datas.boost_datas);
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                            send(sh, boost_datas.boost_datas);
                    }
                }
            }
        }
        /// <summary>
        /// 鼠标滚轮改变频率值，ontextChange绑定事件的响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Fre_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Reads the text box's current value and ignores e.Delta. Otherwise it does the same
            // work as Fre_KeyUp, except for the delayed recalculation on band 0.
            TextBox fre = (TextBox)sender;
            DependencyObject item0 = VisualTreeHelper.GetParent(fre);
            //获取My_EQ的EQ_Type
            ComboBox fre_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
            //1:获取My_EQ的Text的值，用于创建发送结构体，设置MCU
            double dValue;
            if (!double.TryParse(fre.Text, out dValue))
                return;
            float dTemp = (float)dValue;

            //每次修改对应EQ_duan_list[i].EQduan_Hz，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
            int duan = Convert.ToInt32(fre_com.Tag);
            eq_math.EQ_duan_list[duan].EQduan_Hz = (int)eq_math.HzForX(dTemp);
            Canvas.SetLeft(thumbs[duan], eq_math.HzForX(dTemp) - thumbs[duan].ActualWidth / 2);
            eq_math.setPloyLine_one(duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线

            sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.FRE;
            sh.Segment = (byte)duan;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            Struct_test.freq_data freq_datas = new Struct_test.freq_data();
            freq_datas.freq_datas = dTemp;

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                send(sh, freq_datas.freq_datas);
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                    send(sh, freq_datas.freq_datas);
            }
            if (duan == 0)//只有输入的第一个节点设置会影响自动增益
            {//这三个参数有一个变化（Q值跟haspass值变化），EQ特性都会变化
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = dTemp;
                // Each event re-arms pulleyStop. Only the first event of a burst starts
                // PulleyPaging, which calls getCH_RMS_Auto once the wheel has been still for at
                // least 300 ms.
                pulleyStop = true;
                if (pulleySearchStop)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
            }
        }
        /// <summary>
        /// 鼠标滚轮改变品质因素，ontextChange绑定事件的响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Q_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Reads the text box's current value and ignores e.Delta. Otherwise it does the same
            // work as Q_KeyUp.
            TextBox q = (TextBox)sender;
            DependencyObject item0 = VisualTreeHelper.GetParent(q);
            //获取My_EQ的EQ_Type
            ComboBox q_com = eq_math.GetChildObject<ComboBox>(item0, "EQ_Type");
            double dTemp = 0;
            if (double.TryParse(q.Text, out dTemp)) 
            {
                if (QuanJu.Q_flag == 0)//标识符，下面的绑定值无效，才进行改变
                {
                    int i_duan = Convert.ToInt32(q_com.Tag);
                    //每次修改对应EQ_duan_list[i].EQduan_Q，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
                    eq_math.EQ_duan_list[i_duan].EQduan_Q = dTemp;
                    eq_math.setPloyLine_one(i_duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
                    eq_math.setPloyLine(10);//设置总的线
                    //发送值
                    sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.Q_FACTOR;
                    sh.Segment = (byte)i_duan;
                    sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
                    Struct_test.Q_data q_datas = new Struct_test.Q_data();
                    q_datas.Q_datas = (float)dTemp;

                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                        send(sh, q_datas.Q_datas);
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                            send(sh, q_datas.Q_datas);
                    }
                }
            }
        }
        /// <summary>
        /// 滑块改变品质因素，valuechanged绑定事件的响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Finds the band in two steps: from the slider's parent to the Q box, then from the Q
            // box's parent to the EQ_Type combo. The slider value is written to the Q text before
            // it is parsed, so the box shows the slider value even when nothing is stored or sent.
            Slider sld = (Slider)sender;
            DependencyObject item1 = VisualTreeHelper.GetParent(sld);

            //获取My_Eq的Q值
            TextBox EQ_Q = eq_math.GetChildObject<TextBox>(item1, "Q");
            EQ_Q.Text = sld.Value.ToString();
            //2:获取My_EQ的EQ_Type
            DependencyObject item2 = VisualTreeHelper.GetParent(EQ_Q);
            ComboBox EQ_Type_Tag = eq_math.GetChildObject<ComboBox>(item2, "EQ_Type");
            //1:获取My_EQ的Q的值，用于创建发送结构体，设置MCU
            double dTemp = 0;
            // The value is stored and drawn only when it parses and QuanJu.Q_flag is 0.
            if (double.TryParse(EQ_Q.Text, out dTemp) && QuanJu.Q_flag == 0)//标识符，下面的绑定值无效，才进行改变
            {
                int duan = Convert.ToInt32(EQ_Type_Tag.Tag);
                
                //每次修改对应EQ_duan_list[i].EQduan_Q，重新绘制曲线，以及发送对应的值到MCU端三种更新模式：1:修改源通道的值。2:切换通道时 3：点击移动滑块，调整。
                eq_math.EQ_duan_list[duan].EQduan_Q = dTemp;
                eq_math.setPloyLine_one(duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
                eq_math.setPloyLine(10);//设置总的线

                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.Q_FACTOR;
                sh.Segment = (byte)duan;
                sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
                Struct_test.Q_data Q_datas = new Struct_test.Q_data();
                Q_datas.Q_datas = (float)dTemp;
                //解决第一次拖动thumb发送Q_datas.Q_datas为NAN的错误,原理是 GetChildObject找到的是My_EQ2，有初始值，但是tag获取不到值，tag=null
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    // Sending also needs QuanJu.onlyone_flag2 or QuanJu.onlyone_flag to be 1, and
                    // UserControl_SizeChanged sets onlyone_flag to 1. If neither is 1, the Q is
                    // stored and drawn but not sent.
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                        send(sh, Q_datas.Q_datas);
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                            send(sh, Q_datas.Q_datas);
                    }

                }
            }
        }
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the bypass look that matches the channel bypass box and fits the HP and LP
            // slope lists to the user's limit. It then rebuilds EQ_duan_list from each My_EQ's
            // thumbtop, thumbleft and Q text and redraws.
            List<My_EQ> MyEQ = new List<My_EQ>() { HP, EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7, EQ8, LP };
            //初始显示曲线
            if (tongdaoBypass.IsChecked == true)
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(10);
            }
            else
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(10);
            }
            for (int i = 0; i < MyEQ.Count; i++)
            {
                //小于48dB时没有48每频率衰减
                if (i == 0 || i == MyEQ.Count - 1)
                {
                    // When Uesr.IsEQ24dB() is true, the 36 and 48 dB entries are removed.
                    // Otherwise they are appended only if 48dB_L-R is missing, in the
                    // constructor's order, so they get indices 7 to 10 again.
                    if (Uesr.IsEQ24dB())
                    {
                        eq_math.My_EQs[i].EQ_Type.Items.Remove("36dB_Bworth");
                        eq_math.My_EQs[i].EQ_Type.Items.Remove("48dB_Bworth");
                        eq_math.My_EQs[i].EQ_Type.Items.Remove("48dB_Bessel");
                        eq_math.My_EQs[i].EQ_Type.Items.Remove("48dB_L-R");
                    }
                    else
                    {
                        if (!eq_math.My_EQs[i].EQ_Type.Items.Contains("48dB_L-R"))
                        {
                            eq_math.My_EQs[i].EQ_Type.Items.Add("36dB_Bworth");
                            eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bworth");
                            eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_Bessel");
                            eq_math.My_EQs[i].EQ_Type.Items.Add("48dB_L-R");
                        }
                    }
                }
                // Before layout (height 0), 219 is used as the half height.
                if (canvas1.ActualHeight == 0)
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs[i].Height / 2 - 219);
                else
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs[i].Width / 2);
                if (MyEQ[i].Q.Text != "")
                {
                    double qValue;
                    // Commas are replaced by dots and the text is parsed with the invariant
                    // culture, so "1,41" and "1.41" both give 1.41. An empty or unparsable Q
                    // leaves the stored Q as it is.
                    if (double.TryParse(MyEQ[i].Q.Text.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out qValue))
                        eq_math.EQ_duan_list[i].EQduan_Q = qValue;
                }
            }
            // The second pass recomputes the same three fields, with 226.12 (half of the
            // constructor's 452.24) as the half height before layout. Its values are the ones the
            // curves below are drawn from.
            for (int i = 0; i < MyEQ.Count; i++)
            {
                if (canvas1.ActualHeight == 0)
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs[i].Height / 2 - 226.12);
                else
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs[i].Width / 2);
                if (MyEQ[i].Q.Text != "")
                {
                    double qValue;
                    if (double.TryParse(MyEQ[i].Q.Text.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out qValue))
                        eq_math.EQ_duan_list[i].EQduan_Q = qValue;
                }
            }
            // The single-band line is drawn for QuanJu.This_DUAN, the band last recorded by
            // Thumb_DragDelta.
            eq_math.setPloyLine_one(QuanJu.This_DUAN);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            // Binds the Tag dynamically to the Enable resource, then applies the same non-bypassed
            // look as tongdaoBypass_Click, but sends nothing.
            checkbox.SetResourceReference(CheckBox.TagProperty, "Enable");

            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            eq_math.CH_bypass_OFF(10);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线

        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            // Binds the Tag dynamically to the Disable resource, then applies the same bypassed
            // look as tongdaoBypass_Click, but sends nothing.
            checkbox.SetResourceReference(CheckBox.TagProperty, "Disable");
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
            canvas1.IsEnabled = false;
            eq_math.CH_bypass_ON(10);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线
        }

        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            // The released thumb's band number is used only for the redraw; the message below
            // takes its band from This_DUAN.
            int duan = Convert.ToInt32(thumb.Tag.ToString());
            eq_math.setPloyLine_one(duan);//设置当前拖动的节点的线(用于绘制XIANGWEI线)
            eq_math.setPloyLine(10);//设置总的线

            string text = HP.Fre.Text;   //右键拖动Thunmb时，切换显示Bypass后会出现修改的频率值上市右键前的值，导致缩频失败
            double dTemp = 20;
            // The HP frequency is stored and recalculated only when HP's text parses. The starting
            // value of 20 is always overwritten by TryParse, which writes 0 when it fails.
            if (double.TryParse(text, out dTemp))
            {
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = dTemp;

                Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            }

            // The band comes from QuanJu.This_DUAN, last set by Thumb_DragDelta, not from this
            // thumb's Tag. The Tag only picks the message kind.
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = (byte)QuanJu.STRUCT_STATUS_FLAG.SET;
            // The final value is sent without the drag throttle. The position where the drag
            // stopped reaches the device even if the last throttled send was up to ten events
            // earlier, as long as both send gates are open.
            float fTemp = (float)eq_math.XForHZ(eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz);
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.FRE;
                if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone ，所有的参数都要修改
                    send(sh, fTemp);
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, fTemp);
                }
            }
            else
            {
                sh.Function_code = (byte)QuanJu.STRUCT_FUNCTION_FLAG_input.FREQandBOOST;
                Struct_test.filter_freq_and_boost_data channelData = new Struct_test.filter_freq_and_boost_data();
                channelData.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                channelData.f_freq.freq_datas = fTemp;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == (byte)LinkFunction.LinkValue.alone)//link 为 alone 是，所有点都发
                    send(sh, channelData);
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                        send(sh, channelData);
                }

            }
        }

        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows the phase polyline while the XiangWei box is checked and hides it otherwise.
            if (XiangWei.IsChecked.Value == true)
                eq_math.polyline_XiangWei.Visibility = Visibility.Visible;
            else
                eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
        }

        private void send(Struct_test.structHeader heder, Object obj)
        {
            // Both gates must be open: init_flag is 1 (set at the end of the first size change)
            // and senddata_flag is 0 (cleared after Delete_Link_Tool's copy). Otherwise the
            // message is dropped without notice. The body is passed on as it was given, whether a
            // bare value or a whole struct.
            if (init_flag == 1 && senddata_flag == 0)
            {//此处发送的是header+body（body的结构体形式不同，所以发送body数据）
                Udp.UDP.send(heder, obj); }
        }
        //设置标识：输入输出通道
        public void Set_in_out_flag(Byte flag)
        {
            // Overrides the FLAG_IN set in the constructor. tongdaofuwei_click compares this field
            // with FLAG_IN when it resets the demo data.
            sh.in_out_flag = flag;
        }
    }
}
