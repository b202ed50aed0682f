/*
 * Holds the program's shared state as static fields: the device's basic info, eight input and
 * eight output channel models with their DEQ and link objects, copy buffers, sync frames, and the
 * EQ windows and pages. Instance properties wrap those statics, so a bound QuanJu instance reads
 * and replaces the same objects that static code uses. setBasicDevice copies a connected device's
 * info into Basic1, which TDNum then reads. InitData sizes the speaker structs and starts the
 * supporting services. InitEQData builds the EQ windows and pages that receive code such as
 * RD_13.setSync fills in, so it must run before any such fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.BackGroudns;
using System.Runtime.InteropServices;
using System.Windows;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyWindows;
using static 上位机控制程序1.Variable.MyEnumData;
using 上位机控制程序1.F400_100;
using System.Windows.Controls;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Virtuals;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1
{
    class QuanJu :DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Stored value that is not derived from Basic1, unlike TDNum.
        /// </summary>
        public static int TongDaoNum;
        /// <summary>
        /// 输入输出通道代码:输入数*10+输出数(1进2出为12)
        /// </summary>
        public static int TDNum { get { return Basic1.InputTDNum * 10 + Basic1.OutTDNum; } }
        /// <summary>
        /// Backing delegate for the PropertyChanged event: the add and remove accessors swap it
        /// atomically, and OnPropertyChanged invokes it.
        /// </summary>
        private PropertyChangedEventHandler propertyChangedHandler;
      
        public static int HLbutton_falge = 0;
        public static int onlyone_flag = 0;
        public static int onlyone_flag2 = 0;
        public static int Fre_flag = 0;
        public static int Q_flag = 0;
        public static int Boost_flag = 0;

        public static sbyte This_TONGDAO = 0;
        public static sbyte This_DUAN = 0;

        /// <summary>
        /// Each instance property reads and writes a static field, so every QuanJu instance shares
        /// the same objects. Assigning through one instance replaces the object for all instances
        /// and for code that uses the static field directly.
        /// </summary>
        public  DEQ_Value DEQ { get { return DEQ1; } set { DEQ1 = value; } }
        public  Basic Basic { get { return Basic1; } set { Basic1 = value; } }
        public  Chanel1To2 CH1To2 { get { return CH1To2s; } set { CH1To2s = value; } }
        public  Channel1To3 CH1To3 { get { return CH1To3s; } set { CH1To3s = value; } }
        public  Charge400_100 CH400_100 { get { return CH400_100s; } set { CH400_100s = value; } }
        public  Channels ch1 { get { return CH1; } set { CH1 = value; } }
        public  Channels ch2 { get { return CH2; } set { CH2 = value; } }
        public  Channels ch3 { get { return CH3; } set { CH3 = value; } }
        public  Channels ch4 { get { return CH4; } set { CH4 = value; } }
        public  Channels ch5 { get { return CH5; } set { CH5 = value; } }
        public  Channels ch6 { get { return CH6; } set { CH6 = value; } }
        public  Channels ch7 { get { return CH7; } set { CH7 = value; } }
        public  Channels ch8 { get { return CH8; } set { CH8 = value; } }


        public  Channels_out ch_out1 { get { return CH_out1; } set { CH_out1 = value; } }
        public  Channels_out ch_out2 { get { return CH_out2; } set { CH_out2 = value; } }
        public  Channels_out ch_out3 { get { return CH_out3; } set { CH_out3 = value; } }
        public  Channels_out ch_out4 { get { return CH_out4; } set { CH_out4 = value; } }
        public  Channels_out ch_out5 { get { return CH_out5; } set { CH_out5 = value; } }
        public  Channels_out ch_out6 { get { return CH_out6; } set { CH_out6 = value; } }
        public  Channels_out ch_out7 { get { return CH_out7; } set { CH_out7 = value; } }
        public  Channels_out ch_out8 { get { return CH_out8; } set { CH_out8 = value; } }

        /// <summary>
        /// The windows, EQ math helpers and pages stay null until InitEQData creates them, so
        /// touching them before that call throws a NullReferenceException.
        /// </summary>
        public static EQWindow_400_100 inputWindow400_100 = null;
        public static EQWindow_LND EQW_LND = null;
        public static EQWindow44 inputWindow = null;
        public static EQWindow44 outputWindow_YW = null;
        public static OutEQ10Window outputWindow10 = null;
        public static CH_OEQWindow outputWindow = null;
        public static EQ_Math EqMath_H = null;
        public static EQ_Math EqMath_C = null;
        public static EQ_Math EqMath_L = null;
        public static EQ_Math eq_math = null;

        /// <summary>
        /// Filter snapshots from the latest sync. RD_13.setSync clears input_Data and output_Data
        /// and refills them, so their index order follows the channel order it processes.
        /// </summary>
        public static List<Struct_test.input_filter_data> input_Data = new List<Struct_test.input_filter_data>();
        public static List<Struct_test.out_filter_data> output_Data = new List<Struct_test.out_filter_data>();
        public static List<Struct_test.input_filter_data> output10_Data = new List<Struct_test.input_filter_data>();

        public static Page_Input_Tongdao allInput_tongdao = null;
        public static Page_Input_Tongdao_one allInput_tongdao_one = null;
        public static Page_Input_Tongdao_one allInput_tongdao_one2 = null;
        public static Page_Output_Tongdao_one  Output_tongdao_one = null;
        public static Page_Output_Tongdao_one_10 Output_tongdao_one_10 = null;
        public static Page_Output_Tongdao Output_tongdao = null;

        public static DEQ_Value DEQ1 = new DEQ_Value();
        public static Basic Basic1 = new Basic();
        public static Chanel1To2 CH1To2s = new Chanel1To2();
        public static Channel1To3 CH1To3s = new Channel1To3();
        public static Charge400_100 CH400_100s = new Charge400_100();

        /// <summary>
        /// Input channels get the numbers 1 to 8 through their constructor argument, and the output
        /// and DEQ objects below get the same numbers.
        /// </summary>
        public static Channels CH1 = new Channels(1); 
        public static Channels CH2 = new Channels(2);
        public static Channels CH3 = new Channels(3);
        public static Channels CH4 = new Channels(4);
        public static Channels CH5 = new Channels(5);
        public static Channels CH6 = new Channels(6);
        public static Channels CH7 = new Channels(7);
        public static Channels CH8 = new Channels(8);

        public static Channels_out CH_out1 = new Channels_out(1);
        public static Channels_out CH_out2 = new Channels_out(2);
        public static Channels_out CH_out3 = new Channels_out(3);
        public static Channels_out CH_out4 = new Channels_out(4);
        public static Channels_out CH_out5 = new Channels_out(5);
        public static Channels_out CH_out6 = new Channels_out(6);
        public static Channels_out CH_out7 = new Channels_out(7);
        public static Channels_out CH_out8 = new Channels_out(8);

        public static DEQ_CH CH1_DEQ = new DEQ_CH(1);
        public static DEQ_CH CH2_DEQ = new DEQ_CH(2);
        public static DEQ_CH CH3_DEQ = new DEQ_CH(3);
        public static DEQ_CH CH4_DEQ = new DEQ_CH(4);
        public static DEQ_CH CH5_DEQ = new DEQ_CH(5);
        public static DEQ_CH CH6_DEQ = new DEQ_CH(6);
        public static DEQ_CH CH7_DEQ = new DEQ_CH(7);
        public static DEQ_CH CH8_DEQ = new DEQ_CH(8);

        /// <summary>
        /// These link-mode counterparts are built with 0 rather than a channel number from 1 to 8.
        /// </summary>
        public static Channels CH_link_in = new Channels(0);
        public static Channels_out CH_links_out = new Channels_out(0);
        public static DEQ_CH CH_link_DEQ = new DEQ_CH(0);

        //联机模式数据
        public static bool isLinkSend = false;//联动标志
        //创建八个链接对象
        public static Lingks link11 = new Lingks(1);
        public static Lingks link22 = new Lingks(2);
        public static Lingks link33 = new Lingks(3);
        public static Lingks link44 = new Lingks(4);
        public static Lingks link55 = new Lingks(5);
        public static Lingks link66 = new Lingks(6);
        public static Lingks link77 = new Lingks(7);
        public static Lingks link88 = new Lingks(8);

        /// <summary>
        /// Static initializers run in textual order, so this array must stay below link11 to link88
        /// or it would hold nulls. It keeps the objects that exist at startup: assigning a new
        /// Lingks through link1 to link8 replaces the field but not the array element.
        /// </summary>
        public static Lingks[] LinkArray = {link11,link22,link33,link44,link55,link66,link77,link88 };

        public Lingks link1 { get { return link11; } set { link11 = value; } }
        public Lingks link2 { get { return link22; } set { link22 = value; } }
        public Lingks link3 { get { return link33; } set { link33 = value; } }
        public Lingks link4 { get { return link44; } set { link44 = value; } }
        public Lingks link5 { get { return link55; } set { link55 = value; } }
        public Lingks link6 { get { return link66; } set { link66 = value; } }
        public Lingks link7 { get { return link77; } set { link77 = value; } }
        public Lingks link8 { get { return link88; } set { link88 = value; } }

        public static bool TestFalge = false;

        public static float[] KneeValue = new float[54];//过载曲线Y数据
        public static float[] KneeValue_x = new float[6];//过载曲线x轴数据


        /// <summary>
        /// Lock-free add and remove: each loop reads the current delegate, builds the combined or
        /// reduced delegate, and swaps it in with CompareExchange only if the field still holds
        /// what was read. If another thread changed the field in between, the returned value
        /// differs and the loop retries with the newer delegate.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChangedHandler;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChangedHandler;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this instance as sender, and does nothing when no handler is
        /// attached.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.propertyChangedHandler != null)
            {
                this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Same pattern as the channel properties: instance wrappers over the static name and rank
        /// objects declared below.
        /// </summary>
        public SaveNames saveNames { get { return SaveNames; } set { SaveNames = value; } }
        public SourceNames sourceNames { get { return SourceNames; } set { SourceNames = value; } }
        public OutNames outNames { get { return OutNames; } set { OutNames = value; } }
        public Ranks myRankS { get { return MyRankS; } set { MyRankS = value; } }

        /// <summary>
        /// The synchronisation list buffers start empty, while Initial_Sync, Last_Sync and CopySync
        /// start null.
        /// </summary>
        public static List<byte> BsTongbu = new List<byte>();
        public static List<byte[]> bs_Syns_FIR = new List<byte[]>();
        public static string CopyMode = "";
        public static byte[] Initial_Sync = null;//复位帧
        public static byte[] Last_Sync = null;//临时
        public static float Vol_CopyData=0;//复制临时值
        public static float Delay_CopyData=0;//复制临时值
        public static byte Mute_CopyData=0;//复制临时值
        public static byte Phase_CopyData=0;//复制临时值
        public static byte EQpass_CopyData=0;//复制临时值
        public static byte[] CopySync = null;//复制临时值
        
        public static SaveNames SaveNames = new SaveNames();
        public static SourceNames SourceNames = new SourceNames();
        public static OutNames OutNames = new OutNames();
        public static Ranks MyRankS = new Ranks();
        public static receive_Info ReInfo = new receive_Info();
        public static Dictionary<string, byte[]> HeartDic = null;
        public static Dictionary<string, byte[]> MonitorDic = null;
        public static byte[] Heart_Group=null;
        public static byte[] IOS_Data = new byte[1];
        public static int IOS_Step = 0;
        public static int IOS_MaxStep = 16;
        /// <summary>
        /// The array copy buffers start null and the struct ones start as default instances, so
        /// reading them before any copy yields null or all-default values.
        /// </summary>
        public static float[] Copy_FIR = null;
        public static string Copy_FIRName = "";
        public static byte[] Copy_FIR_bs = null;
        public static byte[] ChOut_Copydata = null;
        public static Struct_test.Syncdata_ch synch_Copydata = new Struct_test.Syncdata_ch();
        public static byte[] synch_Copydata_bs = null;
        public static Struct_test.RMS_Limiter_data RMS_Copydata = new Struct_test.RMS_Limiter_data();
        public static Struct_test.peak_Limiter_data Peak_Copydata = new Struct_test.peak_Limiter_data();
        public static Struct_test.Dynamics_Processors_filter_compressor DEQ_Copydata = new Struct_test.Dynamics_Processors_filter_compressor();
        public static Struct_test.input_filter_data inEQ_Copydata=new Struct_test.input_filter_data();
        public static Struct_test.out_filter_data outEQ_Copydata = new Struct_test.out_filter_data();
        public static SerialNumber_Table SNumber_table = new SerialNumber_Table();

        /// <summary>
        /// These are starting values only: InitData replaces each with the marshalled size of its
        /// matching struct.
        /// </summary>
        public static int Speakerlenth_115 = 2216;
        public static int Speakerlenth_116 = 2252;
        public static int Speakerlenth_Ixratra = 2294;
        public static int Speakerlenth_117 = 2310;
        public static int Speakerlenth_Fentetro = 2415;
        public static int Speakerlenth_GALVEMEX = 157;

        public static VALLALOR_TCPServer VALLALOR_tcpSever = null;
        /// <summary>
        /// Copies the device's descriptive fields into the shared Basic1 and keeps the device
        /// object itself. MinGain is set 18 below MaxGain, so a MaxGain of 12 gives a MinGain of
        /// -6. TDNum reads InputTDNum and OutTDNum from Basic1, so it changes as soon as this
        /// method returns.
        /// </summary>
        public static void setBasicDevice(Device_Info devi)
        {
            Basic1.DeviceName = devi.AutoName;
            Basic1.Model = devi.Model;
            Basic1.ConnectionState = devi.Online;
            Basic1.OutTDNum = devi.OutputTD;
            Basic1.InputTDNum = devi.InputTD;
            Basic1.TongDaoString = devi.TDString;
            Basic1.DVN_Number = devi.V_Tag;
            Basic1.Device_VN = devi.V_num;
            Basic1.MaxGain = devi.MaxGain;
            Basic1.MinGain = devi.MaxGain - 18;
            Basic1.FlowNum = devi.FlowNum;
            Basic1.ModeNumber = devi.ModeNumber;
            Basic1.LineMode = devi.Line_mode;

            Basic1.BasicDevice = devi;
        }

        /// <summary>
        /// The sizes come from Marshal.SizeOf and so match the current struct layouts. The method
        /// then decodes the demo sync bytes into DemoData.defult_Syn, loads the rank, virtual and
        /// group data, and assigns a new command server object to VALLALOR_tcpSever. Calling it
        /// again assigns another server object.
        /// </summary>
        public static void InitData()
        {
            Speakerlenth_115 = Marshal.SizeOf(typeof(Struct_test.output_chx_all_data_channel));
            Speakerlenth_116 = Marshal.SizeOf(typeof(SpeakerData_116));
            Speakerlenth_Ixratra = Marshal.SizeOf(typeof(SpeakerData_Ixratra));
            Speakerlenth_117 = Marshal.SizeOf(typeof(SpeakerData_117));
            Speakerlenth_Fentetro = Marshal.SizeOf(typeof(SpeakerData_Fentetro));
            Speakerlenth_GALVEMEX = Marshal.SizeOf(typeof(SpeakerData_GALVEMEX));



            // The result of BytesToStuct is cast, so the cast throws if the returned object is not
            // a Syncdata_44_116.
            DemoData.defult_Syn = (Syncdata_44_116)Udp.UDP_tool.BytesToStuct(DemoData.defult_Data, typeof(Syncdata_44_116));

            RankConfig.InitData();

            VirtualTool.InitMaxV_Dictionary();
            GroupTool.ReadGroupData();

            VALLALOR_tcpSever = new VALLALOR_TCPServer();//指令控制
        }
        /// <summary>
        /// Builds every EQ window, EQ math helper and page in one pass, replacing any existing
        /// instances. RD_13.setSync reads outputWindow and inputWindow, so this method must run
        /// first. allInput_tongdao_one, Output_tongdao_one and Output_tongdao_one_10 start with
        /// tongdao set to -1, while allInput_tongdao_one2 keeps whatever its constructor sets.
        /// </summary>
        public static void InitEQData()
        {
            inputWindow400_100 = new EQWindow_400_100();
            EQW_LND = new EQWindow_LND();
            inputWindow = new EQWindow44();
            outputWindow_YW = new EQWindow44();
            outputWindow10 = new OutEQ10Window();
            outputWindow = new CH_OEQWindow();
            // Three helpers are created for 7 bands and one for 10.
            EqMath_H = new EQ_Math(7);
            EqMath_C = new EQ_Math(7);
            EqMath_L = new EQ_Math(7);
            eq_math = new EQ_Math(10);

            allInput_tongdao = new Page_Input_Tongdao();
            allInput_tongdao_one = new Page_Input_Tongdao_one{tongdao = -1};
            allInput_tongdao_one2 = new Page_Input_Tongdao_one();
            Output_tongdao_one = new Page_Output_Tongdao_one{tongdao = -1};
            Output_tongdao_one_10 = new Page_Output_Tongdao_one_10{tongdao = -1};
            Output_tongdao = new Page_Output_Tongdao();

        }
         //重置输入通道输入信号
        public static void ResetInputState()
        {
            // Only CH1 to CH8 are reset; CH_link_in keeps its SignalState.
            CH1.SignalState = 1;
            CH2.SignalState = 1;
            CH3.SignalState = 1;
            CH4.SignalState = 1;
            CH5.SignalState = 1;
            CH6.SignalState = 1;
            CH7.SignalState = 1;
            CH8.SignalState = 1;
        }

        /// <summary>
        /// 输入EQ帧的功能码(与Gongneng中的EQ码相同)
        /// </summary>
        public enum STRUCT_FUNCTION_FLAG_input : byte
        {
            /// <summary>
            /// The enum is byte-backed, so each code fits directly into one frame byte.
            /// </summary>
            INIT = 0x1B,            //同步数据
            TYPE = 0x1E,            //滤波器类型
            BOOST = 0x1F,           //增益
            FRE = 0x20,             //频率
            FREQandBOOST = 0x21,    //频率和增益
            Q_FACTOR = 0x22,        //Q值
            CHANNEL_RESTORE = 0x23, //通道复位
            CHANNEL_Bypass = 0x24   //通道直通
        }

        /// <summary>
        /// 帧的输入输出标志
        /// </summary>
        public enum STRUCT_IN_OUT_FLAG : byte
        {
            /// <summary>
            /// This is the only named flag, but other byte values can still be cast to the enum
            /// without error.
            /// </summary>
            FLAG_IN = 0
        }

        /// <summary>
        /// 帧的状态码
        /// </summary>
        public enum STRUCT_STATUS_FLAG : byte
        {
            /// <summary>
            /// The status codes take one byte each.
            /// </summary>
            NONE = 0,
            SET = 1,
            GET = 2
        }
    }
}
