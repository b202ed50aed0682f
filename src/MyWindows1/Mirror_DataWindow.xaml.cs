/*
 * Imports and exports a device's data as a .sm file over UDP. init sets the target address, the
 * device name and a 16-byte model header. Import reads the file, checks its header with
 * isSameModel and streams the rest to the device in 2048-byte packets on a worker thread. Export
 * sends a request and polls QuanJu.IOS_Step until it reaches a fixed value or stops changing.
 * saveIOSData then writes the header followed by QuanJu.IOS_Data, so an exported file has the
 * layout that import expects.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyWindows1 {
	/// <summary>
	/// Mirror_DataWindow.xaml 的交互逻辑
	/// </summary>
	public partial class Mirror_DataWindow : Window {
		public Mirror_DataWindow() {
			InitializeComponent();
			this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		}
		private void Button_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			this.DragMove();
		}
		private string Device_names = "";
		/// <summary>
		/// Holds the bytes of "Flow==" plus the flow text, cut to 16 bytes and zero-padded when
		/// shorter. It is the header that saveIOSData writes and that isSameModel checks.
		/// </summary>
		byte[] model_bs = new byte[16];
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			this.device_name.Content = Device_names;
		}
		public void init(string ip,string Name,string flow) {
			UDP.setSendIP(ip);
			Device_names = Name;
			string str = "Flow==" + flow;
			byte[] bs = Encoding.Default.GetBytes(str);
			if(bs!=null) {
				for(int i = 0; i < bs.Length;i++) {
					// Bytes past the 16th are dropped. For example, a 20-byte string keeps only
					// its first 16 bytes.
					if(i<16) {
						this.model_bs[i] = bs[i];
					}
				}
			}
		}
		/// <summary>
		/// A header whose text does not start with "Flow==" is accepted without any check. A
		/// "Flow==" header must be exactly 16 bytes and match model_bs byte for byte.
		/// </summary>
		public bool isSameModel(byte[] bm) {
			string b_name = Clipboard.BytestoString(bm);
			if(b_name!=null&&!b_name.StartsWith("Flow==")) {
				return true;
			}
			if(bm==null||bm.Length!=16) {
				return false;
			}
			for(int i = 0; i < 16; i++) {
				if(model_bs[i]!=bm[i]) {
					return false;
				}
			}
			return true;
		}
		private void Button_Click_Import(object sender, RoutedEventArgs e) {
			byte[] bs = Clipboard.Opendata_Stream("(*.sm)|*.sm");
			if(bs!=null) {
				byte[] bm = UDP_tool.byteCut(bs,0,16);
				// The file is sent only if it is longer than 32000 bytes and its header passes
				// isSameModel. Otherwise nothing happens and no message is shown.
				if(bm!=null&&bs.Length>32000&&isSameModel(bm)) {
					byte[] data = UDP_tool.byteCut(bs, 16, bs.Length - 16);
					sendIOSData(data);
				}
			}
		}
		private void sendIOSData(byte[] bs) {
			// 5000 bytes gives 2 full packets plus 904 bytes, so 3 packets with the last one 904
			// bytes long. 4096 bytes gives 2 packets with the last one a full 2048 bytes.
			int maxPack_Count = bs.Length / 2048;
			int LastPack_lenth = bs.Length % 2048;
			if(LastPack_lenth!=0) {
				maxPack_Count++;
			} else {
				LastPack_lenth = 2048;
			}
			this.la_tip.Visibility = System.Windows.Visibility.Hidden;
			this.la_maxCount.Content = maxPack_Count;
			this.la_step.Content = 0;
			this.sl_Pr.Maximum = maxPack_Count;
			// Shows the progress row and hides the other two rows. The window is disabled until
			// the worker thread restores the rows and closes it.
			this.gd_update.RowDefinitions[1].Height = new GridLength(2, GridUnitType.Star);
			this.gd_update.RowDefinitions[0].Height = new GridLength(0);
			this.gd_update.RowDefinitions[2].Height = new GridLength(0);
			this.IsEnabled = false;
			new System.Threading.Thread(() => {
				Struct_test.structHeader head = new Struct_test.structHeader();
				// A header with status 3 is sent first with no data. After a 50 ms pause, every
				// data packet uses status 1.
				head.Status_code = 3;
				head.Function_code = 0x44;
				UDP.send(head, null);
				System.Threading.Thread.Sleep(50);
				head.Status_code = 1;
				Struct_test.IOS_send_data sendData = new Struct_test.IOS_send_data();
				sendData.sum_packets_count = (short)maxPack_Count;
				short pack_lenth = 2048;
				short pack_step = 1;
				for(; pack_step <= maxPack_Count; pack_step++) {
					if(pack_step == maxPack_Count) {
						pack_lenth = (short)LastPack_lenth;
					}
					byte[] bs2 = UDP_tool.byteCut(bs, (pack_step - 1) * 2048, pack_lenth);
					if(bs2.Length < 2048) {
						// Every packet carries 2048 bytes, and a short last packet is zero-padded.
						// packets_lenth tells the real length.
						bs2 = UDP_tool.byteMerger(bs2, new byte[2048 - bs2.Length]);
					}
					sendData.packets_lenth = pack_lenth;
					sendData.step_count = pack_step;
					sendData.send_data = bs2;
					UDP.isSendSuccess = false;
					UDP.send(head, sendData);
					int count = 0;
					// Waits up to 150 × 20 ms = 3 s for UDP.isSendSuccess, then 100 ms more. If no
					// reply came, the transfer stops.
					do {
						System.Threading.Thread.Sleep(20);
						count++;
					} while(count < 150 && !UDP.isSendSuccess);
					System.Threading.Thread.Sleep(100);
					if(!UDP.isSendSuccess) {
						break;
					}
					Application.Current.Dispatcher.Invoke(new Action(() => {
						this.la_step.Content = pack_step;
						this.sl_Pr.Value = pack_step;
					}));
				}
				Application.Current.Dispatcher.Invoke(new Action(() => {
					// pack_step passes maxPack_Count only when every packet was acknowledged, so
					// an early break reports failure.
					bool tip = pack_step>maxPack_Count;
					UDP_tool.showTip(2, tip);
					this.gd_update.RowDefinitions[1].Height = new GridLength(0);
					this.gd_update.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
					this.gd_update.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
					this.IsEnabled = true;
					this.Close();
				}));
			}).Start();
		}
		private void Button_Click_Export(object sender, RoutedEventArgs e) {
			Struct_test.structHeader head = new Struct_test.structHeader();
			head.Status_code = 2;
			head.Function_code = 0x44;
			this.IsEnabled = false;
			UDP.send(head, null);
			new System.Threading.Thread(() => {
				QuanJu.IOS_Step = 0;
				int lastNum = 0, count = 0;
				while(true) {
					// count resets whenever IOS_Step changes, so the loop stops after about 3 s
					// with no progress or when IOS_Step equals 4804435.
					if(lastNum == QuanJu.IOS_Step) {
						count++;
					} else {
						count = 0;
						lastNum = QuanJu.IOS_Step;
					}
					if(count > 150 || QuanJu.IOS_Step == 4804435) {
						break;
					}
					System.Threading.Thread.Sleep(20);
				}
				Application.Current.Dispatcher.Invoke(new Action(() => {
					bool isok = QuanJu.IOS_Step == 4804435;
					if(isok) {
						saveIOSData();
					} else {
						UDP_tool.showTip(3, isok);
					}
					this.IsEnabled = true;
				}));
			}).Start();
		}
		private void saveIOSData() {
			// Saves nothing when 10 bytes or fewer were received. The data is prefixed with
			// model_bs so that isSameModel can check the file when it is imported.
			if(QuanJu.IOS_Data.Length > 10) {
				byte[] fileData = UDP_tool.byteMerger(this.model_bs, QuanJu.IOS_Data);
				if(Clipboard.Savedata_Stream(fileData, "sm", "(*.sm)|*.sm")) {
					UDP_tool.showTip(3, true);
				}
			}
		}
	}
}
