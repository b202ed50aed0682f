/*
 * Handles check box clicks by passing one of eight link objects, link1 through link8 of a QuanJu
 * instance, to LinkFunction helpers. Each control creates its own QuanJu and makes it the
 * DataContext for its XAML bindings. The handlers read the clicked box's Tag, a string such as
 * "In3" or "Out5", to pick the link. In tags also act on the paired link, with pairs (1,2), (3,4),
 * (5,6) and (7,8). FchooseAll is called on all eight links when the control loads and when
 * out_boders unloads, and setWidth_0 collapses columns 2 to 5 of a grid it is given.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyControls;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// Link8to8.xaml 的交互逻辑
    /// </summary>
    public partial class Link8to8 : UserControl
    {
        /// <summary>
        /// One QuanJu per control instance: it is both the binding source set in the constructor
        /// and the object whose link members every handler passes to LinkFunction, so the bound
        /// view and the handlers work on the same links.
        /// </summary>
        QuanJu quanju = new QuanJu();
        public Link8to8()
        {
            InitializeComponent();
            // Set after InitializeComponent so bindings declared in the XAML resolve against
            // quanju; if DataContext were replaced elsewhere, the bound view and the handlers
            // would no longer share one object.
            this.DataContext = quanju;
        }
        /// <summary>
        /// Two passes keyed on the same Tag. The first calls the In or Out chooseAll or CancelAll
        /// helper for the tagged link, depending on the new check state. The second, for In tags
        /// only, calls FchooseAll on the other link of the pair. For example, "In3" checked runs
        /// chooseAll_In(link3) then FchooseAll(link4); "Out3" unchecked runs CancelAll_Out(link3)
        /// and nothing more.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Precondition: sender is a CheckBox with a non-null Tag; otherwise box or Tag is null
            // and the ToString call below throws NullReferenceException.
            CheckBox box = sender as CheckBox;
            
            switch (box.Tag.ToString())
            {
                case "In1":
                    // IsChecked is a bool?, and .Value throws InvalidOperationException when a
                    // three-state box reports null, so the boxes wired here must stay two-state.
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link1);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link1);
                    }
                    break;
                case "In2":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link2);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link2);
                    }
                    break;
                case "In3":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link3);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link3);
                    }
                    break;
                case "In4":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link4);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link4);
                    }
                    break;
                case "In5":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link5);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link5);
                    }
                    break;
                case "In6":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link6);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link6);
                    }
                    break;
                case "In7":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link7);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link7);
                    }
                    break;
                case "In8":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_In(quanju.link8);
                    }
                    else
                    {
                        LinkFunction.CancelAll_In(quanju.link8);
                    }
                    break;
                // Out cases mirror the In cases but use the _Out helpers, and the second switch
                // has no partner step for them.
                case "Out1":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link1);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link1);
                    }
                    break;
                case "Out2":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link2);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link2);
                    }
                    break;
                case "Out3":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link3);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link3);
                    }
                    break;
                case "Out4":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link4);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link4);
                    }
                    break;
                case "Out5":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link5);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link5);
                    }
                    break;
                case "Out6":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link6);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link6);
                    }
                    break;
                case "Out7":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link7);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link7);
                    }
                    break;
                case "Out8":
                    if (box.IsChecked.Value)
                    {
                        LinkFunction.chooseAll_Out(quanju.link8);
                    }
                    else
                    {
                        LinkFunction.CancelAll_Out(quanju.link8);
                    }
                    break;
                // Tags outside In1..In8 and Out1..Out8, including different casing, match no case
                // and change nothing, here and in the second switch.
                default:
                    break;
            }

            // Runs after the first switch, so the tagged link is handled before its partner. The
            // pairing is symmetric: In1 targets link2 and In2 targets link1, and likewise for 3/4,
            // 5/6 and 7/8.
            switch (box.Tag.ToString()) //其他连线取消
            {
                case "In1":   
                    LinkFunction.FchooseAll(quanju.link2);
                    break;
                case "In2":
                    LinkFunction.FchooseAll(quanju.link1);
                    break;
                case "In3":
                    LinkFunction.FchooseAll(quanju.link4);
                    break;
                case "In4":
                    LinkFunction.FchooseAll(quanju.link3);
                    break;
                case "In5":
                    LinkFunction.FchooseAll(quanju.link6);
                    break;
                case "In6":
                    LinkFunction.FchooseAll(quanju.link5);
                    break;
                case "In7":
                    LinkFunction.FchooseAll(quanju.link8);
                    break;
                case "In8":
                    LinkFunction.FchooseAll(quanju.link7);
                    break;

                default:
                    break;
            }   

        }

        /// <summary>
        /// Unlike CheckBox_Click, this ignores IsChecked and only calls FchooseAll. An In tag
        /// targets both links of its pair, so In1 or In2 gives link1 and link2. An Out tag targets
        /// only its own link, so Out6 gives link6. The same Tag strings and sender precondition
        /// apply.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            switch (box.Tag.ToString())
            {
                case "In1":
                    LinkFunction.FchooseAll(quanju.link1);
                    LinkFunction.FchooseAll(quanju.link2);
                    break;
                case "In2":
                    LinkFunction.FchooseAll(quanju.link1);
                    LinkFunction.FchooseAll(quanju.link2);
                    break;
                case "In3":
                    LinkFunction.FchooseAll(quanju.link3);
                    LinkFunction.FchooseAll(quanju.link4);
                    break;
                case "In4":
                    LinkFunction.FchooseAll(quanju.link3);
                    LinkFunction.FchooseAll(quanju.link4);
                    break;
                case "In5":
                    LinkFunction.FchooseAll(quanju.link5);
                    LinkFunction.FchooseAll(quanju.link6);
                    break;
                case "In6":
                    LinkFunction.FchooseAll(quanju.link5);
                    LinkFunction.FchooseAll(quanju.link6);
                    break;
                case "In7":
                    LinkFunction.FchooseAll(quanju.link7);
                    LinkFunction.FchooseAll(quanju.link8);
                    break;
                case "In8":
                    LinkFunction.FchooseAll(quanju.link7);
                    LinkFunction.FchooseAll(quanju.link8);
                    break;

                case "Out1":
                    LinkFunction.FchooseAll(quanju.link1);
                    break;
                case "Out2":
                    LinkFunction.FchooseAll(quanju.link2);
                    break;
                case "Out3":
                    LinkFunction.FchooseAll(quanju.link3);
                    break;
                case "Out4":
                    LinkFunction.FchooseAll(quanju.link4);
                    break;
                case "Out5":
                    LinkFunction.FchooseAll(quanju.link5);
                    break;
                case "Out6":
                    LinkFunction.FchooseAll(quanju.link6);
                    break;
                case "Out7":
                    LinkFunction.FchooseAll(quanju.link7);
                    break;
                case "Out8":
                    LinkFunction.FchooseAll(quanju.link8);
                    break;
                default:
                    break;
            }   
        }

        /// <summary>
        /// Sets columns 2, 3, 4 and 5 to zero width and leaves columns 0, 1 and any beyond 5
        /// unchanged. The grid needs at least six ColumnDefinitions, or the indexing throws
        /// ArgumentOutOfRangeException. The widths stay zero until something assigns them again.
        /// </summary>
        public void setWidth_0(Grid grid)
        {
            grid.ColumnDefinitions[2].Width = new GridLength(0);
            grid.ColumnDefinitions[3].Width = new GridLength(0);
            grid.ColumnDefinitions[4].Width = new GridLength(0);
            grid.ColumnDefinitions[5].Width = new GridLength(0);
        }

        /// <summary>
        /// WPF raises Loaded each time the control enters a visual tree, so this runs again on
        /// every re-attach, calling FchooseAll on link1 through link8 in order.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LinkFunction.FchooseAll(quanju.link1);
            LinkFunction.FchooseAll(quanju.link2);
            LinkFunction.FchooseAll(quanju.link3);
            LinkFunction.FchooseAll(quanju.link4);
            LinkFunction.FchooseAll(quanju.link5);
            LinkFunction.FchooseAll(quanju.link6);
            LinkFunction.FchooseAll(quanju.link7);
            LinkFunction.FchooseAll(quanju.link8);
        }

        /// <summary>
        /// Mirrors UserControl_Loaded for the Unloaded event of out_boders, so the same eight
        /// FchooseAll calls run when that element leaves the tree.
        /// </summary>
        private void out_boders_Unloaded(object sender, RoutedEventArgs e)
        {
            LinkFunction.FchooseAll(quanju.link1);
            LinkFunction.FchooseAll(quanju.link2);
            LinkFunction.FchooseAll(quanju.link3);
            LinkFunction.FchooseAll(quanju.link4);
            LinkFunction.FchooseAll(quanju.link5);
            LinkFunction.FchooseAll(quanju.link6);
            LinkFunction.FchooseAll(quanju.link7);
            LinkFunction.FchooseAll(quanju.link8);
        }
    }
}
