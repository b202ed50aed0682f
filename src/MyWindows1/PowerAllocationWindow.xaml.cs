/*
 * Lets the user split a 1800 W power budget across four output channels and sends the result to
 * the device. Each channel has a load mode (0 for low impedance, 70 or 100 for a fixed voltage), a
 * power value, a resistance value and an auto flag. Channel pairs 0+1 and 2+3 can be bridged, and
 * the partner channel then drops out of the sums. Power and resistance are WPF dependency
 * properties, and each change runs MyPropertyChanged, which rebalances through PowerBalance or
 * LoadBalance; the isBalance flag stops those writes from recursing. Data is read from and written
 * back through Clipboard.getCHOutput, and the save button also sends a Power_Allot packet over
 * UDP.
 */
namespace 上位机控制程序1.MyWindows1 {
    
    /// <summary>
    /// PowerAllocationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PowerAllocationWindow : System.Windows.Window {
        
        /// <summary>
        /// Total power budget in watts. Only channels that are not in auto mode count against it,
        /// and a bridged partner channel is never counted.
        /// </summary>
        private int MaxPower = 1800;
        
        /// <summary>
        /// Voltage ceiling used by limitePower for low-impedance channels. The power cap there is
        /// round(98² / resistance), so an 8 Ω load gets 9604 / 8 = 1200.5, which rounds to 1200 W.
        /// </summary>
        private int maxV = 98;
        
        /// <summary>
        /// Re-entrancy guard. While it is true, PowerBalance and LoadBalance return at once, so the
        /// property writes they make do not start another balance pass through MyPropertyChanged.
        /// </summary>
        private bool isBalance;
        
        /// <summary>
        /// Load mode of channel 0. The value is 0 for low impedance, or 70 or 100 for a fixed
        /// voltage. refreshWidow maps these three values onto the radio buttons, and saveDeviceData
        /// maps them onto AllotDzDy and CPCR.
        /// </summary>
        private int loadV1;
        
        private int loadV2;
        
        private int loadV3;
        
        private int loadV4;
        
        /// <summary>
        /// Auto flag of channel 0: 1 when its auto check box is checked, otherwise 0. Auto channels
        /// are left out of every power sum.
        /// </summary>
        private int autoNum1;
        
        private int autoNum2;
        
        private int autoNum3;
        
        private int autoNum4;

        /// <summary>
        /// Set at the end of Window_Loaded, so the property writes made during the first load do
        /// not mark the window as changed.
        /// </summary>
        private bool isWindowLoad;

        /// <summary>
        /// Unsaved-edit flag. Edits set it after the window has loaded, and save or reset clear it.
        /// Button_close_Click checks it to decide whether to offer a save before closing.
        /// </summary>
        private bool isChange;

        public PowerAllocationWindow() {
            this.InitializeComponent();
        }

