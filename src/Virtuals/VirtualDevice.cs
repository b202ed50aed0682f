/*
 * Keeps an editable per-channel view of a virtual device's sync byte block. The constructor
 * decodes VDInfo.SynDatas as SynData_Ixratra117 into VirtualCH_Data items. SetSynData and
 * setEQData decode the block again, overwrite fields and write the re-encoded bytes back to
 * VDInfo.SynDatas, so the shared info object holds the current bytes. Every step is skipped when
 * the byte length differs from the struct size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    public class VirtualDevice_Data
    {
        public List<VirtualCH_Data> VDatas = new List<VirtualCH_Data>();
        VirtualDevice_Info VDInfo;

        public string MAC = "";

        public VirtualDevice_Data(VirtualDevice_Info vdi)
        {
            VDInfo = vdi;
            MAC = vdi.VirtualMAC;


            if (VDInfo.SynDatas == null)
            {
                // A missing block falls back to the VirtualTool default before decoding.
                VDInfo.SynDatas = VirtualTool.VirtualData_Sync118;
            }

            // On a size mismatch VDatas stays empty, so getCHData returns null for every channel
            // and SetSynData writes nothing.
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Ixratra117)) == VDInfo.SynDatas.Length)
            {
                SynData_Ixratra117 synData117 = (SynData_Ixratra117)Udp.UDP_tool.BytesToStuct(VDInfo.SynDatas, typeof(SynData_Ixratra117));

                // Channel count comes from VirtualTD, and each index reads Syncs directly.
                for (int i = 0; i < vdi.VirtualTD; i++)
                {
                    VirtualCH_Data vcd = new VirtualCH_Data();
                    // Flags are inverted: bypass 0 gives EQIsEnabled true and mute_out 0 gives
                    // Mute true, while Inverted_data_out 1 gives Phase true.
                    vcd.EQIsEnabled = synData117.Syncs[i].filter_in.f_CH_bypass.bypass_datas == 0;
                    vcd.Mute = synData117.Syncs[i].mute_out == 0;
                    vcd.Phase = synData117.Syncs[i].Inverted_data_out == 1;
                    vcd.Vol = synData117.Syncs[i].vol_In;
                    vcd.Delay = synData117.Syncs[i].delay_in;

                    this.VDatas.Add(vcd);
                }
            }
        }

        public VirtualCH_Data getCHData( int td)
        {
            if (td >= 0 && td < this.VDatas.Count)
                return this.VDatas[td];
            else
                return null;
        }

        public void SetSynData()
        {
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Ixratra117)) == this.VDInfo.SynDatas.Length)
            {
                SynData_Ixratra117 synData117 = (SynData_Ixratra117)UDP_tool.BytesToStuct(VDInfo.SynDatas, typeof(SynData_Ixratra117));

                // Only loaded channels are rewritten; all other Syncs entries keep their decoded
                // bytes.
                for (int i = 0; i < this.VDatas.Count; i++)
                {
                    VirtualCH_Data cd = this.VDatas[i];
                    synData117.Syncs[i].filter_in.f_CH_bypass.bypass_datas = cd.EQIsEnabled ? (byte)0 : (byte)1;
                    synData117.Syncs[i].mute_out = cd.Mute ? (byte)0 : (byte)1;
                    synData117.Syncs[i].Inverted_data_out = cd.Phase ? (byte)1 : (byte)0;
                    synData117.Syncs[i].vol_In = cd.Vol;
                    synData117.Syncs[i].delay_in = cd.Delay;
                }

                this.VDInfo.SynDatas = UDP_tool.StructToBytes(synData117);
            }
        }

        public void setEQData(Struct_test.input_filter_data InEQStru, int td)
        {
            // Only channels 0 to 3 are accepted; any other index returns without change.
            if (td < 0 || td > 3)
                return;

            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Ixratra117)) == VDInfo.SynDatas.Length)
            {
                SynData_Ixratra117 synData117 = (SynData_Ixratra117)UDP_tool.BytesToStuct(VDInfo.SynDatas, typeof(SynData_Ixratra117));
                // Replaces the whole filter_in, including the bypass byte that EQIsEnabled maps
                // to.
                synData117.Syncs[td].filter_in = InEQStru;
                this.VDInfo.SynDatas = UDP_tool.StructToBytes(synData117);
            }
        }
    }
}
