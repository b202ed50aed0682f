/*
 * Stores received settings for an input stage and high, alto and bass outputs in quan.CH1To3, one
 * setter per parameter. Apart from setVolumeInput, the setters pick the field through the
 * constants input, out_H, out_A and out_L. They ignore any index they do not handle, leaving
 * stored values as they were. Byte flags become true only for 0x01. The numbering differs from
 * VR1_2: there 2 means bass, here 2 means alto and bass is 3, so callers must use the mapping of
 * the class they call.
 */
namespace 上位机控制程序1.Variable_Receive
{
    class VR1_3
    {
        /// <summary>
        /// Every setter writes into the CH1To3 member of this QuanJu instance.
        /// </summary>
        QuanJu quan = new QuanJu();     
        
        /// <summary>
        /// 0 selects the input stage and 1 to 3 the outputs from high to bass; only these four
        /// values reach a field.
        /// </summary>
        private const int input = 0;        //输入
        private const int out_H = 1;        //高音
        /// <summary>
        /// The alto index moves bass to 3, where VR1_2 uses 2.
        /// </summary>
        private const int out_A = 2;        //中音
        private const int out_L = 3;        //低音
        /// <summary>
        /// 设置输入音量大小
        /// </summary>
        /// <param name="vol"></param>
        public void setVolumeInput(double vol)
        {
            // Volume takes no index and goes straight to VolumeInput.
            quan.CH1To3.VolumeInput = vol;          //设置音量大小
        }
        /// <summary>
        /// 设置通道延迟大小
        /// </summary>
        /// <param name="index"></param>
        /// <param name="delay"></param>
        public void setDelay(int index, double delay)
        {
            // Delay can be set on all four stages. For example, setDelay(3, 2.0) stores 2.0 in
            // BassDelay, while setDelay(4, 2.0) stores nothing.
            switch (index)
            {
                case input:
                    {
                        quan.CH1To3.DelayInput = delay;     //设置输入延迟大小
                    }
                    break;
                case out_H:
                    {
                        quan.CH1To3.HighDelay = delay;      //设置高音延迟大小
                    }
                    break;
                // Index 2 reaches AltoDelay here, whereas the same index selects BassDelay in
                // VR1_2.
                case out_A:     
                    {
                        quan.CH1To3.AltoDelay = delay;      //设置中音延迟大小
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassDelay = delay;      //设置低音延迟大小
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
            // Gain uses the same four-way mapping as setDelay; setGain(0, g) sets GainInput and
            // setGain(2, g) sets AltoGain.
            switch (index)
            {
                case input:
                    {
                        quan.CH1To3.GainInput = gain;       //设置输入增益大小
                    }
                    break;
                case out_H:
                    {
                        quan.CH1To3.HighGain = gain;        //设置高音增益大小
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoGain = gain;        //设置中音增益大小
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassGain = gain;        //设置低音增益大小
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
            // Mute covers the input stage and all three outputs.
            switch (index)
            {
                case input:
                    {
                        // Only 0x01 mutes; any other byte, such as 0x00 or 0xFF, unmutes.
                        quan.CH1To3.muteInput = (mute == 0x01) ? true : false;      //是否输入静音
                    }
                    break;
                case out_H:
                    {
                        quan.CH1To3.HighMute = (mute == 0x01) ? true : false;       //是否高音静音
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoMute = (mute == 0x01) ? true : false;       //是否中音静音
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassMute = (mute == 0x01) ? true : false;       //是否低音静音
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
            // Polarity applies only to the outputs, so index 0 falls into default. 0x01 sets the
            // flag, and any other byte clears it.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighPolarity = (Inverted == 0x01) ? true : false;       //是否高音隔相
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoPolarity = (Inverted == 0x01) ? true : false;       //是否中音隔相
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassPolarity = (Inverted == 0x01) ? true : false;       //是否低音隔相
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
            // Peak limiter threshold for each output, written to HighClip, AltoClip or BassClip;
            // index 0 writes nothing.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighClip = peak_Limiter_Thresholds;     //设置高音峰值限幅阈值
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoClip = peak_Limiter_Thresholds;     //设置中音峰值限幅阈值
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassClip = peak_Limiter_Thresholds;     //设置低音峰值限幅阈值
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
            // Hold time of the peak limiter, mapped like setPeakThreshold, so setPeakKeepTime(2,
            // t) sets AltoClip_KeepTime.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighClip_KeepTime = peak_Limiter_holds;     //设置高音峰值限幅器保持时间
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoClip_KeepTime = peak_Limiter_holds;     //设置中音峰值限幅器保持时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassClip_KeepTime = peak_Limiter_holds;     //设置低音峰值限幅器保持时间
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
            // Decay time of the peak limiter, stored in the Clip_endTime field of the chosen
            // output.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighClip_endTime = peak_Limiter_Decays;     //设置高音峰值限幅器结束时间
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoClip_endTime = peak_Limiter_Decays;     //设置中音峰值限幅器结束时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassClip_endTime = peak_Limiter_Decays;     //设置低音峰值限幅器结束时间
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
            // RMS limiter threshold for each output, held in the Powerlimit fields and separate
            // from the peak limiter values.
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighPowerlimit = RMS_Limiter_Thresholds;    //设置高音限幅器阈值
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoPowerlimit = RMS_Limiter_Thresholds;    //设置中音限幅器阈值
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassPowerlimit = RMS_Limiter_Thresholds;    //设置低音限幅器阈值
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Attack time of the RMS limiter, stored in the Powerlimit_StartTime field of the chosen
        /// output; index 0 is ignored.
        /// </summary>
        public void setLimiterStartTime(int index, double RMS_Limiter_Attacks)
        {
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighPowerlimit_StartTime = RMS_Limiter_Attacks;//设置高音限幅器开始时间
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoPowerlimit_StartTime = RMS_Limiter_Attacks;//设置中音限幅器开始时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassPowerlimit_StartTime = RMS_Limiter_Attacks;//设置低音限幅器开始时间
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Release time of the RMS limiter, stored in the Powerlimit_endTime field. For example,
        /// setLimiterEndTime(3, r) sets BassPowerlimit_endTime.
        /// </summary>
        public void setLimiterEndTime(int index, double RMS_Limiter_Releases)
        {
            switch (index)
            {
                case out_H:
                    {
                        quan.CH1To3.HighPowerlimit_endTime = RMS_Limiter_Releases;  //设置高音限幅器结束时间
                    }
                    break;
                case out_A:
                    {
                        quan.CH1To3.AltoPowerlimit_endTime = RMS_Limiter_Releases;  //设置中音限幅器结束时间
                    }
                    break;
                case out_L:
                    {
                        quan.CH1To3.BassPowerlimit_endTime = RMS_Limiter_Releases;  //设置低音限幅器结束时间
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
        /// <param name="clip"></param>
        public void setClip(int index, byte clip)
        {

        }
        /// <summary>
        /// 设置该通道是否已经设置削顶
        /// </summary>
        /// <param name="index"></param>
        /// <param name="fault"></param>
        public void setFault(int index, byte fault)
        {

        }
    }
}
