/*
 * Stores dynamic EQ settings, each received as a small struct, into one DEQ_Value. Each setter
 * takes a zero-based slot number and a struct carrying a single value. A switch then copies that
 * value into the matching field of DEQ. Slot numbers that no case covers reach the default branch
 * and leave DEQ unchanged. The constructor that takes a DEQ_Value replaces the one created by the
 * field initializer, and the parameterless constructor keeps that initial one.
 */
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Variable_Receive
{
    class VRDEQ
    {
        public int index;
        /// <summary>
        /// Every setter below writes into this value, and each call changes at most one of its
        /// fields.
        /// </summary>
        public DEQ_Value DEQ = new DEQ_Value();
        QuanJu quan = new QuanJu();

        
        /// <summary>
        /// Replaces the DEQ created by the field initializer with the caller's value before any
        /// setter runs.
        /// </summary>
        public VRDEQ(DEQ_Value deq)
        {
            DEQ = deq;
        }

        public VRDEQ()
        {
            
        }
        /// <summary>
        /// 分别端设置中心频率
        /// </summary>
        /// <param name="SB"></param>
        public void setFreq(int duan, Struct_test.Dynamics_Processors_filter_freq SB)
        {
            // Three bands map by slot: 0 writes LowHz, 1 writes MidHz and 2 writes HighHz. For
            // example, duan 1 with filter_freq 1000 sets MidHz to 1000 and leaves LowHz and HighHz
            // as they were.
            switch (duan)
            {
                case 0:
                    {
                        DEQ.LowHz = SB.filter_freq;
                    }
                    break;
                case 1:
                    {
                        DEQ.MidHz = SB.filter_freq;
                    }
                    break;
                case 2:
                    {
                        DEQ.HighHz = SB.filter_freq;
                    }
                    break;
                // Any other slot number, negatives included, is ignored without error.
                default:
                    break;
            }
        }
        /// <summary>
        /// 分别端设置滤波器类型
        /// </summary>
        /// <param name="SB"></param>
        public void setType(int duan, Struct_test.Dynamics_Processors_filter_type SB)
        {
            // There are six slots, one per filter. Slot 0 is the low filter and slot 5 the high
            // one. Slots 1 and 2 are the H and L filters of the first mid band, and slots 3 and 4
            // those of the second. In each mid pair the H field takes the lower slot number.
            switch (duan)
            {
                case 0:
                    {
                        DEQ.LowFilter = SB.filter_type;
                    }
                    break;
                case 1:
                    {
                        DEQ.Mid1Filter_H = SB.filter_type;
                    }
                    break;
                case 2:
                    {
                        DEQ.Mid1Filter_L = SB.filter_type;
                    }
                    break;
                case 3:
                    {
                        DEQ.Mid2Filter_H = SB.filter_type;
                    }
                    break;
                case 4:
                    {
                        DEQ.Mid2Filter_L = SB.filter_type;
                    }
                    break;
                case 5:
                    {
                        DEQ.HighFilter = SB.filter_type;
                    }
                    break;
                // Slots above 5 or below 0 leave every filter type as it was.
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置开始时间
        /// </summary>
        /// <param name="SB"></param>
        public void setAttackTime(int duan, Struct_test.Dynamics_Pro_f_Attack SB)
        {
            // The four timing slots are zero-based while the field suffixes start at 1, so duan 0
            // writes AttackTime1 and duan 3 writes AttackTime4.
            switch (duan)
            {
                case 0:
                    {
                        DEQ.AttackTime1 = SB.filter_Attacks;
                    }
                    break;
                case 1:
                    {
                        DEQ.AttackTime2 = SB.filter_Attacks;
                    }
                    break;
                case 2:
                    {
                        DEQ.AttackTime3 = SB.filter_Attacks;
                    }
                    break;
                case 3:
                    {
                        DEQ.AttackTime4 = SB.filter_Attacks;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置保持时间
        /// </summary>
        /// <param name="SB"></param>
        public void setHoldTime(int duan, Struct_test.Dynamics_Pro_f_hold SB)
        {
            // Uses the same slot 0–3 to field 1–4 mapping as the attack setter, so duan 4 or
            // higher changes nothing.
            switch (duan)
            {
                case 0:
                    {
                        DEQ.HoldTime1 = SB.filter_hold;
                    }
                    break;
                case 1:
                    {
                        DEQ.HoldTime2 = SB.filter_hold;
                    }
                    break;
                case 2:
                    {
                        DEQ.HoldTime3 = SB.filter_hold;
                    }
                    break;
                case 3:
                    {
                        DEQ.HoldTime4 = SB.filter_hold;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置释放时间
        /// </summary>
        /// <param name="SB"></param>
        public void setReleaseTime(int duan, Struct_test.Dynamics_Pro_f_Release SB)
        {
            // Follows the attack and hold setters with the same four-slot mapping; for example,
            // duan 2 sets ReleaseTime3 from filter_Release.
            switch (duan)
            {
                case 0:
                    {
                        DEQ.ReleaseTime1 = SB.filter_Release;
                    }
                    break;
                case 1:
                    {
                        DEQ.ReleaseTime2 = SB.filter_Release;
                    }
                    break;
                case 2:
                    {
                        DEQ.ReleaseTime3 = SB.filter_Release;
                    }
                    break;
                case 3:
                    {
                        DEQ.ReleaseTime4 = SB.filter_Release;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
