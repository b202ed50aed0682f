/*
 * Drives one EQ editing page with ten filter segments: index 0 is HP, 1 to 8 are EQ1 to EQ8, and 9
 * is LP. Each segment is edited through a My_EQ row and a draggable Thumb on canvas1, while
 * EqMath_H holds its pixel-space position, type and Q and draws the response lines. Drags, Enter,
 * the mouse wheel, the Q slider and type or bypass changes each redraw through EqMath_H, then fill
 * the shared header sh and call send. Link_Tool, Fakedata_Link_Tool and Delete_Link_Tool tie
 * another instance's rows to QuanJu.Output_tongdao_one_10, copy values across, and undo the link.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.Udp;
using 上位机控制程序1.MyTool;
using MessageBox = System.Windows.MessageBox;
using DataGrid = System.Windows.Controls.DataGrid;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Output_Tongdao_one_10.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Output_Tongdao_one_10 : System.Windows.Controls.UserControl

    {

        /// <summary>
        /// Delete_Link_Tool sets this to 1 while it writes values back. While it is nonzero, send
        /// drops every packet from this instance.
        /// </summary>
        public int senddata_flag;
        /// <summary>
        /// Stays 0 until the end of UserControl_SizeChanged sets it to 1. Until then send drops
        /// every packet, so changes made during construction and the first layout are not
        /// transmitted.
        /// </summary>
        public int init_flag;
        public int tongdao;
        #region 
        /// <summary>
        /// Vertical Canvas.Top that Thumb_DragDelta_H computes for the dragged thumb. It is clamped
        /// between -15 and the canvas height minus half the thumb height.
        /// </summary>
        private double nTop;//用来获取拖动对象，进行判断
        /// <summary>
        /// Last bypass byte that Htongdaobypass_click built: 1 when tongdaoBypass was checked, 0
        /// when it was cleared.
        /// </summary>
        public byte CH_Bypass;
        /// <summary>
        /// While this is 1, My_EQ_SelectionChanged_H returns at once. Delete_Link_Tool raises it
        /// around its SelectedIndex write-back, so restoring the type does not redraw or send.
        /// </summary>
        private int typelinkflag = 0;
        /// <summary>
        /// Counts drag events in Thumb_DragDelta_H. A packet goes out only when the count passes
        /// 10, and the count then resets, so a long drag sends on every eleventh event.
        /// </summary>
        private int delayCount = 0;
        /// <summary>
        /// Counts drag events for redrawing. The curve is redrawn when the count passes 2, which
        /// means on every third event.
        /// </summary>
        private int numCount = 0;
        /// <summary>
        /// Grid lines currently on canvas1. UserControl_SizeChanged keeps them here so it can
        /// remove the old set before it draws lines for the new size.
        /// </summary>
        private List<Line> gridLines = new List<Line>();
        #endregion
        /// <summary>
        /// Built for ten segments. My_EQs and EQ_duan_list are indexed 0 to 9 in the same order as
        /// thumbs_H and as the Tag strings set in the constructor.
        /// </summary>
        public 上位机控制程序1.MyTool.EQ_Math EqMath_H = new 上位机控制程序1.MyTool.EQ_Math(10);
        //声明对象
        public H10 H = new H10();
        public H C = new H();
        /// <summary>
        /// The constructor hides Boost and Q on L's HP and LP rows in the same way as on H's.
        /// </summary>
        public H L = new H();
        /// <summary>
        /// Holds one 30 by 30 Thumb per segment. Each Tag holds the index as a string, and the
        /// handlers parse it to find the segment.
        /// </summary>
        public List<Thumb> thumbs_H = new List<Thumb>();
        #region 传输数据内容
        /// <summary>
        /// One header is reused by every send. Each handler overwrites the fields it needs, so any
        /// field a handler leaves alone keeps its value from the previous packet. sh.chx, for
        /// example, changes only in the constructor and in UserControl_SizeChanged.
        /// </summary>
        Struct_test.structHeader sh=new Struct_test.structHeader();
        #endregion
        /// <summary>
        /// Runs before layout. It fixes EqMath_H to a 1106 by 432 canvas, fills the ten type lists
        /// and hooks every row's handlers. It then creates the thumbs, whose styles bind
        /// Canvas.Left and Canvas.Top two-way to the thumbleft and thumbtop of their My_EQ row.
        /// </summary>
        public Page_Output_Tongdao_one_10()
        {

            InitializeComponent();
            // Head and in_out_flag are set here once. The reset, bypass and size-change paths
            // later overwrite Head with headFlag.head_message.
            sh.Head = 0x55;
            sh.in_out_flag = 1;
            //数据源
            this.DataContext = this;
            // These fixed sizes let EqMath_H place thumbs before canvas1 has been measured. The
            // code below uses them to centre the thumbs vertically at 432/2 - 30/2 = 201.
            EqMath_H.canvas_ActualHeight = 432;
            EqMath_H.canvas_ActualWidth = 1106;
            // The character at index 10 of Name is parsed as the byte chx; a '3' there gives 3. A
            // Name shorter than 11 characters makes Substring throw, and a non-digit makes
            // Byte.Parse throw. An empty Name gives 254.
            if (this.Name!="")
            {
                string chxs = this.Name.Substring(10, 1);
                sh.chx = Byte.Parse(chxs);
            }
            else
            {
                sh.chx = 254;
            }
            
            // The order of insertion fixes each segment's index: HP is 0, EQ1 to EQ8 are 1 to 8,
            // and LP is 9. Every index-based lookup in this class relies on this order.
            EqMath_H.My_EQs.Add(H.HP);
            EqMath_H.My_EQs.Add(H.EQ1);
            EqMath_H.My_EQs.Add(H.EQ2);
            EqMath_H.My_EQs.Add(H.EQ3);
            EqMath_H.My_EQs.Add(H.EQ4);
            EqMath_H.My_EQs.Add(H.EQ5);
            
            EqMath_H.My_EQs.Add(H.EQ6);
            EqMath_H.My_EQs.Add(H.EQ7);
            EqMath_H.My_EQs.Add(H.EQ8);
            EqMath_H.My_EQs.Add(H.LP);
            //EQ数据初始化
            for (int i = 0; i < 10; i++)
            {
                //每段初始化之前清除 所有的Items
                EqMath_H.My_EQs[i].EQ_Type.Items.Clear();
                // Indexes 0 and 9 get the 11 slope types. The SelectedIndex into this list is sent
                // as the type value, so reordering these items changes the transmitted type
                // number. UserControl_Loaded later removes or re-adds the last four.
                if (i == 0 || i == 9)//高低切要这么多类型
                {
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
                    // Segments 1 to 8 get these types in this order, and the handlers depend on
                    // it. Indexes 0 to 2 allow Q and boost, 3 allows neither, 4 to 6 allow Q only,
                    // and 7 and above allow neither. Only 0 to 2 may be dragged vertically.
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
            //特殊EQ操作
            H.HP.Boost.Visibility = Visibility.Collapsed;H.LP.Boost.Visibility = Visibility.Collapsed;
            // HP and LP show no Boost or Q box. This matches their thumbs being held on the centre
            // line during a drag.
            H.HP.Q.Visibility = Visibility.Collapsed;H.LP.Q.Visibility = Visibility.Collapsed;

            // The same Boost and Q hiding is applied to L's HP and LP rows.
            L.HP.Boost.Visibility = Visibility.Collapsed;
            L.LP.Boost.Visibility = Visibility.Collapsed;
            L.HP.Q.Visibility = Visibility.Collapsed;
            L.LP.Q.Visibility = Visibility.Collapsed;

            // Wires every row once. The handlers find their segment by looking up the EQ_Type
            // combo that shares the sender's visual parent and parsing its Tag, so the Tag has to
            // be set in this loop.
            for (int i = 0; i < 10; i++)
            {
                //给所有段的EQ_Type选择之后触发相关方法重绘相应EQ段！
                EqMath_H.My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged_H;
                //给所有段的combox命名 方便在改变之后找到相应的EQ段
                EqMath_H.My_EQs[i].EQ_Type.Tag = i.ToString();
                // Fre, Boost and Q each act on Enter and on a mouse-wheel event. The wheel
                // handlers ignore the delta and resend the current text.
                EqMath_H.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                EqMath_H.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                EqMath_H.My_EQs[i].Q.KeyUp += Q_KeyUp;
                EqMath_H.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                EqMath_H.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                EqMath_H.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                // Slider_ValueChanged copies the slider value into the Q box, redraws, and may
                // send Q.
                EqMath_H.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;
                // The bypass box of each row sends the type again with or without the bypass sign
                // encoding.
                EqMath_H.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                EqMath_H.My_EQs[i].bypass.Checked += bypass_Checked;
                // Every segment starts with Q text 1.41, including HP and LP, whose Q box is
                // collapsed.
                EqMath_H.My_EQs[i].Q.Text = "1.41";

            }
            //复位 bypass按钮点击
            H.tongdaofuwei.Click += Htongdaofuwei_click;
            // Sending happens on Click, while Checked and Unchecked only change visuals. Click is
            // raised after the box has toggled and is not raised when code or a binding sets
            // IsChecked, as Link_Tool's binding does.
            H.tongdaoBypass.Click += Htongdaobypass_click;
            
            //bypass 选中触发
            H.tongdaoBypass.Checked += CheckBox_Checked_H;
            H.tongdaoBypass.Unchecked += CheckBox_Unchecked_H;
            for (int i = 0; i < 10; i++)
            {
                // Builds the ten thumbs. Each is 30 by 30, so its centre is 15 pixels in from its
                // Canvas.Left and Canvas.Top, and that offset recurs in every position
                // calculation.
                var thumb = new Thumb()
                {
                    Width = 30,
                    Height = 30,
                    FontSize = 18,
                    FontFamily = new FontFamily("Arial"),
                };
                thumbs_H.Add(thumb);
                thumbs_H[i].Tag = i.ToString();
                // HP and LP thumbs get their own styles and start on the vertical centre line at
                // 201.
                if (i == 0)
                {
                    thumbs_H[i].Style = thumbs_H[i].FindResource("Thumb_IIR_Style_HP") as Style;
                    Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else if (i == 9)
                {

                    thumbs_H[i].Style = thumbs_H[i].FindResource("Thumb_IIR_Style_LP") as Style;
                    Canvas.SetTop(thumbs_H[i], EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2);
                }
                else
                {

                    // The loop below replaces these styles with derived ones.
                    thumbs_H[i].Style = thumbs_H[i].FindResource("Thumb_IIR_Style") as Style;
                }

                // DragDelta moves the thumb and sends at a throttled rate.
                // PreviewMouseLeftButtonUp sends the final values when the button is released.
                thumbs_H[i].DragDelta += Thumb_DragDelta_H;
                thumbs_H[i].PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
            }
            // Lists the same ten rows in index order, so MyEQ[i] pairs with thumbs_H[i].
            List<My_EQ> MyEQ = new List<My_EQ>() { H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.EQ6, H.EQ7, H.EQ8, H.LP };
            {
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    #region 默认情况赋值
                    // Default position is on the vertical centre line (432/2 - 15 = 201), with a
                    // tenth of the width per segment horizontally, so segment 3 starts at
                    // 1106/10*3 = 331.8.
                    MyEQ[i].thumbtop = EqMath_H.canvas_ActualHeight / 2 - thumbs_H[i].Height / 2;
                    MyEQ[i].thumbleft = EqMath_H.canvas_ActualWidth / 10*i;
                    // The style setters bind Canvas.Left and Canvas.Top two-way to the row's
                    // thumbleft and thumbtop. This keeps the thumb and its My_EQ row in step, and
                    // Link_Tool relies on it when it binds thumbleft and thumbtop across
                    // instances.
                    var betterleft = new Setter()
                    {
                        Property = Canvas.LeftProperty,
                        Value = new Binding("thumbleft")
                        {
                            Source = MyEQ[i],
                            Mode = BindingMode.TwoWay,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    };
                    var bettertop = new Setter()
                    {
                        Property = Canvas.TopProperty,
                        Value = new Binding("thumbtop")
                        {
                            Source = MyEQ[i],
                            Mode = BindingMode.TwoWay,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    };
                    // Each new style is BasedOn the same resource as in the first loop, so it adds
                    // only the two position setters.
                    Style ss;
                    if (i==0)
                    {
                        ss = new Style();
                        ss.BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style;
                        ss.Setters.Add(betterleft);
                        ss.Setters.Add(bettertop);
                        ss.TargetType = thumbs_H[i].GetType();
                    }
                    else if (i==9)
                    {

                         ss = new Style();
                            ss.BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style;
                        ss.Setters.Add(betterleft);
                        ss.Setters.Add(bettertop);
                        ss.TargetType = thumbs_H[i].GetType();
                    }
                    else
                    {
                         ss = new Style();
                        ss.BasedOn = this.FindResource("Thumb_IIR_Style") as Style;
                        ss.Setters.Add(betterleft);
                        ss.Setters.Add(bettertop);
                        ss.TargetType = thumbs_H[i].GetType();
                    }
                    
                    // Replaces the style assigned in the first loop.
                    thumbs_H[i].Style = ss;
                    #endregion 默认情况赋值
                }
            }
        }

        //Link_H 为赋值的一方，H为被赋值的一方
        public void Link_Tool(Page_Output_Tongdao_one_10 link_tongdao)
        {
            // For each segment, binds a row of link_tongdao (the target) two-way to the matching
            // row of QuanJu.Output_tongdao_one_10 (the source), so a change on either side shows
            // on the other. This instance's EQ_duan_list is then recomputed from the thumb
            // position of the global row.
            Binding norBind;
            // Both lists follow the order HP, EQ1 to EQ8, LP, so index i pairs the same segment on
            // both sides.
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.EQ6, link_tongdao.H.EQ7, link_tongdao.H.EQ8, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.Output_tongdao_one_10.H.HP, QuanJu.Output_tongdao_one_10.H.EQ1, QuanJu.Output_tongdao_one_10.H.EQ2, QuanJu.Output_tongdao_one_10.H.EQ3, QuanJu.Output_tongdao_one_10.H.EQ4, QuanJu.Output_tongdao_one_10.H.EQ5, QuanJu.Output_tongdao_one_10.H.EQ6, QuanJu.Output_tongdao_one_10.H.EQ7, QuanJu.Output_tongdao_one_10.H.EQ8, QuanJu.Output_tongdao_one_10.H.LP };

            for (int i = 0; i < MyEQ.Count; i++)
            {
                #region bypass_IsChecked
                // The bypass flag of the row is linked first. Its change can fire the row's bypass
                // handlers on link_tongdao.
                norBind = new Binding();
                norBind.Source = allMyEQ[i];
                norBind.Path = new PropertyPath("bypass_IsChecked");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, norBind);
                #endregion bypass_IsChecked
                #region 带有的是上面类型的eq  第一个参数是被赋值，第二个是赋值源
                // SelectedIndex is bound rather than the item text, so both combos must hold the
                // same item list in the same order.
                norBind = new Binding();
                norBind.Source = allMyEQ[i].EQ_Type;
                norBind.Path = new PropertyPath("SelectedIndex");//路径
                norBind.Mode = BindingMode.TwoWay;
                MyEQ[i].EQ_Type.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, norBind);

                // TextBox.Text normally updates its source only on focus loss. PropertyChanged
                // pushes every keystroke across instead.
                norBind = new Binding();
                norBind.Source = allMyEQ[i].Fre;
                norBind.Path = new PropertyPath("Text");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                MyEQ[i].Fre.SetBinding(TextBox.TextProperty, norBind);

                norBind = new Binding();
                norBind.Source = allMyEQ[i].Boost;
                norBind.Path = new PropertyPath("Text");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                MyEQ[i].Boost.SetBinding(TextBox.TextProperty, norBind);

                norBind = new Binding();
                norBind.Source = allMyEQ[i].Q;
                norBind.Path = new PropertyPath("Text");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                MyEQ[i].Q.SetBinding(TextBox.TextProperty, norBind);

                // Linking thumbleft and thumbtop moves the linked thumb too, because the
                // constructor bound each thumb's Canvas.Left and Canvas.Top to these properties.
                norBind = new Binding();
                norBind.Source = allMyEQ[i];
                norBind.Path = new PropertyPath("thumbleft");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                MyEQ[i].SetBinding(My_EQ.thumbleftProperty, norBind);


                norBind = new Binding();
                norBind.Source = allMyEQ[i];
                norBind.Path = new PropertyPath("thumbtop");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                MyEQ[i].SetBinding(My_EQ.thumbtopProperty, norBind);

                // This binding is the same on every pass. Calling SetBinding again replaces the
                // earlier one, so link_tongdao's tongdaoBypass ends up with a single binding to
                // the global box.
                norBind = new Binding();
                norBind.Source = QuanJu.Output_tongdao_one_10.H.tongdaoBypass;        //自己的bypass总开关
                norBind.Path = new PropertyPath("IsChecked");//路径
                norBind.Mode = BindingMode.TwoWay;
                norBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//数据源被改变就更改源数据
                link_tongdao.H.tongdaoBypass.SetBinding(CheckBox.IsCheckedProperty, norBind);
                #endregion
                // Converts the global row's thumb top into a boost offset from the canvas middle.
                // With canvas1 432 high and thumbtop 201, this gives 201 + 15 - 216 = 0. EQduan_Hz
                // is the centre x of the thumb in pixels.
                EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(allMyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                EqMath_H.EQ_duan_list[i].EQduan_Hz = (int)(allMyEQ[i].thumbleft + thumbs_H[i].Width / 2);
            }
        }

        /*
         * 导入文件数据之后，更新连接到类到值
         *今后如果更新新的控件数据进来就可以通过这个方式获得值
         */
        
      public void Fakedata_Link_Tool(Page_Output_Tongdao_one_10 link_tongdao,int num)
        {
            // Copies values from link_tongdao into QuanJu.Output_tongdao_one_10 row by row. Unlike
            // Link_Tool, it sets no bindings.
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.EQ6, link_tongdao.H.EQ7, link_tongdao.H.EQ8, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.Output_tongdao_one_10.H.HP, QuanJu.Output_tongdao_one_10.H.EQ1, QuanJu.Output_tongdao_one_10.H.EQ2, QuanJu.Output_tongdao_one_10.H.EQ3, QuanJu.Output_tongdao_one_10.H.EQ4, QuanJu.Output_tongdao_one_10.H.EQ5, QuanJu.Output_tongdao_one_10.H.EQ6, QuanJu.Output_tongdao_one_10.H.EQ7, QuanJu.Output_tongdao_one_10.H.EQ8, QuanJu.Output_tongdao_one_10.H.LP };
            // An ActualHeight of 0 means this page has not been laid out. In that case, positions
            // come from EqMath_H.HzForX and dBForY and from the canvas_ActualHeight set in the
            // constructor, and the method returns without running the pixel-based pass below.
            if (this.canvas1.ActualHeight == 0)
            {
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                    // When QuanJu.TestFalge is false, the values just copied are overwritten from
                    // record num of QuanJu.output10_Data, with input[i] as segment i.
                    if (!QuanJu.TestFalge)
                    {
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Boost = EqMath_H.dBForY(QuanJu.output10_Data[num].input[i].f_boost.boost_datas);
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Hz = EqMath_H.HzForX(QuanJu.output10_Data[num].input[i].f_freq.freq_datas);
                        // Q is rounded to two decimals, so 0.7071 becomes 0.71.
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(QuanJu.output10_Data[num].input[i].f_Q.Q_datas, 2);
                        QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type = QuanJu.output10_Data[num].input[i].f_Type.type_datas;

                        // A stored bypass value of 1 checks tongdaoBypass, and any other value
                        // clears it.
                        QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked = QuanJu.output10_Data[num].f_CH_bypass.bypass_datas == 1 ? true : false;

                        allMyEQ[i].Boost.Text = (QuanJu.output10_Data[num].input[i].f_boost.boost_datas).ToString();
                        allMyEQ[i].Fre.Text = ((int)QuanJu.output10_Data[num].input[i].f_freq.freq_datas).ToString();
                        allMyEQ[i].Q.Text = (QuanJu.output10_Data[num].input[i].f_Q.Q_datas).ToString();
                        // A negative stored type marks a bypassed segment. The expression -t - 1
                        // recovers the list index, so -3 gives 2, and the row's bypass is checked.
                        // This reverses the encoding used when the type is sent.
                        if (QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                        {
                            QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type = (QuanJu.output10_Data[num].input[i].f_Type.type_datas) * -1 - 1;
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_type;
                        }
                        else
                        {
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.Output_tongdao_one_10.EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = QuanJu.output10_Data[num].input[i].f_Type.type_datas;

                        }

                        // Places the thumb so its centre is on the target point. The top is
                        // shifted by half of canvas_ActualHeight because this code treats the
                        // result of dBForY as an offset from the middle, as Boost_KeyUp does.
                        allMyEQ[i].thumbleft = EqMath_H.HzForX(QuanJu.output10_Data[num].input[i].f_freq.freq_datas) - thumbs_H[i].Width / 2;
                        allMyEQ[i].thumbtop = EqMath_H.dBForY(QuanJu.output10_Data[num].input[i].f_boost.boost_datas) - thumbs_H[i].Height / 2 + EqMath_H.canvas_ActualHeight / 2;

                    }
                }
                return;
            }
            // After layout, copies the rows and derives EQduan_Boost and EQduan_Hz from the copied
            // thumb positions, using the real height of canvas1.
            for (int i = 0; i < allMyEQ.Count; i++)
            {

                allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;
                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;
                    QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked = link_tongdao.H.tongdaoBypass.IsChecked;
                    QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                    QuanJu.Output_tongdao_one_10.EqMath_H.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs_H[i].Width / 2);

            }
        }

        //Link_H 为赋值的一方，H为被赋值的一方，取消连接需要调用到的方法
        public void Delete_Link_Tool(Page_Output_Tongdao_one_10 link_tongdao)
        {
            // Pairs link_tongdao's rows with the global rows in the same order as Link_Tool.
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.H.HP, link_tongdao.H.EQ1, link_tongdao.H.EQ2, link_tongdao.H.EQ3, link_tongdao.H.EQ4, link_tongdao.H.EQ5, link_tongdao.H.EQ6, link_tongdao.H.EQ7, link_tongdao.H.EQ8, link_tongdao.H.LP };
            List<My_EQ> allMyEQ = new List<My_EQ>() { QuanJu.Output_tongdao_one_10.H.HP, QuanJu.Output_tongdao_one_10.H.EQ1, QuanJu.Output_tongdao_one_10.H.EQ2, QuanJu.Output_tongdao_one_10.H.EQ3, QuanJu.Output_tongdao_one_10.H.EQ4, QuanJu.Output_tongdao_one_10.H.EQ5, QuanJu.Output_tongdao_one_10.H.EQ6, QuanJu.Output_tongdao_one_10.H.EQ7, QuanJu.Output_tongdao_one_10.H.EQ8, QuanJu.Output_tongdao_one_10.H.LP };
            // The work is queued with Dispatcher.BeginInvoke, so it runs later on the UI thread,
            // after this method has returned.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                //发送数据断开
                senddata_flag = 1;
                // Each binding is cleared first and the global row's value is written afterwards.
                // Clearing a binding returns the property to its unbound value, so this order
                // keeps the value link_tongdao showed while it was linked.
                for (int i = 0; i < MyEQ.Count; i++)
                {
                    //取消bypass绑定
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                    //写入之前连接的数据
                    MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;
                    //写入之前连接的数据
                    BindingOperations.ClearAllBindings(MyEQ[i].Fre);
                    MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;
                    //写入之前连接的数据
                    BindingOperations.ClearAllBindings(MyEQ[i].Boost);
                    MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;
                    //写入之前连接的数据
                    BindingOperations.ClearAllBindings(MyEQ[i].Q);
                    MyEQ[i].Q.Text = allMyEQ[i].Q.Text;
                    //写入之前连接的数据
                    
                    typelinkflag = 1;
                    // The EQ_Type binding is cleared and SelectedIndex written while typelinkflag
                    // is 1, so this instance's My_EQ_SelectionChanged_H ignores the change.
                    BindingOperations.ClearAllBindings(MyEQ[i].EQ_Type);
                    MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                    typelinkflag = 0;
                    //写入之前连接的数据
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                    MyEQ[i].thumbleft = allMyEQ[i].thumbleft;
                    //写入之前连接的数据
                    BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                    MyEQ[i].thumbtop = allMyEQ[i].thumbtop;
                    //写入之前连接的数据
                    BindingOperations.ClearBinding(link_tongdao.H.tongdaoBypass, CheckBox.IsCheckedProperty);
                    link_tongdao.H.tongdaoBypass.IsChecked = QuanJu.Output_tongdao_one_10.H.tongdaoBypass.IsChecked;

                }
                //开启发送数据
                senddata_flag = 0;

            }), null);
        }

        private void HCL_change(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 根据EQ的频率值计算Canvas中X的坐标  2015/01/20更新
        /// </summary>
        /// <param name="HZ"></param>
        /// <returns></returns>
        private double HzForX(double HZ)
        {
            // Maps a frequency to x on a log scale of three decades across the width of canvas1: x
            // = (log10(HZ) - 1.3) * width / 3, since the *1000/1000 and *10000/10000 cancel. With
            // a width of 1106, 20 Hz gives about 0.4, 1000 Hz about 626.7 and 20000 Hz about
            // 1106.4. Only the grid uses this method.
            double x = 0;
            x = (Math.Log10(HZ) * 1000 / 1000 - 1.3) * 10000 * (canvas1.ActualWidth / 3) / 10000;
            return x;
        }

        //H
        ////移动的事件
        private void Thumb_DragDelta_H(object sender, DragDeltaEventArgs e)
        {
            Thumb thisit = (Thumb)sender;
            // cpcr is read from Clipboard.getCHOutput for QuanJu.This_TONGDAO. When it is nonzero,
            // HP's frequency gets a lower floor below.
            byte cpcr = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;


            #region 置顶Z轴
            //遍历容器中的所有元素, 找到ZIndex的最大值
            Canvas csContain = thisit.Parent as Canvas;
            // Raises the dragged thumb above every sibling: if the highest ZIndex among the others
            // is 5, it gets 6. The count check keeps Max from throwing on an empty sequence.
            if (csContain != null)
            {
                var items = csContain.Children.OfType<UIElement>().Where(x => x != sender);
                if (items.Count() > 0)
                {
                    var maxInCurrentScope = items.Max(x => Panel.GetZIndex(x));
                    Panel.SetZIndex(thisit, ++maxInCurrentScope);
                }
            }
            #endregion
            // The proposed new position is the current Canvas.Top or Left plus the drag change. A
            // value of -15 lets the centre of the 30-pixel thumb reach the top or left edge.
            nTop = Canvas.GetTop(thisit) + e.VerticalChange; //垂直方向移动了多少
            double nLeft = Canvas.GetLeft(thisit) + e.HorizontalChange;//水平方向移动了多少
            //判断是否超出容器
            if (nTop <= -15)
            {
                nTop = -15;
            }
            // The lower limit keeps the thumb centre on the canvas: 432 - 15 = 417 on a 432-high
            // canvas.
            if (nTop >= canvas1.ActualHeight - thisit.ActualHeight / 2)
            {
                nTop = canvas1.ActualHeight - thisit.ActualHeight / 2;
            }
            // With cpcr nonzero, the HP thumb (Tag "0") cannot be dragged left of the 40 Hz or 120
            // Hz position; which one applies depends on the Uesr software check. Reaching that
            // position puts the left edge one pixel right of the limit.
            if (cpcr!=0 && thisit.Tag.ToString()=="0")
            {
                if (Uesr.IsMIDARA_Software())
                {

                    if (nLeft <= (EqMath_H.HzForX(40) - 15))
                    {
                        nLeft = EqMath_H.HzForX(40) - 14;
                    }
                }
                else
                {
                    if (nLeft <= (EqMath_H.HzForX(120) - 15))
                    {
                        nLeft = EqMath_H.HzForX(120) - 14;
                    }
                }

                
            }
            else
            {
                if (nLeft <= -15)
                {
                    nLeft = -15;
                }
            }
            if (nLeft <= -15)
            {
                nLeft = -15;
            }
            
            // The right limit keeps the thumb's centre on the canvas.
            if (nLeft >= canvas1.ActualWidth - thisit.ActualWidth / 2)
            {
                nLeft = canvas1.ActualWidth - thisit.ActualWidth / 2;
            }
            #region 控制数据发送
            //字段添加
            int This_duan = Convert.ToInt32(thisit.Tag.ToString());
            sh.Segment = (byte)This_duan;//第几段
            QuanJu.This_DUAN = (sbyte)This_duan;
            sh.Status_code = 0x01;
            delayCount++;
            // HP and LP move only sideways. Their top is reset to the centre line, and only a
            // frequency packet is built.
            if (thisit.Tag.ToString() == "0" || thisit.Tag.ToString() == "9")
            {
                Canvas.SetTop(thisit, canvas1.ActualHeight / 2 - thisit.Height / 2);//修改拖动的高度为中线
                sh.Function_code = (int)Set_She_ZhiXi.freq;
                Struct_test.freq_data f1 = new Struct_test.freq_data();

                f1.freq_datas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[This_duan].EQduan_Hz);
                // The same floor as the drag limit is applied to the sent value: with cpcr
                // nonzero, anything under 40 Hz or 120 Hz is raised to that value.
                if (thisit.Tag.ToString() == "0")
                {
                    if (Uesr.IsMIDARA_Software())
                    {
                        if (cpcr != 0 && f1.freq_datas < 40)
                        {
                            f1.freq_datas = 40;
                        }
                    }
                    else
                    {
                        if (cpcr != 0 && f1.freq_datas < 120)
                        {
                            f1.freq_datas = 120;
                        }
                    }
                }
                // If sh.Link from LinkFunction.getLinkNum is 0, this page sends. Otherwise it
                // sends only when its chx equals QuanJu.This_TONGDAO. The same rule guards every
                // send below.
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                // Sends on every eleventh drag event. The positions in between are drawn but not
                // transmitted.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, f1);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f1);
                        }
                    }
                }
            }
            else
            {
                EqMath_H.My_EQs[This_duan].Fre.Text = ((int)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[This_duan].EQduan_Hz)).ToString();
                
                #region 断开不能上下滑动
                // Only types 0 to 2 may move vertically: Peaking, Low_Shelf and High_Shelf in list
                // order. Any other type, or no selection (-1), pins the thumb to the centre line,
                // which makes its boost offset zero.
                if (EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thisit, nTop);
                }
                else
                {
                    Canvas.SetTop(thisit, canvas1.ActualHeight / 2 - thisit.Height / 2);
                }

                #endregion
                // Function code 33 carries frequency and boost together in one
                // filter_freq_and_boost_data packet.
                sh.Function_code = 33;
                Struct_test.filter_freq_and_boost_data f2 = new Struct_test.filter_freq_and_boost_data();
                f2.f_boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[This_duan].EQduan_Boost);
                f2.f_freq.freq_datas = (float)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[This_duan].EQduan_Hz);




                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)
                    {
                        send(sh, f2);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f2);
                        }
                    }
                }
            }
            // Only the horizontal position is applied here, since the branches above already set
            // the vertical one. EQ_duan_list is then derived from both.
            Canvas.SetLeft(thisit, nLeft);
            // The boost offset is the thumb centre minus the canvas middle, negative above it. A
            // top of 101 with a 30-pixel thumb on a 432 canvas gives 101 + 15 - 216 = -100.
            // EQduan_Hz is the centre x in pixels, which XForHZ converts to hertz for the text
            // box.
            EqMath_H.EQ_duan_list[Convert.ToInt32(thisit.Tag.ToString())].EQduan_Boost = (Canvas.GetTop(thisit) + thisit.Height / 2) - canvas1.ActualHeight / 2;
            EqMath_H.EQ_duan_list[Convert.ToInt32(thisit.Tag.ToString())].EQduan_Hz = (Canvas.GetLeft(thisit) + thisit.Width / 2);
            EqMath_H.My_EQs[This_duan].Fre.Text = (int)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[This_duan].EQduan_Hz) + "";
            EqMath_H.My_EQs[This_duan].Boost.Text = EqMath_H.YFordb(EqMath_H.EQ_duan_list[This_duan].EQduan_Boost) + "";
            #endregion
            // Redraws the changed segment and then the combined curve on every third event, which
            // keeps drags light.
            numCount++;
            //坐标频繁计算
            if (numCount > 2)
            {
                numCount = 0;
                EqMath_H.setPloyLine_one(This_duan);//画EQ线
                EqMath_H.setPloyLine(10);
            }


        }
        //大小发生改变的时候用的
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

            #region 网格绘制 2016/03/26 调整
            // Rebuilds the background grid for the new size. The old lines are removed first so
            // that repeated resizes do not pile up lines.
            foreach (Line oldLine in gridLines)
            {
                canvas1.Children.Remove(oldLine);
            }
            gridLines.Clear();
            // Nine horizontal lines at eighths of the height, from the top edge to the bottom
            // edge; on a 432-pixel canvas they are 54 pixels apart.
            for (int i = 0; i < 9; i++)
            {
                Line line1 = new Line();
                line1.Stroke = System.Windows.Media.Brushes.Gray;
                line1.X1 = 0;
                line1.Y1 = canvas1.ActualHeight / 8 * i;
                line1.X2 = canvas1.ActualWidth;
                line1.Y2 = canvas1.ActualHeight / 8 * i;
                canvas1.Children.Remove(line1);
                canvas1.Children.Add(line1);
                gridLines.Add(line1);
            }
            //  硬编码竖线 
            double[] ff = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000 };
            // Vertical lines at the listed frequencies, placed by this class's HzForX so they
            // match the current width of canvas1.
            for (int i = 0; i < (ff.Length); i++)
            {
                Line line2 = new Line();
                line2.SnapsToDevicePixels = true;
                line2.Stroke = System.Windows.Media.Brushes.Gray;
                line2.X1 = HzForX(ff[i]);
                line2.Y1 = 0;
                line2.X2 = HzForX(ff[i]);
                line2.Y2 = canvas1.ActualHeight;
                canvas1.Children.Remove(line2);
                canvas1.Children.Add(line2);
                gridLines.Add(line2);
            }

            #endregion
            // Removing before Add avoids the exception WPF throws when an element that is already
            // a child is added again. It also moves the element to the end of the collection, so
            // it is drawn after the other children.
            HCL_cavans.Children.Remove(H);
            HCL_cavans.Children.Add(H);


            #region   各通道支持最大数目连接数组更新
            // sh.chx becomes QuanJu.This_TONGDAO here and stays so for every later packet,
            // replacing the constructor's value. The other fields prepared here are not sent in
            // this method.
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Function_code = 27;
            sh.Head = (int)headFlag.head_message;
            sh.Segment = 0;
            sh.Status_code = 2;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            // Setting onlyone_flag2 to 1 lets Slider_ValueChanged send Q packets.
            QuanJu.onlyone_flag2 = 1;
            // Re-selects each segment's stored type. On the first call, init_flag is still 0, so
            // any packet raised through My_EQ_SelectionChanged_H is dropped by send.
            for (int i = 0; i < 10; i++)
            {
                EqMath_H.My_EQs[i].EQ_Type.SelectedIndex = EqMath_H.EQ_duan_list[i].EQduan_type;
            }
            #endregion



            EqMath_H.setPloyLine(10);
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H. polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            EqMath_H.polyline_XiangWei.Stroke = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Red);
            canvas1.SnapsToDevicePixels = true;
            // The path and both polylines are re-added after the grid so they draw above it. The
            // thumbs come last so they sit on top and receive the mouse.
            canvas1.Children.Remove(EqMath_H.path );
            canvas1.Children.Add(EqMath_H.path );
            canvas1.Children.Remove(EqMath_H.polyline);
            canvas1.Children.Add(EqMath_H.polyline);
            canvas1.Children.Remove(EqMath_H.polyline_XiangWei);
            canvas1.Children.Add(EqMath_H.polyline_XiangWei);
            // The phase line stays hidden on every resize until XiangWei_Click shows it.
            EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;
            for (int i = 0; i < 10; i++)
            {
                canvas1.Children.Remove(thumbs_H[i]);
                canvas1.Children.Add(thumbs_H[i]);
            }
            // From here on, send transmits unless senddata_flag is set.
            init_flag = 1;
        }

        #region DataGrid中EQ模式更改需要改变UI中的EQ的参数
        //根据上位机改变义下位更改  EQ duan eq_type change
        public void Init_TypeH()
        {
            // Applies the stored types to the combos and decodes bypass. A negative type t becomes
            // -t - 1 (for example, -1 becomes 0) and checks the row's bypass; a non-negative type
            // clears it. EQduan_type is overwritten with the decoded index, so afterwards the
            // bypass state is held only in bypass_IsChecked.
            for (int i = 0; i < 10; i++)
            {
                if (EqMath_H.EQ_duan_list[i].EQduan_type < 0)
                {
                    EqMath_H.EQ_duan_list[i].EQduan_type = EqMath_H.EQ_duan_list[i].EQduan_type * (-1) - 1;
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

        #endregion

        private void My_EQ_SelectionChanged_H(object sender, SelectionChangedEventArgs e)
        {

            // SelectedIndex is -1 when the items are cleared or the selection is removed.
            // typelinkflag is raised by Delete_Link_Tool. Both cases return before anything is
            // stored, drawn or sent.
            ComboBox s_QType = (ComboBox)sender;

            //防止复位时亦或状态发生变化
            if (s_QType.SelectedIndex < 0 || typelinkflag == 1)
            {
                return;
            }

            // The type is stored first so the redraws below use it.
            EqMath_H.EQ_duan_list[Convert.ToInt32(s_QType.Tag.ToString())].EQduan_type = s_QType.SelectedIndex;
            int This_duan = Convert.ToInt32(s_QType.Tag.ToString());
            // Only segments 1 to 8 go through the Q and Boost enabling below.
            if (s_QType.Tag.ToString() != "0" && s_QType.Tag.ToString() != "9")//tag属性，记录
            {
                EqMath_H.My_EQs[This_duan].Fre.Text = ((int)EqMath_H.XForHZ(EqMath_H.EQ_duan_list[This_duan].EQduan_Hz)).ToString();
                #region 优化EQ型数据之后重绘相应EQ段
                // A bypassed segment keeps its thumb disabled, whatever its type.
                if (EqMath_H.My_EQs[This_duan].bypass.IsChecked == true)
                {
                    thumbs_H[This_duan].IsEnabled=false;
                }
                else
                {
                    // Types 0 to 2 enable Q and Boost. Type 3 disables both. Types 4 to 6 keep Q
                    // and disable Boost. Types 7 and above disable both. Every case except 0 to 2
                    // pins the thumb to the centre line and shows a Boost of 0.
                    if (EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex < 7 && EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex >= 0)
                    {
                        if (EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex < 3 && EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex >= 0)
                        {
                            thumbs_H[This_duan].IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Q.IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Boost.IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Boost.Text = (EqMath_H.YFordb(EqMath_H.EQ_duan_list[This_duan].EQduan_Boost)).ToString();
                        }
                        else if (EqMath_H.My_EQs[This_duan].EQ_Type.SelectedIndex == 3)
                        {
                            thumbs_H[This_duan].IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Q.IsEnabled = false;
                            EqMath_H.My_EQs[This_duan].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[This_duan], canvas1.ActualHeight / 2 - thumbs_H[This_duan].Height / 2);
                            EqMath_H.My_EQs[This_duan].Boost.Text = "0";
                        }
                        else
                        {
                            thumbs_H[This_duan].IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Fre.IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Q.IsEnabled = true;
                            EqMath_H.My_EQs[This_duan].Boost.IsEnabled = false;
                            Canvas.SetTop(thumbs_H[This_duan], canvas1.ActualHeight / 2 - thumbs_H[This_duan].Height / 2);
                            EqMath_H.My_EQs[This_duan].Boost.Text = "0";
                        }
                    }
                    else
                    {
                        thumbs_H[This_duan].IsEnabled = true;
                        EqMath_H.My_EQs[This_duan].Fre.IsEnabled = true;
                        EqMath_H.My_EQs[This_duan].Q.IsEnabled = false;
                        EqMath_H.My_EQs[This_duan].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs_H[This_duan], canvas1.ActualHeight / 2 - thumbs_H[This_duan].Height / 2);
                        EqMath_H.My_EQs[This_duan].Boost.Text = "0";
                    }
                }
                #endregion
            }
            // The boost offset is recomputed from where the thumb now sits, so types that centred
            // it store 0: a top of 201 on a 432 canvas gives 201 + 15 - 216 = 0.
            EqMath_H.EQ_duan_list[This_duan].EQduan_Boost = (int)(Canvas.GetTop(thumbs_H[This_duan]) + thumbs_H[This_duan].Height / 2 - canvas1.ActualHeight / 2);

            EqMath_H.My_EQs[This_duan].Fre.Text = Math.Round(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[This_duan].EQduan_Hz), 0) + "";
            EqMath_H.setPloyLine_one(This_duan);//画EQ线
            EqMath_H.setPloyLine(10);

            #region 控制数据发送
            sh.Function_code = (int)Set_She_ZhiXi.type;
            sh.Segment = (byte)This_duan;
            sh.Status_code = 1;
            Struct_test.type_data f = new Struct_test.type_data();
            // Bypass is encoded in the sign of the type: index i becomes -i - 1, so 2 becomes -3
            // and 0 becomes -1. Index 0 therefore stays distinct from a bypassed segment.
            if (EqMath_H.My_EQs[This_duan].bypass.IsChecked == false)
            {
                f.type_datas = (sbyte)(s_QType.SelectedIndex);
            }
            else
            {
                f.type_datas = (sbyte)((s_QType.SelectedIndex) * (-1) - 1);
            }

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            // The type packet is followed by a boost packet with the same header and only the
            // function code changed. The linked path calls MainWindow.Sleep(5) between the two.
            if (sh.Link == 0)
            {
                send(sh, f);
                sh.Function_code = (int)Set_She_ZhiXi.boost;
                Struct_test.boost_data f1 = new Struct_test.boost_data();
                f1.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[This_duan].EQduan_Boost);
                send(sh, f1);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f);
                    sh.Function_code = (int)Set_She_ZhiXi.boost;
                    Struct_test.boost_data f1 = new Struct_test.boost_data();
                    f1.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[This_duan].EQduan_Boost);
                    MainWindow.Sleep(5);
                    send(sh, f1);
                }
            }
            #endregion


        }
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            #region
            // The checkbox's visual parent also holds the row's EQ_Type combo. Its Tag, a digit
            // string, gives the segment through Convert.ToInt32.
            CheckBox s_Q = (CheckBox)sender;
            //通过视觉树查找对象
            DependencyObject parent = VisualTreeHelper.GetParent(s_Q);
            ComboBox s = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
            int This_duan = Convert.ToInt32(s.Tag);
            thumbs_H[This_duan].IsEnabled = true; 

            #endregion
            #region 控制数据发送
            sh.Function_code = (int)Set_She_ZhiXi.type;
            sh.Segment = (byte)This_duan;
            sh.Status_code = 0x01;
            Struct_test.type_data f = new Struct_test.type_data();

            // When the segment is not bypassed, the plain list index is sent as the type.
            f.type_datas = (sbyte)(s.SelectedIndex);

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, f);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f);
                }
            }
            #endregion
            EqMath_H.setPloyLine_one(This_duan);//画EQ线
            EqMath_H.setPloyLine(10);

        }
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            #region
            CheckBox s_Q = (CheckBox)sender;
            //通过视觉树查找对象
            DependencyObject parent = VisualTreeHelper.GetParent(s_Q);
            ComboBox s = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
            int This_duan = Convert.ToInt32(s.Tag);
            // Disabling the thumb stops it from being dragged while the segment is bypassed.
            thumbs_H[This_duan].IsEnabled = false;
   

            #endregion
            #region 控制数据发送
            sh.Function_code = (int)Set_She_ZhiXi.type;
            sh.Segment = (byte)This_duan;
            sh.Status_code = 0x01;
            Struct_test.type_data f = new Struct_test.type_data();

            // When bypassed, index i is sent as -i - 1, so 4 becomes -5. This is the same encoding
            // My_EQ_SelectionChanged_H uses.
            f.type_datas = (sbyte)((s.SelectedIndex) * (-1) - 1);

            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, f);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f);
                }
            }
            #endregion
            EqMath_H.setPloyLine_one(This_duan);//画EQ线
            EqMath_H.setPloyLine(10);
        }
        /// <summary>
        /// Applies a typed frequency when Enter is released. It moves the thumb, redraws and sends
        /// the frequency.
        /// </summary>
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            //按下回车
            if (e.Key == Key.Return)
            {
                TextBox t_Fre = (TextBox)sender;
                //  通过视觉树查找对象
                DependencyObject parent = VisualTreeHelper.GetParent(t_Fre);
                DependencyObject grandparent = VisualTreeHelper.GetParent(parent);//找父亲的父亲
                Button b = EqMath_H.GetChildObject<Button>(grandparent, "LOW");
                ComboBox box = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
                //转换获得频率值
                double F;
                // Unparseable text is ignored, and nothing is redrawn or sent.
                if (!double.TryParse(t_Fre.Text, out F))
                {
                    return;
                }
                //根据box里面选择的EQ段的值（代表段数）来改变EqMath里面的frq数据
                int This_duan = Convert.ToInt32(box.Tag);
                byte cpcr;
                // Only HP (segment 0) gets the 40 Hz or 120 Hz floor when cpcr is nonzero. The
                // corrected value is written back into the box.
                if (This_duan == 0)
                {
                    cpcr = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                    if (Uesr.IsMIDARA_Software())
                    {
                        if ((cpcr != 0) && (F < 40))
                        {
                            F = 40;
                            t_Fre.Text = F.ToString();
                        }
                    }
                    else
                    {
                        if ((cpcr != 0) && (F < 120))
                        {
                            F = 120;
                            t_Fre.Text = F.ToString();
                        }
                    }
                    
                }
                // EQduan_Hz stores the pixel x, truncated to int, not hertz. The thumb is placed
                // so its centre falls on that x.
                EqMath_H.EQ_duan_list[This_duan].EQduan_Hz = (int)(EqMath_H.HzForX(F));
                Canvas.SetLeft(thumbs_H[This_duan], EqMath_H.HzForX(F) - thumbs_H[This_duan].ActualWidth / 2);
                EqMath_H.setPloyLine_one(This_duan);//画EQ线
                EqMath_H.setPloyLine(10);

                #region 控制数据发送
                sh.Function_code = (int)Set_She_ZhiXi.freq;
                sh.Segment = (byte)This_duan;
                sh.Status_code = 0x01;
                Struct_test.freq_data f = new Struct_test.freq_data();

                f.freq_datas = (float)F;
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    // The frequency is passed to send as a boxed float, while the drag path passes
                    // a freq_data struct.
                    send(sh, f.freq_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, f.freq_datas);
                    }
                }
                #endregion
            }
        }
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            //按下回车
            if (e.Key == Key.Return)
            {

                TextBox t_Fre = (TextBox)sender;
                //  通过视觉树查找对象
                DependencyObject parent = VisualTreeHelper.GetParent(t_Fre);
                ComboBox box = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
                //转换获得增益值
                double F = 0;
                // QuanJu.Boost_flag must be 0 for the value to be applied. Otherwise Enter does
                // nothing.
                if (double.TryParse(t_Fre.Text, out F) && QuanJu.Boost_flag == 0)
                {
                    //根据box里面选择的EQ段的值（代表段数）来改变EqMath里面的数据
                    int This_duan = Convert.ToInt32(box.Tag);
                    EqMath_H.EQ_duan_list[This_duan].EQduan_Boost = (int)(EqMath_H.dBForY(F));
                    // The top is set to the middle plus the dBForY offset minus half the thumb.
                    // This matches how EQduan_Boost is read back from the thumb elsewhere.
                    Canvas.SetTop(thumbs_H[This_duan], canvas1.ActualHeight / 2 + EqMath_H.dBForY(F) - thumbs_H[This_duan].ActualHeight / 2);
                    EqMath_H.setPloyLine_one(This_duan);//画EQ线
                    EqMath_H.setPloyLine(10);

                    #region 控制数据发送
                    sh.Function_code = (int)Set_She_ZhiXi.boost;
                    sh.Segment = (byte)This_duan;
                    sh.Status_code = 0x01;
                    Struct_test.boost_data f = new Struct_test.boost_data();
                    f.boost_datas = (float)F;

                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {

                        send(sh, f.boost_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f.boost_datas);
                        }
                    }
                    #endregion
                }
            }
        }
        /// 输入Q值后发送
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {

            //按下回车
            if (e.Key == Key.Return)
            {

                TextBox t_Fre = (TextBox)sender;
                //  通过视觉树查找对象
                DependencyObject parent = VisualTreeHelper.GetParent(t_Fre);
                ComboBox box = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
                //转换获得Q值
                double F = 0;
                // Needs QuanJu.Q_flag to be 0. Q moves no thumb; it changes only EQduan_Q and the
                // drawn curve before sending.
                if (double.TryParse(t_Fre.Text, out F) && QuanJu.Q_flag == 0)
                {
                    //根据box里面选择的EQ段的值（代表段数）来改变EqMath里面的数据
                    int This_duan = Convert.ToInt32(box.Tag);
                    EqMath_H.EQ_duan_list[This_duan].EQduan_Q = F;

                    EqMath_H.setPloyLine_one(This_duan);//画EQ线
                    EqMath_H.setPloyLine(10);

                    #region 控制数据发送
                    sh.Function_code = (int)Set_She_ZhiXi.Q;
                    sh.Segment = (byte)This_duan;
                    sh.Status_code = 0x01;
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    Struct_test.Q_data f = new Struct_test.Q_data();
                    f.Q_datas = (float)F;
                    if (sh.Link == 0)
                    {
                        send(sh, f.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f.Q_datas);
                        }
                    }
                    #endregion
                }
            }
        }
        private void Htongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            #region  复位弹出提示 2016/04/15
            // The prompt text comes from the key tip_to_reset in the first merged resource
            // dictionary. If MainWindow.Show_isokWindow returns false, the handler ends and
            // nothing is sent.
            ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[0];
            string isreset = dict["tip_to_reset"] as string;


            if (!MainWindow.Show_isokWindow(isreset))
            {
                return;
            }
            #endregion
            // When QuanJu.TestFalge is set, DemoData.EQ_Reset runs for this chx before the packet
            // is built.
            if (QuanJu.TestFalge)
            {
                DemoData.EQ_Reset(sh.chx, false);
            }
            #region 传输数据
            sh.Function_code = (byte)Set_She_ZhiXi.EQ_Reset;
            sh.Head = (byte)headFlag.head_message;
            sh.Segment = 0;
            sh.Status_code = (byte)0x00;
            Struct_test.CH_reset_data f = new Struct_test.CH_reset_data();
            // Sends status code 0 with reset_datas 0b001.
            f.reset_datas = 0b001;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {

                send(sh, f.reset_datas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f.reset_datas);
                }
            }
            #endregion
        }
        /// <summary>
        /// Builds the same EQ_Reset packet as Htongdaofuwei_click but with status code 1, and
        /// without the confirmation or the DemoData call.
        /// </summary>
        private void Ltongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            #region 传输数据
            sh.Function_code =(byte) Set_She_ZhiXi.EQ_Reset;
            sh.Head = (byte)headFlag.head_message;
            sh.Segment = 0;
            sh.Status_code = (byte)0x01;
            Struct_test.CH_reset_data f = new Struct_test.CH_reset_data();
            f.reset_datas = 0b001;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, f.reset_datas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f.reset_datas);
                }
            }
            #endregion
        }
        private void Htongdaobypass_click(object sender, RoutedEventArgs e)
        {
            // By the time Click fires, the box has already toggled, so IsChecked holds the new
            // state.
            CheckBox c = (CheckBox)sender;
            sh.Function_code = (byte)Set_She_ZhiXi.EQ_bypass;
            sh.Head = (byte)headFlag.head_message;
            sh.Segment = 0;
            sh.Status_code = (byte)0x01;
            Struct_test.CH_bypass_data f = new Struct_test.CH_bypass_data();

            if (c.IsChecked == true)
            {
                // When checked, the bypass byte is 1, the curve is drawn in the bypass colour,
                // canvas1 is disabled so no thumb can be dragged, and EqMath_H.CH_bypass_ON(10) is
                // applied.
                f.bypass_datas = 0x01;
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(10);
                //bypass 灰显
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, f.bypass_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, f.bypass_datas);
                    }
                }
            }
            else
            {
                // When cleared, the byte is 0, the normal stroke colour returns, canvas1 is
                // enabled again and EqMath_H.CH_bypass_OFF(10) is applied.
                f.bypass_datas = 0x00;
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                EqMath_H.CH_bypass_OFF(10);
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, f.bypass_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, f.bypass_datas);
                    }
                }
            }
            CH_Bypass = f.bypass_datas;


        }
        //鼠标滚轮操作Boost
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel delta is not used. The handler resends the value currently in the box, as
            // Enter does, without needing Enter.
            TextBox t_B = (TextBox)sender;
            //  通过视觉树查找对象
            DependencyObject parent = VisualTreeHelper.GetParent(t_B);
            ComboBox box = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
            //转换获得增益值
            double F = 0;
            if (double.TryParse(t_B.Text, out F) && QuanJu.Boost_flag == 0)
            {
                int This_duan = Convert.ToInt32(box.Tag);
                EqMath_H.EQ_duan_list[This_duan].EQduan_Boost = (int)(EqMath_H.dBForY(F));
                Canvas.SetTop(thumbs_H[This_duan], canvas1.ActualHeight / 2 + EqMath_H.dBForY(F) - thumbs_H[This_duan].ActualHeight / 2);
                EqMath_H.setPloyLine_one(This_duan);//画EQ线
                EqMath_H.setPloyLine(10);

                #region 控制数据发送
                sh.Function_code = (int)Set_She_ZhiXi.boost;
                sh.Segment = (byte)This_duan;
                sh.Status_code = 0x01;
                Struct_test.boost_data f = new Struct_test.boost_data();
                f.boost_datas = (float)F;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, f.boost_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, f.boost_datas);
                    }
                }
                #endregion
            }
        }
        //Frequency鼠标滚轮操作
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same as Fre_KeyUp but triggered by the wheel, which does not change the value. The
            // HP floor is applied here as well.
            TextBox t_Fre = (TextBox)sender;
            //  通过视觉树查找对象
            DependencyObject parent = VisualTreeHelper.GetParent(t_Fre);
            DependencyObject grandparent = VisualTreeHelper.GetParent(parent);//找父亲的父亲
            ComboBox box = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
            //转换获得频率值
            double F;
            if (!double.TryParse(t_Fre.Text, out F))
            {
                return;
            }
            //根据box里面选择的EQ段的值（代表段数）来改变EqMath里面的frq数据
            int This_duan = Convert.ToInt32(box.Tag);
            byte cpcr;
            if (This_duan == 0)
            {
                cpcr = Clipboard.getCHOutput(QuanJu.This_TONGDAO).CPCR;
                if (Uesr.IsMIDARA_Software())
                {
                    if ((cpcr != 0) && (F < 40))
                    {
                        F = 40;
                        t_Fre.Text = F.ToString();
                    }
                }
                else
                {
                    if ((cpcr != 0) && (F < 120))
                    {
                        F = 120;
                        t_Fre.Text = F.ToString();
                    }
                }
                
            }
            EqMath_H.EQ_duan_list[This_duan].EQduan_Hz = (int)(EqMath_H.HzForX(F));
            Canvas.SetLeft(thumbs_H[This_duan], EqMath_H.HzForX(F) - thumbs_H[This_duan].ActualWidth / 2);
            EqMath_H.setPloyLine_one(This_duan);//画EQ线
            EqMath_H.setPloyLine(10);

            #region 控制数据发送
            sh.Function_code = (int)Set_She_ZhiXi.freq;
            sh.Segment = (byte)This_duan;
            sh.Status_code = 0x01;
            Struct_test.freq_data f = new Struct_test.freq_data();

            f.freq_datas =(float) F;
            sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
            if (sh.Link == 0)
            {
                send(sh, f.freq_datas);
            }
            else
            {
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f.freq_datas);
                }
            }
            #endregion
        }
        //鼠标滚轮操作
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same as Q_KeyUp but triggered by the wheel, which does not change the value.
            TextBox t_Fre = (TextBox)sender;
            //  通过视觉树查找对象
            DependencyObject parent = VisualTreeHelper.GetParent(t_Fre);
            ComboBox box = EqMath_H.GetChildObject<ComboBox>(parent, "EQ_Type");
            //转换获得Q值
            double F = 0;
            if (double.TryParse(t_Fre.Text, out F) && QuanJu.Q_flag == 0)
            {
                //根据box里面选择的EQ段的值（代表段数）来改变EqMath里面的数据
                int This_duan = Convert.ToInt32(box.Tag);
                EqMath_H.EQ_duan_list[This_duan].EQduan_Q = F;
                EqMath_H.setPloyLine_one(This_duan);//画EQ线
                EqMath_H.setPloyLine(10);

                #region 控制数据发送
                sh.Function_code = (int)Set_She_ZhiXi.Q;
                sh.Segment = (byte)This_duan;
                sh.Status_code = 0x01;
                Struct_test.Q_data f = new Struct_test.Q_data();
                f.Q_datas = (float)F;

                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, f.Q_datas);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, f.Q_datas);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        ///  Slider Q 值改变的时候通过Q通道发送数据，更改频率响应值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Slider_ValueChanged
            (object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            Slider s = (Slider)sender;
            DependencyObject parent = VisualTreeHelper.GetParent(s);
            // An empty Name skips everything, including the update of the Q box.
            if (this.Name == "")
            {
                return;
            }
            // QuanJu.eq_math.GetChildObject finds the Q box beside the slider, and then the combo
            // beside the Q box.
            TextBox t = QuanJu.eq_math.GetChildObject<TextBox>(parent, "Q");
            t.Text = s.Value.ToString();
            DependencyObject parent1 = VisualTreeHelper.GetParent(t);
            ComboBox box = QuanJu.eq_math.GetChildObject<ComboBox>(parent1, "EQ_Type");
            //转换获得Q值
            double F = 0;
            if (double.TryParse(t.Text, out F) && QuanJu.Q_flag == 0)
            {
                //根据box里面选择的EQ段的值（代表段数）来改变EqMath里面的数据
                int This_duan = Convert.ToInt32(box.Tag);
                EqMath_H.EQ_duan_list[This_duan].EQduan_Q = F;
                EqMath_H.setPloyLine_one(This_duan);//画EQ线
                EqMath_H.setPloyLine(10);

                #region 控制数据发送
                sh.Function_code = (int)Set_She_ZhiXi.Q;
                sh.Segment = (byte)This_duan;
                sh.Status_code = 0x01;
                Struct_test.Q_data f = new Struct_test.Q_data();
                f.Q_datas = (float)F;
                // Sends only after onlyone_flag2 (set in UserControl_SizeChanged) or
                // QuanJu.onlyone_flag is 1. Before that, the curve changes but nothing is sent.
                if (QuanJu.onlyone_flag2 == 1 || QuanJu.onlyone_flag == 1)
                {
                    sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                    if (sh.Link == 0)
                    {
                        send(sh, f.Q_datas);
                    }
                    else
                    {
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f.Q_datas);
                        }
                    }
                }
                #endregion
            }
        }


        #region 窗口加载时 判断双击之后参数应该如何
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            List<My_EQ> MyEQ = new List<My_EQ>() { H.HP, H.EQ1, H.EQ2, H.EQ3, H.EQ4, H.EQ5, H.EQ6, H.EQ7, H.EQ8, H.LP };

                // Restores the bypass appearance from tongdaoBypass, because the box may have been
                // set by a binding while Click, which changes the visuals too, was not raised.
                if (H.tongdaoBypass.IsChecked == true)
            {

                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                EqMath_H.CH_bypass_ON(10);

            }
            else
            {
                EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
                EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;

                EqMath_H.CH_bypass_OFF(10);
            }
                for (int i = 0; i < MyEQ.Count; i++)
            {


                // Applies only to HP and LP. When IsEQ24dB is true, the 36 dB and 48 dB types are
                // removed, leaving 7. Otherwise the four are appended only if 48dB_L-R is missing,
                // which restores the constructor's order, so indexes 7 to 10 keep their meaning.
                if (i == 0 || i == MyEQ.Count - 1)
                {
                    #region 按下才会出现的选项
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
                    #endregion
                }
                // Before layout, canvas1.ActualHeight is 0, so the fixed 219 is subtracted: a
                // thumbtop of 201 gives 201 + 15 - 219 = -3.
                if (canvas1.ActualHeight == 0)
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs_H[i].Height / 2 - (219));
                }
                else
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs_H[i].Height / 2 - canvas1.ActualHeight / 2);
                }

                EqMath_H.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs_H[i].Width / 2);
                // Q is taken only from non-empty text that parses. Otherwise EQduan_Q keeps its
                // previous value.
                if (MyEQ[i].Q.Text != "" && double.TryParse(MyEQ[i].Q.Text, out double qValue))
                {
                    EqMath_H.EQ_duan_list[i].EQduan_Q = qValue;
                }
            }
            // A This_DUAN above 9 is clamped so setPloyLine_one receives one of the ten segments.
            if (QuanJu.This_DUAN > 9)
            {
                QuanJu.This_DUAN = 9;
            }

            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);//画EQ线
            EqMath_H.setPloyLine(10);
        }

        private void CheckBox_Unchecked_H(object sender, RoutedEventArgs e)
        {
            // Changes visuals only and also runs for IsChecked changes made by bindings. Tag takes
            // the resource Enable by dynamic reference, and the bypass packet is sent by
            // Htongdaobypass_click.
            CheckBox cBox = sender as CheckBox;
            cBox.SetResourceReference(FrameworkElement.TagProperty, "Enable");
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            EqMath_H.polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);
            EqMath_H.CH_bypass_OFF(10);
            EqMath_H.setPloyLine(10);
        }

        private void CheckBox_Checked_H(object sender, RoutedEventArgs e)
        {
            // The Tag takes the resource Disable. The curve turns to the bypass colour and canvas1
            // is disabled, with no packet sent here.
            CheckBox cBox = sender as CheckBox;
            cBox.SetResourceReference(FrameworkElement.TagProperty, "Disable");
            EqMath_H.LineColor = (Color)ColorConverter.ConvertFromString("#FFC1C1C1");
            EqMath_H.polyline.Stroke =
                new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC1C1C1"));


            canvas1.IsEnabled = false;
            EqMath_H.CH_bypass_ON(10);




            EqMath_H.setPloyLine_one(QuanJu.This_DUAN);//画EQ线
            EqMath_H.setPloyLine(10);
            }
        #endregion 窗口加载

        #region 拖动完毕之后发送数据  Thumb_PreviewMouseLeftButtonUp    
        //拖动完毕之后发送数据  Thumb_PreviewMouseLeftButtonUp    
        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs when the button is released over a thumb. It sends the final values, which the
            // every-eleventh-event rule in Thumb_DragDelta_H may have skipped.
            Thumb thumb = sender as Thumb;
            int This_duan = Convert.ToInt32(thumb.Tag.ToString());
            EqMath_H.setPloyLine_one(This_duan);//画EQ线
            EqMath_H.setPloyLine(10);
            #region 控制数据发送
            // The segment and its values come from QuanJu.This_DUAN, which Thumb_DragDelta_H sets,
            // while this thumb's Tag chooses between the HP/LP branch and the other one.
            sh.Segment = (byte)QuanJu.This_DUAN;


            sh.Status_code = 0x01;
            // XForHZ converts the stored pixel x back into hertz.
            float F = (float)(EqMath_H.XForHZ(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Hz));//返回值就是频率

            //发送频率数据
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                sh.Function_code = (int)Set_She_ZhiXi.freq;
                if (sh.Link == 0)
                {
                    // HP and LP send only the frequency, as a bare float.
                    send(sh, F);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, F);
                    }
                }
            }
            //发送boost 与 freq 数据
            else
            {
                // Other segments send frequency and boost together under code 33.
                sh.Function_code = 33;
                Struct_test.filter_freq_and_boost_data f = new Struct_test.filter_freq_and_boost_data();
                f.f_boost.boost_datas = (float)EqMath_H.YFordb(EqMath_H.EQ_duan_list[QuanJu.This_DUAN].EQduan_Boost);
                f.f_freq.freq_datas = F;



                sh.Link = LinkFunction.getLinkNum(LinkFunction.LinkName.link_OutEQ, sh.chx);
                if (sh.Link == 0)
                {
                    send(sh, f);
                }
                else
                {
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, f);
                    }
                }
            }
            #endregion
        }
        #endregion

        #region UDP发送
        //发送数据
        private void send(Struct_test.structHeader heder, object obj)
        {
            // Every packet from this page passes through here. It is dropped until init_flag is 1
            // and while senddata_flag is nonzero; otherwise header and payload go to Udp.UDP.send.
            if (init_flag == 1 && senddata_flag == 0)
            {
                Udp.UDP.send(heder, obj);
            }
        }
        #endregion

        #region 相位联动
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            // Shows or hides the phase polyline. UserControl_SizeChanged hides it again on every
            // resize, whatever the state of XiangWei.
            if (XiangWei.IsChecked.Value == true)
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                EqMath_H.polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }
        #endregion
    }
}
