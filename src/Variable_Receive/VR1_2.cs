/*
 * Stores received settings for an input stage and high and bass outputs in quan.CH1To2, one setter
 * per parameter. Apart from setVolumeInput, the setters take an index matched against the
 * constants input, out_H and out_L, and write the matching field. An index outside a setter's
 * cases writes nothing. Byte flags become true only when they equal 0x01. setClip and setFault
 * share Clip1 and Clip2 as a three-state code: 0x00 for none, 0x01 written by setFault for the
 * channel itself and 0x02 written by setClip for the others, with 0x01 winning over 0x02.
 */
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Variable_Receive
{
    class VR1_2
    {
        /// <summary>
        /// Every setter writes into the CH1To2 member of this QuanJu instance.
        /// </summary>
        QuanJu quan = new QuanJu();     

        /// <summary>
        /// Index values the setters accept: 0 selects the input stage, 1 the high output and 2 the
        /// bass output.
        /// </summary>
        private const int input = 0;        //输入
        private const int out_H = 1;        //高音
        private const int out_L = 2;        //低音

        /// <summary>
        /// 设置输入音量大小
        /// </summary>
        /// <param name="vol"></param>
        public void setVolumeInput(double vol)
        {
            // Volume takes no index and goes straight to VolumeInput.
            quan.CH1To2.VolumeInput = vol;          //设置音量大小
        }
        
        /// <summary>
        /// 设置通道延迟大小
        /// </summary>
        /// <param name="index"></param>
        /// <param name="delay"></param>
        public void setDelay(int index, double delay)
        {
            // Delay can be set on all three stages. For example, setDelay(2, 1.5) stores 1.5 in
            // BassDelay, while setDelay(5, 1.5) changes nothing.
            switch (index)
            {
                case input:
                    {
                        quan.CH1To2.DelayInput = delay;     //设置输入延迟大小
                    }
                    break;
                case out_H:
                    {
                        quan.CH1To2.HighDelay = delay;      //设置高音延迟大小
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassDelay = delay;      //设置低音延迟大小
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置通道增益大小
        /// </summary>
        /// <param name="index"></param>
        /// <param name="gain"></param>
        public void setGain(int index, double gain)
        {
            // Gain uses the same index mapping as setDelay, including ignoring unknown indexes.
            switch (index)
            {
                case input:
                    {
                        quan.CH1To2.GainInput = gain;       //设置输入增益大小
                    }
                    break;
                case out_H:
                    {
                        quan.CH1To2.HighGain = gain;        //设置高音增益大小
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassGain = gain;        //设置低音增益大小
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置通道静音
        /// </summary>
        /// <param name="index"></param>
        /// <param name="mute"></param>
        public void setMute(int index, byte mute)
        {
            switch (index)
            {
                case input:
                    {
                        // Only the byte 0x01 mutes; 0x00 and every other value unmute, so
                        // setMute(1, 0x02) sets HighMute to false.
                        quan.CH1To2.muteInput = (mute == 0x01) ? true : false;      //是否输入静音
                    }
                    break;
                case out_H:
                    {
                        quan.CH1To2.HighMute = (mute == 0x01) ? true : false;       //是否高音静音
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassMute = (mute == 0x01) ? true : false;       //是否低音静音
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置通道隔相
        /// </summary>
        /// <param name="index"></param>
        /// <param name="Inverted"></param>
        public void setPolarity(int index, byte Inverted)
        {
            // Polarity exists only for the outputs; index 0 falls into default and changes
            // nothing. 0x01 sets the flag, and any other byte clears it.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighPolarity = (Inverted == 0x01) ? true : false;       //是否高音隔相
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassPolarity = (Inverted == 0x01) ? true : false;       //是否低音隔相
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置峰值限幅器阈值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="peak_Limiter_Thresholds"></param>
        public void setPeakThreshold(int index, double peak_Limiter_Thresholds)
        {
            // Peak limiter threshold for each output, stored in HighClip or BassClip; the input
            // index is ignored.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighClip = peak_Limiter_Thresholds;     //设置高音峰值限幅阈值
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassClip = peak_Limiter_Thresholds;     //设置低音峰值限幅阈值
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 峰值限幅器保持时间
        /// </summary>
        /// <param name="index"></param>
        /// <param name="peak_Limiter_holds"></param>
        public void setPeakKeepTime(int index, double peak_Limiter_holds)
        {
            // Hold time of the same peak limiter, using the output-only mapping of
            // setPeakThreshold.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighClip_KeepTime = peak_Limiter_holds;     //设置高音峰值限幅器保持时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassClip_KeepTime = peak_Limiter_holds;     //设置低音峰值限幅器保持时间
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 峰值限幅器结束时间
        /// </summary>
        /// <param name="index"></param>
        /// <param name="peak_Limiter_Decays"></param>
        public void setPeakEndTime(int index, double peak_Limiter_Decays)
        {
            // Decay time of the peak limiter, the third of its values after threshold and hold
            // time, stored in the endTime field of the chosen output.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighClip_endTime = peak_Limiter_Decays;     //设置高音峰值限幅器结束时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassClip_endTime = peak_Limiter_Decays;     //设置低音峰值限幅器结束时间
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 峰值限幅器是否旁路
        /// </summary>
        /// <param name="index"></param>
        /// <param name="peak_Limiter_Pass"></param>
        public void setPeakBypass(int index, bool peak_Limiter_Pass)
        {
            // Takes a bool directly rather than a byte flag, so no 0x01 test is applied.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.High_peakPass = peak_Limiter_Pass;          //设置高音峰值限幅器是否旁路
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.Bass_peakPass = peak_Limiter_Pass;          //设置低音峰值限幅器是否旁路
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置限幅器阈值大小
        /// </summary>
        /// <param name="index"></param>
        /// <param name="RMS_Limiter_Thresholds"></param>
        public void setLimiterThreshold(int index, double RMS_Limiter_Thresholds)
        {
            // RMS limiter threshold for each output, kept in the Powerlimit fields and separate
            // from the peak limiter values above.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighPowerlimit = RMS_Limiter_Thresholds;    //设置高音限幅器阈值
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassPowerlimit = RMS_Limiter_Thresholds;    //设置低音限幅器阈值
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Attack time of the RMS limiter, stored in the StartTime field of the chosen output;
        /// index 0 is ignored.
        /// </summary>
        public void setLimiterStartTime(int index, double RMS_Limiter_Attacks)
        {
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighPowerlimit_StartTime = RMS_Limiter_Attacks;//设置高音限幅器开始时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassPowerlimit_StartTime = RMS_Limiter_Attacks;//设置低音限幅器开始时间
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Release time of the RMS limiter, stored in the endTime field. Together with the two
        /// setters above, it completes the RMS limiter setting for an output.
        /// </summary>
        public void setLimiterEndTime(int index, double RMS_Limiter_Releases)
        {
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To2.HighPowerlimit_endTime = RMS_Limiter_Releases;  //设置高音限幅器结束时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To2.BassPowerlimit_endTime = RMS_Limiter_Releases;  //设置低音限幅器结束时间
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置与其他高低音的削顶状态
        /// </summary>
        /// <param name="index"></param>
        /// <param name="Clip_all"></param>
        public void setClip(int index, byte Clip_all)
        {
            // Records clipping reported for the other channels: a Clip_all of 0x01 stores 0x02,
            // and anything else stores 0x00. out_H uses Clip1 and out_L uses Clip2.
            switch (index)
            {
                case out_H:
                    {
                        // Because a 0x01 from setFault is never overwritten here, the channel's
                        // own state wins. For example, Clip1 at 0x01 followed by setClip(1, 0x00)
                        // stays 0x01.
                        if (quan.CH1To2.Clip1 != 0x01)      //1通道其他先已经设置削顶
                        {
                            quan.CH1To2.Clip1 = (Clip_all==0x01) ? (byte)0x02: (byte)0x00;      //1通道其他是否已经设置削顶
                        }
                    }
                    break;
                case out_L:
                    {
                        if (quan.CH1To2.Clip2 != 0x01)      //2通道其他先已经设置削顶
                        {
                            quan.CH1To2.Clip2 = (Clip_all == 0x01) ? (byte)0x02:(byte)0x00;      //2通道其他是否已经设置削顶
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置该通道是否已经设置削顶
        /// </summary>
        /// <param name="index"></param>
        /// <param name="Fault_all"></param>
        public void setFault(int index, byte Fault_all)
        {
            // Records clipping of the channel itself, in the same Clip1 or Clip2 byte that setClip
            // uses.
            switch (index)
            {
                case out_H:
                    {
                        // A Fault_all of 0x01 stores 0x01; otherwise a 0x02 left by setClip is
                        // kept, and any other value becomes 0x00. For example, Clip1 at 0x02 then
                        // setFault(1, 0x01) gives 0x01, and a later setFault(1, 0x00) gives 0x00,
                        // since the 0x02 was already replaced.
                        quan.CH1To2.Clip1 = (Fault_all == 0x01) ? (byte)0x01 : (quan.CH1To2.Clip1== 0x02)? (byte)0x02 : (byte)0x00;      //1通道自己是否已经设置削顶
                    }
                    break;
                case out_L:
                    {
                        // The bass output follows the same rule through Clip2.
                        quan.CH1To2.Clip2 = (Fault_all == 0x01) ? (byte)0x01 : (quan.CH1To2.Clip2 == 0x02)? (byte)0x02 : (byte)0x00;     //2通道自己是否已经设置削顶
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
