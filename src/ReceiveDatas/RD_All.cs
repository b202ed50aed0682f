/*
 * Applies values received from the device to the program's shared state and its EQ pages. Most
 * public set methods take one decoded parameter and a channel number. They pick the target object
 * first by model checks (Uesr.IsOld1to2, Uesr.IsQ12D, QuanJu.Basic1.ModeNumber, Uesr.IsFlow) and
 * then by comparing the channel number with Channel values, and write into the QuanJu channel
 * objects. Whole bodies (sync, heartbeat, scene names, FIR, speaker, IOS packets, SN table) are
 * told apart mainly by comparing their length with Marshal.SizeOf of candidate structures; they
 * are converted with UDP_tool.BytesToStuct and handed to model-specific RD_ classes. Several
 * methods also fill a QuanJu copy buffer while one of its fields still equals a fixed value.
 * setSync and setCopyData share the UDP_tool.isReceiveSyn flag.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using 上位机控制程序1.Page;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Stateless class: every member is static, and every member writes into QuanJu or Clipboard
    /// state or into WPF page controls rather than returning data, except getState.
    /// </summary>
    class RD_All
    {
        /// <summary>
        /// Stores the argument as received in QuanJu.Basic1.RunState. getState later reads RunState
        /// and returns 2 when no output channel reports one of its listed clip codes.
        /// </summary>
        public static void setRunState(bool isStandby)
        {
            QuanJu.Basic1.RunState = isStandby;
        }
        /// <summary>
        /// The channel object comes from Clipboard.getCHInput, so the channel number goes through
        /// that lookup rather than through a switch like most methods here.
        /// </summary>
        public static void setAnalogType(byte data, byte ch)
        {
            Clipboard.getCHInput(ch).AnalogType = data;
        }
        public static void setSigna(byte data, byte ch)
        {
            // On old1to2 models the value lands in CH1To2s.SignalInput, the same field setRouting
            // writes, and the channel number is not read.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.SignalInput = data;
            }
            else
            {
                // ModeNumber 103 keeps a single CH400_100s object, so the value is stored once and
                // the method returns without consulting the channel number.
                if (QuanJu.Basic1.ModeNumber == 103)
                {
                    QuanJu.CH400_100s.SignalType = data;
                    return;
                }
                // A channel number that matches none of ch1 to ch8 falls through the switch and
                // nothing is stored. The same holds for every channel switch in this class that
                // has no default branch.
                switch (ch)
                {
                    case (byte)Channel.ch1: QuanJu.CH1.SignalType = data; break;
                    case (byte)Channel.ch2: QuanJu.CH2.SignalType = data; break;
                    case (byte)Channel.ch3: QuanJu.CH3.SignalType = data; break;
                    case (byte)Channel.ch4: QuanJu.CH4.SignalType = data; break;
                    case (byte)Channel.ch5: QuanJu.CH5.SignalType = data; break;
                    case (byte)Channel.ch6: QuanJu.CH6.SignalType = data; break;
                    case (byte)Channel.ch7: QuanJu.CH7.SignalType = data; break;
                    case (byte)Channel.ch8: QuanJu.CH8.SignalType = data; break;
                }
            }
        }
        /// <summary>
        /// Same dispatch as setSigna without the ModeNumber 103 case: old1to2 models write the
        /// single CH1To2s object, and other models write SignalInput of the matching input channel.
        /// </summary>
        public static void setRouting(byte data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.SignalInput = data;
            }
            else
            {
                switch (ch)
                {
                    case (byte)Channel.ch1: QuanJu.CH1.SignalInput = data; break;
                    case (byte)Channel.ch2: QuanJu.CH2.SignalInput = data; break;
                    case (byte)Channel.ch3: QuanJu.CH3.SignalInput = data; break;
                    case (byte)Channel.ch4: QuanJu.CH4.SignalInput = data; break;
                    case (byte)Channel.ch5: QuanJu.CH5.SignalInput = data; break;
                    case (byte)Channel.ch6: QuanJu.CH6.SignalInput = data; break;
                    case (byte)Channel.ch7: QuanJu.CH7.SignalInput = data; break;
                    case (byte)Channel.ch8: QuanJu.CH8.SignalInput = data; break;
                }
            }
        }
        /// <summary>
        /// The gain arrives as a signed byte, so it is a whole number from -128 to 127, and it is
        /// stored without scaling on every path.
        /// </summary>
        public static void setGain(sbyte data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.GainInput = data;
            }
            else
            {
                switch (ch)
                {
                    case (byte)Channel.ch1: QuanJu.CH1.GainInput = data; break;
                    case (byte)Channel.ch2: QuanJu.CH2.GainInput = data; break;
                    case (byte)Channel.ch3: QuanJu.CH3.GainInput = data; break;
                    case (byte)Channel.ch4: QuanJu.CH4.GainInput = data; break;
                    case (byte)Channel.ch5: QuanJu.CH5.GainInput = data; break;
                    case (byte)Channel.ch6: QuanJu.CH6.GainInput = data; break;
                    case (byte)Channel.ch7: QuanJu.CH7.GainInput = data; break;
                    case (byte)Channel.ch8: QuanJu.CH8.GainInput = data; break;
                }
            }
        }
        public static void setMute(byte data, byte ch,byte input_flag)
        {
            // A data byte of 0 gives flag true and every other value gives false, so 0 is the
            // muted state. input_flag 0 selects the input side and any other value selects the
            // output side.
            bool flag = (data == 0);
            bool flag_input = input_flag == 0;
            if (Uesr.IsOld1to2())
            {
                if (flag_input)
                {
                    QuanJu.CH1To2s.muteInput = flag;
                }
                else
                {
                    // On old1to2 models the output side has two mutes: channel 0 sets HighMute and
                    // any other channel number sets BassMute.
                    if (ch == 0)
                    {
                        QuanJu.CH1To2s.HighMute = flag;
                    }
                    else
                    {
                        QuanJu.CH1To2s.BassMute = flag;
                    }
                }
            }
            else
            {
                // Q12D models keep all mutes on CH400_100s, with channel 0 as muteOut and 1 to 7
                // as the numbered mutes. Only packets with input_flag 0 are applied, and the
                // method returns before the regular channel objects are reached in either case.
                if (Uesr.IsQ12D())
                {
                    if (flag_input)
                    {
                        switch (ch)
                        {
                            case 0: QuanJu.CH400_100s.muteOut = flag; break;
                            case 1: QuanJu.CH400_100s.mute1 = flag; break;
                            case 2: QuanJu.CH400_100s.mute2 = flag; break;
                            case 3: QuanJu.CH400_100s.mute3 = flag; break;
                            case 4: QuanJu.CH400_100s.mute4 = flag; break;
                            case 5: QuanJu.CH400_100s.mute5 = flag; break;
                            case 6: QuanJu.CH400_100s.mute6 = flag; break;
                            case 7: QuanJu.CH400_100s.mute7 = flag; break;
                        }
                    }
                    return;
                }
                // Input mutes go to muteInput of CH1 to CH8 and the method returns, so the output
                // switch below only runs for a nonzero input_flag.
                if (flag_input)
                {
                    switch (ch)
                    {
                        case (byte)Channel.ch1: QuanJu.CH1.muteInput = flag; break;
                        case (byte)Channel.ch2: QuanJu.CH2.muteInput = flag; break;
                        case (byte)Channel.ch3: QuanJu.CH3.muteInput = flag; break;
                        case (byte)Channel.ch4: QuanJu.CH4.muteInput = flag; break;
                        case (byte)Channel.ch5: QuanJu.CH5.muteInput = flag; break;
                        case (byte)Channel.ch6: QuanJu.CH6.muteInput = flag; break;
                        case (byte)Channel.ch7: QuanJu.CH7.muteInput = flag; break;
                        case (byte)Channel.ch8: QuanJu.CH8.muteInput = flag; break;
                    }
                    return;
                }
                // The output side compares the channel number against the ch_out values of
                // Channel, not against ch1 to ch8.
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.muteOut = flag; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.muteOut = flag; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.muteOut = flag; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.muteOut = flag; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.muteOut = flag; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.muteOut = flag; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.muteOut = flag; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.muteOut = flag; break;
                }

            }
        }
        /// <summary>
        /// Limiter settings for the input channel returned by Clipboard.getCHInput. RMS_Bypass
        /// becomes true when its field equals 1, while RMS_Auto becomes true when its field equals
        /// 0, so the two flags use opposite encodings.
        /// </summary>
        public static void setInputRMSLimiter(Struct_test.RMS_Limiter_data RMS_In, Int32 td)
        {
            Variable.Limiters limit = Clipboard.getCHInput(td).Limiter;
            limit.RMS_Value = RMS_In.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
            limit.RMS_endTime = RMS_In.f_RMS_Limiter_Release.RMS_Limiter_Releases;
            limit.RMS_StartTime = RMS_In.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            limit.RMS_Bypass = RMS_In.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
            limit.RMS_Auto = RMS_In.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
            // RMS_max is rounded to one decimal and stored only when the result is above 10. For
            // example 8.26 rounds to 8.3 and is dropped, leaving the previous maximum in place,
            // while 24.04 becomes 24.0 and is stored.
            var rms_value = (float)Math.Round(RMS_In.RMS_Limiter_max , 1);
            if (rms_value > 10f)
            {
                limit.RMS_max = rms_value;
              
            }
          
        }
        /// <summary>
        /// Mirrors setInputRMSLimiter for the peak limiter. Decay goes to Peak_endTime and hold
        /// goes to Peak_KeepTime, and bypass is true when its field equals 1; this structure has no
        /// auto flag.
        /// </summary>
        public static void setInputPeakLimiter(Struct_test.peak_Limiter_data Peak_In, Int32 td)
        {
            Variable.Limiters limit = Clipboard.getCHInput(td).Limiter;
            limit.Peak_Value = Peak_In.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
            limit.Peak_endTime = Peak_In.f_peak_Limiter_Decay.peak_Limiter_Decays;
            limit.Peak_KeepTime = Peak_In.f_peak_Limiter_hold.peak_Limiter_holds;
            limit.Peak_Bypass = Peak_In.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
            // Same one-decimal rounding and above-10 filter as RMS_max. For example 10.04 rounds
            // to 10.0, which is not above 10, so peak_max keeps its previous value.
            var peak_max = (float)Math.Round(Peak_In.peak_Limiter_max,1);
            if (peak_max > 10f)
            {
                limit.peak_max = peak_max;
                
            }
            
        }

        /// <summary>
        /// When Uesr.IsFlow("a") holds, feedback is kept once on CH400_100s and td is ignored.
        /// Otherwise it goes to the input channel that Clipboard.getCHInput returns for td.
        /// </summary>
        public static void setFeedBack(sbyte data, Int32 td)
        {
            if (Uesr.IsFlow("a"))
            {
                QuanJu.CH400_100s.FeedBack = data;
                return;
            }
            Clipboard.getCHInput(td).FeedBack = data;
        }
        public static void setFeedBack_ByPass(byte data)
        {
            // Bypass is true when the byte is 0, the same sense as the mute flags in setMute.
            bool flag = (data == 0);
            QuanJu.CH400_100s.FeedBack_ByPass = flag; 
        }
        public static void setDealy(float data, byte ch, byte input_flag)
        {
            // The delay is rounded to two decimals only when rounding changes it. The float is
            // widened to double before the comparison, so 1.25f is kept as is while 2.3456f
            // becomes 2.35.
            double rData = data;
            bool flag_input = input_flag == 0;
            if (Math.Round(data, 2) != data)
            {
                rData = Math.Round(data, 2);
            }
            // The old1to2 branch stores the float as received and reads neither the channel number
            // nor input_flag.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.DelayInput = data;
            }
            else
            {
                if (flag_input)
                {
                    // Q12D uses the ch_out1 and ch_out2 values as its two reverb delays, rounded
                    // to whole numbers with Math.Round's default to-even rule: 12.5 becomes 12,
                    // 13.5 becomes 14 and 12.6 becomes 13. Any other channel number changes
                    // nothing, and the method returns.
                    if (Uesr.IsQ12D())
                    {
                        switch (ch)
                        {
                            case (byte)Channel.ch_out1: QuanJu.CH400_100s.Reverb_delay1 = Math.Round(rData, 0); break;
                            case (byte)Channel.ch_out2: QuanJu.CH400_100s.Reverb_delay2 = Math.Round(rData, 0); break;
                        }
                        return;
                    }
                    switch (ch)
                    {
                        case (byte)Channel.ch1: QuanJu.CH1.DelayInput = rData; break;
                        case (byte)Channel.ch2: QuanJu.CH2.DelayInput = rData; break;
                        case (byte)Channel.ch3: QuanJu.CH3.DelayInput = rData; break;
                        case (byte)Channel.ch4: QuanJu.CH4.DelayInput = rData; break;
                        case (byte)Channel.ch5: QuanJu.CH5.DelayInput = rData; break;
                        case (byte)Channel.ch6: QuanJu.CH6.DelayInput = rData; break;
                        case (byte)Channel.ch7: QuanJu.CH7.DelayInput = rData; break;
                        case (byte)Channel.ch8: QuanJu.CH8.DelayInput = rData; break;
                    }

                    return;
                }
                // A nonzero input_flag sends the rounded delay to DelayOut of the matching output
                // channel.
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.DelayOut = rData; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.DelayOut = rData; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.DelayOut = rData; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.DelayOut = rData; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.DelayOut = rData; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.DelayOut = rData; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.DelayOut = rData; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.DelayOut = rData; break;
                }

            }
        }
        /// <summary>
        /// Volume uses the same conditional two-decimal rounding as setDealy, and the old1to2
        /// branch again receives the float without rounding.
        /// </summary>
        public static void setVol(float data, byte ch, byte input_flag)
        {
            double rData = data;
            if (Math.Round(data, 2) != data)
            {
                rData = Math.Round(data, 2);
            }

            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.VolumeInput = data;
            }
            else
            {
                // For Q12D the channel number alone picks the field, 0 for VolumeOut and 1 to 7
                // for the numbered volumes, and input_flag is not read. setMute, by contrast,
                // applies Q12D values only when input_flag is 0.
                if (Uesr.IsQ12D())
                {
                    switch (ch)
                    {
                        case 0: QuanJu.CH400_100s.VolumeOut = rData; break;
                        case 1: QuanJu.CH400_100s.Volume1 = rData; break;
                        case 2: QuanJu.CH400_100s.Volume2 = rData; break;
                        case 3: QuanJu.CH400_100s.Volume3 = rData; break;
                        case 4: QuanJu.CH400_100s.Volume4 = rData; break;
                        case 5: QuanJu.CH400_100s.Volume5 = rData; break;
                        case 6: QuanJu.CH400_100s.Volume6 = rData; break;
                        case 7: QuanJu.CH400_100s.Volume7 = rData; break;
                    }
                    return;
                }
                // input_flag 0 writes VolumeInput on CH1 to CH8 and returns; any other value falls
                // through to the output switch below.
                if (input_flag == 0)
                {
                    switch (ch)
                    {
                        case (byte)Channel.ch1: QuanJu.CH1.VolumeInput = rData; break;
                        case (byte)Channel.ch2: QuanJu.CH2.VolumeInput = rData; break;
                        case (byte)Channel.ch3: QuanJu.CH3.VolumeInput = rData; break;
                        case (byte)Channel.ch4: QuanJu.CH4.VolumeInput = rData; break;
                        case (byte)Channel.ch5: QuanJu.CH5.VolumeInput = rData; break;
                        case (byte)Channel.ch6: QuanJu.CH6.VolumeInput = rData; break;
                        case (byte)Channel.ch7: QuanJu.CH7.VolumeInput = rData; break;
                        case (byte)Channel.ch8: QuanJu.CH8.VolumeInput = rData; break;
                    }
                    return;
                }
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.VolumeOut = rData; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.VolumeOut = rData; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.VolumeOut = rData; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.VolumeOut = rData; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.VolumeOut = rData; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.VolumeOut = rData; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.VolumeOut = rData; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.VolumeOut = rData; break;
                }

            }
        }
        /// <summary>
        /// Writes the received byte into CPCR of the matching output channel. Only the ch_out
        /// values are accepted, and there is no model check here.
        /// </summary>
        public static void setDzDy(byte data, byte ch)
        {
            switch (ch)
            {
                case (byte)Channel.ch_out1: QuanJu.CH_out1.CPCR = data; break;
                case (byte)Channel.ch_out2: QuanJu.CH_out2.CPCR = data; break;
                case (byte)Channel.ch_out3: QuanJu.CH_out3.CPCR = data; break;
                case (byte)Channel.ch_out4: QuanJu.CH_out4.CPCR = data; break;
                case (byte)Channel.ch_out5: QuanJu.CH_out5.CPCR = data; break;
                case (byte)Channel.ch_out6: QuanJu.CH_out6.CPCR = data; break;
                case (byte)Channel.ch_out7: QuanJu.CH_out7.CPCR = data; break;
                case (byte)Channel.ch_out8: QuanJu.CH_out8.CPCR = data; break;
            }
        }
        /// <summary>
        /// Polarity arrives already decoded as a bool and is written to the matching output channel
        /// only.
        /// </summary>
        public static void setPhase(bool data, byte ch)
        {
            switch (ch)
            {
                case (byte)Channel.ch_out1: QuanJu.CH_out1.Polarity = data; break;
                case (byte)Channel.ch_out2: QuanJu.CH_out2.Polarity = data; break;
                case (byte)Channel.ch_out3: QuanJu.CH_out3.Polarity = data; break;
                case (byte)Channel.ch_out4: QuanJu.CH_out4.Polarity = data; break;
                case (byte)Channel.ch_out5: QuanJu.CH_out5.Polarity = data; break;
                case (byte)Channel.ch_out6: QuanJu.CH_out6.Polarity = data; break;
                case (byte)Channel.ch_out7: QuanJu.CH_out7.Polarity = data; break;
                case (byte)Channel.ch_out8: QuanJu.CH_out8.Polarity = data; break;
            }
        }
        /// <summary>
        /// Knob volume exists only on the input channel objects and uses the same two-decimal
        /// rounding as setVol, for example 3.14159f becomes 3.14.
        /// </summary>
        public static void setKnobVol(float data, byte ch)
        {
            double rData = data;
            if (Math.Round(data, 2) != data)
            {
                rData = Math.Round(data, 2);
            }
            switch (ch)
            {
                case (byte)Channel.ch1: QuanJu.CH1.VolumeKnob = rData; break;
                case (byte)Channel.ch2: QuanJu.CH2.VolumeKnob = rData; break;
                case (byte)Channel.ch3: QuanJu.CH3.VolumeKnob = rData; break;
                case (byte)Channel.ch4: QuanJu.CH4.VolumeKnob = rData; break;
                case (byte)Channel.ch5: QuanJu.CH5.VolumeKnob = rData; break;
                case (byte)Channel.ch6: QuanJu.CH6.VolumeKnob = rData; break;
                case (byte)Channel.ch7: QuanJu.CH7.VolumeKnob = rData; break;
                case (byte)Channel.ch8: QuanJu.CH8.VolumeKnob = rData; break;
            }
        }
        /// <summary>
        /// On old1to2 models channel 0 sets the High clip hold time and any other channel sets the
        /// Bass one. Other models write Peak_KeepTime of the matching output channel.
        /// </summary>
        public static void setPeak_Hold(short data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip_KeepTime = data;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip_KeepTime = data;
                }
            }
            else
            {
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.Peak_KeepTime = data; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.Peak_KeepTime = data; break;
                }
            }
        }
        /// <summary>
        /// Same channel rule as setPeak_Hold, applied to the release time: HighClip_endTime or
        /// BassClip_endTime on old1to2, and Peak_endTime on the output channels otherwise.
        /// </summary>
        public static void setPeak_Release(short data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip_endTime = data;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip_endTime = data;
                }
            }
            else
            {
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.Peak_endTime = data; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.Peak_endTime = data; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.Peak_endTime = data; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.Peak_endTime = data; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.Peak_endTime = data; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.Peak_endTime = data; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.Peak_endTime = data; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.Peak_endTime = data; break;
                }
            }
        }
        /// <summary>
        /// The threshold is stored as received, without the one-decimal rounding that setPeak
        /// applies to the same Peak_Value field.
        /// </summary>
        public static void setPeak_Threshold(float data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip = data;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip = data;
                }
            }
            else
            {
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.Peak_Value = data; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.Peak_Value = data; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.Peak_Value = data; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.Peak_Value = data; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.Peak_Value = data; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.Peak_Value = data; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.Peak_Value = data; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.Peak_Value = data; break;
                }
            }
        }
        /// <summary>
        /// The bypass bool is decoded by the caller. It goes to High_peakPass or Bass_peakPass on
        /// old1to2 models and to Peak_Bypass on the output channels otherwise.
        /// </summary>
        public static void setPeak_Bypass(bool data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.High_peakPass = data;
                }
                else
                {
                    QuanJu.CH1To2s.Bass_peakPass = data;
                }
            }
            else
            {
                switch (ch)
                {
                    case (byte)Channel.ch_out1: QuanJu.CH_out1.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out2: QuanJu.CH_out2.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out3: QuanJu.CH_out3.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out4: QuanJu.CH_out4.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out5: QuanJu.CH_out5.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out6: QuanJu.CH_out6.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out7: QuanJu.CH_out7.Peak_Bypass = data; break;
                    case (byte)Channel.ch_out8: QuanJu.CH_out8.Peak_Bypass = data; break;
                }
            }
        }
        /// <summary>
        /// The noise gate switch is written to output channels only, with no model branch.
        /// </summary>
        public static void setNoiseGate(bool data, byte ch)
        {

            switch (ch)
            {
                case (byte)Channel.ch_out1: QuanJu.CH_out1.NoiseSwitch = data; break;
                case (byte)Channel.ch_out2: QuanJu.CH_out2.NoiseSwitch = data; break;
                case (byte)Channel.ch_out3: QuanJu.CH_out3.NoiseSwitch = data; break;
                case (byte)Channel.ch_out4: QuanJu.CH_out4.NoiseSwitch = data; break;
                case (byte)Channel.ch_out5: QuanJu.CH_out5.NoiseSwitch = data; break;
                case (byte)Channel.ch_out6: QuanJu.CH_out6.NoiseSwitch = data; break;
                case (byte)Channel.ch_out7: QuanJu.CH_out7.NoiseSwitch = data; break;
                case (byte)Channel.ch_out8: QuanJu.CH_out8.NoiseSwitch = data; break;
            }

        }
        /// <summary>
        /// Only four channel numbers are accepted, and they address every other output object:
        /// ch_out1 maps to CH_out1, ch_out2 to CH_out3, ch_out3 to CH_out5 and ch_out4 to CH_out7.
        /// </summary>
        public static void setBridge(byte Bridge, byte ch)
        {
            switch (ch)
            {
                case (byte)Channel.ch_out1: QuanJu.CH_out1.BridgeType = Bridge; break;
                case (byte)Channel.ch_out2: QuanJu.CH_out3.BridgeType = Bridge; break;
                case (byte)Channel.ch_out3: QuanJu.CH_out5.BridgeType = Bridge; break;
                case (byte)Channel.ch_out4: QuanJu.CH_out7.BridgeType = Bridge; break;
            }
            // bridgeOut is true when the bridge byte is 0. It is written through the same four-way
            // mapping as BridgeType, and any other channel number leaves both fields unchanged.
            bool flag = Bridge == 0;
            switch (ch)
            {
                case (byte)Channel.ch_out1: QuanJu.CH_out1.bridgeOut = flag; break;
                case (byte)Channel.ch_out2: QuanJu.CH_out3.bridgeOut = flag; break;
                case (byte)Channel.ch_out3: QuanJu.CH_out5.bridgeOut = flag; break;
                case (byte)Channel.ch_out4: QuanJu.CH_out7.bridgeOut = flag; break;
            }

        }
        /// <summary>
        /// The filter type byte is stored on the matching output channel; input channel numbers are
        /// ignored.
        /// </summary>
        public static void setFilter(byte type, byte ch)
        {
            switch (ch)
            {
                case (byte)Channel.ch_out1: QuanJu.CH_out1.FilterType = type; break;
                case (byte)Channel.ch_out2: QuanJu.CH_out2.FilterType = type; break;
                case (byte)Channel.ch_out3: QuanJu.CH_out3.FilterType = type; break;
                case (byte)Channel.ch_out4: QuanJu.CH_out4.FilterType = type; break;
                case (byte)Channel.ch_out5: QuanJu.CH_out5.FilterType = type; break;
                case (byte)Channel.ch_out6: QuanJu.CH_out6.FilterType = type; break;
                case (byte)Channel.ch_out7: QuanJu.CH_out7.FilterType = type; break;
                case (byte)Channel.ch_out8: QuanJu.CH_out8.FilterType = type; break;
            }

        }
        /// <summary>
        /// Loads a ten-band EQ frame into the input page for the channel. Old1to2 models and
        /// unknown channel numbers return before any control is touched, which also keeps input
        /// from being null below.
        /// </summary>
        public static void Input_eq(Struct_test.input_filter_data data, byte ch)
        {
            if (Uesr.IsOld1to2()) return;
            Page_Input_Tongdao_one input = null;
            switch (ch)
            {
                case (byte)Channel.ch1: input = QuanJu.inputWindow.input_tongdao1; break;
                case (byte)Channel.ch2: input = QuanJu.inputWindow.input_tongdao2; break;
                case (byte)Channel.ch3: input = QuanJu.inputWindow.input_tongdao3; break;
                case (byte)Channel.ch4: input = QuanJu.inputWindow.input_tongdao4; break;
                case (byte)Channel.ch5: input = QuanJu.inputWindow.input_tongdao5; break;
                case (byte)Channel.ch6: input = QuanJu.inputWindow.input_tongdao6; break;
                case (byte)Channel.ch7: input = QuanJu.inputWindow.input_tongdao7; break;
                case (byte)Channel.ch8: input = QuanJu.inputWindow.input_tongdao8; break;
                default: return;
            }
            // The bypass checkbox is checked when the field equals 1, and canvas1 is disabled
            // exactly when it is checked.
            input.tongdaoBypass.IsChecked = (data.f_CH_bypass.bypass_datas == 1);
            if ((bool)input.tongdaoBypass.IsChecked)
            {
                input.canvas1.IsEnabled = false;
            }
            else
            {
                input.canvas1.IsEnabled = true;
            }
            // For each of the ten bands, boost and frequency become canvas coordinates through
            // dBForY and HzForX, and Q is rounded to two decimals in the model but shown unrounded
            // in its text box. The frequency text drops the fraction through the int cast, so
            // 1000.7 shows as 1000.
            for (int i = 0; i < 10; i++)
            {
                input.eq_math.EQ_duan_list[i].EQduan_Boost = input.eq_math.dBForY(data.input[i].f_boost.boost_datas);
                input.eq_math.EQ_duan_list[i].EQduan_Hz = input.eq_math.HzForX(data.input[i].f_freq.freq_datas);
                input.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas , 2);
                input.eq_math.EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;

                input.eq_math.My_EQs[i].Boost.Text = data.input[i].f_boost.boost_datas.ToString();
                input.eq_math.My_EQs[i].Fre.Text = ((int)data.input[i].f_freq.freq_datas).ToString();
                input.eq_math.My_EQs[i].Q.Text = data.input[i].f_Q.Q_datas.ToString();

                // Half the thumb height is subtracted from the dBForY value and half the canvas
                // height added to it. A value of 0 with a 20-high thumb on a 200-high canvas
                // therefore gives a top of 90. Horizontally the thumb is centred on the HzForX
                // value.
                Canvas.SetTop(input.thumbs[i], input.eq_math.EQ_duan_list[i].EQduan_Boost - input.thumbs[i].Height / 2
                    + input.eq_math.canvas_ActualHeight / 2);
                Canvas.SetLeft(input.thumbs[i], input.eq_math.EQ_duan_list[i].EQduan_Hz - input.thumbs[i].Width / 2);
            }

                        // The type refresh and curve rebuilds run once after the loop, on bands
                        // that are all updated, in this fixed order with 10 as the band count.
                        input.Init_Type();
            input.eq_math.setPloyLine2(10);
            input.eq_math.setPloyLine(10);
            input.eq_math.setPloyLine_one2(0);
            input.eq_math.ChangePolyline();
            input.eq_math.ChangePloy_one(0);
            // The shared inEQ_Copydata is replaced by this frame only while its bypass field
            // equals 110. After one replacement, later frames leave it alone unless the stored
            // frame's bypass field is itself 110.
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110) { QuanJu.inEQ_Copydata = data; }
            // The bypass state is applied to the plot last, after the curves are rebuilt, through
            // CH_bypass_ON or CH_bypass_OFF for 10 bands.
            if ((bool)input.tongdaoBypass.IsChecked){ input.eq_math.CH_bypass_ON(10);}
            else{ input.eq_math.CH_bypass_OFF(10); }
        }
        /// <summary>
        /// Same procedure as Input_eq, but for the pages of QuanJu.outputWindow_YW. Those pages are
        /// selected with the input channel values ch1 to ch8 and filled from the input_filter_data
        /// layout, and the frame also goes into inEQ_Copydata.
        /// </summary>
        public static void Output23_eq(Struct_test.input_filter_data data, byte ch)
        {
            if (Uesr.IsOld1to2()) return;
            Page_Input_Tongdao_one input = null;
            switch (ch)
            {
                case (byte)Channel.ch1: input = QuanJu.outputWindow_YW.input_tongdao1; break;
                case (byte)Channel.ch2: input = QuanJu.outputWindow_YW.input_tongdao2; break;
                case (byte)Channel.ch3: input = QuanJu.outputWindow_YW.input_tongdao3; break;
                case (byte)Channel.ch4: input = QuanJu.outputWindow_YW.input_tongdao4; break;
                case (byte)Channel.ch5: input = QuanJu.outputWindow_YW.input_tongdao5; break;
                case (byte)Channel.ch6: input = QuanJu.outputWindow_YW.input_tongdao6; break;
                case (byte)Channel.ch7: input = QuanJu.outputWindow_YW.input_tongdao7; break;
                case (byte)Channel.ch8: input = QuanJu.outputWindow_YW.input_tongdao8; break;
                default: return;
            }
            input.tongdaoBypass.IsChecked = (data.f_CH_bypass.bypass_datas == 1);
            if ((bool)input.tongdaoBypass.IsChecked)
            {
                input.canvas1.IsEnabled = false;
            }
            else
            {
                input.canvas1.IsEnabled = true;
            }
            for (int i = 0; i < 10; i++)
            {
                input.eq_math.EQ_duan_list[i].EQduan_Boost = input.eq_math.dBForY(data.input[i].f_boost.boost_datas);
                input.eq_math.EQ_duan_list[i].EQduan_Hz = input.eq_math.HzForX(data.input[i].f_freq.freq_datas);
                input.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas,2);
                input.eq_math.EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;

                input.eq_math.My_EQs[i].Boost.Text = data.input[i].f_boost.boost_datas.ToString();
                input.eq_math.My_EQs[i].Fre.Text = ((int)data.input[i].f_freq.freq_datas).ToString();
                input.eq_math.My_EQs[i].Q.Text = data.input[i].f_Q.Q_datas.ToString();
               
                Canvas.SetTop(input.thumbs[i], input.eq_math.EQ_duan_list[i].EQduan_Boost - input.thumbs[i].Height / 2
                    + input.eq_math.canvas_ActualHeight / 2);
                Canvas.SetLeft(input.thumbs[i], input.eq_math.EQ_duan_list[i].EQduan_Hz - input.thumbs[i].Width / 2);
            }

            input.Init_Type();
            input.eq_math.setPloyLine2(10);
            input.eq_math.setPloyLine(10);
            input.eq_math.setPloyLine_one2(0);
            input.eq_math.ChangePolyline();
            input.eq_math.ChangePloy_one(0);
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110) { QuanJu.inEQ_Copydata = data; }
            if ((bool)input.tongdaoBypass.IsChecked) { input.eq_math.CH_bypass_ON(10); }
            else { input.eq_math.CH_bypass_OFF(10); }
        }
        /// <summary>
        /// Output EQ with seven bands. The method returns for old1to2 models, and for ModeNumber
        /// 203 unless Uesr.IsFlow("h") is true.
        /// </summary>
        public static void Output_eq(Struct_test.out_filter_data data
            , byte ch)
        {
            if (Uesr.IsOld1to2()) return;
            if (QuanJu.Basic1.ModeNumber == 203&&!Uesr.IsFlow("h")) return;
            // On IsEQ7_NoHL models the page is skipped. outEQ_Copydata is updated under the same
            // equals-110 rule, then the frame is turned into bytes with StructToBytes, read back
            // as filter_data_7 and passed to RD_Active.setCH_EQLND.
            if (Uesr.IsEQ7_NoHL())
            {
                if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110) { QuanJu.outEQ_Copydata = data; }
                byte[] datas = UDP_tool.StructToBytes(data);
                var filter = UDP_tool.BytesToStuct(datas, typeof(Struct_test.filter_data_7));
                RD_Active.setCH_EQLND(ch, (Struct_test.filter_data_7)filter);
                return;
            }
            // Pages come from QuanJu.outputWindow and are matched against the ch_out values, so
            // input channel numbers return here.
            Page_Output_Tongdao_one output = null;
            switch (ch)
            {
                case (byte)Channel.ch_out1: output = QuanJu.outputWindow.out_tongdao1; break;
                case (byte)Channel.ch_out2: output = QuanJu.outputWindow.out_tongdao2; break;
                case (byte)Channel.ch_out3: output = QuanJu.outputWindow.out_tongdao3; break;
                case (byte)Channel.ch_out4: output = QuanJu.outputWindow.out_tongdao4; break;
                case (byte)Channel.ch_out5: output = QuanJu.outputWindow.out_tongdao5; break;
                case (byte)Channel.ch_out6: output = QuanJu.outputWindow.out_tongdao6; break;
                case (byte)Channel.ch_out7: output = QuanJu.outputWindow.out_tongdao7; break;
                case (byte)Channel.ch_out8: output = QuanJu.outputWindow.out_tongdao8; break;
                default: return;
            }
            // The bypass checkbox sits on output.H, while canvas1 belongs to the page itself.
            output.H.tongdaoBypass.IsChecked = (data.f_CH_bypass.bypass_datas == 1);
            if ((bool)output.H.tongdaoBypass.IsChecked)
            {
                output.canvas1.IsEnabled = false;
            }
            else
            {
                output.canvas1.IsEnabled = true;
            }
            // Seven bands from data.output go through EqMath_H and thumbs_H with the same
            // coordinate, rounding and text rules as Input_eq.
            for (int i = 0; i < 7; i++)
            {
                output.EqMath_H.EQ_duan_list[i].EQduan_Boost = output.EqMath_H.dBForY(data.output[i].f_boost.boost_datas);
                output.EqMath_H.EQ_duan_list[i].EQduan_Hz = output.EqMath_H.HzForX(data.output[i].f_freq.freq_datas);
                output.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(data.output[i].f_Q.Q_datas,2);
                output.EqMath_H.EQ_duan_list[i].EQduan_type = data.output[i].f_Type.type_datas;

                output.EqMath_H.My_EQs[i].Boost.Text = data.output[i].f_boost.boost_datas.ToString();
                output.EqMath_H.My_EQs[i].Fre.Text = ((int)data.output[i].f_freq.freq_datas).ToString();
                output.EqMath_H.My_EQs[i].Q.Text = data.output[i].f_Q.Q_datas.ToString();

                Canvas.SetTop(output.thumbs_H[i], output.EqMath_H.EQ_duan_list[i].EQduan_Boost - output.thumbs_H[i].Height / 2
                    + output.EqMath_H.canvas_ActualHeight / 2);
                Canvas.SetLeft(output.thumbs_H[i], output.EqMath_H.EQ_duan_list[i].EQduan_Hz - output.thumbs_H[i].Width / 2);
            }

            output.Init_TypeH();
            output.EqMath_H.setPloyLine2(7);
            output.EqMath_H.setPloyLine(7);
            output.EqMath_H.setPloyLine_one2(0);
            output.EqMath_H.ChangePolyline();
            output.EqMath_H.ChangePloy_one(0);
            // outEQ_Copydata follows the same rule as inEQ_Copydata: it is replaced only while its
            // bypass field equals 110.
            if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == 110) { QuanJu.outEQ_Copydata = data; }
            if ((bool)output.H.tongdaoBypass.IsChecked) { output.EqMath_H.CH_bypass_ON(7); }
            else { output.EqMath_H.CH_bypass_OFF(7); }
        }
        /// <summary>
        /// Ten-band variant for the pages of QuanJu.outputWindow10. It reads the input_filter_data
        /// layout and, under the equals-110 rule, records into inEQ_Copydata rather than
        /// outEQ_Copydata.
        /// </summary>
        public static void Output10_eq(Struct_test.input_filter_data data
            , byte ch)
        {
            if (Uesr.IsOld1to2()) return;
            
            Page_Output_Tongdao_one_10 output = null;
            switch (ch)
            {
                case (byte)Channel.ch_out1: output = QuanJu.outputWindow10.out_tongdao1; break;
                case (byte)Channel.ch_out2: output = QuanJu.outputWindow10.out_tongdao2; break;
                case (byte)Channel.ch_out3: output = QuanJu.outputWindow10.out_tongdao3; break;
                case (byte)Channel.ch_out4: output = QuanJu.outputWindow10.out_tongdao4; break;
                case (byte)Channel.ch_out5: output = QuanJu.outputWindow10.out_tongdao5; break;
                case (byte)Channel.ch_out6: output = QuanJu.outputWindow10.out_tongdao6; break;
                case (byte)Channel.ch_out7: output = QuanJu.outputWindow10.out_tongdao7; break;
                case (byte)Channel.ch_out8: output = QuanJu.outputWindow10.out_tongdao8; break;
                default: return;
            }
            output.H.tongdaoBypass.IsChecked = (data.f_CH_bypass.bypass_datas == 1);
            if ((bool)output.H.tongdaoBypass.IsChecked)
            {
                output.canvas1.IsEnabled = false;
            }
            else
            {
                output.canvas1.IsEnabled = true;
            }
            for (int i = 0; i < 10; i++)
            {
                output.EqMath_H.EQ_duan_list[i].EQduan_Boost = output.EqMath_H.dBForY(data.input[i].f_boost.boost_datas);
                output.EqMath_H.EQ_duan_list[i].EQduan_Hz = output.EqMath_H.HzForX(data.input[i].f_freq.freq_datas);
                output.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas, 2);
                output.EqMath_H.EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;

                output.EqMath_H.My_EQs[i].Boost.Text = data.input[i].f_boost.boost_datas.ToString();
                output.EqMath_H.My_EQs[i].Fre.Text = ((int)data.input[i].f_freq.freq_datas).ToString();
                output.EqMath_H.My_EQs[i].Q.Text = data.input[i].f_Q.Q_datas.ToString();

                Canvas.SetTop(output.thumbs_H[i], output.EqMath_H.EQ_duan_list[i].EQduan_Boost - output.thumbs_H[i].Height / 2
                    + output.EqMath_H.canvas_ActualHeight / 2);
                Canvas.SetLeft(output.thumbs_H[i], output.EqMath_H.EQ_duan_list[i].EQduan_Hz - output.thumbs_H[i].Width / 2);
            }

            output.Init_TypeH();
            output.EqMath_H.setPloyLine2(10);
            output.EqMath_H.setPloyLine(10);
            output.EqMath_H.setPloyLine_one2(0);
            output.EqMath_H.ChangePolyline();
            output.EqMath_H.ChangePloy_one(0);
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == 110) { QuanJu.inEQ_Copydata = data; }
            if ((bool)output.H.tongdaoBypass.IsChecked) { output.EqMath_H.CH_bypass_ON(10); }
            else { output.EqMath_H.CH_bypass_OFF(10); }
        }
        /// <summary>
        /// FIR bypass is stored on the input channel objects CH1 to CH8 only, with the bool already
        /// decoded by the caller.
        /// </summary>
        public static void setFIR_Bypass(bool data, byte ch)
        {
            switch (ch)
            {
                case (byte)Channel.ch1: QuanJu.CH1.fir_Bypass = data; break;
                case (byte)Channel.ch2: QuanJu.CH2.fir_Bypass = data; break;
                case (byte)Channel.ch3: QuanJu.CH3.fir_Bypass = data; break;
                case (byte)Channel.ch4: QuanJu.CH4.fir_Bypass = data; break;
                case (byte)Channel.ch5: QuanJu.CH5.fir_Bypass = data; break;
                case (byte)Channel.ch6: QuanJu.CH6.fir_Bypass = data; break;
                case (byte)Channel.ch7: QuanJu.CH7.fir_Bypass = data; break;
                case (byte)Channel.ch8: QuanJu.CH8.fir_Bypass = data; break;
            }

        }
        /// <summary>
        /// Dynamics settings for one of eight DEQ objects, chosen by comparing ch with ch1 to ch8;
        /// any other value returns before anything is written.
        /// </summary>
        public static void setDEQ(Struct_test.Dynamics_Processors_filter_compressor sdpf, Int32 ch)
        {
            Variable.DEQ_CH DEQ = null;
            switch (ch)
            {
                case (byte)Channel.ch1: DEQ = QuanJu.CH1_DEQ; break;
                case (byte)Channel.ch2: DEQ = QuanJu.CH2_DEQ; break;
                case (byte)Channel.ch3: DEQ = QuanJu.CH3_DEQ; break;
                case (byte)Channel.ch4: DEQ = QuanJu.CH4_DEQ; break;
                case (byte)Channel.ch5: DEQ = QuanJu.CH5_DEQ; break;
                case (byte)Channel.ch6: DEQ = QuanJu.CH6_DEQ; break;
                case (byte)Channel.ch7: DEQ = QuanJu.CH7_DEQ; break;
                case (byte)Channel.ch8: DEQ = QuanJu.CH8_DEQ; break;
                default: return;
            }
            // The current YN value is saved and YN is held false while every field below is
            // written. It is restored at the end, so YN ends unchanged but reads false during the
            // updates.
            bool thired_flag = DEQ.YN;
            DEQ.YN = false;
            DEQ.AttackTime = sdpf.filter_Attack.filter_Attacks;
            DEQ.HoldTime = sdpf.filter_hold.filter_hold;
            DEQ.ReleaseTime = sdpf.filter_Release.filter_Release;
            DEQ.Knee = sdpf.filter_Knee.filter_Knee;
            // filter_Point holds three levels. The middle one becomes the threshold, and all three
            // feed the expander and compressor ratios below.
            DEQ.Threshold = sdpf.filter_Point.filter_Point[1];
            var T1 = sdpf.filter_Point.filter_Point[0];
            var T2 = sdpf.filter_Point.filter_Point[1];
            var T3 = sdpf.filter_Point.filter_Point[2];
            // Expander ratio = (T2 + 135) / (T2 - T1), rounded to two decimals. For example T1 =
            // -100 and T2 = -40 give 95 / 60 = 1.58. Equal T1 and T2 give 100 instead of a
            // division by zero.
            if (T2 != T1)
            {
                DEQ.Expander = Math.Round(((T2 + 135f) / (T2 - T1)), 2);
            }
            else
                DEQ.Expander = 100;

            // T3 is capped at 21 before the compressor ratio (21 - T2) / (T3 - T2) is taken. T2 =
            // -40 and T3 = -10 give 61 / 30 = 2.03. T3 = 30 is first cut to 21, giving 61 / 61 =
            // 1. If T2 equals T3 after capping, the ratio is 100.
            if (T3 > 21f)
            {
                T3 = 21f;
            }
            if (T2 != T3)
            {
                DEQ.compressor = Math.Round(((21 - T2) / (T3 - T2)), 2);
            }
            else
                DEQ.compressor = 100;

            // Here bypass is true when its field equals 1, and YN is restored only after this last
            // field is set.
            DEQ.isByPass = sdpf.filter_bypass.bypass_datas == 1;
            DEQ.YN = thired_flag;
            // DEQ_Copydata is replaced by the received structure only while its knee value equals
            // 120.
            if (QuanJu.DEQ_Copydata.filter_Knee.filter_Knee == 120) { QuanJu.DEQ_Copydata = sdpf; }
        }
        /// <summary>
        /// Four-band output DEQ on the channel from Clipboard.getCHOutput. A frame whose
        /// Attack_Times is null is dropped whole, and otherwise Frequencys entries 0 to 2 become
        /// the Low, Mid and High split frequencies.
        /// </summary>
        public static void setDEQ(SynDEQ_Data deqData, Int32 ch)
        {
            if (deqData.Attack_Times == null)
            {
                return;
            }
            var chO = Clipboard.getCHOutput(ch);
            DEQ_Out DEQ = chO.DEQData;
            DEQ.LowHz = deqData.Frequencys[0];
            DEQ.MidHz = deqData.Frequencys[1];
            DEQ.HighHz = deqData.Frequencys[2];
            // ByPass here is true when bypass equals 0, the opposite of the input DEQ above, where
            // 1 means bypass.
            DEQ.ByPass = deqData.bypass == 0;
            // Each per-band array is read at indices 0 to 3, one entry per band, and
            // BandPoints[b].Points 0 to 3 become P1Value to P4Value of band b + 1.
            DEQ.DEQ_Band1.AttackTime = deqData.Attack_Times[0];
            DEQ.DEQ_Band2.AttackTime = deqData.Attack_Times[1];
            DEQ.DEQ_Band3.AttackTime = deqData.Attack_Times[2];
            DEQ.DEQ_Band4.AttackTime = deqData.Attack_Times[3];
            DEQ.DEQ_Band1.HoldTime = deqData.Hold_Times[0];
            DEQ.DEQ_Band2.HoldTime = deqData.Hold_Times[1];
            DEQ.DEQ_Band3.HoldTime = deqData.Hold_Times[2];
            DEQ.DEQ_Band4.HoldTime = deqData.Hold_Times[3];
            DEQ.DEQ_Band1.ReleaseTime = deqData.Release_Times[0];
            DEQ.DEQ_Band2.ReleaseTime = deqData.Release_Times[1];
            DEQ.DEQ_Band3.ReleaseTime = deqData.Release_Times[2];
            DEQ.DEQ_Band4.ReleaseTime = deqData.Release_Times[3];
            DEQ.DEQ_Band1.Knee = deqData.Knees[0];
            DEQ.DEQ_Band2.Knee = deqData.Knees[1];
            DEQ.DEQ_Band3.Knee = deqData.Knees[2];
            DEQ.DEQ_Band4.Knee = deqData.Knees[3];
            DEQ.DEQ_Band1.P1Value = deqData.BandPoints[0].Points[0];
            DEQ.DEQ_Band1.P2Value = deqData.BandPoints[0].Points[1];
            DEQ.DEQ_Band1.P3Value = deqData.BandPoints[0].Points[2];
            DEQ.DEQ_Band1.P4Value = deqData.BandPoints[0].Points[3];

            DEQ.DEQ_Band2.P1Value = deqData.BandPoints[1].Points[0];
            DEQ.DEQ_Band2.P2Value = deqData.BandPoints[1].Points[1];
            DEQ.DEQ_Band2.P3Value = deqData.BandPoints[1].Points[2];
            DEQ.DEQ_Band2.P4Value = deqData.BandPoints[1].Points[3];

            DEQ.DEQ_Band3.P1Value = deqData.BandPoints[2].Points[0];
            DEQ.DEQ_Band3.P2Value = deqData.BandPoints[2].Points[1];
            DEQ.DEQ_Band3.P3Value = deqData.BandPoints[2].Points[2];
            DEQ.DEQ_Band3.P4Value = deqData.BandPoints[2].Points[3];

            DEQ.DEQ_Band4.P1Value = deqData.BandPoints[3].Points[0];
            DEQ.DEQ_Band4.P2Value = deqData.BandPoints[3].Points[1];
            DEQ.DEQ_Band4.P3Value = deqData.BandPoints[3].Points[2];
            DEQ.DEQ_Band4.P4Value = deqData.BandPoints[3].Points[3];
}
        /// <summary>
        /// Single-band layout: only the shared ByPass flag (true when bypass is 0) and Band1's knee
        /// and four points are written. Bands 2 to 4 and the split frequencies keep their earlier
        /// values.
        /// </summary>
        public static void setDEQ(SynDEQ_Data1701 deqData, Int32 ch)
        {
            DEQ_Out DEQ = Clipboard.getCHOutput(ch).DEQData;
            DEQ.ByPass = deqData.bypass == 0;
            DEQ.DEQ_Band1.Knee = deqData.Knee;
            DEQ.DEQ_Band1.P1Value = deqData.Points[0];
            DEQ.DEQ_Band1.P2Value = deqData.Points[1];
            DEQ.DEQ_Band1.P3Value = deqData.Points[2];
            DEQ.DEQ_Band1.P4Value = deqData.Points[3];
        }
        /// <summary>
        /// 同步值接收
        /// </summary>
        /// <param name="body"></param>
        public static void setSync(byte[] body, Int16 modeNum)
        {
            // Bodies that are null or under 100 bytes are ignored before any state changes,
            // including the reply below.
            if (body == null || body.Length < 100) return;
            // When RS485 is not in use, UDP.sendSync_1 is called for every accepted sync body. The
            // scenario name is also reset to "---" before parsing, so a parser that does not set
            // it leaves "---".
            if (!UDP.Rs485.isUse) UDP.sendSync_1();
            QuanJu.Basic1.ScenarioModeName = "---";
            // If RD_Active.setSynData_Active accepts the body, modeNum becomes 0, so the switch
            // falls to default and no other parser runs. The snapshots and copy step below still
            // run.
            if (RD_Active.setSynData_Active(body))
            {
                modeNum = 0;
            }   
            // Within a mode the layout is picked by exact byte length against Marshal.SizeOf of
            // each candidate structure, so two layouts of equal size would always resolve to the
            // one tested first.
            switch (modeNum)
            {
                case 101:
                case 102: set102Syn(body); break;
                // Mode 103 tries the 400_100 layout and then hs13 by size. It then passes the raw
                // body to RD_Q12D.setSync_Q12D and RD_Active.setSynData_AT1800D whether or not a
                // layout matched.
                case 103:
                    if (Marshal.SizeOf(typeof(Struct_test.Syncdata_400_100)) == body.Length)
                    {
                        var aaa = (Struct_test.Syncdata_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_400_100));
                        RD_Q12D.setSync_400_100(aaa);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.Synchronous_data_hs13)) == body.Length)
                    {
                        var hs130 = (Struct_test.Synchronous_data_hs13)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data_hs13));
                        RD_13.setSync(hs130);
                    }
                    RD_Q12D.setSync_Q12D(body);
                    RD_Active.setSynData_AT1800D(body);
                    break;
                // Mode 202 stops at the first handler that takes the body: LT110C_A through its
                // own test, then DK, RENTANIX and M_One by size. Anything else goes to
                // setWholeSyn.
                case 202:
                    if (RD_Active.setSynData_LT110C_A(body)) { break; }
                    if (Marshal.SizeOf(typeof(SynData_DK)) == body.Length)
                    {
                        var sdk = (SynData_DK)UDP_tool.BytesToStuct(body, typeof(SynData_DK));
                        RD_DK.setSync(sdk);
                        break;
                    }
                    if (Marshal.SizeOf(typeof(SynData_RENTANIX)) == body.Length)
                    {
                        var rentanix = (SynData_RENTANIX)UDP_tool.BytesToStuct(body, typeof(SynData_RENTANIX));
                        RD_DK.setRENTANIXSynData(rentanix);
                        break;
                    }
                    if (Marshal.SizeOf(typeof(Syncdata_M_One)) == body.Length)
                    {
                        var HS_One = (Syncdata_M_One)UDP_tool.BytesToStuct(body, typeof(Syncdata_M_One));
                        RD_HS.setSync_M_One(HS_One);
                    }
                    else 
                    {
                        
                        setWholeSyn(body);
                    }
                    break;
                // Mode 203 accepts three layouts by size, and a body of any other length is
                // ignored.
                case 203:
                    if (Marshal.SizeOf(typeof(Struct_test.Syncdata_44)) == body.Length)
                    {
                        var syn_44 = (Struct_test.Syncdata_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44));
                        RD_44.setSync(syn_44);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.Syncdata_YW23)) == body.Length)
                    {
                        var YW_23 = (Struct_test.Syncdata_YW23)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_YW23));
                        RD_YW23.setSync(YW_23);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.YW_Syn23)) == body.Length)
                    {
                        var YW_23 = (Struct_test.YW_Syn23)UDP_tool.BytesToStuct(body, typeof(Struct_test.YW_Syn23));
                        RD_YW23.setSync_new(YW_23);
                    }
                    break;
                // Mode 206 hands the raw body to RD_Active.setSynData_LND118 without a size check
                // here.
                case 206:
                    RD_Active.setSynData_LND118(body);
                    break;
                case 404: setWholeSyn(body); break;
                // Modes 606, 707, 708 and all unlisted modes, including the 0 forced above, parse
                // nothing in this switch.
                case 606:
                case 707:
                case 708:
                default: break;
            }
            // Initial_Sync and Last_Sync are assigned only while null, so here each keeps the
            // first accepted body as the same array reference. Afterwards the body is copied
            // through setCopyData only when UDP_tool.isReceiveSyn is false.
            if (QuanJu.Initial_Sync == null)
            {
                QuanJu.Initial_Sync = body;
            }
            if (QuanJu.Last_Sync == null)
            {
                QuanJu.Last_Sync = body;
            }
            /*********
             *如果正收到同步信号，就不记录每一个的复制数据
             ***/
            if (!UDP_tool.isReceiveSyn) setCopyData(body);
        }
        /// <summary>
        /// 全数据同步值接收
        /// </summary>
        /// <param name="body"></param>
        static void setWholeSyn(byte[] body)
        {
            // The first size match wins, in the order listed. A body matching none of the nine
            // layouts changes nothing. Both the Syncdata_44_MIDARA and the Syncdata_44_115 layouts
            // go to setSync_MIDARA overloads.
            if (Marshal.SizeOf(typeof(Struct_test.Syncdata_44)) == body.Length)
            {
                var syn_44 = (Struct_test.Syncdata_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44));
                RD_44.setSync(syn_44);
            }
            else if(Marshal.SizeOf(typeof(Syncdata_44_114)) == body.Length){
                var midara44_114 = (Syncdata_44_114)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_114));
                RD_44_MIDARA.setSync_114(midara44_114);
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Syncdata_44_MIDARA)) == body.Length)
            {
                var midara44 = (Struct_test.Syncdata_44_MIDARA)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44_MIDARA));
                RD_44_MIDARA.setSync_MIDARA(midara44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_44_115)) == body.Length)
            {
                var midara44 = (Syncdata_44_115)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_115));
                RD_44_MIDARA.setSync_MIDARA(midara44);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_44_116)) == body.Length)
            {
                var midara44_116 = (Syncdata_44_116)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_116));
                RD_44_MIDARA.setSync_116(midara44_116);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_Ixratra)) == body.Length)
            {
                var dk107_ixratra = (Syncdata_Ixratra)UDP_tool.BytesToStuct(body, typeof(Syncdata_Ixratra));
                RD_44_MIDARA.setSync_IXRATRA(dk107_ixratra);
            }
            else if (Marshal.SizeOf(typeof(SynData_Ixratra117)) == body.Length)
            {
                var dk117_ixratra = (SynData_Ixratra117)UDP_tool.BytesToStuct(body, typeof(SynData_Ixratra117));
                RD_44.setSynData_IXRATRA117(dk117_ixratra);
            }
            else if (Marshal.SizeOf(typeof(SynData_Fentetro118)) == body.Length)
            {
                var dk = (SynData_Fentetro118)UDP_tool.BytesToStuct(body, typeof(SynData_Fentetro118));
                RD_44.setSynData_Fentetro118(dk);
            }
            else if (Marshal.SizeOf(typeof(SynData_GALVEMEX)) == body.Length)
            {
                var dk = (SynData_GALVEMEX)UDP_tool.BytesToStuct(body, typeof(SynData_GALVEMEX));
                RD_44.setSynData_GALVEMEX(dk);
            }
        }
        /// <summary>
        /// Sync layouts for modes 101 and 102, matched by exact size in order. Four go to RD_12 and
        /// hs13 goes to RD_13, and an unmatched body is ignored.
        /// </summary>
        static void set102Syn(byte[] body)
        {
            if (Marshal.SizeOf(typeof(Syncdata_1To1_2)) == body.Length)
            {
                var s1 = (Syncdata_1To1_2)UDP_tool.BytesToStuct(body, typeof(Syncdata_1To1_2));
                RD_12.setSync_1To1_2(s1);
            }
            else if (Marshal.SizeOf(typeof(Syncdata_g)) == body.Length)
            {
                var g = (Syncdata_g)UDP_tool.BytesToStuct(body, typeof(Syncdata_g));
                RD_12.setSync_g(g);
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Synchronous_data)) == body.Length)
            {
                var s = (Struct_test.Synchronous_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data));
                RD_12.setSync(s);
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Synchronous_data1)) == body.Length)
            {
                var s1 = (Struct_test.Synchronous_data1)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data1));
                RD_12.setSync1(s1);
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Synchronous_data_hs13)) == body.Length)
            {
                var hs130 = (Struct_test.Synchronous_data_hs13)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data_hs13));
                RD_13.setSync(hs130);
            }
        }
        /// <summary>
        /// Three heartbeat handlers test the body themselves and return true when they take it, and
        /// the first true ends the method. The _44 layout is then matched by size before modeNum is
        /// read, so it applies under every mode.
        /// </summary>
        public static void setBasc(byte[] body, Int16 modeNum)
        {
            if(RD_Active.setHeart_Inf(body)) { return; }
            if(RD_44.setHeart_Inf117(body)) { return; }
            if (RD_44.setHeart_Inf118(body)){ return; }
            if (Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information_44)) == body.Length)
            {
                var u44 = (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                RD_44.setBasc(u44);
                return;
            }
            switch (modeNum)
            {
                // Modes 101 and 102 try four layouts by exact size. The last one is T_Inf_400_100
                // and goes to RD_Q12D, not RD_12.
                case 101:
                case 102:
                    if (Marshal.SizeOf(typeof(Heart_Inf_1To1_2)) == body.Length)
                    {
                        var u1 = (Heart_Inf_1To1_2)UDP_tool.BytesToStuct(body, typeof(Heart_Inf_1To1_2));
                        RD_12.setBasc_T_V(u1);
                    }
                    else if (Marshal.SizeOf(typeof(T_V_information_g)) == body.Length)
                    {
                        var g = (T_V_information_g)UDP_tool.BytesToStuct(body, typeof(T_V_information_g));
                        RD_12.setBasc_T_V(g);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information)) == body.Length)
                    {
                        var s = (Struct_test.T_V_I_C_F_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information));
                        RD_12.setBasc(s);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.T_Inf_400_100)) == body.Length)
                    {
                        var q = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100));
                        RD_Q12D.setBasc(q);
                    }
                    break;
                // Mode 103 accepts a body equal in length to T_Inf_400_100 or longer than it, and
                // both go through the same conversion to RD_Q12D.setBasc. Shorter bodies are
                // ignored.
                case 103:
                    if (Marshal.SizeOf(typeof(Struct_test.T_Inf_400_100)) == body.Length)
                    {
                        var q = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100)); 
                        RD_Q12D.setBasc(q);
                    }
                    else if (Marshal.SizeOf(typeof(Struct_test.T_Inf_400_100)) < body.Length)
                    {
                        var s = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100));
                        RD_Q12D.setBasc(s);
                    }
                    break;
                // Mode 202 parses only the M_One heartbeat layout; other lengths are ignored.
                case 202:
                    if (Marshal.SizeOf(typeof(Heart_Inf_M_One)) == body.Length)
                    {
                        var HS_One = (Heart_Inf_M_One)UDP_tool.BytesToStuct(body, typeof(Heart_Inf_M_One));
                        RD_HS.setBasc_T_V(HS_One);
                    }
                    break;
                // Modes 203, 303, 404, 505 and all others have no heartbeat parsing here.
                case 203:
                case 303:
                    break;
                case 404: break;
                case 505: break;
                case 606:
                case 707:
                case 708:
                default: break;
            }
        }
        /// <summary>
        /// Codes 2, 6 or 7 on any output channel return 1 immediately, and 3, 4 or 5 make s = 3.
        /// For example, clips [3, 0] give 3 and clips [0, 6] give 1.
        /// </summary>
        public static int getState()
        {
            int s = 0;
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                switch (Clipboard.getCHOutput(i).Clip)
                {
                    case 2:
                    case 6:
                    case 7: return 1;

                    case 3:
                    case 4:
                    case 5:
                        s = 3;
                        break;

                    default: continue;
                }
            }
            // A clip of 9 on any output returns 4. Because the first loop returns before this one,
            // clips [9, 2] give 1, while [3, 9] give 4.
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                if (Clipboard.getCHOutput(i).Clip == 9) return 4;
            }

            // Only when no output had 3, 4 or 5: RunNum 1 gives 2, RunNum 3 gives 5, and otherwise
            // RunState true gives 2. With none of these, s is 0 and 0 is returned.
            if (s == 0)
            {
                if (QuanJu.Basic1.RunNum == 1) return 2;
                if (QuanJu.Basic1.RunNum == 3) return 5;
                if (QuanJu.Basic1.RunState) return 2;
            }
            return s;
        }
        /// <summary>
        /// 同步数据整数据保存
        /// </summary>
        /// <param name="body"></param>
        public static void setCopyData(byte[] body)
        {
            // Setting isReceiveSyn makes setSync skip the copy for later bodies until the flag is
            // cleared. ToList builds a new list, so BsTongbu does not follow later changes to the
            // body array.
            UDP_tool.isReceiveSyn = true;
            QuanJu.BsTongbu = body.ToList();
        }

        /// <summary>
        /// 场景保存recall结果接收
        /// </summary>
        /// <param name="body"></param>
        public static void setSave_Recall(byte[] body)
        {
            // Three name-table layouts are told apart by exact size. A body of any other length
            // leaves Names null and returns without touching SaveNames.
            Struct_test.Save_Recall_Name[] Names = null;
            if (Marshal.SizeOf(typeof(Struct_test.Save_Recall_NameS)) == body.Length)
            {
                Names = ((Struct_test.Save_Recall_NameS)UDP_tool.BytesToStuct(body,
                   typeof(Struct_test.Save_Recall_NameS))).Names;
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Save_Recall_NameS_24)) == body.Length)
            {
                Names = ((Struct_test.Save_Recall_NameS_24)UDP_tool.BytesToStuct(body,
                    typeof(Struct_test.Save_Recall_NameS_24))).Names;
            }
            else if (Marshal.SizeOf(typeof(Save_Recall_NameS_40)) == body.Length)
            {
                Names = ((Save_Recall_NameS_40)UDP_tool.BytesToStuct(body,
                    typeof(Save_Recall_NameS_40))).Names;
            }
            if (Names == null) return;
            for (int i = 0; i < Names.Length; i++)
            {
                // Each raw name is decoded with the system default encoding and its trailing NUL
                // bytes trimmed. Slots are numbered from 1, so Names[0] goes to slot 1 and
                // Names[4] to slot 5.
                String names = Encoding.Default.GetString(Names[i].name).TrimEnd('\0');
                QuanJu.SaveNames.setSaveName(i + 1, names);
            }
        }

        /// <summary>
        /// On old1to2 models channel 0 sets the High limiter fields and any other channel the Bass
        /// ones, all stored as received.
        /// </summary>
        public static void setRMS(Struct_test.RMS_Limiter_data RMS_data, Int32 ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighPowerlimit = RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                    QuanJu.CH1To2s.HighPowerlimit_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                    QuanJu.CH1To2s.HighPowerlimit_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                    QuanJu.CH1To2s.High_RMSPass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                    QuanJu.CH1To2s.HighRMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                    QuanJu.CH1To2s.RMS1_max = RMS_data.RMS_Limiter_max;
                }
                else
                {
                    QuanJu.CH1To2s.BassPowerlimit = RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                    QuanJu.CH1To2s.BassPowerlimit_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                    QuanJu.CH1To2s.BassPowerlimit_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                    QuanJu.CH1To2s.Bass_RMSPass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                    QuanJu.CH1To2s.BassRMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                    QuanJu.CH1To2s.RMS2_max = RMS_data.RMS_Limiter_max;
                }
            }
            else
            {
                // Other models write the output channel from Clipboard.getCHOutput, with threshold
                // and maximum rounded to one decimal. Unlike setInputRMSLimiter there is no
                // above-10 filter, so 8.26 is stored as 8.3.
                var chO = Clipboard.getCHOutput(ch);
                chO.RMS_Value = (float)Math.Round(RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds, 1);
                chO.RMS_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chO.RMS_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chO.RMS_Bypass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chO.RMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                chO.RMS_max = (float)Math.Round(RMS_data.RMS_Limiter_max, 1);
                // RMS_Copydata takes this structure only while its threshold equals 12345. The
                // old1to2 branch above never updates it.
                if (QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds == 12345f)
                {
                    QuanJu.RMS_Copydata = RMS_data;
                }
            }
        }
        /// <summary>
        /// On old1to2 models channel 0 sets the High clip fields and any other channel the Bass
        /// ones, stored as received.
        /// </summary>
        public static void setPeak(Struct_test.peak_Limiter_data Peak_data, Int32 ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip = Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                    QuanJu.CH1To2s.HighClip_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
                    QuanJu.CH1To2s.HighClip_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
                    QuanJu.CH1To2s.High_peakPass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                    QuanJu.CH1To2s.peak1_max = Peak_data.peak_Limiter_max;

                }
                else
                {
                    QuanJu.CH1To2s.BassClip = Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                    QuanJu.CH1To2s.BassClip_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
                    QuanJu.CH1To2s.BassClip_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
                    QuanJu.CH1To2s.Bass_peakPass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                    QuanJu.CH1To2s.peak2_max = Peak_data.peak_Limiter_max;
                }
            }
            // These writes follow the old1to2 branch on every model. Old1to2 models therefore also
            // update the output channel object for ch, with threshold and peak_max rounded to one
            // decimal.
            var chO = Clipboard.getCHOutput(ch);
            chO.Peak_Value = (float)Math.Round(Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds,1);
            chO.Peak_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
            chO.Peak_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
            chO.Peak_Bypass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
            chO.peak_max = (float)Math.Round(Peak_data.peak_Limiter_max,1);
            // Peak_Copydata takes this structure only while its threshold equals 12345.
            if (QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds == 12345f)
            {
                QuanJu.Peak_Copydata = Peak_data;
            }
        }

        /// <summary>
        /// Whole-channel data: the Syncdata_ch layout is converted and kept as synch_Copydata, the
        /// MIDARA layout is kept as raw bytes in synch_Copydata_bs, and other lengths are ignored.
        /// </summary>
        public static void setCH_data(byte[] body)
        {
            if (Marshal.SizeOf(typeof(Struct_test.Syncdata_ch)) == body.Length)
            {
                var sd = (Struct_test.Syncdata_ch)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_ch));
                QuanJu.synch_Copydata = sd;
            }
            else if (Marshal.SizeOf(typeof(Struct_test.Syncdata_ch_MIDARA)) == body.Length)
            {
                QuanJu.synch_Copydata_bs = body;
            }
            
        }
        /// <summary>
        /// Reassembles a multi-packet transfer into QuanJu.IOS_Data. Each packet carries its step
        /// number, the total packet count and the length used in its last packet.
        /// </summary>
        public static void setIOS_data(byte[] body)
        {
            var IOSvalue = (Struct_test.IOS_send_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.IOS_send_data));
            // Step 1 always restarts the transfer: the expected total becomes IOS_MaxStep and the
            // buffer is replaced. A one-packet transfer is trimmed to packets_lenth right away
            // when that length fits the data.
            if (IOSvalue.step_count == 1)
            {
                QuanJu.IOS_MaxStep = IOSvalue.sum_packets_count;
                QuanJu.IOS_Data = IOSvalue.send_data;
                if (IOSvalue.sum_packets_count == 1 && IOSvalue.send_data != null
                    && IOSvalue.packets_lenth >= 0 && IOSvalue.packets_lenth <= IOSvalue.send_data.Length)
                {
                    QuanJu.IOS_Data = UDP_tool.byteCut(IOSvalue.send_data, 0, IOSvalue.packets_lenth);
                }
            }
            else
            {
                // A later packet is dropped when no transfer is open, when its step is not exactly
                // one more than the last accepted step, or when it is past the total. So a
                // repeated step 2 after step 2 is ignored, and so is a step 3 arriving before step
                // 2.
                if (QuanJu.IOS_Data == null || IOSvalue.step_count != QuanJu.IOS_Step + 1
                    || IOSvalue.step_count > QuanJu.IOS_MaxStep)
                {
                    return;
                }
                var bytess = IOSvalue.send_data;
                // Only the final packet is trimmed to packets_lenth. If that length is negative or
                // exceeds the data, the packet is dropped and the transfer stays open.
                if (IOSvalue.step_count == IOSvalue.sum_packets_count)
                {
                    if (bytess == null || IOSvalue.packets_lenth < 0 || IOSvalue.packets_lenth > bytess.Length)
                    {
                        return;
                    }
                    bytess = UDP_tool.byteCut(bytess, 0, IOSvalue.packets_lenth);
                }
                QuanJu.IOS_Data = UDP_tool.byteMerger(QuanJu.IOS_Data, bytess);
            }
            QuanJu.IOS_Step = IOSvalue.step_count;
            // When the final step arrives, the buffer must equal (count - 1) * 2048 +
            // packets_lenth. With 3 packets and a last length of 500 that is 4596 bytes; a match
            // sets IOS_Step to 4804435, and a mismatch replaces the buffer with a one-byte array.
            if (IOSvalue.step_count == IOSvalue.sum_packets_count)
            {
                var last = (IOSvalue.sum_packets_count - 1) * 2048 + IOSvalue.packets_lenth;
                if (QuanJu.IOS_Data.Length == last)
                {
                    QuanJu.IOS_Step = 4804435;
                }
                else
                {
                    QuanJu.IOS_Data = new byte[1];
                }
            }

        }
        /// <summary>
        /// The body is forced to the size of Remote_server_struct before conversion. A 10-byte body
        /// for a 16-byte structure gets 6 zero bytes appended, and a longer one is cut to 16, so
        /// the size check below passes after either adjustment.
        /// </summary>
        public static void setSN_table(byte[] body)
        {
            var sz = Marshal.SizeOf(typeof(Remote_server_struct));
            if (sz > body.Length)
            {
                body = UDP_tool.byteMerger(body, new byte[sz - body.Length]);
            }
            else if (body.Length > sz)
            {
                body = UDP_tool.byteCut(body, 0, sz);
            }
            if (sz == body.Length)
            {
                var rss = (Remote_server_struct)UDP_tool.BytesToStuct(body, typeof(Remote_server_struct));
                
                QuanJu.SNumber_table.setItemData(rss);
            }
        }
        /// <summary>
        /// A 2048-byte body is read as FIR_DATA512 coefficients, and a 2080-byte body as FIR_DATA,
        /// which also carries a name. Other lengths leave Copy_FIR and Copy_FIRName unchanged, but
        /// Copy_FIR_bs is set to the body for every length.
        /// </summary>
        public static void setFirData(byte[] body)
        {
            if(body.Length == 2048)
            {
                QuanJu.Copy_FIR = ((Struct_test.FIR_DATA512)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_DATA512))).fir_data;

            }else if(body.Length == 2080)
            {
                var firs = (FIR_DATA)UDP_tool.BytesToStuct(body, typeof(FIR_DATA));
                QuanJu.Copy_FIR = firs.fir_data;
                QuanJu.Copy_FIRName = Clipboard.BytestoString(firs.fir_name);
            }
            QuanJu.Copy_FIR_bs = body;
        }
        /// <summary>
        /// The body is kept as ChOut_Copydata only when its length equals one of the six speaker
        /// lengths held in QuanJu; other bodies are ignored.
        /// </summary>
        public static void setSpeakerData(byte[] body)
        {
            if(QuanJu.Speakerlenth_117 == body.Length || QuanJu.Speakerlenth_116 == body.Length || QuanJu.Speakerlenth_115 == body.Length
                || QuanJu.Speakerlenth_Ixratra == body.Length || QuanJu.Speakerlenth_Fentetro == body.Length || QuanJu.Speakerlenth_GALVEMEX == body.Length)
            {
                QuanJu.ChOut_Copydata = body;
            }
        }
        /// <summary>
        /// duan 0 to 3 picks one of four mix slots on the input channel from Clipboard.getCHInput,
        /// and any other value changes nothing. Mute is true when its field equals 1, and the
        /// volume is rounded to one decimal, for example -6.25 becomes -6.2 under to-even rounding.
        /// </summary>
        public static void setSound_MixData(Struct_test.routing_matrix rmatrixData, Int32 ch, Int32 duan)
        {
            Sound_Mixing soundMix = Clipboard.getCHInput(ch).sound_Mix;
            switch (duan)
            {
                case 0:
                    soundMix.Mute_Mix1 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix1 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 1:
                    soundMix.Mute_Mix2 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix2 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 2:
                    soundMix.Mute_Mix3 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix3 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 3:
                    soundMix.Mute_Mix4 = rmatrixData.mute_matrix.mute == 1;
                    soundMix.Vol_Mix4 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
            }
        }
        /// <summary>
        /// 功率分配接收处
        /// </summary>
        /// <param name="data"></param>
        public static void setPowerAllot(byte[] data) {
            // The body must be exactly the size of Power_Allot, and a null body is also rejected.
            // The first four output channels each take the entry at their own index from the four
            // arrays.
            if(data == null || data.Length != Marshal.SizeOf(typeof(Power_Allot)))
            {
                return;
            }
            Power_Allot power = (Power_Allot)UDP_tool.BytesToStuct(data, typeof(Power_Allot));
            for (int i=0;i< 4; i++){
                var chO = Clipboard.getCHOutput(i);
                chO.AllotDzDy = power.DZDY_Mode[i];
                chO.AllotLoad = power.Load[i];
                chO.AllotVoltage = power.Voltage[i];
                chO.AllotAuto = power.Auto[i];
            }
        }
        /// <summary>
        /// Header chx selects the EQ page through Clipboard.getCHOutput_EQ. A segment outside the
        /// band list is ignored, and otherwise the band type is stored and Set_Type refreshes that
        /// one band.
        /// </summary>
        public static void setType(Struct_test.structHeader header, byte[] body){
            var input = Clipboard.getCHOutput_EQ(header.chx);
            int seg = header.Segment;
            if (seg < 0 || seg >= input.eq_math.EQ_duan_list.Count()) return;
            var type = (Struct_test.type_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.type_data));
            input.eq_math.EQ_duan_list[header.Segment].EQduan_type = type.type_datas;
            input.Set_Type(header.Segment);
        }
        /// <summary>
        /// The segment must index both the band list and the text boxes. Q is rounded to two
        /// decimals for both, so 0.7071 becomes 0.71 in the model and the box, and EQinvalidate
        /// then redraws that band.
        /// </summary>
        public static void setQ(Struct_test.structHeader header, byte[] body)
        {
            var input = Clipboard.getCHOutput_EQ(header.chx);
            int seg = header.Segment;
            if (seg < 0 || seg >= input.eq_math.EQ_duan_list.Count() || seg >= input.eq_math.My_EQs.Count()) return;
            var Q = (Struct_test.Q_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Q_data));
            input.eq_math.EQ_duan_list[header.Segment].EQduan_Q = Math.Round(Q.Q_datas,2);
            input.eq_math.My_EQs[header.Segment].Q.Text = Math.Round(Q.Q_datas, 2).ToString();
            Clipboard.EQinvalidate(input, header.Segment);
        }
        /// <summary>
        /// Same segment check as setQ. The frequency becomes a canvas X through HzForX, the text
        /// shows it with the fraction dropped, and EQinvalidate redraws that band.
        /// </summary>
        public static void setFreq(Struct_test.structHeader header, byte[] body)
        {
            var input = Clipboard.getCHOutput_EQ(header.chx);
            int seg = header.Segment;
            if (seg < 0 || seg >= input.eq_math.EQ_duan_list.Count() || seg >= input.eq_math.My_EQs.Count()) return;
            var fre = (Struct_test.freq_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.freq_data));
            input.eq_math.EQ_duan_list[header.Segment].EQduan_Hz = input.eq_math.HzForX(fre.freq_datas);
            input.eq_math.My_EQs[header.Segment].Fre.Text = ((int)fre.freq_datas).ToString();
            Clipboard.EQinvalidate(input, header.Segment);
        }
        /// <summary>
        /// Boost is rounded to two decimals before dBForY and before display, while the frequency
        /// goes through HzForX and the int cast. Both values belong to one band, which is redrawn
        /// once through EQinvalidate.
        /// </summary>
        public static void setFreq_and_Boost(Struct_test.structHeader header, byte[] body)
        {
            var input = Clipboard.getCHOutput_EQ(header.chx);
            int seg = header.Segment;
            if (seg < 0 || seg >= input.eq_math.EQ_duan_list.Count() || seg >= input.eq_math.My_EQs.Count()) return;
            var dataset = (Struct_test.filter_freq_and_boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.filter_freq_and_boost_data));
            input.eq_math.EQ_duan_list[header.Segment].EQduan_Boost = input.eq_math.dBForY(Math.Round(dataset.f_boost.boost_datas, 2));
            input.eq_math.EQ_duan_list[header.Segment].EQduan_Hz = input.eq_math.HzForX(dataset.f_freq.freq_datas);
            input.eq_math.My_EQs[header.Segment].Boost.Text = Math.Round(dataset.f_boost.boost_datas, 2).ToString();
            input.eq_math.My_EQs[header.Segment].Fre.Text = ((int)dataset.f_freq.freq_datas).ToString();
            Clipboard.EQinvalidate(input, header.Segment);
        }
    }
}
