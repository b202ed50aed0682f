/*
 * Shows the output-channel limiter settings and, behind a toggle, a per-channel DEQ editor. Four
 * DEQ sub-pages are created once in the constructor. Each Page_Loaded then reloads data into them
 * and into the four limiter views, so the page reflects the current global channel data every time
 * it is shown. The DEQ button switches between the limiter panel and the DEQ tab control.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// LimiterPage.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Index i of this list matches output channel i (0 to 3) in Page_Loaded and is hosted in
        /// Frame_DEQ(i+1).
        /// </summary>
        private List<DEQPage> DEQPages = new List<DEQPage>();
        public LimiterPage()
        {
            InitializeComponent();
            DEQPages.Add(new DEQPage());
            DEQPages.Add(new DEQPage());
            DEQPages.Add(new DEQPage());
            DEQPages.Add(new DEQPage());
            
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // For a two-output device only channels 3 and 4 are collapsed; they are still filled
            // with data below, so switching device type never leaves them empty.
            if (QuanJu.Basic1.OutTDNum == 2)
            {
                LV_3.Visibility = Visibility.Collapsed;
                LV_4.Visibility = Visibility.Collapsed;
                ti_3.Visibility = Visibility.Collapsed;
                ti_4.Visibility = Visibility.Collapsed;
            }
            LV_1.setCHOutData(QuanJu.CH_out1, (string)this.FindResource("out1"));
            LV_2.setCHOutData(QuanJu.CH_out2, (string)this.FindResource("out2"));
            LV_3.setCHOutData(QuanJu.CH_out3, (string)this.FindResource("out3"));
            LV_4.setCHOutData(QuanJu.CH_out4, (string)this.FindResource("out4"));
            // Page i takes the DEQ data of getCHOutput(i), so with four pages channels 0 to 3 are
            // loaded.
            for (int i = 0; i < DEQPages.Count; i++)
            {
                DEQPages[i].setDEQData(Clipboard.getCHOutput(i).DEQData);
            }
            Frame_DEQ1.Content = DEQPages[0];
            Frame_DEQ2.Content = DEQPages[1];
            Frame_DEQ3.Content = DEQPages[2];
            Frame_DEQ4.Content = DEQPages[3];
        }

        /// <summary>
        /// Uses the limiter panel's visibility as the toggle state. A resource reference is used
        /// for the label so it follows later resource changes, such as a language switch.
        /// </summary>
        private void bt_DEQ_Click(object sender, RoutedEventArgs e)
        {
            if (wp_limit.Visibility == Visibility.Visible)
            {
                wp_limit.Visibility = Visibility.Collapsed;
                TC_DEQ.Visibility = Visibility.Visible;
                bt_DEQ.SetResourceReference(Button.ContentProperty, "Back");
            }
            else
            {
                wp_limit.Visibility = Visibility.Visible;
                TC_DEQ.Visibility = Visibility.Collapsed;
                bt_DEQ.SetResourceReference(Button.ContentProperty, "Multiband_Compressor");
            }
        }
    }
}
