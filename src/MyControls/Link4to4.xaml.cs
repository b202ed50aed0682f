/*
 * Drives a WPF panel that links up to four input channels to up to four output channels, with
 * state held in its own QuanJu instance used as the DataContext. Two click handlers, one for the
 * select-all boxes and one for the individual boxes, turn a box's Tag ("In1".."In4",
 * "Out1".."Out4") into one of link1..link4 and pass it to LinkFunction helpers. After either
 * handler runs for an input tag, the paired link also gets FchooseAll: In1 and In2 map to each
 * other's link, as do In3 and In4. On load, the user's rank sets the layout, and rows for channels
 * beyond the configured input and output counts are removed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;


namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Link4to4.xaml 的交互逻辑
    /// </summary>
    public partial class Link4to4 : UserControl
    {
        /// <summary>
        /// Input channel count used by TongDaoShow; starts at 4 and is replaced with
        /// quanju.Basic.InputTDNum in UserControl_Loaded before the first trim.
        /// </summary>
        int TNums = 4;
        /// <summary>
        /// Each control creates its own QuanJu, so the link1..link4 state changed by the handlers
        /// is held per instance.
        /// </summary>
        QuanJu quanju = new QuanJu();

        #region 构造函数
        public Link4to4()
        {
            InitializeComponent();
            // Setting the DataContext lets XAML bindings read the same link objects that the
            // handlers change.
            this.DataContext = quanju;
        }
        #endregion

        //总选按键——单击事件
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Expects the sender to be a CheckBox whose Tag is set; if the cast gives null or the
            // Tag is null, the next line throws.
            CheckBox _this = sender as CheckBox;
            string sender_tag = _this.Tag.ToString();

            // A checked box selects every entry on that side of the matched link, and an unchecked
            // box clears them; unknown tags change nothing here.
            switch (sender_tag)
            {
                case "In1":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_In(quanju.link1);
                    else
                        LinkFunction.CancelAll_In(quanju.link1);
                    break;
                case "In2":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_In(quanju.link2);
                    else
                        LinkFunction.CancelAll_In(quanju.link2);
                    break;
                case "In3":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_In(quanju.link3);
                    else
                        LinkFunction.CancelAll_In(quanju.link3);
                    break;
                case "In4":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_In(quanju.link4);
                    else
                        LinkFunction.CancelAll_In(quanju.link4);
                    break;
                case "Out1":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_Out(quanju.link1);
                    else
                        LinkFunction.CancelAll_Out(quanju.link1);
                    break;
                case "Out2":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_Out(quanju.link2);
                    else
                        LinkFunction.CancelAll_Out(quanju.link2);
                    break;
                case "Out3":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_Out(quanju.link3);
                    else
                        LinkFunction.CancelAll_Out(quanju.link3);
                    break;
                case "Out4":
                    if (_this.IsChecked == true)
                        LinkFunction.chooseAll_Out(quanju.link4);
                    else
                        LinkFunction.CancelAll_Out(quanju.link4);
                    break;
               
                default:
                    break;
            }

            // Only input tags get this second pass, which refreshes the paired link (for example,
            // In3 refreshes link4). Output tags skip it.
            switch (_this.Tag.ToString())
            {
                case "In1":
                    LinkFunction.FchooseAll(quanju.link2);
                    break;
                case "In2":
                    LinkFunction.FchooseAll(quanju.link1);
                    break;
                case "In3":
                    LinkFunction.FchooseAll(quanju.link4);
                    break;
                case "In4":
                    LinkFunction.FchooseAll(quanju.link3);
                    break;
            }
        }

        //分选按键——单击事件
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            
            CheckBox _this = sender as CheckBox;

            // Defaults to link1, so an unknown tag still marks link1 as sending and refreshes it,
            // without clearing its flags.
            Lingks temp = quanju.link1;
            // Each known tag clears the matched link's isSend and the "all" flag for its side, so
            // a change to a single box unchecks the select-all state.
            switch (_this.Tag.ToString())
            {
                case "In1":
                    quanju.link1.isSend = false;
                    quanju.link1.input_All = false;
                    temp = quanju.link1;
                    break;
                case "In2":
                    quanju.link2.isSend = false;
                    quanju.link2.input_All = false;
                    temp = quanju.link2;
                    break;
                case "In3":
                    quanju.link3.isSend = false;
                    quanju.link3.input_All = false;
                    temp = quanju.link3;
                    break;
                case "In4":
                    quanju.link4.isSend = false;
                    quanju.link4.input_All = false;
                    temp = quanju.link4;
                    break;
                case "Out1":
                    quanju.link1.isSend = false;
                    quanju.link1.out_All = false;
                    temp = quanju.link1;
                    break;
                case "Out2":
                    quanju.link2.isSend = false;
                    quanju.link2.out_All = false;
                    temp = quanju.link2;
                    break;
                case "Out3":
                    quanju.link3.isSend = false;
                    quanju.link3.out_All = false;
                    temp = quanju.link3;
                    break;
                case "Out4":
                    quanju.link4.isSend = false;
                    quanju.link4.out_All = false;
                    temp = quanju.link4;
                    break;
                default:
                    break;
            }
            // isSend is set back to true only after the flags are cleared, just before FchooseAll
            // runs on the chosen link.
            temp.isSend = true;
            LinkFunction.FchooseAll(temp);
                                   
            switch (_this.Tag.ToString())
            {
                case "In1":
                    LinkFunction.FchooseAll(quanju.link2);
                    break;
                case "In2":
                    LinkFunction.FchooseAll(quanju.link1);
                    break;
                case "In3":
                    LinkFunction.FchooseAll(quanju.link4);
                    break;
                case "In4":
                    LinkFunction.FchooseAll(quanju.link3);
                    break;
               
            }
        }
        
        //共通通道数变化方式
        public void TongDaoShow()
        {           

            // For example, n = 2 meets the n <= 3 and n <= 2 tests, so the rows for inputs 4 and 3
            // are removed and inputs 1 and 2 stay.
            int n = TNums;
            int m = quanju.Basic.OutTDNum;
            if (n <= 3)
            {
                // Each pass drops the first row definition and removes one channel's element from
                // the grid, so the removal is permanent and cannot be undone by calling again with
                // a larger count.
                input_boders.RowDefinitions.RemoveAt(0);
                inputs_grid.RowDefinitions.RemoveAt(0);                    

                input_boders.Children.Remove(input_boder4);
                inputs_grid.Children.Remove(input4_grid);
            }
            if (n <= 2)
            {
                input_boders.RowDefinitions.RemoveAt(0);
                inputs_grid.RowDefinitions.RemoveAt(0);                   

                input_boders.Children.Remove(input_boder3);
                inputs_grid.Children.Remove(input3_grid);
            }
            if (n <= 1)
            {
                input_boders.RowDefinitions.RemoveAt(0);
                inputs_grid.RowDefinitions.RemoveAt(0);                   

                input_boders.Children.Remove(input_boder2);
                inputs_grid.Children.Remove(input2_grid);
            }           
            //输出行按输出通道数去掉（第4、3、2路）
            UIElement[] outRows = { out_boder4, out4_grid, out_boder3, out3_grid, out_boder2, out2_grid };
            // The loop stops at the first count test that fails. With m = 2, i = 0 (2 <= 3)
            // removes output 4, i = 1 (2 <= 2) removes output 3, and i = 2 (2 <= 1) ends the loop.
            for (int i = 0; i < 3 && m <= 3 - i; i++)
            {
                out_boders.RowDefinitions.RemoveAt(0);
                outs_grid.RowDefinitions.RemoveAt(0);
                // outRows holds border and grid pairs in order 4, 3, 2, so index 2*i is the border
                // and 2*i+1 is the grid for the same channel.
                out_boders.Children.Remove(outRows[2 * i]);
                outs_grid.Children.Remove(outRows[2 * i + 1]);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Below rank 2, the second row of the layout collapses to zero height and the first
            // row is fixed at 230.
            if (Uesr.Rank < 2)
            {
                gd_all.RowDefinitions[1].Height = new GridLength(0);
                gd_all.RowDefinitions[0].Height = new GridLength(230);
                la_input.Content = "Linking";
            }

            // The real input count is read here instead of in the constructor. TongDaoShow then
            // trims rows each time Loaded fires, so a control that is loaded again loses rows
            // again.
            TNums = quanju.Basic.InputTDNum;
            TongDaoShow();
        }
     
    }
}
