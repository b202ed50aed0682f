/*
 * Builds a routing matrix of ArcSlider controls, one for each output and input pair, sized by
 * Basic1.InputTDNum and Basic1.OutTDNum. setMatrix creates the grid rows and columns, the sliders
 * and the labels, and calls LoadBinding for each slider. LoadBinding ties the slider's value and
 * on flag to the Vol_MixN and Mute_MixN properties of a chN.sound_Mix object read through a QuanJu
 * instance. The window size is then adjusted from a four-by-four base.
 */
using static 上位机控制程序1.QuanJu;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Matrix_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Matrix_Window : Window
    {
        /// <summary>
        /// Base size for four inputs and four outputs; each channel fewer or more changes it by 80,
        /// so 2 inputs give a width of 750 - 2*80 = 590 and 8 inputs give 1070.
        /// </summary>
        double H = 450, W = 750;//窗口大小
        QuanJu quan = new QuanJu();
        public Matrix_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        #region 确认退出

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int num_in = Basic1.InputTDNum;
            int num_out = Basic1.OutTDNum;
            setMatrix(num_in, num_out);

            this.Height = H - (4 - num_out) * 80;
            this.Width = W - (4 - num_in) * 80;
        }

        /// <summary>
        /// 展示界面
        /// </summary>
        /// <param name="num_in">输入通道数 8</param>
        /// <param name="num_out">输出通道数 4</param>
        public void setMatrix(int num_in, int num_out)
        {
            // Only the children are cleared; column and row definitions are appended again on each
            // call.
            gd_matrix.Children.Clear();
            //列定义
            for (int i = 0; i <= num_in; i++)
            {
                // There is one column more than there are inputs: with 2 inputs there are three
                // columns, a fixed 100 px one followed by two star columns, and the last column
                // holds the output labels.
                ColumnDefinition col = new ColumnDefinition();
                col.Width = new GridLength(1, GridUnitType.Star);
                if (i == 0)
                    col.Width = new GridLength(100);
                gd_matrix.ColumnDefinitions.Add(col);
            }
            //行定义
            for (int i = 0; i <= num_out; i++)
            {
                // Row 0, fixed at 40 px, holds the input labels; rows 1 to num_out each hold one
                // row of sliders.
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength(1, GridUnitType.Star);
                if (i == 0)
                    row.Height = new GridLength(40);
                gd_matrix.RowDefinitions.Add(row);
            }
            //控件定义
            for (int i = 1; i <= num_out; i++)
            {
                for (int j = 0; j < num_in; j++)
                {
                    // The range runs from -80 to 18; the slider at row i, column j is bound to
                    // output i and input j + 1.
                    Page.ArcSlider AS = new Page.ArcSlider();
                    AS.MaxValue = 18;
                    AS.MinValue = -80;
                    AS.NoStr = "Mute";

                    LoadBinding(AS, i, j + 1);
                    gd_matrix.Children.Add(AS);
                    Grid.SetColumn(AS, j);
                    Grid.SetRow(AS, i);
                }
            }
            //名称
            string[] ch = new string[] { "A", "B", "C", "D", "E", "F", "G", "H" };

            // Label texts come from the first merged resource dictionary; a missing key gives null
            // and the label shows only the number. Output labels take their letters from ch, so at
            // most eight outputs can be labelled.
            ResourceDictionary RD = Application.Current.Resources.MergedDictionaries[0];
            string input = RD["input"] as string;
            string output = RD["output"] as string;
            for (int i = 0; i < num_in; i++)
            {
                System.Windows.Controls.Label label = new Label();
                label.Content = input + (i + 1);
                label.FontSize = 16;
                gd_matrix.Children.Add(label);
                Grid.SetColumn(label, i);
            }
            for (int i = 1; i <= num_out; i++)
            {
                System.Windows.Controls.Label label = new Label();
                label.Content = output + ch[i - 1];
                label.FontSize = 16;
                gd_matrix.Children.Add(label);
                Grid.SetColumn(label, num_in);
                Grid.SetRow(label, i);
            }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        /// <param name="AS">控件</param>
        /// <param name="td">第几路输出</param>
        /// <param name="duan">第几路输入</param>
        public void LoadBinding(Page.ArcSlider AS, int td, int duan)
        {
            object source = null;
            // td picks output channel 1 to 8, and that channel's sound_Mix object becomes the
            // binding source.
            switch (td)
            {
                case 1:
                    source = quan.ch1.sound_Mix;
                    break;
                case 2:
                    source = quan.ch2.sound_Mix;
                    break;
                case 3:
                    source = quan.ch3.sound_Mix;
                    break;
                case 4:
                    source = quan.ch4.sound_Mix;
                    break;
                case 5:
                    source = quan.ch5.sound_Mix;
                    break;
                case 6:
                    source = quan.ch6.sound_Mix;
                    break;
                case 7:
                    source = quan.ch7.sound_Mix;
                    break;
                case 8:
                    source = quan.ch8.sound_Mix;
                    break;
            }
            if (source.Equals(null))
                return;

            // The property name is built from the input number: duan 3 reads Vol_Mix3 and
            // Mute_Mix3 on the chosen sound_Mix object.
            string valname = "Vol_Mix" + duan;
            Binding b_vol = new Binding(valname) { Source = source };
            b_vol.Mode = BindingMode.TwoWay;
            b_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            AS.SetBinding(Page.ArcSlider.ValueProperty, b_vol);

            string isuse = "Mute_Mix" + duan;
            Binding b_IsUse = new Binding(isuse) { Source = source };
            b_IsUse.Mode = BindingMode.TwoWay;
            b_IsUse.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            AS.SetBinding(Page.ArcSlider.IsUseProperty, b_IsUse);
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
