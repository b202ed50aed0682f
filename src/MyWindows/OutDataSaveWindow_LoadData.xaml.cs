/*
 * Modal dialog with two modes that share one result flag. OpenLoadData shows one combo box per
 * speaker channel and returns the chosen indices. OpenTip and OpenTip_Save show a speaker item's
 * details for a yes/no confirmation. OpenTip_Save also returns an edited file name, and the OK
 * button checks that name against the .sl files in Speaker_Library. Each Open method fills the
 * labels, calls ShowDialog, and reads isOK after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using 上位机控制程序1.Mypages;
using System.IO;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// OutDataSaveWindow_LoadData.xaml 的交互逻辑
    /// </summary>
    public partial class OutDataSaveWindow_LoadData : Window
    {
        /// <summary>
        /// One slot per channel, holding the selected index of com1 to com8; a slot that was never
        /// changed stays 0, and a cleared selection gives -1.
        /// </summary>
        private int[] TD_Choose = new int[8];

        /// <summary>
        /// Set only by the OK button, so closing any other way makes the Open methods report a
        /// cancel.
        /// </summary>
        private bool isOK = false;
        private string[] outTypes;
        public OutDataSaveWindow_LoadData()
        {
            InitializeComponent();
        }

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            if (bt.Name.Equals("bt_ok"))
            {
                // An empty name skips the check; a name that matches an existing library file
                // needs confirmation before it is accepted.
                if (tb_fname.Text != "" && FileName_isDuplicate(tb_fname.Text))
                {
                    ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries[0];
                    bool temp2 = MainWindow.Show_isokWindow((string)resourceDictionary["Duplicate_fileName_Tip"]);
                    if (!temp2)
                    {
                        // Declining leaves the dialog open and isOK false, so the user can edit
                        // the name.
                        return;
                    }
                }
                isOK = true;
            }
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public int[] OpenLoadData(int tongdao, string Ways, string[] outs, string title)
        {
            // Collapses channel rows from 8 down to tongdao + 1; for example, tongdao = 4 hides
            // rows 8, 7, 6 and 5.
            for (int td = 8; td > tongdao; td--)   //根据音响通道控制显示方式
            {
                gd_load.RowDefinitions[td].Height = new GridLength(0);
            }
            string[] waylist = Ways.Split('|');
            // Index 0 is "No Change", so a chosen index n maps to way n - 1; for example, "LF|HF"
            // gives No Change, LF and HF.
            outTypes = new string[waylist.Length + 1];
            outTypes[0] = "No Change";
            waylist.CopyTo(outTypes, 1);
            com1.ItemsSource = outTypes;

            if (outs.Length>0)
            {
                la_out1.Content = outs[0];
            }
            if (outs.Length>1)
            {
                la_out2.Content = outs[1];
            }
            if (outs.Length > 2)
            {
                la_out3.Content = outs[2];
            }
            if (outs.Length > 3)
            {
                la_out4.Content = outs[3];
            }
            // Once outs has more than four entries it must have eight, because labels 5 to 8 are
            // filled together.
            if (outs.Length > 4)
            {
                la_out5.Content = outs[4];
                la_out6.Content = outs[5];
                la_out7.Content = outs[6];
                la_out8.Content = outs[7];
            }
            la_title.Content = title;
            gd_load.Visibility = Visibility.Visible;
            this.ShowDialog();
            // The caller gets the live TD_Choose array, not a copy, or null on cancel.
            if (isOK)
            {
                return TD_Choose;
            }
            return null;
        }

        public int[] OpenLoadData(int tongdao, ItemData Item, string[] outs, string title)
        {
            // The brand panel is shown only for four or fewer channels; the call then falls
            // through to the string overload using Item.Ways.
            if (tongdao <= 4)
            {
                showBrand(Item, tongdao);
            }
            return OpenLoadData(tongdao, Item.Ways, outs, title);
        }

        private void showBrand(ItemData ite,int td)
        {
            gd_load1.Visibility = Visibility.Visible;
            la_Brand_load.Content = ite.Brand;
            la_Family_load.Content = ite.Family;
            la_Model_load.Content = ite.Model;
            la_Ways_load.Content = ite.Ways;
        }


        public bool OpenTip(ItemData ite, string title)
        {
            // This mode collapses row 7 of gd_tip, which OpenTip_Save keeps visible.
            gd_tip.RowDefinitions[7].Height = new GridLength(0);
            la_Brand.Content = ite.Brand;
            la_Family.Content = ite.Family;
            la_Model.Content = ite.Model;
            la_TDNum.Content = ite.TDNum + "";
            la_Ways.Content = ite.Ways;
            tb_Notes.Text = ite.Notes;
            la_title.Content = title;
            string tip = la_tip.Content.ToString();
            // A space is added only when the existing tip is longer than five characters; for
            // example, "Delete" and title "X" give "Delete X?".
            if (tip.Length>5)
            {
                tip += " ";
            }
            la_tip.Content = tip + title + "?";
            gd_tip.Visibility = Visibility.Visible;
            this.ShowDialog();

            return isOK;
        }

        public string OpenTip_Save(ItemData ite, string title,string FileName)
        {
            la_Brand.Content = ite.Brand;
            la_Family.Content = ite.Family;
            la_Model.Content = ite.Model;
            la_TDNum.Content = ite.TDNum + "";
            la_Ways.Content = ite.Ways;
            tb_Notes.Text = ite.Notes;
            la_title.Content = title;
            tb_fname.Text = FileName;
            string tip = la_tip.Content.ToString();
            if (tip.Length>5)
            {
                tip += " ";
            }
            la_tip.Content = tip + title + "?";
            gd_tip.Visibility = Visibility.Visible;
            this.ShowDialog();

            // Returns the name as the user edited it, not the FileName passed in.
            if (isOK)
            {
                return tb_fname.Text;
            }
            return null;
        }

        private bool FileName_isDuplicate(string name)
        {
            // The Speaker_Library folder must exist under the working directory, or GetFiles
            // throws.
            var path = Environment.CurrentDirectory + "/Speaker_Library";
            List<string> strs = new List<string>();
            DirectoryInfo TheFolder = new DirectoryInfo(path);
            FileSystemInfo[] fileList = TheFolder.GetFiles("*.sl");
            string tempname;
            foreach (FileSystemInfo file in fileList)
            {
                tempname = file.Name;
                // Removes the three-character ".sl" extension, so "Horn.sl" is compared as "Horn".
                strs.Add(tempname.Remove(tempname.Length - 3));
            }
            // The match is exact and case-sensitive.
            bool isd = strs.Contains(name);
            return isd;
        }

        private void Combox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // All eight combo boxes share this handler, which picks the slot by control name.
            int selectIndex = cb.SelectedIndex;
            switch (cb.Name)
            {
                case "com1":
                    TD_Choose[0] = selectIndex;
                    break;
                case "com2":
                    TD_Choose[1] = selectIndex;
                    break;
                case "com3":
                    TD_Choose[2] = selectIndex;
                    break;
                case "com4":
                    TD_Choose[3] = selectIndex;
                    break;
                case "com5":
                    TD_Choose[4] = selectIndex;
                    break;
                case "com6":
                    TD_Choose[5] = selectIndex;
                    break;
                case "com7":
                    TD_Choose[6] = selectIndex;
                    break;
                case "com8":
                    TD_Choose[7] = selectIndex;
                    break;
            }
        }
    }
}
