/*
 * Defines a designer-canvas control for a basic group that shows a name, a volume slider, mute
 * state and a details button from its template. Volume and mute are mirrored into a
 * BasicGroup_Table shared with the control's own BasicGroup_Page. On Loaded it wires the template
 * parts once, builds a PageItem tab for a group without an id, binds GroupName two-way to the tab
 * Header and takes its id from the parent DesignerItem. ClearUnwantedData and LoadData detach,
 * restore or replace that tab link.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// bt_Detaills must be present whenever slider_value is found, because its Click is hooked
    /// directly in BasicGroupItem_Load.
    /// </summary>
    [TemplatePart(Name = "tb_GroupName", Type = typeof(TextBox))]
    [TemplatePart(Name = "bt_Detaills", Type = typeof(Button))]
    [TemplatePart(Name = "slider_value", Type = typeof(Slider))]

    public class BasicGroupItem : ContentControl, IsDisplayable,GroupItem_Page,GroupSerializedData
    {
        /// <summary>
        /// Defaults to "BasicGroup"; GroupNamePropertyChanged caps every new value at 13 bytes.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
           DependencyProperty.Register(
               "GroupName",
               typeof(string),
               typeof(BasicGroupItem),
               new PropertyMetadata("BasicGroup",
                   new PropertyChangedCallback(GroupNamePropertyChanged)));

           
        public static readonly DependencyProperty VolProperty =
            DependencyProperty.Register(
                "Vol",
                typeof(double),
                typeof(BasicGroupItem),
                new PropertyMetadata(1d, 
                    new PropertyChangedCallback(MyPropertyChanged)));


        public static readonly DependencyProperty MuteProperty =
            DependencyProperty.Register(
                "Mute",
                typeof(bool),
                typeof(BasicGroupItem),
                new PropertyMetadata(false, 
                    new PropertyChangedCallback(MyPropertyChanged)));


        public static readonly DependencyProperty isDisplayGroupProperty =
            DependencyProperty.Register(
                "isDisplayGroup",
                typeof(bool),
                typeof(BasicGroupItem),
                new PropertyMetadata(false, 
                    new PropertyChangedCallback(MyPropertyChanged)));

        public static readonly DependencyProperty group_GuidProperty =
            DependencyProperty.Register(
                "group_Guid",
                typeof(Guid),
                typeof(BasicGroupItem),
                new PropertyMetadata(Guid.Empty,
                    new PropertyChangedCallback(MyPropertyChanged)));


        private readonly int GroupType;

        public PageItem PItem;

        public BasicGroup_Page group_Bpage;

        /// <summary>
        /// The constructor replaces this instance with the group page's table, so the control and
        /// its page edit the same table.
        /// </summary>
        public BasicGroup_Table bg_Table = new BasicGroup_Table();

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree; this flag stops the
        /// slider and button handlers from being attached twice.
        /// </summary>
        private bool isAddEvent;

        private PageItem Spare_PItem;


        /// <summary>
        /// Bubbles from the control with bg_Table as the event source.
        /// </summary>
        public static readonly RoutedEvent Detaills_ClickEvent = 
            EventManager.RegisterRoutedEvent(
                 "Detaills_Click", 
                 RoutingStrategy.Bubble,
                 typeof(RoutedEventHandler),
                 typeof(BasicGroupItem));


        public static readonly RoutedEvent DisplayGroup_ChangeEvent =
            EventManager.RegisterRoutedEvent(
                 "DisplayGroup_Change",
                 RoutingStrategy.Bubble,
                 typeof(RoutedEventHandler),
                 typeof(BasicGroupItem));

        public BasicGroupItem()
        {
            Loaded += BasicGroupItem_Load;

            group_Bpage = new BasicGroup_Page();

            bg_Table = group_Bpage.bg_Table;

            PItem = new PageItem();

        }

        private void BasicGroupItem_Load(object sender, RoutedEventArgs e)
        {
            Slider Slider_value = this.Template.FindName("slider_value", this) as Slider;

            // While PItem is null (detached by ClearUnwantedData), nothing is wired here, but Vol
            // and Mute below are still refreshed.
            if (Slider_value != null && !isAddEvent && PItem!=null)
            {
                Slider_value.ValueChanged += slider_value_ValueChanged;
                Slider_value.MouseWheel += slider_MouseWheel;

                Button bt_Detaills = this.Template.FindName("bt_Detaills", this) as Button;

                bt_Detaills.Click += bt_Detaills_Click;

                isAddEvent = true;


                // An empty group_Guid means the control has no id yet, so a fresh Frame and tab
                // are built and linked for saving both ways.
                if (group_Guid == Guid.Empty)
                {
                    Frame frame = new Frame();
                    frame.Content = group_Bpage;
                 
                    PItem.Header = GroupName;
                    PItem.Content = frame;

                    group_Bpage.bg_Table.SaveGroup = PItem.SaveGroup;
                    PItem.SaveAction = group_Bpage.bg_Table.SaveAction;
                }

                
                // Two-way with a PropertyChanged trigger keeps tab Header and GroupName in step,
                // and a name trimmed by GroupNamePropertyChanged is written back to Header.
                Binding bd = new Binding("Header") { Source = PItem };

                bd.Mode = BindingMode.TwoWay;

                bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                this.SetBinding(GroupNameProperty, bd);


                // Setting group_Guid runs MyPropertyChanged, which copies the id into
                // PItem.SaveGroup.
                if (this.Parent is DesignerItem)
                    group_Guid = ((DesignerItem)this.Parent).ID;

            }

            // Runs on every load, outside the one-time block; a value that differs also goes back
            // to the table through MyPropertyChanged.
            this.Vol = bg_Table.Vol;
            this.Mute = bg_Table.Mute;

        }

        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            // Above -20 the value is rounded to one decimal, e.g. -5.37 becomes -5.4; setting
            // Value raises ValueChanged again, which then has nothing to round. At -20 and below
            // ticks are 1 apart.
            if (slider.Value > -20)
            {
                slider.Value = Math.Round(slider.Value, 1);

                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }

        }

        private void slider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;

            double step = 1d;

            if (slider.Value > -20)
            {
                step = 0.1;
            }
            else
            {
                step = 1;
            }

            // Delta is divided by 120 as an integer, so one notch (Delta 120) moves -10 to -9.9
            // and -25 to -24, while a Delta under 120 in size moves nothing.
            double value = slider.Value + e.Delta / 120 * step;

            if (value < slider.Minimum)
                value = slider.Minimum;
            if (value > slider.Maximum)
                value = slider.Maximum;

            slider.Value = value;
            // Marked handled so the wheel does not bubble on to a parent such as a scroll viewer.
            e.Handled = true;

        }
         
        public event RoutedEventHandler Detaills_Click
        {
            add { AddHandler(Detaills_ClickEvent, value); }
            remove { RemoveHandler(Detaills_ClickEvent, value); }
        }

        public event RoutedEventHandler DisplayGroup_Change
        {
            add { AddHandler(DisplayGroup_ChangeEvent, value); }
            remove { RemoveHandler(DisplayGroup_ChangeEvent, value); }
        }

        public void bt_Detaills_Click(object sender, RoutedEventArgs e)
        {
            RaiseDetaills_Click(bg_Table);
        }
        
        private void RaiseDetaills_Click(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(Detaills_ClickEvent, Soure);
            this.RaiseEvent(args);
        }



        private void RaiseDisplayGroup_ChangeEvent(object Soure)
        {
            RoutedEventArgs args = new RoutedEventArgs(DisplayGroup_ChangeEvent, Soure);
            this.RaiseEvent(args);
        }

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public double Vol
        {
            get { return (double)GetValue(VolProperty); }
            set { SetValue(VolProperty, value); }
        }

        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public bool isDisplayGroup
        {
            get { return (bool)GetValue(isDisplayGroupProperty); }
            set { SetValue(isDisplayGroupProperty, value); }
        }

        public Guid group_Guid
        {
            get { return (Guid)GetValue(group_GuidProperty); }
            set { SetValue(group_GuidProperty, value); }
        }

        public PageItem pageItem
        {
            get { return PItem; }
            set {
              if(value!=null)
                {
                    PItem = value;
                }            
            }
        }

        public int groupType
        {
            get { return GroupType; }
        }

        /// <summary>
        /// The control is disabled while the new value is pushed and enabled again afterwards.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            BasicGroupItem basicGroupItem = obj as BasicGroupItem;

            basicGroupItem.IsEnabled = false;

            switch (e.Property.Name)
            {
                case "Mute":

                    basicGroupItem.bg_Table.Mute = basicGroupItem.Mute;

                    break;

                case "Vol":
                    
                    // Narrowed to float for the table.
                    basicGroupItem.bg_Table.Vol = (float)basicGroupItem.Vol;
                    break;

                case "isDisplayGroup":

                    // Only raises DisplayGroup_Change with this control as source; the table is
                    // not touched.
                    basicGroupItem.RaiseDisplayGroup_ChangeEvent(basicGroupItem);

                    break;

                case "group_Guid":

                    // Keeps the saved group record's id equal to the control's; PItem must be set
                    // when group_Guid changes.
                    basicGroupItem.PItem.SaveGroup.group_Guid = basicGroupItem.group_Guid;

                    break;

            }
            basicGroupItem.IsEnabled = true;
        }


        private static void GroupNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            string name = (string)e.NewValue;

            if (name == null) return;

            // With a single-byte Encoding.Default, a 15-character name loses its last 2
            // characters; writing it back re-enters this callback, which then stops.
            byte[] NameToByte = System.Text.Encoding.Default.GetBytes(name);

            if (NameToByte.Length > 13)
            {
                do
                {
                    name = name.Remove(name.Length - 1);
                    NameToByte = System.Text.Encoding.Default.GetBytes(name);
                }
                while (NameToByte.Length > 13);

                obj.SetValue(GroupNameProperty, name);
            }

        }

        public void ClearUnwantedData(bool b)
        {
           // true moves PItem into Spare_PItem and clears it; false restores it if one was
           // stashed.
           if (b)
                {
                    Spare_PItem = PItem;

                    PItem = null;
                }
            else
            {
                if(Spare_PItem != null)
                PItem = Spare_PItem;

                Spare_PItem = null;
            }           
        }

        public void LoadData(PageItem pi)
        {

            // A tab is taken over only when its content is a Frame whose Tag is a BasicGroup_Page;
            // otherwise nothing changes.
            if (pi.Content is Frame)
            {
                Frame frame = pi.Content as Frame;

                if (frame.Tag is BasicGroup_Page)
                {
                    group_Bpage = frame.Tag as BasicGroup_Page;

                    bg_Table = group_Bpage.bg_Table;

                    PItem = pi;
                }

            }
        }

    }
}
