/*
 * Handles channel linking for eight input channels, eight output channels and eight DEQ blocks
 * held in QuanJu. Each of the eight Lingks holders (link11 to link88) carries per-parameter link
 * flags. Linked channels share values through TwoWay WPF bindings to one shared source object per
 * kind: CH_link_in, CH_links_out or CH_link_DEQ. Link_defaultvalue copies a channel's current
 * value into that source, the Link_binding_* and Link_All_* methods bind channel properties to it,
 * and the LinK_Clear* methods copy the shared values back into a channel. getLinkNum turns the
 * flags into a bit mask with bit i for the i-th holder, and getLinkTD turns a mask back into
 * indices. Bulk writes are bracketed by lowering the YN and isSend flags and raising them again
 * afterwards, with short pauses around the reset methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// Holds only static members. All state it reads and writes lives in QuanJu, the Lingks holders
    /// and Uesr.
    /// </summary>
    class LinkFunction
    {
        /// <summary>
        /// Chooses which Lingks flag getLinkNum reads. Members are only matched by name in its
        /// switch; their numeric values are not used in this class.
        /// </summary>
        public enum LinkName
        {
            link_AllIn,
            link_source,
            link_Ingain,
            link_Inmute,
            link_Indelay,
            link_Involume,
            link_InEQ,
            link_DEQ,
            link_FIR,

            link_AllOut,
            link_OutEQ,
            link_Outgain,
            link_Outdelay,
            link_Outinvert,
            link_Outpeak,
            link_OutRMS,
            link_OutCPCR,
            link_Outmute
        }
        public enum LinkValue
        {
            alone = 0//getLinkNum 为 0：该通道不在任何 link 中
        }

        //chose all input links
        public static void FchooseAll(Lingks link)
        {
            // Recomputes the aggregate input_All and out_All flags from the individual flags. The
            // caller's isSend is saved, held false while the aggregates are written, and then
            // restored.
            bool isSend = link.isSend;
            link.isSend = false;
            int number = 0;
            // Counts the seven input flags, so input_All is true only when all seven are set. For
            // example, six set with input_FIR clear gives 6, and input_All becomes false.
            // input_Gain is not among the counted flags.
            number = link.input_mute ? ++number : number;
            number = link.input_Delay ? ++number : number;
            number = link.input_DEQ ? ++number : number;
            number = link.input_EQ ? ++number : number;
            number = link.input_value ? ++number : number;
            number = link.input_Vol ? ++number : number;
            number = link.input_FIR ? ++number : number;
            if (number == 7)
            {
                link.input_All = true;
            }
            else
            {
                link.input_All = false;
            }
            number = 0;
                    number = link.out_Delay ? ++number : number;
                    number = link.out_Gain ? ++number : number;
                    number = link.out_OEQ ? ++number : number;
                    number = link.out_Peak ? ++number : number;
                    number = link.out_Polarity ? ++number : number;
                    number = link.out_RMS ? ++number : number;
                    number = link.out_CPCR ? ++number : number;
                    number = link.out_mute ? ++number : number;
            // The output rule depends on Uesr.Rank. Above 1, all eight output flags must be set.
            // At 1 or below, only Peak, RMS, mute and CPCR are checked, which are the four flags
            // chooseAll_Out sets at that rank. For example, at rank 1 with those four set and
            // out_Gain clear, out_All becomes true.
            if(Uesr.Rank>1)
            {
                link.out_All = number == 8 ? true : false;
            }
            else
            {
                        if (link.out_Peak == true && link.out_RMS == true && link.out_mute == true && link.out_CPCR == true) 
                        { link.out_All = true; } 
                        else
                        {
                            link.out_All = false;
                        }
            }
            // Restores the caller's value, so calling this inside a bracket where isSend is false
            // leaves it false.
            link.isSend = isSend;
        }

        //link all input link
        public static void chooseAll_In(Lingks link)
        {
            // input_All is written before isSend is lowered, so it is set under the caller's
            // isSend. The seven individual flags are then written with isSend false, and the saved
            // value is restored.
            link.input_All = true;
            bool isSend = link.isSend;
            link.isSend = false;
            link.input_mute = true;
            link.input_Delay = true;
            link.input_DEQ = true;
            link.input_EQ = true;
            link.input_value = true;
            link.input_Vol = true;
            link.input_FIR = true;
            link.isSend = isSend;
        }

        //CancelAll input link
        public static void CancelAll_In(Lingks link)
        {
            // Mirrors chooseAll_In: input_All is cleared under the caller's isSend, then the seven
            // flags are cleared with isSend false.
            link.input_All = false;
            bool isSend = link.isSend;
            link.isSend = false;
            link.input_mute = false;
            link.input_Delay = false;
            link.input_DEQ = false;
            link.input_EQ = false;
            link.input_value = false;
            link.input_Vol = false;
            link.input_FIR = false;
            link.isSend = isSend;
        }

        //chose all output links
        public static void chooseAll_Out(Lingks link)
        {
            // At Uesr.Rank 1 or below, only Peak, RMS, mute and CPCR are set, which is exactly
            // what FchooseAll requires for out_All at that rank. Above 1, the other four are set
            // too, giving all eight.
            link.out_All = true;
            bool isSend = link.isSend;
            link.isSend = false;
            link.out_Peak = true;
            link.out_RMS = true;
            link.out_mute = true;
            link.out_CPCR = true;
            if (Uesr.Rank > 1)
            {
                link.out_Delay = true;
                link.out_Gain = true;
                link.out_OEQ = true;
                link.out_Polarity = true;
            }
            link.isSend = isSend;
        }

        //Cancel All output Link
        public static void CancelAll_Out(Lingks link)
        {
            // Clears all eight output flags whatever Uesr.Rank is, unlike chooseAll_Out, which
            // depends on rank.
            link.out_All = false;
            bool isSend = link.isSend;
            link.isSend = false;
            link.out_Delay = false;
            link.out_Gain = false;
            link.out_Polarity = false;
            link.out_OEQ = false;
            link.out_Peak = false;
            link.out_RMS = false;
            link.out_CPCR = false;
            link.out_mute = false;
            link.isSend = isSend;
        }
        //set input link value
        public static void SetLink_intputValue(DependencyObject target, DependencyProperty dp)
        {
            // Lowers YN on all three shared link sources, copies the value of dp from target into
            // the source that matches target's type, then raises YN on all three. YN always ends
            // true, even if it was false before. A target of any other type copies nothing but
            // still toggles the flags.
            QuanJu.CH_links_out.YN = false;
            QuanJu.CH_link_in.YN = false;
            QuanJu.CH_link_DEQ.YN = false;
            // Dispatch is by the exact runtime class name, so an instance of a subclass of
            // Channels, Channels_out or DEQ_CH matches no case.
            string type1 = target.GetType().Name;
            switch (type1)
            {
                case "Channels_out":
                    QuanJu.CH_links_out.SetValue(dp, target.GetValue(dp));
                        break;
                case "Channels":
                    QuanJu.CH_link_in.SetValue(dp, target.GetValue(dp));
                        break;
                case "DEQ_CH":
                        QuanJu.CH_link_DEQ.SetValue(dp, target.GetValue(dp));
                        break;
            }
            QuanJu.CH_links_out.YN = true;
            QuanJu.CH_link_in.YN = true;
            QuanJu.CH_link_DEQ.YN = true;
        }


        public static void Link_DEQ_defaultvalue(DependencyObject target)
        {
            // Unlike SetLink_intputValue, this saves and restores the previous YN and touches only
            // CH_link_DEQ. The casts expect target to hold doubles for the eight numeric DEQ_CH
            // properties and a bool for isByPass.
            bool YN = QuanJu.CH_link_DEQ.YN;
            QuanJu.CH_link_DEQ.YN = false;
            QuanJu.CH_link_DEQ.AttackTime = (double)target.GetValue(DEQ_CH.AttackTimeProperty);
            QuanJu.CH_link_DEQ.HoldTime = (double)target.GetValue(DEQ_CH.HoldTimeProperty);
            QuanJu.CH_link_DEQ.ReleaseTime = (double)target.GetValue(DEQ_CH.ReleaseTimeProperty);
            QuanJu.CH_link_DEQ.Threshold = (double)target.GetValue(DEQ_CH.ThresholdProperty);
            QuanJu.CH_link_DEQ.compressor =(double)target.GetValue(DEQ_CH.compressorProperty);
            QuanJu.CH_link_DEQ.Expander = (double)target.GetValue(DEQ_CH.ExpanderProperty);
            QuanJu.CH_link_DEQ.input_gain = (double)target.GetValue(DEQ_CH.input_gainProperty);
            QuanJu.CH_link_DEQ.Knee = (double)target.GetValue(DEQ_CH.KneeProperty);
            QuanJu.CH_link_DEQ.isByPass = (bool)target.GetValue(DEQ_CH.isByPassProperty);
            QuanJu.CH_link_DEQ.YN = YN;
        }

        /// <summary>
        /// Counts how many of the eight holders have the flag named by dp set. dp is read from each
        /// holder and cast to bool, so it must be a boolean property of Lingks. The shared source
        /// is seeded from target only when that count is 0 or 1; otherwise the shared value is left
        /// unchanged.
        /// </summary>
        public static void Link_defaultvalue(DependencyObject target, DependencyProperty dp)
        {
            //设置更改的参数为列表第一个通道的参数
            int Y_linkcout = 0;
            Y_linkcout = (bool)QuanJu.link11.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link22.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link33.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link44.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link55.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link66.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link77.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            Y_linkcout = (bool)QuanJu.link88.GetValue(dp) ? ++Y_linkcout : Y_linkcout;
            // Example: if link11 and link33 both have out_mute set, the count is 2 and nothing is
            // copied. If only link11 has it, the count is 1 and muteOut is copied from target.
            if (Y_linkcout<=1)
            {

            // Each case names a Lingks flag and copies the matching channel properties. input_DEQ
            // copies the whole DEQ block, and out_Peak and out_RMS copy four properties each.
            // Names without a case, such as input_EQ, input_All, out_OEQ and out_All, copy
            // nothing.
            switch (dp.Name)
            {
                //input
                case "input_Gain":
                    // SetLink_intputValue picks the destination by target's type, not by the owner
                    // of the property passed, so target must be the kind of channel the flag
                    // belongs to.
                    SetLink_intputValue(target, Channels.GainInputProperty);
                    break;
                case "input_Delay":
                    SetLink_intputValue(target, Channels.DelayInputProperty);
                    break;
                case "input_value":
                    SetLink_intputValue(target, Channels.SignalTypeProperty);
                    break;
                case "input_Vol":
                    SetLink_intputValue(target, Channels.VolumeInputProperty);
                    break;
                case "input_mute":
                    SetLink_intputValue(target, Channels.muteInputProperty);
                    break;
                case "input_DEQ":
                    Link_DEQ_defaultvalue(target);
                    break;
                case "input_FIR":
                    SetLink_intputValue(target, Channels.fir_BypassProperty);
                    break;  
                    //output
                case "out_Gain":
                    SetLink_intputValue(target, Channels_out.GainOutProperty);
                    break;
                case "out_Delay":
                    SetLink_intputValue(target, Channels_out.DelayOutProperty);
                    break;
                case "out_Polarity":
                    SetLink_intputValue(target, Channels_out.PolarityProperty);
                    break;
                case "out_CPCR":
                    SetLink_intputValue(target, Channels_out.CPCRProperty);
                    break;
                case "out_mute":
                    SetLink_intputValue(target, Channels_out.muteOutProperty);
                    break;
                case "out_Peak":
                    // Each of these four calls lowers and raises YN on the shared sources
                    // separately.
                    SetLink_intputValue(target, Channels_out.Peak_BypassProperty);
                    SetLink_intputValue(target, Channels_out.Peak_KeepTimeProperty);
                    SetLink_intputValue(target, Channels_out.Peak_endTimeProperty);
                    SetLink_intputValue(target, Channels_out.Peak_ValueProperty);
                    break;  
                case "out_RMS": SetLink_intputValue(target, Channels_out.RMS_BypassProperty);
                    SetLink_intputValue(target, Channels_out.RMS_StartTimeProperty);
                    SetLink_intputValue(target, Channels_out.RMS_endTimeProperty);
                    SetLink_intputValue(target, Channels_out.RMS_ValueProperty);
                    break;
            }
            }
        }

        public static void Link_bindClear(DependencyObject target, DependencyProperty dp)
        {
            // Removes only the binding on dp. In WPF the property then stops following the shared
            // source and falls back to its non-bound value.
            BindingOperations.ClearBinding(target, dp);
        }

        //绑定input的特定的参数
        public static void Link_binding_In(Channels CH, DependencyProperty dp)
        {
            // The binding path is dp.Name, so CH_link_in must expose a property whose name matches
            // the dependency property's registered name.
            string dp1 = dp.Name;
            var mutebinding = new Binding(dp1) { Source =QuanJu.CH_link_in };
            // TwoWay with the PropertyChanged trigger pushes each change from a bound channel into
            // CH_link_in at once. From there it reaches every other channel bound to the same
            // path, which is what makes linked channels move together.
            mutebinding.Mode = BindingMode.TwoWay;
            mutebinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(CH, dp, mutebinding);
        }

        public static void Link_binding_Out(Channels_out CH, DependencyProperty dp)
        {
            // Same pattern as Link_binding_In, with CH_links_out as the shared source.
            string dp1 = dp.Name;
            var mutebinding = new Binding(dp1) { Source = QuanJu.CH_links_out };
            mutebinding.Mode = BindingMode.TwoWay;
            mutebinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(CH, dp, mutebinding);
        }

        public static void Link_All_In(Channels CH)
        {
            // Binds five input properties to CH_link_in. LinK_ClearAll_In copies back exactly
            // these five.
            Link_binding_In(CH,Channels.SignalInputProperty);
            Link_binding_In(CH, Channels.GainInputProperty);
            Link_binding_In(CH, Channels.DelayInputProperty);
            Link_binding_In(CH, Channels.muteInputProperty);
            Link_binding_In(CH, Channels.VolumeInputProperty);
        }

        public static void Link_All_out(Channels_out CH)
        {
            // Binds ten output properties to CH_links_out. LinK_ClearAll_Out copies back the same
            // ten. Peak_Bypass, RMS_Bypass and CPCR are not in this set.
            Link_binding_Out(CH, Channels_out.GainOutProperty);
            Link_binding_Out(CH, Channels_out.muteOutProperty);
            Link_binding_Out(CH, Channels_out.PolarityProperty);
            Link_binding_Out(CH, Channels_out.DelayOutProperty);
            Link_binding_Out(CH, Channels_out.Peak_endTimeProperty);
            Link_binding_Out(CH, Channels_out.Peak_KeepTimeProperty);
            Link_binding_Out(CH, Channels_out.Peak_ValueProperty);
            Link_binding_Out(CH, Channels_out.RMS_endTimeProperty);
            Link_binding_Out(CH, Channels_out.RMS_StartTimeProperty);
            Link_binding_Out(CH, Channels_out.RMS_ValueProperty);
        }

        public static void LinK_ClearAll_In(Channels CH)
        {
            // ClearAllBindings removes every binding on the channel, not only the five set by
            // Link_All_In. The shared values are then assigned, so the channel keeps the last
            // linked values as local values.
            BindingOperations.ClearAllBindings(CH);
            CH.SignalInput = QuanJu.CH_link_in.SignalInput;
            CH.GainInput = QuanJu.CH_link_in.GainInput;
            CH.DelayInput = QuanJu.CH_link_in.DelayInput;
            CH.muteInput = QuanJu.CH_link_in.muteInput;
            CH.VolumeInput = QuanJu.CH_link_in.VolumeInput;
        }

        public static void LinK_ClearAll_Out(Channels_out CH)
        {
            // Same steps as LinK_ClearAll_In, applied to the ten output properties bound by
            // Link_All_out.
            BindingOperations.ClearAllBindings(CH);
            CH.GainOut = QuanJu.CH_links_out.GainOut;
            CH.muteOut = QuanJu.CH_links_out.muteOut;
            CH.Polarity = QuanJu.CH_links_out.Polarity;
            CH.DelayOut = QuanJu.CH_links_out.DelayOut;
            CH.Peak_endTime=QuanJu.CH_links_out.Peak_endTime;
            CH.Peak_KeepTime = QuanJu.CH_links_out.Peak_KeepTime;
            CH.Peak_Value = QuanJu.CH_links_out.Peak_Value;
            CH.RMS_endTime = QuanJu.CH_links_out.RMS_endTime;
            CH.RMS_StartTime = QuanJu.CH_links_out.RMS_StartTime;
            CH.RMS_Value = QuanJu.CH_links_out.RMS_Value;
        }

        public static void Link_binding_DEQ(DEQ_CH DEQ, DependencyProperty dp)
        {
            // Same binding pattern with CH_link_DEQ as the source. LinK_DEQ_CH applies it to the
            // nine DEQ values that Link_DEQ_defaultvalue seeds and LinKClear_DEQ_CH copies back.
            string dp1 = dp.Name;
            var mutebinding = new Binding(dp1) { Source = QuanJu.CH_link_DEQ };
            mutebinding.Mode = BindingMode.TwoWay;
            mutebinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(DEQ, dp, mutebinding);
        }

        public static void LinK_DEQ_CH(DEQ_CH DEQ)
        {
            Link_binding_DEQ(DEQ, DEQ_CH.AttackTimeProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.HoldTimeProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.ReleaseTimeProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.ThresholdProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.compressorProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.ExpanderProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.input_gainProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.KneeProperty);
            Link_binding_DEQ(DEQ, DEQ_CH.isByPassProperty);
        }

        public static void LinKClear_DEQ_CH(DEQ_CH DEQ)
        {
            // Copies the nine shared DEQ values into this DEQ. Unlike LinK_ClearAll_In, it removes
            // no bindings itself; Link_bindClearAll does that separately.
            DEQ.AttackTime = QuanJu.CH_link_DEQ.AttackTime;
            DEQ.HoldTime = QuanJu.CH_link_DEQ.HoldTime;
            DEQ.ReleaseTime = QuanJu.CH_link_DEQ.ReleaseTime;
            DEQ.Threshold = QuanJu.CH_link_DEQ.Threshold;
            DEQ.compressor = QuanJu.CH_link_DEQ.compressor;
            DEQ.Expander = QuanJu.CH_link_DEQ.Expander;
            DEQ.input_gain = QuanJu.CH_link_DEQ.input_gain;
            DEQ.Knee = QuanJu.CH_link_DEQ.Knee;
            DEQ.isByPass = QuanJu.CH_link_DEQ.isByPass;
        }
        
        public static void Link_bindClearAll(DependencyObject target)
        {
            BindingOperations.ClearAllBindings(target);
        }

        public static void sendLink(DependencyObject target, DependencyProperty dp) //发送
        {
            // Only writes the target's type and the value of dp to the console. Nothing is sent
            // over UDP here.
            Console.WriteLine(target.GetType() + " " + target.GetValue(dp));
        }

        /// <summary>
        /// 清除所有link项目
        ///  
        /// </summary>
        public static void Clear_Link()
        {
            // Lowers YN on all 28 channel objects and isSend on all eight holders before the
            // reset. Because isSend is already false, each CancelAll_* call saves and restores
            // false, so every flag change in the reset happens with isSend false.
            bool YN = false;
            sendSwitch(YN);
            isSendLinks(YN);
            MainWindow.Sleep(20);
            // Output links are cleared before input links, on all eight holders.
            CancelAll_Out(QuanJu.link11);
            CancelAll_Out(QuanJu.link22);
            CancelAll_Out(QuanJu.link33);
            CancelAll_Out(QuanJu.link44);
            CancelAll_Out(QuanJu.link55);
            CancelAll_Out(QuanJu.link66);
            CancelAll_Out(QuanJu.link77);
            CancelAll_Out(QuanJu.link88);
            CancelAll_In(QuanJu.link11);
            CancelAll_In(QuanJu.link22);
            CancelAll_In(QuanJu.link33);
            CancelAll_In(QuanJu.link44);
            CancelAll_In(QuanJu.link55);
            CancelAll_In(QuanJu.link66);
            CancelAll_In(QuanJu.link77);
            CancelAll_In(QuanJu.link88);
            MainWindow.Sleep(30);
            // Both flags are raised again only after the second pause.
            YN = true;
            sendSwitch(YN);
            isSendLinks(YN);
        }

        public static void Clear_OutLink()
        {
            bool YN = false;
            sendSwitch(YN);
            isSendLinks(YN);
            // Unlike Clear_Link, this first sends two UDP.SendStruct messages for the output side,
            // NG_PLUGIN and then NG_SYS_LINK, with a pause between them. It then clears only the
            // output flags and leaves input links as they are.
            UDP.SendStruct(Gongneng.NG_PLUGIN, 238, in_out_flag.OUT, 0, null);
                    MainWindow.Sleep(30);
                    UDP.SendStruct(Gongneng.NG_SYS_LINK, 238, in_out_flag.OUT, 0, null);
            MainWindow.Sleep(20);
            CancelAll_Out(QuanJu.link11);
            CancelAll_Out(QuanJu.link22);
            CancelAll_Out(QuanJu.link33);
            CancelAll_Out(QuanJu.link44);
            CancelAll_Out(QuanJu.link55);
            CancelAll_Out(QuanJu.link66);
            CancelAll_Out(QuanJu.link77);
            CancelAll_Out(QuanJu.link88);
            MainWindow.Sleep(30);
            YN = true;
            sendSwitch(YN);
            isSendLinks(YN);
        }

        public static void isSendLinks(bool Y)
        {
            // Sets isSend on all eight holders. Clear_Link, Clear_OutLink and the setLinkAll_*
            // methods use it to bracket bulk flag changes.
            QuanJu.link11.isSend = Y;
            QuanJu.link22.isSend = Y;
            QuanJu.link33.isSend = Y;
            QuanJu.link44.isSend = Y;
            QuanJu.link55.isSend = Y;
            QuanJu.link66.isSend = Y;
            QuanJu.link77.isSend = Y;
            QuanJu.link88.isSend = Y;
        }

        public static void sendSwitch(bool Y)
        {
            // Sets YN on the eight input channels, eight output channels, eight DEQ objects,
            // CH400_100s and the three shared link sources: 28 objects in all.
            QuanJu.CH1.YN = Y;
            QuanJu.CH2.YN = Y;
            QuanJu.CH3.YN = Y;
            QuanJu.CH4.YN = Y;
            QuanJu.CH5.YN = Y;
            QuanJu.CH6.YN = Y;
            QuanJu.CH7.YN = Y;
            QuanJu.CH8.YN = Y;

            QuanJu.CH_out1.YN = Y;
            QuanJu.CH_out2.YN = Y;
            QuanJu.CH_out3.YN = Y;
            QuanJu.CH_out4.YN = Y;
            QuanJu.CH_out5.YN = Y;
            QuanJu.CH_out6.YN = Y;
            QuanJu.CH_out7.YN = Y;
            QuanJu.CH_out8.YN = Y;

            QuanJu.CH1_DEQ.YN = Y;
            QuanJu.CH2_DEQ.YN = Y;
            QuanJu.CH3_DEQ.YN = Y;
            QuanJu.CH4_DEQ.YN = Y;
            QuanJu.CH5_DEQ.YN = Y;
            QuanJu.CH6_DEQ.YN = Y;
            QuanJu.CH7_DEQ.YN = Y;
            QuanJu.CH8_DEQ.YN = Y;

            QuanJu.CH400_100s.YN = Y;

            QuanJu.CH_link_in.YN = Y;
            QuanJu.CH_link_DEQ.YN = Y;
            QuanJu.CH_links_out.YN = Y;
        }

        public static void judgeLink(DependencyObject target, DependencyProperty dp)
        {
            bool A1 = BindingOperations.IsDataBound(target, dp);
        }

        public static void Input_Tongdao_Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
        }

        public static void Page_Input_Tongdao_Link(Page_Input_Tongdao_one link_tongdao)
        {
    }

        /// <summary>
        /// 获取某个link的总数（用于发送）
        /// </summary>
        /// <param name="name"></param>
        /// <param name="td">避免将自己发送出去，通道号</param>
        /// <returns></returns>
        public static int getLinkNum(LinkName name, int td) //获取link总数
        {
            // Builds a mask with bit i set when holder i has the flag chosen by name, where i runs
            // from 0 (link11) to 7 (link88). For example, link_Outmute with out_mute set on link11
            // and link33 gives 1 + 4 = 5.
            int totle = 0;
            for (int i = 0; i < 8; i++)
            {
                Lingks link;
                switch (i)
                {
                    case 0:
                        link = QuanJu.link11;
                        break;
                    case 1:
                        link = QuanJu.link22;
                        break;
                    case 2:
                        link = QuanJu.link33;
                        break;
                    case 3:
                        link = QuanJu.link44;
                        break;
                    case 4:
                        link = QuanJu.link55;
                        break;
                    case 5:
                        link = QuanJu.link66;
                        break;
                    case 6:
                        link = QuanJu.link77;
                        break;
                    case 7:
                        link = QuanJu.link88;
                        break;
                    default:
                        return 0;
                }
                switch (name)
                {
                    // link_AllIn and link_AllOut read the aggregate flags kept by FchooseAll,
                    // chooseAll_* and CancelAll_*, not the individual flags.
                    case LinkName.link_AllIn:
                        if (link.input_All)
                        {
                            // Math.Pow returns exact powers of two for i from 0 to 7, so the int
                            // cast loses nothing and the mask is at most 255.
                            totle += (int)Math.Pow(2, i);
                        }
                        break;
                    case LinkName.link_source:
                        if(link.input_value)
                        {
                            totle += (int)Math.Pow(2, i);
                        }
                        break;
                    case LinkName.link_Ingain:
                        if (link.input_Gain)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Inmute:
                        if (link.input_mute)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Indelay:
                        if (link.input_Delay)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_InEQ:
                        if (link.input_EQ)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Involume:
                        if (link.input_Vol)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_DEQ:
                        if (link.input_DEQ)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_FIR:
                        if (link.input_FIR)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_AllOut:
                        if (link.out_All)
                        {
                            totle += (int)Math.Pow(2, i);
                        }
                        break;
                    case LinkName.link_OutEQ:
                        if (link.out_OEQ)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Outgain:
                        if (link.out_Gain)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Outdelay:
                        if (link.out_Delay)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Outinvert:
                        if (link.out_Polarity)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Outpeak:
                        if (link.out_Peak)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_OutRMS:
                        if (link.out_RMS)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_OutCPCR:
                        if (link.out_CPCR)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;
                    case LinkName.link_Outmute:
                        if (link.out_mute)
                        {
                            totle += (int)Math.Pow(2.0, (double)i);
                        }
                        break;                                            
                }
            }
            // The td filter is applied to the finished mask, not per holder.
            return getLinkNumforTD(td, totle);
        }

        /// <summary>
        /// 将Link发送值转化为设置BOX的值
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int[] getLinkTD(int num)
        {
            // Reverses getLinkNum's mask by returning the positions of set bits in ascending
            // order. Values up to 255 scan bits 0 to 7 and larger values scan 0 to 15, so bits
            // above 15 are ignored and a negative num scans only 8 bits. For example, 5 gives [0,
            // 2], 300 (binary 100101100) gives [2, 3, 5, 8], and 0 gives an empty array.
            List<int> tdList = new List<int>();
            int n = 8;
            if (num>255)
            {
                n = 16;
            }
            for (int i = 0; i < n; i++)
            {
                if ((num & (1 << i)) != 0) tdList.Add(i);
            }
            return tdList.ToArray();
        }

        /// <summary>
        /// 获取link总数，并且避免将自己发送出去
        /// </summary>
        /// <param name="td"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        private static int getLinkNumforTD(int td,int link)
        {
            // A td of -1 returns the mask unchanged.
            if (td==-1)
            {
                return link;
            }
            // Otherwise the whole mask is returned only when bit td is set, and 0 is returned when
            // it is not. For example, mask 6 (bits 1 and 2) with td 1 returns 6, and with td 0
            // returns 0. Any td outside 0 to 15, other than -1, returns 0.
            int n = 8;
            if (link>255)
            {
                n = 16;
            }
            for (int i = 0; i < n; i++)
            {
                if ((link & (1 << i)) != 0)
                {
                    if (i==td)
                    {
                        return link;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 设置输入音量联动
        /// </summary>
        /// <param name="isLink">是否联动</param>
        public static void setLinkAll_InVol(bool isLink)
        {
            // Changes only the first four holders. link11 to link33 are written with isSend false,
            // but isSend is raised before link44 is written, so that last write happens with
            // isSend true.
            isSendLinks(false);
            QuanJu.link11.input_Vol = isLink;
            QuanJu.link22.input_Vol = isLink;
            QuanJu.link33.input_Vol = isLink;
            isSendLinks(true);
            QuanJu.link44.input_Vol = isLink;
        }

        /// <summary>
        /// 设置输出静音联动
        /// </summary>
        /// <param name="isLink">是否联动</param>
        public static void setLinkAll_OutMute(bool isLink)
        {
            // Same pattern for out_mute: link11 to link33 are written with isSend false, link44
            // with isSend true, and link55 to link88 are left untouched.
            isSendLinks(false);
            QuanJu.link11.out_mute = isLink;
            QuanJu.link22.out_mute = isLink;
            QuanJu.link33.out_mute = isLink;
            isSendLinks(true);
            QuanJu.link44.out_mute = isLink;
        }
    }
}
