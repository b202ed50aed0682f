/*
 * Displays one editable setting (mute, volume or delay) for a Universal_ItemInfo item. Vol, Delay
 * and Mute are dependency properties that bind two-way to the item once the control loads. The two
 * NumericBox children bind two-way to Vol and Delay, so an edit travels from a box through the
 * control to the item. ClassId is bound one-way from the item, and its change callback picks which
 * single child stays visible. If there is no item when the control loads, the control hides and
 * only the box bindings are made.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// UniverasalControlItem.xaml 的交互逻辑
    /// </summary>
    /// Vol、Delay、Mute的改变会体现在ItemInfo中
    public partial class UniverasalControlItem : UserControl
    {
        /// <summary>
        /// 音量(0-100)
        /// </summary>
        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        /// <summary>
        /// 句延时
        /// </summary>
        public double Delay
        {
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        /// <summary>
        /// 静音
        /// </summary>
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        /// <summary>
        /// 绑定的项
        /// </summary>
        public Universal_ItemInfo ItemInfo
        {
            get { return (Universal_ItemInfo)GetValue(ItemInfoProperty); }
            set { SetValue(ItemInfoProperty, value); }
        }

        public int ClassId
        {
            get { return (int)GetValue(ClassIdProperty); }
            set { SetValue(ClassIdProperty, value); }
        }

        /// <summary>
        /// All five properties share MyPropertyChanged as their change callback, but only a ClassId
        /// change leads to any action there.
        /// </summary>
        public static readonly DependencyProperty VolProperty = DependencyProperty.Register(
            "Vol", typeof(double), typeof(UniverasalControlItem), new UIPropertyMetadata(0.0, MyPropertyChanged));

        public static readonly DependencyProperty DelayProperty = DependencyProperty.Register(
            "Delay", typeof(double), typeof(UniverasalControlItem), new UIPropertyMetadata(0.0, MyPropertyChanged));

        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register(
            "Mute", typeof(bool), typeof(UniverasalControlItem), new UIPropertyMetadata(false, MyPropertyChanged));

        public static readonly DependencyProperty ItemInfoProperty = DependencyProperty.Register(
            "ItemInfo", typeof(Universal_ItemInfo), typeof(UniverasalControlItem), new UIPropertyMetadata(null, MyPropertyChanged));

        public static readonly DependencyProperty ClassIdProperty = DependencyProperty.Register(
            "ClassId", typeof(int), typeof(UniverasalControlItem), new UIPropertyMetadata(0, MyPropertyChanged));

        /// <summary>
        /// 依赖属性值改变时调用
        /// </summary>
        /// <param name="e">表示依赖属性此时的状态信息,比如现在和以前的属性值,表达式,属性名称等.</param>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            //得到依赖属性所在的MemberName
            UniverasalControlItem UCI = obj as UniverasalControlItem;  //获得控件实力
            // Vol, ItemInfo, Delay and Mute changes pass through with no effect. A ClassId change
            // calls ClassIdChange; for example, the item's ClassId arriving as 2 through the
            // one-way binding leaves only the volume box shown.
            switch (e.Property.Name)    //判断是哪里更改了属性
            {
                case "Vol":         //检查属性修改
                    break;
                case "ItemInfo":  //自定义数据更改
                    break;
                case "ClassId":      //界面iD更改
                    UCI.ClassIdChange();
                    break;
                default:
                    break;
            }
        }

        public UniverasalControlItem()
        {
            InitializeComponent();

            //数字框使用上级指针
            cb_mute.DataContext = this;
        }

        /// <summary>
        /// controller加载完成后触发
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A null item leaves nothing to bind to, so BindingData, which dereferences ItemInfo,
            // runs only when an item is set.
            if (ItemInfo == null)//绑定的项为空的话则界面隐藏
                this.Visibility = Visibility.Hidden;
            else
            {
                BindingData();//数据绑定
            }

            // These box bindings are made whether or not an item exists. A number typed into
            // nb_vol updates Vol at once, and Vol passes it on to the item only if BindingData has
            // bound it.
            Binding bind_vol = new Binding("Vol") { Source = this };
            bind_vol.Mode = BindingMode.TwoWay;
            bind_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_vol.SetBinding(Page.NumericBox.numberProperty, bind_vol);

            Binding bind_delay = new Binding("Delay") { Source = this };
            bind_delay.Mode = BindingMode.TwoWay;
            bind_delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nb_delay.SetBinding(Page.NumericBox.numberProperty, bind_delay);
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void BindingData()
        {
            // The boxes' upper limits are copied from the item once here, so later changes to
            // maxVol or maxDelay do not reach the boxes.
            nb_vol.max = ItemInfo.maxVol;
            nb_delay.max = ItemInfo.maxDelay;
            // OneWay means the item decides which child is visible, and the control never writes
            // ClassId back.
            Binding bind_class_id = new Binding("ClassId") { Source = ItemInfo };
            bind_class_id.Mode = BindingMode.OneWay;
            bind_class_id.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(ClassIdProperty, bind_class_id);

            Binding bind_mute = new Binding("Mute") { Source = ItemInfo };
            bind_mute.Mode = BindingMode.TwoWay;
            // Binding.Delay waits 50 ms after the last change on the control before writing to the
            // item. A burst of rapid edits therefore reaches the item only as its final value.
            bind_mute.Delay = 50;
            bind_mute.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(MuteProperty, bind_mute);

            Binding bind_vol = new Binding("Vol") { Source = ItemInfo };
            bind_vol.Mode = BindingMode.TwoWay;
            bind_vol.Delay = 50;
            bind_vol.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(VolProperty, bind_vol);

            Binding bind_delay = new Binding("Delay") { Source = ItemInfo };
            bind_delay.Mode = BindingMode.TwoWay;
            bind_delay.Delay = 50;
            bind_delay.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DelayProperty, bind_delay);
        }

        /// <summary>
        /// 根据界面ID显示对应的控件
        /// </summary>
        private void ClassIdChange()
        {
            // The chained assignment on each line also sets the control's own Visibility, so the
            // control and all three children start hidden before the switch shows one.
            cb_mute.Visibility = this.Visibility = Visibility.Hidden;
            nb_vol.Visibility = this.Visibility = Visibility.Hidden;
            nb_delay.Visibility = this.Visibility = Visibility.Hidden;

            // 0 shows the mute box, 1 the delay box and 2 the volume box. Any other value leaves
            // the control and all three children hidden.
            switch (ClassId)
            {
                case 0:
                    cb_mute.Visibility = this.Visibility = Visibility.Visible;
                    break;
                case 1:
                    nb_delay.Visibility = this.Visibility = Visibility.Visible;
                    break;
                case 2:
                    nb_vol.Visibility = this.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
    }
}
