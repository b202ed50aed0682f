/*
 * Copies device parameter snapshots and periodic telemetry into the shared QuanJu state and the
 * WPF EQ editors. Each setSync variant reads one received structure, turns flag bytes into
 * booleans, rounds numbers and stores them in channel objects. Then, for each EQ band, it writes
 * the model entry, the text boxes and the thumb position on the canvas, and only after that asks
 * the EQ math objects to rebuild their curves. The setBasc methods copy voltages, currents and
 * temperature on every call but clip states only on one call in five, each kind of message with
 * its own static counter. Power state is worked out after the clip update, so it uses the values
 * held from the latest copy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Holds no state except three counters; every method is public static and writes straight into
    /// QuanJu members and page controls, which it dereferences without null checks.
    /// </summary>
    internal class RD_12
    {
        /// <summary>
        /// Call counter for setBasc, cycling 0 to 4; clip states are copied only while it is 0,
        /// that is on the 1st, 6th, 11th call and so on.
        /// </summary>
        private static int step;
        /// <summary>
        /// Five-call counter for the setBasc_T_V overload taking Heart_Inf_1To1_2, kept apart from
        /// step so the two message kinds do not shift each other's cycle.
        /// </summary>
        private static int stepT_V;
        /// <summary>
        /// Same five-call counter for the T_V_information_g overload of setBasc_T_V.
        /// </summary>
        private static int stepT_V_g;
        /// <summary>
        /// Applies a full Synchronous_data snapshot in three stages: dynamics, limiter, gain,
        /// delay, mute and routing values first, then the channel bypass checkboxes, and last the
        /// input and two output EQ editors, but only those whose canvas has already been laid out.
        /// </summary>
        public static void setSync(Struct_test.Synchronous_data SB)
        {
            // A new QuanJu instance is created only to reach its CH1To2 and Basic members; the
            // static members are reached through the type name.
            QuanJu a = new QuanJu();
            // Maps the two output slots of every per-output array in SB: slot 1 holds bass and
            // slot 0 treble, which matches filter_out[1] feeding the L editor and filter_out[0]
            // the H editor below.
            int bass = 1, treble = 0;
            // The frequency of input band 0 is copied outside the EQ loop, so it is updated even
            // when the input canvas has no height yet.
            QuanJu.CH1To2s.EQ_HP_Fre = SB.filter_in.input[0].f_freq.freq_datas;

            // YN is cleared here and set back to true only after every CH1To2 field below has been
            // written, so anything that reads it in between sees false.
            a.CH1To2.YN = false;


            // CH1_DEQ gets the same bracket; its YN is restored at the same point as CH1To2's.
            QuanJu.CH1_DEQ.YN=false;
            QuanJu.CH1_DEQ.AttackTime = SB.Dynamics_Processors_compressor.filter_Attack.filter_Attacks;
            QuanJu.CH1_DEQ.HoldTime= SB.Dynamics_Processors_compressor.filter_hold.filter_hold;
            QuanJu.CH1_DEQ.ReleaseTime = SB.Dynamics_Processors_compressor.filter_Release.filter_Release;
            QuanJu.CH1_DEQ.Knee= SB.Dynamics_Processors_compressor.filter_Knee.filter_Knee;
            // The threshold is the middle of the three filter_Point entries; entries 0 and 2 are
            // read next to derive the expander and compressor ratios.
            QuanJu.CH1_DEQ.Threshold= SB.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
            float te = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[0];
            float t = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
            float ta = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[2];
            // A NaN lower point is replaced by -135, the same constant the expander formula adds
            // to t, so with NaN the ratio becomes (t+135)/(t+135) = 1, or 100 when t is itself
            // -135.
            if (float.IsNaN(te))
            {
                te = -135.0f;
            }
            // Equal points would make the divisor zero, so 100 is stored in that case instead of
            // dividing.
            if (t == te)
            {
                QuanJu.CH1_DEQ.Expander =100;
            }
            else
            {
                // Worked example: t = -40 and te = -70 give 95/30 = 3.1666..., stored as 3.17.
                QuanJu.CH1_DEQ.Expander = Math.Round((t + 135) / (t - te), 2);
            }
            // The upper point is capped at 21 before use, and the cap runs before the equality
            // test, so t = 21 with ta = 30 also ends in the 100 branch.
            if (ta > 21)
            {
                ta = 21.0f;
            }
            if (t == ta)
            {
                QuanJu.CH1_DEQ.compressor = 100;
            }
            else
            {
                // Worked example: t = -20 and ta = 10 give 41/30 = 1.366..., stored as 1.37; when
                // ta has been capped to 21 and t is below 21 the result is exactly 1, and a point
                // below t, such as t = -20 with ta = -30, gives 41/(-10) = -4.1.
                QuanJu.CH1_DEQ.compressor = Math.Round((21.0f - t) / (ta - t), 2);
            }
            // Bypass is true only for the value 1; any other value means not bypassed.
            QuanJu.CH1_DEQ.isByPass= SB.Dynamics_Processors_compressor.filter_bypass.bypass_datas==1?true:false;

            // Bass peak limiter: threshold rounded to one decimal, decay and hold copied
            // unrounded, bypass true on 1; peak2_max takes the bass maximum, while peak1_max below
            // takes the treble one.
            a.CH1To2.BassClip = Math.Round(SB.peak_data_out[bass].f_peak_Limiter_Threshold.peak_Limiter_Thresholds,1);
            a.CH1To2.BassClip_endTime = SB.peak_data_out[bass].f_peak_Limiter_Decay.peak_Limiter_Decays;
            a.CH1To2.BassClip_KeepTime = SB.peak_data_out[bass].f_peak_Limiter_hold.peak_Limiter_holds;
            a.CH1To2.Bass_peakPass = SB.peak_data_out[bass].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
            a.CH1To2.peak2_max = SB.peak_data_out[bass].peak_Limiter_max;

            // Treble peak limiter, read from slot 0 and handled the same way as bass.
            a.CH1To2.HighClip = Math.Round(SB.peak_data_out[treble].f_peak_Limiter_Threshold.peak_Limiter_Thresholds,1);
            a.CH1To2.HighClip_endTime = SB.peak_data_out[treble].f_peak_Limiter_Decay.peak_Limiter_Decays;
            a.CH1To2.HighClip_KeepTime = SB.peak_data_out[treble].f_peak_Limiter_hold.peak_Limiter_holds;
            a.CH1To2.High_peakPass = SB.peak_data_out[treble].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
            a.CH1To2.peak1_max = SB.peak_data_out[treble].peak_Limiter_max;

            // Bass RMS limiter: the Auto flag uses the opposite sense to Bypass and is true when
            // the received value is 0; the maximum is rounded to one decimal and narrowed to
            // float.
            a.CH1To2.BassPowerlimit = Math.Round(SB.RMS_Limiter_out[bass].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds,1);
            a.CH1To2.BassPowerlimit_endTime = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Release.RMS_Limiter_Releases;
            a.CH1To2.BassPowerlimit_StartTime = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            a.CH1To2.Bass_RMSPass = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ?true:false;
            a.CH1To2.BassRMS_Auto = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
            a.CH1To2.RMS2_max = (float)Math.Round(SB.RMS_Limiter_out[bass].RMS_Limiter_max, 1);

            // Treble RMS limiter from slot 0, mapped like bass, with its maximum going to
            // RMS1_max.
            a.CH1To2.HighPowerlimit = Math.Round(SB.RMS_Limiter_out[treble].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds,1);
            a.CH1To2.HighPowerlimit_endTime = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Release.RMS_Limiter_Releases;
            a.CH1To2.HighPowerlimit_StartTime = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            a.CH1To2.High_RMSPass = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
            a.CH1To2.HighRMS_Auto = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
            a.CH1To2.RMS1_max = (float)Math.Round(SB.RMS_Limiter_out[treble].RMS_Limiter_max, 1);

            // Polarity flags are true when Inverted equals 1.
            a.CH1To2.BassPolarity = SB.Inverted_data_out[bass].Inverted == 1 ? true : false;
            a.CH1To2.HighPolarity = SB.Inverted_data_out[treble].Inverted == 1 ? true : false;

            // Gains are rounded to one decimal and delays to two, so a gain of 3.456 becomes 3.5
            // and a delay of 1.234 becomes 1.23.
            a.CH1To2.GainInput = Math.Round((double)SB.gain_in.gain,1);
            a.CH1To2.HighGain = Math.Round((double)SB.gain_out[treble].gain,1);
            a.CH1To2.BassGain = Math.Round((double)SB.gain_out[bass].gain,1);

            a.CH1To2.DelayInput = Math.Round(SB.delay_in.delay, 2);
            a.CH1To2.HighDelay = Math.Round(SB.delay_out[treble].delay, 2);
            a.CH1To2.BassDelay = Math.Round(SB.delay_out[bass].delay, 2);

            // Input volume is rounded to one decimal.
            a.CH1To2.VolumeInput =Math.Round(SB.vol_in.vol,1);

            // Mute flags use the opposite sense to bypass: a received 0 sets the flag true and any
            // other value sets it false.
            a.CH1To2.muteInput = SB.mute_in.mute==0?true:false;
            a.CH1To2.BassMute = SB.mute_out[bass].mute == 0 ? true : false;
            a.CH1To2.HighMute = SB.mute_out[treble].mute == 0 ? true : false;

            // RunState is true when Standby equals 1; setBasc later reads a.Basic.RunState to
            // choose power state 2.
            a.Basic.RunState = SB.Standbys.Standby == 1 ? true : false;

            a.Basic.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1 ? true : false;
            // Test signal frequency and routing index are copied without conversion.
            a.CH1To2.Signal_sine_Hz = SB.Source_sine_Hz.freq_data;
            a.CH1To2.SignalInput = SB.signal_routing.Routing;
            QuanJu.CH1_DEQ.YN = true;
            a.CH1To2.YN = true;

        


            //输入输出区域的bypass
            QuanJu.allInput_tongdao.tongdaoBypass.IsChecked = (SB.filter_in.f_CH_bypass.bypass_datas == 1) ? true : false;
            // The input EQ canvas is disabled while its channel bypass box is checked, and a
            // disabled WPF element takes no mouse input, so the band thumbs cannot be dragged; the
            // test reads the box just set.
            if (QuanJu.allInput_tongdao.tongdaoBypass.IsChecked == true)
            {
                QuanJu.allInput_tongdao.canvas1.IsEnabled = false;
            }
            else
            {
                QuanJu.allInput_tongdao.canvas1.IsEnabled = true;
            }

            // Both output bypass boxes are set, H from filter_out[0] and L from filter_out[1], but
            // the one shared output canvas follows only the box chosen by HLbutton_falge.
            QuanJu.Output_tongdao.H.tongdaoBypass.IsChecked = SB.filter_out[0].f_CH_bypass.bypass_datas == 1 ? true : false;
            QuanJu.Output_tongdao.L.tongdaoBypass.IsChecked = SB.filter_out[1].f_CH_bypass.bypass_datas == 1 ? true : false;
            // HLbutton_falge 0 makes the canvas follow the L box and 1 the H box; any other value
            // leaves IsEnabled unchanged.
            if (QuanJu.HLbutton_falge == 0)
            {
                if (QuanJu.Output_tongdao.L.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = true;
                }
            }
            //如果点击的是高
            else if (QuanJu.HLbutton_falge == 1)
            {
                if (QuanJu.Output_tongdao.H.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = true;
                }
            }

            //输入通道

            if (QuanJu.allInput_tongdao.canvas1.ActualHeight != 0)
            {
                //EQ部分
                for (var i = 0; i < 10; i++)
                {
                    // This loop runs only when the input canvas has a nonzero ActualHeight, which
                    // WPF fills in after layout; the thumb top below adds half that height, so an
                    // unmeasured canvas would put every thumb beside its center line. Each of the
                    // 10 bands is turned into canvas coordinates with dBForY and HzForX.
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost = QuanJu.eq_math.dBForY(SB.filter_in.input[i].f_boost.boost_datas);
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz = QuanJu.eq_math.HzForX(SB.filter_in.input[i].f_freq.freq_datas);
                    // Q is rounded to two decimals in the band list, while the text box below
                    // shows the received value unrounded.
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(SB.filter_in.input[i].f_Q.Q_datas,2);
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_type = SB.filter_in.input[i].f_Type.type_datas;

                    QuanJu.eq_math.My_EQs[i].Boost.Text = SB.filter_in.input[i].f_boost.boost_datas.ToString();
                    // The int cast truncates the frequency text, so 1000.7 Hz is shown as 1000.
                    QuanJu.eq_math.My_EQs[i].Fre.Text = ((int)SB.filter_in.input[i].f_freq.freq_datas).ToString();
                    QuanJu.eq_math.My_EQs[i].Q.Text = SB.filter_in.input[i].f_Q.Q_datas.ToString();

                    // The thumb is centered on the converted boost, measured from the canvas
                    // middle: canvas height 200, thumb height 10 and a converted boost of -30 give
                    // top = -30 - 5 + 100 = 65.
                    Canvas.SetTop(QuanJu.allInput_tongdao.thumbs[i], (QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost - QuanJu.allInput_tongdao.thumbs[i].Height / 2)+ QuanJu.allInput_tongdao.canvas1.ActualHeight / 2);
                    // The thumb is centered horizontally on the converted frequency by subtracting
                    // half its width: width 10 at X 300 gives left 295.
                    Canvas.SetLeft(QuanJu.allInput_tongdao.thumbs[i], QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz - QuanJu.allInput_tongdao.thumbs[i].Width / 2);
                   
                }
                // Types and curves are rebuilt once, after all 10 bands are stored, so they see
                // the complete band list; the single-band calls use the currently selected band
                // This_DUAN.
                QuanJu.allInput_tongdao.Init_Type();
                QuanJu.eq_math.setPloyLine2(10);
                QuanJu.eq_math.setPloyLine_one2(QuanJu.This_DUAN);
                QuanJu.eq_math.ChangePolyline();
                QuanJu.eq_math.ChangePloy_one(QuanJu.This_DUAN);


            }

            //输出通道
            if (QuanJu.Output_tongdao.canvas1.ActualHeight != 0)
            {
                // The output section has the same guard on the output canvas height; each of the 7
                // indices updates the H editor from filter_out[0] and the L editor from
                // filter_out[1], and both are positioned against the same output canvas.
                for (int a1 = 0; a1 < 7; a1++)
                {
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Boost = QuanJu.EqMath_H.dBForY(SB.filter_out[0].output[a1].f_boost.boost_datas);
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Hz = QuanJu.EqMath_H.HzForX(SB.filter_out[0].output[a1].f_freq.freq_datas);
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Q = Math.Round(SB.filter_out[0].output[a1].f_Q.Q_datas,2);
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_type = SB.filter_out[0].output[a1].f_Type.type_datas;

                    QuanJu.EqMath_H.My_EQs[a1].Boost.Text = SB.filter_out[0].output[a1].f_boost.boost_datas.ToString();
                    QuanJu.EqMath_H.My_EQs[a1].Fre.Text = ((int)SB.filter_out[0].output[a1].f_freq.freq_datas).ToString();
                    QuanJu.EqMath_H.My_EQs[a1].Q.Text = SB.filter_out[0].output[a1].f_Q.Q_datas.ToString();

                    // The H thumb position uses the same center formula with the output canvas
                    // height.
                    Canvas.SetTop(QuanJu.Output_tongdao.thumbs_H[a1], (QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Boost - QuanJu.Output_tongdao.thumbs_H[a1].Height / 2)+ QuanJu.Output_tongdao.canvas1.ActualHeight/2);
                    Canvas.SetLeft(QuanJu.Output_tongdao.thumbs_H[a1], QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Hz - QuanJu.Output_tongdao.thumbs_H[a1].Width / 2);

                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Boost = QuanJu.EqMath_L.dBForY(SB.filter_out[1].output[a1].f_boost.boost_datas);
                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Hz = QuanJu.EqMath_L.HzForX(SB.filter_out[1].output[a1].f_freq.freq_datas);
                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Q = Math.Round(SB.filter_out[1].output[a1].f_Q.Q_datas,2);
                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_type = SB.filter_out[1].output[a1].f_Type.type_datas;

                    QuanJu.EqMath_L.My_EQs[a1].Boost.Text = SB.filter_out[1].output[a1].f_boost.boost_datas.ToString();
                    QuanJu.EqMath_L.My_EQs[a1].Fre.Text = ((int)SB.filter_out[1].output[a1].f_freq.freq_datas).ToString();
                    QuanJu.EqMath_L.My_EQs[a1].Q.Text = SB.filter_out[1].output[a1].f_Q.Q_datas.ToString();

                    // The L thumbs also use the output canvas height, so H and L share one
                    // vertical reference.
                    Canvas.SetTop(QuanJu.Output_tongdao.thumbs_L[a1], (QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Boost - QuanJu.Output_tongdao.thumbs_L[a1].Height / 2)+ QuanJu.Output_tongdao.canvas1.ActualHeight / 2);
                    Canvas.SetLeft(QuanJu.Output_tongdao.thumbs_L[a1], QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Hz - QuanJu.Output_tongdao.thumbs_L[a1].Width / 2);
                }
                //更新输出通道的类型
                QuanJu.Output_tongdao.Init_TypeH();
                // Both H and L editors are refreshed whatever HLbutton_falge holds, each for 7
                // bands with the same This_DUAN index.
                QuanJu.Output_tongdao.Init_TypeL();

                QuanJu.EqMath_H.setPloyLine2(7);
                QuanJu.EqMath_H.setPloyLine_one2(QuanJu.This_DUAN);
                QuanJu.EqMath_H.ChangePolyline();
                QuanJu.EqMath_H.ChangePloy_one(QuanJu.This_DUAN);

                QuanJu.EqMath_L.setPloyLine2(7);
                QuanJu.EqMath_L.setPloyLine_one2(QuanJu.This_DUAN);
                QuanJu.EqMath_L.ChangePolyline();
                QuanJu.EqMath_L.ChangePloy_one(QuanJu.This_DUAN);
                
            }

        }
        /// <summary>
        /// Handles Synchronous_data1 exactly like setSync, with the same YN bracket, point
        /// formulas, bypass handling and layout-guarded EQ updates; the only extra step copies the
        /// two FIR bypass flags into CH1 and CH2.
        /// </summary>
        public static void setSync1(Struct_test.Synchronous_data1 SB)
        {
            QuanJu a = new QuanJu();
            int bass = 1, treble = 0;
            // As in setSync, the frequency of input band 0 is copied before the layout guard.
            QuanJu.CH1To2s.EQ_HP_Fre = SB.filter_in.input[0].f_freq.freq_datas;
            a.CH1To2.YN = false;


            // CH1_DEQ stays flagged false until after the FIR flags further down have been
            // written.
            QuanJu.CH1_DEQ.YN = false;
            QuanJu.CH1_DEQ.AttackTime = SB.Dynamics_Processors_compressor.filter_Attack.filter_Attacks;
            QuanJu.CH1_DEQ.HoldTime = SB.Dynamics_Processors_compressor.filter_hold.filter_hold;
            QuanJu.CH1_DEQ.ReleaseTime = SB.Dynamics_Processors_compressor.filter_Release.filter_Release;
            QuanJu.CH1_DEQ.Knee = SB.Dynamics_Processors_compressor.filter_Knee.filter_Knee;
            QuanJu.CH1_DEQ.Threshold = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
            float te = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[0];
            float t = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
            float ta = SB.Dynamics_Processors_compressor.filter_Point.filter_Point[2];
            // A NaN lower point becomes -135, which gives an expander ratio of 1 unless t is also
            // -135.
            if (float.IsNaN(te))
            {
                te = -135.0f;
            }
            // Equal points store 100 instead of dividing by zero; otherwise t = -50 and te = -80
            // give 85/30 = 2.833..., stored as 2.83.
            if (t == te)
            {
                QuanJu.CH1_DEQ.Expander = 100;
            }
            else
            {
                QuanJu.CH1_DEQ.Expander = Math.Round((t + 135) / (t - te), 2);
            }
            // Upper point capped at 21: t = 0 with ta = 30 becomes 21/21 = 1.
            if (ta > 21)
            {
                ta = 21.0f;
            }
            if (t == ta)
            {
                QuanJu.CH1_DEQ.compressor = 100;
            }
            else
            {
                QuanJu.CH1_DEQ.compressor = Math.Round((21.0f - t) / (ta - t), 2);
            }
            QuanJu.CH1_DEQ.isByPass = SB.Dynamics_Processors_compressor.filter_bypass.bypass_datas == 1 ? true : false;

            // The limiter, polarity, gain, delay, volume, mute and standby fields below map
            // exactly as in setSync, with slot 1 for bass and slot 0 for treble.
            a.CH1To2.BassClip = Math.Round(SB.peak_data_out[bass].f_peak_Limiter_Threshold.peak_Limiter_Thresholds, 1);
            a.CH1To2.BassClip_endTime = SB.peak_data_out[bass].f_peak_Limiter_Decay.peak_Limiter_Decays;
            a.CH1To2.BassClip_KeepTime = SB.peak_data_out[bass].f_peak_Limiter_hold.peak_Limiter_holds;
            a.CH1To2.Bass_peakPass = SB.peak_data_out[bass].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
            a.CH1To2.peak2_max = SB.peak_data_out[bass].peak_Limiter_max;

            a.CH1To2.HighClip = Math.Round(SB.peak_data_out[treble].f_peak_Limiter_Threshold.peak_Limiter_Thresholds, 1);
            a.CH1To2.HighClip_endTime = SB.peak_data_out[treble].f_peak_Limiter_Decay.peak_Limiter_Decays;
            a.CH1To2.HighClip_KeepTime = SB.peak_data_out[treble].f_peak_Limiter_hold.peak_Limiter_holds;
            a.CH1To2.High_peakPass = SB.peak_data_out[treble].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
            a.CH1To2.peak1_max = SB.peak_data_out[treble].peak_Limiter_max;

            a.CH1To2.BassPowerlimit = Math.Round(SB.RMS_Limiter_out[bass].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds, 1);
            a.CH1To2.BassPowerlimit_endTime = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Release.RMS_Limiter_Releases;
            a.CH1To2.BassPowerlimit_StartTime = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            a.CH1To2.Bass_RMSPass = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
            // Auto is true on 0 and bypass true on 1, as in setSync.
            a.CH1To2.BassRMS_Auto = SB.RMS_Limiter_out[bass].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
            a.CH1To2.RMS2_max = (float)Math.Round(SB.RMS_Limiter_out[bass].RMS_Limiter_max, 1);

            a.CH1To2.HighPowerlimit = Math.Round(SB.RMS_Limiter_out[treble].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds, 1);
            a.CH1To2.HighPowerlimit_endTime = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Release.RMS_Limiter_Releases;
            a.CH1To2.HighPowerlimit_StartTime = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            a.CH1To2.High_RMSPass = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
            a.CH1To2.HighRMS_Auto = SB.RMS_Limiter_out[treble].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
            a.CH1To2.RMS1_max = (float)Math.Round(SB.RMS_Limiter_out[treble].RMS_Limiter_max, 1);

            a.CH1To2.BassPolarity = SB.Inverted_data_out[bass].Inverted == 1 ? true : false;
            a.CH1To2.HighPolarity = SB.Inverted_data_out[treble].Inverted == 1 ? true : false;

            a.CH1To2.GainInput = Math.Round((double)SB.gain_in.gain, 1);
            a.CH1To2.HighGain = Math.Round((double)SB.gain_out[treble].gain, 1);
            a.CH1To2.BassGain = Math.Round((double)SB.gain_out[bass].gain, 1);

            a.CH1To2.DelayInput = Math.Round(SB.delay_in.delay, 2);
            a.CH1To2.HighDelay = Math.Round(SB.delay_out[treble].delay, 2);
            a.CH1To2.BassDelay = Math.Round(SB.delay_out[bass].delay, 2);

            a.CH1To2.VolumeInput = Math.Round(SB.vol_in.vol, 1);

            // Mute is true on 0.
            a.CH1To2.muteInput = SB.mute_in.mute == 0 ? true : false;
            a.CH1To2.BassMute = SB.mute_out[bass].mute == 0 ? true : false;
            a.CH1To2.HighMute = SB.mute_out[treble].mute == 0 ? true : false;

            a.Basic.RunState = SB.Standbys.Standby == 1 ? true : false;

            a.Basic.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1 ? true : false;
            a.CH1To2.Signal_sine_Hz = SB.Source_sine_Hz.freq_data;
            a.CH1To2.SignalInput = SB.signal_routing.Routing;


            // FirBypass entry 0 goes to CH1 and entry 1 to CH2, each true only for the value 1,
            // and both are written before the YN flags are restored.
            QuanJu.CH1.fir_Bypass = SB.FirBypass[0] == 1?true:false;
            QuanJu.CH2.fir_Bypass = SB.FirBypass[1] == 1 ? true : false;
            QuanJu.CH1_DEQ.YN = true;
            a.CH1To2.YN = true;





            //输入输出区域的bypass
            QuanJu.allInput_tongdao.tongdaoBypass.IsChecked = (SB.filter_in.f_CH_bypass.bypass_datas == 1) ? true : false;
            // The input canvas is disabled while its bypass box is checked.
            if (QuanJu.allInput_tongdao.tongdaoBypass.IsChecked == true)
            {
                QuanJu.allInput_tongdao.canvas1.IsEnabled = false;
            }
            else
            {
                QuanJu.allInput_tongdao.canvas1.IsEnabled = true;
            }

            QuanJu.Output_tongdao.H.tongdaoBypass.IsChecked = SB.filter_out[0].f_CH_bypass.bypass_datas == 1 ? true : false;
            QuanJu.Output_tongdao.L.tongdaoBypass.IsChecked = SB.filter_out[1].f_CH_bypass.bypass_datas == 1 ? true : false;
            // Canvas enablement follows the L box when HLbutton_falge is 0 and the H box when it
            // is 1.
            if (QuanJu.HLbutton_falge == 0)
            {
                if (QuanJu.Output_tongdao.L.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = true;
                }
            }
            //如果点击的是高
            else if (QuanJu.HLbutton_falge == 1)
            {
                if (QuanJu.Output_tongdao.H.tongdaoBypass.IsChecked == true)
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = false;
                }
                else
                {
                    QuanJu.Output_tongdao.canvas1.IsEnabled = true;
                }
            }

            //输入通道

            if (QuanJu.allInput_tongdao.canvas1.ActualHeight != 0)
            {
                //EQ部分
                for (var i = 0; i < 10; i++)
                {
                    // The same 10-band input update as setSync, run only when the input canvas
                    // already has a height.
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost = QuanJu.eq_math.dBForY(SB.filter_in.input[i].f_boost.boost_datas);
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz = QuanJu.eq_math.HzForX(SB.filter_in.input[i].f_freq.freq_datas);
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(SB.filter_in.input[i].f_Q.Q_datas, 2);
                    QuanJu.eq_math.EQ_duan_list[i].EQduan_type = SB.filter_in.input[i].f_Type.type_datas;

                    QuanJu.eq_math.My_EQs[i].Boost.Text = SB.filter_in.input[i].f_boost.boost_datas.ToString();
                    QuanJu.eq_math.My_EQs[i].Fre.Text = ((int)SB.filter_in.input[i].f_freq.freq_datas).ToString();
                    QuanJu.eq_math.My_EQs[i].Q.Text = SB.filter_in.input[i].f_Q.Q_datas.ToString();

                    // Top = converted boost - half thumb height + half canvas height.
                    Canvas.SetTop(QuanJu.allInput_tongdao.thumbs[i], (QuanJu.eq_math.EQ_duan_list[i].EQduan_Boost - QuanJu.allInput_tongdao.thumbs[i].Height / 2) + QuanJu.allInput_tongdao.canvas1.ActualHeight / 2);
                    Canvas.SetLeft(QuanJu.allInput_tongdao.thumbs[i], QuanJu.eq_math.EQ_duan_list[i].EQduan_Hz - QuanJu.allInput_tongdao.thumbs[i].Width / 2);

                }
                // Types and curves are rebuilt after all bands are in place, with This_DUAN as the
                // selected band.
                QuanJu.allInput_tongdao.Init_Type();
                QuanJu.eq_math.setPloyLine2(10);
                QuanJu.eq_math.setPloyLine_one2(QuanJu.This_DUAN);
                QuanJu.eq_math.ChangePolyline();
                QuanJu.eq_math.ChangePloy_one(QuanJu.This_DUAN);


            }

            //输出通道
            if (QuanJu.Output_tongdao.canvas1.ActualHeight != 0)
            {
                for (int a1 = 0; a1 < 7; a1++)
                {
                    // Seven bands each for H (filter_out[0]) and L (filter_out[1]), positioned on
                    // the shared output canvas.
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Boost = QuanJu.EqMath_H.dBForY(SB.filter_out[0].output[a1].f_boost.boost_datas);
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Hz = QuanJu.EqMath_H.HzForX(SB.filter_out[0].output[a1].f_freq.freq_datas);
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Q = Math.Round(SB.filter_out[0].output[a1].f_Q.Q_datas, 2);
                    QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_type = SB.filter_out[0].output[a1].f_Type.type_datas;

                    QuanJu.EqMath_H.My_EQs[a1].Boost.Text = SB.filter_out[0].output[a1].f_boost.boost_datas.ToString();
                    QuanJu.EqMath_H.My_EQs[a1].Fre.Text = ((int)SB.filter_out[0].output[a1].f_freq.freq_datas).ToString();
                    QuanJu.EqMath_H.My_EQs[a1].Q.Text = SB.filter_out[0].output[a1].f_Q.Q_datas.ToString();

                    Canvas.SetTop(QuanJu.Output_tongdao.thumbs_H[a1], (QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Boost - QuanJu.Output_tongdao.thumbs_H[a1].Height / 2) + QuanJu.Output_tongdao.canvas1.ActualHeight / 2);
                    Canvas.SetLeft(QuanJu.Output_tongdao.thumbs_H[a1], QuanJu.EqMath_H.EQ_duan_list[a1].EQduan_Hz - QuanJu.Output_tongdao.thumbs_H[a1].Width / 2);

                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Boost = QuanJu.EqMath_L.dBForY(SB.filter_out[1].output[a1].f_boost.boost_datas);
                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Hz = QuanJu.EqMath_L.HzForX(SB.filter_out[1].output[a1].f_freq.freq_datas);
                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Q = Math.Round(SB.filter_out[1].output[a1].f_Q.Q_datas, 2);
                    QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_type = SB.filter_out[1].output[a1].f_Type.type_datas;

                    QuanJu.EqMath_L.My_EQs[a1].Boost.Text = SB.filter_out[1].output[a1].f_boost.boost_datas.ToString();
                    QuanJu.EqMath_L.My_EQs[a1].Fre.Text = ((int)SB.filter_out[1].output[a1].f_freq.freq_datas).ToString();
                    QuanJu.EqMath_L.My_EQs[a1].Q.Text = SB.filter_out[1].output[a1].f_Q.Q_datas.ToString();

                    Canvas.SetTop(QuanJu.Output_tongdao.thumbs_L[a1], (QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Boost - QuanJu.Output_tongdao.thumbs_L[a1].Height / 2) + QuanJu.Output_tongdao.canvas1.ActualHeight / 2);
                    Canvas.SetLeft(QuanJu.Output_tongdao.thumbs_L[a1], QuanJu.EqMath_L.EQ_duan_list[a1].EQduan_Hz - QuanJu.Output_tongdao.thumbs_L[a1].Width / 2);
                }
                //更新输出通道的类型
                QuanJu.Output_tongdao.Init_TypeH();
                QuanJu.Output_tongdao.Init_TypeL();

                // Both H and L curves are rebuilt for 7 bands using This_DUAN.
                QuanJu.EqMath_H.setPloyLine2(7);
                QuanJu.EqMath_H.setPloyLine_one2(QuanJu.This_DUAN);
                QuanJu.EqMath_H.ChangePolyline();
                QuanJu.EqMath_H.ChangePloy_one(QuanJu.This_DUAN);

                QuanJu.EqMath_L.setPloyLine2(7);
                QuanJu.EqMath_L.setPloyLine_one2(QuanJu.This_DUAN);
                QuanJu.EqMath_L.ChangePolyline();
                QuanJu.EqMath_L.ChangePloy_one(QuanJu.This_DUAN);

            }

        }
        /// <summary>
        /// Applies a telemetry record: currents and voltages for two channels rounded to one
        /// decimal and temperature to a whole number on every call, clip states on every fifth
        /// call, and then a derived PowrState.
        /// </summary>
        public static void setBasc(Struct_test.T_V_I_C_F_information SB)
        {
            // Values are written through a fresh QuanJu instance's CH1To2 and Basic members, as in
            // setSync.
            QuanJu a = new QuanJu();
            // CHA takes the current and CHV the voltage, each rounded to one decimal, so 2.46
            // becomes 2.5.
            a.CH1To2.CHA1 = Math.Round(SB.s_Current1.Current_all, 1);
            a.CH1To2.CHA2 = Math.Round(SB.s_Current2.Current_all,1);
            a.CH1To2.CHV1 = Math.Round(SB.s_Voltage1.Voltage_all,1);
            a.CH1To2.CHV2 = Math.Round(SB.s_Voltage2.Voltage_all, 1);
            // Clip states are copied only when step is 0; on the other four calls the earlier
            // values stay, so a state reported only on calls where step is 1 to 4 is not copied.
            if (step == 0)
            {
                a.CH1To2.Clip1 = SB.Machine_state1;
                a.CH1To2.Clip2 = SB.Machine_state2;
            }
            

            // Math.Round with no digits uses round-half-to-even by default, so a temperature of
            // 44.5 becomes 44 and 45.5 becomes 46.
            a.Basic.PowrT = Math.Round(SB.s_Type_Temperature.temperature_all, 0);
            // Power state priority: 2 when RunState is true, else 1 if either clip value is 2,
            // else 0; it is worked out after the clip copy, so it uses the values held from the
            // last step-0 call.
            if (a.Basic.RunState == true)
            {
                a.Basic.PowrState = 2;
            }
            else if (a.CH1To2.Clip1 == 2 || a.CH1To2.Clip2 == 2)
            {
                a.Basic.PowrState = 1;
            }
            else
            {
                a.Basic.PowrState = 0;
            }
            // step goes 0, 1, 2, 3, 4 and is reset to 0 by the call that would make it 5, so the
            // sixth call copies clip states again.
            step++;
            if (step >= 5)
            {
                step = 0;
            }
        }
        /// <summary>
        /// Applies a snapshot for the one-input, two-output layout. It rebuilds input_Data and
        /// output_Data, copies names, input settings and per-output limiter and level values into
        /// QuanJu channels, and refreshes each output page's 7-band EQ and the input page's 10-band
        /// EQ. It then calls SaveDeviceFNames.
        /// </summary>
        public static void setSync_1To1_2(Syncdata_1To1_2 Syns)
        {
            // Both lists are emptied first and refilled in a fixed order: output_Data gets output
            // 0 then output 1 inside the loop, and input_Data gets the single input filter after
            // it, so list indexes match output numbers.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            SynInput_1To1_2 inSyn = Syns.Input;
            QuanJu.Basic1.RunState = Syns.Standby == 1 ? true : false;
            // Scene and name strings arrive as byte arrays and pass through
            // Clipboard.BytestoString before being stored.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(Syns.Scene_mode_name);

            // The input channel object comes from Clipboard.getCHInput(0); delay is rounded to two
            // decimals and volume to one, mute is true on 0, and the frequency of input band 0 is
            // stored as EQ_HP_Fre.
            Variable.Channels CH = Clipboard.getCHInput(0);
            CH.DelayInput = Math.Round(inSyn.delay_in, 2);
            CH.VolumeInput = Math.Round(inSyn.vol_in, 1);
            CH.muteInput = inSyn.mute_in == 0 ? true : false;
            CH.EQ_HP_Fre = inSyn.filter_in.input[0].f_freq.freq_datas;
            // Source name slot 0 is the only input name set.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(inSyn.Source_name));

            // The switch picks the channel, output channel object and output page for each index:
            // CH1, CH_out1 and out_tongdao1 for 0, CH2, CH_out2 and out_tongdao2 for 1; both cases
            // then run the same sequence.
            for (int k = 0; k < 2; k++)
            {
                switch (k)
                {
                    case 0:
                        CH = QuanJu.CH1;
                        Variable.Channels_out channelout = QuanJu.CH_out1;
                        Page.Page_Output_Tongdao_one outPageOne = QuanJu.outputWindow.out_tongdao1;
                        SynOutput_1To1_2 outSyn = Syns.Outs[k];
                        // Output name k is taken from speaker_name.
                        QuanJu.OutNames.setOutName(k, Clipboard.BytestoString(outSyn.speaker_name));

                        // Threshold, release and attack are copied unrounded; Bypass is true on 1
                        // and Auto true on 0.
                        channelout.RMS_Value = outSyn.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                        channelout.RMS_endTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                        channelout.RMS_StartTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                        channelout.RMS_Bypass = outSyn.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                        channelout.RMS_Auto = outSyn.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                        // The maximum is stored only when it rounds to more than 10: 8.4 leaves
                        // the previous RMS_max unchanged, while 12.34 stores 12.3.
                        float maxf = (float)Math.Round(outSyn.RMS_Limiter_out.RMS_Limiter_max, 1);
                        if (maxf > 10) 
                        {
                            channelout.RMS_max = maxf;
                        }
                        
                        channelout.Peak_Value = outSyn.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                        channelout.Peak_endTime = outSyn.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                        channelout.Peak_KeepTime = outSyn.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                        channelout.Peak_Bypass = outSyn.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                        // maxf is reused for the peak maximum, which follows the same rule of more
                        // than 10.
                        maxf = (float)Math.Round(outSyn.peak_data_out.peak_Limiter_max, 1);
                        if (maxf > 10) 
                        {
                            channelout.peak_max = maxf;
                        }
                        
                        channelout.VolumeOut = Math.Round(outSyn.vol_out, 1);

                        // Polarity is true when Inverted is 1; NoiseSwitch and muteOut are true on
                        // 0.
                        channelout.Polarity = outSyn.Inverted == 1;

                        channelout.NoiseSwitch = outSyn.Noise_out == 0;
                        channelout.DelayOut = Math.Round(outSyn.delay_out, 2);
                        channelout.muteOut = outSyn.mute_out == 0;
                        // Load value rounded to one decimal.
                        channelout.LoadData = Math.Round(outSyn.load_data, 1);

                        // The raw filter block is appended, so output_Data[0] holds output 0 once
                        // this case is done.
                        QuanJu.output_Data.Add(outSyn.filter_out);

                        // The per-output page has only the H editor; its canvas is disabled while
                        // the channel bypass is checked.
                        outPageOne.H.tongdaoBypass.IsChecked = (outSyn.filter_out.f_CH_bypass.bypass_datas == 1);
                        if (outPageOne.H.tongdaoBypass.IsChecked == true) 
                        {
                            outPageOne.canvas1.IsEnabled = false;
                        }
                        else
                        {
                            outPageOne.canvas1.IsEnabled = true;
                        }
                        // senddata_flag is 1 while the bands, text boxes and types are written and
                        // returns to 0 before the curves are rebuilt, so code that reads the flag
                        // during those writes sees 1.
                        outPageOne.senddata_flag = 1;
                        // There is no ActualHeight guard here, unlike setSync; the vertical center
                        // comes from EqMath_H.canvas_ActualHeight.
                        for (int a1 = 0; a1 < 7; a1++)
                        {
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost = outPageOne.EqMath_H.dBForY(outSyn.filter_out.output[a1].f_boost.boost_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz = outPageOne.EqMath_H.HzForX(outSyn.filter_out.output[a1].f_freq.freq_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Q = Math.Round(outSyn.filter_out.output[a1].f_Q.Q_datas,2);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_type = outSyn.filter_out.output[a1].f_Type.type_datas;

                            outPageOne.EqMath_H.My_EQs[a1].Boost.Text = outSyn.filter_out.output[a1].f_boost.boost_datas.ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Fre.Text = ((int)outSyn.filter_out.output[a1].f_freq.freq_datas).ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Q.Text = outSyn.filter_out.output[a1].f_Q.Q_datas.ToString();

                            // Top = converted boost - half thumb height + half stored canvas
                            // height: boost 20, thumb 12 and height 160 give 20 - 6 + 80 = 94.
                            Canvas.SetTop(outPageOne.thumbs_H[a1], (outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost - outPageOne.thumbs_H[a1].Height / 2) + outPageOne.EqMath_H.canvas_ActualHeight / 2);
                            Canvas.SetLeft(outPageOne.thumbs_H[a1], outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz - outPageOne.thumbs_H[a1].Width / 2);

                        }
                        // Types are refreshed while senddata_flag is still 1.
                        outPageOne.Init_TypeH();
                        outPageOne.senddata_flag = 0;
                        // setPloyLine2 and setPloyLine both run for 7 bands, and the single-band
                        // calls use band 0 instead of This_DUAN.
                        outPageOne.EqMath_H.setPloyLine2(7);
                        outPageOne.EqMath_H.setPloyLine(7);
                        outPageOne.EqMath_H.setPloyLine_one2(0);
                        outPageOne.EqMath_H.ChangePolyline();
                        outPageOne.EqMath_H.ChangePloy_one(0);


                        break;
                    // Output 1 repeats the case 0 sequence against CH2, CH_out2 and out_tongdao2,
                    // reusing the variables declared in case 0.
                    case 1:
                        CH = QuanJu.CH2;
                        channelout = QuanJu.CH_out2;
                        outPageOne = QuanJu.outputWindow.out_tongdao2;
                        outSyn = Syns.Outs[k];
                        QuanJu.OutNames.setOutName(k, Clipboard.BytestoString(outSyn.speaker_name));

                        channelout.RMS_Value = outSyn.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                        channelout.RMS_endTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                        channelout.RMS_StartTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                        channelout.RMS_Bypass = outSyn.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                        channelout.RMS_Auto = outSyn.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                        // The RMS maximum is again kept only when it is above 10.
                        maxf = (float)Math.Round(outSyn.RMS_Limiter_out.RMS_Limiter_max, 1);
                        if (maxf > 10) 
                        {
                            channelout.RMS_max = maxf;
                        }
                        channelout.Peak_Value = outSyn.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                        channelout.Peak_endTime = outSyn.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                        channelout.Peak_KeepTime = outSyn.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                        channelout.Peak_Bypass = outSyn.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                        maxf = (float)Math.Round(outSyn.peak_data_out.peak_Limiter_max, 1);
                        // The peak maximum is kept only when it is above 10.
                        if (maxf > 10) 
                        {
                            channelout.peak_max = maxf;
                        }
                        
                        channelout.VolumeOut = Math.Round(outSyn.vol_out, 1);
                        channelout.Polarity = outSyn.Inverted == 1;
                        channelout.NoiseSwitch = outSyn.Noise_out == 0;
                        channelout.DelayOut = Math.Round(outSyn.delay_out, 2);
                        channelout.muteOut = outSyn.mute_out == 0;
                        channelout.LoadData = Math.Round(outSyn.load_data, 1);
                        // Appended second, so it becomes output_Data[1].
                        QuanJu.output_Data.Add(outSyn.filter_out);
                        outPageOne.H.tongdaoBypass.IsChecked = (outSyn.filter_out.f_CH_bypass.bypass_datas == 1);
                        if (outPageOne.H.tongdaoBypass.IsChecked == true) 
                        {
                            outPageOne.canvas1.IsEnabled = false;
                        }
                        else
                        {
                            outPageOne.canvas1.IsEnabled = true;
                        }


                        // The flag stays 1 across the band, text and type updates for output 1.
                        outPageOne.senddata_flag = 1;
                        for (int a1 = 0; a1 < 7; a1++)
                        {
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost = outPageOne.EqMath_H.dBForY(outSyn.filter_out.output[a1].f_boost.boost_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz = outPageOne.EqMath_H.HzForX(outSyn.filter_out.output[a1].f_freq.freq_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Q = Math.Round(outSyn.filter_out.output[a1].f_Q.Q_datas,2);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_type = outSyn.filter_out.output[a1].f_Type.type_datas;

                            outPageOne.EqMath_H.My_EQs[a1].Boost.Text = outSyn.filter_out.output[a1].f_boost.boost_datas.ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Fre.Text = ((int)outSyn.filter_out.output[a1].f_freq.freq_datas).ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Q.Text = outSyn.filter_out.output[a1].f_Q.Q_datas.ToString();

                            Canvas.SetTop(outPageOne.thumbs_H[a1], (outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost - outPageOne.thumbs_H[a1].Height / 2) + outPageOne.EqMath_H.canvas_ActualHeight / 2);
                            Canvas.SetLeft(outPageOne.thumbs_H[a1], outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz - outPageOne.thumbs_H[a1].Width / 2);

                        }
                        outPageOne.Init_TypeH();
                        outPageOne.senddata_flag = 0;
                        outPageOne.EqMath_H.setPloyLine2(7);
                        outPageOne.EqMath_H.setPloyLine(7);
                        outPageOne.EqMath_H.setPloyLine_one2(0);
                        outPageOne.EqMath_H.ChangePolyline();
                        outPageOne.EqMath_H.ChangePloy_one(0);


                        break;

                }

            }

            // The input page is updated after both outputs, and its filter block becomes the only
            // entry of input_Data.
            var tb_one = QuanJu.inputWindow.input_tongdao1;
            QuanJu.input_Data.Add(inSyn.filter_in);
            // The input canvas is disabled while the input is bypassed.
            tb_one.tongdaoBypass.IsChecked = (inSyn.filter_in.f_CH_bypass.bypass_datas == 1);
            if (tb_one.tongdaoBypass.IsChecked == true)
            {
                tb_one.canvas1.IsEnabled = false;
            }
            else
            {
                tb_one.canvas1.IsEnabled = true;
            }

            // The same flag bracket as on the output pages, around the 10 input bands.
            tb_one.senddata_flag = 1;

            for (int i = 0; i < 10; i++)
            {
                // No layout guard here either; positions use eq_math.canvas_ActualHeight.
                tb_one.eq_math.EQ_duan_list[i].EQduan_Boost = tb_one.eq_math.dBForY(inSyn.filter_in.input[i].f_boost.boost_datas);
                tb_one.eq_math.EQ_duan_list[i].EQduan_Hz = tb_one.eq_math.HzForX(inSyn.filter_in.input[i].f_freq.freq_datas);
                tb_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(inSyn.filter_in.input[i].f_Q.Q_datas, 2);
                tb_one.eq_math.EQ_duan_list[i].EQduan_type = inSyn.filter_in.input[i].f_Type.type_datas;

                tb_one.eq_math.My_EQs[i].Boost.Text = inSyn.filter_in.input[i].f_boost.boost_datas.ToString();
                // The int cast truncates the frequency text.
                tb_one.eq_math.My_EQs[i].Fre.Text = ((int)inSyn.filter_in.input[i].f_freq.freq_datas).ToString();
                tb_one.eq_math.My_EQs[i].Q.Text = inSyn.filter_in.input[i].f_Q.Q_datas.ToString();

                Canvas.SetTop(tb_one.thumbs[i], (tb_one.eq_math.EQ_duan_list[i].EQduan_Boost - tb_one.thumbs[i].Height / 2) + tb_one.eq_math.canvas_ActualHeight / 2);
                Canvas.SetLeft(tb_one.thumbs[i], tb_one.eq_math.EQ_duan_list[i].EQduan_Hz - tb_one.thumbs[i].Width / 2);

            }
            tb_one.Init_Type();
            tb_one.senddata_flag = 0;

            // Curves are rebuilt for 10 bands, with band 0 as the single-band index.
            tb_one.eq_math.setPloyLine2(10);
            tb_one.eq_math.setPloyLine(10);
            tb_one.eq_math.setPloyLine_one2(0);
            tb_one.eq_math.ChangePolyline();
            tb_one.eq_math.ChangePloy_one(0);

            // Runs last, after setSourceName and both setOutName calls, so it sees the names from
            // this snapshot.
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        /// <summary>
        /// Heartbeat handler for the one-input, two-output layout: input signal level and state,
        /// two output voltages, clip states on every fifth call, temperature, and a power state
        /// from RD_All.
        /// </summary>
        public static void setBasc_T_V(Heart_Inf_1To1_2 tvInf)
        {
            // Signal value and state are stored on CH1 without conversion.
            QuanJu.CH1.SignalValue = tvInf.V_In;
            QuanJu.CH1.SignalState = tvInf.state_In;

            for (int k = 0; k < 2; k++)
            {
                Variable.Channels_out channelout;
                double value;
                switch (k)
                {
                    case 0:
                        channelout = QuanJu.CH_out1;
                        break;
                    case 1:
                        channelout = QuanJu.CH_out2;
                        break;
                    default:
                        return;

                }
                // Voltage rounded to one decimal, so 27.64 becomes 27.6.
                value = Math.Round(tvInf.Vs[k], 1);
                channelout.CHV = value;
                // Clip state is copied only on calls where stepT_V is 0, that is the 1st, 6th,
                // 11th call and so on.
                if (stepT_V == 0)
                {
                    channelout.Clip = tvInf.States[k];
                }
            }
            // Temperature is rounded to a whole number and also copied into MAX_T, so both hold
            // the same value after each call.
            QuanJu.Basic1.PowrT = Math.Round(tvInf.powerT, 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            
            // PowrState comes from RD_All.getState(), which is called after the clip states above
            // have been written.
            QuanJu.Basic1.PowrState = RD_All.getState();
            // stepT_V wraps from 4 back to 0, once in every five calls.
            stepT_V++;
            if (stepT_V >= 5)
            {
                stepT_V = 0;
            }
        }
        /// <summary>
        /// Snapshot handler for the g layout. It sets input volume, mute and phase and passes the
        /// input DEQ and RMS limiter to RD_All. For two outputs it then applies limiter, level and
        /// 7-band EQ updates as in setSync_1To1_2, but without names, the noise switch, the input
        /// EQ or the final name save.
        /// </summary>
        public static void setSync_g(Syncdata_g Syns)
        {
            // Only output_Data is cleared; input_Data keeps whatever it already held, since no
            // input filter is added here.
            QuanJu.output_Data.Clear();
            SynInput_g inSyn = Syns.Input;
            QuanJu.Basic1.RunState = Syns.Standby == 1 ? true : false;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(Syns.Scene_mode_name);

            Variable.Channels CH = Clipboard.getCHInput(0);
            CH.VolumeInput = Math.Round(inSyn.vol_in, 1);
            CH.muteInput = inSyn.mute_in == 0 ? true : false;
            // Phase is true when Inverted is 1, and mute is true on 0.
            CH.Phase = inSyn.Inverted == 1 ? true : false;

            // The input DEQ and input RMS limiter are passed to RD_All with index 0.
            RD_All.setDEQ(inSyn.DEQ, 0);
            RD_All.setInputRMSLimiter(inSyn.RMS_Limiter_in, 0);
            for (int k = 0; k < 2; k++)
            {
                switch (k)
                {
                    case 0:
                        CH = QuanJu.CH1;
                        Variable.Channels_out channelout = QuanJu.CH_out1;
                        Page.Page_Output_Tongdao_one outPageOne = QuanJu.outputWindow.out_tongdao1;
                        // Output k's record drives this case; names are not read from it.
                        SynOutput_g outSyn = Syns.Outs[k];

                        channelout.RMS_Value = outSyn.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                        channelout.RMS_endTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                        channelout.RMS_StartTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                        channelout.RMS_Bypass = outSyn.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                        channelout.RMS_Auto = outSyn.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                        // The maximum is stored only when it is above 10 after rounding.
                        float maxf = (float)Math.Round(outSyn.RMS_Limiter_out.RMS_Limiter_max, 1);
                        if (maxf > 10) 
                        {
                            channelout.RMS_max = maxf;
                        }
                        
                        channelout.Peak_Value = outSyn.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                        channelout.Peak_endTime = outSyn.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                        channelout.Peak_KeepTime = outSyn.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                        channelout.Peak_Bypass = outSyn.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                        maxf = (float)Math.Round(outSyn.peak_data_out.peak_Limiter_max, 1);
                        
                        if (maxf > 10) 
                        {
                            channelout.peak_max = maxf;
                        }
                        
                        channelout.VolumeOut = Math.Round(outSyn.vol_out, 1);

                        channelout.Polarity = outSyn.Inverted == 1;
                        channelout.DelayOut = Math.Round(outSyn.delay_out, 2);
                        channelout.muteOut = outSyn.mute_out == 0;
                        channelout.LoadData = Math.Round(outSyn.load_data, 1);

                        // The output_Data index follows k.
                        QuanJu.output_Data.Add(outSyn.filter_out);

                        outPageOne.H.tongdaoBypass.IsChecked = (outSyn.filter_out.f_CH_bypass.bypass_datas == 1);
                        if (outPageOne.H.tongdaoBypass.IsChecked == true) 
                        {
                            outPageOne.canvas1.IsEnabled = false;
                        }
                        else
                        {
                            outPageOne.canvas1.IsEnabled = true;
                        }
                        // The same senddata_flag bracket as in setSync_1To1_2.
                        outPageOne.senddata_flag = 1;
                        for (int a1 = 0; a1 < 7; a1++)
                        {
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost = outPageOne.EqMath_H.dBForY(outSyn.filter_out.output[a1].f_boost.boost_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz = outPageOne.EqMath_H.HzForX(outSyn.filter_out.output[a1].f_freq.freq_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Q = Math.Round(outSyn.filter_out.output[a1].f_Q.Q_datas, 2);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_type = outSyn.filter_out.output[a1].f_Type.type_datas;

                            outPageOne.EqMath_H.My_EQs[a1].Boost.Text = outSyn.filter_out.output[a1].f_boost.boost_datas.ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Fre.Text = ((int)outSyn.filter_out.output[a1].f_freq.freq_datas).ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Q.Text = outSyn.filter_out.output[a1].f_Q.Q_datas.ToString();

                            Canvas.SetTop(outPageOne.thumbs_H[a1], (outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost - outPageOne.thumbs_H[a1].Height / 2) + outPageOne.EqMath_H.canvas_ActualHeight / 2);
                            Canvas.SetLeft(outPageOne.thumbs_H[a1], outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz - outPageOne.thumbs_H[a1].Width / 2);

                        }
                        outPageOne.Init_TypeH();
                        outPageOne.senddata_flag = 0;
                        // Curves are rebuilt for 7 bands with band 0 selected.
                        outPageOne.EqMath_H.setPloyLine2(7);
                        outPageOne.EqMath_H.setPloyLine(7);
                        outPageOne.EqMath_H.setPloyLine_one2(0);
                        outPageOne.EqMath_H.ChangePolyline();
                        outPageOne.EqMath_H.ChangePloy_one(0);


                        break;
                    // Output 1 repeats case 0 against CH2, CH_out2 and out_tongdao2.
                    case 1:
                        CH = QuanJu.CH2;
                        channelout = QuanJu.CH_out2;
                        outPageOne = QuanJu.outputWindow.out_tongdao2;
                        outSyn = Syns.Outs[k];

                        channelout.RMS_Value = outSyn.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                        channelout.RMS_endTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                        channelout.RMS_StartTime = outSyn.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                        channelout.RMS_Bypass = outSyn.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                        channelout.RMS_Auto = outSyn.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                        maxf = (float)Math.Round(outSyn.RMS_Limiter_out.RMS_Limiter_max, 1);
                        if (maxf > 10)
                        {
                            channelout.RMS_max = maxf;
                        }
                        channelout.Peak_Value = outSyn.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                        channelout.Peak_endTime = outSyn.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                        channelout.Peak_KeepTime = outSyn.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                        channelout.Peak_Bypass = outSyn.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                        maxf = (float)Math.Round(outSyn.peak_data_out.peak_Limiter_max, 1);
                        // The peak maximum is kept only when it is above 10.
                        if (maxf > 10)
                        {
                            channelout.peak_max = maxf;
                        }
                        channelout.VolumeOut = Math.Round(outSyn.vol_out, 1);
                        channelout.Polarity = outSyn.Inverted == 1;
                        channelout.DelayOut = Math.Round(outSyn.delay_out, 2);
                        channelout.muteOut = outSyn.mute_out == 0;
                        channelout.LoadData = Math.Round(outSyn.load_data, 1);
                        QuanJu.output_Data.Add(outSyn.filter_out);
                        outPageOne.H.tongdaoBypass.IsChecked = (outSyn.filter_out.f_CH_bypass.bypass_datas == 1);
                        if (outPageOne.H.tongdaoBypass.IsChecked == true)
                        {
                            outPageOne.canvas1.IsEnabled = false;
                        }
                        else
                        {
                            outPageOne.canvas1.IsEnabled = true;
                        }
                        // The flag is held at 1 across output 1's band, text and type updates.
                        outPageOne.senddata_flag = 1;
                        for (int a1 = 0; a1 < 7; a1++)
                        {
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost = outPageOne.EqMath_H.dBForY(outSyn.filter_out.output[a1].f_boost.boost_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz = outPageOne.EqMath_H.HzForX(outSyn.filter_out.output[a1].f_freq.freq_datas);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Q = Math.Round(outSyn.filter_out.output[a1].f_Q.Q_datas, 2);
                            outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_type = outSyn.filter_out.output[a1].f_Type.type_datas;

                            outPageOne.EqMath_H.My_EQs[a1].Boost.Text = outSyn.filter_out.output[a1].f_boost.boost_datas.ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Fre.Text = ((int)outSyn.filter_out.output[a1].f_freq.freq_datas).ToString();
                            outPageOne.EqMath_H.My_EQs[a1].Q.Text = outSyn.filter_out.output[a1].f_Q.Q_datas.ToString();
                            
                            Canvas.SetTop(outPageOne.thumbs_H[a1], (outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Boost - outPageOne.thumbs_H[a1].Height / 2) + outPageOne.EqMath_H.canvas_ActualHeight / 2);
                            Canvas.SetLeft(outPageOne.thumbs_H[a1], outPageOne.EqMath_H.EQ_duan_list[a1].EQduan_Hz - outPageOne.thumbs_H[a1].Width / 2);

                        }
                        outPageOne.Init_TypeH();
                        outPageOne.senddata_flag = 0;
                        outPageOne.EqMath_H.setPloyLine2(7);
                        outPageOne.EqMath_H.setPloyLine(7);
                        outPageOne.EqMath_H.setPloyLine_one2(0);
                        outPageOne.EqMath_H.ChangePolyline();
                        outPageOne.EqMath_H.ChangePloy_one(0);


                        break;

                }

            }



        }
        /// <summary>
        /// Telemetry handler for the g layout: each output's voltage and current rounded to one
        /// decimal, clip states on every fifth call counted by stepT_V_g, and temperature and
        /// PowrState as in the other overload, with no input signal values.
        /// </summary>
        public static void setBasc_T_V(T_V_information_g tvInf)
        {
            for (int k = 0; k < 2; k++)
            {
                Variable.Channels_out channelout;
                switch (k)
                {
                    case 0:
                        channelout = QuanJu.CH_out1;
                        break;
                    case 1:
                        channelout = QuanJu.CH_out2;
                        break;
                    default:
                        return;

                }
                // Voltage and current rounded to one decimal, so 12.34 becomes 12.3.
                channelout.CHV = Math.Round(tvInf.Vs[k], 1);
                channelout.CHA = Math.Round(tvInf.As[k], 1);
                // stepT_V_g is counted separately from stepT_V and step, so interleaved messages
                // of different kinds keep separate cycles.
                if (stepT_V_g == 0)
                {
                    channelout.Clip = tvInf.States[k];
                }
            }
            // Temperature rounded to a whole number; MAX_T is set to the same value.
            QuanJu.Basic1.PowrT = Math.Round(tvInf.powerT, 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            
            // The power state is read after the clip copy, so it reflects the current held clip
            // values.
            QuanJu.Basic1.PowrState = RD_All.getState();
            // Wraps back to 0 after every fifth call.
            stepT_V_g++;
            if (stepT_V_g >= 5)
            {
                stepT_V_g = 0;
            }
        }

    }
}
