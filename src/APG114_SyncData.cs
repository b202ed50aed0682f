/*
 * Declares Syncdata_44_115, a packed record holding a 32-byte name, standby and encoder-lock data,
 * two bridge entries, four Struct_test.Syncdata_ch_MIDARA channel records, two link tables and a
 * 32-byte scene name. The fields are laid out in declaration order with no alignment gaps.
 */
using System.Runtime.InteropServices;

namespace 上位机控制程序1
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_115
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Struct_test.Standby_data Standbys;
        public Struct_test.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_test.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Struct_test.Syncdata_ch_MIDARA[] Syncs;
        /// <summary>
        /// Each link table holds eight 4-byte ints, 32 bytes inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }
}
