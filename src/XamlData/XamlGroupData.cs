/*
 * Keeps group control data in two forms. The packed BasicGroup_ControlInfo is stored as raw bytes,
 * while the Xaml_ classes are property bags stored as XAML for volume and EQ settings. Xaml_EQInfo
 * owns the list of Xaml_EQDot points.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace 上位机控制程序1.XamlData
{
    /// <summary>
    /// 基本组的控制数据（以字节保存在 SaveGroup_Table.bs_Basic）
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BasicGroup_ControlInfo
    {
        /// <summary>
        /// With Pack = 1 and mute marshalled as one byte, the struct takes 5 bytes: 4 for the float
        /// and 1 for the bool.
        /// </summary>
        public float vol;
        [MarshalAs(UnmanagedType.I1)]
        public bool mute;
    }

    /// <summary>
    /// 基本组的控制数据（以 XAML 保存在 SaveGroup_Table.xamlVoldata）
    /// </summary>
    [Serializable]
    public class Xaml_VolInfo
    {
        /// <summary>
        /// The public parameterless constructor lets XAML loading create the object before setting
        /// its properties.
        /// </summary>
        public Xaml_VolInfo()
        {
        }

        public Xaml_VolInfo(float vol, bool mute)
        {
            this.vol = vol;
            this.mute = mute;
        }

        public float vol { get; set; }

        public bool mute { get; set; }
    }

    /// <summary>
    /// EQ组的一个EQ点（以 XAML 保存）
    /// </summary>
    [Serializable]
    public class Xaml_EQDot
    {
        public Xaml_EQDot()
        {
            // A new point starts enabled with Q 1.41; values read from storage overwrite these.
            Q = 1.41;
            IsEnabled = true;
        }

        public int DotType { get; set; }
        public int Type { get; set; }
        public double Hz { get; set; }
        public double Gain { get; set; }
        public double Q { get; set; }
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// EQ组的控制数据（以 XAML 保存在 SaveGroup_Table.xamlEqdata）
    /// </summary>
    [Serializable]
    public class Xaml_EQInfo
    {
        private List<Xaml_EQDot> eqDots = new List<Xaml_EQDot>();

        public Xaml_EQInfo()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// EQ总使能
        /// </summary>
        public bool IsEnabled { get; set; }
        public float Vol { get; set; }
        public float Delay { get; set; }
        public bool Mute { get; set; }
        public bool Phase { get; set; }

        /// <summary>
        /// EQ点
        /// </summary>
        public List<Xaml_EQDot> EQDots
        {
            get { return eqDots; }
            // Assigning null stores an empty list, so EQDots never returns null.
            set { eqDots = value ?? new List<Xaml_EQDot>(); }
        }
    }
}
