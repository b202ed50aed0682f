/*
 * Applies an hs13 sync snapshot from the device to the shared model in QuanJu and to the EQ pages.
 * setSync first resets input_Data and output_Data, then writes the run state, the scene name and
 * the first input channel. For each of three outputs it pairs input channel CHn, output channel
 * CH_outn and outputWindow page n, copies limiter, gain, delay and EQ values, and redraws the
 * 7-band curve. Last, it fills the 10-band input EQ page. outputWindow and inputWindow must
 * already exist, which QuanJu.InitEQData provides.
 */
using 上位机控制程序1.Variable;
using static 上位机控制程序1.QuanJu;
using static 上位机控制程序1.Virtuals.VirtualTool;
using 上位机控制程序1.BackGroudns;
using 上位机控制程序1.F400_100;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using System;
using System.Windows;
using System.Windows.Controls;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.MyWindows;

namespace 上位机控制程序1.ReceiveDatas
{
    class RD_13
    {         
        public static void setSync(Synchronous_data_hs13 Syns)
        {
            // Both lists are cleared first, so after the call output_Data holds exactly the three
            // output filters in channel order and input_Data holds the single input filter;
            // without the clear, repeated syncs would append.
            input_Data.Clear();
            output_Data.Clear();

            //设置输入通道
            Syncdata_ch_in_hs13 syn_ch_in = Syns.Syn_in;
            // RunState is true only when Standby is 1; any other value gives false.
            Basic1.RunState = Syns.Standbys.Standby == 1;
            Basic1.ScenarioModeName = Clipboard.BytestoString(Syns.Scene_mode_name);
            Channels ch = Clipboard.getCHInput(0);
            // Delay is rounded to two decimals, so 3.456 becomes 3.46, while the volume below
            // keeps one decimal.
            ch.DelayInput = Math.Round(syn_ch_in.delay_in.delay - 0, 2);//延时数据赋值
            ch.VolumeInput = Math.Round(syn_ch_in.vol_in.vol,1);//音量数据赋值
            // True when the device reports 0 and false for any other value; the output mute and
            // NoiseSwitch below use the same mapping.
            ch.muteInput = syn_ch_in.mute_in.mute == 0;//静音数据赋值
            // The high-pass frequency comes from band 0 of the input filter.
            ch.EQ_HP_Fre = syn_ch_in.filter_in.input[0].f_freq.freq_datas;//HighPass的高通截止频率数据
            

            //设置输出通道
            for (int j = 0; j < 3; j++)
            {
                Channels ch_ = null;
                Channels_out ch_out = null;
                Page_Output_Tongdao_one outPage = null;
                switch (j)
                {
                    case 0:
                        ch_ = CH1;
                        ch_out = CH_out1;
                        outPage = outputWindow.out_tongdao1;
                        break;
                    case 1:
                        ch_ = CH2;
                        ch_out = CH_out2;
                        outPage = outputWindow.out_tongdao2;
                        break;
                    case 2:
                        ch_ = CH3;
                        ch_out = CH_out3;
                        outPage = outputWindow.out_tongdao3;
                        break;
                    default:
                        return;
                } 

                // Syn_outs must have at least three entries, because j indexes it directly.
                Syncdata_ch_out_hs13 syn_ch_Out = Syns.Syn_outs[j];
                ch_out.RMS_Value = syn_ch_Out.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;// RMS限幅器Threshold
                ch_out.RMS_endTime = syn_ch_Out.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;//RMS限幅器Release
                ch_out.RMS_StartTime = syn_ch_Out.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;//RMS限幅器Attack
                ch_out.RMS_Bypass = syn_ch_Out.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;//RMS限幅器bypass
                ch_out.RMS_Auto = syn_ch_Out.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;//RMS限幅器Auto
              
                // The shown maximum changes only when the rounded reading is above 10: 12.36 sets
                // 12.4, while 8.4 leaves the previous value. The peak maximum below follows the
                // same rule.
                float rms_current = (float)Math.Round(syn_ch_Out.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_current > 10f)
                {
                    ch_out.RMS_max = rms_current;
                }

                ch_out.Peak_Value = syn_ch_Out.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;//Peak峰值限幅器Threshold
                ch_out.Peak_endTime = syn_ch_Out.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;//Peak峰值限幅器Decay
                ch_out.Peak_KeepTime = syn_ch_Out.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;//Peak峰值限幅器Hold
                ch_out.Peak_Bypass = syn_ch_Out.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;//Peak峰值限幅器bypass

                float peak_current = (float)Math.Round(syn_ch_Out.peak_data_out.peak_Limiter_max, 1);
                if (peak_current > 10f)
                {
                    ch_out.peak_max = peak_current;
                }

                ch_.fir_Bypass = syn_ch_Out.fir_bypass.fir_bypass == 1;
                // This gain goes to the mix volume of input channel CHn, not to the output
                // channel.
                ch_.sound_Mix.Vol_Mix1 = Math.Round(syn_ch_Out.gain_out.vol,1);
                ch_out.VolumeOut = Math.Round(syn_ch_Out.vol_out.vol,1);//音量数据赋值
                ch_out.Polarity = syn_ch_Out.Inverted_data_out.Inverted == 1;//相位数据赋值
                ch_out.NoiseSwitch = syn_ch_Out.Noise_out.bypass_datas == 0;//噪声数据赋值
                ch_out.DelayOut = Math.Round(syn_ch_Out.delay_out.delay,2);//延时数据赋值
                ch_out.muteOut = syn_ch_Out.mute_out.mute == 0;//静音数据赋值
                ch_out.CPCR = syn_ch_Out.dzdy.CPCR;

                //EQ设置
                output_Data.Add(syn_ch_Out.filter_out);
                // A bypassed filter disables the page's canvas, and an active filter re-enables
                // it.
                outPage.H.tongdaoBypass.IsChecked = (syn_ch_Out.filter_out.f_CH_bypass.bypass_datas == 1);
                if ((bool)outPage.H.tongdaoBypass.IsChecked)
                {
                    outPage.canvas1.IsEnabled = false;
                }
                else
                {
                    outPage.canvas1.IsEnabled = true;
                }
                // senddata_flag stays 1 while the bands are written and goes back to 0 after
                // Init_TypeH, before the curves are redrawn.
                outPage.senddata_flag = 1;

                // With seven bands, filter_out.output, EQ_duan_list, My_EQs and thumbs_H must each
                // have at least seven entries.
                for (int i = 0; i < 7; i++)
                {
                    outPage.EqMath_H.EQ_duan_list[i].EQduan_Boost = outPage.EqMath_H.dBForY(
                        syn_ch_Out.filter_out.output[i].f_boost.boost_datas);
                    outPage.EqMath_H.EQ_duan_list[i].EQduan_Hz = outPage.EqMath_H.HzForX(
                        syn_ch_Out.filter_out.output[i].f_freq.freq_datas);
                    outPage.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(syn_ch_Out.filter_out.output[i].f_Q.Q_datas, 2);
                    outPage.EqMath_H.EQ_duan_list[i].EQduan_type = syn_ch_Out.filter_out.output[i].f_Type.type_datas;

                    outPage.EqMath_H.My_EQs[i].Boost.Text = syn_ch_Out.filter_out.output[i].f_boost.boost_datas.ToString();
                    // Casting to int truncates, so 1000.7 Hz is shown as 1000.
                    outPage.EqMath_H.My_EQs[i].Fre.Text =((int) syn_ch_Out.filter_out.output[i].f_freq.freq_datas).ToString();
                    outPage.EqMath_H.My_EQs[i].Q.Text = syn_ch_Out.filter_out.output[i].f_Q.Q_datas.ToString();

                    // Centres each thumb on its point: the boost coordinate is offset by half the
                    // canvas height, and the thumb is moved back by half its own size. For
                    // example, a coordinate of -20 with thumb height 10 and canvas height 200
                    // gives a top of 75.
                    Canvas.SetTop(outPage.thumbs_H[i], outPage.EqMath_H.EQ_duan_list[i].EQduan_Boost - outPage.thumbs_H[i].Height / 2 + outPage.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(outPage.thumbs_H[i], outPage.EqMath_H.EQ_duan_list[i].EQduan_Hz - outPage.thumbs_H[i].Width / 2);

                }

                outPage.Init_TypeH();
                outPage.senddata_flag = 0;
                // The curves are rebuilt only after all seven bands are set, so each redraw uses
                // the complete band list.
                outPage.EqMath_H.setPloyLine2(7);
                outPage.EqMath_H.setPloyLine(7);
                outPage.EqMath_H.setPloyLine_one2(0);
                outPage.EqMath_H.ChangePolyline();
                outPage.EqMath_H.ChangePloy_one(0);
            }

            //SEQ10界面
            Page_Input_Tongdao_one allInputPage = inputWindow.input_tongdao1;
            input_Data.Add(syn_ch_in.filter_in);
            allInputPage.tongdaoBypass.IsChecked = (syn_ch_in.filter_in.f_CH_bypass.bypass_datas == 1);
            if ((bool)allInputPage.tongdaoBypass.IsChecked)
            {
                allInputPage.canvas1.IsEnabled = false;
            }
            else
            {
                allInputPage.canvas1.IsEnabled = true;
            }
            allInputPage.senddata_flag = 1;
            // With ten bands, filter_in.input, EQ_duan_list, My_EQs and thumbs must each hold at
            // least ten entries.
            for (int i = 0; i < 10; i++)
            {
                allInputPage.eq_math.EQ_duan_list[i].EQduan_Boost = allInputPage.eq_math.dBForY(
                    syn_ch_in.filter_in.input[i].f_boost.boost_datas);
                allInputPage.eq_math.EQ_duan_list[i].EQduan_Hz = allInputPage.eq_math.HzForX(
                    syn_ch_in.filter_in.input[i].f_freq.freq_datas);
                allInputPage.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(syn_ch_in.filter_in.input[i].f_Q.Q_datas, 2);
                allInputPage.eq_math.EQ_duan_list[i].EQduan_type = syn_ch_in.filter_in.input[i].f_Type.type_datas;

                allInputPage.eq_math.My_EQs[i].Boost.Text = syn_ch_in.filter_in.input[i].f_boost.boost_datas.ToString();
                allInputPage.eq_math.My_EQs[i].Fre.Text = ((int)syn_ch_in.filter_in.input[i].f_freq.freq_datas).ToString();
                allInputPage.eq_math.My_EQs[i].Q.Text = syn_ch_in.filter_in.input[i].f_Q.Q_datas.ToString();

                Canvas.SetTop(allInputPage.thumbs[i], allInputPage.eq_math.EQ_duan_list[i].EQduan_Boost - allInputPage.thumbs[i].Height / 2 + allInputPage.eq_math.canvas_ActualHeight / 2);
                Canvas.SetLeft(allInputPage.thumbs[i], allInputPage.eq_math.EQ_duan_list[i].EQduan_Hz - allInputPage.thumbs[i].Width / 2);

            }
            allInputPage.Init_Type();
            allInputPage.senddata_flag = 0;
            allInputPage.eq_math.setPloyLine2(10);
            allInputPage.eq_math.setPloyLine(10);
            allInputPage.eq_math.setPloyLine_one2(0);
            allInputPage.eq_math.ChangePolyline();
            allInputPage.eq_math.ChangePloy_one(0);
        }
    
    }
}
