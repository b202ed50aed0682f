/*
 * Copies a device's synchronisation snapshot into the program's shared state and on-screen
 * editors. setSync takes a four-channel Syncdata_YW23 and sets the global channel objects,
 * dynamics and limiter settings, and the input and output EQ pages. It then calls setLinks to mark
 * linked parameters in QuanJu.LinkArray and setSyn to apply bridge, standby and encoder-lock
 * flags. setSync_new does similar work for the YW_Syn23 layout, which has two input and three
 * output channels, reached through Clipboard.getCHInput/getCHOutput. Its byte-array overload
 * unmarshals a received packet and calls it only when the packet's length matches the struct size.
 */
using System;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using System.Windows.Controls;
using 上位机控制程序1.Variable;
namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Static helpers with no state of their own; every method writes into QuanJu globals and page
    /// controls, so they must run where those page objects can be touched.
    /// </summary>
    class RD_YW23
    {
        /// <summary>
        /// Applies a Syncdata_YW23 snapshot: for each of the four channels it updates the dynamics,
        /// limiter, routing, gain, delay and mute fields and both EQ pages, then applies links and
        /// device-level flags.
        /// </summary>
        public static void setSync(Struct_test.Syncdata_YW23 SB)
        {

            // Both lists are emptied so that only this snapshot's data remains; the loop below
            // refills input_Data with one filter_in per channel and does not add to output_Data.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();





            // The index i selects both the global objects in the switch and the entry SB.Syncs[i],
            // so Syncs must hold at least four entries.
            for (int i = 0; i < 4; i++)
            {
                DEQ_CH CH1EQ;
                Channels ch1;
                Channels_out outCh1;
                Page_Input_Tongdao_one pageCh1;
                Page_Input_Tongdao_one pageCh1out;
                Struct_test.Syncdata_ch_yw23 CH_sync;
                float Threshold, Knee, Point;
                int j;
                int k;

                // Maps channel index 0–3 to its dynamics-EQ object, input channel, output channel,
                // input EQ page and output EQ page; the default branch leaves the method without
                // running setLinks or setSyn.
                switch (i)
                {
                    case 0:
                        CH1EQ = QuanJu.CH1_DEQ;
                        ch1 = QuanJu.CH1;
                        outCh1 = QuanJu.CH_out1;
                        pageCh1 = QuanJu.inputWindow.input_tongdao1;
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao1;

                        break;
                    case 1:
                        CH1EQ = QuanJu.CH2_DEQ;
                        ch1 = QuanJu.CH2;
                        outCh1 = QuanJu.CH_out2;

                        pageCh1 = QuanJu.inputWindow.input_tongdao2;
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao2;
                        break;
                    case 2:
                        CH1EQ = QuanJu.CH3_DEQ;
                        ch1 = QuanJu.CH3;
                        outCh1 = QuanJu.CH_out3;

                        pageCh1 = QuanJu.inputWindow.input_tongdao3;
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao3;
                        break;
                    case 3:
                        CH1EQ = QuanJu.CH4_DEQ;
                        ch1 = QuanJu.CH4;
                        outCh1 = QuanJu.CH_out4;
                        pageCh1 = QuanJu.inputWindow.input_tongdao4;
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao4;
                        break;

                    default:
                        return;

                }

                // The output-window page is flagged with 1 before any of its values are written.
                pageCh1out.Set_in_out_flag(1);

                CH_sync = SB.Syncs[i];

                // After the loop, input_Data holds the four input filter blocks in channel order
                // 0–3.
                QuanJu.input_Data.Add(CH_sync.filter_in);

                // Attack, hold, release and knee are copied unchanged from the compressor block
                // into the channel's dynamics object.
                CH1EQ.AttackTime = CH_sync.Dynamics_Processors_compressor.filter_Attack.filter_Attacks;
                CH1EQ.HoldTime = CH_sync.Dynamics_Processors_compressor.filter_hold.filter_hold;
                CH1EQ.ReleaseTime = CH_sync.Dynamics_Processors_compressor.filter_Release.filter_Release;
                CH1EQ.Knee = CH_sync.Dynamics_Processors_compressor.filter_Knee.filter_Knee;



                // filter_Point is read as three values: [0] is the threshold, [1] is the point
                // (also stored as the displayed Threshold), [2] is the knee; the two ratios below
                // are derived from them.
                CH1EQ.Threshold = CH_sync.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
                Threshold = CH_sync.Dynamics_Processors_compressor.filter_Point.filter_Point[0];
                Point = CH_sync.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
                Knee = CH_sync.Dynamics_Processors_compressor.filter_Point.filter_Point[2];

                // Expander ratio = (Point + 135) / (Point − Threshold), rounded to 2 places. For
                // example, Threshold −95 and Point −55 give 80 / 40 = 2. Equal values would divide
                // by zero, so 100 is stored instead.
                if (Point != Threshold)
                {
                    CH1EQ.Expander = Math.Round((Point + 135) / (Point - Threshold), 2);
                }
                else
                {
                    CH1EQ.Expander = 100;
                }
                // The knee is capped at 21, the same constant used as the top of the compressor
                // formula.
                if (Knee > 21)
                {
                    Knee = 21;
                }
                // Compressor ratio = (21 − Point) / (Knee − Point), rounded to 2 places. For
                // example, Point −39 and Knee 1 give 60 / 40 = 1.5, and Knee 30 with Point −19 is
                // capped to 21, giving 40 / 40 = 1. If Point equals the capped knee, 100 is
                // stored.
                if (Point != Knee)
                {
                    CH1EQ.compressor = Math.Round((21 - Point) / (Knee - Point), 2);
                }
                else
                {
                    CH1EQ.compressor = 100;
                }

                // A raw value of 1 means bypassed; any other value means active.
                CH1EQ.isByPass = CH_sync.Dynamics_Processors_compressor.filter_bypass.bypass_datas == 1 ? true : false;



                // The RMS limiter threshold, release and attack are copied raw into the output
                // channel.
                outCh1.RMS_Value = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                outCh1.RMS_endTime = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                outCh1.RMS_StartTime = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                outCh1.RMS_Bypass = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                // The sense here is inverted: a raw auto value of 0 turns RMS_Auto on, and any
                // other value turns it off.
                outCh1.RMS_Auto = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                // The RMS maximum is rounded to one decimal and cast back to float, e.g. 12.37
                // becomes 12.4.
                outCh1.RMS_max = (float)Math.Round(CH_sync.RMS_Limiter_out.RMS_Limiter_max, 1);


                // The peak limiter fields follow the same pattern as the RMS ones: threshold,
                // decay and hold are copied raw, bypass is on only for 1, and the maximum is
                // rounded to one decimal.
                outCh1.Peak_Value = CH_sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                outCh1.Peak_endTime = CH_sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                outCh1.Peak_KeepTime = CH_sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                outCh1.Peak_Bypass = CH_sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                outCh1.peak_max = (float)Math.Round(CH_sync.peak_data_out.peak_Limiter_max, 1);




                // Source and routing codes are stored as received; delay is rounded to 2 decimals
                // and volume to 1.
                ch1.SignalType = CH_sync.Source.Source;
                ch1.SignalInput = CH_sync.signal_routing.Routing;
                ch1.DelayInput = Math.Round((double)CH_sync.delay_in.delay, 2);
                ch1.VolumeInput = Math.Round((double)CH_sync.vol_in.vol, 1);
                // muteInput is true when the raw mute value is 0, so the boolean is the opposite
                // of the raw flag.
                ch1.muteInput = (CH_sync.mute_in.mute == 0 ? true : false);
                ch1.fir_Bypass = (CH_sync.fir_bypass.fir_bypass == 1) ? true : false;

                // The channel's high-pass frequency is taken from EQ band 0 of the input filter,
                // so band 0 doubles as the high-pass setting.
                ch1.EQ_HP_Fre = CH_sync.filter_in.input[0].f_freq.freq_datas;

                // Polarity is inverted only for a raw 1; gain and delay are rounded like the input
                // side, and muteOut uses the same 0-means-true sense as muteInput.
                outCh1.Polarity = (CH_sync.Inverted_data_out.Inverted == 1) ? true : false;
                outCh1.GainOut = Math.Round((double)CH_sync.gain_out.gain, 1);
                outCh1.DelayOut = Math.Round((double)CH_sync.delay_out.delay, 2);
                outCh1.muteOut = (CH_sync.mute_out.mute == 0 ? true : false);
                // The CPCR value is copied without conversion.
                outCh1.CPCR = CH_sync.dzdy.CPCR;

                // A bypassed channel EQ has its checkbox ticked and its drawing canvas disabled,
                // so the curve cannot be edited while bypassed; otherwise the canvas is enabled
                // again.
                pageCh1.tongdaoBypass.IsChecked = (CH_sync.filter_in.f_CH_bypass.bypass_datas == 1) ? true : false;
                if (pageCh1.tongdaoBypass.IsChecked == true)
                {
                    pageCh1.canvas1.IsEnabled = false;
                }else{
                    pageCh1.canvas1.IsEnabled = true;
                }
                // The output EQ page follows the same bypass/canvas rule, driven by filter_out
                // instead of filter_in.
                pageCh1out.tongdaoBypass.IsChecked = (CH_sync.filter_out.f_CH_bypass.bypass_datas == 1) ? true : false;
                if (pageCh1out.tongdaoBypass.IsChecked == true)
                {
                    pageCh1out.canvas1.IsEnabled = false;
                }else{
                    pageCh1out.canvas1.IsEnabled = true;
                }



              


                //***************输入EQ**************************

                pageCh1.senddata_flag = 1;




                // senddata_flag is set to 1 just above and reset to 0 after Init_Type, so it
                // surrounds all band writes. A NaN frequency in band 0 means the band data is
                // skipped entirely, but Init_Type and the curve redraws below still run on the
                // previous band values.
                if (!Single.IsNaN(CH_sync.filter_in.input[0].f_freq.freq_datas))
                {
                    // Ten bands are copied, so filter_in.input, EQ_duan_list, My_EQs and thumbs
                    // all need at least ten entries.
                    for (j = 0; j < 10; j++)
                    {

                        // The boost in dB is converted to a canvas Y value through the page's own
                        // eq_math mapping.
                        pageCh1.eq_math.EQ_duan_list[j].EQduan_Boost = pageCh1.eq_math.dBForY(CH_sync.filter_in.input[j].f_boost.boost_datas);
                        // A frequency of 0 is placed at the 20 Hz position on the X axis, while
                        // the Fre text box below still shows the raw 0.
                        if (CH_sync.filter_in.input[j].f_freq.freq_datas == 0)
                        {
                            pageCh1.eq_math.EQ_duan_list[j].EQduan_Hz = pageCh1.eq_math.HzForX(20);
                        }
                        else
                        {
                            pageCh1.eq_math.EQ_duan_list[j].EQduan_Hz = pageCh1.eq_math.HzForX(CH_sync.filter_in.input[j].f_freq.freq_datas);
                        }
                        // Q is rounded to 2 places for the band model, but the Q text box shows
                        // the unrounded float.
                        pageCh1.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round((Double)CH_sync.filter_in.input[j].f_Q.Q_datas, 2);
                        pageCh1.eq_math.EQ_duan_list[j].EQduan_type = CH_sync.filter_in.input[j].f_Type.type_datas;


                        pageCh1.eq_math.My_EQs[j].Boost.Text = CH_sync.filter_in.input[j].f_boost.boost_datas.ToString();
                        // The frequency is truncated, not rounded, for display, e.g. 999.8 Hz
                        // shows as "999".
                        pageCh1.eq_math.My_EQs[j].Fre.Text = ((int)CH_sync.filter_in.input[j].f_freq.freq_datas).ToString();
                        pageCh1.eq_math.My_EQs[j].Q.Text = CH_sync.filter_in.input[j].f_Q.Q_datas.ToString();

                        // Each thumb is centred on its band point: half its height and width are
                        // subtracted, and half the canvas height is added so that the Y value is
                        // measured from the canvas's vertical middle. For example, a Y of 0 with a
                        // 20-pixel thumb on a 300-pixel canvas gives a top of −10 + 150 = 140.
                        Canvas.SetTop(pageCh1.thumbs[j], pageCh1.eq_math.EQ_duan_list[j].EQduan_Boost - pageCh1.thumbs[j].Height / 2 + pageCh1.eq_math.canvas_ActualHeight / 2);
                        Canvas.SetLeft(pageCh1.thumbs[j], pageCh1.eq_math.EQ_duan_list[j].EQduan_Hz - pageCh1.thumbs[j].Width / 2);

                    }
                }
                // Init_Type runs after all band types are stored, and before senddata_flag returns
                // to 0.
                pageCh1.Init_Type();


                pageCh1.senddata_flag = 0;


                // The curve is rebuilt only after the flag is cleared and every band is in place:
                // first the polylines for all ten bands, then the single-band polyline for band 0,
                // and then the displayed curves are refreshed in that order.
                pageCh1.eq_math.setPloyLine2(10);
                pageCh1.eq_math.setPloyLine(10);
                pageCh1.eq_math.setPloyLine_one2(0);


                pageCh1.eq_math.ChangePolyline();
                pageCh1.eq_math.ChangePloy_one(0);

                //***************输出EQ**************************


                pageCh1out.senddata_flag = 1;



                // The output EQ page repeats the same NaN guard, 20 Hz substitution, display and
                // thumb placement, using filter_out.output, which must also hold ten bands.
                if (!Single.IsNaN(CH_sync.filter_out.output[0].f_freq.freq_datas))
                {
                    for (k = 0; k < 10; k++)
                    {

                        pageCh1out.eq_math.EQ_duan_list[k].EQduan_Boost = pageCh1out.eq_math.dBForY(CH_sync.filter_out.output[k].f_boost.boost_datas);
                        if (CH_sync.filter_out.output[k].f_freq.freq_datas == 0)
                        {
                            pageCh1out.eq_math.EQ_duan_list[k].EQduan_Hz = pageCh1out.eq_math.HzForX(20);
                        }
                        else
                        {
                            pageCh1out.eq_math.EQ_duan_list[k].EQduan_Hz = pageCh1out.eq_math.HzForX(CH_sync.filter_out.output[k].f_freq.freq_datas);
                        }
                        pageCh1out.eq_math.EQ_duan_list[k].EQduan_Q = Math.Round((Double)CH_sync.filter_out.output[k].f_Q.Q_datas, 2);
                        pageCh1out.eq_math.EQ_duan_list[k].EQduan_type = CH_sync.filter_out.output[k].f_Type.type_datas;


                        pageCh1out.eq_math.My_EQs[k].Boost.Text = CH_sync.filter_out.output[k].f_boost.boost_datas.ToString();
                        pageCh1out.eq_math.My_EQs[k].Fre.Text = ((int)CH_sync.filter_out.output[k].f_freq.freq_datas).ToString();
                        pageCh1out.eq_math.My_EQs[k].Q.Text = CH_sync.filter_out.output[k].f_Q.Q_datas.ToString();

                        Canvas.SetTop(pageCh1out.thumbs[k], pageCh1out.eq_math.EQ_duan_list[k].EQduan_Boost - pageCh1out.thumbs[k].Height / 2 + pageCh1out.eq_math.canvas_ActualHeight / 2);
                        Canvas.SetLeft(pageCh1out.thumbs[k], pageCh1out.eq_math.EQ_duan_list[k].EQduan_Hz - pageCh1out.thumbs[k].Width / 2);

                    }
                }
                // Init_Type and the redraw sequence for the output page mirror the input page so
                // that both curves reflect the new bands.
                pageCh1out.Init_Type();


                pageCh1out.senddata_flag = 0;


                pageCh1out.eq_math.setPloyLine2(10);
                pageCh1out.eq_math.setPloyLine(10);
                pageCh1out.eq_math.setPloyLine_one2(0);


                pageCh1out.eq_math.ChangePolyline();
                pageCh1out.eq_math.ChangePloy_one(0);
            }

            // Links are applied after all channel values are set, and device-level flags last.
            setLinks(SB);
            setSyn(SB);
        }

        /// <summary>
        /// Applies bridge mode for output pairs 1 and 3, the run/standby state and the
        /// rotary-encoder lock from the snapshot.
        /// </summary>
        public static void setSyn(Struct_test.Syncdata_YW23 SB)
        {
            // YN is cleared on both bridged outputs before bridgeOut changes and set again
            // afterwards, so anything reading YN during the writes sees false.
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            // bridges[0] controls output 1 and bridges[1] controls output 3; a raw 0 turns bridge
            // mode on.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            // The device runs when Standby is 1; any other value sets RunState to false.
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;

            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            QuanJu.CH_out1.YN = true;
            QuanJu.CH_out3.YN = true;


        }
        /// <summary>
        /// Marks linked parameters in QuanJu.LinkArray from the snapshot's eight input and eight
        /// output link words. Each index stands for one parameter, and link_input and link_output
        /// must each hold at least eight values.
        /// </summary>
        public static void setLinks(Struct_test.Syncdata_YW23 SB)
        {

            int[] inlink = SB.link_input;
            int[] outlink = SB.link_output;


            // Link sending is turned off while the flags are set and turned on again at the end.
            LinkFunction.isSendLinks(false);

            // Each pass handles one input word and one output word with the same index.
            for (var i = 0; i < 8; i++)
            {
                // getLinkTD turns a link word into the LinkArray indices it covers; every returned
                // index gets the flag for this pass.
                int[] inCh = LinkFunction.getLinkTD(inlink[i]);
                int[] outCh = LinkFunction.getLinkTD(outlink[i]);
                // Index-to-parameter table: input side 0 value, 1 gain, 2 mute, 3 delay, 4 vol, 5
                // EQ, 6 DEQ, 7 FIR; output side 0 OEQ, 1 gain, 2 delay, 3 polarity, 4 RMS, 5 peak,
                // 6 CPCR, 7 mute. Flags are only set to true here, never cleared.
                switch (i)
                {
                    case 0:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_value = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_OEQ = true;
                        }

                        break;
                    case 1:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_Gain = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_Gain = true;
                        }

                        break;
                    case 2:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_mute = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_Delay = true;
                        }

                        break;
                    case 3:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_Delay = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_Polarity = true;
                        }

                        break;

                    case 4:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_Vol = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_RMS = true;
                        }

                        break;
                    case 5:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_EQ = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_Peak = true;
                        }

                        break;
                    case 6:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_DEQ = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_CPCR = true;
                        }

                        break;
                    case 7:

                        foreach (var value in inCh)
                        {
                            QuanJu.LinkArray[value].input_FIR = true;
                        }
                        foreach (var value in outCh)
                        {
                            QuanJu.LinkArray[value].out_mute = true;
                        }

                        break;

                }

            }
            // Sending is enabled again only after all eight words are applied.
            LinkFunction.isSendLinks(true);

        }
        /// <summary>
        /// Applies a YW_Syn23 snapshot: input channel values for two inputs, output channel values
        /// for three outputs, then the EQ pages for both, then run state, encoder lock and scene
        /// name.
        /// </summary>
        public static void setSync_new(Struct_test.YW_Syn23 SB)
        {

            // Both shared lists are reset; only input_Data is refilled below, with the two input
            // filter blocks.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();



            // Syn_in must have at least two entries; channel objects come from
            // Clipboard.getCHInput instead of the QuanJu fields used by setSync.
            for (int i = 0; i < 2; i++)
            {
                Channels ch1;
                Struct_test.YW_Syn23_InCH CH_sync;
                ch1 = Clipboard.getCHInput(i);
                CH_sync = SB.Syn_in[i];
                ch1.SignalType = SB.Syn_in[i].Source.Source;
                // muteInput is true for a raw 0, whereas the two matrix mutes below are true for a
                // raw 1.
                ch1.muteInput = (CH_sync.mute_in.mute == 0 ? true : false);
                ch1.DelayInput = Math.Round((double)CH_sync.delay_in.delay, 2);
                ch1.VolumeInput = Math.Round((double)CH_sync.vol_in.vol, 1);
                ch1.EQ_HP_Fre = CH_sync.filter_in.input[0].f_freq.freq_datas;
                // The knob volume and both matrix volumes are rounded to one decimal like the main
                // input volume.
                ch1.VolumeKnob = Math.Round((double)CH_sync.vol_knob.vol, 1);
                ch1.sound_Mix.Mute_Mix1 = (CH_sync.matrix1.mute_matrix.mute == 1 ? true : false);
                ch1.sound_Mix.Mute_Mix2 = (CH_sync.matrix2.mute_matrix.mute == 1 ? true : false);
                ch1.sound_Mix.Vol_Mix1 = Math.Round((double)CH_sync.matrix1.vol_matrix.vol, 1);
                ch1.sound_Mix.Vol_Mix2 = Math.Round((double)CH_sync.matrix2.vol_matrix.vol, 1);
            }

            // The three output channels are filled from Syn_out, with limiter fields handled
            // exactly as in setSync.
            for (int i = 0; i < 3; i++)
            {
                Channels_out outCh1;
                Struct_test.YW_Syn23_OutCH CH_sync;
                outCh1 = Clipboard.getCHOutput(i);
                CH_sync = SB.Syn_out[i];
                outCh1.RMS_Value = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                outCh1.RMS_endTime = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                outCh1.RMS_StartTime = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                outCh1.RMS_Bypass = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                // As in setSync, a raw auto value of 0 means RMS_Auto is on.
                outCh1.RMS_Auto = CH_sync.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                outCh1.RMS_max = (float)Math.Round(CH_sync.RMS_Limiter_out.RMS_Limiter_max, 1);


                outCh1.Peak_Value = CH_sync.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                outCh1.Peak_endTime = CH_sync.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                outCh1.Peak_KeepTime = CH_sync.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                outCh1.Peak_Bypass = CH_sync.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                outCh1.peak_max = (float)Math.Round(CH_sync.peak_data_out.peak_Limiter_max, 1);


                outCh1.Polarity = (CH_sync.Inverted_data_out.Inverted == 1) ? true : false;
                outCh1.DelayOut = Math.Round((double)CH_sync.delay_out.delay, 2);
                outCh1.muteOut = (CH_sync.mute_out.mute == 0 ? true : false);
                // This layout sets VolumeOut instead of GainOut, and it has no CPCR value.
                outCh1.VolumeOut = Math.Round((double)CH_sync.vol_out.vol, 1);
                // NoiseSwitch is on when the raw noise bypass value is 0.
                outCh1.NoiseSwitch = (CH_sync.Noise_out.bypass_datas == 0) ? true : false;
                // The FIR bypass carried in output entry i is written to the input channel with
                // the same index i, for i = 0, 1 and 2.
                Clipboard.getCHInput(i).fir_Bypass = (CH_sync.fir_bypass.fir_bypass == 1) ? true : false;
            }



            // Input EQ pages are updated after all channel values; the default branch returns from
            // the whole method.
            for (int i = 0; i < 2; i++)
            {
                Struct_test.input_filter_data CH_sync_EQ = SB.Syn_in[i].filter_in;
                Page_Input_Tongdao_one pageCh1;

                switch (i)
                {

                    case 0:
                        pageCh1 = QuanJu.inputWindow.input_tongdao1;
                        break;
                    case 1:
                        pageCh1 = QuanJu.inputWindow.input_tongdao2;
                        break;

                    default:
                        return;

                }
                // input_Data ends with the filter blocks of input 0 and input 1, in that order.
                QuanJu.input_Data.Add(CH_sync_EQ);

                pageCh1.tongdaoBypass.IsChecked = (CH_sync_EQ.f_CH_bypass.bypass_datas == 1) ? true : false;

                if (pageCh1.tongdaoBypass.IsChecked == true)
                {
                    pageCh1.canvas1.IsEnabled = false;
                }
                else
                {
                    pageCh1.canvas1.IsEnabled = true;
                }



                //***************输入EQ**************************

                pageCh1.senddata_flag = 1;




                // Band 0 NaN again skips all band copying, while Init_Type and the redraws still
                // run.
                if (!Single.IsNaN(CH_sync_EQ.input[0].f_freq.freq_datas))
                {
                    for (int j = 0; j < 10; j++)
                    {

                        pageCh1.eq_math.EQ_duan_list[j].EQduan_Boost = pageCh1.eq_math.dBForY(CH_sync_EQ.input[j].f_boost.boost_datas);
                        // A zero frequency is drawn at 20 Hz and shown as "0", the same as in
                        // setSync.
                        if (CH_sync_EQ.input[j].f_freq.freq_datas == 0)
                        {
                            pageCh1.eq_math.EQ_duan_list[j].EQduan_Hz = pageCh1.eq_math.HzForX(20);
                        }
                        else
                        {
                            pageCh1.eq_math.EQ_duan_list[j].EQduan_Hz = pageCh1.eq_math.HzForX(CH_sync_EQ.input[j].f_freq.freq_datas);
                        }
                        pageCh1.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round((Double)CH_sync_EQ.input[j].f_Q.Q_datas, 2);
                        pageCh1.eq_math.EQ_duan_list[j].EQduan_type = CH_sync_EQ.input[j].f_Type.type_datas;


                        pageCh1.eq_math.My_EQs[j].Boost.Text = CH_sync_EQ.input[j].f_boost.boost_datas.ToString();
                        pageCh1.eq_math.My_EQs[j].Fre.Text = ((int)CH_sync_EQ.input[j].f_freq.freq_datas).ToString();
                        pageCh1.eq_math.My_EQs[j].Q.Text = CH_sync_EQ.input[j].f_Q.Q_datas.ToString();

                        Canvas.SetTop(pageCh1.thumbs[j], pageCh1.eq_math.EQ_duan_list[j].EQduan_Boost - pageCh1.thumbs[j].Height / 2 + pageCh1.eq_math.canvas_ActualHeight / 2);
                        Canvas.SetLeft(pageCh1.thumbs[j], pageCh1.eq_math.EQ_duan_list[j].EQduan_Hz - pageCh1.thumbs[j].Width / 2);

                    }
                }
                // Init_Type and the redraws follow the same order as in setSync.
                pageCh1.Init_Type();


                pageCh1.senddata_flag = 0;


                pageCh1.eq_math.setPloyLine2(10);
                pageCh1.eq_math.setPloyLine(10);
                pageCh1.eq_math.setPloyLine_one2(0);


                pageCh1.eq_math.ChangePolyline();
                pageCh1.eq_math.ChangePloy_one(0);

               
            }
            // The three output EQ pages use Syn_out[i].filter_out; the default branch, like the
            // one above, returns before the run state and scene name are set.
            for (int i = 0; i < 3; i++)
            {


                Page_Input_Tongdao_one pageCh1out;
                switch (i)
                {

                    case 0:
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao1;
                        break;
                    case 1:
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao2;
                        break;
                    case 2:
                        pageCh1out = QuanJu.outputWindow_YW.input_tongdao3;
                        break;

                    default:
                        return;

                }
                // The output page is flagged with 1 before its bypass and band values are written,
                // matching setSync.
                pageCh1out.Set_in_out_flag(1);
                Struct_test.out_filter_data8 outdata = SB.Syn_out[i].filter_out;
                //***************输出EQ**************************
                pageCh1out.tongdaoBypass.IsChecked = (outdata.f_CH_bypass.bypass_datas == 1) ? true : false;
                if (pageCh1out.tongdaoBypass.IsChecked == true)
                {
                    pageCh1out.canvas1.IsEnabled = false;
                }
                else
                {
                    pageCh1out.canvas1.IsEnabled = true;
                }


                pageCh1out.senddata_flag = 1;



                // The ten output bands are copied with the same NaN guard, 20 Hz substitution,
                // truncated frequency text and thumb centring as the input side.
                if (!Single.IsNaN(outdata.output[0].f_freq.freq_datas))
                {
                    for (int k = 0; k < 10; k++)
                    {

                        pageCh1out.eq_math.EQ_duan_list[k].EQduan_Boost = pageCh1out.eq_math.dBForY(outdata.output[k].f_boost.boost_datas);
                        if (outdata.output[k].f_freq.freq_datas == 0)
                        {
                            pageCh1out.eq_math.EQ_duan_list[k].EQduan_Hz = pageCh1out.eq_math.HzForX(20);
                        }
                        else
                        {
                            pageCh1out.eq_math.EQ_duan_list[k].EQduan_Hz = pageCh1out.eq_math.HzForX(outdata.output[k].f_freq.freq_datas);
                        }
                        pageCh1out.eq_math.EQ_duan_list[k].EQduan_Q = Math.Round((Double)outdata.output[k].f_Q.Q_datas, 2);
                        pageCh1out.eq_math.EQ_duan_list[k].EQduan_type = outdata.output[k].f_Type.type_datas;


                        pageCh1out.eq_math.My_EQs[k].Boost.Text = outdata.output[k].f_boost.boost_datas.ToString();
                        pageCh1out.eq_math.My_EQs[k].Fre.Text = ((int)outdata.output[k].f_freq.freq_datas).ToString();
                        pageCh1out.eq_math.My_EQs[k].Q.Text = outdata.output[k].f_Q.Q_datas.ToString();

                        Canvas.SetTop(pageCh1out.thumbs[k], pageCh1out.eq_math.EQ_duan_list[k].EQduan_Boost - pageCh1out.thumbs[k].Height / 2 + pageCh1out.eq_math.canvas_ActualHeight / 2);
                        Canvas.SetLeft(pageCh1out.thumbs[k], pageCh1out.eq_math.EQ_duan_list[k].EQduan_Hz - pageCh1out.thumbs[k].Width / 2);

                    }
                }
                pageCh1out.Init_Type();


                pageCh1out.senddata_flag = 0;


                pageCh1out.eq_math.setPloyLine2(10);
                pageCh1out.eq_math.setPloyLine(10);
                pageCh1out.eq_math.setPloyLine_one2(0);


                pageCh1out.eq_math.ChangePolyline();
                pageCh1out.eq_math.ChangePloy_one(0);



            }

            

            // Standby 1 means running, and the encoder is locked when Rotary_lock is 1.
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;

            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            // The scene mode name is converted from the snapshot's byte field through
            // Clipboard.BytestoString.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
        }

        /// <summary>
        /// Entry point for a raw packet body: it is turned into a YW_Syn23 and applied, and a body
        /// of any other length is ignored without error.
        /// </summary>
        public static void setSync_new(Byte[] body)
        {
            // The body length must equal the marshalled size of YW_Syn23 exactly; a shorter or
            // longer packet does nothing.
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.YW_Syn23)) == body.Length)
            {
                // BytesToStuct maps the bytes onto the struct layout, and the result is passed to
                // the struct overload above.
                Struct_test.YW_Syn23 SB = (Struct_test.YW_Syn23)UDP_tool.BytesToStuct(body, typeof(Struct_test.YW_Syn23));
                setSync_new(SB);
            }
        }
    }
}
