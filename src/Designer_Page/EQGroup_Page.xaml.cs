/*
 * Full editor page for an EQ group: a curve editor (EQ_Page) in a frame, a data grid over the
 * table's groupData, and bypass, reset and sync controls. The page creates its own EQGroup_Table
 * and an EQ_Page over the table's EQData, then fills the frame and grid on Loaded. IsEnabled_EQ is
 * mirrored into both the editor and the table.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using 上位机控制程序1.Designer;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer_Page
{
    /// <summary>
    /// EQGroup_Page.xaml 的交互逻辑
    /// </summary>
    public partial class EQGroup_Page : System.Windows.Controls.Page
    {

        public EQGroup_Table EQG_Table;
        public EQ_Page EQP;
        public static readonly DependencyProperty IsEnabled_EQProperty = DependencyProperty.Register("IsEnabled_EQ", typeof(bool), typeof(EQGroup_Page), new PropertyMetadata(true, new PropertyChangedCallback(MyPropertyChanged)));

        public EQGroup_Page()
        {
            InitializeComponent();

            // Setting DataContext to the page itself lets the XAML bind to the page's own
            // properties, such as IsEnabled_EQ.
            this.DataContext = this;

            EQG_Table = new EQGroup_Table();

            EQP = new EQ_Page();
            EQP.SetEQData(EQG_Table.EQData);
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.EQ_frame.Content = EQP;

            // Clearing the source first makes the grid rebind even when the same collection is
            // assigned again.
            this.dataGridGroup.ItemsSource = null;
            this.dataGridGroup.ItemsSource = EQG_Table.groupData;

            this.IsEnabled_EQ = EQG_Table.IsEnabled;

            EQG_Table.requestEQBypass();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // The buttons are told apart by their Tag text; a Tag that matches no case does
            // nothing.
            switch(button.Tag.ToString())
            {
                case "reset":
                    // The confirmation text comes from the first merged resource dictionary. If
                    // the user declines, the method returns without changing anything.
                    ResourceDictionary resource = Application.Current.Resources.MergedDictionaries[0];
                    var s1 = (string)resource["tip_to_reset"];

                    if (!MainWindow.Show_isokWindow(s1)) return;

                    // CBClounm is widened to 0.8* while the operation runs and set back to width 0
                    // at the end.
                    this.CBClounm.Width = new DataGridLength(0.8, DataGridLengthUnitType.Star);
                    this.EQG_Table.resetEQData();
                    this.EQP.SetAll_line();
                    this.IsEnabled_EQ = true;

                    this.CBClounm.Width = 0;
                    break;
                case "sync":
                    this.CBClounm.Width = new DataGridLength(0.8, DataGridLengthUnitType.Star);
                    // The bypass, reset and sync controls are disabled while the table syncs and
                    // enabled again once syncEQData returns.
                    setControlEnabled(false);
                    this.EQG_Table.syncEQData();
                    setControlEnabled(true);
                    this.CBClounm.Width = 0;
                    break;
            }
        }

        public void setControlEnabled(Boolean b)
        {
            this.CB_bypass.IsEnabled = b;
            this.bt_reset.IsEnabled = b;
            this.bt_sync.IsEnabled = b;
        }
        #region - Public Properties -

        public bool IsEnabled_EQ
        {
            get { return (bool)this.GetValue(IsEnabled_EQProperty); }
            set { this.SetValue(IsEnabled_EQProperty, value); }
        }
        #endregion

        #region - Private Methods -
        /// <summary>
        /// Applies IsEnabled_EQ to the editor and to the table, and keeps the three controls
        /// disabled while the table is updated.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            EQGroup_Page eQGroup_Page = obj as EQGroup_Page;

            eQGroup_Page.EQP.IsEnabled = eQGroup_Page.IsEnabled_EQ;

            eQGroup_Page.setControlEnabled(false);

            eQGroup_Page.EQG_Table.IsEnabled = eQGroup_Page.IsEnabled_EQ;

            eQGroup_Page.setControlEnabled(true);
        }

        #endregion
    }
}
