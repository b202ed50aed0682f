/*
 * Decodes fixed-size binary packets into marshalled structs and copies their fields into the
 * shared channel models, name lists and EQ editor pages reached through QuanJu and Clipboard. Each
 * public method that takes a byte array first compares its length with Marshal.SizeOf of the
 * expected struct and returns false on a mismatch before any state is touched. It then converts
 * the bytes with UDP_tool.BytesToStuct. The sync methods differ by packet layout: four channels
 * with 10-band EQ on both sides, two channels with 10-band input and 7-band output EQ, or 7-band
 * EQ pages filled through setCH_EQLND. setHeart_Inf reads a status packet and keeps a five-step
 * counter and a running maximum in static fields between calls.
 */
using System;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;
using System.Windows;
using 上位机控制程序1.Udp;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using 上位机控制程序1.FileTools;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Has no instance state. Every method writes into shared static objects. Because the methods
    /// set WPF control properties and Canvas positions, callers must run them on the thread that
    /// owns those controls.
    /// </summary>
    class RD_Active
    {
        /// <summary>
        /// Counts setHeart_Inf calls from 0 to 4 and then wraps to 0. It is shared by every caller,
        /// not kept per device or per channel.
        /// </summary>
        private static int step;
        /// <summary>
        /// Holds the highest rounded CHT value seen during the current setHeart_Inf call. It is
        /// reset to 0 at the start of each call.
        /// </summary>
        private static double maxT;
        /// <summary>
        /// Handles the four-channel sync layout. For each channel it fills the input and output
        /// models, the routing matrix, the names, the DEQ, and both 10-band EQ editors, then
        /// applies the device-wide settings. Returns true only after everything is written.
        /// </summary>
        public static bool setSynData_Active(byte[] data)
        {


            // A packet whose length differs from the struct size by even one byte is rejected
            // here. No list or control has been changed at that point.
            if (Marshal.SizeOf(typeof(SynData_Active)) != data.Length) return false;
            SynData_Active syn = (SynData_Active)UDP_tool.BytesToStuct(data, typeof(SynData_Active));
            // The lists are cleared and then each loop pass appends one entry. After a full run,
            // input_Data and output10_Data hold four filter blocks in channel order 0 to 3.
            // output_Data is left empty here.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            QuanJu.output10_Data.Clear();
            // The index picks a fixed set of model objects and editor pages. The default branch
            // can only run for an index outside 0 to 3, which this loop never produces.
            for (int in_td = 0; in_td < 4; in_td++)
            {
                Channels channel;
                Channels_out channel_out;
                Page_Input_Tongdao_one in_td_one;
                Page_Output_Tongdao_one_10 out_td_one;
                switch (in_td)
                {
                    case 0:
                        channel = QuanJu.CH1;
                        channel_out = QuanJu.CH_out1;
                        in_td_one = QuanJu.inputWindow.input_tongdao1;
                        out_td_one = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        channel = QuanJu.CH2;
                        channel_out = QuanJu.CH_out2;
                        in_td_one = QuanJu.inputWindow.input_tongdao2;
                        out_td_one = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        channel = QuanJu.CH3;
                        channel_out = QuanJu.CH_out3;
                        in_td_one = QuanJu.inputWindow.input_tongdao3;
                        out_td_one = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        channel = QuanJu.CH4;
                        channel_out = QuanJu.CH_out4;
                        in_td_one = QuanJu.inputWindow.input_tongdao4;
                        out_td_one = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return false;
                }
                // Each channel's settings come from its own element of syn.Syncs, at the same
                // index as the loop counter.
                Synch_Active synch = syn.Syncs[in_td];

                // Stores the filter block as received, before any of it is converted for display.
                QuanJu.input_Data.Add(synch.filter_in);
                QuanJu.output10_Data.Add(synch.filter_out);
                channel_out.RMS_Value = synch.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                // Flags use different polarities. Bypass is true when the raw byte is 1, but
                // RMS_Auto is true when the raw byte is 0.
                channel_out.RMS_Bypass = synch.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // Rounds to one decimal and stores only if the result is above 10. For example,
                // 9.96 rounds to 10.0 and is dropped, so the previous RMS_max stays, while 10.06
                // rounds to 10.1 and is stored.
                float maxr = (float)System.Math.Round(synch.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (maxr>10)
                {
                    channel_out.RMS_max = maxr;
                }
                channel_out.Peak_Value = synch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                // Uses the same rule as the RMS maximum: a rounded value of 10.0 or less leaves
                // the previous peak_max unchanged.
                float maxp = (float)System.Math.Round(synch.peak_data_out.peak_Limiter_max,1);
                if (maxp > 10)
                {
                   
                    channel_out.peak_max = maxp;
                }
                channel.SignalType = synch.Source;
                // muteInput is true when the raw mute_in is 0. The routing matrix mutes further
                // down use the opposite rule and are true when the raw value is 1.
                channel.muteInput = synch.mute_in == 0;
                // Volumes and gains are rounded to one decimal and delays to two. For example, a
                // raw delay of 1.23456 becomes 1.23.
                channel.VolumeInput = Math.Round(synch.vol_In, 1);
                channel.DelayInput = Math.Round(synch.delay_in, 2);
                channel.Delay_Ana = Math.Round(synch.Ana_gain_matching.delay_matching.delay, 2);
                channel.Gain_Ana = Math.Round(synch.Ana_gain_matching.vol_matching.vol, 1);
                channel.Delay_Dig = Math.Round(synch.Dante_gain_matching.delay_matching.delay, 2);
                channel.Gain_Dig = Math.Round(synch.Dante_gain_matching.vol_matching.vol, 1);
                channel.Delay_AES = Math.Round(synch.AES_gain_matching.delay_matching.delay, 2);
                channel.Gain_AES = Math.Round(synch.AES_gain_matching.vol_matching.vol, 1);
                channel.fir_Bypass = synch.fir_bypass == 1;
                // The value comes from band 0 of the input filter block, so it always mirrors the
                // first EQ band's frequency.
                channel.EQ_HP_Fre = synch.filter_in.input[0].f_freq.freq_datas;
                // Matrix slots 0 to 3 map to Mix1 to Mix4 for this channel. Each mute is true when
                // the raw value is 1.
                channel.sound_Mix.Mute_Mix1 = synch.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix2 = synch.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix3 = synch.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix4 = synch.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                channel.sound_Mix.Vol_Mix1 = Math.Round(synch.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix2 = Math.Round(synch.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix3 = Math.Round(synch.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix4 = Math.Round(synch.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                // Name bytes are turned into text by Clipboard.BytestoString and stored under the
                // channel index, for both the source list and the output list.
                QuanJu.SourceNames.setSourceName(in_td, Clipboard.BytestoString(synch.Source_name));
                QuanJu.OutNames.setOutName(in_td, Clipboard.BytestoString(synch.speaker_name));
                channel_out.VolumeOut = Math.Round(synch.vol_out, 1);
                channel_out.Polarity = synch.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch.delay_out, 2);
                // muteOut and NoiseSwitch are true when their raw values are 0. Polarity is true
                // when Inverted_data_out is 1.
                channel_out.muteOut = synch.mute_out == 0;
                channel_out.CPCR = synch.dzdy;
                channel_out.NoiseSwitch = synch.Noise_out == 0;
                channel_out.LoadData = Math.Round(synch.load_data, 1);

                // Hands this channel's DEQ block and its index to RD_All.setDEQ, which does the
                // conversion.
                RD_All.setDEQ(synch.deqData, in_td);
                // When the bypass box ends up checked, the EQ canvas is disabled so its bands
                // cannot be dragged. Unchecking it enables the canvas again.
                in_td_one.tongdaoBypass.IsChecked = synch.filter_in.f_CH_bypass.bypass_datas == 1;
                if (in_td_one.tongdaoBypass.IsChecked == true)

                    in_td_one.canvas1.IsEnabled = false;

                else
                    in_td_one.canvas1.IsEnabled = true;
                // The output bypass box is set here and assigned again with the same value inside
                // the block below.
                out_td_one.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                if (out_td_one.H.tongdaoBypass.IsChecked == true)

                    out_td_one.canvas1.IsEnabled = false;

                else
                    out_td_one.canvas1.IsEnabled = true;

                {
                    // senddata_flag stays at 1 while the band values and text boxes are rewritten.
                    // It is set back to 0 before the curves are rebuilt.
                    in_td_one.senddata_flag = 1;
                    //设置类型
                    for (int t = 0; t < 10; t++)
                    {
                        // All ten band types are assigned before Init_Type runs, and Init_Type
                        // runs before boost, frequency and Q are set. Reordering these steps
                        // changes what Init_Type sees.
                        in_td_one.eq_math.EQ_duan_list[t].EQduan_type = synch.filter_in.input[t].f_Type.type_datas;
                    }
                    in_td_one.Init_Type();

                    for (int t = 0; t < 10; t++)
                    {
                        // dBForY turns the gain in dB into a canvas Y offset. That offset is then
                        // used for the thumb's vertical position.
                        in_td_one.eq_math.EQ_duan_list[t].EQduan_Boost = in_td_one.eq_math.dBForY(synch.filter_in.input[t].f_boost.boost_datas);
                        // A zero frequency is drawn at the 20 position, but the Fre text box still
                        // shows the raw value. For example, raw 0 gives an X from HzForX(20) while
                        // the text reads "0".
                        if(synch.filter_in.input[t].f_freq.freq_datas != 0)
                        {
                            in_td_one.eq_math.EQ_duan_list[t].EQduan_Hz = in_td_one.eq_math.HzForX(synch.filter_in.input[t].f_freq.freq_datas);
                        }
                        else
                        {
                            in_td_one.eq_math.EQ_duan_list[t].EQduan_Hz = in_td_one.eq_math.HzForX(20);

                        }
                       
                        // The band model keeps Q rounded to two decimals, while the Q text box
                        // shows the unrounded value. For example, 0.7071 is stored as 0.71 and
                        // displayed as 0.7071.
                        in_td_one.eq_math.EQ_duan_list[t].EQduan_Q = Math.Round(synch.filter_in.input[t].f_Q.Q_datas, 2);

                        //设置增益
                        in_td_one.eq_math.My_EQs[t].Boost.Text = synch.filter_in.input[t].f_boost.boost_datas.ToString();
                        //设置频率
                        in_td_one.eq_math.My_EQs[t].Fre.Text = ((int)synch.filter_in.input[t].f_freq.freq_datas).ToString();
                        //设置Q
                        in_td_one.eq_math.My_EQs[t].Q.Text = synch.filter_in.input[t].f_Q.Q_datas.ToString();
                        //重设坐标
                        Canvas.SetTop(in_td_one.thumbs[t], in_td_one.eq_math.EQ_duan_list[t].EQduan_Boost - (in_td_one.thumbs[t].Height / 2) + (in_td_one.eq_math.canvas_ActualHeight / 2));
                        // Centers each thumb on its point. Top is Y minus half the thumb height
                        // plus half the canvas height, and left is X minus half the width. For
                        // example, Y -20, height 10 and canvas 200 give a top of 75.
                        Canvas.SetLeft(in_td_one.thumbs[t], in_td_one.eq_math.EQ_duan_list[t].EQduan_Hz - (in_td_one.thumbs[t].Width / 2));
                    }

                    in_td_one.senddata_flag = 0;
                    // Rebuilds the curves for all 10 bands, then updates the single-band curve for
                    // band index 0. This runs only after every band value has been written.
                    in_td_one.eq_math.setPloyLine2(10);
                    in_td_one.eq_math.setPloyLine(10);
                    in_td_one.eq_math.setPloyLine_one2(0);
                    in_td_one.eq_math.ChangePolyline();
                    in_td_one.eq_math.ChangePloy_one(0);

                    // Sets the same bypass state as before the block, so the output canvas is
                    // enabled or disabled again before its EQ is filled.
                    out_td_one.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                    if (out_td_one.H.tongdaoBypass.IsChecked == true)
                        out_td_one.canvas1.IsEnabled = false;
                    else
                        out_td_one.canvas1.IsEnabled = true;



                    out_td_one.senddata_flag = 1;
                    //设置类型
                    for (int t = 0; t < 10; t++)
                    {
                        // The output side follows the input order: all ten types first, then
                        // Init_TypeH, then boost, frequency and Q per band. Its bands come from
                        // filter_out.input.
                        out_td_one.EqMath_H.EQ_duan_list[t].EQduan_type = synch.filter_out.input[t].f_Type.type_datas;
                    }
                    out_td_one.Init_TypeH();

                    for (int t = 0; t < 10; t++)
                    {
                        out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Boost = out_td_one.EqMath_H.dBForY(synch.filter_out.input[t].f_boost.boost_datas);
                        if (synch.filter_out.input[t].f_freq.freq_datas != 0)
                        {
                            // The same zero-frequency rule applies here: a raw frequency of 0
                            // positions the band at HzForX(20) while the text shows 0.
                            out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Hz = out_td_one.EqMath_H.HzForX(synch.filter_out.input[t].f_freq.freq_datas);
                        }
                        else
                        {
                            out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Hz = out_td_one.EqMath_H.HzForX(20);
                        }

                        out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Q = Math.Round(synch.filter_out.input[t].f_Q.Q_datas, 2);

                        //设置增益
                        out_td_one.EqMath_H.My_EQs[t].Boost.Text = synch.filter_out.input[t].f_boost.boost_datas.ToString();
                        //设置频率
                        out_td_one.EqMath_H.My_EQs[t].Fre.Text = ((int)synch.filter_out.input[t].f_freq.freq_datas).ToString();
                        //设置Q
                        out_td_one.EqMath_H.My_EQs[t].Q.Text = synch.filter_out.input[t].f_Q.Q_datas.ToString();
                        //重设坐标
                        Canvas.SetTop(out_td_one.thumbs_H[t], out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Boost - (out_td_one.thumbs_H[t].Height / 2) + (out_td_one.EqMath_H.canvas_ActualHeight / 2));
                        Canvas.SetLeft(out_td_one.thumbs_H[t], out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Hz - (out_td_one.thumbs_H[t].Width / 2));
                    }

                    out_td_one.senddata_flag = 0;
                    // Redraws the output curve for 10 bands after senddata_flag has been set back
                    // to 0.
                    out_td_one.EqMath_H.setPloyLine2(10);
                    out_td_one.EqMath_H.setPloyLine(10);
                    out_td_one.EqMath_H.setPloyLine_one2(0);
                    out_td_one.EqMath_H.ChangePolyline();
                    out_td_one.EqMath_H.ChangePloy_one(0);
                }
            }


            // Device-wide settings are applied once, after all channels are filled. The link
            // arrays are passed to RD_44_MIDARA.setLinks.
            RD_44_MIDARA.setLinks(syn.link_input, syn.link_output);
            // Only CH_out1 and CH_out3 take a bridge flag, from bridges[0] and bridges[1]. Each is
            // true when the raw value is 0.
            QuanJu.CH_out1.bridgeOut = syn.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = syn.bridges[1].Bridge == 0;
            // RunState is true when Standby is 1. RotaryLock is true when Rotary_lock is 1.
            QuanJu.Basic1.RunState = syn.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = syn.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syn.Scene_mode_name);
            QuanJu.Basic1.MonoMode = syn.mono_mode;
            // Runs after all source and output names in this packet have been stored.
            FalseSpeaker.SaveDeviceFNames();

            return true;
        }
        /// <summary>
        /// Reads a status packet. It copies per-channel state and rounded readings for four
        /// channels, derives MAX_T and PowrState, and reports that state to VALLALOR_TCPclient.
        /// Clip is refreshed only on every fifth call.
        /// </summary>
        public static bool setHeart_Inf(byte[] data)
        {
            if (Marshal.SizeOf(typeof(Heart_Inf_Active)) != data.Length) return false;
            Heart_Inf_Active hia = (Heart_Inf_Active)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Active));
            // maxT starts at 0 on every call, so only this packet's values count. If every CHT is
            // negative, maxT stays 0.
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Clipboard.getCHInput(i).SignalState = hia.States_In[i];
                // CHT is rounded to a whole number, and CHA and CHV to one decimal. For example, a
                // raw 41.6 becomes a CHT of 42.
                Clipboard.getCHOutput(i).CHT = Math.Round(hia.Ts[i], 0);
                Clipboard.getCHOutput(i).CHA = Math.Round(hia.As[i], 1);
                double vl = Math.Round(hia.Vs[i], 1);
                Clipboard.getCHOutput(i).CHV = vl;
                // Clip is written only when step is 0, which happens on the 1st, 6th, 11th and
                // every later fifth call. On the other calls the previous Clip value stays.
                if (step == 0)
                    Clipboard.getCHOutput(i).Clip = hia.States[i];
                Clipboard.getCHInput(i).SignalValue = hia.Vs_In[i];
                // Compares the rounded CHT values, so channels at 44.6 and 45.4 both count as 45.
                if (Clipboard.getCHOutput(i).CHT > maxT) maxT = Clipboard.getCHOutput(i).CHT;
            }
            // PowrT is taken from the last element of Ts, not from the four channel slots used in
            // the loop.
            QuanJu.Basic1.PowrT = Math.Round(hia.Ts[hia.Ts.Length - 1],0);
            // Keeps the larger of PowrT and the channel maximum. For example, CHT values 41, 45,
            // 39 and 50 with a PowrT of 48 give a MAX_T of 50.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            // The state from RD_All.getState is cast to int and sent along with UDP.ClientIP.
            VALLALOR_TCPclient.Fendadex_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);
            // step counts up and wraps after 4, which sets the five-call cycle used by the Clip
            // update above.
            step++;
            if (step >= 5) step = 0;
            return true;
        }
        /// <summary>
        /// Handles the two-channel sync layout. Both channels get 10-band input EQ, and their
        /// 7-band output EQ is read from filter_out.output. It writes to outputWindow pages, not
        /// outputWindow10 pages, and has no DEQ or routing matrix.
        /// </summary>
        public static bool setSynData_LT110C_A(byte[] data)
        {
            if (Marshal.SizeOf(typeof(SynData_LT110C_A)) != data.Length) return false;
            SynData_LT110C_A syn = (SynData_LT110C_A)UDP_tool.BytesToStuct(data, typeof(SynData_LT110C_A));
            // Each loop pass appends to input_Data and output_Data, so both hold two filter blocks
            // after a full run. output10_Data is not touched.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            // Only indexes 0 and 1 are mapped. The default branch returning false cannot run
            // within this loop.
            for (int in_td = 0; in_td < 2; in_td++)
            {
                Channels channel;
                Channels_out channel_out;
                Page_Input_Tongdao_one in_td_one;
                Page_Output_Tongdao_one out_td_one;
                switch (in_td)
                {
                    case 0:
                        channel = QuanJu.CH1;
                        channel_out = QuanJu.CH_out1;
                        in_td_one = QuanJu.inputWindow.input_tongdao1;
                        out_td_one = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        channel = QuanJu.CH2;
                        channel_out = QuanJu.CH_out2;
                        in_td_one = QuanJu.inputWindow.input_tongdao2;
                        out_td_one = QuanJu.outputWindow.out_tongdao2;
                        break;

                    default:
                        return false;
                }
                Synch_LT110C_A synch = syn.Syncs[in_td];

                QuanJu.input_Data.Add(synch.filter_in);
                QuanJu.output_Data.Add(synch.filter_out);
                channel_out.RMS_Value = synch.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = synch.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float maxr = (float)System.Math.Round(synch.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (maxr > 10)
                {
                    channel_out.RMS_max = maxr;
                }
                channel_out.Peak_Value = synch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float maxp = (float)System.Math.Round(synch.peak_data_out.peak_Limiter_max, 1);
                if (maxp > 10)
                {

                    channel_out.peak_max = maxp;
                }
                // Channel delay, signal type, gain matching and the routing matrix are not part of
                // this layout, so those fields on CH1 and CH2 keep their previous values.
                channel.VolumeInput = Math.Round(synch.vol_In, 1);
                channel.muteInput = synch.mute_in == 0;
                channel.EQ_HP_Fre = synch.filter_in.input[0].f_freq.freq_datas;
                QuanJu.SourceNames.setSourceName(in_td, Clipboard.BytestoString(synch.Source_name));
                QuanJu.OutNames.setOutName(in_td, Clipboard.BytestoString(synch.speaker_name));
                channel_out.VolumeOut = Math.Round(synch.vol_out, 1);
                channel_out.Polarity = synch.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch.delay_out, 2);
                channel_out.muteOut = synch.mute_out == 0;

                channel_out.NoiseSwitch = synch.Noise_out == 0;
                channel_out.LoadData = Math.Round(synch.load_data, 1);

                in_td_one.tongdaoBypass.IsChecked = synch.filter_in.f_CH_bypass.bypass_datas == 1;
                if (in_td_one.tongdaoBypass.IsChecked == true)

                    in_td_one.canvas1.IsEnabled = false;

                else
                    in_td_one.canvas1.IsEnabled = true;
                out_td_one.H.tongdaoBypass.IsChecked = synch.filter_out.f_CH_bypass.bypass_datas == 1;
                if (out_td_one.H.tongdaoBypass.IsChecked == true)

                    out_td_one.canvas1.IsEnabled = false;

                else
                    out_td_one.canvas1.IsEnabled = true;

                {
                    in_td_one.senddata_flag = 1;
                    //设置类型
                    for (int t = 0; t < 10; t++)
                    {
                        in_td_one.eq_math.EQ_duan_list[t].EQduan_type = synch.filter_in.input[t].f_Type.type_datas;
                    }
                    in_td_one.Init_Type();

                    for (int t = 0; t < 10; t++)
                    {
                        in_td_one.eq_math.EQ_duan_list[t].EQduan_Boost = in_td_one.eq_math.dBForY(synch.filter_in.input[t].f_boost.boost_datas);
                        // The same zero-frequency rule as the four-channel layout applies: the
                        // band is drawn at HzForX(20) while the text shows the raw 0.
                        if (synch.filter_in.input[t].f_freq.freq_datas != 0)
                        {
                            in_td_one.eq_math.EQ_duan_list[t].EQduan_Hz = in_td_one.eq_math.HzForX(synch.filter_in.input[t].f_freq.freq_datas);
                        }
                        else
                        {
                            in_td_one.eq_math.EQ_duan_list[t].EQduan_Hz = in_td_one.eq_math.HzForX(20);

                        }

                        in_td_one.eq_math.EQ_duan_list[t].EQduan_Q = Math.Round(synch.filter_in.input[t].f_Q.Q_datas, 2);

                        //设置增益
                        in_td_one.eq_math.My_EQs[t].Boost.Text = synch.filter_in.input[t].f_boost.boost_datas.ToString();
                        //设置频率
                        in_td_one.eq_math.My_EQs[t].Fre.Text = ((int)synch.filter_in.input[t].f_freq.freq_datas).ToString();
                        //设置Q
                        in_td_one.eq_math.My_EQs[t].Q.Text = synch.filter_in.input[t].f_Q.Q_datas.ToString();
                        //重设坐标
                        Canvas.SetTop(in_td_one.thumbs[t], in_td_one.eq_math.EQ_duan_list[t].EQduan_Boost - (in_td_one.thumbs[t].Height / 2) + (in_td_one.eq_math.canvas_ActualHeight / 2));
                        Canvas.SetLeft(in_td_one.thumbs[t], in_td_one.eq_math.EQ_duan_list[t].EQduan_Hz - (in_td_one.thumbs[t].Width / 2));
                    }

                    in_td_one.senddata_flag = 0;
                    in_td_one.eq_math.setPloyLine2(10);
                    in_td_one.eq_math.setPloyLine(10);
                    in_td_one.eq_math.setPloyLine_one2(0);
                    in_td_one.eq_math.ChangePolyline();
                    in_td_one.eq_math.ChangePloy_one(0);



                    out_td_one.senddata_flag = 1;
                    //设置类型
                    for (int t = 0; t < 7; t++)
                    {
                        out_td_one.EqMath_H.EQ_duan_list[t].EQduan_type = synch.filter_out.output[t].f_Type.type_datas;
                    }
                    out_td_one.Init_TypeH();

                    for (int t = 0; t < 7; t++)
                    {
                        out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Boost = out_td_one.EqMath_H.dBForY(synch.filter_out.output[t].f_boost.boost_datas);
                        if (synch.filter_out.output[t].f_freq.freq_datas != 0)
                        {
                            out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Hz = out_td_one.EqMath_H.HzForX(synch.filter_out.output[t].f_freq.freq_datas);
                        }
                        else
                        {
                            out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Hz = out_td_one.EqMath_H.HzForX(20);
                        }

                        out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Q = Math.Round(synch.filter_out.output[t].f_Q.Q_datas, 2);

                        //设置增益
                        out_td_one.EqMath_H.My_EQs[t].Boost.Text = synch.filter_out.output[t].f_boost.boost_datas.ToString();
                        //设置频率
                        out_td_one.EqMath_H.My_EQs[t].Fre.Text = ((int)synch.filter_out.output[t].f_freq.freq_datas).ToString();
                        //设置Q
                        out_td_one.EqMath_H.My_EQs[t].Q.Text = synch.filter_out.output[t].f_Q.Q_datas.ToString();
                        //重设坐标
                        Canvas.SetTop(out_td_one.thumbs_H[t], out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Boost - (out_td_one.thumbs_H[t].Height / 2) + (out_td_one.EqMath_H.canvas_ActualHeight / 2));
                        Canvas.SetLeft(out_td_one.thumbs_H[t], out_td_one.EqMath_H.EQ_duan_list[t].EQduan_Hz - (out_td_one.thumbs_H[t].Width / 2));
                    }

                    out_td_one.senddata_flag = 0;
                    // The curve is rebuilt for 7 bands, to match the loops above.
                    out_td_one.EqMath_H.setPloyLine2(7);
                    out_td_one.EqMath_H.setPloyLine(7);
                    out_td_one.EqMath_H.setPloyLine_one2(0);
                    out_td_one.EqMath_H.ChangePolyline();
                    out_td_one.EqMath_H.ChangePloy_one(0);
                }
            }
            RD_44_MIDARA.setLinks(syn.link_input, syn.link_output);
            QuanJu.Basic1.RunState = syn.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = syn.encoder_to_lock.Rotary_lock == 1;
            // After the loop, CH3's input fields are reused for the reverb values. Its mute is
            // true when reverb_mute is 0, volume is rounded to one decimal and delay to two.
            QuanJu.CH3.VolumeInput = Math.Round(syn.reverb_vol, 1);
            QuanJu.CH3.muteInput = syn.reverb_mute == 0;

            QuanJu.CH3.DelayInput = Math.Round(syn.reverb_delay, 2);
            QuanJu.CH3.FeedBack = syn.feedback;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syn.Scene_mode_name);
            FalseSpeaker.SaveDeviceFNames();
            return true;
        }


        /// <summary>
        /// Handles a layout with per-index arrays instead of per-channel blocks. Models are reached
        /// through Clipboard.getCHInput and getCHOutput, and each of channels 0 to 3 gets its EQ
        /// from setCH_EQLND.
        /// </summary>
        public static bool setSynData_LND118(byte[] data)
        {
            if (Marshal.SizeOf(typeof(SynData_LND118)) != data.Length) return false;
            SynData_LND118 syn = (SynData_LND118)UDP_tool.BytesToStuct(data, typeof(SynData_LND118));
            // Only input 0 receives the signal type.
            Clipboard.getCHInput(0).SignalType = syn.Source;
            // Index 4 gets only volume, mute and polarity, set before the loop. The loop covers
            // indexes 0 to 3 with the full set of fields.
            Clipboard.getCHInput(4).VolumeInput = syn.vols[4];
            Clipboard.getCHOutput(4).muteOut = syn.mutes[4] == 0;
            Clipboard.getCHOutput(4).Polarity = syn.Phases[4] == 1;
            for (int i = 0; i < 4; i++)
            {
                // Unlike the other layouts, volume and delay are copied without rounding.
                Clipboard.getCHInput(i).VolumeInput = syn.vols[i];
                Clipboard.getCHOutput(i).muteOut = syn.mutes[i] == 0;
                Clipboard.getCHOutput(i).Polarity = syn.Phases[i] == 1;
                Clipboard.getCHOutput(i).DelayOut = syn.delays[i];
                Clipboard.getCHOutput(i).Peak_Value = syn.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                Clipboard.getCHOutput(i).Peak_endTime = syn.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                Clipboard.getCHOutput(i).Peak_KeepTime = syn.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                Clipboard.getCHOutput(i).Peak_Bypass = syn.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                // The peak maximum is stored only when it rounds to above 10.0, as in the other
                // layouts.
                float maxp = (float)System.Math.Round(syn.peak_datas[i].peak_Limiter_max,1);
                if (maxp > 10)
                {

                    Clipboard.getCHOutput(i).peak_max = maxp;
                }
                Clipboard.getCHOutput(i).NoiseSwitch = syn.Noises[i] == 0;
                Clipboard.getCHOutput(i).LoadData = Math.Round(syn.load_datas[i], 1);

                // Hands filter block i to the 7-band page for that channel.
                setCH_EQLND(i, syn.Filters[i]);
            }
            QuanJu.CH_out1.bridgeOut = syn.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = syn.bridges[1].Bridge == 0;

            // This layout carries two source names and four speaker names, each in its own field.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(syn.Source1_name));
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(syn.Source2_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(syn.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(syn.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(syn.speaker3_name));
            QuanJu.OutNames.setOutName(3, Clipboard.BytestoString(syn.speaker4_name));
            QuanJu.Basic1.RunState = syn.Standbys.Standby == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syn.Scene_mode_name);
            FalseSpeaker.SaveDeviceFNames();
            return true;
        }
        /// <summary>
        /// Fills one 7-band EQ page from a filter block. It writes the bands, rebuilds the curves
        /// and applies the bypass drawing state. If any band fails to load, it shows an error and
        /// ends the process.
        /// </summary>
        public static void setCH_EQLND(int td, Struct_test.filter_data_7 filter7_data)
        {
            F400_100.Page_Tongdao_7 in_td_7;
            // td values 1 to 3 map to tongdao2 to tongdao4. Any other value, including 0 or an
            // out-of-range index, falls back to tongdao1.
            switch (td)
            {
                case 1:
                    in_td_7 = QuanJu.EQW_LND.input_tongdao2;
                    break;
                case 2:
                    in_td_7 = QuanJu.EQW_LND.input_tongdao3;
                    break;
                case 3:
                    in_td_7 = QuanJu.EQW_LND.input_tongdao4;
                    break;

                default:
                    in_td_7 = QuanJu.EQW_LND.input_tongdao1;
                    break;
            }

            in_td_7.tongdaoBypass.IsChecked = filter7_data.f_CH_bypass.bypass_datas == 1;
            if (in_td_7.tongdaoBypass.IsChecked == true)

                in_td_7.canvas1.IsEnabled = false;
            else
                in_td_7.canvas1.IsEnabled = true;
            in_td_7.senddata_flag = 1;
            try
            {
                // Each band's type is set along with its other values in the same pass, and
                // Init_Type runs only after the loop. There is no zero-frequency substitution
                // here, so HzForX receives the raw value.
                for (int s = 0; s < 7; s++)
                {

                    in_td_7.eq_math.EQ_duan_list[s].EQduan_Boost = in_td_7.eq_math.dBForY(filter7_data.filter[s].f_boost.boost_datas);
                    in_td_7.eq_math.EQ_duan_list[s].EQduan_Hz = in_td_7.eq_math.HzForX(filter7_data.filter[s].f_freq.freq_datas);
                    in_td_7.eq_math.EQ_duan_list[s].EQduan_Q = Math.Round(filter7_data.filter[s].f_Q.Q_datas, 2);
                    in_td_7.eq_math.EQ_duan_list[s].EQduan_type = filter7_data.filter[s].f_Type.type_datas;
                    //设置增益
                    in_td_7.eq_math.My_EQs[s].Boost.Text = filter7_data.filter[s].f_boost.boost_datas.ToString();
                    //设置频率
                    in_td_7.eq_math.My_EQs[s].Fre.Text = ((int)filter7_data.filter[s].f_freq.freq_datas).ToString();
                    //设置Q
                    in_td_7.eq_math.My_EQs[s].Q.Text = filter7_data.filter[s].f_Q.Q_datas.ToString();
                    //重设坐标
                    Canvas.SetTop(in_td_7.thumbs[s], in_td_7.eq_math.EQ_duan_list[s].EQduan_Boost - (in_td_7.thumbs[s].Height / 2) + (in_td_7.eq_math.canvas_ActualHeight / 2));
                    // The thumb is centered on its point in the same way as in the other editors:
                    // Y minus half the height plus half the canvas height for the top, and X minus
                    // half the width for the left.
                    Canvas.SetLeft(in_td_7.thumbs[s], in_td_7.eq_math.EQ_duan_list[s].EQduan_Hz - (in_td_7.thumbs[s].Width / 2));
                }
            }
            catch (Exception e)
            {
                // Any exception while loading the bands shows this message and then calls
                // Environment.Exit(0), which ends the whole process. The steps after the catch
                // never run in that case.
                MainWindow.TipMessage(1, "Data acceptance is abnormal. Please restart the software\r\n" + e.Message);
                Environment.Exit(0);
            }
            in_td_7.Init_Type();
            in_td_7.senddata_flag = 0;
            in_td_7.eq_math.setPloyLine2(7);
            in_td_7.eq_math.setPloyLine(7);
            in_td_7.eq_math.setPloyLine_one2(0);
            in_td_7.eq_math.ChangePolyline();
            in_td_7.eq_math.ChangePloy_one(0);
            // The bypass drawing state is applied after the curves are rebuilt, using the checkbox
            // value set at the start of this method.
            if (in_td_7.tongdaoBypass.IsChecked == true)
                in_td_7.eq_math.CH_bypass_ON(7);
            else
                in_td_7.eq_math.CH_bypass_OFF(7);
        }


        /// <summary>
        /// Handles a one-input, three-output layout. Input 0 gets volume, mute and EQ through
        /// RD_All.Input_eq. Each output gets limiter maximums, mute, polarity, delay, noise,
        /// volume, load and EQ through RD_All.Output_eq.
        /// </summary>
        public static bool setSynData_AT1800D(byte[] data)
        {
            if (Marshal.SizeOf(typeof(SynData_AT1800D)) != data.Length) return false;
            SynData_AT1800D syn = (SynData_AT1800D)UDP_tool.BytesToStuct(data, typeof(SynData_AT1800D));
            Clipboard.getCHInput(0).VolumeInput = syn.volIn;
            Clipboard.getCHInput(0).muteInput = syn.muteIn == 0;
            RD_All.Input_eq(syn.filter_in, 0);

            // Only the peak threshold, decay, hold and bypass are copied for each output. From the
            // RMS block only the maximum is used, so the other RMS settings keep their previous
            // values.
            for (int i = 0; i < 3; i++)
            {

                Clipboard.getCHOutput(i).Peak_Value = syn.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                Clipboard.getCHOutput(i).Peak_endTime = syn.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                Clipboard.getCHOutput(i).Peak_KeepTime = syn.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                Clipboard.getCHOutput(i).Peak_Bypass = syn.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float maxp = (float)System.Math.Round(syn.peak_datas[i].peak_Limiter_max,1);
                if (maxp > 10)
                {
                    Clipboard.getCHOutput(i).peak_max = maxp;
                }

                // The RMS maximum follows the same rule: it is stored only when it rounds to above
                // 10.0.
                float maxr = (float)System.Math.Round(syn.RMS_datas[i].RMS_Limiter_max, 1);
                if (maxr > 10)
                {
                    Clipboard.getCHOutput(i).RMS_max = maxr;
                }


                Clipboard.getCHOutput(i).muteOut = syn.mutes_Out[i] == 0;
                Clipboard.getCHOutput(i).Polarity = syn.Phases[i] == 1;
                Clipboard.getCHOutput(i).DelayOut = syn.delays[i];
                Clipboard.getCHOutput(i).NoiseSwitch = syn.Noises[i] == 0;
                Clipboard.getCHOutput(i).VolumeOut = syn.vols_Out[i];
                Clipboard.getCHOutput(i).LoadData = Math.Round(syn.load_datas[i], 1);
                // The output index is passed as a byte. Values 0 to 2 fit without loss.
                RD_All.Output_eq(syn.Filters[i], (byte)i);
            }
            // This layout carries one source name and three speaker names.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(syn.Source_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(syn.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(syn.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(syn.speaker3_name));
            QuanJu.Basic1.RunState = syn.Standbys.Standby == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syn.Scene_mode_name);

            FalseSpeaker.SaveDeviceFNames();
            return true;
        }
    }
}