        private void Button_close_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The save runs only when there are pending edits and the confirmation dialog returns
            // true. The window closes in either case.
            if ((this.isChange && MainWindow.Show_isokWindow(((string)(this.FindResource("save_tip")))))) {
                this.bt_saveClick(sender, e);
            }
            this.Close();
        }
        
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.DragMove();
        }
        
        /// <summary>
        /// Putting a channel into auto mode disables its CPCR panel, hides its power panel and sets
        /// its auto flag. For the first channel of a pair it also clears that pair's bridge flag,
        /// which runs loadBridgeData through the property callback. The sum label is then refreshed
        /// without this channel.
        /// </summary>
        private void cb_Auto_Checked(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.CheckBox cb = (sender as System.Windows.Controls.CheckBox);
            string str = cb.Name;
            switch (str) {
                case "cb_Auto1_1":
                    this.SP_CPCR1.IsEnabled = false;
                    this.SP_Power1.Visibility = System.Windows.Visibility.Collapsed;
                    this.autoNum1 = 1;
                    this.BridgeCH1 = false;
                    break;
                case "cb_Auto2_1":
                    this.SP_CPCR2.IsEnabled = false;
                    this.SP_Power2.Visibility = System.Windows.Visibility.Collapsed;
                    this.autoNum2 = 1;
                    break;
                case "cb_Auto3_1":
                    this.SP_CPCR3.IsEnabled = false;
                    this.SP_Power3.Visibility = System.Windows.Visibility.Collapsed;
                    this.autoNum3 = 1;
                    this.BridgeCH2 = false;
                    break;
                case "cb_Auto4_1":
                    this.SP_CPCR4.IsEnabled = false;
                    this.SP_Power4.Visibility = System.Windows.Visibility.Collapsed;
                    this.autoNum4 = 1;
                    break;
            }
            this.displaySumPower();
        }
        
        /// <summary>
        /// Taking a channel out of auto mode shows its power panel again. For channels 1 and 3, the
        /// CPCR panel is enabled only if the partner channel is not bridged on the device. The auto
        /// flag is cleared and PowerBalance runs, so the returning channel's power is capped to the
        /// room left in the budget.
        /// </summary>
        private void cb_Auto_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.CheckBox cb = (sender as System.Windows.Controls.CheckBox);
            int tempNum = 0;
            string str = cb.Name;
            switch (str) {
                case "cb_Auto1_1":
                    this.SP_CPCR1.IsEnabled = true;
                    this.SP_Power1.Visibility = System.Windows.Visibility.Visible;
                    tempNum = 0;
                    break;
                case "cb_Auto2_1":
                    if ((QuanJu.CH_out1.bridgeOut == false)) {
                        this.SP_CPCR2.IsEnabled = true;
                    }
                    this.SP_Power2.Visibility = System.Windows.Visibility.Visible;
                    tempNum = 1;
                    break;
                case "cb_Auto3_1":
                    this.SP_CPCR3.IsEnabled = true;
                    this.SP_Power3.Visibility = System.Windows.Visibility.Visible;
                    tempNum = 2;
                    break;
                case "cb_Auto4_1":
                    if ((QuanJu.CH_out3.bridgeOut == false)) {
                        this.SP_CPCR4.IsEnabled = true;
                    }
                    this.SP_Power4.Visibility = System.Windows.Visibility.Visible;
                    tempNum = 3;
                    break;
            }
            this.setAutoNum(tempNum, 0);
            this.PowerBalance(tempNum);
        }
        
        /// <summary>
        /// Low-impedance mode limits the resistance box to 2–16 Ω, or 4–16 Ω when the channel's
        /// pair is bridged (only channels 0 and 2 check this), and clamps the current value into
        /// that range. The load mode is set to 0, but no power recalculation runs here.
        /// </summary>
        private void RB_LowZ_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.isWindowLoad == true)) {
                this.isChange = true;
            }
            System.Windows.Controls.RadioButton rb = (sender as System.Windows.Controls.RadioButton);
            上位机控制程序1.Page.NumericBox targetNumB = this.NumB_Load1;
            bool tempB = false;
            string str = rb.Name;
            switch (str) {
                case "rb1_lowz":
                    targetNumB = this.NumB_Load1;
                    this.loadV1 = 0;
                    tempB = this.BridgeCH1;
                    break;
                case "rb2_lowz":
                    targetNumB = this.NumB_Load2;
                    this.loadV2 = 0;
                    break;
                case "rb3_lowz":
                    targetNumB = this.NumB_Load3;
                    this.loadV3 = 0;
                    tempB = this.BridgeCH2;
                    break;
                case "rb4_lowz":
                    targetNumB = this.NumB_Load4;
                    this.loadV4 = 0;
                    break;
            }
            // In this handler tempB stays false for channels 1 and 3, so those channels always
            // keep the 2 Ω minimum.
            targetNumB.min = 2;
            targetNumB.max = 16;
            if ((tempB == true)) {
                targetNumB.min = 4;
            }
            if ((targetNumB.number < targetNumB.min)) {
                targetNumB.number = targetNumB.min;
            }
            else {
                if ((targetNumB.number > targetNumB.max)) {
                    targetNumB.number = targetNumB.max;
                }
            }
        }
        
        /// <summary>
        /// 70 V mode sets the load mode, clears the pair's bridge flag for channels 0 and 2, and
        /// raises the resistance floor to 4.083 Ω. That is 70² / 1200 = 4.083, the resistance at
        /// which a 70 V channel draws 1200 W. The resistance is then recalculated from the current
        /// power.
        /// </summary>
        private void RB_70V_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.isWindowLoad == true)) {
                this.isChange = true;
            }
            System.Windows.Controls.RadioButton rb = (sender as System.Windows.Controls.RadioButton);
            上位机控制程序1.Page.NumericBox targetNumB = this.NumB_Load1;
            int tempNum = 0;
            string str = rb.Name;
            switch (str) {
                case "rb1_70v":
                    targetNumB = this.NumB_Load1;
                    tempNum = 0;
                    this.loadV1 = 70;
                    this.BridgeCH1 = false;
                    break;
                case "rb2_70v":
                    targetNumB = this.NumB_Load2;
                    tempNum = 1;
                    this.loadV2 = 70;
                    break;
                case "rb3_70v":
                    targetNumB = this.NumB_Load3;
                    tempNum = 2;
                    this.loadV3 = 70;
                    this.BridgeCH2 = false;
                    break;
                case "rb4_70v":
                    targetNumB = this.NumB_Load4;
                    tempNum = 3;
                    this.loadV4 = 70;
                    break;
            }
            targetNumB.min = (4.083);
            targetNumB.max = 99999;
            if ((targetNumB.number < targetNumB.min)) {
                targetNumB.number = targetNumB.min;
            }
            // isBalance is held true so the resistance written by LoadCalculation does not start
            // LoadBalance through the property callback.
            this.isBalance = true;
            this.LoadCalculation(tempNum);
            this.isBalance = false;
        }
        
        /// <summary>
        /// 100 V mode works like 70 V mode with a floor of 8.333 Ω, which is 100² / 1200 = 8.333 Ω,
        /// the resistance at which a 100 V channel draws 1200 W.
        /// </summary>
        private void RB_100V_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.isWindowLoad == true)) {
                this.isChange = true;
            }
            System.Windows.Controls.RadioButton rb = (sender as System.Windows.Controls.RadioButton);
            上位机控制程序1.Page.NumericBox targetNumB = this.NumB_Load1;
            int tempNum = 0;
            string str = rb.Name;
            switch (str) {
                case "rb1_100v":
                    targetNumB = this.NumB_Load1;
                    tempNum = 0;
                    this.loadV1 = 100;
                    this.BridgeCH1 = false;
                    break;
                case "rb2_100v":
                    targetNumB = this.NumB_Load2;
                    tempNum = 1;
                    this.loadV2 = 100;
                    break;
                case "rb3_100v":
                    targetNumB = this.NumB_Load3;
                    tempNum = 2;
                    this.loadV3 = 100;
                    this.BridgeCH2 = false;
                    break;
                case "rb4_100v":
                    targetNumB = this.NumB_Load4;
                    tempNum = 3;
                    this.loadV4 = 100;
                    break;
            }
            targetNumB.min = (8.333);
            targetNumB.max = 99999;
            if ((targetNumB.number < targetNumB.min)) {
                targetNumB.number = targetNumB.min;
            }
            this.isBalance = true;
            this.LoadCalculation(tempNum);
            this.isBalance = false;
        }
        
        /// <summary>
        /// Builds one Power_Allot record for all four channels, sends it over UDP and then stores
        /// the same values through saveDeviceData.
        /// </summary>
        private void bt_saveClick(object sender, System.Windows.RoutedEventArgs e) {
            this.isChange = false;
            Power_Allot obj = new Power_Allot();
            obj.Voltage = new float[4];
            obj.Load = new float[4];
            obj.Auto = new byte[4];
            obj.DZDY_Mode = new byte[4];
            for (int i = 0; (i < 4); i = (i + 1)) {
                int iiiVVV = this.getLoadV(i);
                // In low-impedance mode the voltage is derived from power and resistance, V =
                // √(P·R). For example, 450 W into 8 Ω gives √3600 = 60 V. In fixed-voltage modes
                // the voltage is the mode value itself, and DZDY_Mode is 1 for 70 and 2 for 100.
                if ((iiiVVV == 0)) {
                    obj.Voltage[i] = ((float)(System.Math.Sqrt((this.getPowerA(i) * this.getLoadA(i)))));
                    obj.DZDY_Mode[i] = 0;
                }
                else {
                    obj.Voltage[i] = iiiVVV;
                    if ((iiiVVV == 100)) {
                        obj.DZDY_Mode[i] = 2;
                    }
                    else {
                        obj.DZDY_Mode[i] = 1;
                    }
                }
                obj.Load[i] = ((float)(this.getLoadA(i)));
                obj.Auto[i] = ((byte)(this.getAutoNum(i)));
            }
            上位机控制程序1.Udp.UDP.SendStructOut(Struct_test.Gongneng.Power_code_Allot, 0, 0, obj);
            this.saveDeviceData();
        }
        
        /// <summary>
        /// Resets every channel to low impedance, 8 Ω and 0 W. Each of these writes goes through
        /// the property callbacks. If either pair is bridged, the load modes are restored from the
        /// stored AllotDzDy values and the bridge defaults are applied. Otherwise all stored device
        /// data is reloaded.
        /// </summary>
        private void bt_resetClick(object sender, System.Windows.RoutedEventArgs e) {
            this.isChange = false;
            for (int i = 0; (i < 4); i = (i + 1)) {
                this.setLoadV(i, 0);
                this.setLoadA(i, 8);
                this.setPowerA(i, 0);
            }
            if (((this.BridgeCH1 == true) 
                        || (this.BridgeCH2 == true))) {
                for (int i = 0; (i < 4); i = (i + 1)) {
                    上位机控制程序1.Variable.Channels_out ch = Clipboard.getCHOutput(i);
                    switch (ch.AllotDzDy) {
                        case 0:
                            this.setLoadV(i, 0);
                            break;
                        case 1:
                            this.setLoadV(i, 70);
                            break;
                        case 2:
                            this.setLoadV(i, 100);
                            break;
                    }
                }
                this.BridgeRenewData();
                this.refreshWidow();
            }
            else {
                this.loadDeviceData();
            }
        }
        
        /// <summary>
        /// Device data is loaded before the numeric boxes are bound to the properties. isWindowLoad
        /// is set last, so neither step counts as a user edit.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.loadDeviceData();
            this.setBinding(this.NumB_Power1, "PowerA1");
            this.setBinding(this.NumB_Power2, "PowerA2");
            this.setBinding(this.NumB_Power3, "PowerA3");
            this.setBinding(this.NumB_Power4, "PowerA4");
            this.setBinding(this.NumB_Load1, "LoadA1");
            this.setBinding(this.NumB_Load2, "LoadA2");
            this.setBinding(this.NumB_Load3, "LoadA3");
            this.setBinding(this.NumB_Load4, "LoadA4");
            this.isWindowLoad = true;
        }
        
        /// <summary>
        /// Reads each channel's stored auto flag, resistance, mode and voltage. Power is rebuilt as
        /// P = V² / R; for example, 60 V into 8 Ω gives 3600 / 8 = 450 W. Each setter here fires
        /// MyPropertyChanged, so values are rebalanced as they arrive. The bridge flags come from
        /// the device state last, and refreshWidow then updates the controls.
        /// </summary>
        private void loadDeviceData() {
            for (int i = 0; (i < 4); i = (i + 1)) {
                上位机控制程序1.Variable.Channels_out ch = Clipboard.getCHOutput(i);
                this.setAutoNum(i, ch.AllotAuto);
                this.setLoadA(i, ch.AllotLoad);
                switch (ch.AllotDzDy) {
                    case 0:
                        this.setLoadV(i, 0);
                        break;
                    case 1:
                        this.setLoadV(i, 70);
                        break;
                    case 2:
                        this.setLoadV(i, 100);
                        break;
                }
                // A resistance of 0 here would give an infinite or NaN power value.
                double tempDB = (System.Math.Pow(ch.AllotVoltage, 2) / this.getLoadA(i));
                this.setPowerA(i, tempDB);
            }
            this.BridgeCH1 = QuanJu.CH_out1.bridgeOut;
            this.BridgeCH2 = QuanJu.CH_out3.bridgeOut;
            this.refreshWidow();
        }
        
        /// <summary>
        /// Runs when a bridge flag changes. num 0 is pair 0+1 and num 1 is pair 2+3. Bridging
        /// disables the 100 V option for the pair's first channel, hides the partner panel,
        /// relabels the channel and applies the bridge defaults. Unbridging splits power and
        /// resistance evenly between the two channels; for example, 900 W and 16 Ω become 450 W and
        /// 8 Ω on each.
        /// </summary>
        private void loadBridgeData(int num) {
            if ((num == 0)) {
                this.rb1_100v.IsEnabled = (this.BridgeCH1 == false);
                if ((this.BridgeCH1 == true)) {
                    this.SP_CH2.Visibility = System.Windows.Visibility.Hidden;
                    this.la_title1.Content = "A+B";
                    // Unlike pair 2+3, this branch does not add the partner's values before
                    // applying the defaults. BridgeRenewData overwrites them in either case.
                    this.BridgeRenewData();
                }
                else {
                    this.SP_CH2.Visibility = System.Windows.Visibility.Visible;
                    this.la_title1.Content = "A";
                    // The cast to int drops any fraction, so 901 W splits into 450 W per channel.
                    // The halved resistance is rounded to two decimals.
                    this.PowerA1 = ((int)((this.PowerA1 / 2)));
                    this.PowerA2 = this.PowerA1;
                    this.LoadA1 = (System.Math.Round((this.LoadA1 / 2), 2));
                    this.LoadA2 = this.LoadA1;
                }
            }
            else {
                if ((num == 1)) {
                    this.rb3_100v.IsEnabled = (this.BridgeCH2 == false);
                    if ((this.BridgeCH2 == true)) {
                        this.SP_CH4.Visibility = System.Windows.Visibility.Hidden;
                        this.la_title3.Content = "C+D";
                        this.PowerA3 = (this.PowerA3 + this.PowerA4);
                        this.LoadA3 = (this.LoadA3 + this.LoadA4);
                        this.BridgeRenewData();
                    }
                    else {
                        this.SP_CH4.Visibility = System.Windows.Visibility.Visible;
                        this.la_title3.Content = "C";
                        this.PowerA3 = ((int)((this.PowerA3 / 2)));
                        this.PowerA4 = this.PowerA3;
                        this.LoadA3 = (System.Math.Round((this.LoadA3 / 2), 2));
                        this.LoadA4 = this.LoadA3;
                    }
                }
            }
        }
        
        /// <summary>
        /// Bridge defaults: a bridged first channel gets 900 W and 16 Ω, and every other channel
        /// gets 450 W and 8 Ω. Each write passes through the property callbacks, so the budget
        /// checks run on every assignment in this order.
        /// </summary>
        private void BridgeRenewData() {
            if ((this.BridgeCH1 == true)) {
                this.PowerA1 = (900);
            }
            else {
                this.PowerA1 = (450);
            }
            this.PowerA2 = (450);
            if ((this.BridgeCH2 == true)) {
                this.PowerA3 = (900);
            }
            else {
                this.PowerA3 = (450);
            }
            this.PowerA4 = (450);
            if ((this.BridgeCH1 == true)) {
                this.LoadA1 = (16);
            }
            else {
                this.LoadA1 = (8);
            }
            this.LoadA2 = (8);
            if ((this.BridgeCH2 == true)) {
                this.LoadA3 = (16);
            }
            else {
                this.LoadA3 = (8);
            }
            this.LoadA4 = (8);
        }
        
        /// <summary>
        /// Writes the window values back to each channel's stored record. The voltage is √(P·R) and
        /// becomes 0 when the result is NaN. For a bridged first channel, resistance and voltage
        /// are halved; this matches the bridged 16 Ω default, which is stored as 8 Ω. The mode is
        /// written to both AllotDzDy and CPCR as 0, 1 or 2.
        /// </summary>
        private void saveDeviceData() {
            for (int i = 0; (i < 4); i = (i + 1)) {
                上位机控制程序1.Variable.Channels_out ch = Clipboard.getCHOutput(i);
                ch.AllotAuto = this.getAutoNum(i);
                ch.AllotLoad = this.getLoadA(i);
                ch.AllotVoltage = System.Math.Sqrt((this.getPowerA(i) * this.getLoadA(i)));
                if ((double.IsNaN(Clipboard.getCHOutput(i).AllotVoltage) == true)) {
                    ch.AllotVoltage = 0;
                }
                if ((((i == 0) 
                            && (this.BridgeCH1 == true)) 
                            || ((i == 2) 
                            && (this.BridgeCH2 == true)))) {
                    ch.AllotLoad = (ch.AllotLoad / 2);
                    ch.AllotVoltage = (ch.AllotVoltage / 2);
                }
                switch (this.getLoadV(i)) {
                    case 0:
                        ch.AllotDzDy = 0;
                        ch.CPCR = 0;
                        break;
                    case 70:
                        ch.AllotDzDy = 1;
                        ch.CPCR = 1;
                        break;
                    case 100:
                        ch.AllotDzDy = 2;
                        ch.CPCR = 2;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Sets the check boxes and radio buttons from the auto and mode fields. Any control whose
        /// state changes to checked raises its Checked handler, so the resistance limits and bridge
        /// flags are applied again. The sum label is updated at the end.
        /// </summary>
        private void refreshWidow() {
            this.cb_Auto1_1.IsChecked = new System.Nullable<bool>((this.autoNum1 == 1));
            this.cb_Auto2_1.IsChecked = new System.Nullable<bool>((this.autoNum2 == 1));
            this.cb_Auto3_1.IsChecked = new System.Nullable<bool>((this.autoNum3 == 1));
            this.cb_Auto4_1.IsChecked = new System.Nullable<bool>((this.autoNum4 == 1));
            this.rb1_lowz.IsChecked = new System.Nullable<bool>((this.loadV1 == 0));
            this.rb2_lowz.IsChecked = new System.Nullable<bool>((this.loadV2 == 0));
            this.rb3_lowz.IsChecked = new System.Nullable<bool>((this.loadV3 == 0));
            this.rb4_lowz.IsChecked = new System.Nullable<bool>((this.loadV4 == 0));
            this.rb1_70v.IsChecked = new System.Nullable<bool>((this.loadV1 == 70));
            this.rb2_70v.IsChecked = new System.Nullable<bool>((this.loadV2 == 70));
            this.rb3_70v.IsChecked = new System.Nullable<bool>((this.loadV3 == 70));
            this.rb4_70v.IsChecked = new System.Nullable<bool>((this.loadV4 == 70));
            this.rb1_100v.IsChecked = new System.Nullable<bool>((this.loadV1 == 100));
            this.rb2_100v.IsChecked = new System.Nullable<bool>((this.loadV2 == 100));
            this.rb3_100v.IsChecked = new System.Nullable<bool>((this.loadV3 == 100));
            this.rb4_100v.IsChecked = new System.Nullable<bool>((this.loadV4 == 100));
            this.displaySumPower();
        }
        
        /// <summary>
        /// Binds a numeric box's number two-way to a property of this window, updating on every
        /// property change. Each edit in the box is written straight to the dependency property,
        /// and its callback rebalances at once.
        /// </summary>
        public void setBinding(上位机控制程序1.Page.NumericBox NumB, string propertyName) {
            var bd = new System.Windows.Data.Binding(propertyName);
            bd.Source = this;
            bd.Mode = System.Windows.Data.BindingMode.TwoWay;
            bd.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            NumB.SetBinding(上位机控制程序1.Page.NumericBox.numberProperty, bd);
        }
        
        /// <summary>
        /// Adds the power of every non-auto channel, skipping channel 1 or 3 when its pair is
        /// bridged. The label never shows more than MaxPower and turns orange once the sum reaches
        /// it. The unclamped sum is returned so callers can compute the overflow.
        /// </summary>
        public double displaySumPower() {
            double sumPower = 0;
            for (int i = 0; (i < 4); i = (i + 1)) {
                if ((((i == 1) 
                            && (this.BridgeCH1 == true)) 
                            || ((i == 3) 
                            && (this.BridgeCH2 == true)))) {
                    continue;
                }
                if ((this.getAutoNum(i) == 0)) {
                    sumPower = (sumPower + this.getPowerA(i));
                }
            }
            if ((sumPower > this.MaxPower)) {
                this.la_sum.Content = ("Sum:" + this.MaxPower + "W");
            }
            else {
                this.la_sum.Content = ("Sum:" + System.Math.Round(sumPower, 0) + "W");
            }
            if ((sumPower >= this.MaxPower)) {
                this.la_sum.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Orange);
            }
            else {
                this.la_sum.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            }
            return sumPower;
        }
        
        /// <summary>
        /// Balances after a power change on channel num. limitePower first applies the per-channel
        /// cap, and any excess over MaxPower is then taken from this channel alone. For example,
        /// with 900 W and 450 W elsewhere, setting this channel to 600 W gives a sum of 1950 W, so
        /// it is cut by 150 W to 450 W. The resistance is then recomputed for fixed-voltage modes.
        /// </summary>
        public void PowerBalance(int num) {
            if ((this.isBalance == true)) {
                return;
            }
            this.isBalance = true;
            this.limitePower(num);
            double sumPower = this.displaySumPower();
            double limitNum = (sumPower - this.MaxPower);
            if ((limitNum > 0)) {
                this.setPowerA(num, (this.getPowerA(num) - limitNum));
            }
            this.LoadCalculation(num);
            this.isBalance = false;
        }
        
        /// <summary>
        /// For fixed-voltage modes the resistance follows from R = V² / P, rounded to two decimals;
        /// for example, 70 V at 450 W gives 4900 / 450 = 10.89 Ω. Low-impedance mode and
        /// non-positive power return without change, which also avoids a division by zero.
        /// </summary>
        private void LoadCalculation(int num) {
            int powerV = this.getLoadV(num);
            if (((powerV == 0) 
                        || (this.getPowerA(num) <= 0))) {
                return;
            }
            double tempLoad = (System.Math.Pow(powerV, 2) / this.getPowerA(num));
            this.setLoadA(num, (System.Math.Round(tempLoad, 2)));
        }
        
        /// <summary>
        /// Caps one channel's power. The first channel of a bridged pair is skipped entirely. In
        /// low-impedance mode the cap is round(98² / R); for example, 16 Ω gives 9604 / 16 =
        /// 600.25, which rounds to 600 W. Every channel that is checked is then capped at 1200 W.
        /// </summary>
        private void limitePower(int num) {
            bool tempB = false;
            switch (num) {
                case 0:
                    tempB = this.BridgeCH1;
                    break;
                case 2:
                    tempB = this.BridgeCH2;
                    break;
            }
            if ((tempB == true)) {
                return;
            }
            double tempDB = this.getPowerA(num);
            if ((this.getLoadV(num) == 0)) {
                double temfw = (System.Math.Round((System.Math.Pow(this.maxV, 2) / this.getLoadA(num))));
                if ((tempDB > temfw)) {
                    tempDB = temfw;
                }
            }
            if ((tempDB > 1200)) {
                tempDB = 1200;
            }
            this.setPowerA(num, tempDB);
        }
        
        /// <summary>
        /// Balances after a resistance change. Low-impedance channels go to PowerBalance, which
        /// caps their power by resistance. In fixed-voltage modes the power is V² / R, limited to
        /// the budget left by the other counted channels. If it is limited, the resistance is
        /// raised to match; for example, 100 V into 8 Ω wants 1250 W, and with 900 W used elsewhere
        /// it is held to 900 W at 11.11 Ω.
        /// </summary>
        private void LoadBalance(int num) {
            if ((this.isBalance == true)) {
                return;
            }
            int tempNum = this.getLoadV(num);
            if ((tempNum == 0)) {
                this.PowerBalance(num);
                return;
            }
            this.isBalance = true;
            double tempLA = this.getLoadA(num);
            double sum = 0;
            for (int i = 0; (i < 4); i = (i + 1)) {
                if ((i != num)) {
                    if ((((i == 1) 
                                && (this.BridgeCH1 == true)) 
                                || ((i == 3) 
                                && (this.BridgeCH2 == true)))) {
                        continue;
                    }
                    if ((this.getAutoNum(i) == 0)) {
                        sum = (sum + this.getPowerA(i));
                    }
                }
            }
            // The remaining budget is never negative. When it is zero the power becomes 0 and the
            // resistance is left as it was, which avoids dividing by zero.
            sum = System.Math.Max((this.MaxPower - sum), 0);
            double powerTemp = (System.Math.Pow(tempNum, 2) / tempLA);
            if ((powerTemp > sum)) {
                powerTemp = sum;
                if ((powerTemp > 0)) {
                    tempLA = (System.Math.Pow(tempNum, 2) / powerTemp);
                    this.setLoadA(num, (System.Math.Round(tempLA, 2)));
                }
            }
            this.setPowerA(num, powerTemp);
            this.displaySumPower();
            this.isBalance = false;
        }
        
        /// <summary>
        /// Index-to-field accessors for the four channels. Out-of-range indices read as 0 and are
        /// ignored on write.
        /// </summary>
        private int getLoadV(int num) {
            switch (num) {
                case 0:
                    return this.loadV1;
                case 1:
                    return this.loadV2;
                case 2:
                    return this.loadV3;
                case 3:
                    return this.loadV4;
            }
            return 0;
        }
        
        private void setLoadV(int index, int num) {
            switch (index) {
                case 0:
                    this.loadV1 = num;
                    break;
                case 1:
                    this.loadV2 = num;
                    break;
                case 2:
                    this.loadV3 = num;
                    break;
                case 3:
                    this.loadV4 = num;
                    break;
            }
        }
        
        public double getPowerA(int index) {
            switch (index) {
                case 0:
                    return this.PowerA1;
                case 1:
                    return this.PowerA2;
                case 2:
                    return this.PowerA3;
                case 3:
                    return this.PowerA4;
            }
            return 0;
        }
        
        private void setPowerA(int index, double num) {
            switch (index) {
                case 0:
                    this.PowerA1 = num;
                    break;
                case 1:
                    this.PowerA2 = num;
                    break;
                case 2:
                    this.PowerA3 = num;
                    break;
                case 3:
                    this.PowerA4 = num;
                    break;
            }
        }
        
        public double getLoadA(int index) {
            switch (index) {
                case 0:
                    return this.LoadA1;
                case 1:
                    return this.LoadA2;
                case 2:
                    return this.LoadA3;
                case 3:
                    return this.LoadA4;
            }
            // An out-of-range index reads as 8, the same value as the default resistance of the
            // LoadA properties.
            return 8;
        }
        
        private void setLoadA(int index, double num) {
            switch (index) {
                case 0:
                    this.LoadA1 = num;
                    break;
                case 1:
                    this.LoadA2 = num;
                    break;
                case 2:
                    this.LoadA3 = num;
                    break;
                case 3:
                    this.LoadA4 = num;
                    break;
            }
        }
        
        public int getAutoNum(int index) {
            switch (index) {
                case 0:
                    return this.autoNum1;
                case 1:
                    return this.autoNum2;
                case 2:
                    return this.autoNum3;
                case 3:
                    return this.autoNum4;
            }
            return 0;
        }
        
        private void setAutoNum(int index, int num) {
            switch (index) {
                case 0:
                    this.autoNum1 = num;
                    break;
                case 1:
                    this.autoNum2 = num;
                    break;
                case 2:
                    this.autoNum3 = num;
                    break;
                case 3:
                    this.autoNum4 = num;
                    break;
            }
        }
        
        /// <summary>
        /// Per-channel power values in watts, defaulting to 0. Every change, whether from a binding
        /// or from code, runs MyPropertyChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PowerA1Property = System.Windows.DependencyProperty.Register("PowerA1", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(0)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));
        
        public static readonly System.Windows.DependencyProperty PowerA2Property = System.Windows.DependencyProperty.Register("PowerA2", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(0)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));
        
        public static readonly System.Windows.DependencyProperty PowerA3Property = System.Windows.DependencyProperty.Register("PowerA3", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(0)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));
        
        public static readonly System.Windows.DependencyProperty PowerA4Property = System.Windows.DependencyProperty.Register("PowerA4", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(0)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));

        public double PowerA1
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.PowerA1Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.PowerA1Property, value);
            }
        }
        public double PowerA2
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.PowerA2Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.PowerA2Property, value);
            }
        }
        public double PowerA3
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.PowerA3Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.PowerA3Property, value);
            }
        }
        public double PowerA4
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.PowerA4Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.PowerA4Property, value);
            }
        }
        /// <summary>
        /// Per-channel resistance values, defaulting to 8. Like the power properties, every change
        /// runs MyPropertyChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty LoadA1Property = System.Windows.DependencyProperty.Register("LoadA1", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(8)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));
        
        public static readonly System.Windows.DependencyProperty LoadA2Property = System.Windows.DependencyProperty.Register("LoadA2", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(8)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));
        
        public static readonly System.Windows.DependencyProperty LoadA3Property = System.Windows.DependencyProperty.Register("LoadA3", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(8)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));
        
        public static readonly System.Windows.DependencyProperty LoadA4Property = System.Windows.DependencyProperty.Register("LoadA4", typeof(double), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((double)(8)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));

        public double LoadA1
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.LoadA1Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.LoadA1Property, value);
            }
        }
        public double LoadA2
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.LoadA2Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.LoadA2Property, value);
            }
        }
        public double LoadA3
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.LoadA3Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.LoadA3Property, value);
            }
        }
        public double LoadA4
        {
            get {
                return ((double)(this.GetValue(PowerAllocationWindow.LoadA4Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.LoadA4Property, value);
            }
        }
        /// <summary>
        /// Bridge flag for pair 0+1. A change runs loadBridgeData(0) to switch the pair between
        /// bridged and split values.
        /// </summary>
        public static readonly System.Windows.DependencyProperty BridgeCH1Property = System.Windows.DependencyProperty.Register("BridgeCH1", typeof(bool), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((bool)(false)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));

        public bool BridgeCH1
        {
            get {
                return ((bool)(this.GetValue(PowerAllocationWindow.BridgeCH1Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.BridgeCH1Property, value);
            }
        }
        public static readonly System.Windows.DependencyProperty BridgeCH2Property = System.Windows.DependencyProperty.Register("BridgeCH2", typeof(bool), typeof(PowerAllocationWindow), new System.Windows.PropertyMetadata(((bool)(false)), new System.Windows.PropertyChangedCallback(MyPropertyChanged)));

        public bool BridgeCH2
        {
            get {
                return ((bool)(this.GetValue(PowerAllocationWindow.BridgeCH2Property)));
            }
            set {
                this.SetValue(PowerAllocationWindow.BridgeCH2Property, value);
            }
        }
        
        /// <summary>
        /// Shared callback for all ten dependency properties. It marks the window as changed once
        /// it has loaded, then sends power changes to PowerBalance, resistance changes to
        /// LoadBalance, and bridge changes to loadBridgeData, each with the matching channel or
        /// pair index.
        /// </summary>
        private static void MyPropertyChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
            PowerAllocationWindow window = (obj as PowerAllocationWindow);
            if ((window.isWindowLoad == true)) {
                window.isChange = true;
            }
            string PropertyName = e.Property.Name;
            switch (PropertyName) {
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
    }
}
