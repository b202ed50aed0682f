/*
 * Holds the channel, flag and IP of an expected reply and tests incoming values against them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.XamlData;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    public class receive_Info
    {
        public int CH_Flag { get; set; }

        public int CH { get; set; }

        public string IP { get; set; }

        public bool IsWant(byte ch, byte flage, string ip)
        {
            // A null IP matches nothing, so an unset filter rejects every reply.
            if (IP==null) return false;
            return (CH == ch) && (CH_Flag == flage) && (IP.Equals(ip));
        }

        public bool IsWant(string ip)
        {
            if (IP == null) return false;
            return IP.Equals(ip);
        }
    }
}
