/*
 * Dialog for switching the user access rank (0, 1 or 2) stored in Uesr.Rank, and for opening the
 * password and rank-configuration windows. Radio buttons carry the target rank in their Tag. A
 * click asks for confirmation or a password, depending on the rank and on the software-variant
 * checks in Uesr. It then refreshes the radios and visibilities through select_ra and saves
 * through RankConfig and Uesr. select_ra is the one place that matches the UI to the current rank;
 * it runs on load and after each change attempt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Mypages;
using 上位机控制程序1;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Rank_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Rank_Window : Window
    {
        public Rank_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Under this variant the password controls are hidden from the start, and rank changes
            // skip prompts.
            if (Uesr.IsSR_Software())
            {
                bt_passwd.Visibility = Visibility.Hidden;
                la_Forge_Pwd.Visibility = Visibility.Hidden;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton ra = sender as RadioButton;
            string name = ra.Tag.ToString();
            // Sets the radios back to the current rank first, so the clicked radio does not stay
            // checked if the change is refused.
            select_ra();
            ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries[0];
            if (Uesr.Rank.ToString().Equals(name) || Uesr.Rank.ToString() == name)   //解决selectIndex字段数据类型构成问题
            {
                return;
            }
            else
            {
                // Under this variant the rank is set straight from the Tag, with no confirmation
                // or password.
                if(Uesr.IsSR_Software()) //不需窗口，直接赋值
                {
                    switch (name)
                    {
                        case "0":
                            Uesr.Rank = 0;break;
                        case "1":
                            Uesr.Rank = 1;break;
                        case "2":
                            Uesr.Rank = 2; break;
                    }
                    select_ra();
                    RankConfig.setRanks();
                    Uesr.Write_PWD();
                    RankConfig.SaveData();
                    return;
                }
                // Rank 0 needs only a yes/no confirmation; ranks 1 and 2 each need their own
                // stored password.
                switch (name)
                {
                    case "0":  //高级用户
                        bool temp1 = MainWindow.Show_isokWindow((string)resourceDictionary["Enter_up_Tip"]);
                        if (!temp1)
                        {
                            break;
                        }
                        Uesr.Rank = 0;
                        break;
                    case "1":     //低级用户输入低级密码
                        bool temp = juge_pwd(Uesr.PWD_rank1, (string)resourceDictionary["Enter_dpPWd_Tip"]);
                        if (!temp)
                        {
                            break;
                        }
                        Uesr.Rank = 1;
                        break;
                    case "2":     //厂家中级用户输入管理员密码
                        bool temp2 = juge_pwd(Uesr.PWD_rank2, (string)resourceDictionary["Enter_fpPWd_Tip"]);
                        if (!temp2)
                        {
                            break;
                        }
                        Uesr.Rank =2;
                        break;
                }
            }
            // Runs even when the prompt was refused, in which case it re-saves the unchanged rank;
            // select_ra comes before RankConfig.setRanks and the two save calls.
            select_ra();
            RankConfig.setRanks();
            Uesr.Write_PWD();
            RankConfig.SaveData();
        }

        private void select_ra()
        {
            // A rank outside 0 to 2 leaves every radio as it was.
            switch (Uesr.Rank)   
            {
                case 0:
                    ra_rank0.IsChecked = true;
                    break;
                case 1:
                    ra_rank1.IsChecked = true;
                    break;
                case 2:
                    ra_rank2.IsChecked = true;
                    break;
            }
            // Under this variant the rank-2 row is collapsed, and a rank-2 selection is shown on
            // the rank-1 radio; Uesr.Rank itself is not changed.
            if(Uesr.IsYW_Software())  //不需要显示厂家中级选项
            {
                gd_rk.RowDefinitions[2].Height = new GridLength(0);
                if (ra_rank2.IsChecked.Value)
                {
                    ra_rank1.IsChecked = true;
                }
            }else if(Uesr.IsFentetro_Software())  //厂家中级时不可见
            {
                Visibility visa = Visibility.Visible;
                if(Uesr.getRank()==2)
                {
                    visa = Visibility.Collapsed;
                }
                bt_passwd.Visibility = visa;
                la_Forge_Pwd.Visibility = visa;
            }
            Visibility vis_set;
            // bt_set is changed only when isOldRank is false. With isCustomRank it shows for rank
            // 2, and for rank 1 under one more variant. Without isCustomRank it is hidden.
            if(!Uesr.isOldRank)
            {
                if(Uesr.isCustomRank)
                {
                    vis_set = Visibility.Collapsed;
                    if(Uesr.getRank()==2)
                    {
                        vis_set = Visibility.Visible;
                    }else if(Uesr.IsMIDARA_Software())  /*客户另外新的加：厂家中级权限也可设置*/
                    {
                        if (Uesr.getRank() == 1)
                            vis_set = Visibility.Visible;
                    }
                    bt_set.Visibility = vis_set;
                }
                else
                {
                    bt_set.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 判断是否输入正确低级管理员密码
        /// </summary>
        /// <returns></returns>
        private bool juge_pwd(string pwd, string tip)
        {
            Window_input_pwd win = new Window_input_pwd();
            // For the rank-1 password under this variant, the three-argument showboolMessage
            // overload is used with an extra fixed argument; every other case uses the
            // two-argument overload, and its result is returned.
            if (Uesr.IsFentetro_Software() && pwd.Equals(Uesr.PWD_rank1))
            {
                if( win.showboolMessage(Uesr.PWD_rank1, "CHANGE_ME_PASSWORD", tip))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (win.showboolMessage(pwd, tip))
                {
                    return true;
                }
                return false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            select_ra();
            LoadFPWDTip();
        }

        /// <summary>
        /// 附厂家权限说明
        /// </summary>
        private void LoadFPWDTip()
        {
            if (Uesr.IsFentetro_Software())
            {
                // SetResourceReference binds the label to the resource key, so its text follows
                // later changes to the resource dictionaries; Tip1 then spans both rows in place
                // of the hidden Tip2.
                FPWD_Tip1.SetResourceReference(Label.ContentProperty, "FPWD_Fentetro_Tip");
                FPWD_Tip2.Visibility = Visibility.Hidden;
                Grid.SetRowSpan(FPWD_Tip1, 2);
            }
            else if(Uesr.IsMIDARA_Software())
            {
                FPWD_Tip1.SetResourceReference(Label.ContentProperty, "FPWD_MIDARA_Tip");
                FPWD_Tip2.Visibility = Visibility.Hidden;
                Grid.SetRowSpan(FPWD_Tip1, 2);
            }
        }

        private void bt_passwd_Click(object sender, RoutedEventArgs e)
        {
            Window_setPwd win = new Window_setPwd();
            // This window is hidden while the modal password dialog is open and shown again once
            // it closes.
            this.Hide();
            win.ShowDialog();
            this.Show();
        }

        private void Button_RConfigClick(object sender, RoutedEventArgs e)
        {
            FrameWindow Fra = new FrameWindow();
            // The rank page is loaded before ShowDialog, which blocks until the frame window
            // closes.
            Fra.showRankpage();
            Fra.ShowDialog();
        }
    }
}
