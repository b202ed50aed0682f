/*
 * Window that edits a Limiter_Fre object through the User_L shaping control. When loaded, it binds
 * the object's Hz, Gain, Q, Type and IsUse properties for two segments, Duan1 and Duan2, two-way
 * to the matching dependency properties of Limiter_Fre_Shaping. Edits in the control therefore
 * write straight back to the object, and changes on the object update the control. Closing the
 * window only closes it, so any edits already written to the object stay there.
 */
using static 上位机控制程序1.QuanJu;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Limiter_FreWindow.xaml 的交互逻辑
    /// </summary>
    public partial class Limiter_FreWindow : Window
    {
        /// <summary>
        /// Object supplied by the caller and used as the Source of every binding; it may be null,
        /// in which case no bindings are made.
        /// </summary>
        private Limiter_Fre LF;
        public Limiter_FreWindow(Limiter_Fre lf)
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            LF = lf;
        }

        #region 确定退出

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #region 数据绑定及刷新


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadBinding();
        }






        private void LoadBinding()
        {
            // With no Limiter_Fre, the control keeps whatever values it was given in XAML.
            if (LF == null)
                return;

            // Each of the ten bindings follows this pattern: the source property is named by a
            // string, so a misspelt name fails silently at run time instead of at compile time.
            Binding b_Hz_Line1 = new Binding("Hz_Duan1") { Source = LF };
            b_Hz_Line1.Mode = BindingMode.TwoWay;
            b_Hz_Line1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay holds back the write to the source until 50 ms after the last change in the
            // control, so a rapid drag pushes fewer updates into Limiter_Fre.
            b_Hz_Line1.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Hz_Line1Property, b_Hz_Line1);

            Binding b_Gain_Line1 = new Binding("Gain_Duan1") { Source = LF };
            b_Gain_Line1.Mode = BindingMode.TwoWay;
            b_Gain_Line1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Gain_Line1.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Gain_Line1Property, b_Gain_Line1);

            Binding b_Q_Line1 = new Binding("Q_Duan1") { Source = LF };
            b_Q_Line1.Mode = BindingMode.TwoWay;
            b_Q_Line1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Q_Line1.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Q_Line1Property, b_Q_Line1);

            Binding b_Type_Line1 = new Binding("Type_Duan1") { Source = LF };
            b_Type_Line1.Mode = BindingMode.TwoWay;
            b_Type_Line1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Type_Line1.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Type_Line1Property, b_Type_Line1);

            // The target property on the control is spelled Isuse_Line1Property, while the source
            // property is IsUse_Duan1.
            Binding b_IsUse_Line1 = new Binding("IsUse_Duan1") { Source = LF };
            b_IsUse_Line1.Mode = BindingMode.TwoWay;
            b_IsUse_Line1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_IsUse_Line1.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Isuse_Line1Property, b_IsUse_Line1);


            // The second segment repeats the same five bindings against the Duan2 properties and
            // the Line2 dependency properties.
            Binding b_Hz_Line2 = new Binding("Hz_Duan2") { Source = LF };
            b_Hz_Line2.Mode = BindingMode.TwoWay;
            b_Hz_Line2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Hz_Line2.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Hz_Line2Property, b_Hz_Line2);

            Binding b_Gain_Line2 = new Binding("Gain_Duan2") { Source = LF };
            b_Gain_Line2.Mode = BindingMode.TwoWay;
            b_Gain_Line2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Gain_Line2.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Gain_Line2Property, b_Gain_Line2);

            Binding b_Q_Line2 = new Binding("Q_Duan2") { Source = LF };
            b_Q_Line2.Mode = BindingMode.TwoWay;
            b_Q_Line2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Q_Line2.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Q_Line2Property, b_Q_Line2);

            Binding b_Type_Line2 = new Binding("Type_Duan2") { Source = LF };
            b_Type_Line2.Mode = BindingMode.TwoWay;
            b_Type_Line2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_Type_Line2.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Type_Line2Property, b_Type_Line2);

            Binding b_IsUse_Line2 = new Binding("IsUse_Duan2") { Source = LF };
            b_IsUse_Line2.Mode = BindingMode.TwoWay;
            b_IsUse_Line2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b_IsUse_Line2.Delay = 50;
            User_L.SetBinding(MyControls.Limiter_Fre_Shaping.Isuse_Line2Property, b_IsUse_Line2);
        }

        #endregion
    }
}
