/*
 * Routes receive-side channel settings such as volume, delay, gain, mute, polarity, peak, limiter,
 * clip and fault to one of two handler objects, chosen by selectIndex. A value of 12 sends each
 * call to vr1_2 and 13 sends it to vr1_3. Any other value silently drops the call. setDEQ does not
 * depend on selectIndex: it converts a filter/compressor struct into fields of the static
 * QuanJu.CH1_DEQ.
 */
using System;

namespace 上位机控制程序1.Variable_Receive
{
    class VRS
    {
        #region 变量
        /// <summary>
        /// Used only by the constructor, which reads its DEQ when selectIndex is 13.
        /// </summary>
        QuanJu quan = new QuanJu();

        /// <summary>
        /// Copied from QuanJu.TDNum once, when the instance is created, so later changes to TDNum
        /// do not re-route this instance. Because the field is public, assigning it directly
        /// changes where every later call goes.
        /// </summary>
        public int selectIndex = QuanJu.TDNum;
        VR1_2 vr1_2 = new VR1_2();
        VR1_3 vr1_3 = new VR1_3();
        /// <summary>
        /// Starts default-constructed and is replaced in the constructor only for selectIndex 13,
        /// so for 12 or other values it keeps the default instance.
        /// </summary>
        public VRDEQ vrDEQ = new VRDEQ();
       

        #endregion

        #region 构造函数
        public VRS()
        {
            // Field initializers run before this body, so selectIndex already holds the TDNum
            // value here.
            switch (selectIndex)
            {
                case 12:
                    break;

                case 13:
                    vrDEQ = new VRDEQ(quan.DEQ);
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region 功能函数
        /// <summary>
        /// index is not used: vr1_2 and vr1_3 receive only the volume, with no channel.
        /// </summary>
        public void setVolumeInput(int index, double vol)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setVolumeInput(vol);
                    break;

                case 13:
                    vr1_3.setVolumeInput(vol);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// index is passed through as the channel unchanged, and no range check is made at this
        /// level.
        /// </summary>
        public void setDelay(int index, double delay)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setDelay(index, delay);
                    break;

                case 13:
                    vr1_3.setDelay(index, delay);
                    break;

                default:
                    break;
            }
        }

        public void setGain(int index, double gain)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setGain(index, gain);
                    break;

                case 13:
                    vr1_3.setGain(index, gain);
                    break;

                default:
                    break;
            }
        }

        public void setMute(int index, byte mute)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setMute(index, mute);
                    break;

                case 13:
                    vr1_3.setMute(index, mute);
                    break;

                default:
                    break;
            }
        }

        public void setPolarity(int index, byte polarity)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setPolarity(index, polarity);
                    break;

                case 13:
                    vr1_3.setPolarity(index, polarity);
                    break;

                default:
                    break;
            }
        }

        public void setPeakThreshold(int index, double PeakThreshold)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setPeakThreshold(index, PeakThreshold);
                    break;

                case 13:
                    vr1_3.setPeakThreshold(index, PeakThreshold);
                    break;

                default:
                    break;
            }
        }

        public void setPeakKeepTime(int index, double PeakKeepTime)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setPeakKeepTime(index, PeakKeepTime);
                    break;

                case 13:
                    vr1_3.setPeakKeepTime(index, PeakKeepTime);
                    break;

                default:
                    break;
            }
        }

        public void setPeakEndTime(int index, double PeakEndTime)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setPeakEndTime(index, PeakEndTime);
                    break;

                case 13:
                    vr1_3.setPeakEndTime(index, PeakEndTime);
                    break;

                default:
                    break;
            }
        }

        //只有12的可用
        public void setPeakBypass(int index, bool bypass)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setPeakBypass(index, bypass);
                    break;

                // When selectIndex is 13 the call falls here and the bypass flag is discarded.
                default:
                    break;
            }
        }

        public void setLimiterThreshold(int index, double LimiterThreshold)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setLimiterThreshold(index, LimiterThreshold);
                    break;

                case 13:
                    vr1_3.setLimiterThreshold(index, LimiterThreshold);
                    break;

                default:
                    break;
            }
        }

        //13这里可用的
        public void setLimiterStartTime(int index, double LimiterStartTime)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setLimiterStartTime(index, LimiterStartTime);
                    break;

                case 13:
                    vr1_3.setLimiterStartTime(index, LimiterStartTime);
                    break;

                default:
                    break;
            }
        }

        //13这里可用
        public void setLimiterEndTime(int index, double LimiterEndTime)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setLimiterEndTime(index, LimiterEndTime);
                    break;

                case 13:
                    vr1_3.setLimiterEndTime(index, LimiterEndTime);
                    break;

                default:
                    break;
            }
        }

        //13可用
        public void setClip(int index, byte clip)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setClip(index, clip);
                    break;

                case 13:
                    vr1_3.setClip(index, clip);
                    break;

                default:
                    break;
            }
        }

        //13可用
        public void setFault(int index, byte fault)
        {
            switch (selectIndex)
            {
                case 12:
                    vr1_2.setFault(index, fault);
                    break;

                case 13:
                    vr1_3.setFault(index, fault);
                    break;

                default:
                    break;
            }
        }

        public void setDEQ(Struct_test.Dynamics_Processors_filter_compressor SB)
        {
            // YN is cleared before any field is written and set again only after the last one.
            // While it is false, CH1_DEQ may hold a mix of old and new values.
            QuanJu.CH1_DEQ.YN = false;
            QuanJu.CH1_DEQ.AttackTime = SB.filter_Attack.filter_Attacks;
            QuanJu.CH1_DEQ.HoldTime = SB.filter_hold.filter_hold;
            QuanJu.CH1_DEQ.ReleaseTime = SB.filter_Release.filter_Release;
            QuanJu.CH1_DEQ.Knee = SB.filter_Knee.filter_Knee;
            // The middle point of the three-point curve is used as the threshold. The same point
            // is b below.
            QuanJu.CH1_DEQ.Threshold = SB.filter_Point.filter_Point[1];
            float a = SB.filter_Point.filter_Point[0];
            float b = SB.filter_Point.filter_Point[1];
            float c = SB.filter_Point.filter_Point[2];
            // This is the expander ratio, rounded to two decimals. For example, with a = -90 and b
            // = -40 it is (95)/(50) = 1.9. The arithmetic is float, so a = b gives infinity or NaN
            // instead of throwing.
            QuanJu.CH1_DEQ.Expander = Math.Round(((b + 135f) / (b - a)), 2);
            // The third point is capped at 21, the same upper level used in the compressor
            // formula. With c capped, the ratio becomes 1 whenever b differs from 21.
            if (c > 21)
                c = 21;
            // This is the compressor ratio, rounded to two decimals. For example, with b = -40 and
            // c = -10 it is 61/30 = 2.0333, giving 2.03. If c equals b, the result is infinity or
            // NaN.
            QuanJu.CH1_DEQ.compressor = Math.Round((21 - b) / (c - b), 2);
            // Bypass is on only when bypass_datas is exactly 1, and any other value means not
            // bypassed.
            QuanJu.CH1_DEQ.isByPass = SB.filter_bypass.bypass_datas == 1;
            QuanJu.CH1_DEQ.YN = true;
        }
        #endregion
     }
}
