/*
 * Shows one EQ group as an item on the designer canvas: a small scaled preview of the curve and a
 * details button, backed by an EQGroup_Page and its EQGroup_Table. The constructor creates the
 * page and a PageItem. The Loaded handler then puts the page into the PageItem, binds GroupName to
 * the PageItem's Header, fills the preview and copies the parent DesignerItem's ID into
 * group_Guid. Property callbacks push changes back into the table and the PageItem's SaveGroup.
 * setPagePageItem and LoadData replace the constructed page and PageItem with existing ones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// The template must supply these named parts. Without bt_Detaills the Loaded wiring is
    /// skipped, and without frame_eq no preview is drawn.
    /// </summary>
    [TemplatePart(Name = "frame_eq", Type = typeof(Frame))]
    [TemplatePart(Name = "bt_Detaills", Type = typeof(Button))]
    public class EQGroupItem : ContentControl, IsDisplayable, GroupItem_Page,GroupSerializedData
    {
        #region - Public Fields -

        /// <summary>
        /// Defaults to "EQGroup"; GroupNamePropertyChanged trims longer values to at most 20 bytes.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(EQGroupItem), new PropertyMetadata("EQGroup", new PropertyChangedCallback(GroupNamePropertyChanged)));
        /// <summary>
        /// This property and the next two share MyPropertyChanged, which switches on the property
        /// name to update the table, raise DisplayGroup_Change or update the PageItem's SaveGroup.
        /// </summary>
        public static readonly DependencyProperty IsEnabled_EQProperty = DependencyProperty.Register("IsEnabled_EQ", typeof(bool), typeof(EQGroupItem), new PropertyMetadata(true, new PropertyChangedCallback(MyPropertyChanged)));
        public static readonly DependencyProperty isDisplayGroupProperty = DependencyProperty.Register("isDisplayGroup", typeof(bool), typeof(EQGroupItem), new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Guid.Empty means no DesignerItem ID has been taken yet; only in that case does the
        /// Loaded handler build a fresh Frame and PageItem setup.
        /// </summary>
        public static readonly DependencyProperty group_GuidProperty = DependencyProperty.Register("group_Guid", typeof(Guid), typeof(EQGroupItem), new PropertyMetadata(Guid.Empty, new PropertyChangedCallback(MyPropertyChanged)));

        /// <summary>
        /// setPagePageItem, LoadData and the pageItem setter can replace this, and
        /// ClearUnwantedData can set it to null.
        /// </summary>
        public PageItem PItem;
        /// <summary>
        /// Both events bubble. Detaills_Click carries EQG_Table as its source, and
        /// DisplayGroup_Change carries this control.
        /// </summary>
        public static readonly RoutedEvent Detaills_ClickEvent = EventManager.RegisterRoutedEvent("Detaills_Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EQGroupItem));
        public static readonly RoutedEvent DisplayGroup_ChangeEvent = EventManager.RegisterRoutedEvent("DisplayGroup_Change", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EQGroupItem));

        #endregion

        #region - Private Fields -

        /// <summary>
        /// WPF raises Loaded again when the control re-enters the visual tree. This flag stops a
        /// second Click handler and a rebuilt PageItem on those later loads.
        /// </summary>
        private bool isAddEvent;
        private readonly Int32 GroupType = 1;
        public EQGroup_Page group_EQpage;
        public EQGroup_Table EQG_Table;
        /// <summary>
        /// Holds PItem while ClearUnwantedData(true) has it cleared.
        /// </summary>
        private PageItem Spare_PItem;



        #endregion

        #region - Constructors -
        public EQGroupItem()
        {
            Loaded += new RoutedEventHandler(EQGroupItem_Load);  
           group_EQpage = new EQGroup_Page();
            // The item and the page share one table instance, so edits made on either side reach
            // the same data.
            EQG_Table = group_EQpage.EQG_Table;

            PItem = new PageItem();     
        }
        #endregion

        #region - Private Methods -
        private void EQGroupItem_Load(object sender, RoutedEventArgs e)
        {
            Button bt_Detaills = Template.FindName("bt_Detaills", this) as Button;

            // If the template is not applied yet, this block is skipped and tried again on the
            // next Loaded.
            if (!isAddEvent && PItem != null && bt_Detaills != null)
            {
                bt_Detaills.Click += new RoutedEventHandler(bt_Detaills_Click);

                // When group_Guid is already set, PItem keeps the content and save wiring it
                // already has, such as one given by setPagePageItem or LoadData.
                if (group_Guid.Equals(Guid.Empty))
                {
                    Frame frame = new Frame();

                    frame.Content = group_EQpage;
                    PItem.Header = GroupName;
                    PItem.Content = frame;
                    // The wiring runs both ways: the table writes into the PageItem's SaveGroup,
                    // and the PageItem calls the table's SaveAction.
                    group_EQpage.EQG_Table.SaveGroup = PItem.SaveGroup;
                    PItem.SaveAction = group_EQpage.EQG_Table.SaveAction;
                }

                // Uses TwoWay with PropertyChanged so the item's name and the PageItem header stay
                // in step whenever either one changes.
                Binding GroupName_Binding = new Binding("Header")
                {
                    Source = PItem,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                this.SetBinding(EQGroupItem.GroupNameProperty, GroupName_Binding);

                this.SetPreviewEQ(group_EQpage.EQP);
                isAddEvent = true;

                // Assigning the ID fires MyPropertyChanged, which copies it into PItem.SaveGroup.
                // This comes after the empty-ID check above, so this first load still gets the
                // fresh setup.
                if (Parent is DesignerItem)
                {
                    group_Guid = ((DesignerItem)Parent).ID;
                }
            }
            // Sits outside the one-time block, so the toggle is refreshed from the table on every
            // Loaded.
            if (EQG_Table != null)
            { 
                 this.IsEnabled_EQ = EQG_Table.IsEnabled;
            }
        }

        /// <summary>
        /// Takes the PageItem only when its Content is a Frame holding an EQGroup_Page. Any other
        /// input, including null, leaves the page, table and PItem unchanged.
        /// </summary>
        public void setPagePageItem(PageItem PI)
        {
            if (PI != null)
            {
                if(PI.Content is Frame)
                {
                    Frame frame = (PI.Content as Frame);
                    if(frame.Content is EQGroup_Page)
                    {
                        group_EQpage = frame.Content as EQGroup_Page;
                        EQG_Table = group_EQpage.EQG_Table;
                        PItem = PI;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a separate EQ_Page over the same EQData as a thumbnail. At 550 x 280 with a 0.25
        /// scale it lays out at about 137.5 x 70.
        /// </summary>
        private void SetPreviewEQ(EQ_Page EqPage)
        {
            Frame frame_eq = Template.FindName("frame_eq", this) as Frame;
            if (frame_eq != null)
            {
                EQ_Page eq_Page = new EQ_Page();
                eq_Page.SetEQData(this.EQG_Table.EQData);
                eq_Page.Width = 550;
                eq_Page.Height = 280;

                eq_Page.LayoutTransform = new System.Windows.Media.ScaleTransform()
                {
                    ScaleX = 0.25,
                    ScaleY = 0.25,
                };

                eq_Page.SetPreview(EqPage);
                frame_eq.Content = eq_Page;
            }
        }
        public void bt_Detaills_Click(object sender, RoutedEventArgs e)
        {
            RaiseDetaills_Click(EQG_Table);
        }

        #endregion

        #region - Public Properties -
        public string GroupName
        {
            get { return (string)this.GetValue(GroupNameProperty); }
            set { this.SetValue(GroupNameProperty, value); }
        }
        public bool IsEnabled_EQ
        {
            get { return (bool)this.GetValue(IsEnabled_EQProperty); }
            set { this.SetValue(IsEnabled_EQProperty, value); }
        }
        public bool isDisplayGroup
        {
            get { return (bool)this.GetValue(isDisplayGroupProperty); }
            set { this.SetValue(isDisplayGroupProperty, value); }
        }
        public Guid group_Guid
        {
            get { return (Guid)this.GetValue(group_GuidProperty); }
            set { this.SetValue(group_GuidProperty, value); }
        }

        /// <summary>
        /// A null assignment is ignored, so PItem keeps its previous value.
        /// </summary>
        public PageItem pageItem { get => PItem; set { if (value != null) PItem = value; } }

        public Int32 groupType { get => GroupType; }
        #endregion

        #region - Private Methods -
        /// <summary>
        /// IsEnabled drops to false during the update and is set to true afterward, so the control
        /// always ends up enabled. The switch needs EQG_Table and PItem to be non-null.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            EQGroupItem eqGroupItem = obj as EQGroupItem;
            eqGroupItem.IsEnabled = false;

            switch (e.Property.Name)
            {
                case "IsEnabled_EQ":
                    eqGroupItem.EQG_Table.IsEnabled = eqGroupItem.IsEnabled_EQ;
                    break;
                case "isDisplayGroup":
                    eqGroupItem.RaiseDisplayGroup_ChangeEvent(eqGroupItem);
                    break;
                case "group_Guid":
                    eqGroupItem.PItem.SaveGroup.group_Guid = eqGroupItem.group_Guid;
                    break;
            }
            eqGroupItem.IsEnabled = true;
        }

        /// <summary>
        /// Encoding.Default can use more than one byte per character, so characters are removed
        /// from the end one at a time until the name fits in 20 bytes. For example, 25 ASCII
        /// letters (25 bytes) lose 5 and end at 20. Setting the trimmed value re-enters this
        /// callback, which then passes without change.
        /// </summary>
        private static void GroupNamePropertyChanged(DependencyObject obj,DependencyPropertyChangedEventArgs e)
        {
            String Name = (String)e.NewValue;
            if(Name == null)
            {
                return;
            }
            byte[] bArr = System.Text.Encoding.Default.GetBytes(Name);

            if(bArr.Length >20)
            {
                do
                {
                    Name = Name.Remove(Name.Length - 1);
                    bArr = System.Text.Encoding.Default.GetBytes(Name);
                } while (bArr.Length > 20);
                obj.SetValue(EQGroupItem.GroupNameProperty, Name);
            }
           
        } 
        #endregion

        #region - Public Events -
        public event RoutedEventHandler Detaills_Click
        {
            add { AddHandler(Detaills_ClickEvent, value); }
            remove { RemoveHandler(Detaills_ClickEvent, value); }
        }
        private void RaiseDetaills_Click(Object Soure)
        {
            RoutedEventArgs newEventargs = new RoutedEventArgs(Detaills_ClickEvent, Soure);
            RaiseEvent(newEventargs);
        }
        public event RoutedEventHandler DisplayGroup_Change
        {
            add { AddHandler(DisplayGroup_ChangeEvent, value); }
            remove { RemoveHandler(DisplayGroup_ChangeEvent, value); }
        }
        private void RaiseDisplayGroup_ChangeEvent(Object Soure)
        {
            RoutedEventArgs newEventargs = new RoutedEventArgs(DisplayGroup_ChangeEvent, Soure);
            RaiseEvent(newEventargs);
        }
        #endregion

        /// <summary>
        /// 清除PItem。
        /// </summary>
        public void ClearUnwantedData(Boolean b)
        {
            // true moves PItem into Spare_PItem and clears it. false restores PItem if one was
            // stored, then empties Spare_PItem. A false call with nothing stored leaves PItem as
            // it is.
            if(b)
            {
                Spare_PItem = this.PItem;
                this.PItem = null;
            }
            else
            {
                if(Spare_PItem != null)
                {
                    this.PItem = Spare_PItem;
                }
                Spare_PItem = null;
                
            }
           
        }

        /// <summary>
        /// Works like setPagePageItem but looks for the EQGroup_Page in the Frame's Tag rather than
        /// its Content. pi must not be null.
        /// </summary>
        public void LoadData(PageItem pi)
        {
            if (pi.Content is Frame)
            {
                Frame frame = pi.Content as Frame;
                if (frame.Tag is EQGroup_Page)
                { 
                    group_EQpage = frame.Tag as EQGroup_Page;
                    EQG_Table = group_EQpage.EQG_Table;
                    PItem = pi;
                }
            }
        }
    }
}
