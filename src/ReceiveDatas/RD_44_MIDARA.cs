/*
 * Copies a device configuration snapshot into the shared QuanJu channel objects and into the four
 * input and output channel pages. Each public setSync_* method first clears the shared filter
 * lists. It then walks channels 0 to 3 and, for each one, picks the matching QuanJu channel
 * objects and page pair. It copies limiter, gain, delay, mix and output values, then loads the EQ
 * bands into the page controls and redraws the curves. After the loop it rebuilds the link flags
 * through setLinks. Bridge, standby, rotary-lock and (in some variants) scene-name settings are
 * written last.
 */
using System;
using System.Windows.Controls;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Static helpers with no state of their own: every write goes to QuanJu members or to WPF
    /// controls on the pages, so these methods must run on the thread that owns those controls.
    /// </summary>
    class RD_44_MIDARA
    {
        /// <summary>
        /// 设置程控文件
        /// </summary>
        public static void setSync_MIDARA(Syncdata_44_MIDARA SB)
        {

            // Both lists are emptied first so that after the loop they hold exactly one entry per
            // channel in order 0 to 3. List index then equals channel index, and repeated loads do
            // not keep adding entries.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            // i selects channel i+1: index 0 maps to CH1/CH_out1 and input_tongdao1/out_tongdao1,
            // and so on up to index 3.
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out chout = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;chout = QuanJu.CH_out1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;chout = QuanJu.CH_out2;
                        break;
                    case 2:
                        ch = QuanJu.CH3;chout = QuanJu.CH_out3;
                        break;
                    case 3:
                        ch = QuanJu.CH4;chout = QuanJu.CH_out4;
                        break;
                    // i only runs from 0 to 3, so this branch is not reached by the loop as
                    // written.
                    default:
                        return;
                }
                Page_Input_Tongdao_one page_in = null;
                Page_Output_Tongdao_one page_out = null;
                // A second switch on the same i picks the page pair, so the channel objects and
                // the pages always refer to the same channel number.
                switch (i)
                {
                    case 0:
                        page_in = QuanJu.inputWindow.input_tongdao1;page_out = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        page_in = QuanJu.inputWindow.input_tongdao2;page_out = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        page_in = QuanJu.inputWindow.input_tongdao3;page_out = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        page_in = QuanJu.inputWindow.input_tongdao4;page_out = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
                }
                // The explicit cast throws InvalidCastException if the element at index i is of
                // any other type, ending the load at that channel.
                Syncdata_ch_MIDARA Sync = (Syncdata_ch_MIDARA)SB.Syncs[i];

                // Entries are added in loop order, so input_Data[i] and output_Data[i] belong to
                // the channel handled in iteration i.
                QuanJu.input_Data.Add(Sync.filter_in);
                QuanJu.output_Data.Add(Sync.filter_out);




                // Threshold, release and attack are copied as they arrive, with no rounding,
                // unlike the gain and delay values further down.
                chout.RMS_Value = Sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chout.RMS_endTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chout.RMS_StartTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                // A flag is true only when the raw field equals exactly 1; 0 or any other value
                // gives false.
                chout.RMS_Bypass = Sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                // The sense is inverted here: RMS_Auto becomes true when the raw auto field is 0,
                // and false for 1 or any other value.
                chout.RMS_Auto = Sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The maximum is rounded to one decimal before the test. For example, 10.04
                // becomes 10.0 and fails the test below, while 10.06 becomes 10.1 and is stored.
                float max = (float)Math.Round(Sync.RMS_Limiter_out.RMS_Limiter_max, 1);
                // Only a rounded value above 10 overwrites RMS_max; at 10 or below the channel
                // keeps whatever RMS_max it held before this load.
                if (max > 10)
                {
                    chout.RMS_max = max;
                }
                chout.Peak_Value = Sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chout.Peak_endTime = Sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chout.Peak_KeepTime = Sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chout.Peak_Bypass = Sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                // Same rule as the RMS maximum: a rounded 10.0 leaves peak_max unchanged, while
                // 10.1 replaces it.
                float rpek = (float)Math.Round(Sync.peak_data_out.peak_Limiter_max, 1);
                if (rpek > 10)
                {
                    chout.peak_max = rpek;
                }

                // Input-side settings follow. Gains are rounded to one decimal and delays to two;
                // Math.Round defaults to round-half-to-even, so a delay of 0.125 becomes 0.12.
                ch.SignalType = Sync.Source.Source;
                ch.VolumeInput = Math.Round(Sync.vol_In.vol, 1);
                ch.Delay_Ana = Math.Round(Sync.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(Sync.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(Sync.Dig_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(Sync.Dig_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = Sync.fir_bypass.fir_bypass == 1;

                // EQ_HP_Fre takes the frequency of input band 0, unrounded, so band 0 of filter_in
                // is the one tied to this channel value.
                ch.EQ_HP_Fre = Sync.filter_in.input[0].f_freq.freq_datas;

                // Matrix entries 0 to 3 map in order to Mix1 to Mix4; a mix is muted only when its
                // raw mute equals 1.
                ch.sound_Mix.Mute_Mix1 = Sync.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = Sync.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = Sync.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = Sync.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(Sync.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(Sync.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(Sync.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(Sync.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                // Output level is rounded to one decimal and output delay to two, matching the
                // input-side rounding.
                chout.VolumeOut = Math.Round(Sync.vol_out.vol, 1);
                chout.Polarity = Sync.Inverted_data_out.Inverted == 1;
                chout.DelayOut = Math.Round(Sync.delay_out.delay, 2);
                // muteOut is true when the raw mute field is 0, the opposite sense of the mix
                // mutes above, where 1 means muted.
                chout.muteOut = Sync.mute_out.mute == 0;
                chout.CPCR = Sync.dzdy.CPCR;

#region 设置页面 
                // The bypass value is cast to int before the compare, so a raw 1.0 checks the box,
                // while 0 or any value that truncates to something other than 1 leaves it
                // unchecked.
                page_in.tongdaoBypass.IsChecked = (int)Sync.filter_in.f_CH_bypass.bypass_datas == 1;
                // Both operands read the same checkbox, so the test is simply whether it is
                // checked: checked disables canvas1 and unchecked enables it.
                if ((bool)page_in.tongdaoBypass.IsChecked && (bool)page_in.tongdaoBypass.IsChecked == true) { page_in.canvas1.IsEnabled = false; }
                else { page_in.canvas1.IsEnabled = true; }
                // The output page's bypass box lives under its H member, but the canvas being
                // enabled or disabled is the page's own canvas1.
                page_out.H.tongdaoBypass.IsChecked = (int)Sync.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_out.H.tongdaoBypass.IsChecked && (bool)page_out.H.tongdaoBypass.IsChecked == true) { page_out.canvas1.IsEnabled = false; }
                else { page_out.canvas1.IsEnabled = true; }
                // The flag is held at 1 while band values, text boxes and thumbs are written for
                // this page, and it is set back to 0 before the curves are redrawn.
                page_in.senddata_flag = 1;

                // The input page has 10 bands; the loop reads filter_in.input[0] to [9], which
                // must all exist.
                for (int I = 0; I < 10; I++)
                {
                    // The stored Boost is the result of dBForY, not the raw gain, and the thumb's
                    // Top position below is computed from it.
                    page_in.eq_math.EQ_duan_list[I].EQduan_Boost = page_in.eq_math.dBForY(Sync.filter_in.input[I].f_boost.boost_datas);
                    // A raw frequency of 0 is plotted at 20 Hz so the band still gets a point on
                    // the axis; its text box below still shows 0.
                    if (Sync.filter_in.input[I].f_freq.freq_datas == 0)
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(20);
                    else
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(Sync.filter_in.input[I].f_freq.freq_datas);
                    // Q is rounded to two places for the band list, so 0.707 becomes 0.71, while
                    // the Q text box shows the raw value.
                    page_in.eq_math.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_in.input[I].f_Q.Q_datas, 2);
                    // The band type is written in the same pass as position values; Init_Type runs
                    // only after all 10 bands are loaded.
                    page_in.eq_math.EQ_duan_list[I].EQduan_type = Sync.filter_in.input[I].f_Type.type_datas;

                    // Text boxes show raw values. The frequency is cast to int, which truncates,
                    // so 1000.7 is displayed as "1000".
                    page_in.eq_math.My_EQs[I].Boost.Text = Sync.filter_in.input[I].f_boost.boost_datas + "";
                    page_in.eq_math.My_EQs[I].Fre.Text = (int)Sync.filter_in.input[I].f_freq.freq_datas + "";
                    page_in.eq_math.My_EQs[I].Q.Text = Sync.filter_in.input[I].f_Q.Q_datas + "";

                    // This centres the thumb on the band point, with y offset by half the canvas
                    // height. If dBForY gave -30, the thumb height were 20 and the canvas 300
                    // high, Top would be -30 - 10 + 150 = 110.
                    page_in.thumbs[I].SetValue(Canvas.TopProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Boost - page_in.thumbs[I].Height / 2 + page_in.eq_math.canvas_ActualHeight / 2);
                    // Left centres the thumb horizontally on the HzForX result; for example, x 200
                    // with width 20 gives 190.
                    page_in.thumbs[I].SetValue(Canvas.LeftProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Hz - page_in.thumbs[I].Width / 2);
                }
                // Init_Type is called after all band fields are set, so it sees the new types
                // together with the new positions.
                page_in.Init_Type();
                page_in.senddata_flag = 0;
                // The counts passed to the curve builders (10 here, 7 for the output page) must
                // match the number of bands loaded in the loop above; change both together.
                page_in.eq_math.setPloyLine2(10);
                page_in.eq_math.setPloyLine(10);
                page_in.eq_math.setPloyLine_one2(0);
                page_in.eq_math.ChangePolyline();
                page_in.eq_math.ChangePloy_one(0);//初始化

                // The output page carries 7 bands, read from filter_out.output[0] to [6].
                page_out.senddata_flag = 1;
                for (int I = 0; I < 7; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost = page_out.EqMath_H.dBForY(Sync.filter_out.output[I].f_boost.boost_datas);
                    if (Sync.filter_out.output[I].f_freq.freq_datas == 0)
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(20);
                    else
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(Sync.filter_out.output[I].f_freq.freq_datas);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_out.output[I].f_Q.Q_datas, 2);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_type = Sync.filter_out.output[I].f_Type.type_datas;

                    page_out.EqMath_H.My_EQs[I].Boost.Text = Sync.filter_out.output[I].f_boost.boost_datas + "";
                    page_out.EqMath_H.My_EQs[I].Fre.Text = (int)Sync.filter_out.output[I].f_freq.freq_datas + "";
                    page_out.EqMath_H.My_EQs[I].Q.Text = Sync.filter_out.output[I].f_Q.Q_datas + "";
                    page_out.thumbs_H[I].SetValue(Canvas.TopProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost - page_out.thumbs_H[I].Height / 2 + page_out.EqMath_H.canvas_ActualHeight / 2);
                    page_out.thumbs_H[I].SetValue(Canvas.LeftProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz - page_out.thumbs_H[I].Width / 2);
                }
                // The output page's type initialiser runs after all 7 bands are written, the same
                // order as Init_Type on the input page.
                page_out.Init_TypeH();
                page_out.senddata_flag = 0;
                // The same five redraw calls as on the input page, with the output band count of
                // 7.
                page_out.EqMath_H.setPloyLine2(7);
                page_out.EqMath_H.setPloyLine(7);
                page_out.EqMath_H.setPloyLine_one2(0);
                page_out.EqMath_H.ChangePolyline();
                page_out.EqMath_H.ChangePloy_one(0);
#endregion
            }
            // Links are rebuilt only after all four channels are loaded, from the two arrays
            // carried on the snapshot itself.
            setLinks(SB.link_input, SB.link_output);
            // Bridge, standby and rotary-lock settings are applied last, after the links.
            setSyn(SB);
        }
        /// <summary>
        /// Writes the device-wide settings from a MIDARA snapshot. The bridge values for outputs 1
        /// and 3 are written only while YN on those two outputs is false, and YN is set back to
        /// true afterwards; that order must be kept.
        /// </summary>
        private static void setSyn(Syncdata_44_MIDARA SB)
        {
            // YN is cleared on CH_out1 and CH_out3 only, the two outputs whose bridgeOut is set
            // next.
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            // bridges[0] drives output 1 and bridges[1] drives output 3; bridgeOut is true when
            // the raw value is 0.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            // RunState and RotaryLock are true only for a raw value of exactly 1.
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            // YN is set back to true on both outputs, so after this method it is true even if it
            // was false before the call.
            QuanJu.CH_out1.YN = true;
            QuanJu.CH_out3.YN = true;
        }


        /// <summary>
        /// 设置程控文件
        /// </summary>
        public static void setSync_114(Syncdata_44_114 SB)
        {

            // Both lists are cleared so they end with four entries, one per channel, in order.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out chout = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;chout = QuanJu.CH_out1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;chout = QuanJu.CH_out2;
                        break;
                    case 2:
                        ch = QuanJu.CH3;chout = QuanJu.CH_out3;
                        break;
                    case 3:
                        ch = QuanJu.CH4;chout = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }
                Page_Input_Tongdao_one page_in = null;
                Page_Output_Tongdao_one page_out = null;
                switch (i)
                {
                    case 0:
                        page_in = QuanJu.inputWindow.input_tongdao1;page_out = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        page_in = QuanJu.inputWindow.input_tongdao2;page_out = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        page_in = QuanJu.inputWindow.input_tongdao3;page_out = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        page_in = QuanJu.inputWindow.input_tongdao4;page_out = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
                }
                // The cast throws if an element is not a Syncdata_ch_114, so every one of the
                // first four entries must be of that type.
                Syncdata_ch_114 Sync = (Syncdata_ch_114)SB.Syncs[i];

                QuanJu.input_Data.Add(Sync.filter_in);
                QuanJu.output_Data.Add(Sync.filter_out);




                chout.RMS_Value = Sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chout.RMS_endTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chout.RMS_StartTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chout.RMS_Bypass = Sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chout.RMS_Auto = Sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // Rounding then the above-10 test, as before: 10.04 leaves RMS_max unchanged,
                // while 10.06 stores 10.1.
                float max = (float)Math.Round(Sync.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (max > 10)
                {
                    chout.RMS_max = max;
                }
                chout.Peak_Value = Sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chout.Peak_endTime = Sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chout.Peak_KeepTime = Sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chout.Peak_Bypass = Sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                float rpek = (float)Math.Round(Sync.peak_data_out.peak_Limiter_max, 1);
                if (rpek > 10)
                {
                    chout.peak_max = rpek;
                }

                // Input-side values are rounded to one place for gains and two for delays.
                ch.SignalType = Sync.Source.Source;
                ch.Delay_Ana = Math.Round(Sync.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(Sync.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(Sync.Dig_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(Sync.Dig_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = Sync.fir_bypass.fir_bypass == 1;

                ch.EQ_HP_Fre = Sync.filter_in.input[0].f_freq.freq_datas;

                // Matrix entries 0 to 3 go to Mix1 to Mix4; a mute is on when its raw value is 1.
                ch.sound_Mix.Mute_Mix1 = Sync.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = Sync.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = Sync.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = Sync.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(Sync.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(Sync.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(Sync.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(Sync.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                chout.VolumeOut = Math.Round(Sync.vol_out.vol, 1);
                chout.Polarity = Sync.Inverted_data_out.Inverted == 1;
                chout.DelayOut = Math.Round(Sync.delay_out.delay, 2);
                // As in the other loaders, muteOut is true when the raw mute is 0.
                chout.muteOut = Sync.mute_out.mute == 0;
                chout.CPCR = Sync.dzdy.CPCR;

                #region 设置页面
                // Unchecked enables the input canvas and checked disables it; the same applies to
                // the output canvas just below.
                page_in.tongdaoBypass.IsChecked = (int)Sync.filter_in.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_in.tongdaoBypass.IsChecked && (bool)page_in.tongdaoBypass.IsChecked == true) { page_in.canvas1.IsEnabled = false; }
                else { page_in.canvas1.IsEnabled = true; }
                page_out.H.tongdaoBypass.IsChecked = (int)Sync.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_out.H.tongdaoBypass.IsChecked && (bool)page_out.H.tongdaoBypass.IsChecked == true) { page_out.canvas1.IsEnabled = false; }
                else { page_out.canvas1.IsEnabled = true; }

                // The flag stays at 1 for the whole band load and is set back to 0 before redraw.
                page_in.senddata_flag = 1;
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_Boost = page_in.eq_math.dBForY(Sync.filter_in.input[I].f_boost.boost_datas);
                    // A zero frequency is plotted at 20 Hz but displayed as 0.
                    if (Sync.filter_in.input[I].f_freq.freq_datas == 0)
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(20);
                    else
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(Sync.filter_in.input[I].f_freq.freq_datas);
                    page_in.eq_math.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_in.input[I].f_Q.Q_datas, 2);
                    page_in.eq_math.EQ_duan_list[I].EQduan_type = Sync.filter_in.input[I].f_Type.type_datas;

                    page_in.eq_math.My_EQs[I].Boost.Text = Sync.filter_in.input[I].f_boost.boost_datas + "";
                    page_in.eq_math.My_EQs[I].Fre.Text = (int)Sync.filter_in.input[I].f_freq.freq_datas + "";
                    page_in.eq_math.My_EQs[I].Q.Text = Sync.filter_in.input[I].f_Q.Q_datas + "";

                    // Top is the band's y value minus half the thumb height plus half the canvas
                    // height.
                    page_in.thumbs[I].SetValue(Canvas.TopProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Boost - page_in.thumbs[I].Height / 2 + page_in.eq_math.canvas_ActualHeight / 2);
                    page_in.thumbs[I].SetValue(Canvas.LeftProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Hz - page_in.thumbs[I].Width / 2);
                }
                // Types are written inside the loop above, so Init_Type sees all 10 of them at
                // once.
                page_in.Init_Type();
                page_in.senddata_flag = 0;
                page_in.eq_math.setPloyLine2(10);
                page_in.eq_math.setPloyLine(10);
                page_in.eq_math.setPloyLine_one2(0);
                page_in.eq_math.ChangePolyline();
                page_in.eq_math.ChangePloy_one(0);//初始化

                // The output page load is the same as in setSync_MIDARA: 7 bands, with Init_TypeH
                // run after the loop.
                page_out.senddata_flag = 1;
                for (int I = 0; I < 7; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost = page_out.EqMath_H.dBForY(Sync.filter_out.output[I].f_boost.boost_datas);
                    if (Sync.filter_out.output[I].f_freq.freq_datas == 0)
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(20);
                    else
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(Sync.filter_out.output[I].f_freq.freq_datas);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_out.output[I].f_Q.Q_datas, 2);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_type = Sync.filter_out.output[I].f_Type.type_datas;

                    page_out.EqMath_H.My_EQs[I].Boost.Text = Sync.filter_out.output[I].f_boost.boost_datas + "";
                    page_out.EqMath_H.My_EQs[I].Fre.Text = (int)Sync.filter_out.output[I].f_freq.freq_datas + "";
                    page_out.EqMath_H.My_EQs[I].Q.Text = Sync.filter_out.output[I].f_Q.Q_datas + "";
                    page_out.thumbs_H[I].SetValue(Canvas.TopProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost - page_out.thumbs_H[I].Height / 2 + page_out.EqMath_H.canvas_ActualHeight / 2);
                    page_out.thumbs_H[I].SetValue(Canvas.LeftProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz - page_out.thumbs_H[I].Width / 2);
                }
                page_out.Init_TypeH();
                page_out.senddata_flag = 0;
                page_out.EqMath_H.setPloyLine2(7);
                page_out.EqMath_H.setPloyLine(7);
                page_out.EqMath_H.setPloyLine_one2(0);
                page_out.EqMath_H.ChangePolyline();
                page_out.EqMath_H.ChangePloy_one(0);
                #endregion
            }
            // Links are rebuilt first, then the device-wide settings.
            setLinks(SB.link_input, SB.link_output);
            setSyn(SB);
        }
        /// <summary>
        /// Writes the device-wide settings from a 114 snapshot. It clears YN on outputs 1 and 3
        /// around the bridge writes, exactly as the MIDARA overload does.
        /// </summary>
        private static void setSyn(Syncdata_44_114 SB)
        {
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            // bridgeOut is true for a raw bridge value of 0.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            // YN is set back to true on both outputs after the writes.
            QuanJu.CH_out1.YN = true;
            QuanJu.CH_out3.YN = true;
        }

        /// <summary>
        /// 设置程控文件
        /// </summary>
        public static void setSync_MIDARA(Syncdata_44_115 SB)
        {

            // The two shared lists are cleared so they finish holding four entries in channel
            // order.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out chout = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;chout = QuanJu.CH_out1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;chout = QuanJu.CH_out2;
                        break;
                    case 2:
                        ch = QuanJu.CH3;chout = QuanJu.CH_out3;
                        break;
                    case 3:
                        ch = QuanJu.CH4;chout = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }
                Page_Input_Tongdao_one page_in = null;
                Page_Output_Tongdao_one page_out = null;
                switch (i)
                {
                    case 0:
                        page_in = QuanJu.inputWindow.input_tongdao1;page_out = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        page_in = QuanJu.inputWindow.input_tongdao2;page_out = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        page_in = QuanJu.inputWindow.input_tongdao3;page_out = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        page_in = QuanJu.inputWindow.input_tongdao4;page_out = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
                }
                // Throws InvalidCastException if an entry is not a Syncdata_ch_MIDARA.
                Syncdata_ch_MIDARA Sync = (Syncdata_ch_MIDARA)SB.Syncs[i];

                QuanJu.input_Data.Add(Sync.filter_in);
                QuanJu.output_Data.Add(Sync.filter_out);




                chout.RMS_Value = Sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chout.RMS_endTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chout.RMS_StartTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chout.RMS_Bypass = Sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chout.RMS_Auto = Sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // A rounded maximum of 10.0 or below leaves the stored RMS_max as it was.
                float max = (float)Math.Round(Sync.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (max > 10)
                {
                    chout.RMS_max = max;
                }
                chout.Peak_Value = Sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chout.Peak_endTime = Sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chout.Peak_KeepTime = Sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chout.Peak_Bypass = Sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                // The peak maximum follows the same rule: only a rounded value above 10 is stored.
                float rpek = (float)Math.Round(Sync.peak_data_out.peak_Limiter_max, 1);
                if (rpek > 10)
                {
                    chout.peak_max = rpek;
                }

                // Gains are rounded to one decimal and delays to two.
                ch.SignalType = Sync.Source.Source;
                ch.VolumeInput = Math.Round(Sync.vol_In.vol, 1);
                ch.Delay_Ana = Math.Round(Sync.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(Sync.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(Sync.Dig_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(Sync.Dig_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = Sync.fir_bypass.fir_bypass == 1;

                ch.EQ_HP_Fre = Sync.filter_in.input[0].f_freq.freq_datas;

                ch.sound_Mix.Mute_Mix1 = Sync.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = Sync.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = Sync.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = Sync.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(Sync.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(Sync.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(Sync.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(Sync.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                chout.VolumeOut = Math.Round(Sync.vol_out.vol, 1);
                chout.Polarity = Sync.Inverted_data_out.Inverted == 1;
                chout.DelayOut = Math.Round(Sync.delay_out.delay, 2);
                // muteOut is true when the raw value is 0.
                chout.muteOut = Sync.mute_out.mute == 0;
                chout.CPCR = Sync.dzdy.CPCR;

                #region 设置页面 
                // The checkbox state decides whether canvas1 is enabled on each page.
                page_in.tongdaoBypass.IsChecked = (int)Sync.filter_in.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_in.tongdaoBypass.IsChecked && (bool)page_in.tongdaoBypass.IsChecked == true) { page_in.canvas1.IsEnabled = false; }
                else { page_in.canvas1.IsEnabled = true; }
                page_out.H.tongdaoBypass.IsChecked = (int)Sync.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_out.H.tongdaoBypass.IsChecked && (bool)page_out.H.tongdaoBypass.IsChecked == true) { page_out.canvas1.IsEnabled = false; }
                else { page_out.canvas1.IsEnabled = true; }
                page_in.senddata_flag = 1;

                // In this variant, all 10 band types are written first and Init_Type runs before
                // any boost, frequency or Q is loaded. Init_Type therefore sees the new types
                // alongside the previous positions.
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_type = Sync.filter_in.input[I].f_Type.type_datas;
                }
                page_in.Init_Type();
                // The second pass loads positions, Q and text boxes into bands whose types are
                // already set.
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_Boost = page_in.eq_math.dBForY(Sync.filter_in.input[I].f_boost.boost_datas);
                    // Frequency 0 is drawn at 20 Hz.
                    if (Sync.filter_in.input[I].f_freq.freq_datas == 0)
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(20);
                    else
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(Sync.filter_in.input[I].f_freq.freq_datas);
                    page_in.eq_math.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_in.input[I].f_Q.Q_datas, 2);

                    page_in.eq_math.My_EQs[I].Boost.Text = Sync.filter_in.input[I].f_boost.boost_datas + "";
                    page_in.eq_math.My_EQs[I].Fre.Text = (int)Sync.filter_in.input[I].f_freq.freq_datas + "";
                    page_in.eq_math.My_EQs[I].Q.Text = Sync.filter_in.input[I].f_Q.Q_datas + "";

                    // Thumb Top uses the dBForY value minus half the thumb height plus half the
                    // canvas height.
                    page_in.thumbs[I].SetValue(Canvas.TopProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Boost - page_in.thumbs[I].Height / 2 + page_in.eq_math.canvas_ActualHeight / 2);
                    page_in.thumbs[I].SetValue(Canvas.LeftProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Hz - page_in.thumbs[I].Width / 2);
                }
                // The flag is set back to 0 before the curves are rebuilt with 10 bands.
                page_in.senddata_flag = 0;
                page_in.eq_math.setPloyLine2(10);
                page_in.eq_math.setPloyLine(10);
                page_in.eq_math.setPloyLine_one2(0);
                page_in.eq_math.ChangePolyline();
                page_in.eq_math.ChangePloy_one(0);//初始化

                page_out.senddata_flag = 1;
                // The output page follows the same two-pass order: its 7 types are set and
                // Init_TypeH runs before the positions are loaded.
                for (int I = 0; I < 7; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_type = Sync.filter_out.output[I].f_Type.type_datas;
                }
                page_out.Init_TypeH();
                // Positions, Q and text for the 7 output bands.
                for (int I = 0; I < 7; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost = page_out.EqMath_H.dBForY(Sync.filter_out.output[I].f_boost.boost_datas);
                    if (Sync.filter_out.output[I].f_freq.freq_datas == 0)
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(20);
                    else
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(Sync.filter_out.output[I].f_freq.freq_datas);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_out.output[I].f_Q.Q_datas, 2);

                    page_out.EqMath_H.My_EQs[I].Boost.Text = Sync.filter_out.output[I].f_boost.boost_datas + "";
                    page_out.EqMath_H.My_EQs[I].Fre.Text = (int)Sync.filter_out.output[I].f_freq.freq_datas + "";
                    page_out.EqMath_H.My_EQs[I].Q.Text = Sync.filter_out.output[I].f_Q.Q_datas + "";
                    page_out.thumbs_H[I].SetValue(Canvas.TopProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost - page_out.thumbs_H[I].Height / 2 + page_out.EqMath_H.canvas_ActualHeight / 2);
                    page_out.thumbs_H[I].SetValue(Canvas.LeftProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz - page_out.thumbs_H[I].Width / 2);
                }
                // The flag returns to 0, then the output curves are redrawn with a count of 7.
                page_out.senddata_flag = 0;
                page_out.EqMath_H.setPloyLine2(7);
                page_out.EqMath_H.setPloyLine(7);
                page_out.EqMath_H.setPloyLine_one2(0);
                page_out.EqMath_H.ChangePolyline();
                page_out.EqMath_H.ChangePloy_one(0);
                #endregion
            }
            // Links first, then the 115 device-wide settings.
            setLinks(SB.link_input, SB.link_output);
            setSyn(SB);
        }

        /// <summary>
        /// The 115 settings, written with the same YN handling around the bridge values as the
        /// other setSyn overloads, plus the scene mode name.
        /// </summary>
        private static void setSyn(Syncdata_44_115 SB)
        {
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            // The scene name is taken from the raw bytes in SB.Scene_mode_name through
            // Clipboard.BytestoString.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
            QuanJu.CH_out1.YN = true;
            QuanJu.CH_out3.YN = true;
        }

        /// <summary>
        /// 设置程控文件
        /// </summary>
        public static void setSync_116(Syncdata_44_116 SB)
        {

            // The two lists are cleared so they hold four entries in channel order after the loop.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out chout = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;chout = QuanJu.CH_out1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;chout = QuanJu.CH_out2;
                        break;
                    case 2:
                        ch = QuanJu.CH3;chout = QuanJu.CH_out3;
                        break;
                    case 3:
                        ch = QuanJu.CH4;chout = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }
                Page_Input_Tongdao_one page_in = null;
                Page_Output_Tongdao_one page_out = null;
                switch (i)
                {
                    case 0:
                        page_in = QuanJu.inputWindow.input_tongdao1;page_out = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        page_in = QuanJu.inputWindow.input_tongdao2;page_out = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        page_in = QuanJu.inputWindow.input_tongdao3;page_out = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        page_in = QuanJu.inputWindow.input_tongdao4;page_out = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
                }
                // The cast requires each of the first four entries to be a Syncdata_ch_116.
                Syncdata_ch_116 Sync = (Syncdata_ch_116)SB.Syncs[i];

                QuanJu.input_Data.Add(Sync.filter_in);
                QuanJu.output_Data.Add(Sync.filter_out);




                chout.RMS_Value = Sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chout.RMS_endTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chout.RMS_StartTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chout.RMS_Bypass = Sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chout.RMS_Auto = Sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The RMS maximum is rounded first and stored only when it is above 10.
                float max = (float)Math.Round(Sync.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (max > 10)
                {
                    chout.RMS_max = max;
                }
                chout.Peak_Value = Sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chout.Peak_endTime = Sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chout.Peak_KeepTime = Sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chout.Peak_Bypass = Sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                float rpek = (float)Math.Round(Sync.peak_data_out.peak_Limiter_max, 1);
                if (rpek > 10)
                {
                    chout.peak_max = rpek;
                }

                ch.SignalType = Sync.Source.Source;
                ch.VolumeInput = Math.Round(Sync.vol_In.vol, 1);
                ch.Delay_Ana = Math.Round(Sync.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(Sync.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(Sync.Dig_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(Sync.Dig_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = Sync.fir_bypass.fir_bypass == 1;

                ch.EQ_HP_Fre = Sync.filter_in.input[0].f_freq.freq_datas;

                ch.sound_Mix.Mute_Mix1 = Sync.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = Sync.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = Sync.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = Sync.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(Sync.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(Sync.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(Sync.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(Sync.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                chout.VolumeOut = Math.Round(Sync.vol_out.vol, 1);
                chout.Polarity = Sync.Inverted_data_out.Inverted == 1;
                chout.DelayOut = Math.Round(Sync.delay_out.delay, 2);
                chout.muteOut = Sync.mute_out.mute == 0;
                chout.CPCR = Sync.dzdy.CPCR;
                // NoiseSwitch is true when the raw bypass value is 0, so a bypass of 1 turns it
                // off.
                chout.NoiseSwitch = Sync.Noise_out.bypass_datas == 0;
                // The load value is rounded to one decimal; for example, 8.25 becomes 8.2 under
                // round-half-to-even.
                chout.LoadData = Math.Round(Sync.load_data, 1);

                #region 设置页面
                // The bypass checkboxes on both pages are set and each canvas enabled or disabled
                // to match.
                page_in.tongdaoBypass.IsChecked = (int)Sync.filter_in.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_in.tongdaoBypass.IsChecked && (bool)page_in.tongdaoBypass.IsChecked == true) { page_in.canvas1.IsEnabled = false; }
                else { page_in.canvas1.IsEnabled = true; }
                page_out.H.tongdaoBypass.IsChecked = (int)Sync.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_out.H.tongdaoBypass.IsChecked && (bool)page_out.H.tongdaoBypass.IsChecked == true) { page_out.canvas1.IsEnabled = false; }
                else { page_out.canvas1.IsEnabled = true; }
                page_in.senddata_flag = 1;

                // Types are set first and Init_Type runs before any position is loaded.
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_type = Sync.filter_in.input[I].f_Type.type_datas;
                }
                page_in.Init_Type();
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_Boost = page_in.eq_math.dBForY(Sync.filter_in.input[I].f_boost.boost_datas);
                    // A zero frequency is plotted at 20 Hz.
                    if (Sync.filter_in.input[I].f_freq.freq_datas == 0)
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(20);
                    else
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(Sync.filter_in.input[I].f_freq.freq_datas);
                    page_in.eq_math.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_in.input[I].f_Q.Q_datas, 2);

                    page_in.eq_math.My_EQs[I].Boost.Text = Sync.filter_in.input[I].f_boost.boost_datas + "";
                    page_in.eq_math.My_EQs[I].Fre.Text = (int)Sync.filter_in.input[I].f_freq.freq_datas + "";
                    page_in.eq_math.My_EQs[I].Q.Text = Sync.filter_in.input[I].f_Q.Q_datas + "";

                    page_in.thumbs[I].SetValue(Canvas.TopProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Boost - page_in.thumbs[I].Height / 2 + page_in.eq_math.canvas_ActualHeight / 2);
                    page_in.thumbs[I].SetValue(Canvas.LeftProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Hz - page_in.thumbs[I].Width / 2);
                }
                // The flag is set back to 0, then 10-band redraw.
                page_in.senddata_flag = 0;
                page_in.eq_math.setPloyLine2(10);
                page_in.eq_math.setPloyLine(10);
                page_in.eq_math.setPloyLine_one2(0);
                page_in.eq_math.ChangePolyline();
                page_in.eq_math.ChangePloy_one(0);//初始化

                page_out.senddata_flag = 1;
                // The output page uses the same two-pass order with 7 bands.
                for (int I = 0; I < 7; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_type = Sync.filter_out.output[I].f_Type.type_datas;
                }
                page_out.Init_TypeH();
                for (int I = 0; I < 7; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost = page_out.EqMath_H.dBForY(Sync.filter_out.output[I].f_boost.boost_datas);
                    if (Sync.filter_out.output[I].f_freq.freq_datas == 0)
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(20);
                    else
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(Sync.filter_out.output[I].f_freq.freq_datas);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_out.output[I].f_Q.Q_datas, 2);

                    page_out.EqMath_H.My_EQs[I].Boost.Text = Sync.filter_out.output[I].f_boost.boost_datas + "";
                    page_out.EqMath_H.My_EQs[I].Fre.Text = (int)Sync.filter_out.output[I].f_freq.freq_datas + "";
                    page_out.EqMath_H.My_EQs[I].Q.Text = Sync.filter_out.output[I].f_Q.Q_datas + "";
                    page_out.thumbs_H[I].SetValue(Canvas.TopProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost - page_out.thumbs_H[I].Height / 2 + page_out.EqMath_H.canvas_ActualHeight / 2);
                    page_out.thumbs_H[I].SetValue(Canvas.LeftProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz - page_out.thumbs_H[I].Width / 2);
                }
                // The output flag returns to 0, then redraw with 7 bands.
                page_out.senddata_flag = 0;
                page_out.EqMath_H.setPloyLine2(7);
                page_out.EqMath_H.setPloyLine(7);
                page_out.EqMath_H.setPloyLine_one2(0);
                page_out.EqMath_H.ChangePolyline();
                page_out.EqMath_H.ChangePloy_one(0);
                #endregion
            }
            // Unlike the setSyn overloads, YN on outputs 1 and 3 is not touched here; the bridge
            // values are written directly after the links.
            setLinks(SB.link_input, SB.link_output);
            // bridgeOut is true for a raw value of 0; bridges[0] drives output 1 and bridges[1]
            // drives output 3.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            // The scene name is converted from the snapshot bytes with Clipboard.BytestoString.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
        }


        /// <summary>
        /// 設置混合程控文件
        /// </summary>
        public static void setSync_IXRATRA(Syncdata_Ixratra SB)
        {

            QuanJu.input_Data.Clear();
            // Only input_Data and output10_Data are cleared; each ends with four entries in
            // channel order.
            QuanJu.output10_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out chout = null;
                switch (i)
                {
                    case 0: ch = QuanJu.CH1; chout = QuanJu.CH_out1; break;
                    case 1: ch = QuanJu.CH2; chout = QuanJu.CH_out2; break;
                    case 2: ch = QuanJu.CH3; chout = QuanJu.CH_out3; break;
                    case 3: ch = QuanJu.CH4; chout = QuanJu.CH_out4; break;
                    default: return;
                }
                Page_Input_Tongdao_one page_in = null;
                // The output page type here is the ten-band Page_Output_Tongdao_one_10, taken from
                // outputWindow10.
                Page_Output_Tongdao_one_10 page_out = null;
                switch (i)
                {
                    case 0: page_in = QuanJu.inputWindow.input_tongdao1; page_out = QuanJu.outputWindow10.out_tongdao1; break;

                    case 1: page_in = QuanJu.inputWindow.input_tongdao2; page_out = QuanJu.outputWindow10.out_tongdao2; break;

                    case 2: page_in = QuanJu.inputWindow.input_tongdao3; page_out = QuanJu.outputWindow10.out_tongdao3; break;

                    case 3: page_in = QuanJu.inputWindow.input_tongdao4; page_out = QuanJu.outputWindow10.out_tongdao4; break;
                    default: return;
                }
                // The element type is used directly, so there is no cast that could fail.
                Sync_ch_Ixratra Sync = SB.Syncs[i];

                QuanJu.input_Data.Add(Sync.filter_in);
                QuanJu.output10_Data.Add(Sync.filter_out);




                chout.RMS_Value = Sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chout.RMS_endTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chout.RMS_StartTime = Sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chout.RMS_Bypass = Sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chout.RMS_Auto = Sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // RMS_max is updated only when the rounded value is above 10.
                float max = (float)Math.Round(Sync.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (max > 10)
                {
                    chout.RMS_max = max;
                }
                chout.Peak_Value = Sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chout.Peak_endTime = Sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chout.Peak_KeepTime = Sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chout.Peak_Bypass = Sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                // peak_max is updated only when the rounded value is above 10.
                float rpek = (float)Math.Round(Sync.peak_data_out.peak_Limiter_max, 1);
                if (rpek > 10)
                {
                    chout.peak_max = rpek;
                }

                ch.SignalType = Sync.Source.Source;
                ch.VolumeInput = Math.Round(Sync.vol_In.vol, 1);
                // Input delay is rounded to two decimals like the other delays.
                ch.DelayInput = Math.Round(Sync.delay_in.delay, 2);
                ch.Delay_Ana = Math.Round(Sync.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(Sync.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(Sync.Dig_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(Sync.Dig_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = Sync.fir_bypass.fir_bypass == 1;

                ch.EQ_HP_Fre = Sync.filter_in.input[0].f_freq.freq_datas;

                ch.sound_Mix.Mute_Mix1 = Sync.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = Sync.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = Sync.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = Sync.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(Sync.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(Sync.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(Sync.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(Sync.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                chout.VolumeOut = Math.Round(Sync.vol_out.vol, 1);
                chout.Polarity = Sync.Inverted_data_out.Inverted == 1;
                chout.DelayOut = Math.Round(Sync.delay_out.delay, 2);
                // muteOut is true for a raw mute of 0.
                chout.muteOut = Sync.mute_out.mute == 0;
                chout.CPCR = Sync.dzdy.CPCR;
                // NoiseSwitch is true when the raw value is 0.
                chout.NoiseSwitch = Sync.Noise_out.bypass_datas == 0;
                // The load value is rounded to one decimal.
                chout.LoadData = Math.Round(Sync.load_data, 1);

                #region 设置页面
                // Only the input page's bypass is set here; the output page's bypass is set after
                // the input curves are redrawn.
                page_in.tongdaoBypass.IsChecked = (int)Sync.filter_in.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_in.tongdaoBypass.IsChecked && (bool)page_in.tongdaoBypass.IsChecked == true) { page_in.canvas1.IsEnabled = false; }
                else { page_in.canvas1.IsEnabled = true; }

                page_in.senddata_flag = 1;

                // Types first, then Init_Type, then positions, as in the 115 and 116 loaders.
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_type = Sync.filter_in.input[I].f_Type.type_datas;
                }
                page_in.Init_Type();
                for (int I = 0; I < 10; I++)
                {
                    page_in.eq_math.EQ_duan_list[I].EQduan_Boost = page_in.eq_math.dBForY(Sync.filter_in.input[I].f_boost.boost_datas);
                    if (Sync.filter_in.input[I].f_freq.freq_datas == 0)
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(20);
                    else
                        page_in.eq_math.EQ_duan_list[I].EQduan_Hz = page_in.eq_math.HzForX(Sync.filter_in.input[I].f_freq.freq_datas);
                    page_in.eq_math.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_in.input[I].f_Q.Q_datas, 2);

                    page_in.eq_math.My_EQs[I].Boost.Text = Sync.filter_in.input[I].f_boost.boost_datas + "";
                    page_in.eq_math.My_EQs[I].Fre.Text = (int)Sync.filter_in.input[I].f_freq.freq_datas + "";
                    page_in.eq_math.My_EQs[I].Q.Text = Sync.filter_in.input[I].f_Q.Q_datas + "";

                    page_in.thumbs[I].SetValue(Canvas.TopProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Boost - page_in.thumbs[I].Height / 2 + page_in.eq_math.canvas_ActualHeight / 2);
                    page_in.thumbs[I].SetValue(Canvas.LeftProperty, page_in.eq_math.EQ_duan_list[I].EQduan_Hz - page_in.thumbs[I].Width / 2);
                }
                // The flag is set back to 0 before the 10-band redraw.
                page_in.senddata_flag = 0;
                page_in.eq_math.setPloyLine2(10);
                page_in.eq_math.setPloyLine(10);
                page_in.eq_math.setPloyLine_one2(0);
                page_in.eq_math.ChangePolyline();
                page_in.eq_math.ChangePloy_one(0);//初始化

                // The output checkbox decides whether the output canvas1 is enabled.
                page_out.H.tongdaoBypass.IsChecked = (int)Sync.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)page_out.H.tongdaoBypass.IsChecked && (bool)page_out.H.tongdaoBypass.IsChecked == true) { page_out.canvas1.IsEnabled = false; }
                else { page_out.canvas1.IsEnabled = true; }
                page_out.senddata_flag = 1;
                // All 10 output bands are read from filter_out.input, not from an output array, so
                // that array must hold at least 10 entries.
                for (int I = 0; I < 10; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_type = Sync.filter_out.input[I].f_Type.type_datas;
                }
                // Init_TypeH runs after all 10 output types are set and before the positions are
                // loaded.
                page_out.Init_TypeH();
                for (int I = 0; I < 10; I++)
                {
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost = page_out.EqMath_H.dBForY(Sync.filter_out.input[I].f_boost.boost_datas);
                    // A zero output frequency is plotted at 20 Hz.
                    if (Sync.filter_out.input[I].f_freq.freq_datas == 0)
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(20);
                    else
                        page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz = page_out.EqMath_H.HzForX(Sync.filter_out.input[I].f_freq.freq_datas);
                    page_out.EqMath_H.EQ_duan_list[I].EQduan_Q = Math.Round(Sync.filter_out.input[I].f_Q.Q_datas, 2);

                    page_out.EqMath_H.My_EQs[I].Boost.Text = Sync.filter_out.input[I].f_boost.boost_datas + "";
                    page_out.EqMath_H.My_EQs[I].Fre.Text = (int)Sync.filter_out.input[I].f_freq.freq_datas + "";
                    page_out.EqMath_H.My_EQs[I].Q.Text = Sync.filter_out.input[I].f_Q.Q_datas + "";
                    // Thumb positions use the same centring formula as on the input page.
                    page_out.thumbs_H[I].SetValue(Canvas.TopProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Boost - page_out.thumbs_H[I].Height / 2 + page_out.EqMath_H.canvas_ActualHeight / 2);
                    page_out.thumbs_H[I].SetValue(Canvas.LeftProperty, page_out.EqMath_H.EQ_duan_list[I].EQduan_Hz - page_out.thumbs_H[I].Width / 2);
                }
                page_out.senddata_flag = 0;
                // The redraw count is 10 here, matching the ten-band output loop rather than the 7
                // used elsewhere.
                page_out.EqMath_H.setPloyLine2(10);
                page_out.EqMath_H.setPloyLine(10);
                page_out.EqMath_H.setPloyLine_one2(0);
                page_out.EqMath_H.ChangePolyline();
                page_out.EqMath_H.ChangePloy_one(0);
                #endregion
            }
            // After the links, the bridge, standby, lock and scene values are written directly,
            // without touching YN.
            setLinks(SB.link_input, SB.link_output);
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            // The scene name is converted from the snapshot bytes with Clipboard.BytestoString.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name); 
        }

        /// <summary>
        /// 設置程控連接文件
        /// </summary>
        public static void setLinks(int[] link_in, int[] link_out)
        {
            // sendSwitch is passed false at both the start and the end of this method. isSendLinks
            // is held at false while the flags are rebuilt and is set to true only after all eight
            // slots have been processed.
            LinkFunction.sendSwitch(false);
            LinkFunction.isSendLinks(false);
            // Existing links are cleared first, because the loop below only ever sets flags to
            // true and never turns one off.
            LinkFunction.Clear_Link();
            // Slot Index pairs link_in[Index] with link_out[Index], and each slot sets a different
            // pair of flags.
            for (int Index = 0; Index < 8; Index++)
            {
                // Each slot runs in its own try, so a failure in one slot leaves earlier flags in
                // place and the loop moves on to the next slot.
                try
                {
                    // getLinkTD turns the slot value into a list of LinkArray indices; an index
                    // outside LinkArray throws and is handled by the catch below.
                    int[] link_ins = LinkFunction.getLinkTD(link_in[Index]);
                    int[] link_outs = LinkFunction.getLinkTD(link_out[Index]);
                    // Pairing by slot: 0 sets input_value and out_OEQ, 1 input_Gain and out_Gain,
                    // 2 input_mute and out_Delay, 3 input_Delay and out_Polarity, 4 input_Vol and
                    // out_RMS, 5 input_EQ and out_Peak, 6 input_DEQ and out_CPCR, 7 input_FIR and
                    // out_mute.
                    switch (Index)
                    {
                        case 0:
                            // Every listed index gets its flag set; an index that appears twice is
                            // simply set to true again.
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_value = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_OEQ = true; }
                            break;
                        case 1:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_Gain = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_Gain = true; }
                            break;
                        case 2:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_mute = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_Delay = true; }
                            break;
                        case 3:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_Delay = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_Polarity = true; }
                            break;
                        case 4:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_Vol = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_RMS = true; }
                            break;
                        case 5:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_EQ = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_Peak = true; }
                            break;
                        case 6:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_DEQ = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_CPCR = true; }
                            break;
                        case 7:
                            foreach (int link in link_ins) { QuanJu.LinkArray[link].input_FIR = true; }
                            foreach (int link in link_outs) { QuanJu.LinkArray[link].out_mute = true; }
                            break;
                        // Index only runs from 0 to 7, so this branch is not reached.
                        default:
                            break;
                    }
                }
                catch
                {
                    // The failing slot's input value, its index and its output value are written
                    // to the console.
                    Console.WriteLine(link_in[Index] + "错误link" + Index + "  " + link_out[Index]);
                }
            }
            // With the flags complete, isSendLinks is set to true, while sendSwitch is passed
            // false again.
            LinkFunction.sendSwitch(false);
            LinkFunction.isSendLinks(true);
        }

    }
}
