/*
 * Shows firmware-version messages taken from the first merged resource dictionary: one as a plain
 * tip through MainWindow.TipMessage, the other as a yes/no question whose answer is returned. Both
 * keys must exist in that dictionary.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.MyWindows;

using 上位机控制程序1.MyControls;

using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyControls1;
namespace 上位机控制程序1.MyTool
{
    class TipTools
    {
        public static void showFirmwareVersionTip()
        {
            ResourceDictionary resource = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string tipContent = (string)resource["FirmwareV_tip"];
            MainWindow.TipMessage(1, tipContent);
        }
        public static bool showFirmwareVersionTip_ask()
        {
            ResourceDictionary resource = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string tipContent = (string)resource["FirmwareV_ask_tip"];
            return MainWindow.Show_isokWindow(tipContent);
        }
    }
}
