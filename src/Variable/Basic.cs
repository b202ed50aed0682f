/*
 * Holds the connected device's description and UI state as a WPF DependencyObject, so views can
 * bind to its dependency properties. Change callbacks keyed by property name turn some changes
 * into actions: RunState, RotaryLock and MonoMode send commands, Language and Theme swap merged
 * resource dictionaries, and ConnectionState going false closes MainWindow.cw. RunNum drives
 * RunState and IsBanRunState with the instance's isSend flag cleared, so that change is not sent
 * back as a STANDBY command.
 */
using System;
using System.Windows;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    class Basic: DependencyObject
    {
        public const int BD_delaty = 50;
        public const String version = "1.1.8.341741";
        public const int PC_VN = 118;

        /// <summary>
        /// These are plain fields, not dependency properties, so they raise no callbacks and no
        /// change notification. Uesr reads them, and FlowNum "0" means no flow code.
        /// </summary>
        public int  Device_VN;
        public int DVN_Number;
        public string FlowNum = "0";
        public int OutTDNum;
        public int ModeNumber;
        public int InputTDNum;
        public Device_Info BasicDevice;

        /// <summary>
        /// Properties registered without a callback, such as LineMode, MaxGain, MinGain, PowrT and
        /// MAX_T, only store values for bindings.
        /// </summary>
        public static readonly DependencyProperty LineModeProperty =
            DependencyProperty.Register("LineMode", typeof(int), typeof(Basic), new PropertyMetadata(1));

        public static readonly DependencyProperty TongDaoStringProperty =
            DependencyProperty.Register("TongDaoString", typeof(String), typeof(Basic), new PropertyMetadata(""));

        public static readonly DependencyProperty MaxGainProperty =
            DependencyProperty.Register("MaxGain", typeof(double), typeof(Basic), new PropertyMetadata(34.0));

        public static readonly DependencyProperty MinGainProperty =
            DependencyProperty.Register("MinGain", typeof(double), typeof(Basic), new PropertyMetadata(16.0));

        public static readonly DependencyProperty PowrTProperty =
            DependencyProperty.Register("PowrT", typeof(double), typeof(Basic), new PropertyMetadata(10.0));

        public static readonly DependencyProperty PowrStateProperty =
            DependencyProperty.Register("PowrState", typeof(double), typeof(Basic), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MAX_TProperty =
            DependencyProperty.Register("MAX_T", typeof(double), typeof(Basic), new PropertyMetadata(10.0));

        /// <summary>
        /// DeviceName and Model share StringPropertyChanged, which takes no action for them.
        /// </summary>
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(Basic), new PropertyMetadata("DSP", StringPropertyChanged));

        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(string), typeof(Basic), new PropertyMetadata("TDSP_LiteA_LM", StringPropertyChanged));


        /// <summary>
        /// ConnectionState starts true, so only a later change to false reaches the teardown in
        /// BoolPropertyChanged. WPF calls a change callback only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty ConnectionStateProperty =
            DependencyProperty.Register("ConnectionState", typeof(bool), typeof(Basic), new PropertyMetadata(true, BoolPropertyChanged));

        public static readonly DependencyProperty RunStateProperty =
            DependencyProperty.Register("RunState", typeof(bool), typeof(Basic), new PropertyMetadata(false, BoolPropertyChanged));

        public static readonly DependencyProperty IsBanRunStateProperty =
            DependencyProperty.Register("IsBanRunState", typeof(bool), typeof(Basic), new PropertyMetadata(false));

        public static readonly DependencyProperty RunNumProperty =
            DependencyProperty.Register("RunNum", typeof(int), typeof(Basic), new PropertyMetadata(0,intPropertyChanged));

        public static readonly DependencyProperty RotaryLockProperty =
            DependencyProperty.Register("RotaryLock", typeof(bool), typeof(Basic), new PropertyMetadata(false, BoolPropertyChanged));


        public static readonly DependencyProperty isTestModleProperty =
            DependencyProperty.Register("isTestModle", typeof(bool), typeof(Basic), new PropertyMetadata(false));

        public static readonly DependencyProperty LanguageProperty =
            DependencyProperty.Register("Language", typeof(int), typeof(Basic), new PropertyMetadata(0 ,intPropertyChanged));

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(int), typeof(Basic), new PropertyMetadata(0, intPropertyChanged));

        public static readonly DependencyProperty ScenarioModeNameProperty =
            DependencyProperty.Register("ScenarioModeName", typeof(string), typeof(Basic), new PropertyMetadata("---", StringPropertyChanged));

        /// <summary>
        /// The default must be boxed as a byte to match the registered type, hence (byte)0 rather
        /// than 0.
        /// </summary>
        public static readonly DependencyProperty MonoModeProperty =
            DependencyProperty.Register("MonoMode", typeof(byte), typeof(Basic), new PropertyMetadata((byte)0, BytePropertyChanged));


        public int LineMode
        {
            get { return (int)GetValue(LineModeProperty); }
            set { SetValue(LineModeProperty, value); }
        }

        public string TongDaoString
        {
            get { return (String)GetValue(TongDaoStringProperty); }
            set { SetValue(TongDaoStringProperty, value); }
        }

        /// <summary>
        /// 通道数(输入输出中较多的一方)
        /// </summary>
        public int TongDaoNums
        {
            // Example: 4 inputs and 8 outputs give 8.
            get { return Math.Max(InputTDNum, OutTDNum); }
        }

        public double MaxGain
        {
            get { return (double)GetValue(MaxGainProperty); }
            set { SetValue(MaxGainProperty,value); }
        }

        public double MinGain
        {
            get { return (double)GetValue(MinGainProperty); }
            set { SetValue(MinGainProperty, value); }
        }

        public double PowrT
        {
            get { return (double)GetValue(PowrTProperty); }
            set { SetValue(PowrTProperty, value); }
        }

        public double PowrState
        {
            get { return (double)GetValue(PowrStateProperty); }
            set { SetValue(PowrStateProperty, value); }
        }

        public double MAX_T
        {
            get { return (double)GetValue(MAX_TProperty); }
            set { SetValue(MAX_TProperty, value); }
        }

        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public string Model
        {
            get { return (string)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public bool ConnectionState
        {
            get { return (bool)GetValue(ConnectionStateProperty); }
            set { SetValue(ConnectionStateProperty, value); }
        }

        public bool RunState
        {
            get { return (bool)GetValue(RunStateProperty); }
            set { SetValue(RunStateProperty, value); }
        }

        public bool IsBanRunState
        {
            get { return (bool)GetValue(IsBanRunStateProperty); }
            set { SetValue(IsBanRunStateProperty, value); }
        }

        public int RunNum
        {
            get { return (int)GetValue(RunNumProperty); }
            set { SetValue(RunNumProperty, value); }
        }

        public bool RotaryLock
        {
            get { return (bool)GetValue(RotaryLockProperty); }
            set { SetValue(RotaryLockProperty, value); }
        }

        public bool isTestModle
        {
            get { return (bool)GetValue(isTestModleProperty); }
            set { SetValue(isTestModleProperty, value); }
        }

        public int Language
        {
            get { return (int)GetValue(LanguageProperty); }
            set { SetValue(LanguageProperty, value); }
        }

        public int Theme
        {
            get { return (int)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }

        public string ScenarioModeName
        {
            get { return (string)GetValue(ScenarioModeNameProperty); }
            set { SetValue(ScenarioModeNameProperty, value); }
        }

        public byte MonoMode
        {
            get { return (byte)GetValue(MonoModeProperty); }
            set { SetValue(MonoModeProperty, value); }
        }


        /// <summary>
        /// Shared by RunState, ConnectionState and RotaryLock. The switch on e.Property.Name means
        /// a renamed registration loses its action.
        /// </summary>
        private static void BoolPropertyChanged(DependencyObject obj,DependencyPropertyChangedEventArgs e)
        {
            // A new Clipboard instance is created per callback and used for the SendStruct calls
            // below.
            Clipboard clipboard = new Clipboard();
            bool val = (bool)e.NewValue;
            // The new value is sent as a byte flag: true becomes 1, false 0.
            byte bytesVal = 0;
            if(val)
            {
                bytesVal = 1;
            }
            switch (e.Property.Name)
            {
                case "RunState":
                    // isSend is false while RunNum is being applied, so only direct RunState
                    // changes send STANDBY, and those request a response.
                    if(((Basic)obj).isSend)
                    {
                        Struct_test.Standby_data standby_Data = new Struct_test.Standby_data();
                        standby_Data.Standby = bytesVal;
                        // Standby carries the RunState flag, so RunState true sends Standby 1.
                        clipboard.SendStruct(Struct_test.Gongneng.STANDBY, Struct_test.Responsed.Response, 0, 0, standby_Data);
                    }
                    break;
                case "ConnectionState":
                    // Acts only when the connection drops while MainWindow.cw exists and is
                    // visible and QuanJu.TestFalge is not set.
                    if (!val && MainWindow.cw != null && !QuanJu.TestFalge && MainWindow.cw.IsVisible)
                    {
                        // BeginInvoke queues the teardown on the dispatcher, so it runs after this
                        // property change finishes. UDP.isRefresh is cleared, UDP.refrash is
                        // called, a tip is shown, links are cleared, the first tab is selected,
                        // and the window closes after MainWindow.Sleep(20).
                        Application.Current.Dispatcher.BeginInvoke(new Action(()=> {
                            UDP.isRefresh = false;
                            UDP.refrash();
                            MainWindow.TipMessage(1, "Connection is broken");
                            LinkFunction.Clear_Link();
                            MainWindow.cw.tabcontrol.SelectedIndex = 0;
                            MainWindow.Sleep(20);
                            MainWindow.cw.Close();
                        }));
                    }
                    break;
                case "RotaryLock":
                    Struct_test.Rotary_encoder_to_lock lock_=new Struct_test.Rotary_encoder_to_lock();
                    lock_.Rotary_lock = bytesVal;
                    // RotaryLock is sent without requesting a response, unlike RunState.
                    clipboard.SendStruct(Struct_test.Gongneng.ROTARY_LOCK, Struct_test.Responsed.NOT_Response, 0x00, 0x00, lock_);
                    break;
            }
        }

        private static void StringPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            string val = (string)e.NewValue;
            switch (e.Property.Name)
            {
                case "DeviceName":
                    break;
                case "Model":
                    break;
                case "ScenarioModeName":
                    // "Null", "null" and "" are replaced by "---". SetCurrentValue keeps any
                    // binding in place, and the callback then fired for "---" falls through
                    // unchanged.
                    if (val.Equals("Null") || val.Equals("null") || val.Equals(""))
                    {
                        obj.SetCurrentValue(ScenarioModeNameProperty, "---");
                    }
                    break;
                default:break;
            }
        }

        private static void intPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            int val = (int)e.NewValue;
            ResourceDictionary theme = new ResourceDictionary();
            // Language and Theme each replace one merged dictionary by position. Application
            // resources must therefore hold the font dictionary at index 0 and the color
            // dictionary at index 1.
            switch (e.Property.Name)
            {
                case "Language":
                    // Example: Language 1 loads "Resources/Dictionary_font1.xaml".
                    theme.Source = new Uri("Resources/Dictionary_font" + val + ".xaml", UriKind.Relative);
                    //资源中的第一个资源文件为font
                    Application.Current.Resources.MergedDictionaries[0] = theme;
                    break;
                case "Theme":
                    theme.Source = new Uri("Resources/Dictionary_color" + val + ".xaml", UriKind.Relative);
                    // Example: Theme 2 loads "Resources/Dictionary_color2.xaml" into slot 1.
                    Application.Current.Resources.MergedDictionaries[1] = theme;
                    break;
                case "RunNum":
                    Basic b = (Basic)obj;
                    // Clearing isSend keeps the RunState change below from sending a STANDBY
                    // command; it is restored afterwards.
                    b.isSend = false;
                    // Values 0 and anything above 2 give RunState false, while 1, 2 and negative
                    // values give true. Only 2 sets IsBanRunState, so RunNum 2 yields RunState
                    // true and IsBanRunState true.
                    if(val>2) b.RunState =false;
                    else b.RunState = (val == 0) ? false : true;
                    b.IsBanRunState = val == 2;
                    b.isSend = true;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Byte-backed index enums where input is 0 and the outputs follow.
        /// </summary>
        public enum Ch1To2Nums:byte
        {
            input = 0,
            out_H = 1,
            out_L = 2
        }

        public enum Ch1To3Nums:byte
        {
            input = 0,
            out_H = 1,
            out_A = 2,
            out_L = 3
        }

        private static void BytePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            byte val = (byte)e.NewValue;
            switch (e.Property.Name)
            {
                case "MonoMode":
                    // Every MonoMode change is sent at once without requesting a response, passing
                    // in_out_flag.nothing, 0 and the new byte value.
                    UDP.SendStruct(Struct_test.Gongneng.MONO_AND_AUDIT_MODE, (byte)Struct_test.Responsed.NOT_Response, Struct_test.in_out_flag.nothing, 0, val);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// A per-instance gate read by BoolPropertyChanged. It stays true except while
        /// intPropertyChanged applies RunNum.
        /// </summary>
        private bool isSend = true;

    }
}
