/*
 * Edits a seven-band parametric EQ for one channel. It draws a frequency-response canvas with one
 * draggable Thumb per band and keeps each band's type, frequency, boost, Q and bypass both in
 * eq_math.EQ_duan_list and in the My_EQ rows EQ1–EQ7. Every edit is sent to the device as the
 * shared header sh plus a payload through send. Band state is held in canvas coordinates:
 * EQduan_Hz is an x position and EQduan_Boost a y offset from the vertical centre, converted
 * through eq_math's HzForX/XForHZ and dBForY/YFordb. The constructor builds the thumbs and binds
 * their position to each row, and UserControl_SizeChanged draws the grid and curves and then sets
 * init_flag, which send requires before it transmits anything. Link_Tool, Fakedata_Link_Tool and
 * Delete_Link_Tool tie the rows of a Page_Input_Tongdao_one page to the shared
 * QuanJu.allInput_tongdao_one, either by two-way bindings or by a one-time copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.Page;


namespace 上位机控制程序1.F400_100
{
    /// <summary>
    /// Page_Tongdao_7.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Tongdao_7 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Number of bands on this page. It sizes eq_math, the thumb list and every per-band loop,
        /// and matches the seven rows EQ1–EQ7 that the constructor adds to eq_math.My_EQs.
        /// </summary>
        public static int Allduan = 7;

        //初始化频率
        public int dingya = 120;


        /// <summary>
        /// Created in a field initializer with Allduan, so it already exists when the constructor
        /// body adds the My_EQ rows and sets the fixed canvas size.
        /// </summary>
        public 上位机控制程序1.MyTool.EQ_Math eq_math = new MyTool.EQ_Math(Allduan);

        /// <summary>
        /// While this is 1, send drops every packet. Delete_Link_Tool raises it around its
        /// unbinding, so the values it writes back into the controls do not go out again through
        /// the change handlers.
        /// </summary>
        public int senddata_flag;

        /// <summary>
        /// One thumb per band. The list index, the thumb's Tag string and the band index are the
        /// same number, and handlers rely on that to go from a thumb back to its EQ_duan_list
        /// entry.
        /// </summary>
        public List<Thumb> thumbs = new List<Thumb>();

        /// <summary>
        /// Set to 1 at the end of UserControl_SizeChanged. Until then send ignores every call, so
        /// nothing is transmitted while the control is still being built and laid out.
        /// </summary>
        public int init_flag = 0;

        public int tongdao;

        /// <summary>
        /// Counts DragDelta events so that a drag sends a packet only when the count exceeds 10,
        /// i.e. on every 11th event, then starts again from 0.
        /// </summary>
        int delayCount = 0;

        /// <summary>
        /// Counts DragDelta events so that the curves are redrawn only on every third event of a
        /// drag.
        /// </summary>
        int numCount = 0;
        /// <summary>
        /// Grid lines added to canvas1 by the previous size change. The list is kept so the next
        /// size change can remove exactly those lines before drawing new ones.
        /// </summary>
        private List<Line> gridLines = new List<Line>();

        /// <summary>
        /// When true, band frequencies are limited to 150–8000 Hz, the initial thumbs are spread
        /// over that range, and UserControl_Loaded hides the bypass controls.
        /// </summary>
        public bool isMIC;

        /// <summary>
        /// Last channel bypass byte chosen by tongdaoBypass_Click: 1 when the channel is bypassed,
        /// 0 when it is active.
        /// </summary>
        public byte CH_Bypass;

        public bool QuanJu_flag;

        /// <summary>
        /// One packet header shared by all sending handlers. Each of them overwrites Function_code,
        /// Segment, Status_code and Link before calling send. chx is only set in the constructor
        /// and in UserControl_SizeChanged, so it carries over between calls.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();

        public Page_Input_Tongdao_5 link_tongdao;

        /// <summary>
        /// Holds the Canvas.Left setter created for the last thumb in the constructor's styling
        /// loop.
        /// </summary>
        public Setter testsetter;

        /// <summary>
        /// Set to 1 while Delete_Link_Tool rewrites a row's EQ_Type.SelectedIndex, so that
        /// My_EQ_SelectionChanged returns early and sends no type or boost packet for that write.
        /// </summary>
        int typelinkflag = 0;

        /// <summary>
        /// Set true by each Fre_MouseWheel event on band 0. The background loop in fl clears it and
        /// sleeps 300 ms, and keeps looping while further wheel events set it again.
        /// </summary>
        private bool pulleyStop = true;

        /// <summary>
        /// True when no PulleyPaging wait is running. Fre_MouseWheel starts a new wait only in that
        /// case, and PulleyPaging sets the flag back once its delayed call has run.
        /// </summary>
        private bool pulleySearchStop = true;
        //初始化构造函数
        public Page_Tongdao_7()
        {
            // Head 0x55 and in_out_flag 0 stay fixed for every packet from this page; later code
            // changes only the other header fields.
            sh.Head = 0x55;
            sh.in_out_flag = 0x00;

            // Must run before anything below: EQ1–EQ7, canvas1 and the other named XAML elements
            // are null until InitializeComponent has built them.
            InitializeComponent();
            // Makes this control the source for XAML bindings that give no explicit source.
            this.DataContext = this;
            if (this.Name != "")
            {
                // The channel number is the single character at index 10 of the element's Name,
                // parsed as a byte. For example, a Name whose eleventh character is '3' gives chx
                // 3. A Name shorter than eleven characters makes Substring throw, and a non-digit
                // there makes byte.Parse throw.
                string str_lastchar = this.Name.Substring(10, 1);
                sh.chx = byte.Parse(str_lastchar);
            }
            else
            {
                // chx falls back to 254 when the control has no Name.
                sh.chx = 254;
            };


            // Fixed canvas size given to eq_math so that HzForX and dBForY give usable coordinates
            // before layout measures canvas1. UserControl_Loaded uses the same 452.24 when
            // canvas1.ActualHeight is still 0.
            eq_math.canvas_ActualHeight = 452.24;
            eq_math.canvas_ActualWidth = 1107.3;
            // The order of adding fixes the band index: EQ1 is band 0. Band 0 is the one clamped
            // to dingya and written to EQ_HP_Fre.
            eq_math.My_EQs.Add(EQ1);
            eq_math.My_EQs.Add(EQ2);
            eq_math.My_EQs.Add(EQ3);
            eq_math.My_EQs.Add(EQ4);
            eq_math.My_EQs.Add(EQ5);
            eq_math.My_EQs.Add(EQ6);
            eq_math.My_EQs.Add(EQ7);

            for (int i = 0; i < Allduan; i++)
            {
                // Items are cleared and refilled in a fixed order, and the position in this list
                // is the type code stored in EQduan_type and sent in type packets. Handlers treat
                // indexes 0–2 as types with a boost, 3 as having neither Q nor boost, 4–6 as
                // having Q but no boost, and 7 and above as neither. Reordering these lines would
                // change what every stored or received code means.
                eq_math.My_EQs[i].EQ_Type.Items.Clear();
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



            for (int i = 0; i < Allduan; i++)
            {

                // Every thumb is 30×30, so its centre lies 15 px from its left and top edges. That
                // 15 reappears in the −15 drag limits and in the "+ Width/2" terms that turn a
                // thumb position into a band coordinate.
                Thumb thumb = new Thumb { Width = 30, Height = 30, FontSize = 18, FontFamily = new System.Windows.Media.FontFamily("Arial") };
                thumbs.Add(thumb);
                // Tag is the zero-based band index as a string, which handlers parse back; the
                // tooltip shows the one-based number.
                thumbs[i].Tag = i.ToString();
                thumbs[i].ToolTip = (i + 1).ToString();
                // This style is temporary: the last loop of this constructor replaces it with a
                // style based on the same resource that also carries the position setters.
                thumbs[i].Style = (Style)(thumbs[i]).FindResource("ThumbLND_Style");
                // DragDelta moves the thumb and sends throttled updates during a drag;
                // PreviewMouseLeftButtonUp sends one final packet when the button is released.
                thumbs[i].DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.Thumb_DragDelta);
                thumbs[i].PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonUp);

            }




            for (int i = 0; i < Allduan; i++)
            {
                // All rows share these handlers, so each handler works out its band from the
                // sender. SelectionChanged reads the ComboBox's Tag directly. The text boxes,
                // slider and bypass box look up the sibling EQ_Type ComboBox through
                // GetChildObject on their visual parent and read its Tag.
                eq_math.My_EQs[i].EQ_Type.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.My_EQ_SelectionChanged);
                eq_math.My_EQs[i].Fre.KeyUp += new System.Windows.Input.KeyEventHandler(Fre_KeyUp);
                eq_math.My_EQs[i].Boost.KeyUp += new System.Windows.Input.KeyEventHandler(Boost_KeyUp);
                eq_math.My_EQs[i].Q.KeyUp += new System.Windows.Input.KeyEventHandler(Q_KeyUp);

                eq_math.My_EQs[i].Fre.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(Fre_MouseWheel);
                eq_math.My_EQs[i].Boost.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(Boost_MouseWheel);
                eq_math.My_EQs[i].Q.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(Q_MouseWheel);
                eq_math.My_EQs[i].slider_Q.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
                eq_math.My_EQs[i].bypass.Unchecked += new RoutedEventHandler(bypass_Unchecked);
                eq_math.My_EQs[i].bypass.Checked += new RoutedEventHandler(bypass_Checked);
                // The Tag set here is the band index string that every row handler parses to find
                // its band.
                eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();

            }

            // The same seven rows, in the same order, as eq_math.My_EQs.
            List<My_EQ> lists = new List<My_EQ> { EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7 };

            // Initial thumb layout. thumbtop centres each thumb vertically: 452.24 / 2 − 15 =
            // 211.12, which is a boost offset of 0.
            for (int i = 0; i < lists.Count; i++)
            {

                //绑到thumb自定义属性
                lists[i].thumbtop = eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2;

                // In MIC mode the seven thumbs are spread evenly in x from HzForX(150) − 15, one
                // seventh of the 150–8000 Hz span apart. Otherwise they sit 1107.3 / 7 ≈ 158.19 px
                // apart, so band 0 is at 0 and band 6 at about 949.1.
                if (isMIC == true)
                {

                    lists[i].thumbleft = eq_math.HzForX(150) - 15 + (eq_math.HzForX(8000) - eq_math.HzForX(150)) / Allduan * i;
                }
                else
                {
                    lists[i].thumbleft = eq_math.canvas_ActualWidth / 7 * i;
                }


                // Two-way bindings from Canvas.Left and Canvas.Top to the row's thumbleft and
                // thumbtop. While a thumb has no local Canvas.Left or Top value, these style
                // setters place it from the row's stored position.
                testsetter = new Setter()
                {
                    Property = Canvas.LeftProperty,
                    Value = new Binding("thumbleft")
                    { Source = lists[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }

                };


                Setter setterx = new Setter()
                {
                    Property = Canvas.TopProperty,
                    Value = new Binding("thumbtop")
                    { Source = lists[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }

                };



                //给Thumb加附加属性
                Style style = new Style()
                {
                    BasedOn = FindResource("ThumbLND_Style") as Style,
                    Setters =
                    {
                        testsetter,setterx
                    },
                    TargetType = thumbs[i].GetType()
                };

                thumbs[i].Style = style;


            }




        }





        /// <summary>
        /// Binds each of the ten rows of the given page (HP, EQ1–EQ8, LP) two-way to the row at the
        /// same position in QuanJu.allInput_tongdao_one. After this, edits in either page show in
        /// both. The bindings cover bypass, type index, Fre/Boost/Q text and thumb position.
        /// Delete_Link_Tool removes them again.
        /// </summary>
        public void Link_Tool(Page.Page_Input_Tongdao_one link_tongdao)
        {
            Binding binding;

            List<My_EQ> EQs = new List<My_EQ> { link_tongdao.HP,link_tongdao.EQ1,link_tongdao.EQ2,link_tongdao.EQ3,link_tongdao.EQ4,
                link_tongdao.EQ5,link_tongdao.EQ6,link_tongdao.EQ7,link_tongdao.EQ8, link_tongdao.LP};

            List<My_EQ> allEQs = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,QuanJu.allInput_tongdao_one.EQ6,QuanJu.allInput_tongdao_one.EQ7,QuanJu.allInput_tongdao_one.EQ8,QuanJu.allInput_tongdao_one.LP};

            // Runs over all ten rows, while this page has only seven thumbs; the thumbs.Count
            // check at the end of the loop limits the band updates to the first seven.
            for (int i = 0; i < EQs.Count; i++)
            {

                //绑 旁路
                binding = new Binding();
                binding.Source = allEQs[i];
                binding.Path = new PropertyPath("bypass_IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // The page's row follows the shared row's bypass_IsChecked, and changes flow back
                // to it as soon as they happen.
                EQs[i].SetBinding(Page.My_EQ.bypass_IsCheckedProperty, binding);


                //绑 EQ_Type
                binding = new Binding();
                binding.Source = allEQs[i].EQ_Type;
                binding.Path = new PropertyPath("SelectedIndex");
                binding.Mode = BindingMode.TwoWay;
                // Binds the type by SelectedIndex, so both pages must fill their type lists in the
                // same order for an index to mean the same type.
                EQs[i].EQ_Type.SetBinding(ComboBox.SelectedIndexProperty, binding);



                //绑 Fre
                binding = new Binding();
                binding.Source = allEQs[i].Fre;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                EQs[i].Fre.SetBinding(TextBox.TextProperty, binding);



                //绑 Boost
                binding = new Binding();
                binding.Source = allEQs[i].Boost;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                EQs[i].Boost.SetBinding(TextBox.TextProperty, binding);

                //绑 Q
                binding = new Binding();
                binding.Source = allEQs[i].Q;
                binding.Path = new PropertyPath("Text");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                EQs[i].Q.SetBinding(TextBox.TextProperty, binding);



                //绑到thumb自定义属性  thumbleft_property
                binding = new Binding();
                binding.Source = allEQs[i];
                binding.Path = new PropertyPath("thumbleft");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                EQs[i].SetBinding(Page.My_EQ.thumbleftProperty, binding);

                //绑到thumb自定义属性  thumbtop_property
                binding = new Binding();
                binding.Source = allEQs[i];
                binding.Path = new PropertyPath("thumbtop");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                EQs[i].SetBinding(Page.My_EQ.thumbtopProperty, binding);


                // The channel bypass binding is the same on every pass, so each pass replaces the
                // identical binding made by the pass before.
                binding = new Binding();
                binding.Source = QuanJu.allInput_tongdao_one.tongdaoBypass;
                binding.Path = new PropertyPath("IsChecked");
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                link_tongdao.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, binding);


                // Only the first seven rows update this page's band coordinates. The boost offset
                // is thumbtop + 15 − canvas height / 2, so a thumbtop of 211.12 on a 452.24 canvas
                // gives 0. The Hz coordinate is thumbleft + 15, the thumb's centre x.
                if (i < thumbs.Count)
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)((double)allEQs[i].thumbtop + (double)thumbs[i].Height / 2.0 - canvas1.ActualHeight / 2);
                    eq_math.EQ_duan_list[i].EQduan_Hz = (int)((double)allEQs[i].thumbleft + (double)thumbs[i].Width / 2.0);
                }


            }
        }
        //临时数据
        public void Fakedata_Link_Tool(Page.Page_Input_Tongdao_one link_tongdao,int num)
        {
            List<My_EQ> EQs = new List<My_EQ> { link_tongdao.HP,link_tongdao.EQ1,link_tongdao.EQ2,link_tongdao.EQ3,link_tongdao.EQ4,
                link_tongdao.EQ5,link_tongdao.EQ6,link_tongdao.EQ7,link_tongdao.EQ8, link_tongdao.LP};

            List<My_EQ> allEQs = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,QuanJu.allInput_tongdao_one.EQ6,QuanJu.allInput_tongdao_one.EQ7,QuanJu.allInput_tongdao_one.EQ8,QuanJu.allInput_tongdao_one.LP};

            int i = 0;
            // An ActualHeight of 0 means canvas1 has not been measured yet, so positions are
            // computed from the stored data through eq_math's fixed canvas size instead of from
            // canvas pixels.
            if (this.canvas1.ActualHeight == 0)
            {

                for (i = 0; i < EQs.Count; i++)
                {
                    allEQs[i].bypass_IsChecked = EQs[i].bypass_IsChecked;

                    allEQs[i].EQ_Type.SelectedIndex = EQs[i].EQ_Type.SelectedIndex;

                    allEQs[i].Fre.Text = EQs[i].Fre.Text;

                    allEQs[i].Boost.Text = EQs[i].Boost.Text;

                    allEQs[i].Q.Text = EQs[i].Q.Text;

                    allEQs[i].thumbleft = EQs[i].thumbleft;

                    allEQs[i].thumbtop = EQs[i].thumbtop;

                    // Set on every pass. Within the same pass it is then overwritten by the stored
                    // channel bypass byte, so that byte (1 means checked) decides the final state.
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                    // Stored dB and Hz are turned into canvas coordinates with this page's
                    // eq_math, and Q is rounded to two decimals.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.input_Data[num].input[i].f_Q.Q_datas,2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1;

                    // The displayed text is replaced with the stored values; the frequency is
                    // truncated to a whole number of Hz.
                    allEQs[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();

                    allEQs[i].Fre.Text = ((int)QuanJu.input_Data[num].input[i].f_freq.freq_datas).ToString();
                    allEQs[i].Q.Text = QuanJu.input_Data[num].input[i].f_Q.Q_datas.ToString();

                    // A negative stored type marks a bypassed band, encoded as −(index + 1). For
                    // example, −3 becomes −(−3) − 1 = 2, which is index 2 with bypass on. A stored
                    // 2 stays index 2 with bypass off.
                    if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)
                    {
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas * -1 - 1;
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;
                    }
                    else
                    {
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                        QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.input_Data[num].input[i].f_Type.type_datas;
                    }

                    // The thumb is positioned so its centre falls on the band's point: left is the
                    // frequency's x minus half of thumb 0's width, and top is the dB y plus half
                    // the canvas height minus half of thumb 0's height.
                    allEQs[i].thumbleft = eq_math.HzForX(QuanJu.input_Data[num].input[i].f_freq.freq_datas) - thumbs[0].Width / 2;
                    allEQs[i].thumbtop = eq_math.dBForY(QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[0].Height / 2 + eq_math.canvas_ActualHeight / 2;

                }

            }
            else
            {
                // When the canvas has been measured, only the copy is done, and the band
                // coordinates come from the copied thumb positions.
                for (i = 0; i < EQs.Count; i++)
                {
                    allEQs[i].bypass_IsChecked = EQs[i].bypass_IsChecked;

                    allEQs[i].EQ_Type.SelectedIndex = EQs[i].EQ_Type.SelectedIndex;

                    allEQs[i].Fre.Text = EQs[i].Fre.Text;

                    allEQs[i].Boost.Text = EQs[i].Boost.Text;

                    allEQs[i].Q.Text = EQs[i].Q.Text;

                    allEQs[i].thumbleft = EQs[i].thumbleft;

                    allEQs[i].thumbtop = EQs[i].thumbtop;

                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                    // Same conversion as in Link_Tool: boost offset = thumbtop + 15 − ActualHeight
                    // / 2 and Hz x = thumbleft + 15, with thumb 0's size used for every row.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = (int)((double)EQs[i].thumbtop + (double)thumbs[0].Height / 2.0 - canvas1.ActualHeight / 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = (int)((double)EQs[i].thumbleft + (double)thumbs[0].Width / 2.0);


                }
            }

        }





        //解除绑定
        public void Delete_Link_Tool(Page.Page_Input_Tongdao_one link_tongdao)
        {


            // Undoes Link_Tool for the given page. For each property it clears the binding and
            // then writes the shared row's current value back locally, so the page keeps what it
            // showed but stops following the shared row.
            List<My_EQ> MyEQ = new List<My_EQ> { link_tongdao.HP,link_tongdao.EQ1,link_tongdao.EQ2,link_tongdao.EQ3,link_tongdao.EQ4,
                link_tongdao.EQ5,link_tongdao.EQ6,link_tongdao.EQ7,link_tongdao.EQ8, link_tongdao.LP};

            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4,
                QuanJu.allInput_tongdao_one.EQ5,QuanJu.allInput_tongdao_one.EQ6,QuanJu.allInput_tongdao_one.EQ7,QuanJu.allInput_tongdao_one.EQ8,QuanJu.allInput_tongdao_one.LP};





            // Queued on the dispatcher, so this runs later on the UI thread, after the method has
            // returned.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Suppresses sending while the values below are written; the flag is reset once
                // every row has been processed.
                senddata_flag = 1;

                for (int i = 0; i < MyEQ.Count; i++)
                {

                    // Clear comes before write: writing while the two-way binding is still in
                    // place would push the value back into the shared row.
                    BindingOperations.ClearBinding(MyEQ[i], Page.My_EQ.bypass_IsCheckedProperty);
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;




                    // Brackets the SelectedIndex write so that My_EQ_SelectionChanged returns
                    // early for it.
                    typelinkflag = 1;
                    BindingOperations.ClearBinding(MyEQ[i].EQ_Type, System.Windows.Controls.Primitives.Selector.SelectedIndexProperty);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;

                    BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;

                    BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;

                    BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;

                    BindingOperations.ClearBinding(MyEQ[i], Page.My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;

                    BindingOperations.ClearBinding(MyEQ[i], Page.My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;


                    // The channel bypass is unbound and copied on each of the ten passes; only the
                    // first pass changes anything.
                    BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                    link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;

                }

                senddata_flag = 0;

            }));

        }
        //滤波器拖动
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {

            // Handles one drag step. It computes and clamps the new position, moves the thumb, and
            // stores the thumb's centre as the band's coordinates. It then updates the Fre and
            // Boost text, sends a throttled packet and redraws the curves on every third event.
            Thumb thumb = (Thumb)sender;

            // A nonzero CPCR for the current channel turns on the dingya floor for band 0.
            byte inp = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;

            //拖拽修改层次关系
            if (thumb.Parent is Canvas canvas)
            {
                // Raises the dragged thumb above every other canvas child, one above the highest
                // current ZIndex.
                var others = canvas.Children.OfType<UIElement>().Where(x => x != sender);

                if (others.Count() > 0)
                {
                    int maxIndex = others.Select(x => Panel.GetZIndex(x)).Max();
                    Panel.SetZIndex(thumb, maxIndex + 1);
                }

            }

            // The new position is the current Canvas.Left/Top plus the drag delta. Top is kept
            // between −15 and height − ActualHeight / 2 so the centre stays on the canvas; on a
            // 452.24 canvas with a 30 px thumb, top lies in −15 to 437.24.
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;
            if (top <= -15) { top = -15; }
            if (top >= (canvas1.ActualHeight - thumb.ActualHeight / 2)) { top = canvas1.ActualHeight - thumb.ActualHeight / 2; }

            //输入时拖动限制
            if ((inp != 0 & thumb.Tag.ToString() == "0"))
            {
                if (left <= eq_math.HzForX(dingya) - 15) { left = eq_math.HzForX(dingya) - 14; }
            }
            else { if (left <= -15) { left = -15; } }

            if (left <= -15) { left = -15; }
            // Keeps the thumb's centre inside the right edge of the canvas.
            if (left >= (canvas1.ActualWidth - thumb.ActualWidth / 2)) { left = canvas1.ActualWidth - thumb.ActualWidth / 2; }

            // The Tag is parsed back to the band index. The index is also stored in
            // QuanJu.This_DUAN, which Thumb_PreviewMouseLeftButtonUp uses to choose the band it
            // sends.
            int i = Convert.ToInt32(thumb.Tag.ToString());

            sh.Segment = (byte)i;
            QuanJu.This_DUAN = (sbyte)i;
            sh.Status_code = 0x01;
            // The thumb is first reset to the vertical centre. Only types 0–2 then take the
            // dragged top; every other type stays centred, so it keeps a boost of 0.
            Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
            delayCount = delayCount + 1;

            sh.Function_code = 0x20;
            Struct_test.freq_data freq_Data = new Struct_test.freq_data();
            freq_Data.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz);
            //输出时拖动限制
            if (thumb.Tag.ToString() == "0" & inp != 0 & freq_Data.freq_datas < dingya)
            { freq_Data.freq_datas = dingya; }

            if (eq_math.My_EQs[i].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[i].EQ_Type.SelectedIndex >= 0)
            {
                Canvas.SetTop(thumb, top);
            }
            else
            {
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
            }
            sh.Function_code = 0x21;
            // The sent boost and frequency are read from EQ_duan_list before this event's position
            // is stored there, so they describe the previous drag event.
            Struct_test.filter_freq_and_boost_data filter_Data = new Struct_test.filter_freq_and_boost_data();
            filter_Data.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost);
            filter_Data.f_freq.freq_datas = (float)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz);

            // Link comes from LinkFunction for this channel. The packet is sent when Link is 0, or
            // when chx is the channel currently selected in QuanJu.This_TONGDAO; the same rule
            // guards every send on this page.
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            // Events 1–10 only increase the counter; the 11th resets it to 0 and sends, and the
            // pattern repeats.
            if (delayCount > 10)
            {
                delayCount = 0;
                if (sh.Link == 0)
                {  send(sh, filter_Data); }
                else if (sh.chx == QuanJu.This_TONGDAO) { send(sh, filter_Data); }
            }

            // Left is applied after the packet has been prepared. The band's coordinates are then
            // read back from the thumb's real position, so the clamps above apply: boost offset =
            // top + 15 − height / 2 and Hz x = left + 15.
            Canvas.SetLeft(thumb, left);


            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost = Canvas.GetTop(thumb) + thumb.Height / 2 - (canvas1.ActualHeight / 2);
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz = Canvas.GetLeft(thumb) + thumb.Width / 2;


            //判断限制mic的频率
            if (isMIC == true)
            {
                // In MIC mode the Fre text shows at most 8000; no lower limit is applied here.
                if (eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz) > 8000)
                {
                    eq_math.My_EQs[i].Fre.Text = (8000).ToString();
                }
                else
                {
                    eq_math.My_EQs[i].Fre.Text = ((int)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz)).ToString();
                }

            }

            else
            {
                eq_math.My_EQs[i].Fre.Text =
                    ((int)eq_math.XForHZ(eq_math.EQ_duan_list[i].EQduan_Hz)).ToString();
            }

            // The Boost text is held to ±24 dB. Example: a y offset that YFordb converts to 30
            // shows as 24. EQduan_Boost itself is not limited.
            if (eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost) > 24)
            {
                eq_math.My_EQs[i].Boost.Text = (24).ToString();
            }
            else if (eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost) < -24)
            {
                eq_math.My_EQs[i].Boost.Text = (-24).ToString();
            }
            else
            {
                eq_math.My_EQs[i].Boost.Text = eq_math.YFordb(eq_math.EQ_duan_list[i].EQduan_Boost).ToString();
            }


            // Curves are redrawn on every third event to limit redraw work during a drag.
            numCount = numCount + 1;
            if (numCount > 2)
            {
                numCount = 0;
                eq_math.setPloyLine_one(i);
                eq_math.setPloyLine(Allduan);
            }
        }

        //控件大小初始化
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {


            //画线
            foreach (Line oldLine in gridLines)
            {
                // Removes the grid lines drawn at the previous size so that repeated resizes do
                // not stack them.
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            // Nine horizontal lines at eighths of the height, from the top edge to the bottom
            // edge; on a 452.24 px canvas they are about 56.53 px apart.
            for (int i = 0; i < 9; i++)
            {
                var item = new Line();
                item.Stroke = System.Windows.Media.Brushes.Gray;
                item.X1 = 0;
                item.Y1 = canvas1.ActualHeight / 8 * i;
                item.X2 = canvas1.ActualWidth;
                item.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Remove(item);
                canvas1.Children.Add(item);
                gridLines.Add(item);
            }
            // The 28 frequencies get one vertical line each, placed by HzForX. They are whole
            // decades and their multiples from 20 Hz to 20 kHz.
            double[] xferDouble = new double[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            for (int i = 0; i < 28; i++)
            {
                var item = new Line();
                item.Stroke = System.Windows.Media.Brushes.Gray;
                item.X1 = eq_math.HzForX(xferDouble[i]);
                item.Y1 = 0;
                item.X2 = eq_math.HzForX(xferDouble[i]);
                item.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(item);
                canvas1.Children.Add(item);
                gridLines.Add(item);
            }




            // Prepares the header for the current channel with function 0x1B and Link. chx is
            // replaced with QuanJu.This_TONGDAO here; nothing is sent in this method.
            sh.Function_code = 0x1B;
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Segment = 0;
            sh.Status_code = 0x02;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            // Allows Slider_ValueChanged to send Q changes from here on.
            QuanJu.onlyone_flag = 1;

            for (int i = 0; i < Allduan; i++)
            {

                // Restores each ComboBox from the stored type. EQduan_type must already be a plain
                // index here; Init_Type is what turns negative bypass codes into one.
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
            }

            eq_math.setPloyLine(Allduan);


            // Blue curve for an active channel. The grey #FFC1C1C1 is used instead whenever the
            // channel is bypassed.
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));

            eq_math.polyline_XiangWei.Stroke = new SolidColorBrush(Colors.Red);
            //画滤波器
            canvas1.SnapsToDevicePixels = true;

            // Each drawn element is removed and re-added, so it appears once and after the grid
            // lines. Because later children draw on top, the curves cover the grid and the thumbs,
            // added last, cover the curves.
            canvas1.Children.Remove(eq_math.path);
            canvas1.Children.Add(eq_math.path);

            canvas1.Children.Remove(eq_math.polyline);
            canvas1.Children.Add(eq_math.polyline);

            canvas1.Children.Remove(eq_math.polyline_XiangWei);
            canvas1.Children.Add(eq_math.polyline_XiangWei);
            // The phase curve stays hidden until the XiangWei toggle is checked.
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;


            for (int i = 0; i < Allduan; i++)
            {
                canvas1.Children.Remove(thumbs[i]);
                canvas1.Children.Add(thumbs[i]);
            }





            // From this point send transmits, unless senddata_flag is set.
            init_flag = 1 ;


        }








        //类型初始化，用于初始化打开界面显示disable图
        public void Init_Type()
        {



            // Decodes each stored type. A negative code −(index + 1) becomes its index with bypass
            // on; for example −1 becomes index 0, bypassed. The decoded value is written back to
            // EQ_duan_list so later reads see a plain index.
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
        //滤波器类型更改事件
        private void My_EQ_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            Struct_test.type_data type_Data = new Struct_test.type_data();
            Struct_test.boost_data boost_Data = new Struct_test.boost_data();

            // Applies a new filter type to its band. It enables or disables the thumb and the
            // Fre/Q/Boost boxes to suit the type, and centres the thumb for types without boost.
            // It then redraws and sends the type followed by the boost.
            ComboBox comboBox = (ComboBox)sender;
            //此函数在界面初始化后执行
            if (!this.IsLoaded) { return; }
            // Ignores changes before the control is loaded, a SelectedIndex of −1, and the
            // rewrites Delete_Link_Tool brackets with typelinkflag.
            if (comboBox.SelectedIndex < 0 || typelinkflag == 1) { return; }

            // The new type is stored before the curve is redrawn, so setPloyLine draws with it.
            eq_math.EQ_duan_list[Convert.ToInt32(comboBox.Tag.ToString())].EQduan_type = comboBox.SelectedIndex;


            int thumb_num = Convert.ToInt32(comboBox.Tag.ToString());
            eq_math.My_EQs[thumb_num].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[thumb_num].EQduan_Hz), 0)).ToString();

            // For a bypassed band only the thumb is disabled; the boxes and position are left as
            // they were.
            if (eq_math.My_EQs[thumb_num].bypass.IsChecked == true)
            {
                thumbs[thumb_num].IsEnabled = false;
            }
            else
            {
                if (eq_math.My_EQs[thumb_num].EQ_Type.SelectedIndex < 7 && eq_math.My_EQs[thumb_num].EQ_Type.SelectedIndex >= 0)
                {
                    if (eq_math.My_EQs[thumb_num].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[thumb_num].EQ_Type.SelectedIndex >= 0)
                    {

                        thumbs[thumb_num].IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Fre.IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Q.IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Boost.IsEnabled = true;

                        eq_math.My_EQs[thumb_num].Boost.Text = eq_math.YFordb(eq_math.EQ_duan_list[thumb_num].EQduan_Boost).ToString();
                    }
                    else if (eq_math.My_EQs[thumb_num].EQ_Type.SelectedIndex == 3)
                    {
                        thumbs[thumb_num].IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Fre.IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Q.IsEnabled = false;
                        eq_math.My_EQs[thumb_num].Boost.IsEnabled = false;
                        // Types without boost snap to the vertical centre and show a Boost of 0.
                        Canvas.SetTop(thumbs[thumb_num], canvas1.ActualHeight / 2 - thumbs[thumb_num].Height / 2);
                        eq_math.My_EQs[thumb_num].Boost.Text = "0";
                    }
                    else
                    {
                        thumbs[thumb_num].IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Fre.IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Q.IsEnabled = true;
                        eq_math.My_EQs[thumb_num].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs[thumb_num], canvas1.ActualHeight / 2 - thumbs[thumb_num].Height / 2);
                        eq_math.My_EQs[thumb_num].Boost.Text = "0";
                    }
                    // Types 0–6 also refresh the Q text from the stored Q.
                    eq_math.My_EQs[thumb_num].Q.Text = eq_math.EQ_duan_list[thumb_num].EQduan_Q.ToString();
                }
                else
                {
                    thumbs[thumb_num].IsEnabled = true;
                    eq_math.My_EQs[thumb_num].Fre.IsEnabled = true;
                    eq_math.My_EQs[thumb_num].Q.IsEnabled = false;
                    eq_math.My_EQs[thumb_num].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[thumb_num], canvas1.ActualHeight / 2 - thumbs[thumb_num].Height / 2);
                    eq_math.My_EQs[thumb_num].Boost.Text = "0";

                }

            }
            // The boost offset is recomputed from the thumb's top. For a centred thumb on a 452.24
            // canvas: 211.12 + 15 − 226.12 = 0.
            eq_math.EQ_duan_list[thumb_num].EQduan_Boost = (int)(Canvas.GetTop(thumbs[thumb_num]) + thumbs[thumb_num].Height / 2 - canvas1.ActualHeight / 2);

            eq_math.My_EQs[thumb_num].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[thumb_num].EQduan_Hz), 0)).ToString();

            eq_math.setPloyLine_one(thumb_num);
            eq_math.setPloyLine(Allduan);

            sh.Function_code = 0x1E;
            sh.Segment = (byte)thumb_num;
            sh.Status_code = 0x01;


            type_Data = new Struct_test.type_data();
            // The type code sent is the index for an active band and −(index + 1) for a bypassed
            // one; for example, index 4 bypassed is sent as −5.
            if (eq_math.My_EQs[thumb_num].bypass.IsChecked == false)
            {
                type_Data.type_datas = (sbyte)(comboBox.SelectedIndex);
            }
            else
            {
                type_Data.type_datas = (sbyte)(comboBox.SelectedIndex * -1 - 1);
            }



            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            if (sh.Link == 0)
            {
                // The type is sent first, then the boost under function 0x1F, with a 5 ms
                // MainWindow.Sleep between the two packets.
                send(sh, type_Data);

                //boost
                sh.Function_code = 0x1F;

                boost_Data = new Struct_test.boost_data();
                boost_Data.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[thumb_num].EQduan_Boost);
                MainWindow.Sleep(5);
                send(sh, boost_Data);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type_Data);

                //boost
                sh.Function_code = 0x1F;

                boost_Data = new Struct_test.boost_data();
                boost_Data.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[thumb_num].EQduan_Boost);
                MainWindow.Sleep(5);
                send(sh, boost_Data);
            }
        }




        //滤波器off
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {

            // The band is found through the sibling EQ_Type ComboBox under the CheckBox's visual
            // parent; its Tag is the band index.
            CheckBox cb_bypass = (CheckBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(cb_bypass);
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");
            int thumb_num = Convert.ToInt32(comboBox.Tag);
            thumbs[thumb_num].IsEnabled = true;


            sh.Function_code = 0x1E;
            sh.Segment = (byte)thumb_num;
            sh.Status_code = 0x01;
            Struct_test.type_data type_Data = new Struct_test.type_data();
            // Sending the plain index marks the band active again; bypass_Checked sends the
            // negative form instead.
            type_Data.type_datas = (sbyte)(comboBox.SelectedIndex);


            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type_Data);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type_Data);
            }
           


            eq_math.setPloyLine_one(thumb_num);
            eq_math.setPloyLine(Allduan);
        }
        //滤波器on
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb_bypass = (CheckBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(cb_bypass);
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");
            int thumb_num = Convert.ToInt32(comboBox.Tag);
            // The thumb is disabled so a bypassed band cannot be dragged.
            thumbs[thumb_num].IsEnabled = false;

            sh.Function_code = 0x1E;
            sh.Segment = (byte)thumb_num;
            sh.Status_code = 0x01;
            Struct_test.type_data type_Data = new Struct_test.type_data();
            //只有见bypass的时候这里传的值是负数
            type_Data.type_datas = (sbyte)(comboBox.SelectedIndex * -1 - 1);

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, type_Data);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, type_Data);
            }

            eq_math.setPloyLine_one(thumb_num);
            eq_math.setPloyLine(Allduan);
        }


        //文本框修改频率事件
        private void Fre_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

            // Acts only on Return. Text that does not parse as a float leaves everything
            // unchanged.
            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                DependencyObject parent = VisualTreeHelper.GetParent(textbox);
                ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");
                float hzs;
                if (!float.TryParse(textbox.Text, out hzs)) { return; }


                int thumb_num = Convert.ToInt32(comboBox.Tag);
                //限制输出EQ最小频率
                if (thumb_num == 0)
                {
                    byte inp = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                    if (inp != 0 && hzs < dingya)
                    {
                        hzs = dingya;
                        textbox.Text = hzs.ToString();
                    }
                }

                //限制mic的频率
                if (isMIC == true)
                {
                    // MIC mode limits the value to 150–8000 Hz; for example, 20000 becomes 8000
                    // and 100 becomes 150.
                    if (hzs < 150)
                    { hzs = 150; }
                    else if (hzs > 8000)
                    {
                        hzs = 8000;
                    }
                }

                textbox.Text = hzs.ToString();

                // EQduan_Hz keeps the truncated x, while the thumb's left uses the untruncated x
                // minus half its ActualWidth.
                eq_math.EQ_duan_list[thumb_num].EQduan_Hz = (int)eq_math.HzForX(hzs);
                Canvas.SetLeft(thumbs[thumb_num], eq_math.HzForX(hzs) - thumbs[thumb_num].ActualWidth / 2);
                eq_math.setPloyLine_one(thumb_num);
                eq_math.setPloyLine(Allduan);
                //传新的值到DSP
                sh.Function_code = 0x20;
                sh.Segment = (byte)thumb_num;
                sh.Status_code = 0x01;
                Struct_test.freq_data freq_Data = new Struct_test.freq_data();

                freq_Data.freq_datas = hzs;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    // The raw float is passed as the payload; send hands any object on to
                    // Udp.UDP.send.
                    send(sh, freq_Data.freq_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, freq_Data.freq_datas);
                }


                if (thumb_num == 0)
                {
                    // Band 0's frequency is also stored as the channel's EQ_HP_Fre, and
                    // Clipboard.getCH_RMS_Auto is called right away. Fre_MouseWheel defers that
                    // call until the wheel stops.
                    Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = hzs;
                    Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
                }
            }
        }
        //修改btoost的事件
        private void Boost_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                DependencyObject parent = VisualTreeHelper.GetParent(textbox);
                ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");

                double dbs = 0;
                //控制提升值
                if (double.TryParse(textbox.Text, out dbs) == true && QuanJu.Boost_flag == 0)
                {
                    int thumb_num = Convert.ToInt32(comboBox.Tag);
                    eq_math.EQ_duan_list[thumb_num].EQduan_Boost = (int)eq_math.dBForY(dbs);
                    // Places the thumb's centre at half the canvas height plus the dB offset.
                    Canvas.SetTop(thumbs[thumb_num], canvas1.ActualHeight / 2 + eq_math.dBForY(dbs) - thumbs[thumb_num].ActualHeight / 2);
                    eq_math.setPloyLine_one(thumb_num);
                    eq_math.setPloyLine(Allduan);

                    sh.Function_code = 0x1F;
                    sh.Segment = (byte)thumb_num;
                    sh.Status_code = 0x01;
                    Struct_test.boost_data boost_Data = new Struct_test.boost_data();
                    boost_Data.boost_datas = (float)dbs;

                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

                    if (sh.Link == 0)
                    {
                        send(sh, boost_Data.boost_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, boost_Data.boost_datas);
                    }


                }
            }
        }




        //修改Q值时间
        private void Q_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {


            if (e.Key == Key.Return)
            {
                TextBox textbox = (TextBox)sender;
                DependencyObject parent = VisualTreeHelper.GetParent(textbox);
                ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");

                double Q = 0.01;
                //控制Q值
                if (double.TryParse(textbox.Text, out Q) == true && QuanJu.Q_flag == 0)
                {
                    int thumb_num = Convert.ToInt32(comboBox.Tag);
                    eq_math.EQ_duan_list[thumb_num].EQduan_Q = Q;


                    eq_math.setPloyLine_one(thumb_num);
                    eq_math.setPloyLine(Allduan);

                    sh.Function_code = 0x22;
                    sh.Segment = (byte)thumb_num;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data Q_Data = new Struct_test.Q_data();
                    Q_Data.Q_datas=(float)Q;

                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, Q_Data.Q_datas);
                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Q_Data.Q_datas);
                    }

                }
            }

        }

        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {

            // Asks for confirmation using the "tip_to_reset" text from the first merged resource
            // dictionary; declining sends nothing.
            ResourceDictionary dictionary = Application.Current.Resources.MergedDictionaries[0];
            string str_resource0 = (string)dictionary["tip_to_reset"];
            if (!MainWindow.Show_isokWindow(str_resource0))
            {
                return;
            };


            sh.Function_code = 0x23;
            sh.Segment = 0;
            sh.Status_code = 0x00;

            Struct_test.CH_reset_data CH_reset_Data = new Struct_test.CH_reset_data();
            // Channel reset is function 0x23 with Segment 0, Status_code 0 and payload 1.
            CH_reset_Data.reset_datas = 1;

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, CH_reset_Data.reset_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, CH_reset_Data.reset_datas);
            }
        }



        /// <summary>
        /// 通道旁路
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {

            

            // Sends function 0x24 with byte 1 to bypass the channel or 0 to restore it. The curve
            // is greyed and canvas1 disabled while the channel is bypassed.
            CheckBox cbbox = (CheckBox)sender;

            sh.Function_code = 0x24;
            sh.Segment = 0;
            sh.Status_code = 0x01;

            Struct_test.CH_bypass_data CH_bypass_Data = new Struct_test.CH_bypass_data();

            if (cbbox.IsChecked == true)
            {
                CH_bypass_Data.bypass_datas = 0x01;
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(Allduan);


                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, CH_bypass_Data.bypass_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, CH_bypass_Data.bypass_datas);
                }




            }
            else
            {
                CH_bypass_Data.bypass_datas = 0x00;
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(Allduan);


                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, CH_bypass_Data.bypass_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, CH_bypass_Data.bypass_datas);
                }
            }

            // Remembers the byte just chosen, whether or not the Link rule let it be sent.
            CH_Bypass = CH_bypass_Data.bypass_datas;
        }




        /// <summary>
        /// Boost滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Boost_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

            // Uses the box's current text; the wheel delta is not read here. The rest matches
            // Boost_KeyUp.
            TextBox textbox = (TextBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(textbox);
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");

            double dbs = 0;
            //控制提升值
            if (double.TryParse(textbox.Text, out dbs) == true && QuanJu.Boost_flag == 0)
            {
                int thumb_num = Convert.ToInt32(comboBox.Tag);
                eq_math.EQ_duan_list[thumb_num].EQduan_Boost = (int)eq_math.dBForY(dbs);
                Canvas.SetTop(thumbs[thumb_num], canvas1.ActualHeight / 2 + eq_math.dBForY(dbs) - thumbs[thumb_num].ActualHeight / 2);
                eq_math.setPloyLine_one(thumb_num);
                eq_math.setPloyLine(Allduan);

                sh.Function_code = 0x1F;
                sh.Segment = (byte)thumb_num;
                sh.Status_code = 0x01;
                Struct_test.boost_data boost_Data = new Struct_test.boost_data();
                boost_Data.boost_datas = (float)dbs;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, boost_Data.boost_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, boost_Data.boost_datas);
                }


            }
        }





        /// <summary>
        ///Fre滚动 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Fre_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

            // Same clamps and update as Fre_KeyUp, but for band 0 the Clipboard.getCH_RMS_Auto
            // call is deferred to PulleyPaging.
            TextBox textbox = (TextBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(textbox);
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");

            float hzs;
            if (!float.TryParse(textbox.Text, out hzs)) { return; }


            int thumb_num = Convert.ToInt32(comboBox.Tag);
            //限制输出EQ最小频率
            if (thumb_num == 0)
            {
                byte inp = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                if (inp != 0 && hzs < dingya)
                {
                    hzs = dingya;
                    textbox.Text = hzs.ToString();
                }
            }

            //限制mic的频率
            if (isMIC == true)
            {
                if (hzs < 150)
                { hzs = 150; }
                else if (hzs > 8000)
                {
                    hzs = 8000;
                }
            }

            textbox.Text = hzs.ToString();

            eq_math.EQ_duan_list[thumb_num].EQduan_Hz = (int)eq_math.HzForX(hzs);
            Canvas.SetLeft(thumbs[thumb_num], eq_math.HzForX(hzs) - thumbs[thumb_num].ActualWidth / 2);
            eq_math.setPloyLine_one(thumb_num);
            eq_math.setPloyLine(Allduan);
            sh.Function_code = 0x20;
            sh.Segment = (byte)thumb_num;
            sh.Status_code = 0x01;
            Struct_test.freq_data freq_Data = new Struct_test.freq_data();
            freq_Data.freq_datas = hzs;


            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, freq_Data.freq_datas);
            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, freq_Data.freq_datas);
            }


            //滤波器0是HP频率
            if (thumb_num == 0)
            {
                // Each wheel event sets pulleyStop. A new PulleyPaging starts only when none is
                // waiting, so a burst of wheel events leads to one getCH_RMS_Auto call about 300
                // ms after the last event.
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = hzs;

                //限制输入频率
                pulleyStop = true;

                if (pulleySearchStop)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
            }

        }




        /// <summary>
        /// Q滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Q_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {

            // Same as Q_KeyUp, driven by the wheel and reading the current text.
            TextBox textbox = (TextBox)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(textbox);
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent, "EQ_Type");

            double Q = 0.01;
            //控制Q值
            if (double.TryParse(textbox.Text, out Q) == true && QuanJu.Q_flag == 0)
            {
                int thumb_num = Convert.ToInt32(comboBox.Tag);
                eq_math.EQ_duan_list[thumb_num].EQduan_Q = Q;


                eq_math.setPloyLine_one(thumb_num);
                eq_math.setPloyLine(Allduan);

                sh.Function_code = 0x22;
                sh.Segment = (byte)thumb_num;
                sh.Status_code = 0x01;
                Struct_test.Q_data Q_Data = new Struct_test.Q_data();
                Q_Data.Q_datas = (float)Q;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, Q_Data.Q_datas);
                }
                else if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, Q_Data.Q_datas);
                }
            }


        }
        //Q 滑动条事件
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(slider);

            // The Q TextBox sits under the slider's parent and the EQ_Type ComboBox under the
            // TextBox's parent. The slider value is copied to the text first, and then parsed like
            // typed input.
            TextBox textbox = eq_math.GetChildObject<TextBox>(parent, "Q");
            textbox.Text = slider.Value.ToString();

            DependencyObject parent1 = VisualTreeHelper.GetParent(textbox);
            ComboBox comboBox = eq_math.GetChildObject<ComboBox>(parent1, "EQ_Type");

            double Q = 0.01;
            //控制Q值
            if (double.TryParse(textbox.Text, out Q) == true && QuanJu.Q_flag == 0)
            {
                int thumb_num = Convert.ToInt32(comboBox.Tag);
                eq_math.EQ_duan_list[thumb_num].EQduan_Q = Q;


                eq_math.setPloyLine_one(thumb_num);
                eq_math.setPloyLine(Allduan);

                sh.Function_code = 0x22;
                sh.Segment = (byte)thumb_num;
                sh.Status_code = 0x01;
                Struct_test.Q_data Q_Data = new Struct_test.Q_data();
                Q_Data.Q_datas = (float)Q;

                // Sends only after QuanJu.onlyone_flag or onlyone_flag2 has been set to 1;
                // UserControl_SizeChanged sets onlyone_flag.
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

                    if (sh.Link == 0)
                    {
                        send(sh, Q_Data.Q_datas);

                    }
                    else if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, Q_Data.Q_datas);
                    }
                }
            }


        }


        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // On load: shows or hides the bypass controls for MIC mode and sets the curve colour
            // and canvas state from the channel bypass. It then adjusts the type lists and
            // rebuilds each band's coordinates from its row's thumb position before redrawing.
            List<My_EQ> My_EQs = new List<My_EQ> { EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7};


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


            if (tongdaoBypass.IsChecked == true)
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                // Seven is passed directly here, the same value as Allduan.
                eq_math.CH_bypass_ON(7);
            }
            else
            {
                eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(7);
            }




            for (int i = 0; i < My_EQs.Count; i++)
            {
                if (isMIC == true)
                {
                    My_EQs[i].bypass.Visibility = Visibility.Hidden;
                }
                else
                {
                    My_EQs[i].bypass.Visibility = Visibility.Visible;
                }


                // If Uesr.IsEQ24dB is true, the four extra types are removed. Otherwise they are
                // appended once, taking indexes 11–14 after the eleven base types; the Contains
                // check stops repeated loads from adding them twice.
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
                // When canvas1 is still unmeasured, the fixed height 452.24 stands in for
                // ActualHeight in the centre offset.
                if (canvas1.ActualHeight == 0)
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)((double)My_EQs[i].thumbtop + (double)thumbs[i].Height / 2.0 - 452.24/2);
                }
                else
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)((double)My_EQs[i].thumbtop + (double)thumbs[i].Height / 2.0 - canvas1.ActualHeight / 2);
                }

                



                eq_math.EQ_duan_list[i].EQduan_Hz = (int)((double)My_EQs[i].thumbleft + (double)thumbs[i].Width / 2.0);
            }


            // Redraws the band in QuanJu.This_DUAN, then the whole curve.
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(Allduan);


        }




        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only changes the display: the Tag resource "Enable" or "Disable", the colour,
            // canvas1.IsEnabled and eq_math's bypass state. Nothing is sent.
            CheckBox checkbox = sender as CheckBox;
            checkbox.SetResourceReference(FrameworkElement.TagProperty, "Enable");
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));

            canvas1.IsEnabled = true;

            eq_math.CH_bypass_OFF(Allduan);


            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(Allduan);
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

            CheckBox checkbox = sender as CheckBox;
            checkbox.SetResourceReference(FrameworkElement.TagProperty, "Disable");
            eq_math.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            eq_math.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));

            canvas1.IsEnabled = false;

            eq_math.CH_bypass_ON(Allduan);

            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(Allduan);
        }

        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {


            // Sends one final frequency-and-boost packet when the button is released. It is needed
            // because DragDelta sends only every 11th event, so the last position of a drag would
            // otherwise not reach the device.
            Thumb thumb = sender as Thumb;
            int i = Convert.ToInt32(thumb.Tag.ToString());
            eq_math.setPloyLine_one(i);
            eq_math.setPloyLine(Allduan);

            // The band comes from QuanJu.This_DUAN, set by DragDelta, not from this thumb's Tag.
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = 0x01;

            //拖动完之后发一次频率，这个频率来自eq展示，可能和参数实际不同
            float Hz_out = (float)eq_math.XForHZ(eq_math.EQ_duan_list[(int)(QuanJu.This_DUAN)].EQduan_Hz);

            sh.Function_code = 0x21;
            Struct_test.filter_freq_and_boost_data filter_Data = new Struct_test.filter_freq_and_boost_data();
            filter_Data.f_boost.boost_datas = (float)eq_math.YFordb(eq_math.EQ_duan_list[(int)(QuanJu.This_DUAN)].EQduan_Boost);
            filter_Data.f_freq.freq_datas = Hz_out;


            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_InEQ, sh.chx);

            if (sh.Link == 0)
            {
                send(sh, filter_Data);

            }
            else if (sh.chx == QuanJu.This_TONGDAO)
            {
                send(sh, filter_Data);
            }
        }



        void fl()
        {
            // Runs on a pool thread. Each pass clears pulleyStop and sleeps 300 ms; if a wheel
            // event set the flag again during the sleep, it loops. It returns once 300 ms pass
            // with no new event.
            while (this.pulleyStop)
            {

                this.pulleyStop = false;
                Thread.Sleep(300);
            }

        }
        /// <summary>
        /// Input输出限频函数，当滚轮停止滚动后0.3s执行查找限制频率
        /// </summary>
        private async void PulleyPaging()
        {

            // Waits for fl without blocking the UI. The code after the await then calls
            // Clipboard.getCH_RMS_Auto and sets pulleySearchStop back so the next wheel burst can
            // start a new wait.
            await Task.Run(fl);

            Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);



            this.pulleySearchStop = true;

        }

        #region 数据同步

        private void send(Struct_test.structHeader heder, object obj)
        {

            // A packet goes out only after UserControl_SizeChanged has set init_flag and while
            // senddata_flag is 0.
            if (init_flag == 1 && senddata_flag == 0)
            {
                Udp.UDP.send(heder, obj);
            }
        }
        #endregion





        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows or hides the phase curve that UserControl_SizeChanged added hidden.
            if (XiangWei.IsChecked.Value)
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
