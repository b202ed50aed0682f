/*
 * Converts fixed-layout structs to and from raw byte arrays and defines the one-byte codes and
 * packed records that device messages are built from. StructToBytes and BytesToStuct pass each
 * value through a temporary unmanaged block with Marshal, and getContactByte joins two byte
 * arrays, so a message can be built by serializing a header record, serializing a payload record
 * and joining the two. Gongneng, Responsed and in_out_flag are byte-backed enums in which many
 * members are aliases of another member, so every alias of a code produces the same byte. Most
 * records use Sequential layout with Pack = 1, so fields follow each other with no padding and
 * byte offsets can be found by summing field sizes. The SizeConst of each fixed array sets how
 * many bytes that field takes in the serialized form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    /// <summary>
    /// Struct_test holds no instance state: it is a container for three static byte-conversion
    /// helpers plus nested enums and structs, which code outside the class refers to as
    /// Struct_test.Name.
    /// </summary>
    public class Struct_test
    {
        /// <summary>
        /// Allocates a new array of the combined length and copies bt to the front and bt2 after
        /// it, leaving both inputs unchanged. Example: a 10-byte header and a 4-byte payload give
        /// 14 bytes, with the payload at indexes 10 to 13. An empty input just yields a copy of the
        /// other array; a null argument throws as soon as its Length is read.
        /// </summary>
        public static byte[] getContactByte(byte[] bt, byte[] bt2)
        {
            byte[] ContactByte = new byte[bt.Length + bt2.Length];
            bt.CopyTo(ContactByte, 0);
            // The offset bt.Length puts the second array directly after the last byte of the
            // first, with no gap or separator between them.
            bt2.CopyTo(ContactByte, bt.Length);
            return ContactByte;
        }
        /// <summary>
        /// Reads a byte buffer as the given type and returns the result boxed as object, or null
        /// when the buffer is too short. Callers cast the result back to the struct; casting a null
        /// object to a struct type throws NullReferenceException, so the null case has to be
        /// checked before the cast.
        /// </summary>
        public static object BytesToStuct(byte[] bytes, System.Type type)
        {
            // For the Pack = 1 records here this size is the plain sum of field sizes, for example
            // 4 for vol_data, 13 for RMS_Limiter_data and 10 for structHeader.
            int size = Marshal.SizeOf(type);  //得到结构体的大小
            // Only short buffers are rejected. A longer buffer is accepted and only its first size
            // bytes are read, so a 6-byte buffer parsed as vol_data uses bytes 0 to 3. Parsing
            // always starts at index 0, so a payload that follows a header has to be copied into
            // its own array first.
            if (size > bytes.Length)           //如果大小大于byte[]的长度 则返回空  
                return null;
            // PtrToStructure reads only from a pointer, so the managed bytes are first staged in
            // an unmanaged block of exactly the struct size.
            IntPtr structPtr = Marshal.AllocHGlobal(size); //分配结构体内存空间
            Marshal.Copy(bytes, 0, structPtr, size);  //将byte[]拷贝到分配好的内存空间
            // The marshaller builds a new managed value, giving every ByValArray field a new array
            // of its SizeConst length filled from the block, so the result does not point into the
            // unmanaged memory.
            object obj = Marshal.PtrToStructure(structPtr, type); //将内存空间转换为目标结构体
            // Freeing is correct at this point because the returned object already holds its own
            // copy of the data.
            Marshal.FreeHGlobal(structPtr);//释放内存空间
            return obj;//返回结构体
        }
        #region 结构体转换
        /// <summary>
        /// Does the reverse of BytesToStuct and returns exactly Marshal.SizeOf bytes, so a round
        /// trip through both methods with the same type gives back the field values. Each
        /// ByValArray field of the struct passed in must hold at least its SizeConst elements, or
        /// the marshaller throws instead of serializing.
        /// </summary>
        public static byte[] StructToBytes(object structure)
        {
            // The argument arrives boxed as object, and SizeOf measures its runtime struct type,
            // so the size matches what BytesToStuct computes from typeof of the same struct.
            int size = Marshal.SizeOf(structure);//计算结构体空间大小
            IntPtr structPtr = Marshal.AllocHGlobal(size); //分配结构体大小内存空间
            byte[] bytes = new byte[size];
            // fDeleteOld is false because the block was just allocated and holds no earlier
            // structure whose sub-allocations would need releasing.
            Marshal.StructureToPtr(structure, structPtr, false);//将结构体拷贝到内存空间
            // Multi-byte fields such as float, short and int are copied in the machine's native
            // byte order, which is little-endian on x86 and x64.
            Marshal.Copy(structPtr, bytes, 0, size);  //从内存控件拷贝到byte数组
            Marshal.FreeHGlobal(structPtr);//释放内存控件
            return bytes; //返回byte数组      
        }
        #endregion
        #region 数据结构

        /// <summary>
        /// The first 82 members have no explicit values, so they take 0 to 81 in declaration order:
        /// Basic_informations 0, T_V_I_C_F_information 6, VOL 9, MUTE 10, SOURCE 11, ROUTING 12,
        /// GAIN 13, DELAY 14, Synchronous_data 27, Version_checking 28, filter_Type_code 30 through
        /// filter_CH_bypass_code 36, FIR_datas 43, channel_data_copy_code 51 (0x33),
        /// Save_Recall_data_code 59, serial_number_work_time_reset_code 71, Speaker_Name 77 and
        /// Power_code_Allot 81. Adding, removing or reordering a member in this run shifts every
        /// later value and so changes the byte that is sent.
        /// </summary>
        public enum Gongneng:byte {
            Basic_informations,
            Temperatures,
            Voltages,
            Currents,
            Clips,
            Faults,
            T_V_I_C_F_information,
            Monitor_code,
            contrast_set,
            VOL,
            MUTE,
            SOURCE,
        ROUTING,
            GAIN,
            DELAY,
            STANDBY,
            RESET,
            ROTARY_LOCK,
            INVERTED,
            Dynamics_Pro_f_Attack_code,
            Dynamics_Pro_f_hold_code,
            Dynamics_Pro_f_Release_code,
            Dynamics_filter_Point_f_code,
            Dynamics_Pro_f_Knee_code,
            DEQ_bypass_datas,
            DEQ_reset_datas,
            Dynamics_gain_code,
            Synchronous_data,
            Version_checking,
            Version_update,
            filter_Type_code,
            filter_boost_code,
            filter_freq_code,
            filter_freq_and_boost_code,
            filter_Q_code,
            filter_CH_reset_code,
            filter_CH_bypass_code,
            RMS_Limiter_Attack_code,
            RMS_Limiter_Release_code,
            RMS_Limiter_Threshold_code,
            peak_Limiter_hold_code,
            peak_Limiter_Decay_code,
            peak_Limiter_Threshold_code,
            FIR_datas,
            FIR_bypass,
            Source_sine_data_code,
            RMS_Limiter_bypas_code,
            peak_Limiter_bypas_code,
            RMS_Limiter_auto_code,
            DZ_DY_data_code,
            Bridge_change_code,
            channel_data_copy_code,
            filter_CH_data_code,
            Dynamics_filter_CH_data_code,
            peak_Limiter_CH_data_code,
            RMS_Limiter_CH_data_code,
            chx_input_data_code,
            chx_output_data_copy_code,
            chx_output_GC_data_code,
            Save_Recall_data_code,
            Customer_name_modify_code,
            Customer_bmp_change_code,
            Source_data_code,
            rs485_addr_change_code,
            rs485_Brt_change_code,
            Feedback_code,
            Feedback_bypass_code,
            Rs485_find,
            IOS_data_code,
            Noise_data_code,
            Input_vol_xuanniu_code,
            serial_number_work_time_reset_code,
            Load_data_code,
            Back_SW_Filter_code,
            Remote_control_information_code,
            MCU_time_code,
            Mono_Switch_code,
            Speaker_Name,
            local_ip_change_code,
            Analog_Matrix_input,
            Priority_inputs_code,
            Power_code_Allot,

            //以下为 UDP.cs / 各界面 与 RS485.cs 使用的同一功能的其它命名（功能码只有一个字节，同一功能取同一值）
            Initialization = Basic_informations,
            /// <summary>
            /// Each alias is assigned from an existing member, so it adds no new code and only
            /// repeats that member's byte. When several names share one value, Enum.ToString or
            /// GetName may return any of them, so names in logs or text are not reliable;
            /// Enum.Parse accepts any alias.
            /// </summary>
            basic_information = Basic_informations,
            IP_Device = Basic_informations,//远程设备：请求基本信息
            Query_total_output_volume_Gain = T_V_I_C_F_information,//心跳：温度/电压/电流/状态（RS485.cs 中为 case 6）
            R_INFO_Whole = T_V_I_C_F_information,
            Getall = T_V_I_C_F_information,//TCP 服务：查询运行状态（RDOrders 6）
            Monitor_Query_total_output_volume_Gain = Monitor_code,
            volume = VOL,
            vol_data_code = VOL,
            VOL1 = VOL,
            VolOut = VOL,
            VOL_IN_GET = VOL,
            FLAG_VOLUME = VOL,
            Syn_Setup = VOL,//编组：音量
            output_volume = VOL,
            c_Vol = VOL,
            Mute = MUTE,
            mute_data_code = MUTE,
            Setting_mute = MUTE,
            MUTE_GET = MUTE,
            FLAG_MUTE = MUTE,
            /// <summary>
            /// EQ carries MUTE's value 10 and not one of the filter codes 30 to 36, so go by the
            /// value and not the name.
            /// </summary>
            EQ = MUTE,//编组：静音（发送静音字节，等待 Mute_CopyData）
            single_voice_mute = MUTE,
            c_Mute = MUTE,
            Signal = SOURCE,
            soundSourceSwitching_Code = SOURCE,
            FLAG_SOURCE = SOURCE,
            single_voice = SOURCE,
            c_SourceSelect = SOURCE,
            Input_signal_point_routing_power_switch = ROUTING,
            signal_routing_code = ROUTING,
            FLAG_ROUTING = ROUTING,
            Gain_point_gain = GAIN,
            gain_data_code = GAIN,
            GainOut = GAIN,
            FLAG_GAIN = GAIN,
            vol_gain = GAIN,
            delay = DELAY,
            delay_data_code = DELAY,
            DelayOut = DELAY,
            DELAY_GET = DELAY,
            FLAG_DELAY = DELAY,
            vol_delay = DELAY,
            c_Delay = DELAY,
            Standby = STANDBY,
            Standby_data_code = STANDBY,
            RebootDevice = RESET,
            phase_invert = INVERTED,
            Setting_Reverse = INVERTED,
            PHASE_GET = INVERTED,
            FLAG_PHASE_INV = INVERTED,
            single_Inverted = INVERTED,
            c_DYNAMICS_Pro_F_Attack = Dynamics_Pro_f_Attack_code,
            c_DYNAMICS_Pro_F_Hold = Dynamics_Pro_f_hold_code,
            c_DYNAMICS_Pro_F_Release = Dynamics_Pro_f_Release_code,
            c_DYNAMICS_Pro_F_Filter_Point = Dynamics_filter_Point_f_code,
            c_DYNAMICS_Pro_F_Knee = Dynamics_Pro_f_Knee_code,
            c_DYNAMICS_BypassRequest = DEQ_bypass_datas,
            Set_DEQ_Bypass = DEQ_bypass_datas,
            Reset_dynamics_filter = DEQ_reset_datas,
            /// <summary>
            /// DEQ carries DEQ_reset_datas, which is 25; the DEQ bypass code DEQ_bypass_datas is
            /// 24.
            /// </summary>
            DEQ = DEQ_reset_datas,//DEQ 复位
            c_DYNAMICS_Gain = Dynamics_gain_code,
            Synchronize_instruction = Synchronous_data,
            SYNC = Synchronous_data,
            vol_recall_vol_data = Synchronous_data,//同步数据（快速拷贝）
            SyncDeviceInfo = Synchronous_data,
            Tongbuxinxi = Synchronous_data,
            ControlTool_Save = Synchronous_data,//把同步数据写回设备
            下载同步数据27 = Synchronous_data,
            /// <summary>
            /// Despite its long name, this alias carries Version_checking, 28;
            /// basic_controlProtocol_getVersion is the same byte.
            /// </summary>
            Confirm_whether_there_are_lines_between_the_volume_and_the_mute = Version_checking,//CheckingVN：读版本
            basic_controlProtocol_getVersion = Version_checking,
            Recipient_VN = Version_update,//ReceiveVN：升级应答
            basic_Update = Version_update,
            Type_Notice = filter_Type_code,
            Frequency_width_parameters = filter_freq_code,
            Frequency_widthGain_parameters = filter_freq_and_boost_code,
            Frequency_widthQ_parameters = filter_Q_code,
            CH_bypass = filter_CH_bypass_code,//RS485.cs 快速拷贝中为 case 36
            EQ_GET = filter_CH_bypass_code,//编组读 EQ 直通，回复由 CH_bypass 解析（EQpass_CopyData）
            h_AverageLimiter = RMS_Limiter_Attack_code,
            RMS_limit_Attack = RMS_Limiter_Attack_code,
            r_AverageLimiter = RMS_Limiter_Release_code,
            RMS_limit_Release = RMS_Limiter_Release_code,
            f_AverageLimiter = RMS_Limiter_Threshold_code,
            RMS_limit_Threshold = RMS_Limiter_Threshold_code,
            Peak_Limiter_hold = peak_Limiter_hold_code,
            peak_Limiter_hold_Code = peak_Limiter_hold_code,
            h_PeakLimiter = peak_Limiter_hold_code,
            peak_Hold = peak_Limiter_hold_code,
            /// <summary>
            /// The c_A2DP names map to the peak limiter codes: hold 40, decay 41 and threshold 42,
            /// plus bypass 47 at c_A2DP_Bypass. The RMS limiter codes are 37 to 39, with bypass 46
            /// and auto 48.
            /// </summary>
            c_A2DP_hold = peak_Limiter_hold_code,
            Peak_Limiter_Release = peak_Limiter_Decay_code,
            peak_Limiter_decay_Code = peak_Limiter_Decay_code,
            r_PeakLimiter = peak_Limiter_Decay_code,
            peak_limit = peak_Limiter_Decay_code,
            c_A2DP_Decay = peak_Limiter_Decay_code,
            Peak_Limiter_Threshold = peak_Limiter_Threshold_code,
            peak_Limiter_Threshold_Code = peak_Limiter_Threshold_code,
            f_PeakLimiter = peak_Limiter_Threshold_code,
            peak_Threshold = peak_Limiter_Threshold_code,
            c_A2DP = peak_Limiter_Threshold_code,
            DELAY_FIR = FIR_datas,
            fir_data_code = FIR_datas,
            fir_handle = FIR_datas,
            Qudaosanyin = FIR_datas,
            FIR读写 = FIR_datas,
            下载数据43 = FIR_datas,
            FIR_Bypass = FIR_bypass,
            FIR_bypass_code = FIR_bypass,
            FLAG_FIR = FIR_bypass,
            generate_sine = Source_sine_data_code,
            Bypass_production = RMS_Limiter_bypas_code,
            Limiter_Bypass = RMS_Limiter_bypas_code,
            Peak_Limiter_Bypass = peak_Limiter_bypas_code,
            peak_Limiter_bypass_Code = peak_Limiter_bypas_code,
            BypassPeakOut = peak_Limiter_bypas_code,
            peak_bypass = peak_Limiter_bypas_code,
            c_A2DP_Bypass = peak_Limiter_bypas_code,
            Average_automatic = RMS_Limiter_auto_code,
            Limiter_auto = RMS_Limiter_auto_code,
            Oupt_UVF = DZ_DY_data_code,//恒压/恒阻（setDzDy）
            Digital_Compensatio_Code = DZ_DY_data_code,
            f_ConverseCR_CutDY = DZ_DY_data_code,
            Bridge = Bridge_change_code,
            Bridge_Code = Bridge_change_code,
            Setting_BridgeEnabled = Bridge_change_code,
            Lock_settings = channel_data_copy_code,//setCH_data：通道数据拷贝（0x33）
            Channel_configuration_code = channel_data_copy_code,
            Equalizer = filter_CH_data_code,
            data_Processing_interactive_code = filter_CH_data_code,
            Input_and_output_dynamics_processing = Dynamics_filter_CH_data_code,
            drc_code = Dynamics_filter_CH_data_code,
            Peak_Limiter_Response_Query = peak_Limiter_CH_data_code,
            peak_Limiter_data_Code = peak_Limiter_CH_data_code,
            RMS_Limiter_Response_Query = RMS_Limiter_CH_data_code,
            RMS_Limiter_data_Code = RMS_Limiter_CH_data_code,
            Source_File = chx_output_data_copy_code,//输出通道（扬声器）数据拷贝
            speaker_data = chx_output_data_copy_code,
            /// <summary>
            /// IsQueryById, Source_File and speaker_data all send chx_output_data_copy_code, 57;
            /// chx_input_data_code is 56 and chx_output_GC_data_code is 58.
            /// </summary>
            IsQueryById = chx_output_data_copy_code,
            Save_Recall = Save_Recall_data_code,
            /// <summary>
            /// C# names are case-sensitive, so Save_Recall and save_recall are separate aliases
            /// that both hold 59, as Mute and MUTE both hold 10.
            /// </summary>
            save_recall = Save_Recall_data_code,
            save_recall_code = Save_Recall_data_code,
            ScenarioPreset = Save_Recall_data_code,
            Amend = Customer_name_modify_code,//设备名称 32 字节
            SETTING = Customer_name_modify_code,
            setDeviceName = Customer_name_modify_code,
            名称修改 = Customer_name_modify_code,
            Customer_card2 = Customer_bmp_change_code,
            bmp_get = Customer_bmp_change_code,
            Receive_Logo = Customer_bmp_change_code,
            Flag_gain_matching = Source_data_code,//各音源（模拟/数字/AES）的增益、延时匹配
            Feed_back_suppression_gain = Feedback_code,
            Power_Line_Feedback_Code = Feedback_code,
            FLAG_FEEDBACK = Feedback_code,
            c_FeedBack_width = Feedback_code,
            Bypass_inhibition_bypass = Feedback_bypass_code,
            c_FeedBack_bypass = Feedback_bypass_code,
            /// <summary>
            /// set_NAME sends IOS_data_code, 68. Device names use Customer_name_modify_code, 60,
            /// and channel names use Speaker_Name, 77.
            /// </summary>
            set_NAME = IOS_data_code,//setIOS_data：分包数据
            IOSwitch_datacode = IOS_data_code,
            Noise_gate_bypass = Noise_data_code,
            RDR_NoiseGateEnable = Noise_data_code,
            NoiseSwitch = Noise_data_code,
            Rotary_volume = Input_vol_xuanniu_code,
            Knob_Vol_code = Input_vol_xuanniu_code,
            Get_SerialNumber = serial_number_work_time_reset_code,
            请求序列号71 = serial_number_work_time_reset_code,
            OutputLoad = Load_data_code,
            FilterTpye = Back_SW_Filter_code,
            FilterHZ_fre = Back_SW_Filter_code,
            query_Source_table = serial_number_work_time_reset_code,//setSN_table：Remote_server_struct（序列号、运行时间），即 请求序列号71 的应答
            /// <summary>
            /// channel_configuration is 71 here, while Channel_configuration_code above is 51; the
            /// two names differ only in case and suffix but give different bytes.
            /// </summary>
            channel_configuration = serial_number_work_time_reset_code,
            Send_Current_Time = MCU_time_code,
            MONO_AND_AUDIT_MODE = Mono_Switch_code,
            source_name = Speaker_Name,//通道自定义名称 16 字节
            customNameSet = Speaker_Name,
            IsBand_Out_Zone = Speaker_Name,
            修改自定义名称 = Speaker_Name,
            名字 = Speaker_Name,
            自定义通道命名 = Speaker_Name,
            设置自定义名称 = Speaker_Name,
            interface_set = local_ip_change_code,
            Auto_Match_IP = local_ip_change_code,
            FLAG_BACKUP_CHOOSE = Priority_inputs_code,
            PowerLimiteParamenter = Power_code_Allot,

            //以下为新功能，取未用的值
            Comprehensive_DEQ_model = 83,//DEQ 通道数据（SynDEQ_Data / SynDEQ_Data1701 / 压限）
            /// <summary>
            /// The members set to 83 through 87 have explicit values and do not depend on the
            /// implicit run, which ends at 81; no name holds 82. A new member added after
            /// NG_SYS_LINK without a value would get 88, and because the enum is byte-backed any
            /// value above 255 fails to compile.
            /// </summary>
            EQ_data_code = Comprehensive_DEQ_model,
            四段可调均衡器 = Comprehensive_DEQ_model,
            Input_modelup = 84,//模拟输入类型（setAnalogType）
            SetAnalog = Input_modelup,
            FLAG_ANALOG_TYPE = Input_modelup,
            RTA = 85,
            NG_PLUGIN = 86,
            NG_SYS_LINK = 87

        };

        /// <summary>
        /// The implicit values are Response 0, NOT_Response 1, Request 2, Response_aa 3,
        /// Response_error 4, Response_bb 5, Response_cc 6 and Response_dd 7. The explicit members
        /// from 8 to 11 continue straight on from 7, and all the aliases repeat one of 0 to 4.
        /// </summary>
        public enum Responsed:byte {
            Response, NOT_Response,
            Request,
            Response_aa,
            Response_error,
            Response_bb,
            Response_cc,
            Response_dd,
            //以下为各界面使用的其它命名：状态码 0 设置并回复，1 设置不回复，2 请求数据，3 应答成功，4 重发
            RESPONSE = Response,
            RESPONSED = Response,
            RequestedReply = Response,
            response = Response,
            /// <summary>
            /// Set, No, NoRespond and 非响应 all give 1, the same byte as NOT_Response; Status.Slaver
            /// further down is also derived from Set and is 1.
            /// </summary>
            Set = NOT_Response,
            No = NOT_Response,
            NoRespond = NOT_Response,
            非响应 = NOT_Response,
            start = Request,
            request = Request,
            请求 = Request,
            读 = Request,
            get = Request,
            R = Request,
            IsRespond = Request,
            Direct_Answer = Request,
            调试需要回复2 = Request,
            /// <summary>
            /// OK is Response_aa, 3, and Retry is Response_error, 4.
            /// </summary>
            OK = Response_aa,
            Retry = Response_error,
            NoRespond_KeepSocket = 8,//不回复，保持连接（分组粘贴的中间包）
            Remove = 9,//移除（FIR）
            并发广播命令 = 10,
            循环模块指令 = 11
        };

        /// <summary>
        /// The values run from send_Data 0 to dante_data_er 5. networkData.data_state is a plain
        /// Byte, so a member has to be cast to byte to be stored there.
        /// </summary>
        public enum data_state : byte {
            send_Data,//发送
            ack_Data, //应答
            no_data,
            dante_ack,
            dante_data,
            dante_data_er
        };
        /// <summary>
        /// Backed by int with values 0 to 4. Save_Recall_data.mode is one byte, so storing one of
        /// these members there needs an explicit narrowing cast; all current values fit.
        /// </summary>
        public enum Save_Responsed :int 
        {
            read_nme,
            save_data,
            recall_data,
            clear_all_data,
            Scene_mode_names,
        };
        /// <summary>
        /// Backed by int with Analog 0, Digital 1 and AES3 2; the Source enum below gives the same
        /// three values as bytes.
        /// </summary>
        public enum source_type:int 
        {
            Analog,
            Digital,
            AES3
        };
        /// <summary>
        /// The values run from only_net 0 to none 7, with net_dante 2, which LineMode.DANTE_Dual
        /// repeats.
        /// </summary>
        public enum line_mode : byte
        {
            only_net,
            net_aes3,
            net_dante,
            RS485,
            RS485_aes3,
            dante_aes3,
            net_4aes3,
            none
        };
        /// <summary>
        /// Bridge 0, Mono 1 and Parallel 2 are 32-bit values, while Bridge_data below stores a
        /// single Byte, so a member must be narrowed to byte before it goes into that record.
        /// </summary>
        public enum bridge_mode : Int32
        {
            Bridge,
            Mono,
            Parallel
        };
        /// <summary>
        /// Bridge_data has no StructLayout attribute, but with a single byte field its marshalled
        /// size is 1 whatever the packing, and Syncdata_44 and its variants hold two of them in a
        /// row.
        /// </summary>
        public struct Bridge_data
        {
            public Byte Bridge;
        };


        /// <summary>
        /// The values run from Normal 0 through Standby 1, Fault 2 and so on to Lowload 10, in
        /// declaration order.
        /// </summary>
        public enum Jiqizhuangtai:byte {
            Normal,
            Standby,
            Fault,
            Warning,
            Overload,
            Clip,
            dcp_state,
            PowerError,
            None,
            Temp,
            Lowload
        };
        /// <summary>
        /// The values are input 0, Output 1, factory_mode 2 and user_mode 3. Every alias below
        /// resolves to 0 or 1, so no alias produces 2 or 3. Both 输入 and 输出 are 1.
        /// </summary>
        public enum in_out_flag : byte
        {
            input,
            Output,
            factory_mode,
            user_mode,
            //以下为其它命名
            Flag_In = input,
            IN = input,
            c_IN = input,
            IN_Page = input,
            Flag_Out = Output,
            OUT = Output,
            Out = Output,
            out_ = Output,
            output = Output,
            输出 = Output,
            out_flag = Output,
            GUIOut = Output,
            out_name_represent = Output,
            FIR_outport = Output,
            输入 = Output,//Chanel1To2 只用于低音/高音两个输出通道（RD_All 以 in_out_flag==0 为输入），按输出侧发送
            //设备级命令，不分输入输出，与 SendStruct(value,ch,obj) 一样发 0
            INT = input,
            /// <summary>
            /// These device-level aliases (INT, NULL, nothing, set, Send, all) are simply 0, the
            /// same byte as input.
            /// </summary>
            NULL = input,
            nothing = input,
            set = input,
            Send = input,
            all = input,
            WRITE = Output,//只用于 DEQ_Curve1701 的 DEQ 复位：DEQ 数据在输出侧（DEQ_Out 全用 SendStructOut，RD_All.setDEQ 写 getCHOutput）
            写 = Output,//只用于 FIR 读写（Window_FIR），与 UDP_tool 的 FIR_outport、CH_DataWindow 的 output 为同一命令
            发 = Output//只用于 DEQPage_MIDARA 的 DEQ 复位，同上
        }
        /// <summary>
        /// c12 is 1, the same number that delay_channel.c_12 and peak_channel.c_12 use.
        /// </summary>
        public enum In_channel : byte
        {
            c12 = 1//音源选择（第 2 路，c_11 / c_12 同一编号方式）
        }
        /// <summary>
        /// Analog is computed from in_out_flag.input, so it is 0 and follows that member if it ever
        /// changes. The cast is required because a member of one enum does not convert implicitly
        /// to another enum's base type.
        /// </summary>
        public enum LimiterType : byte
        {
            Analog = (byte)in_out_flag.input//作为 in_out_flag 发送（Limiters.Flag：0-Input，1-Output）；只用于输入通道 Channels.Limiter（RD_All.setInputRMSLimiter 写 getCHInput），按输入侧发送
        }
        /// <summary>
        /// DANTE_Dual is computed from line_mode.net_dante and equals 2; LineMode differs from
        /// line_mode only in case.
        /// </summary>
        public enum LineMode : byte
        {
            DANTE_Dual = (byte)line_mode.net_dante//双网线（网络 + Dante），不支持 AES
        }
        /// <summary>
        /// Out_high is 0 and Out_low is 1, the same numbers as Tongdao.out_H and Tongdao.out_L.
        /// </summary>
        public enum Output_flag : byte
        {
            Out_high = 0,//RD_All：ch==0 为高音
            Out_low = 1
        }
        /// <summary>
        /// These values repeat source_type's int values 0, 1 and 2 as bytes, so they can be written
        /// straight into one-byte fields such as Source_data.Source.
        /// </summary>
        public enum Source : byte
        {
            analog = (byte)source_type.Analog,
            digital = (byte)source_type.Digital,
            AES = (byte)source_type.AES3
        }
        public enum Status : byte
        {
            Slaver = (byte)Responsed.Set//从属设置，不回复
        }
        /// <summary>
        /// c_11 is 0 and c_12 is 1; peak_channel below uses the same two values.
        /// </summary>
        public enum delay_channel : byte
        {
            c_11 = 0,//Reverb_delay1
            c_12 = 1 //Reverb_delay2
        }
        public enum peak_channel : byte
        {
            c_11 = 0,
            c_12 = 1
        }
        /// <summary>
        /// c8 maps to 0, while c1 to c7 map to 1 to 7, so the digit in each name equals its value
        /// except for c8. mute_channel below uses the identical mapping.
        /// </summary>
        public enum vol_channel : byte
        {
            c8 = 0,//VolumeOut（RD_All：0 为总输出，1~7 为 Volume1~7）
            c1 = 1,
            c2 = 2,
            c3 = 3,
            c4 = 4,
            c5 = 5,
            c6 = 6,
            c7 = 7
        }
        public enum mute_channel : byte
        {
            c8 = 0,//muteOut
            c1 = 1,
            c2 = 2,
            c3 = 3,
            c4 = 4,
            c5 = 5,
            c6 = 6,
            c7 = 7
        }
        /// <summary>
        /// Serializes to 75 bytes: Machine_name at 0 to 31, Auto_name at 32 to 63,
        /// Local_mac_address at 64 to 69, then five single bytes at 70 to 74 ending with
        /// Machine_state. BytesToStuct returns null for this type when given fewer than 75 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Basic_information
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Auto_name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U1)]
            public Byte[] Local_mac_address;
            public Byte Gain_max;
            public Byte Analog_signal_Input_chx;
            public Byte Digital_signal_input_chx;
            public Byte Output_chx;
            public Byte Machine_state;
        };
        /// <summary>
        /// Has no StructLayout attribute, unlike its neighbours, so the default packing rules
        /// apply. It holds one Temperature, two Voltage, two Current and two state bytes. It shares
        /// its name with the Gongneng member of value 6, but the two are unrelated kinds of type
        /// member.
        /// </summary>
        public struct T_V_I_C_F_information
        {
            public Struct_test.Temperature s_Type_Temperature;

            public Struct_test.Voltage s_Voltage1;
            public Struct_test.Voltage s_Voltage2;

            public Struct_test.Current s_Current1;
            public Struct_test.Current s_Current2;

            public Byte Machine_state1;
            public Byte Machine_state2;
        };
        /// <summary>
        /// A single 4-byte float. It is reused as the volume field in many records, and
        /// Syncdata_ch_out_hs13 also uses it for a field named gain_out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct vol_data
        {
            public float vol;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct mute_data
        {
            public Byte mute;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Source_data
        {
            public Byte Source;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Input_signal_routing
        {
            public Byte Routing;
        };
        /// <summary>
        /// gain is a signed byte, so it can only hold whole values from -128 to 127, unlike the
        /// float volume and delay fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct gain_data
        {
            public sbyte gain;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct delay_data
        {
            public float delay;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Standby_data
        {
            public Byte Standby;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Rotary_encoder_to_lock
        {
            public Byte Rotary_lock;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Inverted_data
        {
            public Byte Inverted;
        };

        /// <summary>
        /// duan1 to duan6 are 0 to 5.
        /// </summary>
        public enum D_Duan : byte
        {
            duan1,
            duan2,
            duan3,
            duan4,
            duan5,
            duan6,
        }
        /// <summary>
        /// HP is 0, EQ1 to EQ8 are 1 to 8, and LP is 9. That makes ten indexes, matching the ten
        /// elements of input_filter_data.input and out_filter_data8.output; out_filter_data.output
        /// has only seven, so indexes 7 to 9 fall outside it.
        /// </summary>
        public enum Duan : byte
        {
            HP,
            EQ1,
            EQ2,
            EQ3,
            EQ4,
            EQ5,
            EQ6,
            EQ7,
            EQ8,
            LP
        }
        /// <summary>
        /// The attack, hold and release values are 2-byte signed shorts, with range -32768 to
        /// 32767.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Pro_f_Attack
        {
            public short filter_Attacks;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Pro_f_hold
        {
            public short filter_hold;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Pro_f_Release
        {
            public short filter_Release;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_filter_Point
        {
            /// <summary>
            /// Three R4 floats take 12 bytes, so any array assigned here must hold three elements.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.R4)]
            public Single[] filter_Point;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Processors_filter_freq
        {
            public float filter_freq;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Processors_filter_type
        {
            public Byte filter_type;
        };
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Pro_f_Knee
        {
            public Byte filter_Knee;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DEQ_bypass_data
        {
            public Byte bypass_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DEQ_reset_data
        {
            public Byte reset_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_gain
        {
            public Byte filter_gain;
        };
        /// <summary>
        /// Serializes to 21 bytes: attack at 0 to 1, hold at 2 to 3, release at 4 to 5, knee at 6,
        /// the three points at 7 to 18, gain at 19 and bypass at 20. The floats start at the odd
        /// offset 7 only because Pack = 1 removes padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Dynamics_Processors_filter_compressor
        {
            public Struct_test.Dynamics_Pro_f_Attack filter_Attack;
            public Struct_test.Dynamics_Pro_f_hold filter_hold;
            public Struct_test.Dynamics_Pro_f_Release filter_Release;
            public Struct_test.Dynamics_Pro_f_Knee filter_Knee;
            public Struct_test.Dynamics_filter_Point filter_Point;
            public Struct_test.Dynamics_gain filter_Gain;
            public Struct_test.DEQ_bypass_data filter_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Synchronous_data
        {
            /// <summary>
            /// The fields begin with the 32-byte name at 0 to 31, vol_in at 32 to 35 and mute_in at
            /// 36, then mute_out starting at 37. Synchronous_data1 further down repeats every field
            /// in the same order and adds only FirBypass at the end.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            public vol_data vol_in;

            public mute_data mute_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public mute_data[] mute_out;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Source_data[] Source;

            public Input_signal_routing signal_routing;

            public gain_data gain_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public gain_data[] gain_out;


            public delay_data delay_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public delay_data[] delay_out;
            public Standby_data Standbys; //是否 待机  待机1    开机0

            public Rotary_encoder_to_lock encoder_to_lock;//旋扭电位器 转锁定
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Inverted_data[] Inverted_data_out;//输出反相

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public RMS_Limiter_data[] RMS_Limiter_out;//限幅器有效值
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public peak_Limiter_data[] peak_data_out;//峰值限幅器



            public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;//压限参数数据


            public input_filter_data filter_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public out_filter_data[] filter_out;

            public Source_sine Source_sine_Hz;

            
        }
        //硬件13的同步头结构体
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Synchronous_data_hs13
        {
            /// <summary>
            /// The two 32-byte names sit at 0 to 31 and 32 to 63, with Standbys at 64. One input
            /// record and three output records follow, then link_input and link_output, each eight
            /// Int32 values taking 32 bytes in native byte order.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Scene_mode_name;//情景模式名称
            public Standby_data Standbys; //是否 待机  待机1    开机0

            public Syncdata_ch_in_hs13 Syn_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
            public Syncdata_ch_out_hs13[] Syn_outs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public int[] link_input;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public int[] link_output;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_400_100
        {
            /// <summary>
            /// The 32-byte name and the standby byte take offsets 0 to 32, followed by one
            /// input_data_4_1 and then three out_data_4_1 records.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            public Standby_data Standbys; //是否 待机  待机1    开机0
            public input_data_4_1 Input;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
            public out_data_4_1[] Outs;

        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct input_data_4_1
        {
            /// <summary>
            /// usb_blue is at 0, the seven R4 volumes take 28 bytes at 1 to 28, and the seven mute
            /// bytes are at 29 to 35, ahead of the three seven-band filter sets.
            /// </summary>
            public Byte  usb_blue;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.R4)]
            public Single[] vols;//输入音量
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.U1)]
            public Byte[] mutes;
            public Struct_test.filter_data_7 EQ5_xianlu;
            public Struct_test.filter_data_7 EQ5_huatong1;
            public Struct_test.filter_data_7 EQ5_huatong2;
            public SByte feedback; //反馈音量 暂时保留 没用的
            public Byte feedback_bypass;//反馈数据暂时保留没用的
            public Single reverb;//混响暂时保留没用的
           
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct out_data_4_1
        {
            /// <summary>
            /// The output filter here is out_filter_data with seven bands, and vol_out and maxV are
            /// bare floats rather than vol_data wrappers; the bytes are the same 4 bytes either
            /// way.
            /// </summary>
            public Struct_test.out_filter_data EQ5_out;
            public float vol_out;
            public Inverted_data Inverted_data_out;
            public delay_data delay_out;
            public float maxV;
            public peak_Limiter_data peak_data_out;
            public mute_data mute_out;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_44
        {
            /// <summary>
            /// The name, standby, lock and two Bridge_data bytes take the first 36 bytes, then come
            /// four Syncdata_ch records and the two 8-entry Int32 link arrays. Syncdata_44_MIDARA
            /// and Syncdata_YW23 share this shape and differ only in the channel record type, so
            /// their first 36 bytes have the same offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            public Standby_data Standbys; //是否 待机  待机1    开机0
            public Rotary_encoder_to_lock encoder_to_lock;//旋扭电位器 转锁定
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Bridge_data[] bridges;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public Syncdata_ch[] Syncs;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public Int32[] link_input;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public Int32[] link_output;
        }



        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_44_MIDARA
        {
            /// <summary>
            /// This record matches Syncdata_44 field for field except that its four channel records
            /// are Syncdata_ch_MIDARA, so the total size and the offset of the link arrays differ.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            public Standby_data Standbys; //是否 待机  待机1    开机0
            public Rotary_encoder_to_lock encoder_to_lock;//旋扭电位器 转锁定
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Bridge_data[] bridges;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public Syncdata_ch_MIDARA[] Syncs;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public Int32[] link_input;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public Int32[] link_output;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_YW23
        {
            /// <summary>
            /// This record matches Syncdata_44 except that its four channel records are
            /// Syncdata_ch_yw23, whose output filter has ten bands.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            public Standby_data Standbys; //是否 待机  待机1    开机0
            public Rotary_encoder_to_lock encoder_to_lock;//旋扭电位器 转锁定
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Bridge_data[] bridges;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public Syncdata_ch_yw23 [] Syncs;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public Int32[] link_input;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I4)]
            public Int32[] link_output;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch
        {
            /// <summary>
            /// Each channel record holds both input-side and output-side settings. Fields are
            /// serialized in declaration order, so the input comments further down do not move any
            /// fields; the record ends with the one-byte dzdy and fir_bypass.
            /// </summary>
            public vol_data vol_in;

            public mute_data mute_in;//输入静音
            public mute_data mute_out;

            //输入部分
            public Source_data Source;
            public Input_signal_routing signal_routing;
            public gain_data gain_in;//输入增益
            public gain_data gain_out; //衰减器
            public delay_data delay_in;

            public delay_data delay_out;

            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值       
            public peak_Limiter_data peak_data_out;//峰值限幅器

            public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;//压限参数数据


            //输入部分
            public input_filter_data filter_in;
            public out_filter_data filter_out;

            public DZ_DY dzdy;

            public FIR_Bypass fir_bypass;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_MIDARA
        {
            /// <summary>
            /// Starts with two gain_matching_data of 8 bytes each (float volume, then float delay)
            /// and a four-column matrix of 5-byte entries. Unlike Syncdata_ch, the input volume
            /// vol_In comes last, so the two records cannot be read as each other.
            /// </summary>
            public gain_matching_data Ana_gain_matching;//输入增益
            public gain_matching_data Dig_gain_matching;
            public matrix_ch_data routing_mixing;//混音矩阵


            
            public vol_data vol_out;//输出音量
            public mute_data mute_out;//输出静音
            public Source_data Source;//输出点播 正弦波通道
            public delay_data delay_out;

            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值       
            public peak_Limiter_data peak_data_out;//峰值限幅器

            public input_filter_data filter_in;
            public out_filter_data filter_out;


            public DZ_DY dzdy;//电源电流开关

            public FIR_Bypass fir_bypass;

            public vol_data vol_In;//音量输入
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_yw23
        {
            /// <summary>
            /// Identical to Syncdata_ch except that filter_out is out_filter_data8 with ten bands
            /// instead of seven, so each record is three filter_data entries longer.
            /// </summary>
            public vol_data vol_in;

            public mute_data mute_in;//输入静音
            public mute_data mute_out;

            //输入部分
            public Source_data Source;
            public Input_signal_routing signal_routing;
            public gain_data gain_in;//输入增益
            public gain_data gain_out; //衰减器
            public delay_data delay_in;

            public delay_data delay_out;

            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值       
            public peak_Limiter_data peak_data_out;//峰值限幅器

            public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;//压限参数数据


            //输入部分
            public input_filter_data filter_in;
            public out_filter_data8 filter_out;

            public DZ_DY dzdy;

            public FIR_Bypass fir_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_in
        {
            /// <summary>
            /// Holds only input-side fields. Fields found in Syncdata_ch, such as mute_out,
            /// signal_routing and gain_out, are absent here, so the compressor and filter fields
            /// sit at different offsets than in Syncdata_ch.
            /// </summary>
            public vol_data vol_in;

            public mute_data mute_in;//输入静音

            //输入部分
            public Source_data Source;
            public gain_data gain_in;//输入增益
            public delay_data delay_in;
            public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;//压限参数数据

            //输入部分
            public input_filter_data filter_in;
            public FIR_Bypass fir_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_in_hs13
        {
            /// <summary>
            /// Four bytes of volume, one mute byte and four bytes of delay take offsets 0 to 8,
            /// then the input filter set starts at 9.
            /// </summary>
            public vol_data vol_in;//输入音量
            public mute_data mute_in;//输入静音  
            public delay_data delay_in;//输入延时
            public input_filter_data filter_in;//输入滤波
        };
        //硬件13输出的路通道同步数据
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_out_hs13
        {
            /// <summary>
            /// gain_out is a 4-byte vol_data float in this record, while Syncdata_ch_out uses the
            /// 1-byte signed gain_data for a field of the same name.
            /// </summary>
            public vol_data gain_out;
            public vol_data vol_out;
            public mute_data mute_out;//输出静音
            public delay_data delay_out; //输出延时

            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值       
            public peak_Limiter_data peak_data_out;//峰值限幅器
            public out_filter_data filter_out;
            public DZ_DY dzdy;//电源电流开关
            public FIR_Bypass fir_bypass;//同步 fir开关控制
            public CH_bypass_data Noise_out;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_out
        {
            /// <summary>
            /// This output-only record orders its fields mute, gain, delay, inversion, limiters,
            /// filter and dzdy, which is not the order that Syncdata_ch_out_hs13 uses.
            /// </summary>
            public mute_data mute_out;//输出静音
            public gain_data gain_out; //衰减器
            public delay_data delay_out;
            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值       
            public peak_Limiter_data peak_data_out;//峰值限幅器
            public out_filter_data filter_out;
            public DZ_DY dzdy;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Syncdata_ch_outUser
        {
            /// <summary>
            /// A reduced output record with only mute, the two limiters and dzdy.
            /// </summary>
            public mute_data mute_out;//输出静音
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值       
            public peak_Limiter_data peak_data_out;//峰值限幅器
            public DZ_DY dzdy;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct output_chx_all_data_channel
        {
            /// <summary>
            /// The 32-byte name is at 0 to 31 and the 512 R4 coefficients take 2048 bytes at 32 to
            /// 2079, so fir_bypass lands at 2080, ahead of the seven-band filter and the remaining
            /// output settings.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512, ArraySubType = UnmanagedType.R4)]
            public float[] fir512_data;
            public FIR_Bypass fir_bypass;
            public out_filter_data filter_out_Single_channel;
            public vol_data vol_out;//输出音量
            public delay_data delay_out;

            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out_Single_channels;//限幅器有效值       
            public peak_Limiter_data peak_data_out_Single_channels;//峰值限幅器

            public mute_data mute_out;//输出静音
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CH_bypass_data
        {
            /// <summary>
            /// A single byte, used as the f_CH_bypass that closes each filter set and as Noise_out
            /// in some output records.
            /// </summary>
            public Byte bypass_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct routing_matrix
        {
            /// <summary>
            /// A float volume followed by a mute byte, 5 bytes per matrix entry.
            /// </summary>
            public vol_data vol_matrix;
            public mute_data mute_matrix;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Synchronous_data1
        {
            /// <summary>
            /// Matches Synchronous_data field for field and adds a 2-byte FirBypass at the end.
            /// Because BytesToStuct reads only the leading bytes, a Synchronous_data1 buffer can
            /// also be parsed as Synchronous_data, losing FirBypass; a Synchronous_data buffer is 2
            /// bytes short for this type, so that direction returns null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;//设备名称
            public vol_data vol_in;

            public mute_data mute_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public mute_data[] mute_out;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Source_data[] Source;

            public Input_signal_routing signal_routing;

            public gain_data gain_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public gain_data[] gain_out;


            public delay_data delay_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public delay_data[] delay_out;
            public Standby_data Standbys; //是否 待机  待机1    开机0

            public Rotary_encoder_to_lock encoder_to_lock;//旋扭电位器 转锁定
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Inverted_data[] Inverted_data_out;//输出反相

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public RMS_Limiter_data[] RMS_Limiter_out;//限幅器有效值
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public peak_Limiter_data[] peak_data_out;//峰值限幅器



            public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;//压限参数数据


            public input_filter_data filter_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public out_filter_data[] filter_out;

            public Source_sine Source_sine_Hz;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public Byte[] FirBypass;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct T_Inf_400_100
        {
            /// <summary>
            /// Holds one Temperature, three Voltage and three Current records (4 bytes each), then
            /// three state bytes at the end, 31 bytes in all.
            /// </summary>
            public Temperature T;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public Voltage[] Vs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public Current[] As;
            
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
            public Byte[] States;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct T_V_I_C_F_information_44
        {
            /// <summary>
            /// Holds five Temperature, four Voltage and four Current records, then four state
            /// bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U1)]
            public Temperature[] Ts;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public Voltage[] Vs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public Current[] As;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public Byte[] States;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Temperature
        {
            /// <summary>
            /// Temperature, Voltage and Current each wrap one 4-byte float, so an array of n of
            /// them serializes to 4n bytes.
            /// </summary>
            public float temperature_all;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Voltage
        {
            public float Voltage_all;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Current
        {
            public float Current_all;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct networkData
        {

            /// <summary>
            /// Serializes to 10 bytes: data_flag at 0 to 1, machine_mode at 2 to 3, packets_count
            /// at 4, packets_lastlenth at 5 to 6, packets_stepcount at 7, data_state at 8 and
            /// padding_data at 9. packets_count and packets_stepcount are single bytes, so they
            /// stop at 255.
            /// </summary>
            public UInt16 data_flag;
            public Int16 machine_mode;
            /// <summary>
            /// A byte count can hold at most 255.
            /// </summary>
            public Byte packets_count;
            public Int16 packets_lastlenth;
            public Byte packets_stepcount;
            public Byte data_state;//数据是发送数据 读取数据
            public Byte padding_data;

        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct structHeader
        {
            /// <summary>
            /// Serializes to 10 bytes: Head 0, Function_code 1, Status_code 2, chx 3, Segment 4,
            /// Link 5 to 8, in_out_flag 9. Without Pack = 1 the int would be aligned to offset 8
            /// and the record would grow to 16 bytes. Example: Function_code set to
            /// (byte)Gongneng.VOL and Status_code set to (byte)Responsed.Request put 9 at index 1
            /// and 2 at index 2; getContactByte with a 4-byte vol_data then gives a 14-byte
            /// message.
            /// </summary>
            public Byte Head;//头文件标注
            public Byte Function_code;//功能代码
            public Byte Status_code;//实时状态代码
            public Byte chx;//设备通道
            public Byte Segment;//分段发送处理
            /// <summary>
            /// Written in native byte order, so on a little-endian machine a Link of 1 becomes
            /// bytes 01 00 00 00 at offsets 5 to 8.
            /// </summary>
            public int Link;//级联编号数据
            public Byte in_out_flag;   //1输入  2输出 3 电脑输出模式    4用户模式  000011111111
        }
        /// <summary>
        /// out_H is 0, out_L is 1 and out_C is 2.
        /// </summary>
        public enum Tongdao : byte
        {
            out_H,//高音
            out_L,//低音
            out_C //中音

        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct usart_baudatrs
        {
            /// <summary>
            /// A 4-byte int in native byte order.
            /// </summary>
            public int usart_baudatr;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct usart_addres
        {
            /// <summary>
            /// Serializes to 7 bytes: the address byte at 0, then the 6-byte mac_RS485 at 1 to 6.
            /// </summary>
            public Byte usart_addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U1)]
            public Byte[] mac_RS485;

        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Source_sine
        {
            public float freq_data;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct gain_matching_data
        {
            /// <summary>
            /// Serializes to 8 bytes: the float volume at 0 to 3 and the float delay at 4 to 7.
            /// </summary>
            public vol_data vol_matching;
            public delay_data delay_matching;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct matrix_ch_data
        {
            /// <summary>
            /// Holds four routing_matrix entries of 5 bytes each, volume before mute in each.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
            public routing_matrix[] matrixs;//列 

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Save_Recall_data
        {
            /// <summary>
            /// Serializes to 34 bytes: mode at 0, ch_x at 1 and the 32-byte buffers at 2 to 33.
            /// </summary>
            public Byte mode;
            public Byte ch_x;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] buffers;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Save_Recall_Name
        {
             /// <summary>
             /// A fixed 32-byte name. Save_Recall_NameS holds 16 of them and Save_Recall_NameS_24
             /// holds 24, giving 512 and 768 bytes.
             /// </summary>
             [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
             public Byte[] name;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Save_Recall_NameS
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            public Save_Recall_Name[] Names;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Save_Recall_NameS_24
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24, ArraySubType = UnmanagedType.U1)]
            public Save_Recall_Name[] Names;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Customer_bmps
        {
            /// <summary>
            /// Always exactly 1536 bytes, so BytesToStuct returns null for this type when given
            /// fewer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1536, ArraySubType = UnmanagedType.U1)]
            public Byte[] Customer_bmp;
        };
        //输入滤波压限滤波数据结构
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct boost_data
        {
            public float boost_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct freq_data
        {
            public float freq_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct filter_freq_and_boost_data
        {
            /// <summary>
            /// Frequency comes before boost here, the reverse of filter_data, where boost precedes
            /// frequency.
            /// </summary>
            public freq_data f_freq;
            public boost_data f_boost;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Q_data
        {
            public float Q_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct type_data
        {
            /// <summary>
            /// The filter type is a signed byte, range -128 to 127.
            /// </summary>
            public sbyte type_datas;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct filter_data_7
        {

            /// <summary>
            /// Seven filter_data entries followed by one bypass byte; filter_data_3 below is the
            /// three-entry form.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.U1)]
            public filter_data[] filter;
            public CH_bypass_data f_CH_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct filter_data_3
        {

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
            public filter_data[] filter;
            public CH_bypass_data f_CH_bypass;
            
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct input_filter_data
        {
            /// <summary>
            /// Ten filter_data entries, one per Duan index from HP to LP, followed by one bypass
            /// byte.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10, ArraySubType = UnmanagedType.U1)]
            public filter_data[] input;
            public CH_bypass_data f_CH_bypass;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct out_filter_data
        {
            /// <summary>
            /// Only seven entries, three fewer than input_filter_data and out_filter_data8, so
            /// records built on this type are shorter.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.U1)]
            public filter_data[] output;

            public CH_bypass_data f_CH_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct out_filter_data8
        {
            /// <summary>
            /// Same as out_filter_data but with ten entries.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10, ArraySubType = UnmanagedType.U1)]
            public filter_data[] output;

            public CH_bypass_data f_CH_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct filter_data
        {
            /// <summary>
            /// Serializes to 14 bytes: type at 0, boost at 1 to 4, freq at 5 to 8, Q at 9 to 12 and
            /// the reset byte at 13.
            /// </summary>
            public type_data f_Type;
            public boost_data f_boost;
            public freq_data f_freq;
            public Q_data f_Q;
            public CH_reset_data f_CH_reset;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CH_reset_data
        {
            public Byte reset_datas;
        };
        //压限数据的数据结构 限幅采取的数据结构
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_Limiter_Attack
        {
            public short RMS_Limiter_Attacks;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_Limiter_Release
        {
            /// <summary>
            /// The RMS release is a single byte (0 to 255), while the peak limiter's decay below is
            /// a 2-byte short.
            /// </summary>
            public Byte RMS_Limiter_Releases;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_Limiter_Threshold
        {
            public float RMS_Limiter_Thresholds;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_Limiter_Bypass
        {
            public Byte RMS_Limiter_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_Limiter_Auto
        {
            public Byte RMS_Limiter_auto;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_Limiter_data
        {
            /// <summary>
            /// Serializes to 13 bytes: attack at 0 to 1, release at 2, threshold at 3 to 6, bypass
            /// at 7, auto at 8 and RMS_Limiter_max at 9 to 12.
            /// </summary>
            public RMS_Limiter_Attack f_RMS_Limiter_Attack;
            public RMS_Limiter_Release f_RMS_Limiter_Release;
            public Struct_test.RMS_Limiter_Threshold f_RMS_Limiter_Threshold;
            public RMS_Limiter_Bypass f_RMS_Limiter_Bypass;
            public RMS_Limiter_Auto f_RMS_Limiter_Auto;
            public float RMS_Limiter_max;
        };
        /// <summary>
        /// DZ_DY has no StructLayout attribute, but with one byte field its marshalled size is 1.
        /// </summary>
        public struct DZ_DY
        {
            public Byte CPCR;
        };
        #region 峰值限幅器数据
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct peak_Limiter_hold
        {
            public short peak_Limiter_holds;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct peak_Limiter_Decay
        {
            public short peak_Limiter_Decays;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct peak_Limiter_Threshold
        {
            public float peak_Limiter_Thresholds;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct peak_Limiter_Bypass
        {
            public Byte peak_Limiter_bypass;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct peak_Limiter_data
        {
            /// <summary>
            /// Also 13 bytes, with different offsets from RMS_Limiter_data: hold at 0 to 1, decay
            /// at 2 to 3, threshold at 4 to 7, bypass at 8 and peak_Limiter_max at 9 to 12.
            /// </summary>
            public peak_Limiter_hold f_peak_Limiter_hold;
            public peak_Limiter_Decay f_peak_Limiter_Decay;
            public peak_Limiter_Threshold f_peak_Limiter_Threshold;
            public peak_Limiter_Bypass f_peak_Limiter_Bypass;
            public float peak_Limiter_max;
        };
        #endregion
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FIR_DATA
        {
            /// <summary>
            /// 256 R4 floats take 1024 bytes; FIR_DATA512 below takes 2048.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.R4)]
            public float[] fir_data;

        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FIR_DATA512
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512, ArraySubType = UnmanagedType.R4)]
            public float[] fir_data;

        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FIR_Bypass
        {
            /// <summary>
            /// A single byte; the channel records carry it as their last or near-last field.
            /// </summary>
            public Byte fir_bypass;

        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IOS_send_data
        {
            /// <summary>
            /// Three Int16 values take 6 bytes, followed by the fixed 2048-byte send_data, so a
            /// serialized record is always 2054 bytes whatever packets_lenth says, and send_data
            /// must be a full 2048-element array.
            /// </summary>
            public Int16 sum_packets_count;
            public Int16 step_count;
            public Int16 packets_lenth;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048, ArraySubType = UnmanagedType.U1)]
            public Byte[] send_data;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Receive_zhenma
        {
            /// <summary>
            /// Two Int16 values, 4 bytes in native byte order.
            /// </summary>
            public Int16 re_zhenma_max_length;
            public Int16 re_zhenma_lastbyt_lenth;

        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct YW_Syn23
        {
            /// <summary>
            /// The two 32-byte names sit at 0 to 31 and 32 to 63, with standby at 64 and lock at
            /// 65, followed by two input records and three output records. Unlike Syncdata_YW23 it
            /// has no bridge bytes and no link arrays.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Machine_Dname;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public Byte[] Scene_mode_name;
            public Standby_data Standbys; //是否 待机  待机1    开机0
            public Rotary_encoder_to_lock encoder_to_lock;//旋扭电位器 转锁定
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
            public YW_Syn23_InCH[] Syn_in;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
            public YW_Syn23_OutCH[] Syn_out;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct YW_Syn23_InCH
        {
            /// <summary>
            /// Each input record carries its own two mix entries, matrix1 and matrix2, and keeps
            /// vol_in and vol_knob at the end.
            /// </summary>
            public Source_data Source;
            public mute_data mute_in;
            public delay_data delay_in;
            public input_filter_data filter_in;
            public routing_matrix matrix1;//输入通道1的混音数据
            public routing_matrix matrix2;//输入通道2的混音数据
            public vol_data vol_in;
            public vol_data vol_knob;

        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct YW_Syn23_OutCH
        {
            /// <summary>
            /// Each output record opens with fir_bypass and a ten-band filter set, and keeps
            /// mute_out as the last byte.
            /// </summary>
            public FIR_Bypass fir_bypass;
            public out_filter_data8 filter_out;
            public vol_data vol_out;
            public delay_data delay_out;
            public Inverted_data Inverted_data_out;//输出反相
            public RMS_Limiter_data RMS_Limiter_out;//限幅器有效值
            public peak_Limiter_data peak_data_out;//峰值限幅器
            public CH_bypass_data Noise_out;
            public mute_data mute_out;
        };
    }
        #endregion
}
