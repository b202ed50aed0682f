/*
 * Copies a full parameter snapshot received from the device into the program's shared state and
 * onto the two input and two output channel pages, for either the DK layout or the RENTANIX
 * layout. Each method clears the global input_Data and output_Data lists and refills them in
 * channel order, so entries 0 and 1 of each list match channel 1 and channel 2. For each channel
 * it writes scalar settings to the channel models, sets the bypass checkbox and canvas enablement,
 * then loads the EQ bands into the page's EQ math object, moves the drag thumbs and redraws the
 * curves. Device-wide values such as bridge mode, run state and scene name are written once, after
 * both channels.
 */
using System;
using System.Windows.Controls;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// 解析DK
    /// </summary>
    class RD_DK
    {
        /// <summary>
        /// 设置DK全部数据
        /// </summary>
        /// <param name="Syns"></param>
        static public void setSync(SynData_DK Syns)
        {
            // Both lists are rebuilt from scratch on every sync, and each loop pass appends one
            // entry to each, so after the loop they hold exactly two entries: channel 1, then
            // channel 2. The loop runs only for i = 0 and 1 because only two input pages and two
            // output pages are mapped below.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 2; i++)
            {
                Page_Input_Tongdao_one p1;
                Page_Output_Tongdao_one p2;
                Channels channel;
                Channels_out channel_out;

                // The default branch can never run for i in 0..1, but it lets the compiler treat
                // p1 and p2 as definitely assigned after the switch.
                switch (i)
                {
                    case 0:
                        p1 = QuanJu.inputWindow.input_tongdao1;
                        p2 = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        p1 = QuanJu.inputWindow.input_tongdao2;
                        p2 = QuanJu.outputWindow.out_tongdao2;
                        break;
                    default:
                        return;
                }
                // Here the channel models come from Clipboard by index, whereas setRENTANIXSynData
                // takes them straight from QuanJu.CH1/CH2 and CH_out1/CH_out2.
                channel = Clipboard.getCHInput(i);
                channel_out = Clipboard.getCHOutput(i);

                // DK snapshots keep input and output data in separate collections indexed by
                // channel, so Syn_in and Syn_out must each have at least two entries or this
                // indexing throws.
                SynData_DK_CHIn Syn_ch = Syns.Syn_in[i];
                SynData_DK_CHOut SynOut_ch = Syns.Syn_out[i];



                QuanJu.input_Data.Add(Syn_ch.filter_in);
                QuanJu.output_Data.Add(SynOut_ch.filter_out);



                // Mute flags are 1 for muted. Volumes are rounded to one decimal and delays to
                // two, using Math.Round's default round-half-to-even, so a raw 2.25 becomes 2.2.
                channel.sound_Mix.Mute_Mix1 = Syn_ch.matrix1.mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix2 = Syn_ch.matrix2.mute_matrix.mute == 1;
                channel.sound_Mix.Vol_Mix1 = Math.Round((double)Syn_ch.matrix1.vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix2 = Math.Round((double)Syn_ch.matrix2.vol_matrix.vol, 1);

                channel.DelayInput = Math.Round((double)Syn_ch.delay_in.delay, 2);
                channel.VolumeInput = Math.Round((double)Syn_ch.vol_in.vol, 1);

                channel_out.VolumeOut = Math.Round((double)SynOut_ch.vol_out.vol, 1);
                channel_out.Polarity = SynOut_ch.Inverted_data_out.Inverted == 1;
                channel_out.DelayOut = Math.Round((double)SynOut_ch.delay_out.delay, 2);
                // The sense is inverted here: muteOut is true when the raw mute byte is 0, and
                // NoiseSwitch on the next line is likewise true when the noise bypass value is 0.
                channel_out.muteOut = SynOut_ch.mute_out.mute == 0;

                channel_out.NoiseSwitch = SynOut_ch.Noise_out.bypass_datas == (int)0;

                // The rounded limiter maximum is applied only when it exceeds 10; otherwise
                // RMS_max keeps its previous value. For example, a raw 10.04 rounds to 10.0 and is
                // ignored, while 10.06 rounds to 10.1 and is stored. The peak maximum below
                // follows the same rule.
                float rmsLimit = (float)Math.Round((double)SynOut_ch.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rmsLimit > 10)
                {
                    channel_out.RMS_max = rmsLimit;
                }

                // Peak threshold, decay and hold are copied without rounding.
                channel_out.Peak_Value = SynOut_ch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = SynOut_ch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = SynOut_ch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = SynOut_ch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                float peakLimit = (float)Math.Round((double)SynOut_ch.peak_data_out.peak_Limiter_max, 1);
                if (peakLimit > 10)
                {
                    channel_out.peak_max = peakLimit;
                }


                // The checkbox is set from the snapshot and then read back, and the bool cast
                // cannot meet null because IsChecked was just assigned a comparison result. A
                // bypassed channel disables its EQ canvas, so the canvas stops taking input.
                p1.tongdaoBypass.IsChecked = Syn_ch.filter_in.f_CH_bypass.bypass_datas == 1;
                if ((bool)p1.tongdaoBypass.IsChecked == true)
                {
                    p1.canvas1.IsEnabled = false;
                }
                else
                {
                    p1.canvas1.IsEnabled = true;
                }

                // The output page keeps its bypass checkbox under its H member, but it is the
                // page's own canvas1 that gets enabled or disabled.
                p2.H.tongdaoBypass.IsChecked = SynOut_ch.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)p2.H.tongdaoBypass.IsChecked == true)
                {
                    p2.canvas1.IsEnabled = false;
                }
                else
                {
                    p2.canvas1.IsEnabled = true;
                }



                // senddata_flag is held at 1 while the ten input bands are written and is reset to
                // 0 only after Init_Type, so it brackets every control update made during this
                // part of the sync.
                p1.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    // Each band's boost and frequency are converted to canvas coordinates with
                    // dBForY and HzForX. The text boxes show the raw values instead, with the
                    // frequency truncated to a whole number, so 999.8 Hz shows as 999.
                    p1.eq_math.EQ_duan_list[j].EQduan_Boost = p1.eq_math.dBForY(Syn_ch.filter_in.input[j].f_boost.boost_datas);
                    p1.eq_math.EQ_duan_list[j].EQduan_Hz = p1.eq_math.HzForX(Syn_ch.filter_in.input[j].f_freq.freq_datas);
                    p1.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round((double)Syn_ch.filter_in.input[j].f_Q.Q_datas, 2);
                    p1.eq_math.EQ_duan_list[j].EQduan_type = (int)Syn_ch.filter_in.input[j].f_Type.type_datas;
                    p1.eq_math.My_EQs[j].Boost.Text = Syn_ch.filter_in.input[j].f_boost.boost_datas.ToString();
                    p1.eq_math.My_EQs[j].Fre.Text = ((int)Syn_ch.filter_in.input[j].f_freq.freq_datas).ToString();
                    p1.eq_math.My_EQs[j].Q.Text = Syn_ch.filter_in.input[j].f_Q.Q_datas.ToString();
                    // Thumbs are centred on their point. The boost Y is measured from the canvas's
                    // vertical middle, so half the canvas height is added and half the thumb
                    // height taken away. With Y = -20, a thumb height of 16 and a canvas height of
                    // 200, the top is -20 - 8 + 100 = 72.
                    Canvas.SetTop(p1.thumbs[j], p1.eq_math.EQ_duan_list[j].EQduan_Boost - p1.thumbs[j].Height / 2 + p1.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(p1.thumbs[j], p1.eq_math.EQ_duan_list[j].EQduan_Hz - p1.thumbs[j].Width / 2);



                }
                // In this path Init_Type runs after the band types, positions and texts have all
                // been written. setRENTANIXSynData instead calls it between writing the types and
                // writing the rest.
                p1.Init_Type();
                p1.senddata_flag = 0;


                // Once all bands are loaded, the curves are rebuilt for the 10 input bands and the
                // single-band curve is redrawn for band 0.
                p1.eq_math.setPloyLine2(10);
                p1.eq_math.setPloyLine(10);
                p1.eq_math.setPloyLine_one2(0);
                p1.eq_math.ChangePolyline();
                p1.eq_math.ChangePloy_one(0);

                p2.senddata_flag = 1;
                // The output page has 7 EQ bands, handled through EqMath_H and thumbs_H in the
                // same way as the input bands above.
                for (int j = 0; j < 7; j++)
                {
                    p2.EqMath_H.EQ_duan_list[j].EQduan_Boost = p2.EqMath_H.dBForY(SynOut_ch.filter_out.output[j].f_boost.boost_datas);
                    p2.EqMath_H.EQ_duan_list[j].EQduan_Hz = p2.EqMath_H.HzForX(SynOut_ch.filter_out.output[j].f_freq.freq_datas);
                    p2.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round((double)SynOut_ch.filter_out.output[j].f_Q.Q_datas, 2);
                    p2.EqMath_H.EQ_duan_list[j].EQduan_type = (int)SynOut_ch.filter_out.output[j].f_Type.type_datas;
                    p2.EqMath_H.My_EQs[j].Boost.Text = SynOut_ch.filter_out.output[j].f_boost.boost_datas.ToString();
                    p2.EqMath_H.My_EQs[j].Fre.Text = ((int)SynOut_ch.filter_out.output[j].f_freq.freq_datas).ToString();
                    p2.EqMath_H.My_EQs[j].Q.Text = SynOut_ch.filter_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(p2.thumbs_H[j], p2.EqMath_H.EQ_duan_list[j].EQduan_Boost - p2.thumbs_H[j].Height / 2 + p2.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(p2.thumbs_H[j], p2.EqMath_H.EQ_duan_list[j].EQduan_Hz - p2.thumbs_H[j].Width / 2);



                }
                p2.Init_TypeH();
                p2.senddata_flag = 0;


                p2.EqMath_H.setPloyLine2(7);
                p2.EqMath_H.setPloyLine(7);
                p2.EqMath_H.setPloyLine_one2(0);
                p2.EqMath_H.ChangePolyline();
                p2.EqMath_H.ChangePloy_one(0);


            }
            //网络输出 桥接模式
            QuanJu.CH_out1.bridgeOut = Syns.bridge.Bridge == 0;

            // Device-wide settings are applied once after the loop. The bridge flag just above
            // goes to output channel 1 only and is true when the raw value is 0. RunState is true
            // when the standby value is 1, and RotaryLock is true when the encoder lock byte is 1.
            QuanJu.Basic1.RunState = Syns.Standbys.Standby == 1;

            QuanJu.Basic1.RotaryLock = Syns.encoder_to_lock.Rotary_lock == (byte)1;

            // The scene name arrives as a byte array and is turned into text by
            // Clipboard.BytestoString.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(Syns.Scene_mode_name);
        }
        /// <summary>
        /// Does the same job for the RENTANIX snapshot, where each Synchs entry holds both the
        /// input and output data for one channel, so Synchs needs at least two entries. The lists
        /// are cleared and refilled in channel order as in setSync. This path also writes limiter
        /// timing, source type, per-source gain matching and swFilter settings that setSync does
        /// not write.
        /// </summary>
        public static void setRENTANIXSynData(SynData_RENTANIX Syns)
        {
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 2; i++)
            {
                Channels channel;
                Channels_out channel_out;
                Page_Input_Tongdao_one p1;
                Page_Output_Tongdao_one p2;

                // Unlike in setSync, this switch also picks the channel models, so all four locals
                // rely on the default return for definite assignment.
                switch (i)
                {
                    case 0:
                        channel = QuanJu.CH1;
                        channel_out = QuanJu.CH_out1;
                        p1 = QuanJu.inputWindow.input_tongdao1;
                        p2 = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        channel = QuanJu.CH2;
                        channel_out = QuanJu.CH_out2;
                        p1 = QuanJu.inputWindow.input_tongdao2;
                        p2 = QuanJu.outputWindow.out_tongdao2;
                        break;
                    default:
                        return;
                }
                Synch_RENTANIX Syn_ch = Syns.Synchs[i];
                QuanJu.input_Data.Add(Syn_ch.filter_in);
                QuanJu.output_Data.Add(Syn_ch.filter_out);
           
                // RMS threshold, release and attack are copied without rounding. Bypass is on when
                // its raw value is 1, but RMS_Auto is true when its raw value is 0.
                channel_out.RMS_Value = Syn_ch.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = Syn_ch.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = Syn_ch.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = Syn_ch.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = Syn_ch.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;


                // As in setSync, the rounded RMS and peak maxima are stored only when they are
                // above 10; otherwise the old values stay.
                float rmsLimit = (float)Math.Round((double)Syn_ch.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rmsLimit > 10)
                {
                    channel_out.RMS_max = rmsLimit;
                }

                channel_out.Peak_Value = Syn_ch.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = Syn_ch.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = Syn_ch.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = Syn_ch.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;

                float peakLimit = (float)Math.Round((double)Syn_ch.peak_data_out.peak_Limiter_max, 1);
                if (peakLimit > 10)
                {
                    channel_out.peak_max = peakLimit;
                }

                // Input delay is copied without rounding here, unlike the two-decimal rounding in
                // setSync. The analog, Dante and AES matching delays are rounded to two decimals
                // and their gains to one.
                channel.SignalType = Syn_ch.Source;
                channel.DelayInput = Syn_ch.delay_in;
                channel.VolumeInput = Math.Round((double)Syn_ch.vol_In, 1);
                channel.Delay_Ana = Math.Round((double)Syn_ch.Ana_gain_matching.delay_matching.delay, 2);
                channel.Gain_Ana = Math.Round((double)Syn_ch.Ana_gain_matching.vol_matching.vol, 1);
                channel.Delay_Dig = Math.Round((double)Syn_ch.Dante_gain_matching.delay_matching.delay, 2);
                channel.Gain_Dig = Math.Round((double)Syn_ch.Dante_gain_matching.vol_matching.vol, 1);
                channel.Delay_AES = Math.Round((double)Syn_ch.AES_gain_matching.delay_matching.delay, 2);
                channel.Gain_AES = Math.Round((double)Syn_ch.AES_gain_matching.vol_matching.vol, 1);
                channel.fir_Bypass = Syn_ch.fir_bypass == 1;
                // EQ_HP_Fre takes the raw frequency of input band 0.
                channel.EQ_HP_Fre = Syn_ch.filter_in.input[0].f_freq.freq_datas;
                channel.sound_Mix.Mute_Mix1 = Syn_ch.matrix1.mute_matrix.mute == 1;
                channel.sound_Mix.Mute_Mix2 = Syn_ch.matrix2.mute_matrix.mute == 1;
                channel.sound_Mix.Vol_Mix1 = Math.Round((double)Syn_ch.matrix1.vol_matrix.vol, 1);
                channel.sound_Mix.Vol_Mix2 = Math.Round((double)Syn_ch.matrix2.vol_matrix.vol, 1);

                channel_out.VolumeOut = Math.Round((double)Syn_ch.vol_out, 1);
                channel_out.Polarity = Syn_ch.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round((double)Syn_ch.delay_out, 2);
                // muteOut and NoiseSwitch again use the inverted sense and are true when the raw
                // value is 0. CPCR, FilterType and FilterHZ are copied unchanged.
                channel_out.muteOut = Syn_ch.mute_out == 0;
                channel_out.CPCR = Syn_ch.dzdy;

                channel_out.NoiseSwitch = Syn_ch.Noise_out == (int)0;
                channel_out.LoadData = Math.Round((double)Syn_ch.load_data, 1);

                channel_out.FilterType = Syn_ch.swFilter.filterType;

                channel_out.FilterHZ = Syn_ch.swFilter.filterHz;


                // Bypass handling is the same as in setSync: a checked box disables the page's
                // canvas.
                p1.tongdaoBypass.IsChecked = Syn_ch.filter_in.f_CH_bypass.bypass_datas == 1;
                if ((bool)p1.tongdaoBypass.IsChecked == true)
                {
                    p1.canvas1.IsEnabled = false;
                }
                else
                {
                    p1.canvas1.IsEnabled = true;
                }

                p2.H.tongdaoBypass.IsChecked = Syn_ch.filter_out.f_CH_bypass.bypass_datas == 1;
                if ((bool)p2.H.tongdaoBypass.IsChecked == true)
                {
                    p2.canvas1.IsEnabled = false;
                }
                else
                {
                    p2.canvas1.IsEnabled = true;
                }

                // Band types are written and applied with Init_Type before the band positions are
                // loaded, and senddata_flag stays at 1 across both loops.
                p1.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    p1.eq_math.EQ_duan_list[j].EQduan_type = (int)Syn_ch.filter_in.input[j].f_Type.type_datas;
                }
                p1.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    p1.eq_math.EQ_duan_list[j].EQduan_Boost = p1.eq_math.dBForY(Syn_ch.filter_in.input[j].f_boost.boost_datas);
                    // A stored frequency of 0 is placed on the canvas as 20 Hz, while the Fre text
                    // box below still shows 0.
                    if (Syn_ch.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        p1.eq_math.EQ_duan_list[j].EQduan_Hz = p1.eq_math.HzForX(20.0);
                    }
                    else
                    {
                        p1.eq_math.EQ_duan_list[j].EQduan_Hz = p1.eq_math.HzForX(Syn_ch.filter_in.input[j].f_freq.freq_datas);
                    }
                    p1.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round((double)Syn_ch.filter_in.input[j].f_Q.Q_datas, 2);
                    p1.eq_math.My_EQs[j].Boost.Text = Syn_ch.filter_in.input[j].f_boost.boost_datas.ToString();
                    p1.eq_math.My_EQs[j].Fre.Text = ((int)Syn_ch.filter_in.input[j].f_freq.freq_datas).ToString();
                    p1.eq_math.My_EQs[j].Q.Text = Syn_ch.filter_in.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(p1.thumbs[j], p1.eq_math.EQ_duan_list[j].EQduan_Boost - p1.thumbs[j].Height / 2 + p1.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(p1.thumbs[j], p1.eq_math.EQ_duan_list[j].EQduan_Hz - p1.thumbs[j].Width / 2);

                }
                p1.senddata_flag = 0;
                // The curves are redrawn for the 10 input bands after senddata_flag returns to 0,
                // in the same order as in setSync.
                p1.eq_math.setPloyLine2(10);
                p1.eq_math.setPloyLine(10);
                p1.eq_math.setPloyLine_one2(0);
                p1.eq_math.ChangePolyline();
                p1.eq_math.ChangePloy_one(0);

                p2.senddata_flag = 1;
                // The output page repeats the same two-pass pattern for its 7 bands: types and
                // Init_TypeH first, then positions, with 0 Hz again plotted at 20 Hz.
                for (int j = 0; j < 7; j++)
                {
                    p2.EqMath_H.EQ_duan_list[j].EQduan_type = (int)Syn_ch.filter_out.output[j].f_Type.type_datas;
                }
                p2.Init_TypeH();
                for (int j = 0; j < 7; j++)
                {
                    p2.EqMath_H.EQ_duan_list[j].EQduan_Boost = p2.EqMath_H.dBForY(Syn_ch.filter_out.output[j].f_boost.boost_datas);
                    if (Syn_ch.filter_out.output[j].f_freq.freq_datas == 0)
                    {
                        p2.EqMath_H.EQ_duan_list[j].EQduan_Hz = p2.EqMath_H.HzForX(20.0);
                    }
                    else
                    {
                        p2.EqMath_H.EQ_duan_list[j].EQduan_Hz = p2.EqMath_H.HzForX(Syn_ch.filter_out.output[j].f_freq.freq_datas);
                    }
                    p2.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round((double)Syn_ch.filter_out.output[j].f_Q.Q_datas, 2);
                    p2.EqMath_H.My_EQs[j].Boost.Text = Syn_ch.filter_out.output[j].f_boost.boost_datas.ToString();
                    p2.EqMath_H.My_EQs[j].Fre.Text = ((int)Syn_ch.filter_out.output[j].f_freq.freq_datas).ToString();
                    p2.EqMath_H.My_EQs[j].Q.Text = Syn_ch.filter_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(p2.thumbs_H[j], p2.EqMath_H.EQ_duan_list[j].EQduan_Boost - p2.thumbs_H[j].Height / 2 + p2.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(p2.thumbs_H[j], p2.EqMath_H.EQ_duan_list[j].EQduan_Hz - p2.thumbs_H[j].Width / 2);

                }
                p2.senddata_flag = 0;
                p2.EqMath_H.setPloyLine2(7);
                p2.EqMath_H.setPloyLine(7);
                p2.EqMath_H.setPloyLine_one2(0);
                p2.EqMath_H.ChangePolyline();
                p2.EqMath_H.ChangePloy_one(0);


            }
      

            // Bridge mode is handed to RD_All.setBridge with a second argument of 0, rather than
            // being set directly as in setSync.
            RD_All.setBridge(Syns.bridge, 0);

            // gain_in is a single value and is assigned only to input channel 1's GainInput.
            // Standbys is compared directly as a value, and no rotary lock is read in this path.
            QuanJu.CH1.GainInput = Syns.gain_in;
            QuanJu.Basic1.RunState = Syns.Standbys == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(Syns.Scene_mode_name);
        }
    }
}
