/*
 * Copies device state reported by the unit into the program's shared model objects (reached
 * through QuanJu) and into the input and output EQ pages. setSync_400_100 takes an already parsed
 * Struct_test.Syncdata_400_100, while setSync_Q12D starts from raw bytes: it drops any body whose
 * length differs from the marshalled size of Syncdata_Q12D, converts the rest, and then maps the
 * same fields plus reverb and load values. Both sync methods walk three channel indices; each pass
 * writes limiter, volume, delay and mute values to a Channels_out, then rebuilds one input EQ page
 * and one output EQ page. setBasc copies per-channel current, voltage and temperature readings,
 * using the static step counter so clip state is only refreshed on some calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.F400_100;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Stateless apart from the static step counter; every member is static and writes straight
    /// into shared objects and page controls, so these methods should run where those WPF controls
    /// may be touched.
    /// </summary>
    class RD_Q12D
    {
        /// <summary>
        /// Fills the shared Charge400_100 model from SB.Input, then, for channels 0 to 2, the
        /// matching Channels_out and the matching pair of input and output EQ pages.
        /// </summary>
        public static void  setSync_400_100(Struct_test.Syncdata_400_100 SB)
        {
            Charge400_100 m = QuanJu.CH400_100s;
            Struct_test.input_data_4_1 input = SB.Input;
            // A raw Standby of 1 gives RunState true; any other value gives false.
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1 ? true : false;

            // vols[0] is the output level and vols[1] to vols[6] go to Volume1 to Volume6, so the
            // array needs at least seven entries or this line and the ones below throw
            // IndexOutOfRangeException.
            m.Volume1 = input.vols[1];
            m.Volume2 = input.vols[2];
            m.Volume3 = input.vols[3];
            m.Volume4 = input.vols[4];
            m.Volume5 = input.vols[5];
            m.Volume6 = input.vols[6];
            m.VolumeOut = input.vols[0];
            // A raw 0 in the mutes array sets the mute flag to true and any non-zero value sets it
            // to false; index 0 again feeds the output. FeedBack_ByPass below follows the same
            // rule, with 0 giving true.
            m.mute1 = input.mutes[1] == 0 ? true : false;
            m.mute2 = input.mutes[2] == 0 ? true : false;
            m.mute3 = input.mutes[3] == 0 ? true : false;
            m.mute4 = input.mutes[4] == 0 ? true : false;
            m.mute5 = input.mutes[5] == 0 ? true : false;
            m.mute6 = input.mutes[6] == 0 ? true : false;
            m.muteOut = input.mutes[0] == 0 ? true : false;
            m.FeedBack = input.feedback;
            m.Reverb_delay1 = input.reverb;
            m.SignalType = input.usb_blue;
            m.FeedBack_ByPass = input.feedback_bypass == 0 ? true : false;
            

            // Indices 0, 1 and 2 each select one output record from SB.Outs, one input filter set
            // and one pair of pages, so SB.Outs needs at least three entries.
            for (int i = 0; i < 3; i++)
            {
                // Clipboard.getCHOutput maps the index to the Channels_out object whose properties
                // take the per-channel values read below.
                Channels_out inout = Clipboard.getCHOutput(i);
                Struct_test.out_data_4_1 outData=SB.Outs[i];
                inout.Peak_Value = outData.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                inout.Peak_endTime = outData.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                inout.Peak_KeepTime = outData.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                inout.Peak_Bypass = outData.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                // peak_max is rounded to one decimal and then cast to float, so 3.46 becomes 3.5f.
                // VolumeOut also keeps one decimal, while DelayOut keeps two, so a delay of 1.234
                // becomes 1.23.
                inout.peak_max = (float)Math.Round(outData.peak_data_out.peak_Limiter_max, 1);
                inout.VolumeOut = (Math.Round(outData.vol_out, 1));
                inout.Polarity = outData.Inverted_data_out.Inverted == 1 ? true : false;
                inout.DelayOut = Math.Round(outData.delay_out.delay, 2);
                inout.muteOut = outData.mute_out.mute == 0 ? true : false;
                inout.RMS_max = (outData.maxV);

                // The switch pairs input filter set xianlu with page 1, huatong1 with page 2 and
                // huatong2 with page 3. The output pages come from the same index.
                Page_Input_Tongdao_5 win;
                Page_Output_Tongdao_one win1;
                Struct_test.filter_data_7 fls;
       
                switch (i)
                {
                    case 0:
                        fls = SB.Input.EQ5_xianlu;
                        win = QuanJu.inputWindow400_100.input_tongdao1;
                        win1 = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        fls = SB.Input.EQ5_huatong1;
                        win = QuanJu.inputWindow400_100.input_tongdao2;
                        win1 = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        fls = SB.Input.EQ5_huatong2;
                        win = QuanJu.inputWindow400_100.input_tongdao3;
                        win1 = QuanJu.outputWindow.out_tongdao3;
                        break;
               
                    default:
                        return;
                }
                

       
                // A raw bypass value of 1 ticks the page's bypass box. The test that follows reads
                // the box back, so the curve styling always matches what the box now shows.
                win.tongdaoBypass.IsChecked = fls.f_CH_bypass.bypass_datas == 1 ? true : false;
                // When bypassed, the curve line and polyline take the bypass colour, canvas1 is
                // disabled so its thumbs cannot be dragged, and CH_bypass_ON is given ALLduan. The
                // else branch restores the active colour, enables the canvas and calls
                // CH_bypass_OFF.
                if (win.tongdaoBypass.IsChecked == true && win.tongdaoBypass.IsChecked == true)
                {

                    win.eq_math.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                    win.eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1")); ;
                    win.canvas1.IsEnabled = false;
                    win.eq_math.CH_bypass_ON(win.eq_math.ALLduan);

                }
                else
                {
                    win.eq_math.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                    win.eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1")); ;
                    win.canvas1.IsEnabled = true;
                    win.eq_math.CH_bypass_OFF(win.eq_math.ALLduan);
                }
                // The output page does the same bypass handling through its H panel and EqMath_H,
                // using the EQ5_out bypass value of the same index and passing 7 to the bypass
                // calls.
                win1.H.tongdaoBypass.IsChecked = SB.Outs[i].EQ5_out.f_CH_bypass.bypass_datas == 1 ? true : false;
                if (win1.H.tongdaoBypass.IsChecked == true && win1.H.tongdaoBypass.IsChecked == true)
                {
                    win1.EqMath_H.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                    win1.EqMath_H.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1")); ;
                    win1.canvas1.IsEnabled = false;
                    win1.EqMath_H.CH_bypass_ON(7);

                }
                else
                {
                    win1.EqMath_H.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                    win1.EqMath_H.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1")); ;
                    win1.canvas1.IsEnabled = true;
                    win1.EqMath_H.CH_bypass_OFF(7);
                }

                // senddata_flag stays at 1 while the bands and Init_Type are written, and returns
                // to 0 only after Init_Type. Any handler that checks the flag therefore sees 1
                // during these programmatic updates.
                win.senddata_flag = 1;
                try
                {
                    // Each band index j reads the same index from fls.filter, EQ_duan_list, My_EQs
                    // and thumbs, so all four must hold at least AUDIO_FEEEQ_DATA_MAX entries.
                    for (int j = 0; j < KBL_Data.AUDIO_FEEEQ_DATA_MAX; j++)
                    {
                        // Bands 0 and 6 keep their existing Boost and vertical thumb position.
                        // Only their frequency, Q, type and text fields are refreshed.
                        if (j != 0 && j != 6)
                        {
                            win.eq_math.EQ_duan_list[j].EQduan_Boost = win.eq_math.dBForY(fls.filter[j].f_boost.boost_datas);
                            // The thumb's top edge is the boost Y minus half the thumb height plus
                            // half the canvas height. For Y = -20, thumb height 10 and canvas
                            // height 200 it is -20 - 5 + 100 = 75.
                            Canvas.SetTop(win.thumbs[j], win.eq_math.EQ_duan_list[j].EQduan_Boost - win.thumbs[j].Height / 2 + win.eq_math.canvas_ActualHeight / 2);
                        }
                        win.eq_math.EQ_duan_list[j].EQduan_Hz = win.eq_math.HzForX(fls.filter[j].f_freq.freq_datas);
                        win.eq_math.EQ_duan_list[j].EQduan_Q = (Math.Round(fls.filter[j].f_Q.Q_datas, 2));
                        win.eq_math.EQ_duan_list[j].EQduan_type = (fls.filter[j].f_Type.type_datas);
                        win.eq_math.My_EQs[j].Boost.Text = fls.filter[j].f_boost.boost_datas.ToString();
                        // The frequency text is cast to int, which truncates, so 1000.7 shows as
                        // "1000". Boost and Q text use the raw values, unlike EQduan_Q, which is
                        // rounded to two decimals.
                        win.eq_math.My_EQs[j].Fre.Text = ((int)fls.filter[j].f_freq.freq_datas).ToString();
                        win.eq_math.My_EQs[j].Q.Text = fls.filter[j].f_Q.Q_datas.ToString();
                        // Centres the thumb on the band's X position, so X = 300 with a 10-wide
                        // thumb gives Left = 295.
                        Canvas.SetLeft(win.thumbs[j], win.eq_math.EQ_duan_list[j].EQduan_Hz - win.thumbs[j].Width / 2);
                    }
                }
                catch (Exception e)
                {
                    // Any exception while filling the input bands shows this message and then ends
                    // the whole process with exit code 0.
                    MainWindow.TipMessage(1, "Data acceptance is abnormal. Please restart the software\r\n" + e.Message);
                    System.Environment.Exit(0);
                }

                // Init_Type runs after every band type is set. The polyline rebuild calls then
                // redraw the combined curve from all bands, and the single-band curve for band 0.
                win.Init_Type();
                win.senddata_flag = 0;
                win.eq_math.setPloyLine2(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win.eq_math.setPloyLine(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win.eq_math.setPloyLine_one2(0);
                win.eq_math.ChangePolyline();
                win.eq_math.ChangePloy_one(0);

                // Fills the output page's bands from SB.Outs[i].EQ5_out.output, using the same
                // skip rule for bands 0 and 6 and the same thumb placement arithmetic as the input
                // page.
                win1.senddata_flag = 1;
                for (int j = 0; j < KBL_Data.AUDIO_FEEEQ_DATA_MAX; j++)
                {
                    if (j != 0 && j != 6)
                    {
                        win1.EqMath_H.EQ_duan_list[j].EQduan_Boost = win1.EqMath_H.dBForY(SB.Outs[i].EQ5_out.output[j].f_boost.boost_datas);
                        Canvas.SetTop(win1.thumbs_H[j], win1.EqMath_H.EQ_duan_list[j].EQduan_Boost - win1.thumbs_H[j].Height / 2 + win1.EqMath_H.canvas_ActualHeight / 2);
                    }
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Hz = win1.EqMath_H.HzForX(SB.Outs[i].EQ5_out.output[j].f_freq.freq_datas);
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Q = (Math.Round(SB.Outs[i].EQ5_out.output[j].f_Q.Q_datas, 2));
                    win1.EqMath_H.EQ_duan_list[j].EQduan_type = (SB.Outs[i].EQ5_out.output[j].f_Type.type_datas);
                    win1.EqMath_H.My_EQs[j].Boost.Text = SB.Outs[i].EQ5_out.output[j].f_boost.boost_datas.ToString();
                    win1.EqMath_H.My_EQs[j].Fre.Text = ((int)SB.Outs[i].EQ5_out.output[j].f_freq.freq_datas).ToString();
                    win1.EqMath_H.My_EQs[j].Q.Text = SB.Outs[i].EQ5_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetLeft(win1.thumbs_H[j], win1.EqMath_H.EQ_duan_list[j].EQduan_Hz - win1.thumbs_H[j].Width / 2);
                }

                // Init_TypeH is called while the flag is still 1, and the output curves are
                // redrawn in the same order as on the input page.
                win1.Init_TypeH();
                win1.senddata_flag = 0;
                win1.EqMath_H.setPloyLine2(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win1.EqMath_H.setPloyLine(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win1.EqMath_H.setPloyLine_one2(0);
                win1.EqMath_H.ChangePolyline();
                win1.EqMath_H.ChangePloy_one(0);
            }
        }
        
        /// <summary>
        /// Writes a blank line, then one console line per filter with the label str followed by
        /// frequency, boost and Q. An empty array prints only the blank line.
        /// </summary>
        public static void ConsolData(Struct_test.filter_data[] fls,string str)
        {
            Console.WriteLine();
            for (int i = 0; i < fls.Length; i++)
            {
                Console.WriteLine(str+" 频率："+fls[i].f_freq.freq_datas + "    bost：" + fls[i].f_boost.boost_datas + "   Q：" + fls[i].f_Q.Q_datas);
            }
        }


        /// <summary>
        /// Call counter for setBasc. It starts at 0, is incremented after each call and is reset
        /// once it reaches 5, so Clip is written on calls 1, 6, 11 and so on, once in every five
        /// calls.
        /// </summary>
        static int step = 0;
        //browad远端基础信息
         public static void setBasc(Struct_test.T_Inf_400_100 SB)
        {
            
            // Indices 0 to 2 select CH_out1 to CH_out3, and each reads the same index from SB.As,
            // SB.Vs and SB.States.
            for (int i = 0; i < 3; i++)
            {
                Channels_out ma;
                switch (i)
                {
                    case 0:
                        ma = QuanJu.CH_out1;
                        break;
                    case 1:
                        ma = QuanJu.CH_out2;
                        break;
                    case 2:
                        ma = QuanJu.CH_out3;
                        break;
                    case 3:
                        ma = QuanJu.CH_out4;
                        break;

                    default:
                        return;
                }
                // Current and voltage are kept to one decimal. Math.Round uses round-half-to-even,
                // so 2.35 can become 2.3 or 2.4 depending on its binary value.
                ma.CHA = Math.Round(SB.As[i].Current_all, 1);
                ma.CHV = Math.Round(SB.Vs[i].Voltage_all, 1);
                // The States entry is copied only when step is 0, so Clip keeps its value between
                // those calls.
                if (step == 0)
                    ma.Clip = SB.States[i];


            }
            // Temperature is rounded to a whole number, so 41.6 becomes 42, and MAX_T receives the
            // same value. PowrState is taken from RD_All.getState rather than from SB.
            QuanJu.Basic1.PowrT = Math.Round(SB.T.temperature_all, 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            // The counter moves on only after all channels and the temperature are written, so the
            // call that sees step 0 is the one that updates Clip.
            step++;
            if (step >=5)
                step = 0;
        }




        /// <summary>
        /// Unpacks a raw sync body and applies it like setSync_400_100. It also sets the scenario
        /// name, rounds the input volumes, and maps the two reverb channels and each output's load
        /// data.
        /// </summary>
        public static void setSync_Q12D(byte[] body)
        {
            // The body is used only when its length equals the marshalled size of Syncdata_Q12D. A
            // shorter, longer or empty body is silently ignored, and the conversion below never
            // runs on a mismatched buffer.
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_Q12D)) != body.Length) return;

            Syncdata_Q12D SB = (Syncdata_Q12D)UDP_tool.BytesToStuct(body, typeof(Syncdata_Q12D));
           
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1 ? true : false;
            // The scene mode name is converted from its byte field by Clipboard.BytestoString
            // before the model is updated.
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);

            Charge400_100 m = QuanJu.CH400_100s;
            SynInput_Q12D input = SB.Input;


            // Unlike setSync_400_100, the input volumes here are rounded to one decimal, so 12.34
            // becomes 12.3. Only vols[0] to vols[5] and mutes[0] to mutes[5] are read, because
            // Volume6 and mute6 come from the reverb arrays below.
            m.Volume1 = Math.Round(input.vols[1], 1);
            m.Volume2 = Math.Round(input.vols[2], 1);
            m.Volume3 = Math.Round(input.vols[3], 1);
            m.Volume4 = Math.Round(input.vols[4], 1);
            m.Volume5 = Math.Round(input.vols[5], 1);
            m.VolumeOut = Math.Round(input.vols[0], 1);
            m.mute1 = input.mutes[1] == 0 ? true : false;
            m.mute2 = input.mutes[2] == 0 ? true : false;
            m.mute3 = input.mutes[3] == 0 ? true : false;
            m.mute4 = input.mutes[4] == 0 ? true : false;
            m.mute5 = input.mutes[5] == 0 ? true : false;
            m.muteOut = input.mutes[0] == 0 ? true : false;
            m.FeedBack = input.feedback;
            m.SignalType = input.usb_blue;
            m.FeedBack_ByPass = input.feedback_bypass == 0 ? true : false;

            // reverb_vols and reverb_mutes each supply two channels, index 0 feeding Volume6 and
            // mute6 and index 1 feeding Volume7 and mute7, with a raw mute of 0 again meaning
            // true.
            m.Volume6 = Math.Round(input.reverb_vols[0],1);
            m.Volume7 = Math.Round(input.reverb_vols[1],1);
            m.mute6 = input.reverb_mutes[0] == 0 ? true : false;
            m.mute7 = input.reverb_mutes[1] == 0 ? true : false;
            // Reverb delays are rounded to whole numbers with round-half-to-even, so 12.5 becomes
            // 12 and 13.5 becomes 14.
            m.Reverb_delay1 = Math.Round(input.reverb_delays[0],0);
            m.Reverb_delay2 = Math.Round(input.reverb_delays[1],0);

            // The per-channel work matches setSync_400_100, except that outputs come from
            // SynOutput_Q12D and also carry load_data.
            for (int i = 0; i < 3; i++)
            {
                Channels_out inout = Clipboard.getCHOutput(i);
                SynOutput_Q12D outData = SB.Outs[i];
                inout.Peak_Value = outData.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                inout.Peak_endTime = outData.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                inout.Peak_KeepTime = outData.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                inout.Peak_Bypass = outData.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                inout.peak_max = (float)Math.Round(outData.peak_data_out.peak_Limiter_max, 1);
                inout.VolumeOut = (Math.Round(outData.vol_out, 1));
                inout.Polarity = outData.Inverted_data_out.Inverted == 1 ? true : false;
                inout.DelayOut = Math.Round(outData.delay_out.delay, 2);
                inout.muteOut = outData.mute_out.mute == 0 ? true : false;
                inout.RMS_max = (outData.maxV);
                inout.LoadData = outData.load_data;


                Page_Input_Tongdao_5 win;
                Page_Output_Tongdao_one win1;
                 Struct_test.filter_data_7  fls;

                // The input filter sets are still Struct_test.filter_data_7 values taken from
                // SB.Input, paired with pages 1 to 3 by index as before.
                switch (i)
                {
                    case 0:
                        fls = SB.Input.EQ5_xianlu;
                        win = QuanJu.inputWindow400_100.input_tongdao1;
                        win1 = QuanJu.outputWindow.out_tongdao1;

                        break;
                    case 1:
                        fls = SB.Input.EQ5_huatong1;
                        win = QuanJu.inputWindow400_100.input_tongdao2;
                        win1 = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        fls = SB.Input.EQ5_huatong2;
                        win = QuanJu.inputWindow400_100.input_tongdao3;
                        win1 = QuanJu.outputWindow.out_tongdao3;
                        break;

                    default:
                        return;
                }



                // The bypass value of 1 ticks the box and the branch below styles the curve from
                // the box's state, the same as in setSync_400_100.
                win.tongdaoBypass.IsChecked = fls.f_CH_bypass.bypass_datas == 1 ? true : false;
                if (win.tongdaoBypass.IsChecked == true && win.tongdaoBypass.IsChecked == true)
                {

                    win.eq_math.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                    win.eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1")); 
                    win.canvas1.IsEnabled = false;
                    win.eq_math.CH_bypass_ON(win.eq_math.ALLduan);

                }
                else
                {
                    win.eq_math.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                    win.eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1")); 
                    win.canvas1.IsEnabled = true;
                    win.eq_math.CH_bypass_OFF(win.eq_math.ALLduan);
                }
                win1.H.tongdaoBypass.IsChecked = SB.Outs[i].EQ5_out.f_CH_bypass.bypass_datas == 1 ? true : false;
                if (win1.H.tongdaoBypass.IsChecked == true && win1.H.tongdaoBypass.IsChecked == true)
                {
                    win1.EqMath_H.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                    win1.EqMath_H.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1")); 
                    win1.canvas1.IsEnabled = false;
                    win1.EqMath_H.CH_bypass_ON(7);

                }
                else
                {
                    win1.EqMath_H.LineColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                    win1.EqMath_H.polyline.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1")); 
                    win1.canvas1.IsEnabled = true;
                    win1.EqMath_H.CH_bypass_OFF(7);
                }

                // The input band fill is wrapped in the same try block, which ends the process
                // when any band assignment throws.
                win.senddata_flag = 1;
                try
                {
                    for (int j = 0; j < KBL_Data.AUDIO_FEEEQ_DATA_MAX; j++)
                    {
                        if (j != 0 && j != 6)
                        {
                            win.eq_math.EQ_duan_list[j].EQduan_Boost = win.eq_math.dBForY(fls.filter[j].f_boost.boost_datas);
                            Canvas.SetTop(win.thumbs[j], win.eq_math.EQ_duan_list[j].EQduan_Boost - win.thumbs[j].Height / 2 + win.eq_math.canvas_ActualHeight / 2);
                        }
                        win.eq_math.EQ_duan_list[j].EQduan_Hz = win.eq_math.HzForX(fls.filter[j].f_freq.freq_datas);
                        win.eq_math.EQ_duan_list[j].EQduan_Q = (Math.Round(fls.filter[j].f_Q.Q_datas, 2));
                        win.eq_math.EQ_duan_list[j].EQduan_type = (fls.filter[j].f_Type.type_datas);
                        win.eq_math.My_EQs[j].Boost.Text = fls.filter[j].f_boost.boost_datas.ToString();
                        win.eq_math.My_EQs[j].Fre.Text = ((int)fls.filter[j].f_freq.freq_datas).ToString();
                        win.eq_math.My_EQs[j].Q.Text = fls.filter[j].f_Q.Q_datas.ToString();
                        Canvas.SetLeft(win.thumbs[j], win.eq_math.EQ_duan_list[j].EQduan_Hz - win.thumbs[j].Width / 2);
                    }
                }
                catch (Exception e)
                {
                    MainWindow.TipMessage(1, "Data acceptance is abnormal. Please restart the software\r\n" + e.Message);
                    System.Environment.Exit(0);
                }

                win.Init_Type();
                win.senddata_flag = 0;
                win.eq_math.setPloyLine2(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win.eq_math.setPloyLine(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win.eq_math.setPloyLine_one2(0);
                win.eq_math.ChangePolyline();
                win.eq_math.ChangePloy_one(0);

                win1.senddata_flag = 1;
                // The output bands are refilled from SB.Outs[i].EQ5_out.output with bands 0 and 6
                // keeping their boost. Init_TypeH and the curve redraws follow while senddata_flag
                // is handled as on the input page.
                for (int j = 0; j < KBL_Data.AUDIO_FEEEQ_DATA_MAX; j++)
                {
                    if (j != 0 && j != 6)
                    {
                        win1.EqMath_H.EQ_duan_list[j].EQduan_Boost = win1.EqMath_H.dBForY(SB.Outs[i].EQ5_out.output[j].f_boost.boost_datas);
                        Canvas.SetTop(win1.thumbs_H[j], win1.EqMath_H.EQ_duan_list[j].EQduan_Boost - win1.thumbs_H[j].Height / 2 + win1.EqMath_H.canvas_ActualHeight / 2);
                    }
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Hz = win1.EqMath_H.HzForX(SB.Outs[i].EQ5_out.output[j].f_freq.freq_datas);
                    win1.EqMath_H.EQ_duan_list[j].EQduan_Q = (Math.Round(SB.Outs[i].EQ5_out.output[j].f_Q.Q_datas, 2));
                    win1.EqMath_H.EQ_duan_list[j].EQduan_type = (SB.Outs[i].EQ5_out.output[j].f_Type.type_datas);
                    win1.EqMath_H.My_EQs[j].Boost.Text = SB.Outs[i].EQ5_out.output[j].f_boost.boost_datas.ToString();
                    win1.EqMath_H.My_EQs[j].Fre.Text = ((int)SB.Outs[i].EQ5_out.output[j].f_freq.freq_datas).ToString();
                    win1.EqMath_H.My_EQs[j].Q.Text = SB.Outs[i].EQ5_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetLeft(win1.thumbs_H[j], win1.EqMath_H.EQ_duan_list[j].EQduan_Hz - win1.thumbs_H[j].Width / 2);
                }



                win1.Init_TypeH();
                win1.senddata_flag = 0;
                win1.EqMath_H.setPloyLine2(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win1.EqMath_H.setPloyLine(KBL_Data.AUDIO_FEEEQ_DATA_MAX);
                win1.EqMath_H.setPloyLine_one2(0);
                win1.EqMath_H.ChangePolyline();
                win1.EqMath_H.ChangePloy_one(0);
            }
        }

    }
}
