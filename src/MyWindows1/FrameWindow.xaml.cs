/*
 * Hosts one chosen page inside the window's Frames control under a resource-based title. Each show
 * method creates its page, stores it, sets the title and layout, and all but showRankpage open the
 * window modally. Window_Loaded then places the stored page in the frame, so a show method must
 * run before the window loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1 {
	/// <summary>
	/// FrameWindow.xaml 的交互逻辑
	/// </summary>
	public partial class FrameWindow : Window {
		/// <summary>
		/// Set by a show method and read in Window_Loaded; if it is still null, the frame is left
		/// as it is.
		/// </summary>
		System.Windows.Controls.Page disPlay_Page;
		public FrameWindow() {
			InitializeComponent();
		}
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			if(this.disPlay_Page!=null) {
				this.Frames.Content = null;
				this.Frames.Content = this.disPlay_Page;
			}
		}
		/// <summary>
		/// Only creates the page and sets the title; unlike the other show methods it does not call
		/// ShowDialog, so the caller must show the window itself.
		/// </summary>
		public void showRankpage() {//用户管理
			disPlay_Page = new RankPage();
			this.la_title.Content = this.FindResource("Permission_Manager");
		}
		/// <summary>
		/// TD is handed to the page before the window loads, so the page already has it when it
		/// appears in the frame.
		/// </summary>
		public void ShowDEQ_MIDARA(int TD) {
			DEQPage_MIDARA page = new DEQPage_MIDARA();
			page.TD = TD;
			disPlay_Page = page;
			this.la_title.Content = this.FindResource("Multiband_Compressor");
			this.Frames.Margin = new Thickness(0, 20, 0, 0);
			this.Height = 430;
			this.Width = 1050;
			this.border_bg.Opacity = 1;
			this.border_bg.CornerRadius = new CornerRadius(5);
			MainWindow.setOwner(this);
			// ShowDialog blocks until the window closes; Window_Loaded fires inside this call and
			// puts the page into the frame.
			this.ShowDialog();
		}
		public void showAppSetPage() {
			disPlay_Page = new APPSetPage();
			this.la_title.Content = this.FindResource("set");
			this.la_title.Margin = new Thickness(0, 5, 0, 0);
			this.Frames.Margin = new Thickness(0, 25, 0, 0);
			// The window height comes from the page's windowH, so this page sets the window size
			// rather than a fixed number.
			this.Height = ((APPSetPage)this.disPlay_Page).windowH;
			this.Width = 300;
			this.ShowDialog();
		}
		public void showUniversalControlPage(Main_Table mtable) {
			UniversalControlPage page = new UniversalControlPage();
			// The page is filled from mtable before it goes into the frame.
			page.InitData(mtable);
			disPlay_Page = page;
			this.la_title.Content = "";
			this.la_title.Visibility = System.Windows.Visibility.Collapsed;
			this.Frames.Margin = new Thickness(0, 5, 0, 0);
			this.Height = 500;
			this.Width = 900;
			this.ShowDialog(); 
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			this.DragMove();
		}
	}
}
