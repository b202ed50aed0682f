/*
 * A WPF user control for picking an audio input among analog, Dante, AES3 and an automatic mode.
 * It holds a delay, a gain and a threshold per source, plus a two- or three-slot priority order
 * used by the automatic mode. All state lives in dependency properties: Binding ties the numeric
 * boxes to them two-way, and getBorder_type highlights the border that matches SignalType. On
 * Loaded the control disables panels according to Basic1.LineMode, repairs colliding priorities
 * and applies limits gated by Uesr checks. Only then does it build the priority view, which reads
 * those enable states. Priority buttons reorder the three AutoPriority values and raise the
 * bubbling AutoPriorityChange event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using 上位机控制程序1.Page;
using static 上位机控制程序1.QuanJu;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// SoundSoure_All1.xaml 的交互逻辑
    /// </summary>
    public partial class SoundSoure_All1 : UserControl
    {
        //0:analog  1:dante 2:aes3  3:auto
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register("SignalType", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(1));
        /// <summary>
        /// Default 1; getBorder_type thickens only the border whose index equals this value, so a
        /// value outside 0–3 highlights none.
        /// </summary>
        public int SignalType
        {
            get { return (int)GetValue(SignalTypeProperty); }
            set { SetValue(SignalTypeProperty, value); }
        }

        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register("AnalogType", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(0));
        public int AnalogType
        {
            get { return (int)GetValue(AnalogTypeProperty); }
            set { SetValue(AnalogTypeProperty, value); }
        }


        /// <summary>
        /// The three delays default to 2.0; sound_source_Loaded may raise the boxes' max to 10 or
        /// 200 but does not touch the stored values.
        /// </summary>
        public static readonly DependencyProperty Delay_AnaProperty = DependencyProperty.Register("Delay_Ana", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata(2.0));
        public double Delay_Ana
        {
            get { return (double)GetValue(Delay_AnaProperty); }
            set { SetValue(Delay_AnaProperty, value); }
        }

        public static readonly DependencyProperty Delay_DanteProperty = DependencyProperty.Register("Delay_Dante", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata(2.0));
        public double Delay_Dante
        {
            get { return (double)GetValue(Delay_DanteProperty); }
            set { SetValue(Delay_DanteProperty, value); }
        }

        public static readonly DependencyProperty Delay_AESProperty = DependencyProperty.Register("Delay_AES", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata(2.0));
        public double Delay_AES
        {
            get { return (double)GetValue(Delay_AESProperty); }
            set { SetValue(Delay_AESProperty, value); }
        }
        public static readonly DependencyProperty Gain_AnaProperty = DependencyProperty.Register("Gain_Ana", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata(1.0));
        public double Gain_Ana
        {
            get { return (double)GetValue(Gain_AnaProperty); }
            set { SetValue(Gain_AnaProperty, value); }
        }
        public static readonly DependencyProperty Gain_DanteProperty = DependencyProperty.Register("Gain_Dante", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata(1.0));
        public double Gain_Dante
        {
            get { return (double)GetValue(Gain_DanteProperty); }
            set { SetValue(Gain_DanteProperty, value); }
        }
        public static readonly DependencyProperty Gain_AESProperty = DependencyProperty.Register("Gain_AES", typeof(double), typeof(SoundSoure_All1), new PropertyMetadata(1.0));
        public double Gain_AES
        {
            get { return (double)GetValue(Gain_AESProperty); }
            set { SetValue(Gain_AESProperty, value); }
        }
        public SoundSoure_All1()
        {
            InitializeComponent();
            // Making the control its own DataContext lets XAML bindings without an explicit source
            // resolve against these dependency properties.
            this.DataContext = this;
        }
        /// <summary>
        /// Builds seven two-way bindings, each from a NumericBox number property to the control
        /// property with the same path name. They update on every change, so an edit in a box
        /// reaches the property at once. It runs from sound_source_Loaded, so the boxes are unbound
        /// until the first Loaded, and each later Loaded replaces them with identical bindings.
        /// </summary>
        public void Binding()
        {
            Binding binding = new Binding("Delay_Ana");
            binding.Source = this;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_Ana.SetBinding(NumericBox.numberProperty, binding);

            Binding binding2 = new Binding("Delay_Dante");
            binding2.Source = this;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_Dante.SetBinding(NumericBox.numberProperty, binding2);

            Binding binding3 = new Binding("Delay_AES");
            binding3.Source = this;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_delay_AES.SetBinding(NumericBox.numberProperty, binding3);

            Binding binding4 = new Binding("Gain_Ana");
            binding4.Source = this;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_Ana.SetBinding(NumericBox.numberProperty, binding4);

            Binding binding5 = new Binding("Gain_Dante");
            binding5.Source = this;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_Dante.SetBinding(NumericBox.numberProperty, binding5);

            Binding binding6 = new Binding("Gain_AES");
            binding6.Source = this;
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_gain_AES.SetBinding(NumericBox.numberProperty, binding6);

            Binding binding7 = new Binding("AutoThreshold");
            binding7.Source = this;
            binding7.Mode = BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            user_AutoThreshold.SetBinding(NumericBox.numberProperty, binding7);
        }
     
        private void sound_source_Loaded(object sender, RoutedEventArgs e)
        {
            // Captured before the switch: the defaults 2 and 1 differ, so the repairs below run
            // only when something had set the first two priorities equal.
            bool _BOOL_p = (AutoPriority1 == AutoPriority2);
            // A mode not listed disables nothing, leaving gd_2 and gd_3 enabled and therefore the
            // three-slot priority view. Mode 5 disables nothing but, on a collision, resets the
            // whole order to 2, 1, 0.
            switch (Basic1.LineMode)
            {
                case 0:
                case 3: gd_2.IsEnabled = false; gd_3.IsEnabled = false; gd_4.IsEnabled = false; break;
                case 1://Dante
                case 4:
                case 6:
                    gd_2.IsEnabled = false; if (_BOOL_p) AutoPriority1 = 2; break;
                case 2://AES
                    gd_3.IsEnabled = false; if (_BOOL_p) AutoPriority1 = 1; break;
                case 5://双协议输入
                    if (_BOOL_p)
                    {
                        AutoPriority1 = 2; AutoPriority2 = 1; AutoPriority3 = 0;
                    }
                    break;
            }

            Binding();
            getBorder_type();
            // The delay max is 10, or 200 when Uesr.IsFlow("G") is also true; the G check has no
            // effect unless one of these outer conditions holds.
            if (Uesr.IsFlow("D") || Uesr.IsFlow("E") || Uesr.ISVN(117))
            {
                double max = 10;
                if (Uesr.IsFlow("G")) max = 200;
                user_delay_Ana.max = max;
                user_delay_Dante.max = max;
                user_delay_AES.max = max;
                if (Uesr.ISVN(118))
                {
                    this.cb_Ana.Items.Clear();
                    // One entry per input; e.g. InputTDNum 4 gives Analog-1 to Analog-4, and zero
                    // or less leaves the list empty after Clear.
                    for (int i = 1; i <= Basic1.InputTDNum; i++)
                    {
                        this.cb_Ana.Items.Add("Analog-" + i);
                    }
                }
                else
                {
                    if (Uesr.IsFlow("E")) this.Ra_Analog.Content = "Analog";
                }
            }
            // Must follow the switch, because it chooses the two- or three-slot layout from the
            // gd_2 and gd_3 enable states set there.
            loadPriorityView();
        }
        private void loadPriorityView()
        {
            // Three slots exist only when gd_2 and gd_3 both stay enabled; otherwise the third
            // button is hidden and Priority_Click swaps just the first two.
            IsPriority3 = (gd_2.IsEnabled && gd_3.IsEnabled);
            if (!gd_4.IsEnabled) SP_Auto.Visibility = Visibility.Collapsed;
            if (!IsPriority3) bt_Priority3.Visibility = Visibility.Collapsed;

            if (IsPriority3)
            {
                // Gives the third slot whichever of 0, 1 and 2 the first two do not use:
                // priorities 2 and 0 give 1, 1 and 0 give 2, and 2 and 1 fall through to 0.
                int _Int = 0;
                if (AutoPriority1 != 1 && AutoPriority2 != 1) _Int = 1;
                else if (AutoPriority1 != 2 && AutoPriority2 != 2) _Int = 2;
                AutoPriority3 = _Int;
            }
            // Checking a radio button fires RB_Checked, which writes IsBackup back with the same
            // value it was read from.
            if (IsBackup)
                rb_1.IsChecked = true;
            else rb_2.IsChecked = true;
            InitPriorityView();
        }
        /// <summary>
        /// True shows the auto panel and relabels RB_Auto as Backup; false only collapses the panel
        /// and leaves the label as it was.
        /// </summary>
        public void setPriorityVisibility(bool b)
        {
            if (b)
            {
                SP_Auto.Visibility = Visibility.Visible;
                RB_Auto.Content = "Backup";
            }
            else SP_Auto.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Re-highlights the borders using SignalType as it stands when the radio change fires.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            getBorder_type();
        }


        //通道名
        public string Str_Analog { get { return Ra_Analog.Content.ToString(); } set { Ra_Analog.Content = "Analog-" + value; } }
        /// <summary>
        /// Like Str_Analog, the setter adds a prefix but the getter returns the whole label, so
        /// setting "3" and then reading gives "Dante-3".
        /// </summary>
        public string Str_Dante { get { return Ra_Dante.Content.ToString(); } set { Ra_Dante.Content = "Dante-" + value; } }
        public string Str_AES3 { get { return Ra_AES.Content.ToString(); } set { Ra_AES.Content = "AES3-" + value; } }


        //option1-3, whitch option select. option4 is Auto.
        private void getBorder_type()
        {
            // Brushes come from the second merged application dictionary, so the order of the
            // merged dictionaries matters; a missing key yields a null brush through the as cast.
            ResourceDictionary _ResourceDictionary = System.Windows.Application.Current.Resources.MergedDictionaries[1];
            for (int i = 0; i < 4; i++)
            {
                Border _border = null;
                switch (i)
                {
                    case 0: _border = border_Ana; break;
                    case 1: _border = border_Dante; break;
                    case 2: _border = border_AES; break;
                    case 3: _border = border_Auto; break;
                }
                // Example: SignalType 3 gives border_Auto a green border of thickness 3, and the
                // other three get the default brush at thickness 1.
                if (SignalType == i)
                {
                    _border.BorderBrush = _ResourceDictionary["Color_green"] as SolidColorBrush;
                    _border.BorderThickness = new Thickness(3);
                }
                else
                {
                    _border.BorderBrush = _ResourceDictionary["DefaultColor"] as SolidColorBrush;
                    _border.BorderThickness = new Thickness(1);
                }
            }
        }
        /// <summary>
        /// Reorders the priorities according to the button's name. Starting from (2,1,0) with three
        /// slots: bt_Priority1 gives (1,0,2), bt_Priority2 gives (2,0,1) and bt_Priority3 gives
        /// (0,2,1). With two slots, both visible buttons swap the first two.
        /// </summary>
        private void Priority_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;
            int _int = 0;
            switch (_Button.Name)
            {
                case "bt_Priority1":
                    _int = AutoPriority1;
                    AutoPriority1 = AutoPriority2;
                    if (IsPriority3)
                    {
                        AutoPriority2 = AutoPriority3; AutoPriority3 = _int;
                    }
                    else AutoPriority2 = _int;
                    break;
                case "bt_Priority2"://23,21,12
                    _int = AutoPriority2;
                    if (IsPriority3)
                    {
                        AutoPriority2 = AutoPriority3; AutoPriority3 = _int;
                    }
                    else { AutoPriority2 = AutoPriority1; AutoPriority1 = _int; }
                    break;
                case "bt_Priority3"://123;132
                    _int = AutoPriority3; AutoPriority3 = AutoPriority2; AutoPriority2 = AutoPriority1; AutoPriority1 = _int;
                    break;
            }
            InitPriorityView();
            // Only this handler raises AutoPriorityChange, so the priority repairs made while
            // loading send no event.
            RaiseBridgeChangeEvent(this);
        }

        /// <summary>
        /// The defaults 2, 1, 0 label the buttons AES3, Dante, Analog; when LineMode is 6, value 1
        /// also reads AES3. Every change refreshes the labels through the shared callback.
        /// </summary>
        public static readonly DependencyProperty AutoPriority1Property = DependencyProperty.Register("AutoPriority1", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(2, new PropertyChangedCallback(AutoPriorityPropertyChanged)));
        public int AutoPriority1
        {
            get { return (int)GetValue(AutoPriority1Property); }
            set { SetValue(AutoPriority1Property, value); }
        }

        public static readonly DependencyProperty AutoPriority2Property = DependencyProperty.Register("AutoPriority2", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(1, new PropertyChangedCallback(AutoPriorityPropertyChanged)));
        public int AutoPriority2
        {
            get { return (int)GetValue(AutoPriority2Property); }
            set { SetValue(AutoPriority2Property, value); }
        }

        public static readonly DependencyProperty AutoPriority3Property = DependencyProperty.Register("AutoPriority3", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(0, new PropertyChangedCallback(AutoPriorityPropertyChanged)));
        public int AutoPriority3
        {
            get { return (int)GetValue(AutoPriority3Property); }
            set { SetValue(AutoPriority3Property, value); }
        }

        /// <summary>
        /// IsBackup mirrors which of rb_1 and rb_2 is checked: loadPriorityView pushes it into the
        /// radio buttons and RB_Checked writes it back.
        /// </summary>
        public static readonly DependencyProperty IsBackupProperty = DependencyProperty.Register("IsBackup", typeof(bool), typeof(SoundSoure_All1), new PropertyMetadata(false));
        public bool IsBackup
        {
            get { return (bool)GetValue(IsBackupProperty); }
            set { SetValue(IsBackupProperty, value); }
        }

        /// <summary>
        /// Value 2 maps to AES3, 1 maps to Dante (or AES3 under LineMode 6), and 0 or any other
        /// number falls to Analog.
        /// </summary>
        private string getPriorityStr(int num)
        {
            switch (num)
            {
                case 1:
                    if (Basic1.LineMode == 6) return "AES3";
                    else return "Dante";
                case 2: return "AES3";
                default: return "Analog";
            }
        }
        private void InitPriorityView()
        {
            bt_Priority1.Content = getPriorityStr(AutoPriority1);
            bt_Priority2.Content = getPriorityStr(AutoPriority2);
            bt_Priority3.Content = getPriorityStr(AutoPriority3);
        }
        public static readonly DependencyProperty AutoThresholdProperty = DependencyProperty.Register("AutoThreshold", typeof(int), typeof(SoundSoure_All1), new PropertyMetadata(-80));
        public int AutoThreshold
        {
            get { return (int)GetValue(AutoThresholdProperty); }
            set { SetValue(AutoThresholdProperty, value); }
        }

        /// <summary>
        /// Set in loadPriorityView; until then it is true, so a Priority_Click before Loaded uses
        /// the three-slot rotation.
        /// </summary>
        private bool IsPriority3 = true;
        /// <summary>
        /// Shared callback of the three priority properties, so any actual change, whether from
        /// code, a binding or a click, refreshes all three button labels.
        /// </summary>
        private static void AutoPriorityPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SoundSoure_All1 _SoundSoure_All1 = obj as SoundSoure_All1;
            switch (e.Property.Name)
            {
                case "AutoPriority1":
                case "AutoPriority2":
                case "AutoPriority3":
                    _SoundSoure_All1.InitPriorityView();
                    break;
            }
        }
        /// <summary>
        /// The event bubbles, so parent elements can handle reorders from any instance; the
        /// argument given to RaiseBridgeChangeEvent becomes the event's Source.
        /// </summary>
        public static readonly RoutedEvent AutoPriorityChangeEvent = EventManager.RegisterRoutedEvent("AutoPriorityChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SoundSoure_All1));
        public event RoutedEventHandler AutoPriorityChange
        {
            add { AddHandler(AutoPriorityChangeEvent, value); }
            remove { RemoveHandler(AutoPriorityChangeEvent, value); }
        }
        private void RaiseBridgeChangeEvent(object Soure)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AutoPriorityChangeEvent, Soure);
            RaiseEvent(newEventArgs);
        }
        /// <summary>
        /// Only rb_1 means backup; any other sender, including rb_2, sets it false.
        /// </summary>
        private void RB_Checked(object sender, RoutedEventArgs e)
        {
            IsBackup = sender.Equals(rb_1);
        }

    }
}
