/*
 * Displays one group table: setting the EQGTable dependency property binds a label to the table's
 * Name and fills a DataGrid with its groupData. That property is the only way data enters, and its
 * change callback redoes the binding for each different table assigned. A click handler opens an
 * expander and raises a bubbling ChangeClick event with this control as the source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// GroupItem_Info.xaml 的交互逻辑
    /// </summary>
    public partial class GroupItem_Info : UserControl
    {
        public static readonly DependencyProperty EQGTableProperty = DependencyProperty.Register(
           "EQGTable", typeof(EQGroup_Table), typeof(GroupItem_Info), new UIPropertyMetadata(null, new PropertyChangedCallback(EQGTablePropertyChanged)));
       

        public EQGroup_Table EQGTable
        {
            get { return (EQGroup_Table)GetValue(EQGTableProperty); }
            set { SetValue(EQGTableProperty, value); }
        }
        /// <summary>
        /// WPF runs this only when a different table is assigned; setting the same instance again
        /// does not rebind.
        /// </summary>
        private static void EQGTablePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            GroupItem_Info item = (obj as GroupItem_Info);
            item.BindingItemsSource();
        }

        public static readonly RoutedEvent ChangeClickEvent =
        EventManager.RegisterRoutedEvent("ChangeClick", RoutingStrategy.Bubble,
        typeof(RoutedEventHandler), typeof(GroupItem_Info));

        public event RoutedEventHandler ChangeClick
        {
            add { AddHandler(ChangeClickEvent, value); }
            remove { RemoveHandler(ChangeClickEvent, value); }
        }

        private void Raise_ChangeClickEvent(object Soure)
        {
            RoutedEventArgs We = new RoutedEventArgs(ChangeClickEvent, Soure);
            RaiseEvent(We);
        }

        private void BindingItemsSource()
        {
            // A null table leaves the previous label binding and grid rows in place.
            if (EQGTable != null)
            {
                //路线图名称
                Binding b1 = new Binding("Name")
                {
                    Source = EQGTable,
                };
                b1.Mode = BindingMode.TwoWay;
                b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.la_Name.SetBinding(Label.ContentProperty, b1);

                // Clearing first makes the grid reload even when groupData is the same collection
                // object it already shows, because assigning an equal value to ItemsSource raises
                // no change.
                this.DataGtid_Group.ItemsSource =null;
                this.DataGtid_Group.ItemsSource = EQGTable.groupData ;
            }
        }
#region
        public GroupItem_Info()
        {
            InitializeComponent();         
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_Click(object sender, RoutedEventArgs e)
        {
            // The expander is opened before ChangeClick bubbles up, with this control as the
            // source.
            this.Ex_table.IsExpanded = true;
            Raise_ChangeClickEvent(this);
        }
        #endregion
    }
}
