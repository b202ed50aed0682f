/*
 * Compares deviceInfo items by IP and Order; on a match it also flags the second item as
 * processed.
 */
using System;
using System.Collections.Generic;

namespace 上位机控制程序1.Udp
{
    class Distinct_DInfo : IEqualityComparer<deviceInfo>
    {
        public bool Equals(deviceInfo di1, deviceInfo di2)
        {
            bool result = di1.IP.Equals(di2.IP) && di1.Order == di2.Order;
            if(result) //去重
            {
                di2.isProcessed = true;
            }
            return result;
        }

        public int GetHashCode(deviceInfo obj)
        {
            // A constant hash leaves every match to Equals.
            return 0;
        }
    }
}
