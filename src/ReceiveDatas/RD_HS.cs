/*
 * Copies device state, received as sync and heartbeat records, into the program's shared global
 * objects and the input and output EQ pages. setSync_M_One first empties the global input and
 * output filter lists, then refills them as it goes: both output channels first, then the single
 * input channel. For each channel it sets the EQ band model, the band text boxes and the
 * drag-thumb positions, and then redraws the curves. setBasc_T_V is called repeatedly with live
 * voltage, current, signal and temperature values. Its static counter makes it update the output
 * clip flags on only one call in five.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    class RD_HS
    {
        /// <summary>
        /// Counts heartbeat calls from 0 to 4 and then wraps to 0. It is shared by every call to
        /// setBasc_T_V and starts at 0.
        /// </summary>
        static int stepT_V;
        public static void setSync_M_One(Syncdata_M_One Syns)
        {
            // The lists are emptied so the Add calls below leave exactly two output filters, in
            // channel order 0 then 1, and one input filter.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            SynInput_M_One In = Syns.Input;
            QuanJu.Basic1.RunState = Syns.Standby == 1 ;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(Syns.Scene_mode_name);
            // Input channel 0 takes the analog fields and channel 1 takes the HS fields. A raw
            // mute value of 0 sets the mute flag to true.
            Clipboard.getCHInput(0).DelayInput = Math.Round(In.delay_Analog, 2);
            Clipboard.getCHInput(0).VolumeKnob = Math.Round((double)In.vol_knob, 1);
            Clipboard.getCHInput(0).muteInput = In.mute_Analog == 0;

            // The input high-pass frequency is taken from band 0 of the input filter.
            Clipboard.getCHInput(0).EQ_HP_Fre = In.filter_in.input[0].f_freq.freq_datas;

            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(In.Source1_name));
            Clipboard.getCHInput(0).VolumeInput=Math.Round(In.vol_Analog,1);

            Clipboard.getCHInput(1).VolumeInput = Math.Round((double)In.vol_HS,1);
            Clipboard.getCHInput(1).muteInput = In.mute_HS == 0;
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(In.Source2_name));
            RD_All.setDEQ(In.DEQ, 0);


            for (int i = 0; i < 2; i++)
            {
                Channels_out ch1 = null;
                Page_Output_Tongdao_one win1 = null;
                switch (i)
                {
                    case 0:
                        ch1 = QuanJu.CH_out1;
                        win1 = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        ch1 = QuanJu.CH_out2;
                        win1 = QuanJu.outputWindow.out_tongdao2;
                        break;
                    default:
                        return;
                }

                SynOutput_M_One Out = Syns.Outs[i];
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Out.speaker_name));
                // The auto flag here and the noise flag below are true when the raw value is 0.
                // The bypass and polarity flags are true when the raw value is 1.
                ch1.RMS_Value = Out.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                ch1.RMS_endTime = Out.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                ch1.RMS_StartTime = Out.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                ch1.RMS_Bypass = Out.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                ch1.RMS_Auto = Out.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float tmp = (float)Math.Round(Out.RMS_Limiter_out.RMS_Limiter_max, 1);
                // The maximum is only replaced when the rounded value is above 10. For example,
                // 8.44 rounds to 8.4 and leaves the earlier RMS_max unchanged.
                if (tmp > 10) { ch1.RMS_max = tmp; }

                ch1.Peak_Value = Out.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                ch1.Peak_endTime = Out.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                ch1.Peak_KeepTime = Out.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                ch1.Peak_Bypass = Out.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                tmp= (float)Math.Round(Out.peak_data_out.peak_Limiter_max, 1);
                if (tmp > 10) { ch1.peak_max = tmp; }
                ch1.VolumeOut = Math.Round(Out.vol_out,1);
                ch1.Polarity = Out.Inverted == 1;
                ch1.NoiseSwitch = Out.Noise_out == 0;
                ch1.DelayOut = Math.Round(Out.delay_out,2);
                ch1.muteOut = Out.mute_out == 0;
                ch1.LoadData = Math.Round(Out.load_data,1);
                // The output filter is stored in the global list and also drives this page's
                // controls below.
                QuanJu.output_Data.Add(Out.filter_out);
                win1.H.tongdaoBypass.IsChecked =  Out.filter_out.f_CH_bypass.bypass_datas == 1;
                // A bypassed channel disables the EQ canvas, so its thumbs cannot be dragged.
                if (win1.H.tongdaoBypass.IsChecked == true && (bool)win1.H.tongdaoBypass.IsChecked )
                {
                    win1.canvas1.IsEnabled = false;
                }
                else
                {
                    win1.canvas1.IsEnabled = true;
                }
                // The flag stays at 1 while the seven bands and their thumbs are rewritten and
                // Init_TypeH runs. It is reset to 0 before the curves are redrawn.
                win1.senddata_flag = 1;
                for (int j = 0; j < 7; j++)
                {
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Boost = win1.EqMath_H.dBForY(Out.filter_out.output[j].f_boost.boost_datas);
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Hz = win1.EqMath_H.HzForX(Out.filter_out.output[j].f_freq.freq_datas);
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round((double)Out.filter_out.output[j].f_Q.Q_datas,2);
                    win1.EqMath_H.EQ_duan_list[j].EQduan_type = Out.filter_out.output[j].f_Type.type_datas;

                    win1.EqMath_H.My_EQs[j].Boost.Text = Out.filter_out.output[j].f_boost.boost_datas.ToString();
                    // The frequency text drops the fraction, so 1000.7 is shown as "1000".
                    win1.EqMath_H.My_EQs[j].Fre.Text = ((int)Out.filter_out.output[j].f_freq.freq_datas).ToString();
                    win1.EqMath_H.My_EQs[j].Q.Text = Out.filter_out.output[j].f_Q.Q_datas.ToString();

                    // This centres the thumb on the band's point, measuring boost Y from the
                    // middle of the canvas. For example, Y 20, thumb height 10 and canvas height
                    // 200 give a top of 20 - 5 + 100 = 115.
                    Canvas.SetTop(win1.thumbs_H[j], win1.EqMath_H.EQ_duan_list[j].EQduan_Boost - win1.thumbs_H[j].Height / 2 + win1.EqMath_H.canvas_ActualHeight / 2f);
                    Canvas.SetLeft(win1.thumbs_H[j], win1.EqMath_H.EQ_duan_list[j].EQduan_Hz - win1.thumbs_H[j].Width / 2);
                }
                win1.Init_TypeH();
                win1.senddata_flag = 0;
                // Once every band value is in place, the curves are rebuilt for all 7 bands, with
                // index 0 used for the single-band curve.
                win1.EqMath_H.setPloyLine2(7);
                win1.EqMath_H.setPloyLine(7);
                win1.EqMath_H.setPloyLine_one2(0);
                win1.EqMath_H.ChangePolyline();
                win1.EqMath_H.ChangePloy_one(0);
            }
             // The single input page gets the same treatment as the outputs, but with 10 bands
             // instead of 7.
             Page_Input_Tongdao_one win = QuanJu.inputWindow.input_tongdao1;
            QuanJu.input_Data.Add(In.filter_in);
            win.tongdaoBypass.IsChecked = In.filter_in.f_CH_bypass.bypass_datas == 1;
            if (win.tongdaoBypass.IsChecked == true && (bool)win.tongdaoBypass.IsChecked)
            {
                win.canvas1.IsEnabled = false;
            }
            else
            {
                win.canvas1.IsEnabled = true;
            }
            win.senddata_flag = 1;
            for (int j = 0; j < 10; j++)
            {
                win.eq_math.EQ_duan_list[j].EQduan_Boost = win.eq_math.dBForY(In.filter_in.input[j].f_boost.boost_datas);
                win.eq_math.EQ_duan_list[j].EQduan_Hz = win.eq_math.HzForX(In.filter_in.input[j].f_freq.freq_datas);
                win.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round((double)In.filter_in.input[j].f_Q.Q_datas,2);
                win.eq_math.EQ_duan_list[j].EQduan_type = In.filter_in.input[j].f_Type.type_datas;

                win.eq_math.My_EQs[j].Boost.Text = In.filter_in.input[j].f_boost.boost_datas.ToString();
                win.eq_math.My_EQs[j].Fre.Text = ((int)In.filter_in.input[j].f_freq.freq_datas).ToString();
                win.eq_math.My_EQs[j].Q.Text = In.filter_in.input[j].f_Q.Q_datas.ToString();

                Canvas.SetTop(win.thumbs[j], win.eq_math.EQ_duan_list[j].EQduan_Boost - win.thumbs[j].Height / 2 + win.eq_math.canvas_ActualHeight / 2f);
                Canvas.SetLeft(win.thumbs[j], win.eq_math.EQ_duan_list[j].EQduan_Hz - win.thumbs[j].Width / 2);
            }
            win.Init_Type();
            win.senddata_flag = 0;
            win.eq_math.setPloyLine2(10);
            win.eq_math.setPloyLine(10);
            win.eq_math.setPloyLine_one2(0);
            win.eq_math.ChangePolyline();
            win.eq_math.ChangePloy_one(0);
            // The device names are saved last, after the source and speaker names have been
            // written above.
            FalseSpeaker.SaveDeviceFNames();
        }

        /// <summary>
        /// Applies one heartbeat record. Input signal levels, output voltage and current, and
        /// temperature are copied on every call.
        /// </summary>
        public static void setBasc_T_V(Heart_Inf_M_One tvInf)
        {
            QuanJu.CH1.SignalValue = tvInf.Vs_In[0];
            QuanJu.CH1.SignalState = tvInf.States_In[0];

            QuanJu.CH2.SignalValue = tvInf.Vs_In[1];
            QuanJu.CH2.SignalState = tvInf.States_In[1];

            QuanJu.CH_out1.CHV = Math.Round(tvInf.Vs[0],1);
            QuanJu.CH_out2.CHV = Math.Round(tvInf.Vs[1], 1);
            QuanJu.CH_out1.CHA = Math.Round(tvInf.As[0], 1);
            QuanJu.CH_out2.CHA = Math.Round(tvInf.As[1], 1);
            // Clip flags are only copied when the counter is 0. Because the counter wraps after 5,
            // they change on calls 1, 6, 11 and so on, while the values in between are ignored.
            if (stepT_V == 0)
            {
                QuanJu.CH_out1.Clip = tvInf.States[0];
                QuanJu.CH_out2.Clip = tvInf.States[1];
            }
            QuanJu.Basic1.PowrT = Math.Round(tvInf.powerT, 0);
            // MAX_T is set to the current rounded temperature on each call, so it does not keep an
            // earlier, larger value.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            stepT_V++;
            // The counter wraps at 5, which keeps it in the range 0 to 4.
            if (stepT_V >= 5) { stepT_V = 0; }
        }
    }
}
