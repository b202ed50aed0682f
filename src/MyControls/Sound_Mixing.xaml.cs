/*
 * WPF mixing matrix of ArcSlider knobs named Mix{output}_{input}, up to 4×4. Each knob binds to
 * the Vol_Mix and Mute_Mix properties of one channel's sound_Mix object in a QuanJu instance. The
 * TD_Input and TD_Output setters resize and collapse grid rows and columns immediately. The Loaded
 * handler then binds every knob within those counts and, on RF software, swaps the input labels
 * for resource text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Sound_Mixing.xaml 的交互逻辑
    /// </summary>
    public partial class Sound_Mixing : UserControl
    {
        /// <summary>
        /// 全局变量初始化
        /// </summary>
        QuanJu quan = new QuanJu();

        /// <summary>
        /// 高度（设定初值）
        /// </summary>
        double H = 400;

        /// <summary>
        /// 宽度（设定初值）
        /// </summary>
        double W = 360;

        /// <summary>
        /// 输入上限====特定前输入
        /// </summary>
        int td_input=4;

        public int TD_Input
        {
            get { return td_input; }
            set {
                td_input = value;
                setSzieForTD();
            
            }
        }

        /// <summary>
        /// 输出上限
        /// </summary>
        int td_output=4;

        public int TD_Output
        {
            get { return td_output; }
            set { td_output = value;
                setSzieForTD();
            }
        }

        public Sound_Mixing()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Dim to half opacity when disabled. This is checked only at load.
            if (this.IsEnabled)
            {
                this.Opacity = 1.0;
            }
            else
            {
                this.Opacity = 0.5;
            }

            // Outputs run from 1 to td_output. Inputs start at 0, but a key like 10 or 20 hits
            // set_Binding's default, so the knobs bound are inputs 1 to td_input. For example, 2
            // outputs and 3 inputs bind Mix1_1–Mix1_3 and Mix2_1–Mix2_3.
            for (int i = 1; i <= td_output; i++)
            {       
                for (int j = 0; j <= td_input; j++)
                {
                    set_Binding(i, j);
                }
            }
            //分别输入
            setRF_lable();
        }

        public void ASBinding(ArcSlider AS,int td,int duan)
        {
            object quan_ch = null;
            // Channel numbers 1–8 pick a source object; any other value returns without binding.
            // set_Binding only ever passes 1–4.
            switch (td)
            {
                case 1: quan_ch = quan.ch1.sound_Mix; break;
                case 2: quan_ch = quan.ch2.sound_Mix; break;
                case 3: quan_ch = quan.ch3.sound_Mix; break;
                case 4: quan_ch = quan.ch4.sound_Mix; break;
                case 5: quan_ch = quan.ch5.sound_Mix; break;
                case 6: quan_ch = quan.ch6.sound_Mix; break;
                case 7: quan_ch = quan.ch7.sound_Mix; break;
                case 8: quan_ch = quan.ch8.sound_Mix; break;
                default:
                    return;
            }
            if (quan_ch.Equals(null)) return;

            //值
            Binding BD1 = new Binding("Vol_Mix" + duan) { Source = quan_ch };
            BD1.Mode = BindingMode.TwoWay;
            BD1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BD1.Delay = 50;
            AS.SetBinding(ArcSlider.ValueProperty, BD1);

            //mute
            Binding BD2 = new Binding("Mute_Mix" + duan) { Source = quan_ch };
            BD2.Mode = BindingMode.TwoWay;
            BD2.Delay = 50;
            BD2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            AS.SetBinding(ArcSlider.IsUseProperty, BD2);
        }

        public void set_Binding(int td,int duan)
        {
            // Two-digit key output*10+input, e.g. td=3, duan=2 → 32 → Mix3_2. Only 11–44 with both
            // digits in 1–4 reach a knob; every other key binds nothing.
            int num = td * 10 + duan;
            switch (num)
            {
                case 11: ASBinding(Mix1_1, td, duan); break;
                case 12: ASBinding(Mix1_2, td, duan); break;
                case 13: ASBinding(Mix1_3, td, duan); break;
                case 14: ASBinding(Mix1_4, td, duan); break;
                case 21: ASBinding(Mix2_1, td, duan); break;
                case 22: ASBinding(Mix2_2, td, duan); break;
                case 23: ASBinding(Mix2_3, td, duan); break;
                case 24: ASBinding(Mix2_4, td, duan); break;
                case 31: ASBinding(Mix3_1, td, duan); break;
                case 32: ASBinding(Mix3_2, td, duan); break;
                case 33: ASBinding(Mix3_3, td, duan); break;
                case 34: ASBinding(Mix3_4, td, duan); break;
                case 41: ASBinding(Mix4_1, td, duan); break;
                case 42: ASBinding(Mix4_2, td, duan); break;
                case 43: ASBinding(Mix4_3, td, duan); break;
                case 44: ASBinding(Mix4_4, td, duan); break;
                default:
                    return;
            }
        }

        /// <summary>
        /// 具体设备 分别输入
        /// </summary>
        public void setRF_lable()
        {
            // Labels are replaced only for RF software; otherwise they keep their existing
            // content. A resource reference keeps them tracking the "inputN" resources.
            if (!Uesr.IsRF_Software()) return;
            lable1.SetResourceReference(ContentProperty, "input1");
            lable2.SetResourceReference(ContentProperty, "input2");
            lable3.SetResourceReference(ContentProperty, "input3");
            lable4.SetResourceReference(ContentProperty, "input4");
        }

        /// <summary>
        /// 根据TD设置大小
        /// </summary>
        void setSzieForTD()
        {
            // Counts above 4 leave the layout as it is. A count of 0 is not rejected: td_input=0
            // gives width 0 and collapses every managed column.
            if (td_input>4||td_output>4) return;

            // With td_input=2 and td_output=3, the width is 360−2·90 = 180 and the height is
            // 400−1·100 = 300.
            gd_all.Width = W-(4-td_input)*90;
            gd_all.Height = H - (4 - td_output) * 100;

            // Only rows 2–4 are managed, and row i collapses when i > td_output. So td_output=3
            // hides row 4 only, and rows 0 and 1 are never changed.
            for (int i = 2; i <= 4; i++)
            {
                if (i>td_output)
                {
                    gd_all.RowDefinitions[i].Height = new GridLength(0);
                }
                else
                {
                    gd_all.RowDefinitions[i].Height = new GridLength(100);
                }
            }

            // Columns 1–3 are managed, and column i collapses when i > td_input−1. td_input=2
            // keeps column 1 at 90 and hides columns 2 and 3; column 0 is never changed.
            for (int i = 1; i < 4; i++)
            {
                if (i>td_input-1)
                {
                    gd_all.ColumnDefinitions[i].Width = new GridLength(0);
                }
                else
                {
                    gd_all.ColumnDefinitions[i].Width = new GridLength(90);
                }
            }

            // Hidden only for a 1×1 matrix; nothing here makes it visible again.
            if (td_output==1&&td_input==1)
            {
                border_line.Visibility = Visibility.Hidden;
            }


        }
    }
}
