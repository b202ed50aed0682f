/*
 * A WPF user control for one EQ group that shows its name, volume, delay, mute, phase and a
 * shrunken preview of its EQ curve. Its delete, EQ-detail and list-set buttons raise bubbling
 * routed events. The constructor creates a PageItem and an EQGroup_Table, gives the table the page
 * item's SaveGroup, and hands the table to a Page_EQGroupItem. On Loaded it fills the page item,
 * builds the preview, and wires two layers of bindings: child controls bind to this control's
 * properties, and those properties bind to the table's fields. A change of State recolours and
 * pulses the name box, and a change of GroupID renames the page item header.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// DC_GroupItem.xaml 的交互逻辑
    /// </summary>
    public partial class DC_GroupItem : UserControl
    {
        /// <summary>
        /// Public and replaceable. SetBindingData binds to whichever table is held when Loaded
        /// fires, but Page_group keeps the table passed in the constructor.
        /// </summary>
        public EQGroup_Table EQG_Table;
        public PageItem PItem;
        public DC_GroupItem()
        {
            InitializeComponent();
            this.DataContext = this;
            PItem = new PageItem();
            EQG_Table = new EQGroup_Table();
            // PItem must already exist here, because its SaveGroup is read to fill the table's.
            EQG_Table.SaveGroup = PItem.SaveGroup;
            Page_group.setEQG_Table(EQG_Table);
        }
        /// <summary>
        /// Field initialisers run before the constructor body, so Page_group already exists when
        /// the constructor calls setEQG_Table on it.
        /// </summary>
        Designer_Page.Page_EQGroupItem Page_group=new Designer_Page.Page_EQGroupItem();
        public static readonly DependencyProperty IsAllowCloseProperty =
       DependencyProperty.Register("IsAllowClose", typeof(bool), typeof(DC_GroupItem),
       new UIPropertyMetadata(true));

        public bool IsAllowClose
        {
            set { SetValue(IsAllowCloseProperty, value); }
            get { return (bool)GetValue(IsAllowCloseProperty); }
        }
        public static readonly DependencyProperty VolProperty =
          DependencyProperty.Register("Vol", typeof(double), typeof(DC_GroupItem),
          new UIPropertyMetadata(0.0, MyPropertyChanged));

        public double Vol
        {
            set { SetValue(VolProperty, value); }
            get { return (double)GetValue(VolProperty); }
        }
        public static readonly DependencyProperty DelayProperty =
          DependencyProperty.Register("Delay", typeof(double), typeof(DC_GroupItem),
          new UIPropertyMetadata(0.0, MyPropertyChanged));

        public double Delay
        {
            set { SetValue(DelayProperty, value); }
            get { return (double)GetValue(DelayProperty); }
        }
        public static readonly DependencyProperty IsMuteProperty =
          DependencyProperty.Register("IsMute", typeof(bool), typeof(DC_GroupItem),
          new UIPropertyMetadata(false, MyPropertyChanged));

        public bool IsMute
        {
            set { SetValue(IsMuteProperty, value); }
            get { return (bool)GetValue(IsMuteProperty); }
        }
        public static readonly DependencyProperty PhaseProperty =
          DependencyProperty.Register("Phase", typeof(bool), typeof(DC_GroupItem),
          new UIPropertyMetadata(false, MyPropertyChanged));

        public bool Phase
        {
            set { SetValue(PhaseProperty, value); }
            get { return (bool)GetValue(PhaseProperty); }
        }


        public static readonly DependencyProperty IsEnabled_EQProperty =
         DependencyProperty.Register("IsEnabled_EQ", typeof(bool), typeof(DC_GroupItem),
         new PropertyMetadata(true));

        public bool IsEnabled_EQ
        {
            set { SetValue(IsEnabled_EQProperty, value); }
            get { return (bool)GetValue(IsEnabled_EQProperty); }
        }


        public static readonly DependencyProperty GroupNameProperty =
        DependencyProperty.Register("GroupName", typeof(string), typeof(DC_GroupItem),
        new UIPropertyMetadata("---", MyPropertyChanged));

        public string GroupName
        {
            set { SetValue(GroupNameProperty, value); }
            get { return (string)GetValue(GroupNameProperty); }
        }
        /// <summary>
        /// Defaults to 1, so the header reads "G1" until the table's Id is bound in.
        /// </summary>
        public static readonly DependencyProperty GroupIDProperty =
         DependencyProperty.Register("GroupID", typeof(int), typeof(DC_GroupItem),
         new UIPropertyMetadata(1, MyPropertyChanged));

        public int GroupID
        {
            set { SetValue(GroupIDProperty, value); }
            get { return (int)GetValue(GroupIDProperty); }
        }

        public static readonly DependencyProperty StateProperty =
      DependencyProperty.Register("State", typeof(int), typeof(DC_GroupItem),
      new UIPropertyMetadata(0, MyPropertyChanged));

        public int State
        {
            set { SetValue(StateProperty, value); }
            get { return (int)GetValue(StateProperty); }
        }
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var user = obj as DC_GroupItem;
            switch (e.Property.Name)
            {
                case "GroupID":
                    // For example, GroupID 3 sets the tab header to "G3".
                    user.PItem.Header = "G" + user.GroupID;
                    break;
                // These properties register the callback, but nothing happens here; their values
                // only travel through the bindings set up on Loaded.
                case "Vol":
                case "Delay":
                case "IsMute":
                case "Phase":
                    break;
                case "State":
                    user.setStateBg();
                    break;
            }
        }

        /// <summary>
        /// Bubbles up through ancestors, so a parent can attach one handler for all group items;
        /// the item itself is passed as the event source.
        /// </summary>
        public static readonly RoutedEvent DeleteClickEvent = EventManager.RegisterRoutedEvent(
                 "DeleteClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DC_GroupItem));
        // Make a CLR event, two of these
        public event RoutedEventHandler DeleteClick
        {
            add { AddHandler(DeleteClickEvent, value); }
            remove { RemoveHandler(DeleteClickEvent, value); }
        }
        // Now make the method that will call the routed event's add and remove methods
        void Raise_DeleteClickEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeleteClickEvent, Soure);
            this.RaiseEvent(args);
        }



        /// <summary>
        /// Bubbling event raised by the EQ button, with this item as source.
        /// </summary>
        public static readonly RoutedEvent EQDetailClickEvent = EventManager.RegisterRoutedEvent(
              "EQDetailClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DC_GroupItem));
        // Make a CLR event, two of these
        public event RoutedEventHandler EQDetailClick
        {
            add { AddHandler(EQDetailClickEvent, value); }
            remove { RemoveHandler(EQDetailClickEvent, value); }
        }
        // Now make the method that will call the routed event's add and remove methods
        void Raise_EQDetailClickEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(EQDetailClickEvent, Soure);
            this.RaiseEvent(args);
        }
        /// <summary>
        /// Bubbling event raised by the settings button, with this item as source.
        /// </summary>
        public static readonly RoutedEvent ListSetClickEvent = EventManager.RegisterRoutedEvent(
"ListSetClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DC_GroupItem));
        // Make a CLR event, two of these
        public event RoutedEventHandler ListSetClick
        {
            add { AddHandler(ListSetClickEvent, value); }
            remove { RemoveHandler(ListSetClickEvent, value); }
        }
        // Now make the method that will call the routed event's add and remove methods
        void Raise_ListSetClickEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(ListSetClickEvent, Soure);
            this.RaiseEvent(args);
        }
        /// <summary>
        /// The preview needs Page_group.EQP, and SetBindingData pulls the table's values into the
        /// properties that SetBinding has already linked to the child controls. When the table has
        /// IsNoDelay, the delay box is disabled and dimmed to half opacity. Loaded can fire again
        /// when the control re-enters the visual tree, and each time this rebuilds the frame, the
        /// preview and the bindings.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            PItem.Header = "G" + GroupID;
            PItem.Content = new Frame() { Content = Page_group };
            SetPreviewEQ();
            SetBinding();
            SetBindingData();
            delay_numB.IsEnabled = !EQG_Table.IsNoDelay;
            if (EQG_Table.IsNoDelay)
                delay_numB.Opacity = 0.5;
            else
                delay_numB.Opacity = 1;
        }

        private void SetPreviewEQ()
        {
            if (frame_eq != null)
            {
                Designer_Page.EQ_Page page_eq = new Designer_Page.EQ_Page();
                page_eq.SetEQData(EQG_Table.EQData);
                // The page is laid out at 580×290 and scaled by 0.138 through a LayoutTransform,
                // so it takes about 80×40 in the layout (580·0.138 ≈ 80, 290·0.138 ≈ 40).
                page_eq.Width = 580;
                page_eq.Height = 290;
                ScaleTransform scale = new ScaleTransform();
                scale.ScaleX = 0.138;
                scale.ScaleY = 0.138;
                page_eq.LayoutTransform = scale;
                page_eq.SetPreview(Page_group.EQP);
                frame_eq.Content = page_eq;
            }
        }

        /// <summary>
        /// Two-way, so edits in the numeric box and the name box write into Delay and GroupName,
        /// and SetBindingData then forwards those values to the table.
        /// </summary>
        private void SetBinding()
        {
            Binding b1 = new Binding();
            b1.Source = this;
            b1.Path = new PropertyPath("Delay");
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            delay_numB.SetBinding(Page.NumericBox.numberProperty, b1);
            Binding b2 = new Binding();
            b2.Source = this;
            b2.Path = new PropertyPath("GroupName");
            b2.Mode = BindingMode.TwoWay;
            b2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CTB_GroupName.SetBinding(MyControls1.ClickTextBox2.ValueStrProperty, b2);
        }
        private void SetBindingData()
        {
            // With no table, nothing is bound and the properties keep their defaults or direct
            // assignments.
            if (EQG_Table == null)
                return;
            Binding b1 = new Binding();
            b1.Source = EQG_Table;
            b1.Path = new PropertyPath("Id");
            b1.Mode = BindingMode.TwoWay;
            b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(GroupIDProperty, b1);

            Binding b3 = new Binding();
            b3.Source = EQG_Table;
            b3.Path = new PropertyPath("Name");
            b3.Mode = BindingMode.TwoWay;
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(GroupNameProperty, b3);

            Binding b4 = new Binding();
            b4.Source = EQG_Table;
            b4.Path = new PropertyPath("Delay");
            b4.Mode = BindingMode.TwoWay;
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // A binding's Delay holds back the target-to-source update until the value has been
            // still for 500 ms. Dragging or typing therefore sends one update to the table instead
            // of one per step.
            b4.Delay = 500;
            this.SetBinding(DelayProperty, b4);

            Binding b5 = new Binding();
            b5.Source = EQG_Table;
            b5.Path = new PropertyPath("Vol");
            b5.Mode = BindingMode.TwoWay;
            b5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b5.Delay = 500;
            this.SetBinding(VolProperty, b5);
            Binding b6 = new Binding();
            b6.Source = EQG_Table;
            b6.Path = new PropertyPath("Phase");
            b6.Mode = BindingMode.TwoWay;
            b6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(PhaseProperty, b6);
            Binding b7 = new Binding();
            b7.Source = EQG_Table;
            b7.Path = new PropertyPath("Mute");
            b7.Mode = BindingMode.TwoWay;
            b7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsMuteProperty, b7);
            Binding b8 = new Binding();
            b8.Source = EQG_Table;
            b8.Path = new PropertyPath("IsEnabled");
            b8.Mode = BindingMode.TwoWay;
            b8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsEnabled_EQProperty, b8);
            Binding b9 = new Binding();
            b9.Source = EQG_Table;
            b9.Path = new PropertyPath("State");
            // One-way: the table's state drives the background, and the control never writes it
            // back.
            b9.Mode = BindingMode.OneWay;
            b9.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(StateProperty, b9);
        }

        /// <summary>
        /// e.Delta / 120 is integer division, so one standard notch is one step and smaller deltas
        /// give zero. The step is 0.1 above −20 and 1 at or below it. For example, −5 plus one
        /// notch becomes −4.9, and −25 minus one notch becomes −26. The result is clamped to the
        /// slider range and rounded to one decimal. Marking the event handled keeps the wheel from
        /// scrolling a parent.
        /// </summary>
        private void slider_vol_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double val = 1;
            if (slider.Value > -20)
                val = 0.1;
            else
                val = 1;
            double xx = slider.Value+e.Delta / 120 * val;
            if (xx < slider.Minimum)
                xx = slider.Minimum;
            if (xx > slider.Maximum)
                xx = slider.Maximum;
            xx = Math.Round(xx, 1);
            slider.Value = xx;
            e.Handled = true;
        }

        /// <summary>
        /// This handler writes Vol, rounded to one decimal, only when the slider is above −20. At
        /// −20 or below it leaves Vol as it is and only coarsens the tick step to 1, matching the
        /// wheel step.
        /// </summary>
        private void slider_vol_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            if (slider.Value > -20)
            {
                Vol = Math.Round(slider.Value, 1);
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }

        }

        /// <summary>
        /// Handled stops the button's click from bubbling further; the delete request continues as
        /// this control's own routed event.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Raise_DeleteClickEvent(this);
            e.Handled = true;
        }

        private void bt_EQ_Click(object sender, RoutedEventArgs e)
        {
            Raise_EQDetailClickEvent(this);
            e.Handled = true;
        }

        private void Set_Click(object sender, RoutedEventArgs e)
        {
            Raise_ListSetClickEvent(this);
            e.Handled = true;
        }
        /// <summary>
        /// State 1 gives orange with the "warning" tooltip and state 2 gives red with "fault". Any
        /// other value gives the DefaultColor1 resource at 0.2 opacity and an empty tooltip.
        /// FindResource throws if a key is not found up the resource tree.
        /// </summary>
        private void setStateBg()
        {
            SolidColorBrush backgroud = new SolidColorBrush();
            switch (State)
            {
                case 1:
                    backgroud.Color = Colors.Orange;
                    CTB_GroupName.ToolTip = this.FindResource("warning");
                    break;
                case 2:
                    backgroud.Color = Colors.Red;
                    CTB_GroupName.ToolTip = this.FindResource("fault");
                    break;
                default:
                    backgroud.Color = (Color)this.FindResource("DefaultColor1");
                    backgroud.Opacity = 0.2;
                    CTB_GroupName.ToolTip = "";

                    break;
            }
            // A non-zero state pulses the brush opacity 1 → 0 → 1 each second forever. A fresh
            // brush is built on every call, so the previous animation is dropped along with the
            // old brush.
            if (State != 0)
            {
                DoubleAnimationUsingKeyFrames fade_in_out = new DoubleAnimationUsingKeyFrames();
                fade_in_out.Duration = new Duration(TimeSpan.FromSeconds(1.0));
                fade_in_out.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0))));
                fade_in_out.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                fade_in_out.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.0))));
                fade_in_out.RepeatBehavior = RepeatBehavior.Forever;
                backgroud.BeginAnimation(SolidColorBrush.OpacityProperty, fade_in_out);
            }
            CTB_GroupName.Background = backgroud;
        }
        /// <summary>
        /// With a table, the name goes to the table, and the two-way binding carries it back into
        /// GroupName once SetBindingData has run. EQG_Table is created in the constructor, so the
        /// else branch runs only if the field was later set to null.
        /// </summary>
        public void setGroupName(string name)
        {
            if (EQG_Table != null)
            {
                EQG_Table.Name = name;
            }
            else
            {
                GroupName = name;
            }
        }

        /// <summary>
        /// Like setGroupName. A table Id that flows back through the binding also renames the
        /// header via MyPropertyChanged.
        /// </summary>
        public void setGroupID(int id)
        {
            if (EQG_Table != null)
            {
                EQG_Table.Id = id;
            }
            else
            {
                GroupID = id;
            }
        }

    }
}
