/*
 * Edits how power is shared among four amplifier output channels, with a power level, a load
 * impedance and a load mode (low impedance, 70 V or 100 V line) for each channel, and optional
 * bridging of channels 1+2 and 3+4. Power and load values live in dependency properties that are
 * bound two-way to numeric boxes. Every change goes through MyPropertyChanged, which reruns
 * PowerBalance, LoadBalance or the bridge handling. Those keep each channel and the total inside
 * their caps, while the isBalance flag stops the property writes they make from starting a second
 * pass. Values are read from and written back to the per-channel objects from
 * Clipboard.getCHOutput, and saving also sends a Power_Allot struct over UDP.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// SmartPowerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SmartPowerWindow : Window
    {
        /// <summary>
        /// Total power budget in watts for all counted channels. It is used by the sum labels, by
        /// PowerBalance and LoadBalance, and as the full-scale value of the bar chart.
        /// </summary>
        private int MaxPower = 1800;
        /// <summary>
        /// Peak voltage used by limitePower for low-impedance channels: power is capped at
        /// maxV²/load, so 98²/8 = 9604/8 ≈ 1200 W for an 8 Ω load.
        /// </summary>
        private int maxV = 98;

        /// <summary>
        /// Each power property uses MyPropertyChanged as its change callback. Any write, whether
        /// from a bound box or from this class, therefore runs PowerBalance for that channel unless
        /// isBalance is already set.
        /// </summary>
        public static readonly DependencyProperty PowerA1Property =
            DependencyProperty.Register(
                "PowerA1",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)0, MyPropertyChanged));
        public static readonly DependencyProperty PowerA2Property =
            DependencyProperty.Register(
                "PowerA2",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)0, MyPropertyChanged));
        public static readonly DependencyProperty PowerA3Property =
            DependencyProperty.Register(
                "PowerA3",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)0, MyPropertyChanged));
        public static readonly DependencyProperty PowerA4Property =
            DependencyProperty.Register(
                "PowerA4",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)0, MyPropertyChanged));
        /// <summary>
        /// Load impedances start at 8 Ω. A write runs LoadBalance, which for a line-voltage channel
        /// derives the power from the load.
        /// </summary>
        public static readonly DependencyProperty LoadA1Property =
            DependencyProperty.Register(
                "LoadA1",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)8, MyPropertyChanged));
        public static readonly DependencyProperty LoadA2Property =
            DependencyProperty.Register(
                "LoadA2",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)8, MyPropertyChanged));
        public static readonly DependencyProperty LoadA3Property =
            DependencyProperty.Register(
                "LoadA3",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)8, MyPropertyChanged));
        public static readonly DependencyProperty LoadA4Property =
            DependencyProperty.Register(
                "LoadA4",
                typeof(double),
                typeof(SmartPowerWindow),
              new PropertyMetadata((double)8, MyPropertyChanged));
        /// <summary>
        /// Bridge flags for channels 1+2 (A+B) and 3+4 (C+D). Changing one runs loadBridgeData,
        /// which merges or splits the pair's values.
        /// </summary>
        public static readonly DependencyProperty BridgeCH1Property =
            DependencyProperty.Register(
                "BridgeCH1",
                typeof(bool),
                typeof(SmartPowerWindow),
              new PropertyMetadata(false, MyPropertyChanged));
        public static readonly DependencyProperty BridgeCH2Property =
            DependencyProperty.Register(
                "BridgeCH2",
                typeof(bool),
                typeof(SmartPowerWindow),
              new PropertyMetadata(false, MyPropertyChanged));

        /// <summary>
        /// Reentrancy guard. While true, PowerBalance and LoadBalance return at once, so the
        /// setPowerA and setLoadA calls made during one balancing pass don't recurse through
        /// MyPropertyChanged.
        /// </summary>
        private bool isBalance = false;
        /// <summary>
        /// Load mode per channel: 0 means low impedance, 70 or 100 means that line voltage.
        /// saveDeviceData and bt_saveClick map these to codes 0, 1 and 2.
        /// </summary>
        private int loadV1 = 0;
        private int loadV2 = 0;
        private int loadV3 = 0;
        private int loadV4 = 0;

        public SmartPowerWindow()
        {
            InitializeComponent();
        }

        //关闭窗口
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // Offers to save only when something changed after the window finished loading. The
            // window closes whichever answer is given.
            if (isChange && MainWindow.Show_isokWindow((string)FindResource("save_tip")))
                bt_saveClick(sender, e);          
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        //负载电阻切换方式
        private void RB_LowZ_Checked(object sender, RoutedEventArgs e)
        {
            // Radio buttons that refreshWidow checks during loading also raise this event, so the
            // change flag is only set once loading is done.
            if (isWindowLoad)
                isChange = true;
            RadioButton rd = sender as RadioButton;
            NumericBox numB=NumB_Load1;
            bool ishaveBridge=false;
            switch (rd.Name)
            {
                case "rb1_lowz":
                    numB = NumB_Load1;
                    loadV1 = 0;
                    ishaveBridge = BridgeCH1;
                    break;
                case "rb2_lowz":
                    numB = NumB_Load2;
                    loadV2 = 0;
                    break;
                case "rb3_lowz":
                    numB = NumB_Load3;
                    loadV3 = 0;
                    ishaveBridge = BridgeCH2;
                    break;
                case "rb4_lowz":
                    numB = NumB_Load4;
                    loadV4 = 0;
                    break;
            }
            // A low-impedance load may be 2–16 Ω. A bridged master channel (1 or 3) needs at least
            // 4 Ω. The other channels never set ishaveBridge, so their minimum stays at 2.
            numB.min = 2;
            numB.max = 16;
            if (ishaveBridge)
                numB.min = 4;
            // Pulls the current value back into the new range. For example, 20 Ω becomes 16, and 3
            // Ω becomes 4 on a bridged channel.
            if (numB.number < numB.min)
            {
                    numB.number = numB.min;
            }
            else if(numB.number > numB.max)
            {
                numB.number = numB.max;
            }
        }
        /// <summary>
        /// Switches a channel to 70 V line mode. It raises the minimum load, clears bridging on
        /// master channels, and then recomputes the load from the current power.
        /// </summary>
        private void RB_70V_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowLoad)
                isChange = true;
            RadioButton rd = sender as RadioButton;
            NumericBox numB = NumB_Load1;
            int num = 0;
            switch (rd.Name)
            {
                case "rb1_70v":
                    numB = NumB_Load1;
                    num = 0;
                    loadV1 = 70;
                    // Line-voltage mode can't be combined with bridging, so picking it on channel
                    // 1 or 3 clears the bridge. That write runs loadBridgeData and splits the
                    // pair.
                    BridgeCH1 = false;
                    break;
                case "rb2_70v":
                    numB = NumB_Load2;
                    num = 1;
                    loadV2 = 70;
                    break;
                case "rb3_70v":
                    numB = NumB_Load3;
                    num = 2;
                    loadV3 = 70;
                    BridgeCH2 = false;
                    break;
                case "rb4_70v":
                    numB = NumB_Load4;
                    num = 3;
                    loadV4 = 70;
                    break;
            }  
            // 4.083 Ω is 70²/1200, the load at which a 70 V line draws the 1200 W per-channel cap.
            // The maximum is set high enough to act as no upper limit.
            numB.min =4.083;
            numB.max = 99999;
            if (numB.number < numB.min)
            {          
                numB.number = numB.min;
            }
            // LoadCalculation writes the load property, and LoadBalance would react to that write.
            // Setting isBalance around the call keeps the write from feeding back.
            isBalance = true;
            LoadCalculation(num);
            isBalance = false;
        }

        private void RB_100V_Checked(object sender, RoutedEventArgs e)
        {
            if (isWindowLoad)
                isChange = true;
            RadioButton rd = sender as RadioButton;
            NumericBox numB = NumB_Load1;
            int num = 0;
            switch (rd.Name)
            {
                case "rb1_100v":
                    numB = NumB_Load1;
                    num = 0;
                    loadV1 = 100;
                    BridgeCH1 = false;
                    break;
                case "rb2_100v":
                    numB = NumB_Load2;
                    num = 1;
                    loadV2 = 100;
                    break;
                case "rb3_100v":
                    numB = NumB_Load3;
                    num = 2;
                    loadV3 = 100;
                    BridgeCH2 = false;
                    break;
                case "rb4_100v":
                    numB = NumB_Load4;
                    num = 3;
                    loadV4 = 100;
                    break;
            }
            // 8.333 Ω is 100²/1200, the load at which a 100 V line draws 1200 W.
            numB.min =8.333;
            numB.max = 99999;
            if (numB.number < numB.min)
            {
                numB.number = numB.min;
            }
            isBalance = true;

            LoadCalculation(num);
            isBalance = false;
        }
        //确认保存
        private void bt_saveClick(object sender, RoutedEventArgs e)
        {
            // Clearing the flag first means a save triggered from the close prompt won't prompt
            // again.
            isChange = false;

            Power_Allot value = new Power_Allot();
            value.Voltage = new float[4];
            value.Load = new float[4];
            value.Auto = new byte[4];
            value.DZDY_Mode = new byte[4];

            // The struct gets one entry per channel. A low-impedance channel sends the voltage
            // √(P·R), for example √(450·8) = 60 V. A line-voltage channel sends 70 or 100 with
            // mode code 1 or 2.
            for (int i = 0; i < 4; i++)
            {
                int dzdy = getLoadV(i);

                if(dzdy == 0)
                {
                    value.Voltage[i] = (float)Math.Sqrt(getPowerA(i) * getLoadA(i));
                    value.DZDY_Mode[i] = 0;
                }
                else
                {
                    value.Voltage[i] = dzdy;
                    if (dzdy == 100)
                        value.DZDY_Mode[i] =2;
                    else
                        value.DZDY_Mode[i] =1;
                }
                value.Load[i] = (float)getLoadA(i);
                value.Auto[i] = (byte)getAutoNum(i);
            }

           // The packet goes out before the channel objects are updated, and both steps use the
           // same getters, so they carry matching values apart from the bridge halving done in
           // saveDeviceData.
           UDP.SendStructOut(Struct_test.Gongneng.Power_code_Allot,0,0, value);
            saveDeviceData();
        }
        
        //清空配置
        private void bt_resetClick(object sender, RoutedEventArgs e)
        {
            // Puts every channel back to low impedance, 8 Ω and 0 W. Each setter runs the
            // balancing callbacks as it goes. The bridge flags are not changed.
            isChange = false;

            for (int i = 0; i < 4; i += 1)
            {
                setLoadV(i, 0);
                setLoadA(i, 8);
                setPowerA(i, 0);
            }

            // With a bridge active, the load modes stored on the channel objects are restored, and
            // BridgeRenewData then writes its default power and load values over the zeroed ones.
            if (BridgeCH1 || BridgeCH2)
            {
                for (int i = 0; i < 4; i += 1)
                {                    
                    Channels_out o_ch = Clipboard.getCHOutput(i);
                    switch (o_ch.AllotDzDy)
                    {
                        case 0:
                            setLoadV(i, 0);
                            break;
                        case 1:
                            setLoadV(i, 70);
                            break;
                        case 2:
                            setLoadV(i, 100);
                            break;

                    }
                    
                }
                BridgeRenewData();
                refreshWidow();
            }else
            {
                refreshWidow();
            }

        }

        //初始化窗口
        private void Window_Loaded(object sender, RoutedEventArgs e)
        { 
            // Device values are loaded before the boxes are bound, and balancing runs as each
            // property is set.
            loadDeviceData();
            setBinding(NumB_Power1, "PowerA1");
            setBinding(NumB_Power2, "PowerA2");
            setBinding(NumB_Power3, "PowerA3");
            setBinding(NumB_Power4, "PowerA4");
            setBinding(NumB_Load1, "LoadA1");
            setBinding(NumB_Load2, "LoadA2");
            setBinding(NumB_Load3, "LoadA3");
            setBinding(NumB_Load4, "LoadA4");

            barCalculate();
            // Set last, so the radio-button events and property callbacks raised while loading
            // don't mark the window as changed.
            isWindowLoad = true;
        }

        //加载设备数据
        private void loadDeviceData()
        {
            // Restores auto flag, load and mode for each channel from its stored output object,
            // then derives the power.
            for (int i = 0; i < 4; i += 1)
            {
                Channels_out o_ch = Clipboard.getCHOutput(i);
                setAutoNum(i, o_ch.AllotAuto);

                setLoadA(i, o_ch.AllotLoad);
                switch (o_ch.AllotDzDy)
                {
                    case 0:
                        setLoadV(i, 0);
                        break;
                    case 1:
                        setLoadV(i, 70);
                        break;
                    case 2:
                        setLoadV(i, 100);
                        break;
                }

                // This reverses the voltage stored by saveDeviceData: P = V²/R, for example 60²/8
                // = 450 W. The load is set before this line, so getLoadA returns the stored value,
                // possibly after LoadBalance has adjusted it.
                double power = Math.Pow(o_ch.AllotVoltage, 2) / getLoadA(i);
                setPowerA(i, power);
            }

            // When a stored bridge flag is true, setting it runs loadBridgeData, which calls
            // BridgeRenewData. That replaces the power and load just loaded for all four channels
            // with the bridge defaults.
            BridgeCH1 = QuanJu.CH_out1.bridgeOut;
            BridgeCH2 = QuanJu.CH_out3.bridgeOut;
            // Checks the radio buttons that match the loaded modes. Their Checked handlers then
            // apply the load ranges.
            refreshWidow();
        }

        //桥接
        private void loadBridgeData(int num)
        {
            // Handles a change of bridge flag; num 0 is the 1+2 pair and num 1 is the 3+4 pair.
            // Bridging disables the master's 100 V option, hides the slave channel's panel and
            // loads the bridge defaults.
            if (num == 0)
            {
                rb1_100v.IsEnabled = !BridgeCH1;
                if (BridgeCH1)
                {
                    SP_CH2.Visibility = Visibility.Hidden;
                    la_title1.Content = "A+B";
                    BridgeRenewData();
                }else
                {
                    SP_CH2.Visibility = Visibility.Visible;
                    la_title1.Content = "A";             
                    // Unbridging splits the master's values evenly: power is halved and truncated
                    // to whole watts, load is halved to two decimals. For example, 900 W and 16 Ω
                    // become 450 W and 8 Ω on both channels. Each write runs the balancing
                    // callbacks.
                    PowerA1 = (int)(PowerA1 / 2);
                    PowerA2 = PowerA1;
                    LoadA1 = Math.Round(LoadA1 / 2, 2);
                    LoadA2 = LoadA1;
                }                                  
            }
            else if (num == 1)
            {
                rb3_100v.IsEnabled = !BridgeCH2;
                if (BridgeCH2)
                {
                    SP_CH4.Visibility = Visibility.Hidden;
                    la_title3.Content = "C+D";
                    // The pair's sums are written first, and BridgeRenewData then replaces power
                    // and load for all channels with its defaults.
                    PowerA3 += PowerA4;
                    LoadA3 += LoadA4;                   
                    BridgeRenewData();
                }
                else
                {
                    SP_CH4.Visibility = Visibility.Visible;
                    la_title3.Content = "C";
                    PowerA3 = (int)(PowerA3 / 2);
                    PowerA4 = PowerA3;
                    LoadA3 = Math.Round(LoadA3 / 2, 2);
                    LoadA4 = LoadA3;
                }
            }
        }

        //桥接刷新数据
        private void BridgeRenewData()
        {
            // Writes fixed defaults to all four channels. A bridged master gets 900 W and 16 Ω,
            // and every other channel gets 450 W and 8 Ω. With no bridge at all, the four channels
            // total the 1800 W budget.
            if (BridgeCH1)
            {
                PowerA1 = 900;             
            }
            else
            {
                PowerA1 = 450;
            }
            PowerA2 = 450;

            if (BridgeCH2)
            {
                PowerA3 = 900;             
            }
            else
            {
                PowerA3 = 450;
            }
            PowerA4 = 450;

            if (BridgeCH1)
            {
                LoadA1 = 16;
            }
            else
            {
                LoadA1 = 8;
            }
            LoadA2 = 8;

            if (BridgeCH2)
            {
                LoadA3 = 16;
            }
            else
            {
                LoadA3 = 8;
            }
            LoadA4 = 8;
        }

        //保存设备数据
        private void saveDeviceData()
        {
            // Writes the edited values back to each channel object. The stored voltage is √(P·R),
            // which loadDeviceData turns back into power.
            for (int i = 0; i < 4; i += 1)
            {
                Channels_out o_ch = Clipboard.getCHOutput(i);
                o_ch.AllotAuto = getAutoNum(i);
                o_ch.AllotLoad = getLoadA(i);
                o_ch.AllotVoltage = Math.Sqrt(getPowerA(i) * getLoadA(i));
                // A negative power or load makes the square root NaN, and the voltage is then
                // stored as 0. The check reads the value through a fresh Clipboard.getCHOutput
                // call.
                if (double.IsNaN(Clipboard.getCHOutput(i).AllotVoltage))
                    o_ch.AllotVoltage = 0;
                // A bridged master stores half its load and half its voltage. For example, 900 W
                // at 16 Ω gives √14400 = 120 V, so 60 V and 8 Ω are stored.
                if ((i == 0 && BridgeCH1) || (i == 2 && BridgeCH2))
                {
                    o_ch.AllotLoad = o_ch.AllotLoad / 2;
                    o_ch.AllotVoltage = o_ch.AllotVoltage / 2;
                }
                // Maps the mode 0/70/100 to code 0/1/2 for both AllotDzDy and CPCR. Any other mode
                // value leaves both fields as they were.
                switch (getLoadV(i))
                {
                    case 0:
                        o_ch.AllotDzDy = 0;
                        o_ch.CPCR = 0;
                        break;
                    case 70:
                        o_ch.AllotDzDy = 1;
                        o_ch.CPCR = 1;
                        break;
                    case 100:
                        o_ch.AllotDzDy = 2;
                        o_ch.CPCR = 2;
                        break;
                }
            }
        }

        private void refreshWidow()
        {
            // Each channel gets exactly one checked radio button when its mode is 0, 70 or 100.
            // Checking a button runs its handler, which resets the load range and, for line modes,
            // recomputes the load.
            rb1_lowz.IsChecked = (loadV1 == 0);
            rb2_lowz.IsChecked = (loadV2 == 0);
            rb3_lowz.IsChecked = (loadV3 == 0);
            rb4_lowz.IsChecked = (loadV4 == 0);

            rb1_70v.IsChecked = (loadV1 == 70);
            rb2_70v.IsChecked = (loadV2 == 70);
            rb3_70v.IsChecked = (loadV3 == 70);
            rb4_70v.IsChecked = (loadV4 == 70);

            rb1_100v.IsChecked = (loadV1 == 100);
            rb2_100v.IsChecked = (loadV2 == 100);
            rb3_100v.IsChecked = (loadV3 == 100);
            rb4_100v.IsChecked = (loadV4 == 100);
            displaySumPower();
        }

        public void setBinding(NumericBox NumB, string propertyName)
        {
            // Two-way binding with the PropertyChanged trigger pushes every edit in a box straight
            // into the window property, which starts balancing at once.
            Binding binding = new Binding(propertyName)
            {
                Source = this
            };
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB.SetBinding(NumericBox.numberProperty, binding);
        }

        public double displaySumPower()
        {
            // Adds the power of channels whose auto flag is 0. The slave channel of an active
            // bridge is skipped, because the master's value already covers the pair.
            double sumPower = 0;
            for (int i = 0; i < 4; i += 1)
            {
                if (i == 1 && BridgeCH1)
                    continue;
                if (i == 3 && BridgeCH2)
                    continue;
                if (getAutoNum(i) == 0)
                    sumPower += getPowerA(i);
            }

            // When the sum is over budget, the labels show the full 1800 W as used and 0 W as
            // available. PowerBalance reads the sum before trimming the channel, and this display
            // matches the trimmed state.
            if(sumPower>MaxPower)
            {
                la_sum.Content = "Total Used Power:" + MaxPower + " W";
                la_available.Content = "Available Power:0 W";
            }else
            {
                la_sum.Content = "Total Used Power:" + Math.Round(sumPower , 0) + " W";
                la_available.Content = "Available Power:" + Math.Round(MaxPower - sumPower, 0) + " W";
            }     

            return sumPower;
        }

        /// <summary>
        /// 线路之间功率平衡
        /// </summary>
        /// <param name="num"></param>
        public void PowerBalance(int num)
        {
            // Entered from a power property write. Writes made while another balancing pass is
            // running are taken as they are.
            if (isBalance) return;
            isBalance = true;
            // First applies the per-channel limits, then checks the total. Only the channel just
            // edited is reduced.
            limitePower(num);
            double sum = displaySumPower();

            //功率平衡，超出总功率数，则减去超出部分
            double temp = sum - MaxPower;
            // The excess is taken off the edited channel. For example, with 1000 W on the others
            // and 1200 W entered, the sum is 2200, so the channel drops to 800 W.
            if (temp > 0)
            {
                setPowerA(num, getPowerA(num) - temp);
            }               
               
            // For a line-voltage channel the load follows the new power, and the bar is redrawn
            // for this channel only.
            LoadCalculation(num);
            setBarWidth(num);
            isBalance = false;
        }

        private void LoadCalculation(int num)
        {
            int dzdy = getLoadV(num);
            // Low-impedance channels keep their load as entered. A zero or negative power would
            // give an infinite or negative load, so it is skipped.
            if (dzdy == 0 || getPowerA(num) <= 0) return;

            //计算负载阻值
            double load = Math.Pow(dzdy, 2) / getPowerA(num);
            setLoadA(num, Math.Round(load, 2));
        }
        /// <summary>
        /// 功率限制，当为低阻抗时，输出功率受最大电压和负载限制，防止因负载过小而功率过大
        /// </summary>
        /// <param name="num"></param>
        private void limitePower(int num)
        {
            // Only masters 0 and 2 can be bridged. A bridged master skips both the voltage limit
            // and the 1200 W cap.
            bool isbrideBridge = false;
            switch (num)
            {
                case 0:
                    isbrideBridge = BridgeCH1;
                    break;
                case 2:
                    isbrideBridge = BridgeCH2;
                    break;
            }
            //桥接时无需限制功率
            if (isbrideBridge)
                return;            

            double power = getPowerA(num);

            double dzdy = getLoadV(num);
            //功率限制
            if (dzdy == 0)
            {
                // A low-impedance channel can't exceed maxV²/R, rounded to whole watts. For
                // example, at 16 Ω the cap is 9604/16 ≈ 600 W.
                double temp = Math.Round(Math.Pow(maxV, 2) / getLoadA(num));
                if (power >temp)
                    power = temp;
            }

            // Per-channel cap that applies in every load mode.
            if (power > 1200)
                power = 1200;

            setPowerA(num, power);
        }
        /// <summary>
        /// 当负载为0时则无负载平衡调整功能
        /// 设置阻抗之后进行功率平衡，功率平衡之后重新计算功率数值
        /// </summary>
        /// <param name="num"></param>
        private void LoadBalance(int num)
        {
            // Entered from a load property write. A low-impedance load changes the power cap but
            // not the power, so it is handled by PowerBalance.
            if (isBalance) return;
            int dzdy = getLoadV(num);
            if (dzdy == 0)
            {
                PowerBalance(num);
                return;
            }               


            isBalance = true;
            double load = getLoadA(num);
            double temp = 0;
            // Budget left for this channel: the power of the other counted channels (auto 0, not a
            // bridged slave) is subtracted from MaxPower, never going below 0.
            for (int i = 0; i < 4; i += 1)
            {
                if (i == num) continue;
                if (i == 1 && BridgeCH1)
                    continue;
                if (i == 3 && BridgeCH2)
                    continue;
                if (getAutoNum(i) == 0)
                    temp += getPowerA(i);
            }
            temp = Math.Max(MaxPower - temp, 0);

            // At a fixed line voltage the load sets the power, P = V²/R. For example, 100 V into 8
            // Ω would draw 1250 W. With only 800 W left, power becomes 800 and the load is raised
            // to 10000/800 = 12.5 Ω.
            double power = Math.Pow(dzdy, 2) / load;
            if (power > temp)
            {
                power = temp;
                // When no budget is left, power is set to 0 and the load stays as entered, because
                // V²/0 would be infinite.
                if (power > 0)
                {
                    load = Math.Pow(dzdy, 2) / power;
                    setLoadA(num, Math.Round(load,2));
                }
            }           
            setPowerA(num, power);

            displaySumPower();
            setBarWidth(num);
            isBalance = false;
        }

        /// <summary>
        /// Maps a channel index 0–3 to its mode field. Other indexes read as low impedance (0).
        /// </summary>
        private int getLoadV(int num)
        {
            switch (num)
            {
                case 0:
                    return loadV1;
                case 1:
                    return loadV2;
                case 2:
                    return loadV3;
                case 3:
                    return loadV4;
            }
            // The get/set helpers below all use index 0–3. Getters return a neutral value for
            // other indexes, and setters ignore them.
            return 0;
        }

        private void setLoadV(int index, int num)
        {
            switch (index)
            {
                case 0:
                    loadV1 = num;
                    break;
                case 1:
                    loadV2 = num;
                    break;
                case 2:
                    loadV3 = num;
                    break;
                case 3:
                    loadV4 = num;
                    break;
            }
        }

        public double getPowerA(int index)
        {
            switch (index)
            {
                case 0:
                    return PowerA1;
                case 1:
                    return PowerA2;
                case 2:
                    return PowerA3;
                case 3:
                    return PowerA4;
            }
            return 0;
        }

        private void setPowerA(int index, double num)
        {
            switch (index)
            {
                case 0:
                    PowerA1 = num;
                    break;
                case 1:
                    PowerA2 = num;
                    break;
                case 2:
                    PowerA3 = num;
                    break;
                case 3:
                    PowerA4 = num;
                    break;
            }
        }

        public double getLoadA(int index)
        {
            switch (index)
            {
                case 0:
                    return LoadA1;
                case 1:
                    return LoadA2;
                case 2:
                    return LoadA3;
                case 3:
                    return LoadA4;
            }
            // An out-of-range index returns 8 Ω, the default load, so callers that divide by the
            // load never divide by zero.
            return 8;
        }

        private void setLoadA(int index, double num)
        {
            switch (index)
            {
                case 0:
                    LoadA1 = num;
                    break;
                case 1:
                    LoadA2 = num;
                    break;
                case 2:
                    LoadA3 = num;
                    break;
                case 3:
                    LoadA4 = num;
                    break;

            }
        }

        /// <summary>
        /// Auto flags come only from the stored channel objects through setAutoNum in
        /// loadDeviceData. A nonzero flag keeps that channel out of every power total.
        /// </summary>
        public int getAutoNum(int index)
        {
            switch (index)
            {
                case 0:
                    return autoNum1;
                case 1:
                    return autoNum2;
                case 2:
                    return autoNum3;
                case 3:
                    return autoNum4;
            }
            return 0;
        }

        private void setAutoNum(int index, int num)
        {
            switch (index)
            {
                case 0:
                    autoNum1 = num;
                    break;
                case 1:
                    autoNum2 = num;
                    break;
                case 2:
                    autoNum3 = num;
                    break;
                case 3:
                    autoNum4 = num;
                    break;
            }
        }

        /// <summary>
        /// CLR wrappers over the dependency properties. Setting them runs MyPropertyChanged like a
        /// bound edit does.
        /// </summary>
        public double PowerA1
        {
            get { return (double)GetValue(PowerA1Property); }
            set { SetValue(PowerA1Property, value); }
        }
        public double PowerA2
        {
            get { return (double)GetValue(PowerA2Property); }
            set { SetValue(PowerA2Property, value); }
        }
        public double PowerA3
        {
            get { return (double)GetValue(PowerA3Property); }
            set { SetValue(PowerA3Property, value); }
        }
        public double PowerA4
        {
            get { return (double)GetValue(PowerA4Property); }
            set { SetValue(PowerA4Property, value); }
        }
        public double LoadA1
        {
            get { return (double)GetValue(LoadA1Property); }
            set { SetValue(LoadA1Property, value); }
        }
        public double LoadA2
        {
            get { return (double)GetValue(LoadA2Property); }
            set { SetValue(LoadA2Property, value); }
        }
        public double LoadA3
        {
            get { return (double)GetValue(LoadA3Property); }
            set { SetValue(LoadA3Property, value); }
        }
        public double LoadA4
        {
            get { return (double)GetValue(LoadA4Property); }
            set { SetValue(LoadA4Property, value); }
        }
        public bool BridgeCH1
        {
            get { return (bool)GetValue(BridgeCH1Property); }
            set { SetValue(BridgeCH1Property, value); }
        }
        public bool BridgeCH2
        {
            get { return (bool)GetValue(BridgeCH2Property); }
            set { SetValue(BridgeCH2Property, value); }
        }

        /// <summary>
        /// Shared change callback for every property registered above. It dispatches by property
        /// name to the balancing or bridge routine for that channel.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // All the properties are registered on SmartPowerWindow, so the owner passed in is
            // always this window type.
            SmartPowerWindow window = obj as SmartPowerWindow;
            if (window.isWindowLoad)
                window.isChange = true;
            switch (e.Property.Name)
            {
                case "PowerA1":
                    window.PowerBalance(0);
                    break;
                case "PowerA2":
                    window.PowerBalance(1);
                    break;
                case "PowerA3":
                    window.PowerBalance(2);
                    break;
                case "PowerA4":
                    window.PowerBalance(3);
                    break;
                case "LoadA1":
                    window.LoadBalance(0);
                    break;
                case "LoadA2":
                    window.LoadBalance(1);
                    break;
                case "LoadA3":
                    window.LoadBalance(2);
                    break;
                case "LoadA4":
                    window.LoadBalance(3);
                    break;
                case "BridgeCH1":
                    window.loadBridgeData(0);
                    break;
                case "BridgeCH2":
                    window.loadBridgeData(1);
                    break;
            }
        }

        /////////////////////////////////barwidth/////////////////////////////////
        private bool isWindowLoad = false;
        /// <summary>
        /// Marks unsaved edits. Any property change or mode change after loading sets it, and
        /// saving or resetting clears it.
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// Per-channel auto flags; 0 means the channel's power counts toward the total.
        /// </summary>
        private int autoNum1 = 0;
        private int autoNum2 = 0;
        private int autoNum3 = 0;
        private int autoNum4 = 0;

        /// <summary>
        /// Pixel width of the bar area, taken from the layout. Bars drawn while it is still 0 get
        /// zero width.
        /// </summary>
        private double barWidth = 0;

        //更改barchart宽度
        private void sp_bar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
             // Stores the new width only. Existing bars keep their width until setBarWidth runs
             // for them again.
             barWidth = sp_bar.ActualWidth;
        }

        //计算barchart的宽度
        private void barCalculate()
        {
            // Draws all four bars once, after loadDeviceData has set the powers.
            for (int i = 0; i < 4; i += 1)
                setBarWidth(i);
        }

        //设置barchart的宽度
        private void setBarWidth(int index)
        {
            Border boder = null;
            // A bar's width is its share of the 1800 W budget. For example, 900 W in a 360-pixel
            // area gives 180 pixels.
            double width = getPowerA(index) / MaxPower*barWidth;
           
            switch (index)
            {
                case 0:
                    boder = this.boder_bar1;
                    if (BridgeCH1)
                        this.tb_barA.Text = "A+B";
                    break;
                case 1:
                    boder = this.boder_bar2;
                    // The slave channel of an active bridge gets an empty bar, since the master
                    // bar shows the pair's power.
                    if (BridgeCH1)
                        width = 0;
                    break;
                case 2:
                    boder = this.boder_bar3;
                    if (BridgeCH2)
                        this.tb_barC.Text = "C+D";
                    break;
                case 3:
                    boder = this.boder_bar4;
                    if (BridgeCH2)
                        width = 0;
                    break;
            }
            // Indexes outside 0–3 find no border and are ignored.
            if (boder == null) return;
            boder.Width = width;
        }
    }
}
