/*
 * Converts saved settings blobs between layout versions, so data from older firmware can be loaded
 * into newer devices or into other device series. Each layout is a marshalled struct, and the code
 * tells the version of a byte array only by comparing its length with Marshal.SizeOf of each
 * candidate struct. The converters chain one version into the next: 114→115→116→117 for channel
 * sync data, then 117 to the Fentetro layout, and 115→116→117→Fentetro for speaker records.
 * B_Device_Compatible splits a received buffer into a sync-data body and a tail, picks the chain
 * from the device's version string, and rejoins the converted body with the unchanged tail.
 */
using System;
using System.Runtime.InteropServices;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Virtuals;


namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// Stateless holder of static conversion helpers; apart from the file dialogs in Q12D_old2new
    /// and the global names and defaults read from QuanJu, DemoData and VirtualTool, each method
    /// works only on its arguments.
    /// </summary>
    class VersionData
    {
        /// <summary>
        /// Asks the user for two files in turn: the first must be a Syncdata_400_100 blob and the
        /// second a Syncdata_Q12D blob. A wrong size at either step makes the method return without
        /// saving anything. The second file acts as the template, so every field not copied below
        /// keeps its value from that file.
        /// </summary>
        public static void Q12D_old2new()
        {

            byte[] bstmp = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            // The size check is the only test of file type; any file whose length matches the
            // struct is accepted.
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_400_100)) == bstmp.Length)
            {
                Syncdata_400_100 sd400_old = (Syncdata_400_100)UDP_tool.BytesToStuct(bstmp, typeof(Syncdata_400_100));

                bstmp = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
                if (Marshal.SizeOf(typeof(Syncdata_Q12D)) == bstmp.Length)
                {
                    Syncdata_Q12D sd_neW = (Syncdata_Q12D)UDP_tool.BytesToStuct(bstmp, typeof(Syncdata_Q12D));
                    sd_neW.Input.EQ5_xianlu = sd400_old.Input.EQ5_xianlu;
                    sd_neW.Input.EQ5_huatong1 = sd400_old.Input.EQ5_huatong1;
                    sd_neW.Input.EQ5_huatong2 = sd400_old.Input.EQ5_huatong2;
                    // Only output channels 0 to 2 are copied, so any further outputs in the Q12D
                    // layout keep the template's values.
                    for (int i = 0; i < 3; i++)
                    {
                        sd_neW.Outs[i].EQ5_out = sd400_old.Outs[i].EQ5_out;
                        sd_neW.Outs[i].vol_out = sd400_old.Outs[i].vol_out;
                        sd_neW.Outs[i].Inverted_data_out = sd400_old.Outs[i].Inverted_data_out;
                        sd_neW.Outs[i].delay_out = sd400_old.Outs[i].delay_out;
                        sd_neW.Outs[i].maxV = sd400_old.Outs[i].maxV;
                        sd_neW.Outs[i].peak_data_out = sd400_old.Outs[i].peak_data_out;
                        sd_neW.Outs[i].mute_out = sd400_old.Outs[i].mute_out;
                    }
                    bstmp = UDP_tool.StructToBytes(sd_neW);
                    Clipboard.Savedata_Stream(bstmp, "sd", "(*.sd)|*.sd");
                }
            }
        }

        /// <summary>
        /// The first len bytes of bs are the sync-data body and everything after them is a tail
        /// carried through unchanged. On success the result is the converted body followed by the
        /// tail, and size is set to the new body length so the caller can split them again. Every
        /// failure returns null with size left at -1.
        /// </summary>
        public static byte[] B_Device_Compatible(Device_Info BDevi, int len,out int size,byte[] bs)
        {
            size = -1;
            // Only devices whose FlowNum is "B" are handled; any other device gets null.
            if (!BDevi.FlowNum.Equals("B"))
            {
                return null;
            }
            //获取旧版本数据
            byte[] body = UDP_tool.byteCut(bs, 0, len);
            // bs is reused from here on to hold just the tail.
            bs = UDP_tool.byteCut(bs, len, (bs.Length - len));
            //旧版本数据大小
            if (len == Marshal.SizeOf(typeof(Syncdata_44_MIDARA)))
            {
                //v112-开头的旧版本，通道之间干扰
                body = UDP_tool.byteMerger(body, new byte[32]);
                len += 32;
            }
            else if (len == Marshal.SizeOf(typeof(Syncdata_44_114)))
            {
                //v115-开头的旧版本
                body = UDP_tool.StructToBytes(B_Data114To115(body));
                len = body.Length;
            }
            // 获取与设备兼容的数据
            switch (BDevi.V_devcie)
            {
                case "000":
                    // Device "000" takes the 115 layout as it is; any other length is refused.
                    if (len == Marshal.SizeOf(typeof(Syncdata_44_115)))
                    {
                        #region B设备000
                        bs = UDP_tool.byteMerger(body, bs);
                        size = body.Length;
                        return bs;
                        #endregion
                    }
                    return null;
                case "002":
                    if (len == Marshal.SizeOf(typeof(Syncdata_44_115)))
                    {
                        #region B设备002
                        // Device "002" wants the 116 layout, so a 115 body is parsed and
                        // converted.
                        Syncdata_44_115 syn44114 = (Syncdata_44_115)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_115));
                        Syncdata_44_116 Db = B_Data115To116(syn44114);
                        body = UDP_tool.StructToBytes(Db);
                        bs = UDP_tool.byteMerger(body, bs);
                        size = body.Length;
                        return bs;
                        #endregion
                    }
                    // A body that is not 115-sized leaves the switch here and is tried as a 117
                    // body below; this is the only case that reaches that check.
                    break;
                case "004":
                    // Device "004" takes the 117 layout; oldSynDatatTo117 accepts 115, 116 or
                    // already-117 bodies and returns null for any other length.
                    byte[] Today117=oldSynDatatTo117(body, BDevi.MaxGain);
                    if (Today117!=null)
                    {
                        size = Today117.Length;
                        bs = UDP_tool.byteMerger(Today117, bs);
                        return bs;
                    }
                    return null;
                case "005":
                    // Device "005" takes the Fentetro layout, reached through the 117 chain when
                    // the body is older.
                    byte[] Today_TT = oldSynDatatToFentetro(body, BDevi.MaxGain);
                    if (Today_TT != null)
                    {
                        size = Today_TT.Length;
                        bs = UDP_tool.byteMerger(Today_TT, bs);
                        return bs;
                    }
                    return null;
                default:
                    return null;
            }

            // A 117-sized body sent to a "002" device is turned back into the 116 layout.
            if (len == Marshal.SizeOf(typeof(SynData_Ixratra117)))
            {
                #region B设备不同系列
                SynData_Ixratra117 B117 = (SynData_Ixratra117)UDP_tool.BytesToStuct(body, typeof(SynData_Ixratra117));
                Syncdata_44_116 DB = B_Data117To116(B117);
                body = UDP_tool.StructToBytes(DB);
                bs = UDP_tool.byteMerger(body, bs);
                size = body.Length;
                return bs;
                #endregion
            }


            return null;
        }



        /// <summary>
        /// Builds a 116 struct from a 115 struct field by field across the four channels. The two
        /// fields that 115 lacks get fixed values: Noise_out.bypass_datas is 0 and load_data is 8.
        /// </summary>
        public static Syncdata_44_116 B_Data115To116(Syncdata_44_115 syn44_115)
        {

            Syncdata_44_116 syn44 = new Syncdata_44_116();
            syn44.Machine_Dname = syn44_115.Machine_Dname;
            syn44.Scene_mode_name = syn44_115.Scene_mode_name;
            syn44.Standbys.Standby = syn44_115.Standbys.Standby;
            syn44.encoder_to_lock.Rotary_lock = syn44_115.encoder_to_lock.Rotary_lock;
            syn44.bridges = syn44_115.bridges;
            syn44.link_input = syn44_115.link_input;
            syn44.link_output = syn44_115.link_output;
            // The layouts carry exactly four channels; the loop assumes the source Syncs array
            // also has four entries.
            syn44.Syncs = new Syncdata_ch_116[4];
            for (int i = 0; i < 4; i++)
            {
                Syncdata_ch_116 sy = new Syncdata_ch_116();
                Syncdata_ch_MIDARA sy_old = syn44_115.Syncs[i];
                sy.Ana_gain_matching = sy_old.Ana_gain_matching;
                sy.Dig_gain_matching = sy_old.Dig_gain_matching;
                sy.routing_mixing = sy_old.routing_mixing;
                sy.vol_out = sy_old.vol_out;
                sy.mute_out = sy_old.mute_out;
                sy.Source = sy_old.Source;
                sy.delay_out = sy_old.delay_out;
                sy.Inverted_data_out = sy_old.Inverted_data_out;
                sy.RMS_Limiter_out = sy_old.RMS_Limiter_out;
                sy.peak_data_out = sy_old.peak_data_out;
                sy.filter_in = sy_old.filter_in;
                sy.filter_out = sy_old.filter_out;
                sy.dzdy = sy_old.dzdy;
                sy.fir_bypass = sy_old.fir_bypass;
                sy.vol_In = sy_old.vol_In;
                sy.Noise_out.bypass_datas = 0;
                sy.load_data = 8;
                syn44.Syncs[i] = sy;
            }
            return syn44;
        }

        /// <summary>
        /// Flattens each 116 channel's wrapped values (vol, mute, Source, delay and so on) into the
        /// plain fields of the 117 channel. It also adds the fields that 117 brings: a 256-byte
        /// zero padding block, delay_in set to 0, and source and speaker names taken from the
        /// global QuanJu name lists by channel index.
        /// </summary>
        private static SynData_Ixratra117 B_Data116To117(Syncdata_44_116 syn44_116)
        {
            SynData_Ixratra117 syn_Ixratra = new SynData_Ixratra117();
            syn_Ixratra.Machine_Dname = syn44_116.Machine_Dname;
            syn_Ixratra.Scene_mode_name = syn44_116.Scene_mode_name;
            syn_Ixratra.Standbys.Standby = syn44_116.Standbys.Standby;
            syn_Ixratra.encoder_to_lock.Rotary_lock = syn44_116.encoder_to_lock.Rotary_lock;
            syn_Ixratra.bridges = syn44_116.bridges;
            syn_Ixratra.link_input = syn44_116.link_input;
            syn_Ixratra.link_output = syn44_116.link_output;

            syn_Ixratra.Padding_Data = new byte[256];
            syn_Ixratra.Syncs = new Synch_Ixratra117[4];
            for (int i = 0; i < 4; i++)
            {
                Synch_Ixratra117 sy_Ixratra = new Synch_Ixratra117();
                Syncdata_ch_116 sy_old = syn44_116.Syncs[i];
                sy_Ixratra.Ana_gain_matching = sy_old.Ana_gain_matching;
                sy_Ixratra.Dante_gain_matching = sy_old.Dig_gain_matching;
                sy_Ixratra.routing_mixing = sy_old.routing_mixing;
                sy_Ixratra.vol_out = sy_old.vol_out.vol;
                sy_Ixratra.mute_out = sy_old.mute_out.mute;
                sy_Ixratra.Source = sy_old.Source.Source;
                sy_Ixratra.delay_out = sy_old.delay_out.delay;
                sy_Ixratra.Inverted_data_out = sy_old.Inverted_data_out.Inverted;
                sy_Ixratra.RMS_Limiter_out = sy_old.RMS_Limiter_out;
                sy_Ixratra.peak_data_out = sy_old.peak_data_out;
                sy_Ixratra.filter_in = sy_old.filter_in;
                sy_Ixratra.dzdy = sy_old.dzdy.CPCR;
                sy_Ixratra.fir_bypass = sy_old.fir_bypass.fir_bypass;
                sy_Ixratra.vol_In = sy_old.vol_In.vol;
                sy_Ixratra.Noise_out = sy_old.Noise_out.bypass_datas;
                sy_Ixratra.load_data = sy_old.load_data;
                sy_Ixratra.delay_in = 0;
                // The output filter starts from the default bands for channel i. Only bands 0 to 5
                // and 9 are then overwritten, so bands 6 to 8 keep their defaults.
                sy_Ixratra.filter_out = DemoData.getOutput10_eq(i);
                sy_Ixratra.filter_out.f_CH_bypass = sy_old.filter_out.f_CH_bypass;
                for (int ii = 0; ii < 6; ii++)
                {
                    sy_Ixratra.filter_out.input[ii] = sy_old.filter_out.output[ii];
                }
                // The seventh old band (index 6) moves to slot 9 of the new band array, leaving
                // slots 6 to 8 between them.
                sy_Ixratra.filter_out.input[9] = sy_old.filter_out.output[6];
                sy_Ixratra.Source_name = QuanJu.SourceNames.getSourceNameBytes(i);
                sy_Ixratra.speaker_name = QuanJu.OutNames.getOutNameBytes(i);
                syn_Ixratra.Syncs[i] = sy_Ixratra;
            }
            return syn_Ixratra;
        }

        /// <summary>
        /// Reverses B_Data116To117. Slots 0 to 5 and 9 of the 117 filter go back into the
        /// seven-band 116 output, so slots 6 to 8, delay_in, the names, and the AES and padding
        /// data are dropped. A 116→117→116 round trip keeps the copied filter bands.
        /// </summary>
        private static Syncdata_44_116 B_Data117To116(SynData_Ixratra117 syn_Ixratra)
        {

            Syncdata_44_116 syn44 = new Syncdata_44_116();
            syn44.Machine_Dname = syn_Ixratra.Machine_Dname;
            syn44.Scene_mode_name = syn_Ixratra.Scene_mode_name;
            syn44.Standbys.Standby = syn_Ixratra.Standbys.Standby;
            syn44.encoder_to_lock.Rotary_lock = syn_Ixratra.encoder_to_lock.Rotary_lock;
            syn44.bridges = syn_Ixratra.bridges;
            syn44.link_input = syn_Ixratra.link_input;
            syn44.link_output = syn_Ixratra.link_output;

            syn44.Syncs = new Syncdata_ch_116[4];
            for (int i = 0; i < 4; i++)
            {
                Synch_Ixratra117 sy_Ixratra = syn_Ixratra.Syncs[i];
                Syncdata_ch_116 sy = new Syncdata_ch_116();
                sy.Ana_gain_matching = sy_Ixratra.Ana_gain_matching;
                sy.Dig_gain_matching = sy_Ixratra.Dante_gain_matching;
                sy.routing_mixing = sy_Ixratra.routing_mixing;
                sy.vol_out.vol = sy_Ixratra.vol_out;
                sy.mute_out.mute = sy_Ixratra.mute_out;
                sy.Source.Source = sy_Ixratra.Source;
                sy.delay_out.delay = sy_Ixratra.delay_out;
                sy.Inverted_data_out.Inverted = sy_Ixratra.Inverted_data_out;
                sy.RMS_Limiter_out = sy_Ixratra.RMS_Limiter_out;
                sy.peak_data_out = sy_Ixratra.peak_data_out;
                sy.filter_in = sy_Ixratra.filter_in;
                sy.dzdy.CPCR = sy_Ixratra.dzdy;
                sy.fir_bypass.fir_bypass = sy_Ixratra.fir_bypass;
                sy.vol_In.vol = sy_Ixratra.vol_In;
                sy.Noise_out.bypass_datas = sy_Ixratra.Noise_out;
                sy.load_data = sy_Ixratra.load_data;
                // A fresh out_filter_data with a new seven-entry band array means nothing from the
                // 117 filter is kept beyond the bands copied here.
                sy.filter_out = new out_filter_data();
                sy.filter_out.f_CH_bypass = sy_Ixratra.filter_out.f_CH_bypass;
                sy.filter_out.output = new filter_data[7];
                for (int ii = 0; ii < 6; ii++)
                {
                    sy.filter_out.output[ii] = sy_Ixratra.filter_out.input[ii];
                }
                sy.filter_out.output[6] = sy_Ixratra.filter_out.input[9];
                syn44.Syncs[i] = sy;
            }
            return syn44;
        }

        /// <summary>
        /// Adjusts a freshly converted 117 struct in place. Each channel is read, changed and
        /// stored back into the Syncs array that the caller's struct also refers to, so the
        /// caller's later StructToBytes sees the edits.
        /// </summary>
        private static void RedressSynData117(SynData_Ixratra117 syn_Ixratra, int maxGain)
        {
            for (int ii = 0; ii < 4; ii++)
            {
                Synch_Ixratra117 sy = syn_Ixratra.Syncs[ii];
                // Matching delays above 10 are capped at 10; smaller values and negatives are left
                // alone.
                if (sy.Ana_gain_matching.delay_matching.delay > 10) sy.Ana_gain_matching.delay_matching.delay = 10;
                if (sy.Dante_gain_matching.delay_matching.delay > 10) sy.Dante_gain_matching.delay_matching.delay = 10;
                // Source value 2 is remapped to 3; every other value passes through.
                if (2 == sy.Source) sy.Source = 3;
                // Filter types in slots 6 to 8 that are zero or positive become -1 - x, so 0
                // becomes -1 and 2 becomes -3. Values that are already negative are skipped, so
                // running this twice gives the same result.
                if (sy.filter_out.input[6].f_Type.type_datas > -1)
                {
                    sy.filter_out.input[6].f_Type.type_datas=(sbyte)( -1 - sy.filter_out.input[6].f_Type.type_datas);
                }
                if (sy.filter_out.input[7].f_Type.type_datas > -1)
                {
                    sy.filter_out.input[7].f_Type.type_datas = (sbyte)(-1 - sy.filter_out.input[7].f_Type.type_datas);
                }
                if (sy.filter_out.input[8].f_Type.type_datas > -1)
                {
                    sy.filter_out.input[8].f_Type.type_datas = (sbyte)(-1 - sy.filter_out.input[8].f_Type.type_datas);
                }
                // maxGain is turned into a linear limit with 10^(maxGain/20). For maxGain 6 that
                // gives 10^0.3 ≈ 1.995 for the RMS limiter, and the peak limiter uses maxGain+3,
                // here 10^0.45 ≈ 2.818.
                sy.RMS_Limiter_out.RMS_Limiter_max = (float)Math.Pow(10, maxGain / 20.0);
                sy.peak_data_out.peak_Limiter_max = (float)Math.Pow(10, (maxGain+3)/ 20.0);
                syn_Ixratra.Syncs[ii] = sy;
            }
        }

        /// <summary>
        /// Parses and upgrades a 114 byte blob. If bs is null or the wrong length, it returns a
        /// default-constructed 115 struct with no error signal, and callers cannot tell this apart
        /// from real data by the result alone.
        /// </summary>
        public static Syncdata_44_115 B_Data114To115(byte[] bs)
        {
            Syncdata_44_115 Syn115 = new Syncdata_44_115();
            if (bs != null && bs.Length == Marshal.SizeOf(typeof(Syncdata_44_114)))
            {
                Syncdata_44_114 Syn114 = (Syncdata_44_114)UDP_tool.BytesToStuct(bs, typeof(Syncdata_44_114));
                Syn115.Machine_Dname = Syn114.Machine_Dname;
                // The 114 layout has no scene name, so an empty 32-byte one is supplied.
                Syn115.Scene_mode_name = new byte[32];
                Syn115.Standbys.Standby = Syn114.Standbys.Standby;
                Syn115.encoder_to_lock.Rotary_lock = Syn114.encoder_to_lock.Rotary_lock;
                Syn115.bridges = Syn114.bridges;
                Syn115.link_input = Syn114.link_input;
                Syn115.link_output = Syn114.link_output;
                Syn115.Syncs = new Syncdata_ch_MIDARA[4];
                for (int i = 0; i < 4; i++)
                {
                    Syncdata_ch_MIDARA sy115 = new Syncdata_ch_MIDARA();
                    Syncdata_ch_114 sy114 = Syn114.Syncs[i];
                    sy115.Ana_gain_matching = sy114.Ana_gain_matching;
                    sy115.Dig_gain_matching = sy114.Dig_gain_matching;
                    sy115.routing_mixing = sy114.routing_mixing;
                    // The old output volume becomes the new input volume (see vol_In below), and
                    // the output volume starts at 0.
                    sy115.vol_out.vol = 0;
                    sy115.mute_out = sy114.mute_out;
                    sy115.Source = sy114.Source;
                    sy115.delay_out = sy114.delay_out;
                    sy115.Inverted_data_out = sy114.Inverted_data_out;
                    sy115.RMS_Limiter_out = sy114.RMS_Limiter_out;
                    sy115.peak_data_out = sy114.peak_data_out;
                    sy115.filter_in = sy114.filter_in;
                    sy115.filter_out = sy114.filter_out;
                    sy115.dzdy = sy114.dzdy;
                    sy115.fir_bypass = sy114.fir_bypass;
                    sy115.vol_In = sy114.vol_out;
                    Syn115.Syncs[i] = sy115;
                }
            }
            return Syn115;
        }

        /// <summary>
        /// Copies a 117 struct into the Fentetro layout field for field. Each channel also gets a
        /// DEQ block parsed once from VirtualTool.Virtual_SynDEQ, and the four SourcePrioritys
        /// entries are left at their defaults.
        /// </summary>
        public static SynData_Fentetro118 B_Data117ToFentetro(SynData_Ixratra117 syn_Ixratra)
        {
            SynData_Fentetro118 syn_T = new SynData_Fentetro118();
            syn_T.Machine_Dname = syn_Ixratra.Machine_Dname;
            syn_T.Scene_mode_name = syn_Ixratra.Scene_mode_name;
            syn_T.Standbys.Standby = syn_Ixratra.Standbys.Standby;
            syn_T.encoder_to_lock.Rotary_lock = syn_Ixratra.encoder_to_lock.Rotary_lock;
            syn_T.bridges = syn_Ixratra.bridges;
            syn_T.link_input = syn_Ixratra.link_input;
            syn_T.link_output = syn_Ixratra.link_output;
            syn_T.Mutes_in = syn_Ixratra.Mutes_in;
            syn_T.AnalogMatrix = syn_Ixratra.AnalogMatrix;
            syn_T.Syncs = new Synch_Fentetro118[4];

            // Parsed once outside the loop, and the same DEQ value is assigned to all four
            // channels.
            SynDEQ_Data DEQ = (SynDEQ_Data)UDP_tool.BytesToStuct(VirtualTool.Virtual_SynDEQ, typeof(SynDEQ_Data));

            for (int i = 0; i < 4; i++)
            {
                Synch_Ixratra117 sy_Ixratra = syn_Ixratra.Syncs[i];
                Synch_Fentetro118 sy_T = new Synch_Fentetro118();
                sy_T.Ana_gain_matching = sy_Ixratra.Ana_gain_matching;
                sy_T.AES_gain_matching = sy_Ixratra.AES_gain_matching;
                sy_T.Dante_gain_matching = sy_Ixratra.Dante_gain_matching;
                sy_T.routing_mixing = sy_Ixratra.routing_mixing;
                sy_T.vol_out = sy_Ixratra.vol_out;
                sy_T.mute_out = sy_Ixratra.mute_out;
                sy_T.Source = sy_Ixratra.Source;
                sy_T.delay_in = sy_Ixratra.delay_in;
                sy_T.delay_out = sy_Ixratra.delay_out;
                sy_T.Inverted_data_out = sy_Ixratra.Inverted_data_out;
                sy_T.RMS_Limiter_out = sy_Ixratra.RMS_Limiter_out;
                sy_T.peak_data_out = sy_Ixratra.peak_data_out;
                sy_T.filter_in = sy_Ixratra.filter_in;
                sy_T.filter_out = sy_Ixratra.filter_out;
                sy_T.dzdy = sy_Ixratra.dzdy;
                sy_T.fir_bypass = sy_Ixratra.fir_bypass;
                sy_T.vol_In = sy_Ixratra.vol_In;
                sy_T.Noise_out = sy_Ixratra.Noise_out;
                sy_T.load_data = sy_Ixratra.load_data;
                sy_T.Source_name = sy_Ixratra.Source_name;
                sy_T.speaker_name = sy_Ixratra.speaker_name;

                sy_T.deqData = DEQ;
                syn_T.Syncs[i] = sy_T;
            }
            syn_T.SourcePrioritys = new StruPriority[4];
            return syn_T;
        }


        /// <summary>
        /// Returns a 117 byte blob from a 115, 116 or 117 body. Null and 117-sized bodies come back
        /// unchanged, without the RedressSynData117 adjustments. Older bodies are converted step by
        /// step and then adjusted with maxGain, and any other length gives null.
        /// </summary>
        public static byte[] oldSynDatatTo117(byte[] body, int maxGain)
        {
            if (body == null || body.Length == Marshal.SizeOf(typeof(SynData_Ixratra117)))
            {
                return body;
            }
            byte[] bsReturn = null;
            // The 115 path goes through 116 because B_Data116To117 only reads the 116 layout.
            if (body.Length == Marshal.SizeOf(typeof(Syncdata_44_115)))
            {
                Syncdata_44_115 syn44114 = (Syncdata_44_115)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_115));
                Syncdata_44_116 Db = B_Data115To116(syn44114);
                SynData_Ixratra117 DDB = B_Data116To117(Db);
                RedressSynData117(DDB, maxGain);
                bsReturn = UDP_tool.StructToBytes(DDB);
            }
            else if (body.Length == Marshal.SizeOf(typeof(Syncdata_44_116)))
            {
                Syncdata_44_116 Db = (Syncdata_44_116)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_116));
                SynData_Ixratra117 DDB = B_Data116To117(Db);
                RedressSynData117(DDB, maxGain);
                bsReturn = UDP_tool.StructToBytes(DDB);
            }
            return bsReturn;
        }

        /// <summary>
        /// Returns a Fentetro blob. Null and Fentetro-sized bodies pass through unchanged; anything
        /// else is first taken to 117 by oldSynDatatTo117 and then converted, so a length that
        /// chain does not recognise gives null.
        /// </summary>
        public static byte[] oldSynDatatToFentetro(byte[] body, int maxGain)
        {
            if (body == null || body.Length == Marshal.SizeOf(typeof(SynData_Fentetro118)))
            {
                return body;
            }
            byte[] bsReturn = oldSynDatatTo117(body, maxGain);
            if (bsReturn != null)
            {
                SynData_Ixratra117 DDB = (SynData_Ixratra117)UDP_tool.BytesToStuct(bsReturn, typeof(SynData_Ixratra117));
                bsReturn = UDP_tool.StructToBytes(B_Data117ToFentetro(DDB));
            }
            return bsReturn;
        }

        #region 扬声器数据升级
        /// <summary>
        /// Speaker files have a 254-byte header followed by TDNum fixed-length records. Each 115
        /// record gets 32 zero bytes inserted after its first 32 bytes and the bytes of the float 8
        /// appended to its end. The header is copied unchanged.
        /// </summary>
        public static byte[] SpeakData115To116(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }
            //获取头部数据
            byte[] body = UDP_tool.byteCut(bs, 0, 254);
            // The payload after the header must be a whole number of 115 records, or the file is
            // refused.
            if (((bs.Length - 254) % QuanJu.Speakerlenth_115) != 0)
            {
                return null;
            }

            Speaker_data sp = (Speaker_data)UDP_tool.BytesToStuct(body, typeof(Speaker_data));
            // The record count comes from the header's TDNum, not from the payload length.
            for (int i = 0; i < sp.TDNum; i++)
            {
                byte[] Bytmp = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_115 + 254, QuanJu.Speakerlenth_115);

                byte[] chBytmp = UDP_tool.byteCut(Bytmp, 0, 32);
                Bytmp = UDP_tool.byteCut(Bytmp, 32, (Bytmp.Length - 32));

                chBytmp = UDP_tool.byteMerger(chBytmp, new byte[32]);
                Bytmp = UDP_tool.byteMerger(chBytmp, Bytmp);
                Bytmp = UDP_tool.byteMerger(Bytmp, UDP_tool.StructToBytes(8f));

                body = UDP_tool.byteMerger(body, Bytmp);
            }
            // A TDNum of 0 leaves only the header, which is reported as null rather than an empty
            // speaker list.
            if (body.Length > 254)
            {
                return body;
            }
            return null;
        }

        /// <summary>
        /// Upgrades each 116 speaker record to a 117 record. Each speaker's name comes from the
        /// header's Ways text, where names are separated by '|'; the number of names must equal
        /// TDNum, or the whole file is refused.
        /// </summary>
        public static byte[] SpeakData116To117(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }

            if (((bs.Length - 254) % QuanJu.Speakerlenth_116) != 0)
            {
                return null;
            }
            //获取头部数据
            byte[] body = UDP_tool.byteCut(bs, 0, 254);
            Speaker_data sp = (Speaker_data)UDP_tool.BytesToStuct(body, typeof(Speaker_data));

            string[] tselstr = Clipboard.BytestoString(sp.Ways).Split('|');
            if (tselstr == null || tselstr.Length != sp.TDNum)
            {
                return null;
            }

            for (int i = 0; i < sp.TDNum; i++)
            {
                // Name i is turned into a byte field with Clipboard.getBytes4Str using a length of
                // 16.
                byte[] Sp_Name = Clipboard.getBytes4Str(tselstr[i], 16);

                byte[] Bytmp = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_116 + 254, QuanJu.Speakerlenth_116);

                SpeakerData_116 sp116 = (SpeakerData_116)UDP_tool.BytesToStuct(Bytmp, typeof(SpeakerData_116));
                SpeakerData_117 sp117 = new SpeakerData_117();
                sp117.Machine_Dname = sp116.Machine_Dname;
                sp117.fir512_data = sp116.fir512_data;
                sp117.fir_bypass = sp116.fir_bypass.fir_bypass;
                sp117.vol_out = sp116.vol_out.vol;
                sp117.delay_out = sp116.delay_out.delay;
                sp117.Inverted_data_out = sp116.Inverted_data_out.Inverted;
                sp117.RMS_Limiter_out = sp116.RMS_Limiter_out;
                sp117.peak_data_out = sp116.peak_data_out;
                sp117.mute_out = sp116.mute_out.mute;
                sp117.load_data = sp116.load_data;
                sp117.SpeakerName = Sp_Name;
                // The filter starts from the input filter of channel 0 in DemoData.defult_Syn, so
                // slots 6 to 8 keep those defaults apart from the sign change below.
                sp117.filter_out = DemoData.defult_Syn.Syncs[0].filter_in;
                sp117.filter_out.f_CH_bypass = sp116.filter_out.f_CH_bypass;
                for (int ii = 0; ii < 6; ii++)
                {
                    // The band moves and the slot 6 to 8 type change mirror B_Data116To117 and
                    // RedressSynData117, so speaker records and channel data end up with the same
                    // filter layout.
                    sp117.filter_out.input[ii] = sp116.filter_out.output[ii];
                }
                sp117.filter_out.input[9] = sp116.filter_out.output[6];
                if (sp117.filter_out.input[6].f_Type.type_datas > -1)
                {
                    sp117.filter_out.input[6].f_Type.type_datas = (sbyte)(-1 - sp117.filter_out.input[6].f_Type.type_datas);
                }
                if (sp117.filter_out.input[7].f_Type.type_datas > -1)
                {
                    sp117.filter_out.input[7].f_Type.type_datas = (sbyte)(-1 - sp117.filter_out.input[7].f_Type.type_datas);
                }
                if (sp117.filter_out.input[8].f_Type.type_datas > -1)
                {
                    sp117.filter_out.input[8].f_Type.type_datas = (sbyte)(-1 - sp117.filter_out.input[8].f_Type.type_datas);
                }
                body = UDP_tool.byteMerger(body, UDP_tool.StructToBytes(sp117));
            }
            if (body.Length > 254)
            {
                return body;
            }
            return null;
        }

        /// <summary>
        /// Runs the two speaker upgrades in sequence; a null from the first step passes through the
        /// second's null check and comes out as null.
        /// </summary>
        public static byte[] SpeakData115To117(byte[] bs)
        {
            byte[] bsReturn= SpeakData115To116(bs);
            bsReturn = SpeakData116To117(bsReturn);
            return bsReturn;
        }

        /// <summary>
        /// Makes Fentetro speaker data by appending the Virtual_SynDEQ bytes to each 117 record
        /// behind the unchanged header.
        /// </summary>
        public static byte[] SpeakData117ToFentetro(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }

            // The Fentetro record length is tested first, so a payload whose length is a multiple
            // of both record sizes is treated as already converted and returned as is.
            if (((bs.Length - 254) % QuanJu.Speakerlenth_Fentetro) == 0)
            {
                return bs;
            }
            else if (((bs.Length - 254) % QuanJu.Speakerlenth_117) != 0)
            {
                return null;
            }


            //获取头部数据
            byte[] body = UDP_tool.byteCut(bs, 0, 254);
            Speaker_data sp = (Speaker_data)UDP_tool.BytesToStuct(body, typeof(Speaker_data));

            string[] tselstr = Clipboard.BytestoString(sp.Ways).Split('|');
            // The same name-count check as in SpeakData116To117 is applied, even though the names
            // are not used in this conversion.
            if (tselstr == null || tselstr.Length != sp.TDNum)
            {
                return null;
            }

            for (int i = 0; i < sp.TDNum; i++)
            {
                byte[] Bytmp = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_117 + 254, QuanJu.Speakerlenth_117);
                Bytmp = UDP_tool.byteMerger(Bytmp, VirtualTool.Virtual_SynDEQ);
                body = UDP_tool.byteMerger(body, Bytmp);
            }

            // As in the other speaker converters, a result that holds only the header is returned
            // as null.
            if (body.Length > 254)
            {
                return body;
            }
            return null;
        }
        #endregion
}

}
