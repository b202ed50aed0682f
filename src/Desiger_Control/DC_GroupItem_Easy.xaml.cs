/*
 * Shows one group as a compact item with an editable name, a volume slider and a colored status
 * background, backed by an EQGroup_Table that the constructor creates and links to a PageItem. On
 * Loaded, the control's dependency properties are bound to the table's Id, Name, Vol, Mute and
 * State, so the table and the UI update each other. The change callback turns ID changes into the
 * page item's header and State changes into a blinking orange or red background. The slider
 * handlers step the volume finely above -20 and coarsely at or below it. The close and set click
 * handlers are re-raised as bubbling routed events.
 */
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_GroupItem_Easy.xaml 的交互逻辑
    /// </summary>
    public partial class DC_GroupItem_Easy : UserControl
    {
        /// <summary>
        /// Source object for every binding made in SetBindingData. The bindings capture whichever
        /// instance is here when Loaded fires, so assigning a different table later has no effect
        /// until the next Loaded.
        /// </summary>
        public Variable.EQGroup_Table EQG_Table;
        /// <summary>
        /// Its Header follows GroupID as "G" plus the number, and the constructor hands its
        /// SaveGroup to the table.
        /// </summary>
        public PageItem PItem;

        #region 数据绑定字段
        public static readonly DependencyProperty IsAllowCloseProperty =
DependencyProperty.Register("IsAllowClose", typeof(bool), typeof(DC_GroupItem_Easy), new UIPropertyMetadata(true));

        public static readonly DependencyProperty VolProperty =
           DependencyProperty.Register("Vol", typeof(double), typeof(DC_GroupItem_Easy), new UIPropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty IsMuteProperty =
           DependencyProperty.Register("IsMute", typeof(bool), typeof(DC_GroupItem_Easy), new UIPropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty GroupNameProperty =
           DependencyProperty.Register("GroupName", typeof(string), typeof(DC_GroupItem_Easy), new UIPropertyMetadata("---", new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty GroupIDProperty =
           DependencyProperty.Register("GroupID", typeof(int), typeof(DC_GroupItem_Easy), new UIPropertyMetadata(1, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// setStateBg reads 1 as orange, 2 as red, and any other value as the default background;
        /// fed one-way from the table.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
DependencyProperty.Register("State", typeof(int), typeof(DC_GroupItem_Easy), new UIPropertyMetadata(0, new PropertyChangedCallback(MyPropertyChanged)));

        #endregion

        public bool IsAllowClose { get { return (bool)GetValue(IsAllowCloseProperty); } set { SetValue(IsAllowCloseProperty, value); } }

        public double Vol { get { return (double)GetValue(VolProperty); }set { SetValue(VolProperty, value); } }
        public bool IsMute { get { return (bool)GetValue(IsMuteProperty);} set { SetValue(IsMuteProperty, value); } }
        public string GroupName { get { return (string)GetValue(GroupNameProperty); } set { SetValue(GroupNameProperty, value); } }
        public int GroupID { get { return (int)GetValue(GroupIDProperty); } set { SetValue(GroupIDProperty, value); } }
        public int State { get { return (int)GetValue(StateProperty); } set { SetValue(StateProperty, value); } }

        /// <summary>
        /// Shared callback that dispatches on the property name: a GroupID of 7 gives PItem the
        /// header "G7", and a State change repaints the name background. WPF calls it only when a
        /// value actually changes, so the header is not set while GroupID stays at its default of
        /// 1.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_GroupItem_Easy group = (obj as DC_GroupItem_Easy);
            switch (e.Property.Name)
            {
                case "GroupID":
                    group.PItem.Header = "G" + group.GroupID.ToString();
                    break;
                case "Vol":
                case "IsMute":
                    break;
                case "State":
                    group.setStateBg();
                    break;
            }
        }

        #region 路由事件_删除事件
        /// <summary>
        /// Bubbling, so any ancestor hosting several items can handle it; the item itself is passed
        /// as source so handlers can tell which one raised it.
        /// </summary>
        public static readonly RoutedEvent DeleteClickEvent =
        EventManager.RegisterRoutedEvent("DeleteClick", RoutingStrategy.Bubble,
        typeof(RoutedEventHandler), typeof(DC_GroupItem_Easy));

        public event RoutedEventHandler DeleteClick
        {
            add { AddHandler(DeleteClickEvent, value); }
            remove { RemoveHandler(DeleteClickEvent, value); }
        }

        private void Raise_DeleteClickEvent(object Soure)
        {
            RoutedEventArgs We = new RoutedEventArgs(DeleteClickEvent, Soure);
            RaiseEvent(We);
        }
        #endregion

        #region 路由事件_列表详情事件
        /// <summary>
        /// Same pattern as DeleteClick: a bubbling event with the item as its source.
        /// </summary>
        public static readonly RoutedEvent ListSetClickEvent =
        EventManager.RegisterRoutedEvent("ListSetClick", RoutingStrategy.Bubble,
        typeof(RoutedEventHandler), typeof(DC_GroupItem_Easy));

        public event RoutedEventHandler ListSetClick
        {
            add { AddHandler(ListSetClickEvent, value); }
            remove { RemoveHandler(ListSetClickEvent, value); }
        }

        private void Raise_ListSetClickEvent(object Soure)
        {
            RoutedEventArgs We = new RoutedEventArgs(ListSetClickEvent, Soure);
            RaiseEvent(We);
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// A wheel notch moves the slider by 0.1 while it is above -20 and by 1 at or below -20.
        /// The result is clamped to the slider's range.
        /// </summary>
        private void slider_vol_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider s = sender as Slider;
            double addvalue = 1;
            if (s.Value > -20)
                addvalue = 0.1;
            else
                addvalue = 1;
            // The cast binds to Delta before the division, so this is integer division: 120 gives
            // one step, -240 gives minus two, and anything under 120 in magnitude gives zero and
            // leaves the value unchanged. From -10, one notch up gives -9.9; from -20 it gives
            // -19.
            double value = (s.Value + (int)e.Delta / 120 * addvalue);

            if (value < s.Minimum) value = s.Minimum;
            if (value > s.Maximum) value = s.Maximum;
            // Rounding removes the floating-point drift that repeated 0.1 additions would build
            // up.
            value = Math.Round(value, 1);

            s.Value = value;
            // Marking it handled stops the wheel event from bubbling on to ancestors such as a
            // scrolling container.
            e.Handled = true;
        }


        /// <summary>
        /// Only values above -20 are copied into Vol, rounded to one decimal; at or below -20 the
        /// slider moves but Vol keeps its last value. Tick spacing is set to the same step the
        /// wheel uses in each range.
        /// </summary>
        private void slider_vol_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;

            if (s.Value > -20)
            {
                Vol = Math.Round(s.Value, 1);
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;
            }
            else
            {
                s.TickFrequency = 1;
                s.TickFrequency = 1;
            }
        }
        #endregion

        #region 初始化
        public DC_GroupItem_Easy()
        {
            InitializeComponent();

            // Makes XAML bindings without an explicit source resolve against this control's own
            // properties.
            this.DataContext = this;
            PItem = new PageItem();
            // Created here, so EQG_Table is non-null when Loaded binds it unless outside code
            // replaces it with null.
            EQG_Table = new Variable.EQGroup_Table();
            EQG_Table.SaveGroup = PItem.SaveGroup;
        }

        #region 绑定数据
        /// <summary>
        /// Binding waits for Loaded, when the named XAML parts exist. Loaded can fire again if the
        /// control re-enters the visual tree, and each run replaces the earlier bindings with ones
        /// to the current table.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetBinding();
            SetBindingData();
        }

        private void SetBinding()
        {
            //两者左右绑定
            Binding b1 = new Binding("GroupName")
            {
                Source = this,
            };
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The chain runs from the name box's ValueStr to GroupName, and from GroupName to the
            // table's Name. Both links are two-way, so typing in the box reaches the table.
            this.CTB_GroupName.SetBinding(MyControls1.ClickTextBox2.ValueStrProperty, b1);
        }

        private void SetBindingData()
        {
            // With no table, the properties keep their defaults or whatever was set directly.
            if (EQG_Table == null)
                return;

            //组ID
            Binding b2ID = new Binding("Id")
            {
                Source = EQG_Table,
            };
            b2ID.Mode = BindingMode.TwoWay;
            b2ID.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(GroupIDProperty, b2ID);

            //组名        
            Binding b2Name = new Binding("Name")
            {
                Source = EQG_Table,
               
            };
            b2Name.Mode = BindingMode.TwoWay;
            b2Name.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(GroupNameProperty, b2Name);

            //音量绑定
            Binding b3 = new Binding("Vol")
            {
                Source = EQG_Table,
            };
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Delay holds back the write to the table until Vol has stayed unchanged for 500 ms.
            // Dragging the slider therefore sends one update once it settles rather than one per
            // step, while values coming from the table arrive undelayed.
            b3.Delay = 500;
            this.SetBinding(VolProperty, b3);

            //静音绑定
            Binding b5 = new Binding("Mute")
            {
                Source = EQG_Table,
            };
            b5.Mode = BindingMode.TwoWay;
            b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsMuteProperty, b5);

            //State状态绑定
            Binding b6 = new Binding("State")
            {
                Source = EQG_Table,
            };
            // The table drives State and the control never writes it back; each change reaches
            // setStateBg through MyPropertyChanged.
            b6.Mode = BindingMode.OneWay;
            b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(StateProperty, b6);
        }
        #endregion

        #region 删除
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // The control's own DeleteClick replaces the inner click, which is then marked handled
            // so it does not bubble past this item.
            Raise_DeleteClickEvent(this);
            e.Handled = true;
        }
        #endregion

        #region 列表详情
        private void Set_Click(object sender, RoutedEventArgs e)
        {
            Raise_ListSetClickEvent(this);
            e.Handled = true;
        }
        #endregion

        #endregion

        #region 公共方法
        /// <summary>
        /// 设置前面板显示方式 
        /// </summary>
        private void setStateBg()
        {
            // A new brush is built on every call, so the previous brush and its animation are
            // dropped when Background is replaced.
            SolidColorBrush brush = new SolidColorBrush();
            switch (State)
            {
                case 1://橙色
                    brush.Color = Colors.Orange;
                    // FindResource throws if the key is not found anywhere in the resource lookup
                    // chain.
                    this.CTB_GroupName.ToolTip = this.FindResource("warning");
                    break;
                case 2://红色
                    brush.Color = Colors.Red;

                    this.CTB_GroupName.ToolTip = this.FindResource("fault");
                    break;
                default:
                    brush.Color = (Color)this.FindResource("DefaultColor1");
                    brush.Opacity = 0.2;

                    this.CTB_GroupName.ToolTip = "";
                    break;
            }
            // Any non-zero State blinks, including values other than 1 or 2, whose 0.2 default
            // opacity is overridden by the animation. Opacity runs from 1 to 0 over the first half
            // second, returns to 1 by one second, and repeats forever.
            if (State != 0)
            {
                DoubleAnimationUsingKeyFrames da = new DoubleAnimationUsingKeyFrames();
                da.Duration = new Duration(TimeSpan.FromSeconds(1));
                da.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
                da.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                da.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))));
                da.RepeatBehavior = RepeatBehavior.Forever;
                brush.BeginAnimation(Brush.OpacityProperty, da);
            }
            this.CTB_GroupName.Background = brush;
        }

        /// <summary>
        /// Going through the table lets the two-way Name binding carry the value back into
        /// GroupName and the name box; without a table, GroupName is set directly.
        /// </summary>
        public void setGroupName(String name)
        {
            if (EQG_Table != null)
                EQG_Table.Name = name;
            else
                GroupName = name;
        }

        /// <summary>
        /// Through the table, the Id binding updates GroupID, and MyPropertyChanged then rewrites
        /// PItem.Header.
        /// </summary>
        public void setGroupID(int id)
        {
            if (EQG_Table != null)
                EQG_Table.Id = id;
            else
                GroupID = id;
        }
        #endregion
    }
}
