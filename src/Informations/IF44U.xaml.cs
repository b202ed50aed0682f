/*
 * Code-behind for a WPF user control with up to four Tongdao101_U output controls, CH1 to CH4,
 * laid out in grid_row1. On load, BindingData binds each control to the static QuanJu channel
 * objects for its index. TongDaoShow then trims columns and removes unused controls according to
 * quanju.Basic.OutTDNum. The QuanJu instance field serves as DataContext and as the source of
 * OutTDNum, while the channel data comes from static members.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.MyControls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Informations
{
    /// <summary>
    ///IF44U.xaml 的交互逻辑
    /// </summary>
    public partial class IF44U : UserControl
    {
        QuanJu quanju = new QuanJu();
        public IF44U()
        {
            InitializeComponent();
            this.DataContext = quanju;
        }
        #region 方法
        /// <summary>
        /// 显示通道
        /// </summary>
        public void TongDaoShow()
        {
            int num = quanju.Basic.OutTDNum;
            // The loop runs Count - num times and always removes index 0. For example, with 4
            // columns and num 2, i takes the values 3 and 2, so 2 columns are removed. If num is
            // at least Count, none are removed.
            for (int i = this.grid_row1.ColumnDefinitions.Count - 1; i >= num; i--)
                grid_row1.ColumnDefinitions.RemoveAt(0);
            if (num <= 3)
            {
                this.grid_row1.Children.Remove(this.CH4);
                this.grid_row1.Children.Remove(this.boder_CH3);
                grid_row1.MinWidth = 550; ;
            }
            if (num <= 2)
            {
                this.grid_row1.Children.Remove(this.CH3);
                this.grid_row1.Children.Remove(this.boder_CH2);
                grid_row1.MinWidth = 400;
            }
            // num 0 also passes the two ifs above, removing CH4, CH3 and two borders with MinWidth
            // 400, but it skips this branch.
            if (num == 1)
            {
                this.grid_row1.Children.Remove(this.CH2);
                this.grid_row1.Children.Remove(boder_CH1);
                grid_row1.MinWidth = 200;
                CH1.text = "";
            }
        }
        /// <summary>
        /// 绑定
        /// </summary>
        /// <param name="TdaoU"></param>
        /// <param name="outData"></param>
        /// <param name="indata"></param>
        void BindingData(Tongdao101_U TdaoU, Channels_out outData, Channels indata)
        {
            Binding value_Variable_Binding = null;
            if (Uesr.IsFlow("C"))
            {
                // In the "C" case, the gain is fixed at Max 0 and banSetVol is called before the
                // input-volume binding is attached.
                TdaoU.Max = 0;
                TdaoU.IsFixedGain = true;
                value_Variable_Binding = new Binding("VolumeInput");
                value_Variable_Binding.Source = indata;
                TdaoU.banSetVol();
            }
            else
            {
                value_Variable_Binding = new Binding("VolumeOut");
                value_Variable_Binding.Source = outData;
            }
            value_Variable_Binding.Mode = BindingMode.TwoWay;
            value_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Value writes reach the source only after 50 ms without a further change.
            value_Variable_Binding.Delay = 50;
            TdaoU.SetBinding(Tongdao101_U.ValueProperty, value_Variable_Binding);

            Binding isMute_Variable_Binding = new Binding("muteOut");
            isMute_Variable_Binding.Source = outData;
            isMute_Variable_Binding.Mode = BindingMode.TwoWay;
            isMute_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TdaoU.SetBinding(Tongdao101_U.isMuteProperty, isMute_Variable_Binding);
            
            Binding V_Variable_Binding = new Binding("CHV");
            V_Variable_Binding.Source = outData;
            V_Variable_Binding.Mode = BindingMode.OneWay;
            V_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TdaoU.SetBinding(Tongdao101_U.VProperty, V_Variable_Binding);
            Binding A_Variable_Binding = new Binding("CHA");
            A_Variable_Binding.Source = outData;
            A_Variable_Binding.Mode = BindingMode.OneWay;
            A_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TdaoU.SetBinding(Tongdao101_U.AProperty, A_Variable_Binding);
            Binding state_Variable_Binding = new Binding("Clip");
            state_Variable_Binding.Source = outData;
            state_Variable_Binding.Mode = BindingMode.OneWay;
            state_Variable_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            TdaoU.SetBinding(Tongdao101_U.StateProperty, state_Variable_Binding);

            // This is a one-time copy of RMS_max, not a binding.
            TdaoU.MaxV = outData.RMS_max;
        }
        #endregion
        #region 按钮
        #region 加载
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // All four controls are bound before TongDaoShow runs, so controls that it later
            // removes from the grid have already been bound.
            this.BindingData(CH1, QuanJu.CH_out1, QuanJu.CH1);
            this.BindingData(CH2, QuanJu.CH_out2, QuanJu.CH2);
            this.BindingData(CH3, QuanJu.CH_out3, QuanJu.CH3);
            this.BindingData(CH4, QuanJu.CH_out4, QuanJu.CH4);
            TongDaoShow();
        }
        #endregion
        #endregion
    }
}
