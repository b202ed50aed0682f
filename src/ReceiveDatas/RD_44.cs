/*
 * Copies device snapshots into the shared channel objects under QuanJu and into the input and
 * output EQ pages, and handles periodic monitoring packets. setSync takes a Syncdata_44 for four
 * channels and then calls setLinks and setSyn; setSynData_IXRATRA117, setSynData_Fentetro118 and
 * setSynData_GALVEMEX do the same for their own structs and hand the link arrays to
 * RD_44_MIDARA.setLinks. setBasc, setHeart_Inf117 and setHeart_Inf118 write temperature, current
 * and voltage readings and share the static step and maxT fields. maxT is reset at the start of
 * each of those calls, and step cycles through 0 to 4 so that clip states are copied once every
 * five calls. Every method walks channels 0 to 3 and indexes the incoming arrays by those numbers,
 * so each array must hold at least four entries or an IndexOutOfRangeException stops the update
 * partway.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using 上位机控制程序1.Page;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Every member is static, so the shared QuanJu objects, the step counter and maxT hold one
    /// state per process, whichever device variant sends the data.
    /// </summary>
    class RD_44
    {

        /// <summary>
        /// The heartbeat methods increment this counter and wrap it back to 0 at 5. Clip is written
        /// only when it is 0, so calls 1 to 5 see 0, 1, 2, 3, 4, only call 1 copies the clip
        /// states, and call 6 copies them again.
        /// </summary>
        private static int step = 0;
        /// <summary>
        /// Holds the highest rounded channel temperature for the current heartbeat and is set to 0
        /// before the channel loop. Because it starts at 0, a set of all-negative channel
        /// temperatures leaves it at 0, and that 0 then takes part in the MAX_T comparison.
        /// </summary>
        private static double maxT;
        static RD_44()
        {
        }
        /// <summary>
        /// Walks the four channels and writes each one's compressor, output limiter, routing,
        /// output settings and EQ bands into the QuanJu objects and the matching input and output
        /// pages. Link flags and the bridge, standby and lock state are applied only after all four
        /// channels are done.
        /// </summary>
        public static void setSync(Syncdata_44 SB) {
            // Both lists are emptied first so that the Add calls in the loop leave exactly four
            // entries, with list index i holding channel i's filter data.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for (int i = 0; i < 4; i++){
                DEQ_CH CH_D_DEQ=null;
                Channels CH_D_in = null;
                Channels_out CH_D_out = null;
                Page_Input_Tongdao_one tongdao_input = null;
                Page_Output_Tongdao_one tongdao_output = null;
                // Selects the CHn_DEQ, CHn, CH_outn and page objects for channel i+1. The loop
                // bound keeps i between 0 and 3.
                switch (i) {
                    case 0:
                        CH_D_DEQ = QuanJu.CH1_DEQ;
                        CH_D_in = QuanJu.CH1;CH_D_out = QuanJu.CH_out1;
                        tongdao_input = QuanJu.inputWindow.input_tongdao1; tongdao_output = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        CH_D_DEQ = QuanJu.CH2_DEQ;
                        CH_D_in = QuanJu.CH2; CH_D_out = QuanJu.CH_out2;
                        tongdao_input = QuanJu.inputWindow.input_tongdao2; tongdao_output = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        CH_D_DEQ = QuanJu.CH3_DEQ;
                        CH_D_in = QuanJu.CH3; CH_D_out = QuanJu.CH_out3;
                        tongdao_input = QuanJu.inputWindow.input_tongdao3; tongdao_output = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        CH_D_DEQ = QuanJu.CH4_DEQ;
                        CH_D_in = QuanJu.CH4; CH_D_out = QuanJu.CH_out4;
                        tongdao_input = QuanJu.inputWindow.input_tongdao4; tongdao_output = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
               }
               // SB.Syncs must have at least four entries. The same element also supplies the
               // filter blocks that are stored in the shared lists below.
               Syncdata_ch CH_data = SB.Syncs[i];
               QuanJu.input_Data.Add(CH_data.filter_in);
               QuanJu.output_Data.Add(CH_data.filter_out);
               //压限器参数
               CH_D_DEQ.AttackTime = CH_data.Dynamics_Processors_compressor.filter_Attack.filter_Attacks;
               CH_D_DEQ.HoldTime = CH_data.Dynamics_Processors_compressor.filter_hold.filter_hold;
               CH_D_DEQ.ReleaseTime = CH_data.Dynamics_Processors_compressor.filter_Release.filter_Release;
               CH_D_DEQ.Knee = CH_data.Dynamics_Processors_compressor.filter_Knee.filter_Knee;
               // filter_Point holds three values read as X1, Y1 and Y2 at indices 0, 1 and 2.
               // Threshold takes the middle one, which is also used as Y1 in both ratio formulas
               // below.
               CH_D_DEQ.Threshold = CH_data.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
               float value_X1 = CH_data.Dynamics_Processors_compressor.filter_Point.filter_Point[0];
               float value_Y1 = CH_data.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
               float value_Y2 = CH_data.Dynamics_Processors_compressor.filter_Point.filter_Point[2];
               // This check avoids dividing by zero when the first two points coincide. In that
               // case Expander is set to the fixed value 100.
               if (value_Y1 != value_X1)
               {
                   // Expander is (Y1 + 135) / (Y1 − X1), rounded to two decimals. For example, X1
                   // = −95 and Y1 = −55 give 80 / 40 = 2.00.
                   CH_D_DEQ.Expander = Math.Round((value_Y1 + 135) / (value_Y1 - value_X1), 2);
               }
               else
               {
                   CH_D_DEQ.Expander = 100;
               }
               // Y2 is capped at 21 before the slope is taken, so the denominator can never exceed
               // the fixed 21 used in the numerator.
               if (value_Y2 > 21) {
                   value_Y2 = 21;
               }
               // The equality test runs after the cap. Y1 = 21 with a raw Y2 of 30 therefore
               // becomes 21 == 21 and falls to 100 instead of dividing by zero.
               if (value_Y1 != value_Y2)
               {
                   // compressor is (21 − Y1) / (Y2 − Y1), rounded to two decimals. For example, Y1
                   // = −20 and Y2 = 0 give 41 / 20 = 2.05.
                   CH_D_DEQ.compressor = Math.Round((21f - value_Y1) / (value_Y2 - value_Y1), 2);
               }
               else
               {
                   CH_D_DEQ.compressor = 100;
               }
               // Only a raw value of 1 counts as bypass. Every other value, including garbage,
               // reads as false.
               CH_D_DEQ.isByPass = CH_data.Dynamics_Processors_compressor.filter_bypass.bypass_datas == 1 ? true:false;
               //输出压限器
               CH_D_out.RMS_Value = CH_data.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
               CH_D_out.RMS_endTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
               // Like the peak values below, the RMS threshold, release and attack are copied
               // without rounding or clamping in this method.
               CH_D_out.RMS_StartTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
               CH_D_out.RMS_Bypass = CH_data.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
               // The raw value is inverted here: 0 sets RMS_Auto to true and any other value sets
               // it to false.
               CH_D_out.RMS_Auto = CH_data.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
               // The maximum is rounded to one decimal and copied as is. The other sync methods
               // accept it only when it is above 10 and then clamp the threshold to it.
               CH_D_out.RMS_max = (float)Math.Round(CH_data.RMS_Limiter_out.RMS_Limiter_max, 1);
               CH_D_out.Peak_Value = CH_data.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
               CH_D_out.Peak_endTime = CH_data.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
               CH_D_out.Peak_KeepTime = CH_data.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
               CH_D_out.Peak_Bypass = CH_data.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
               CH_D_out.peak_max = (float)Math.Round(CH_data.peak_data_out.peak_Limiter_max, 1);
               //路由器
               CH_D_in.SignalType = CH_data.Source.Source;
               // The source and routing values go into SignalType and SignalInput unchanged, with
               // no range check.
               CH_D_in.SignalInput = CH_data.signal_routing.Routing;
               // Delay is rounded to two decimals and volume to one. For example, 12.345 becomes
               // 12.34 under Math.Round's default round-half-to-even, subject to the binary value
               // actually stored.
               CH_D_in.DelayInput = Math.Round(CH_data.delay_in.delay,2);
               CH_D_in.VolumeInput = Math.Round(CH_data.vol_in.vol,1);
               // The raw value is inverted: 0 sets muteInput to true. The EQ bypass flags below
               // use the opposite convention, where 1 means true.
               CH_D_in.muteInput = CH_data.mute_in.mute==0 ? true:false;
               CH_D_in.fir_Bypass = CH_data.fir_bypass.fir_bypass == 1 ? true : false;
               // EQ_HP_Fre takes the frequency of input band 0, so band 0 carries the high-pass
               // frequency shown for the channel.
               CH_D_in.EQ_HP_Fre = CH_data.filter_in.input[0].f_freq.freq_datas;
               //反相器
               CH_D_out.Polarity = CH_data.Inverted_data_out.Inverted == 1? true:false;
               // gain is cast to double before rounding to one decimal, because the Math.Round
               // overload with digits takes a double.
               CH_D_out.GainOut = Math.Round((double)CH_data.gain_out.gain, 1);
               CH_D_out.DelayOut = Math.Round(CH_data.delay_out.delay, 2);
               CH_D_out.muteOut = CH_data.mute_out.mute == 0 ? true : false;
               // CPCR is copied raw from the dzdy block.
               CH_D_out.CPCR = CH_data.dzdy.CPCR;
               //EQ值
               #region 输入EQ值
               tongdao_input.tongdaoBypass.IsChecked = CH_data.filter_in.f_CH_bypass.bypass_datas == 1;
               // IsChecked is a nullable bool, so the code compares it with true explicitly. A
               // null state would leave the canvas enabled.
               if (tongdao_input.tongdaoBypass.IsChecked == true)
               {
                   tongdao_input.canvas1.IsEnabled = false;
               }
               else
               {
                   tongdao_input.canvas1.IsEnabled = true;
               }
               // For output pages the checkbox sits on the H sub-object, but the canvas that gets
               // disabled is the page's own canvas1.
               tongdao_output.H.tongdaoBypass.IsChecked = CH_data.filter_out.f_CH_bypass.bypass_datas == 1;
               if (tongdao_output.H.tongdaoBypass.IsChecked == true)
               {
                   tongdao_output.canvas1.IsEnabled = false;
               }
               else
               {
                   tongdao_output.canvas1.IsEnabled = true;
               }
               // senddata_flag is held at 1 while the band values, text boxes and thumb positions
               // are rewritten, and it returns to 0 after Init_Type, before the curves are
               // redrawn.
               tongdao_input.senddata_flag = 1;
               // Ten input bands are read, so filter_in.input, EQ_duan_list, My_EQs and thumbs
               // must each hold at least ten entries.
               for (int j = 0; j < 10; j++)
               {
                   // dBForY and HzForX turn the device boost and frequency into canvas
                   // coordinates. These are the values the thumb placement below uses as Y and X.
                   tongdao_input.eq_math.EQ_duan_list[j].EQduan_Boost = tongdao_input.eq_math.dBForY(CH_data.filter_in.input[j].f_boost.boost_datas);
                   tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz = tongdao_input.eq_math.HzForX(CH_data.filter_in.input[j].f_freq.freq_datas);
                   tongdao_input.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(CH_data.filter_in.input[j].f_Q.Q_datas, 2);
                   tongdao_input.eq_math.EQ_duan_list[j].EQduan_type = CH_data.filter_in.input[j].f_Type.type_datas;
                   tongdao_input.eq_math.My_EQs[j].Boost.Text = CH_data.filter_in.input[j].f_boost.boost_datas.ToString();
                   // The frequency text box shows the integer part only, because the cast
                   // truncates. For example, 999.9 becomes "999".
                   tongdao_input.eq_math.My_EQs[j].Fre.Text = ((int)CH_data.filter_in.input[j].f_freq.freq_datas).ToString();
                   tongdao_input.eq_math.My_EQs[j].Q.Text = CH_data.filter_in.input[j].f_Q.Q_datas.ToString();
                   // The thumb's top edge is Y minus half the thumb height plus half the canvas
                   // height, so Y is measured from the canvas's vertical middle. With a canvas 300
                   // high, a thumb 20 high and Y = −40, Top is −40 − 10 + 150 = 100.
                   System.Windows.Controls.Canvas.SetTop(tongdao_input.thumbs[j], tongdao_input.eq_math.EQ_duan_list[j].EQduan_Boost - tongdao_input.thumbs[j].Height / 2 + tongdao_input.eq_math.canvas_ActualHeight / 2);
                   // Subtracting half the width centres the thumb horizontally on the band's X
                   // coordinate.
                   System.Windows.Controls.Canvas.SetLeft(tongdao_input.thumbs[j], tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz - tongdao_input.thumbs[j].Width / 2);
               }
               // Here Init_Type runs after types and positions have all been written in one pass.
               // The other sync methods set the types first, call Init_Type, and only then write
               // the positions.
               tongdao_input.Init_Type();
               tongdao_input.senddata_flag = 0;
               // The curve is rebuilt from the stored band values with a band count of 10, and
               // band 0 is then redrawn separately through the one-band calls.
               tongdao_input.eq_math.setPloyLine2(10);
               tongdao_input.eq_math.setPloyLine_one2(0);
               tongdao_input.eq_math.ChangePolyline();
               tongdao_input.eq_math.ChangePloy_one(0);
               #endregion
               #region 输出EQ值
               // Output bands follow the same flag, update and redraw sequence as the input bands,
               // on the EqMath_H object and the thumbs_H array.
               tongdao_output.senddata_flag = 1;
               // This variant reads seven output bands from filter_out.output. The other sync
               // methods read ten from filter_out.input.
               for (int j = 0; j < 7; j++)
               {
                   tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Boost = tongdao_output.EqMath_H.dBForY(CH_data.filter_out.output[j].f_boost.boost_datas);
                   tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz = tongdao_output.EqMath_H.HzForX(CH_data.filter_out.output[j].f_freq.freq_datas);
                   tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(CH_data.filter_out.output[j].f_Q.Q_datas, 2);
                   tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_type = CH_data.filter_out.output[j].f_Type.type_datas;
                   tongdao_output.EqMath_H.My_EQs[j].Boost.Text = CH_data.filter_out.output[j].f_boost.boost_datas.ToString();
                   tongdao_output.EqMath_H.My_EQs[j].Fre.Text = ((int)CH_data.filter_out.output[j].f_freq.freq_datas).ToString();
                   tongdao_output.EqMath_H.My_EQs[j].Q.Text = CH_data.filter_out.output[j].f_Q.Q_datas.ToString();
                   System.Windows.Controls.Canvas.SetTop(tongdao_output.thumbs_H[j], tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Boost - tongdao_output.thumbs_H[j].Height / 2 + tongdao_output.EqMath_H.canvas_ActualHeight / 2);
                   System.Windows.Controls.Canvas.SetLeft(tongdao_output.thumbs_H[j], tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz - tongdao_output.thumbs_H[j].Width / 2);
               }
               tongdao_output.Init_TypeH();
               tongdao_output.senddata_flag = 0;
               
               // The band count passed here is 7, which matches the loop above.
               tongdao_output.EqMath_H.setPloyLine2(7);
               tongdao_output.EqMath_H.setPloyLine_one2(0);
               tongdao_output.EqMath_H.ChangePolyline();
               tongdao_output.EqMath_H.ChangePloy_one(0);
               #endregion
           }
           // Runs once after all four channels. setLinks must see the final link arrays, and
           // setSyn writes bridge and device-wide state that is not per channel.
           setLinks(SB);
           setSyn(SB);
        }

        /// <summary>
        /// Handles a monitoring packet already decoded into T_V_I_C_F_information_44. It writes
        /// each output channel's temperature, current, voltage and, every fifth call, clip state,
        /// then derives the device-wide temperature and state and reports that state.
        /// </summary>
        public static void setBasc(T_V_I_C_F_information_44 SB) {
            // This reset makes maxT describe this packet only. Without it, a past peak would
            // persist into MAX_T.
            maxT = 0;
            for (int i = 0; i < 4; i++) {
                Channels_out CH_out = null;
                switch(i){
                case 0:
                        CH_out = QuanJu.CH_out1;
                        break;
                    case 1:
                       CH_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        CH_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        CH_out = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }

                // Temperature is rounded to whole degrees, and current and voltage to one decimal,
                // with half-to-even rounding. For example, 44.5 becomes 44 and 45.5 becomes 46.
                CH_out.CHT = Math.Round(SB.Ts[i].temperature_all, 0);
                CH_out.CHA = Math.Round(SB.As[i].Current_all, 1);
                double volt = Math.Round(SB.Vs[i].Voltage_all, 1);
                CH_out.CHV = volt;
                // Clip is refreshed only on the first of every five calls, so between refreshes it
                // keeps the value last written.
                if (step == 0)
                {
                    CH_out.Clip = SB.States[i];
                }
                // maxT is compared against the already rounded CHT, so it carries whole-number
                // values.
                if (CH_out.CHT > maxT){
                    maxT = CH_out.CHT;
                }
            }
            // The last entry of SB.Ts becomes PowrT. With more than four entries, this is one
            // beyond the channel readings.
            QuanJu.Basic1.PowrT = Math.Round(SB.Ts[SB.Ts.Length - 1].temperature_all, 0);
            // MAX_T is the larger of PowrT and the channel peak. For example, channels at 45, 52,
            // 48 and 50 with a last Ts entry of 60.4 give PowrT 60 and MAX_T 60.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            // getState runs after every temperature for this packet has been stored. Its value is
            // then cast to int and passed with UDP.ClientIP to Fendadex_monitor.
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Fendadex_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);
            // step advances after the report, so the clip decision for the next call uses the
            // incremented value. After 4 it wraps to 0.
            step++;
            if (step >= 5)
            {
                step = 0;
            }
        }

        /// <summary>
        /// Writes the bridge, run and rotary-lock state from a Syncdata_44. Only the first two
        /// bridge entries are read, and they go to output channels 1 and 3.
        /// </summary>
        public static void setSyn(Syncdata_44 SB)
        {
            // YN is cleared on CH_out1 and CH_out3 before their bridgeOut values are written and
            // set back to true afterwards. This brackets the bridge update, and YN ends true
            // whatever value it held on entry.
            QuanJu.CH_out1.YN = false;//极性同步
            QuanJu.CH_out3.YN = false;
            // A raw bridge value of 0 sets bridgeOut to true, and any other value sets it to
            // false.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;
            // Standby == 1 sets RunState to true. The 118 and GALVEMEX variants store the raw
            // number in RunNum instead.
            QuanJu.Basic1.RunState = SB.Standbys.Standby==1?true:false;
            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1 ? true : false;
            QuanJu.CH_out1.YN = true;
            QuanJu.CH_out3.YN = true;
        }
        /// <summary>
        /// Turns eight link group codes for inputs and outputs into per-channel flags in
        /// QuanJu.LinkArray. It only ever sets flags to true, so a flag already true stays true
        /// even if the new codes no longer include that channel.
        /// </summary>
        public static void setLinks(Syncdata_44 SB)
        {
            // Both arrays must hold at least eight entries, because the loop reads indices 0 to 7.
            int[] input_sb = SB.link_input;
            int[] out_sb = SB.link_output;
            // isSendLinks is called with false before any flag changes and with true after the
            // loop. Every LinkArray write here happens between those two calls.
            LinkFunction.isSendLinks(false);
            for (int i=0;i<8;i++) {
                // getLinkTD turns one group code into a list of channel numbers, which then index
                // LinkArray directly. Each number must be a valid LinkArray index.
                int[] input_chs = LinkFunction.getLinkTD(input_sb[i]);
                int[] output_chs = LinkFunction.getLinkTD(out_sb[i]);
                // Group index to flag pairs: 0 sets input_value and out_OEQ, 1 input_Gain and
                // out_Gain, 2 input_mute and out_Delay, 3 input_Delay and out_Polarity, 4
                // input_Vol and out_RMS, 5 input_EQ and out_Peak, 6 input_DEQ and out_CPCR, 7
                // input_FIR and out_mute. The input and output flag in a pair are not always the
                // same setting.
                switch (i) {
                    case 0:
                        foreach(var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_value = true;
                        }

                        foreach(var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_OEQ = true;
                        }
                        break;
                    case 1:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_Gain = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_Gain = true;
                        }
                            break;
                    case 2:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_mute = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_Delay = true;
                        }
                        break;
                    case 3:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_Delay = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_Polarity = true;
                        }
                        break;
                    case 4:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_Vol = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_RMS = true;
                        }
                        break;
                    case 5:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_EQ = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_Peak = true;
                        }
                        break;
                    case 6:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_DEQ = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_CPCR = true;
                        }
                        break;
                    case 7:
                        foreach (var channel in input_chs)
                        {
                            QuanJu.LinkArray[channel].input_FIR = true;
                        }
                        foreach (var channel in output_chs)
                        {
                            QuanJu.LinkArray[channel].out_mute = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            LinkFunction.isSendLinks(true);
        }

        #region ixratra117
        /// <summary>
        /// Applies a SynData_Ixratra117 snapshot. It differs from setSync in several ways: output
        /// pages come from outputWindow10 with ten bands, limiter maxima are accepted only above
        /// 10, channel and output names are decoded, and input mutes and analog types come from
        /// device-level arrays after the loop.
        /// </summary>
        public static void setSynData_IXRATRA117(SynData_Ixratra117 SDP) {

            QuanJu.input_Data.Clear();
            // This variant fills output10_Data rather than output_Data. input_Data is shared with
            // setSync and is cleared the same way.
            QuanJu.output10_Data.Clear();
            for (int i = 0; i < 4; i++)
            {
                Channels CH_D_in = null;
                Channels_out CH_D_out = null;
                Page_Input_Tongdao_one tongdao_input = null;
                Page_Output_Tongdao_one_10 tongdao_output = null;
                switch (i){
                    case 0:
                        CH_D_in = QuanJu.CH1; CH_D_out = QuanJu.CH_out1;
                        tongdao_input = QuanJu.inputWindow.input_tongdao1; tongdao_output = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        CH_D_in = QuanJu.CH2; CH_D_out = QuanJu.CH_out2;
                        tongdao_input = QuanJu.inputWindow.input_tongdao2; tongdao_output = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        CH_D_in = QuanJu.CH3; CH_D_out = QuanJu.CH_out3;
                        tongdao_input = QuanJu.inputWindow.input_tongdao3; tongdao_output = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        CH_D_in = QuanJu.CH4; CH_D_out = QuanJu.CH_out4;
                        tongdao_input = QuanJu.inputWindow.input_tongdao4; tongdao_output = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return;
                }
                Synch_Ixratra117 CH_data = SDP.Syncs[i];
                QuanJu.input_Data.Add(CH_data.filter_in);
                QuanJu.output10_Data.Add(CH_data.filter_out);

                //输出压限器
                CH_D_out.RMS_Value = CH_data.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_D_out.RMS_endTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_D_out.RMS_StartTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_D_out.RMS_Bypass = CH_data.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                CH_D_out.RMS_Auto = CH_data.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                // A rounded maximum of 10 or below is ignored, and RMS_max keeps its previous
                // value. The threshold is then clamped to whichever maximum is current. For
                // example, with RMS_max at 80, an incoming 5 is ignored, and a threshold of 90
                // becomes 80.
                float rms_max = (float)Math.Round(CH_data.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    CH_D_out.RMS_max = rms_max;
                }
                if (CH_D_out.RMS_Value > CH_D_out.RMS_max)
                {
                    CH_D_out.RMS_Value = CH_D_out.RMS_max;
                }
                CH_D_out.Peak_Value = CH_data.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_D_out.Peak_endTime = CH_data.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_D_out.Peak_KeepTime = CH_data.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                CH_D_out.Peak_Bypass = CH_data.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                float peak_max = (float)Math.Round(CH_data.peak_data_out.peak_Limiter_max, 1);
                // The peak limiter uses the same rule: the maximum is accepted only above 10, and
                // the peak threshold is then clamped to it.
                if (peak_max > 10)
                {
                    CH_D_out.peak_max = peak_max;
                }
                if (CH_D_out.Peak_Value > CH_D_out.peak_max)
                {
                    CH_D_out.Peak_Value = CH_D_out.peak_max;
                }
                //路由器
                CH_D_in.SignalType = CH_data.Source;
                CH_D_in.VolumeInput = Math.Round(CH_data.vol_In,1);
                CH_D_in.DelayInput = Math.Round(CH_data.delay_in,2);
                // Each of the three matching blocks supplies a delay rounded to two decimals and a
                // gain rounded to one.
                CH_D_in.Delay_Ana = Math.Round(CH_data.Ana_gain_matching.delay_matching.delay, 2);
                CH_D_in.Gain_Ana = Math.Round(CH_data.Ana_gain_matching.vol_matching.vol, 1);
                CH_D_in.Delay_Dig = Math.Round(CH_data.Dante_gain_matching.delay_matching.delay, 2);
                CH_D_in.Gain_Dig = Math.Round(CH_data.Dante_gain_matching.vol_matching.vol, 1);
                CH_D_in.Delay_AES = Math.Round(CH_data.AES_gain_matching.delay_matching.delay, 2);
                CH_D_in.Gain_AES = Math.Round(CH_data.AES_gain_matching.vol_matching.vol, 1);
                CH_D_in.fir_Bypass = CH_data.fir_bypass == 1 ? true : false;
                CH_D_in.EQ_HP_Fre = CH_data.filter_in.input[0].f_freq.freq_datas;
                //channel_sound_Muting_mix 声音素材矩阵
                CH_D_in.sound_Mix.Mute_Mix1 = CH_data.routing_mixing.matrixs[0].mute_matrix.mute==1;
                CH_D_in.sound_Mix.Mute_Mix2 = CH_data.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix3 = CH_data.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix4 = CH_data.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Vol_Mix1 = Math.Round(CH_data.routing_mixing.matrixs[0].vol_matrix.vol,1);
                CH_D_in.sound_Mix.Vol_Mix2 = Math.Round(CH_data.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                CH_D_in.sound_Mix.Vol_Mix3 = Math.Round(CH_data.routing_mixing.matrixs[2].vol_matrix.vol,1);
                CH_D_in.sound_Mix.Vol_Mix4 = Math.Round(CH_data.routing_mixing.matrixs[3].vol_matrix.vol,1);
                // The name byte arrays are decoded with Clipboard.BytestoString and stored under
                // channel index i for both the source and the output name.
                QuanJu.SourceNames.setSourceName(i,Clipboard.BytestoString(CH_data.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(CH_data.speaker_name));//输出名字
                //反相器
                CH_D_out.VolumeOut = Math.Round(CH_data.vol_out,1);
                CH_D_out.Polarity = CH_data.Inverted_data_out == 1 ? true : false;
                CH_D_out.DelayOut = Math.Round(CH_data.delay_out,2);
                CH_D_out.muteOut = CH_data.mute_out == 0 ? true : false;
                CH_D_out.CPCR = CH_data.dzdy;
                // NoiseSwitch is true when the raw value is 0. LoadData is rounded to one decimal.
                CH_D_out.NoiseSwitch = CH_data.Noise_out == 0 ? true : false;
                CH_D_out.LoadData = Math.Round(CH_data.load_data,1);
                #region 输入EQ值
                tongdao_input.tongdaoBypass.IsChecked = CH_data.filter_in.f_CH_bypass.bypass_datas == 1;
                if (tongdao_input.tongdaoBypass.IsChecked == true)
                {
                    tongdao_input.canvas1.IsEnabled = false;
                }
                else
                {
                    tongdao_input.canvas1.IsEnabled = true;
                }
                tongdao_input.senddata_flag = 1;
                // Band types are written for all ten bands and Init_Type is called before any
                // boost, frequency or position is set. Here the types are in place before the
                // thumbs move.
                for (int j = 0; j < 10; j++)
                {
                    tongdao_input.eq_math.EQ_duan_list[j].EQduan_type = CH_data.filter_in.input[j].f_Type.type_datas;
                }
                tongdao_input.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    tongdao_input.eq_math.EQ_duan_list[j].EQduan_Boost = tongdao_input.eq_math.dBForY(CH_data.filter_in.input[j].f_boost.boost_datas);
                    // A stored frequency of 0 is placed at the 20 position instead. The text box
                    // below still shows the raw 0, because it reads the device value, not the
                    // substituted one.
                    if (CH_data.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz = tongdao_input.eq_math.HzForX(20);
                    }
                    else
                    {
                        tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz = tongdao_input.eq_math.HzForX(CH_data.filter_in.input[j].f_freq.freq_datas);
                    }
                    tongdao_input.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(CH_data.filter_in.input[j].f_Q.Q_datas, 2);
                    tongdao_input.eq_math.My_EQs[j].Boost.Text = CH_data.filter_in.input[j].f_boost.boost_datas.ToString();
                    tongdao_input.eq_math.My_EQs[j].Fre.Text = ((int)CH_data.filter_in.input[j].f_freq.freq_datas).ToString();
                    tongdao_input.eq_math.My_EQs[j].Q.Text = CH_data.filter_in.input[j].f_Q.Q_datas.ToString();
                    System.Windows.Controls.Canvas.SetTop(tongdao_input.thumbs[j], tongdao_input.eq_math.EQ_duan_list[j].EQduan_Boost - tongdao_input.thumbs[j].Height / 2 + tongdao_input.eq_math.canvas_ActualHeight / 2);
                    System.Windows.Controls.Canvas.SetLeft(tongdao_input.thumbs[j], tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz - tongdao_input.thumbs[j].Width / 2);
                }
                tongdao_input.senddata_flag = 0;

                // Compared with setSync, this variant also calls setPloyLine(10) between the
                // setPloyLine2 and one-band calls.
                tongdao_input.eq_math.setPloyLine2(10);
                tongdao_input.eq_math.setPloyLine(10);
                tongdao_input.eq_math.setPloyLine_one2(0);
                tongdao_input.eq_math.ChangePolyline();
                tongdao_input.eq_math.ChangePloy_one(0);
                #endregion
                #region 输出EQ值
                // Output page bypass follows the same rule as the input page: the H checkbox
                // follows raw value 1 and disables the page's canvas1.
                tongdao_output.H.tongdaoBypass.IsChecked = CH_data.filter_out.f_CH_bypass.bypass_datas == 1;
                if (tongdao_output.H.tongdaoBypass.IsChecked == true)
                {
                    tongdao_output.canvas1.IsEnabled = false;
                }
                else
                {
                    tongdao_output.canvas1.IsEnabled = true;
                }
                tongdao_output.senddata_flag = 1;
                // The output bands are read from the field named input inside filter_out, ten of
                // them, unlike the seven read from output in setSync.
                for (int j = 0; j < 10; j++)
                {
                    tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_type = CH_data.filter_out.input[j].f_Type.type_datas;
                }
                tongdao_output.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Boost = tongdao_output.EqMath_H.dBForY(CH_data.filter_out.input[j].f_boost.boost_datas);
                    if (CH_data.filter_out.input[j].f_freq.freq_datas == 0)
                    {
                        tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz = tongdao_output.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz = tongdao_output.EqMath_H.HzForX(CH_data.filter_out.input[j].f_freq.freq_datas);
                    }
                    tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(CH_data.filter_out.input[j].f_Q.Q_datas, 2);

                    tongdao_output.EqMath_H.My_EQs[j].Boost.Text = CH_data.filter_out.input[j].f_boost.boost_datas.ToString();
                    tongdao_output.EqMath_H.My_EQs[j].Fre.Text = ((int)CH_data.filter_out.input[j].f_freq.freq_datas).ToString();
                    tongdao_output.EqMath_H.My_EQs[j].Q.Text = CH_data.filter_out.input[j].f_Q.Q_datas.ToString();
                    System.Windows.Controls.Canvas.SetTop(tongdao_output.thumbs_H[j], tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Boost - tongdao_output.thumbs_H[j].Height / 2 + tongdao_output.EqMath_H.canvas_ActualHeight / 2);
                    System.Windows.Controls.Canvas.SetLeft(tongdao_output.thumbs_H[j], tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz - tongdao_output.thumbs_H[j].Width / 2);
                }
                tongdao_output.senddata_flag = 0;
                tongdao_output.EqMath_H.setPloyLine2(10);
                tongdao_output.EqMath_H.setPloyLine(10);
                tongdao_output.EqMath_H.setPloyLine_one2(0);
                tongdao_output.EqMath_H.ChangePolyline();
                tongdao_output.EqMath_H.ChangePloy_one(0);
                #endregion
            }
            // The raw link arrays are passed to RD_44_MIDARA.setLinks after the channel loop, so
            // the link update sees the channel values already written.
            RD_44_MIDARA.setLinks(SDP.link_input, SDP.link_output);
            // Bridges 0 and 1 map to outputs 1 and 3 as in setSyn. Unlike setSyn, no YN toggling
            // happens around them here.
            QuanJu.CH_out1.bridgeOut = SDP.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDP.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SDP.Standbys.Standby == 1 ? true : false;
            QuanJu.Basic1.RotaryLock = SDP.encoder_to_lock.Rotary_lock == 1 ? true : false;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDP.Scene_mode_name);

            // Input mute and analog type come from device-level arrays indexed by channel and go
            // through Clipboard.getCHInput(i), not through the CH_D_in references used in the
            // loop.
            for (int i=0;i<4;i++) {
                Clipboard.getCHInput(i).muteInput = SDP.Mutes_in[i] == 0 ? true : false;
                Clipboard.getCHInput(i).AnalogType = SDP.AnalogMatrix[i];
            }
            // This runs last, after every source and output name for this snapshot has been set.
            FileTools.FalseSpeaker.SaveDeviceFNames();

        }
        #endregion

        #region Fentetro118
        /// <summary>
        /// Applies a SynData_Fentetro118 snapshot. It follows the IXRATRA117 path but also sets
        /// link flags before the channels, loads per-channel DEQ data, remaps one source value in
        /// line mode 6, stores the raw standby number, and copies source priority settings for each
        /// input.
        /// </summary>
        public static void setSynData_Fentetro118(SynData_Fentetro118 SDT) {

            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();
            // Here the link flags are applied before any channel value is written, the reverse of
            // the order in setSynData_IXRATRA117.
            RD_44_MIDARA.setLinks(SDT.link_input, SDT.link_output);
            for (int i = 0; i < 4; i++)
            {
                Channels CH_D_in = null;
                Channels_out CH_D_out = null;
                Page_Input_Tongdao_one tongdao_input = null;
                Page_Output_Tongdao_one_10 tongdao_output = null;
                switch (i)
                {
                    case 0:
                        CH_D_in = QuanJu.CH1; CH_D_out = QuanJu.CH_out1;
                        tongdao_input = QuanJu.inputWindow.input_tongdao1; tongdao_output = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        CH_D_in = QuanJu.CH2; CH_D_out = QuanJu.CH_out2;
                        tongdao_input = QuanJu.inputWindow.input_tongdao2; tongdao_output = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        CH_D_in = QuanJu.CH3; CH_D_out = QuanJu.CH_out3;
                        tongdao_input = QuanJu.inputWindow.input_tongdao3; tongdao_output = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        CH_D_in = QuanJu.CH4; CH_D_out = QuanJu.CH_out4;
                        tongdao_input = QuanJu.inputWindow.input_tongdao4; tongdao_output = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return;
                }
                
                Synch_Fentetro118 CH_data = SDT.Syncs[i];
                QuanJu.input_Data.Add(CH_data.filter_in);
                QuanJu.output10_Data.Add(CH_data.filter_out);
                // DEQ data is handed to RD_All.setDEQ with the channel index, and that method
                // takes the place of the inline compressor block in setSync.
                RD_All.setDEQ(CH_data.deqData, i);
                //输出压限器
                CH_D_out.RMS_Value = CH_data.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_D_out.RMS_endTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_D_out.RMS_StartTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_D_out.RMS_Bypass = CH_data.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                CH_D_out.RMS_Auto = CH_data.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                float rms_max = (float)Math.Round(CH_data.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    CH_D_out.RMS_max = rms_max;
                }
                if (CH_D_out.RMS_Value > CH_D_out.RMS_max)
                {
                    CH_D_out.RMS_Value = CH_D_out.RMS_max;
                }
                CH_D_out.Peak_Value = CH_data.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_D_out.Peak_endTime = CH_data.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_D_out.Peak_KeepTime = CH_data.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                CH_D_out.Peak_Bypass = CH_data.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                float peak_max = (float)Math.Round(CH_data.peak_data_out.peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    CH_D_out.peak_max = peak_max;
                }
                if (CH_D_out.Peak_Value > CH_D_out.peak_max)
                {
                    CH_D_out.Peak_Value = CH_D_out.peak_max;
                }

                //路由器
                if (QuanJu.Basic1.LineMode == 6 && CH_data.Source == 1)//七组专用
                {
                    CH_D_in.SignalType = 2;
                }
                else
                {
                    CH_D_in.SignalType = CH_data.Source;
                }
                CH_D_in.VolumeInput = Math.Round(CH_data.vol_In, 1);
                CH_D_in.DelayInput = Math.Round(CH_data.delay_in, 2);
                CH_D_in.Delay_Ana = Math.Round(CH_data.Ana_gain_matching.delay_matching.delay, 2);
                CH_D_in.Gain_Ana = Math.Round(CH_data.Ana_gain_matching.vol_matching.vol, 1);
                CH_D_in.Delay_Dig = Math.Round(CH_data.Dante_gain_matching.delay_matching.delay, 2);
                CH_D_in.Gain_Dig = Math.Round(CH_data.Dante_gain_matching.vol_matching.vol, 1);
                CH_D_in.Delay_AES = Math.Round(CH_data.AES_gain_matching.delay_matching.delay, 2);
                CH_D_in.Gain_AES = Math.Round(CH_data.AES_gain_matching.vol_matching.vol, 1);
                
                CH_D_in.fir_Bypass = CH_data.fir_bypass == 1 ? true : false;
                CH_D_in.EQ_HP_Fre = CH_data.filter_in.input[0].f_freq.freq_datas;
                //channel_sound_Muting_mix 声音素材矩阵
                CH_D_in.sound_Mix.Mute_Mix1 = CH_data.routing_mixing.matrixs[0].mute_matrix.mute==1;
                CH_D_in.sound_Mix.Mute_Mix2 = CH_data.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix3 = CH_data.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix4 = CH_data.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Vol_Mix1 = Math.Round(CH_data.routing_mixing.matrixs[0].vol_matrix.vol,1);
                CH_D_in.sound_Mix.Vol_Mix2 = Math.Round(CH_data.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                CH_D_in.sound_Mix.Vol_Mix3 = Math.Round(CH_data.routing_mixing.matrixs[2].vol_matrix.vol,1);
                CH_D_in.sound_Mix.Vol_Mix4 = Math.Round(CH_data.routing_mixing.matrixs[3].vol_matrix.vol,1);
                QuanJu.SourceNames.setSourceName(i,Clipboard.BytestoString(CH_data.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(CH_data.speaker_name));//输出名字
                //反相器
                CH_D_out.VolumeOut = Math.Round(CH_data.vol_out,1);
                CH_D_out.Polarity = CH_data.Inverted_data_out == 1 ? true : false;
                CH_D_out.DelayOut = Math.Round(CH_data.delay_out,2);
                CH_D_out.muteOut = CH_data.mute_out == 0 ? true : false;
                CH_D_out.CPCR = CH_data.dzdy;
                CH_D_out.NoiseSwitch = CH_data.Noise_out == 0 ? true : false;
                CH_D_out.LoadData = Math.Round(CH_data.load_data,1);
                #region 输入EQ值
                tongdao_input.tongdaoBypass.IsChecked = CH_data.filter_in.f_CH_bypass.bypass_datas == 1;
                if (tongdao_input.tongdaoBypass.IsChecked == true)
                {
                    tongdao_input.canvas1.IsEnabled = false;
                }
                else
                {
                    tongdao_input.canvas1.IsEnabled = true;
                }
                tongdao_input.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    tongdao_input.eq_math.EQ_duan_list[j].EQduan_type = CH_data.filter_in.input[j].f_Type.type_datas;
                }
                tongdao_input.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    tongdao_input.eq_math.EQ_duan_list[j].EQduan_Boost = tongdao_input.eq_math.dBForY(CH_data.filter_in.input[j].f_boost.boost_datas);
                    if (CH_data.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz = tongdao_input.eq_math.HzForX(20);
                    }
                    else
                    {
                        tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz = tongdao_input.eq_math.HzForX(CH_data.filter_in.input[j].f_freq.freq_datas);
                    }
                    tongdao_input.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(CH_data.filter_in.input[j].f_Q.Q_datas, 2);
                    
                    tongdao_input.eq_math.My_EQs[j].Boost.Text = CH_data.filter_in.input[j].f_boost.boost_datas.ToString();
                    tongdao_input.eq_math.My_EQs[j].Fre.Text = ((int)CH_data.filter_in.input[j].f_freq.freq_datas).ToString();
                    tongdao_input.eq_math.My_EQs[j].Q.Text = CH_data.filter_in.input[j].f_Q.Q_datas.ToString();
                    System.Windows.Controls.Canvas.SetTop(tongdao_input.thumbs[j], tongdao_input.eq_math.EQ_duan_list[j].EQduan_Boost - tongdao_input.thumbs[j].Height / 2 + tongdao_input.eq_math.canvas_ActualHeight / 2);
                    System.Windows.Controls.Canvas.SetLeft(tongdao_input.thumbs[j], tongdao_input.eq_math.EQ_duan_list[j].EQduan_Hz - tongdao_input.thumbs[j].Width / 2);
                }
                tongdao_input.senddata_flag = 0;
               tongdao_input.eq_math.setPloyLine2(10);
                tongdao_input.eq_math.setPloyLine(10);
               tongdao_input.eq_math.setPloyLine_one2(0);
                tongdao_input.eq_math.ChangePolyline();
               tongdao_input.eq_math.ChangePloy_one(0);
                #endregion
                #region 输出EQ值
                tongdao_output.H.tongdaoBypass.IsChecked = CH_data.filter_out.f_CH_bypass.bypass_datas == 1;
                if (tongdao_output.H.tongdaoBypass.IsChecked == true)
                {
                    tongdao_output.canvas1.IsEnabled = false;
                }
                else
                {
                    tongdao_output.canvas1.IsEnabled = true;
                }
                tongdao_output.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_type = CH_data.filter_out.input[j].f_Type.type_datas;
                }
                tongdao_output.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Boost = tongdao_output.EqMath_H.dBForY(CH_data.filter_out.input[j].f_boost.boost_datas);
                    if (CH_data.filter_out.input[j].f_freq.freq_datas == 0)
                    {
                        tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz = tongdao_output.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz = tongdao_output.EqMath_H.HzForX(CH_data.filter_out.input[j].f_freq.freq_datas);
                    }
                    tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(CH_data.filter_out.input[j].f_Q.Q_datas, 2);
                    
                    tongdao_output.EqMath_H.My_EQs[j].Boost.Text = CH_data.filter_out.input[j].f_boost.boost_datas.ToString();
                    tongdao_output.EqMath_H.My_EQs[j].Fre.Text = ((int)CH_data.filter_out.input[j].f_freq.freq_datas).ToString();
                    tongdao_output.EqMath_H.My_EQs[j].Q.Text = CH_data.filter_out.input[j].f_Q.Q_datas.ToString();
                    System.Windows.Controls.Canvas.SetTop(tongdao_output.thumbs_H[j], tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Boost - tongdao_output.thumbs_H[j].Height / 2 + tongdao_output.EqMath_H.canvas_ActualHeight / 2);
                    System.Windows.Controls.Canvas.SetLeft(tongdao_output.thumbs_H[j], tongdao_output.EqMath_H.EQ_duan_list[j].EQduan_Hz - tongdao_output.thumbs_H[j].Width / 2);
                }
                tongdao_output.senddata_flag = 0;
                tongdao_output.EqMath_H.setPloyLine2(10);
                tongdao_output.EqMath_H.setPloyLine(10);
                
                tongdao_output.EqMath_H.setPloyLine_one2(0);
                tongdao_output.EqMath_H.ChangePolyline();
                tongdao_output.EqMath_H.ChangePloy_one(0);
                #endregion
            }
            QuanJu.CH_out1.bridgeOut = SDT.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDT.bridges[1].Bridge == 0;
            // The raw standby number goes into RunNum rather than being turned into the RunState
            // boolean.
            QuanJu.Basic1.RunNum = SDT.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDT.encoder_to_lock.Rotary_lock == 1 ? true : false;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDT.Scene_mode_name);

            for (int i=0;i<4;i++) {
                Clipboard.getCHInput(i).muteInput = SDT.Mutes_in[i] == 0 ? true : false;
                Clipboard.getCHInput(i).AnalogType = SDT.AnalogMatrix[i];
                // IsBackup is true only for raw value 1. The two priorities and the threshold are
                // copied raw from SourcePrioritys[i].
                Clipboard.getCHInput(i).IsBackup = SDT.SourcePrioritys[i].Backup == 1 ? true : false;
                Clipboard.getCHInput(i).AutoPriority1 = SDT.SourcePrioritys[i].First;
                Clipboard.getCHInput(i).AutoPriority2 = SDT.SourcePrioritys[i].Second;
                Clipboard.getCHInput(i).AutoThreshold = SDT.SourcePrioritys[i].Threshold;
            }
            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        #endregion


        #region GALVEMEX1000
        /// <summary>
        /// Applies a SynData_GALVEMEX snapshot. Channel objects come from Clipboard.getCHInput and
        /// getCHOutput rather than QuanJu fields, the shared filter lists are neither cleared nor
        /// filled, no input EQ is written, and output EQ is passed to RD_All.Output_eq.
        /// </summary>
        public static void setSynData_GALVEMEX(SynData_GALVEMEX SDY) {

            for (int i = 0; i < 4; i++)
            {
                Channels CH_D_in =Clipboard.getCHInput(i);
                Channels_out CH_D_out = Clipboard.getCHOutput(i);
                Synch_GALVEMEX CH_data = SDY.Syncs[i];
                #region
                CH_D_out.RMS_Value = CH_data.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                CH_D_out.RMS_endTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                CH_D_out.RMS_StartTime = CH_data.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                CH_D_out.RMS_Bypass = CH_data.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                CH_D_out.RMS_Auto = CH_data.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                // The RMS maximum follows the same above-10 rule, but in this method RMS_Value is
                // not limited to RMS_max. Only the peak threshold below is clamped.
                float rms_max = (float)Math.Round(CH_data.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    CH_D_out.RMS_max = rms_max;
                }
                // Peak limiter settings here come from the device-level SDY.peak_datas[i], not
                // from the per-channel struct.
                CH_D_out.Peak_Value = SDY.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                CH_D_out.Peak_endTime = SDY.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                CH_D_out.Peak_KeepTime = SDY.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                CH_D_out.Peak_Bypass = SDY.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                float peak_max = (float)Math.Round(SDY.peak_datas[i].peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    CH_D_out.peak_max = peak_max;
                }
                if (CH_D_out.Peak_Value > CH_D_out.peak_max)
                {
                    CH_D_out.Peak_Value = CH_D_out.peak_max;
                }
                #endregion

                //路由器
                CH_D_in.VolumeInput = Math.Round(CH_data.vol_In, 1);
                CH_D_in.muteInput = CH_data.mute_In == 0 ? true : false;
                CH_D_in.sound_Mix.Mute_Mix1 = CH_data.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix2 = CH_data.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix3 = CH_data.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Mute_Mix4 = CH_data.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                CH_D_in.sound_Mix.Vol_Mix1 = Math.Round(CH_data.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                CH_D_in.sound_Mix.Vol_Mix2 = Math.Round(CH_data.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                CH_D_in.sound_Mix.Vol_Mix3 = Math.Round(CH_data.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                CH_D_in.sound_Mix.Vol_Mix4 = Math.Round(CH_data.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                //名称
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(CH_data.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(CH_data.speaker_name));//输出名字
                                                                                             //反相器
                CH_D_out.VolumeOut = Math.Round(CH_data.vol_out, 1);
                CH_D_out.Polarity = CH_data.Inverted_data_out == 1 ? true : false;
                CH_D_out.DelayOut = Math.Round(CH_data.delay_out, 2);
                CH_D_out.muteOut = CH_data.mute_out == 0 ? true : false;
                CH_D_out.NoiseSwitch = CH_data.Noise_out == 0 ? true : false;
                //分机
                CH_D_out.AllotAuto = CH_data.AllotAuto;
                CH_D_out.AllotLoad = CH_data.AllotLoad;
                CH_D_out.AllotVoltage = CH_data.AllotPower;
                CH_D_out.AllotDzDy = CH_data.AllotDZDY;
                CH_D_out.CPCR = CH_data.AllotDZDY;
                CH_D_out.LoadData = Math.Round(CH_data.AllotLoad, 1);
                //EQ值
                RD_All.Output_eq(CH_data.filter_out, (byte)i);
            }
            // Links, bridges, standby number, lock and scene name are applied after all four
            // channels, as in the IXRATRA117 order.
            RD_44_MIDARA.setLinks(SDY.link_input, SDY.link_output);
            QuanJu.CH_out1.bridgeOut = SDY.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDY.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunNum = SDY.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDY.encoder_to_lock.Rotary_lock == 1 ? true : false;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDY.Scene_mode_name);

            FileTools.FalseSpeaker.SaveDeviceFNames();
        }
        #endregion
        #region 第二种方法

        /// <summary>
        /// Decodes a raw heartbeat buffer into Heart_Inf_Whole117 and applies it like setBasc,
        /// adding each input's signal level. It returns false without touching any state when the
        /// buffer length does not match the struct, and true after a full update.
        /// </summary>
        public static bool setHeart_Inf117(byte [] data)
        {
            // The length must equal the marshaled struct size exactly. A short or long packet
            // returns false before maxT or step change, so the next valid packet continues the
            // step cycle unaffected.
            if (Marshal.SizeOf(typeof(Heart_Inf_Whole117)) != data.Length)
            {
                return false;
            }
            Heart_Inf_Whole117 SB  = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Whole117));
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out = null;
                switch (i)
                {
                    case 0:
                        CH_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        CH_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        CH_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        CH_out = QuanJu.CH_out4;
                        break;
                    default:
                        return false;
                }

                // Here Ts, As and Vs hold plain numbers rather than nested structs, but the same
                // rounding to 0, 1 and 1 decimals applies.
                CH_out.CHT = Math.Round(SB.Ts[i], 0);
                CH_out.CHA = Math.Round(SB.As[i], 1);
                double volt = Math.Round(SB.Vs[i], 1);
                CH_out.CHV = volt;
                if (step == 0)
                {
                    CH_out.Clip = SB.States[i];
                }
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
                //从板数据
                Clipboard.getCHInput(i).SignalValue = SB.Vs_In[i];
            }
            // As in setBasc, PowrT is the last Ts entry, and MAX_T is the larger of PowrT and the
            // channel peak, reported through Fendadex_monitor before step advances.
            QuanJu.Basic1.PowrT = Math.Round(SB.Ts[SB.Ts.Length - 1], 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Fendadex_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);
            step++;
            if (step >= 5)
            {
                step = 0;
            }
            return true;
        }
        /// <summary>
        /// Same update as setHeart_Inf117, plus limiter level and input signal state. A buffer
        /// exactly four bytes shorter than Heart_Inf_Whole118 is first extended with four 0xFF
        /// bytes so it can be decoded.
        /// </summary>
        public static bool setHeart_Inf118(byte[] data)
        {
            int size = Marshal.SizeOf(typeof(Heart_Inf_Whole118));
            // Padding applies only when the difference is exactly 4. For example, with a 200-byte
            // struct, a 196-byte buffer is padded to 200, while 195 or 201 bytes are left as they
            // are and rejected by the check below.
            if ((size - data.Length) == 4)
            {
                byte[] bb = new byte[4];
                for (int i = 0; i < 4; i++)//turn on protect OR Remote_lock
                {
                    bb[i] = 0xff;
                }
                // byteMerger combines the received data with the four 0xFF bytes, giving a buffer
                // that the size check below now accepts.
                data = UDP_tool.byteMerger(data, bb);
            }
            // This check runs on the possibly padded buffer. Any other mismatch returns false with
            // no state changed.
            if (Marshal.SizeOf(typeof(Heart_Inf_Whole118)) != data.Length)
            {
                return false;
            }

            Heart_Inf_Whole118 SB = (Heart_Inf_Whole118)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Whole118));
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out CH_out = null;
                switch (i)
                {
                    case 0:
                        CH_out = QuanJu.CH_out1;
                        break;
                    case 1:
                        CH_out = QuanJu.CH_out2;
                        break;
                    case 2:
                        CH_out = QuanJu.CH_out3;
                        break;
                    case 3:
                        CH_out = QuanJu.CH_out4;
                        break;
                    default:
                        return false;
                }

                CH_out.CHT = Math.Round(SB.Ts[i], 0);
                CH_out.CHA = Math.Round(SB.As[i], 1);
                // The limiter reading is negated and rounded to one decimal. For example, 3.46
                // becomes −3.5.
                CH_out.LimitdB = Math.Round(-SB.limiters[i], 1);
                double volt = Math.Round(SB.Vs[i], 1);
                CH_out.CHV = volt;
                if (step == 0)
                {
                    CH_out.Clip = SB.States[i];
                }
                if (CH_out.CHT > maxT)
                {
                    maxT = CH_out.CHT;
                }
                //从板数据
                Clipboard.getCHInput(i).SignalState= SB.InStates[i];
                Clipboard.getCHInput(i).SignalValue = SB.Vs_In[i];
            }
            // The device-wide temperature, state report and step wrap follow the same sequence as
            // setBasc, and the method returns true once they are done.
            QuanJu.Basic1.PowrT = Math.Round(SB.Ts[SB.Ts.Length - 1], 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Fendadex_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);
            step++;
            if (step >= 5)
            {
                step = 0;
            }
            return true;
        }

        #endregion
    }
}
