/*
 * Window that edits the input-source settings of up to four channels at once. The constructor
 * hides rows beyond QuanJu.Basic1.InputTDNum and shrinks the window to fit. Window_Loaded binds
 * each of the four SoundSoure_All1 rows two-way to ch1 to ch4 of the window's own QuanJu instance.
 * showSouceNum fills in the row labels and then opens the window modally. Soure_AutoPriorityChange
 * refreshes a channel's IsBackup value after its priority changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Variable;
namespace 上位机控制程序1.MyWindows1
{
    /// <summary>
    /// AllSignalWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AllSignalWindow : Window
    {
        /// <summary>
        /// A new QuanJu for each window serves as both the DataContext and the source of every
        /// binding made in BindingUser.
        /// </summary>
        QuanJu quan = new QuanJu();
        public AllSignalWindow()
        {           
            InitializeComponent();
            setTongDao();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.DataContext = quan;
        }
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Builds each path as text from chNum, e.g. chNum 2 gives "ch2.Gain_Ana", and binds the
        /// row's dependency property two-way so an edit on either side updates the other.
        /// </summary>
        public void BindingUser(MyControls1.SoundSoure_All1 ss,int chNum)
        {
            Binding binding = new Binding("ch"+chNum+".SignalType");
            binding.Source = quan;
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The 50 ms Delay holds back the write to the source until the value has stayed
            // unchanged that long, so rapid edits do not push every intermediate value.
            binding.Delay = 50;
            ss.SetBinding(SoundSoure_All1.SignalTypeProperty, binding);

            Binding binding1 = new Binding("ch" + chNum + ".Delay_Ana");
            binding1.Source = quan;
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Delay = 50;
            ss.SetBinding(SoundSoure_All1.Delay_AnaProperty, binding1);

            Binding binding2 = new Binding("ch" + chNum + ".Delay_Dig");
            binding2.Source = quan;
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Delay = 50;
            // The Delay_Dig source is bound to the control's Dante delay property; Gain_Dig below
            // likewise goes to Gain_Dante.
            ss.SetBinding(SoundSoure_All1.Delay_DanteProperty, binding2);

            Binding binding3 = new Binding("ch" + chNum + ".Delay_AES");
            binding3.Source = quan;
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            ss.SetBinding(SoundSoure_All1.Delay_AESProperty, binding3);

            Binding binding4 = new Binding("ch" + chNum + ".Gain_Ana");
            binding4.Source = quan;
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding4.Delay = 50;
            ss.SetBinding(SoundSoure_All1.Gain_AnaProperty, binding4);

            Binding binding5 = new Binding("ch" + chNum + ".Gain_Dig");
            binding5.Source = quan;
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Delay = 50;
            ss.SetBinding(SoundSoure_All1.Gain_DanteProperty, binding5);

            Binding binding6 = new Binding("ch" + chNum + ".Gain_AES");
            binding6.Source = quan;
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding6.Delay = 50;
            ss.SetBinding(SoundSoure_All1.Gain_AESProperty, binding6);
            
            Binding binding7 = new Binding("ch" + chNum + ".AnalogType");
            binding7.Source = quan;
            binding7.Mode = BindingMode.TwoWay;
            binding7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding7.Delay = 50;
            ss.SetBinding(SoundSoure_All1.AnalogTypeProperty, binding7);

            Binding binding8 = new Binding("ch" + chNum + ".IsBackup");
            binding8.Source = quan;
            binding8.Mode = BindingMode.TwoWay;
            binding8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // IsBackup and the two AutoPriority bindings have no delay, so these switches reach
            // the source at once.
            ss.SetBinding(SoundSoure_All1.IsBackupProperty, binding8);

            Binding binding9 = new Binding("ch" + chNum + ".AutoPriority1");
            binding9.Source = quan;
            binding9.Mode = BindingMode.TwoWay;
            binding9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ss.SetBinding(SoundSoure_All1.AutoPriority1Property, binding9);

            Binding bindinga = new Binding("ch" + chNum + ".AutoPriority2");
            bindinga.Source = quan;
            bindinga.Mode = BindingMode.TwoWay;
            bindinga.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ss.SetBinding(SoundSoure_All1.AutoPriority2Property, bindinga);

            Binding bindingb = new Binding("ch" + chNum + ".AutoThreshold");
            bindingb.Source = quan;
            bindingb.Mode = BindingMode.TwoWay;
            bindingb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bindingb.Delay = 50;
            ss.SetBinding(SoundSoure_All1.AutoThresholdProperty, bindingb);
            // The priority controls are shown only when both Uesr checks pass; otherwise they are
            // hidden on every row.
            if (Uesr.IsFlow("B") && Uesr.ISVN(0x76))//主备
            {
                ss.setPriorityVisibility(true);
            }
            else
            {
                ss.setPriorityVisibility(false);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are made on Loaded, after the constructor has hidden unused rows; hidden
            // rows are bound as well.
            BindingUser(this.user_soure1, 1);
            BindingUser(this.user_soure2, 2);
            BindingUser(this.user_soure3, 3);
            BindingUser(this.user_soure4, 4);

            setRF_lable();
        }
        private void setTongDao()
        {
            int tdNum = QuanJu.Basic1.InputTDNum;
            // The checks cascade, so the last one that matches sets the size: InputTDNum 2 first
            // sets 430/380, then 310/260, and stops there; 1 or less ends at 190/140; 4 or more
            // keeps the size from the XAML.
            if (tdNum < 4)
            {
                this.user_soure4.Visibility = Visibility.Collapsed;
                this.Height = 430;
                this.svs.Height = 380;
            }
            if (tdNum < 3)
            {
                this.user_soure3.Visibility = Visibility.Collapsed;
                this.Height = 310;
                this.svs.Height = 260;
            }
            if (tdNum < 2)
            {
                this.user_soure2.Visibility = Visibility.Collapsed;
                this.Height = 190;
                this.svs.Height = 140;
            }
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        public void showSouceNum()
        {
            user_soure1.Str_Dante = "1";
            user_soure2.Str_Dante = "2";
            user_soure3.Str_Dante = "3";
            user_soure4.Str_Dante = "4";
            user_soure1.Str_AES3 = "1";
            user_soure2.Str_AES3 = "2";
            // Otherwise rows 3 and 4 show AES labels 1 and 2 again.
            if(QuanJu.Basic1.LineMode == 6)//madi 显示AESch3和 AESch4
            {
                user_soure3.Str_AES3 = "3";
                user_soure4.Str_AES3 = "4";
            }
            else
            {
                user_soure3.Str_AES3 = "1";
                user_soure4.Str_AES3 = "2";
            }
            // The analog labels are set only when this check fails; otherwise they keep whatever
            // they held before.
            if(!Uesr.ISVN(0x76))
            {
                user_soure1.Str_Analog = "1";
                user_soure2.Str_Analog = "2";
                user_soure3.Str_Analog = "3";
                user_soure4.Str_Analog = "4";
            }
            // ShowDialog blocks until the window closes, so the labels must be set before it.
            this.ShowDialog();
        }
        public void setRF_lable()
        {
            // Only the RF variant renames the title; SetResourceReference makes it follow later
            // changes to the "input" resource.
            if (!Uesr.IsRF_Software()) return;
            la_title.SetResourceReference(Label.ContentProperty, "input");
        }
        private void Soure_AutoPriorityChange(object sender, RoutedEventArgs e)
        {
            SoundSoure_All1 ss = sender as SoundSoure_All1;
            // Rows are told apart by their XAML names; a sender with any other name changes
            // nothing, and the refresh targets IsBackup on the matching channel.
            switch(ss.Name)
            {
                case "user_soure1":
                    Clipboard.refrashDependencyProperty(quan.ch1, Channels.IsBackupProperty);
                    break;
                case "user_soure2":
                    Clipboard.refrashDependencyProperty(quan.ch2, Channels.IsBackupProperty);
                    break;
                case "user_soure3":
                    Clipboard.refrashDependencyProperty(quan.ch3, Channels.IsBackupProperty);
                    break;
                case "user_soure4":
                    Clipboard.refrashDependencyProperty(quan.ch4, Channels.IsBackupProperty);
                    break;
            }
        }
    }
}
