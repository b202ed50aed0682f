/*
 * Swaps the main window for a system-tray icon and back. InitNotifyIcon must run first: it stores
 * the window and builds the icon, using the APPName resource as the tooltip and the running
 * executable's icon. showNotifyIcon hides the window from the screen and the taskbar and shows the
 * icon; clicking the icon reverses this.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using System.Windows.Controls;
using 上位机控制程序1.MyTool;
using WinNotifyIcon = System.Windows.Forms.NotifyIcon;//别名用于区分Windowscontrols和formscontrols的NotifyIcon
using MessageBox = System.Windows.Forms.MessageBox;
using Application = System.Windows.Application;
using System.Diagnostics;

namespace 上位机控制程序1.MyTool
{
    internal class NotifyIconTool
    {
        
        private static WinNotifyIcon notifyIcon;
        private static Window displayWidow;
        public static void InitNotifyIcon(Window wdow)
        {
            // APPName is read from the first merged dictionary, so that dictionary must hold the
            // key.
            ResourceDictionary resource = Application.Current.Resources.MergedDictionaries[0];
            string APPName = (string)resource["APPName"];

            displayWidow = wdow;
            
            notifyIcon = new WinNotifyIcon();
             // 设置提示文本  
            notifyIcon.Text = APPName;
            //设置提示框的图标
            notifyIcon.Icon = Icon.ExtractAssociatedIcon(Process.GetCurrentProcess().MainModule.FileName);
            notifyIcon.Click +=new EventHandler(NotifyIconClick);
        }
        private static void NotifyIconClick(object sender,EventArgs e)
        {
            // A click restores the window only while the icon is showing; otherwise it does
            // nothing.
            if(notifyIcon.Visible)
            {
                notifyIcon.Visible = false;
                displayWidow.ShowInTaskbar = true;
                displayWidow.Show();
                displayWidow.WindowState = System.Windows.WindowState.Normal;
            }
        }
        public static void showNotifyIcon()
        {
            notifyIcon.Visible = true;
            displayWidow.ShowInTaskbar = false;
            displayWidow.WindowState = System.Windows.WindowState.Minimized;
            displayWidow.Hide();
        }
    }
}
