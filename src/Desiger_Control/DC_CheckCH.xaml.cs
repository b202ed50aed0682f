/*
 * Builds one checkbox per channel in CHInfos; each box is bound both ways to that entry's IsCheck
 * and is enabled only while its IsNotGrouped is true. Assigning CHInfos rebuilds the boxes through
 * the change callback. Changing the list's contents in place raises no callback, since only
 * assigning a different value does.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_CheckCH.xaml 的交互逻辑
    /// </summary>
    public partial class DC_CheckCH : UserControl
    {

        public static readonly DependencyProperty CHInfosProperty =
            DependencyProperty.Register("CHInfos", typeof(List<Group_Info>), typeof(DC_CheckCH), new UIPropertyMetadata(null, new PropertyChangedCallback(MyPropertyChanged)));

        public DC_CheckCH()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化 通道信息
        /// </summary>
        public void InitCHInfos()
        {
            // A null list, or one with more than eight entries, leaves the existing boxes as they
            // are, because the return comes before Clear.
            if (CHInfos == null || CHInfos.Count > 8)
                return;
            SP_CHs.Children.Clear();
            for (int i = 0; i < CHInfos.Count; i++)
            {
                CheckBox ck = new CheckBox();
                // Channel numbers are zero-based, so CH 0 is labelled 1.
                ck.Content = (CHInfos[i].SGInfo.CH + 1).ToString();
                ck.Style =(Style)FindResource("CKStyle_CHItem");
                ck.FontSize= 13;
                ck.Margin= new Thickness(2, 0, 0, 0);
                //IsCheck 参数
                Binding CHInfo_IsCheck = new Binding("IsCheck");
                CHInfo_IsCheck.Source = CHInfos[i];
                CHInfo_IsCheck.Mode = BindingMode.TwoWay;
                CHInfo_IsCheck.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, CHInfo_IsCheck);
                //IsEnabled 参数
                Binding CHInfo_NG = new Binding("IsNotGrouped");
                CHInfo_NG.Source = CHInfos[i];
                CHInfo_NG.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // No mode is set, and IsEnabled does not bind two ways by default, so this binding
                // only reads IsNotGrouped.
                ck.SetBinding(CheckBox.IsEnabledProperty, CHInfo_NG);
                //添加控件
                SP_CHs.Children.Add(ck);
            }
        }

        /// <summary>
        /// 分组信息
        /// </summary>
        public List<Group_Info> CHInfos
        {
            get { return (List<Group_Info>)GetValue(CHInfosProperty); }
            set { SetValue(CHInfosProperty, value); }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_CheckCH dcc = obj as DC_CheckCH;
            dcc.InitCHInfos();
        }
    }
}
