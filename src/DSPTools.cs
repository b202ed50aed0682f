/*
 * Declares value types whose fields map one to one onto fixed-size binary records. Sequential
 * layout with Pack = 1 places each field directly after the previous one with no padding, and
 * every array gets a fixed element count through MarshalAs ByValArray. Several records nest others
 * by value, such as FIR_DATA inside the speaker records and StruDEQ_Points inside SynDEQ_Data, so
 * resizing or reordering an inner type shifts every later offset of the outer one. The types hold
 * no behaviour or shared state; only their field order and sizes matter when they are marshalled
 * to and from unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    //实时功率
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_M_One
    {
        /// <summary>
        /// The record is 32 bytes: powerT 4, Vs 8, As 8, States 2, Vs_In 8 and States_In 2, each
        /// array holding two entries.
        /// </summary>
        public float powerT;
        /// <summary>
        /// When this struct is marshalled to unmanaged memory, each ByValArray must hold exactly
        /// its SizeConst elements or Marshal.StructureToPtr throws. When reading back, the
        /// marshaller creates arrays of that length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States_In;
    }

    //实时功率
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_1To1_2
    {
        /// <summary>
        /// The record is 19 bytes: 4 + 8 + 2, then single V_In (4) and state_In (1) values in place
        /// of the two-entry input arrays of Heart_Inf_M_One.
        /// </summary>
        public float powerT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
        public float V_In;
        public byte state_In;
    }

    //实时功率
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Active
    {
        /// <summary>
        /// Ts holds five floats while every other array holds four, so the record is 76 bytes: 20 +
        /// 16 + 16 + 4 + 16 + 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States_In;
    }

    //实时功率
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Whole117
    {
        /// <summary>
        /// This has the same leading fields as Heart_Inf_Active but no States_In, giving 72 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
    }

    //实时功率
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Whole118
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        /// <summary>
        /// limiters and InStates add 16 + 4 bytes to the Heart_Inf_Whole117 layout, 92 bytes in
        /// all. InStates is signed, so each entry ranges from -128 to 127.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] limiters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public sbyte[] InStates;
    }

    //功放优先级
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruPriority
    {
        public byte First;
        public byte Second;
        public byte Backup;
        /// <summary>
        /// Threshold is the only signed member. The record is 4 bytes, with First at offset 0 and
        /// Threshold at offset 3.
        /// </summary>
        public sbyte Threshold;
    }

    //DEQ值
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruDEQ_Points
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Points;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Data
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int16[] Attack_Times;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int16[] Hold_Times;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int16[] Release_Times;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Knees;
        /// <summary>
        /// Four StruDEQ_Points of 16 bytes each take 64 bytes, so SynDEQ_Data totals 8 + 8 + 8 + 4
        /// + 64 + 12 + 1 = 105 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public StruDEQ_Points[] BandPoints;
        /// <summary>
        /// This holds three frequencies against the four entries of each per-band array above, 12
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Frequencys;
        public byte bypass;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Data1701
    {
        /// <summary>
        /// The record is 18 bytes: one set of four points, then single Knee and bypass bytes
        /// instead of SynDEQ_Data's per-band arrays.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Points;
        public byte Knee;
        public byte bypass;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS_40
    {
        /// <summary>
        /// Forty Save_Recall_Name records are laid end to end, so this struct's size is forty times
        /// that type's size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public Struct_test.Save_Recall_Name[] Names;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_116
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        /// <summary>
        /// The 2080-byte FIR_DATA is embedded by value at this offset, right after the 32-byte
        /// name.
        /// </summary>
        public FIR_DATA fir512_data;

        public Struct_test.FIR_Bypass fir_bypass;
        public Struct_test.out_filter_data filter_out;
        public Struct_test.vol_data vol_out;
        public Struct_test.delay_data delay_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.mute_data mute_out;
        public float load_data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_117
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public FIR_DATA fir512_data;

        /// <summary>
        /// Unlike SpeakerData_116, bypass, volume, delay, inversion and mute are plain bytes and
        /// floats here rather than Struct_test types, so the two layouts are not interchangeable.
        /// </summary>
        public byte fir_bypass;
        public Struct_test.input_filter_data filter_out;
        public float vol_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public byte mute_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SpeakerName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_Fentetro
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public FIR_DATA fir512_data;

        public byte fir_bypass;
        public Struct_test.input_filter_data filter_out;
        public float vol_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public byte mute_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SpeakerName;
        /// <summary>
        /// deqData appends the 105-byte SynDEQ_Data after fields that match SpeakerData_117 in
        /// order.
        /// </summary>
        public SynDEQ_Data deqData;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_Ixratra
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public FIR_DATA fir512_data;

        public Struct_test.FIR_Bypass fir_bypass;
        /// <summary>
        /// Apart from this field, which uses input_filter_data instead of out_filter_data, the
        /// layout matches SpeakerData_116.
        /// </summary>
        public Struct_test.input_filter_data filter_out;
        public Struct_test.vol_data vol_out;
        public Struct_test.delay_data delay_out;
        public Struct_test.Inverted_data Inverted_data_out;
        public Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public Struct_test.peak_Limiter_data peak_data_out;
        public Struct_test.mute_data mute_out;
        public float load_data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_GALVEMEX
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        /// <summary>
        /// There is no FIR_DATA here, and mute_out comes before delay_out, which differs from the
        /// order in SpeakerData_117.
        /// </summary>
        public Struct_test.out_filter_data filter_out;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SpeakerName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_RENTANIX
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public byte Standbys;
        public byte bridge;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_RENTANIX[] Synchs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte gain_in;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Remote_server_struct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] ip_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] mac_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] serial_number;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_type;
        /// <summary>
        /// run_time is a 4-byte unsigned value at offset 74: ip 4 + mac 6 + 32 + 32.
        /// </summary>
        public UInt32 run_time;
        /// <summary>
        /// These two one-byte fields occupy offsets 78 and 79 in declaration order, Amplifier_State
        /// sits at 80, and the 12-byte mcu_identifier brings the record to 93 bytes.
        /// </summary>
        public byte max_temp_chx, max_temp_data;
        public byte Amplifier_State;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] mcu_identifier;
    }



    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_DATA
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] fir_name;//名称
        /// <summary>
        /// 512 floats take 2048 bytes after the 32-byte name, so FIR_DATA is 2080 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] fir_data;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Back_SW_Filter
    {
        public byte filterType;
        /// <summary>
        /// With Pack = 1 filterHz sits at offset 1 and the record is 5 bytes. Default packing would
        /// move it to offset 4 and make the record 8 bytes.
        /// </summary>
        public float filterHz;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IntStruct
    {
        /// <summary>
        /// A single 4-byte int is wrapped so it can be marshalled the same way as the other
        /// records.
        /// </summary>
        public int num;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Power_Allot
    {
        /// <summary>
        /// The record is 40 bytes: two four-entry byte arrays (4 + 4), then the four-entry Load and
        /// Voltage float arrays (16 + 16).
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DZDY_Mode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Auto;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Load;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Voltage;
    }
}
