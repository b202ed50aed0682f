/*
 * Serializable records for saved speaker names: a device record keyed by a MAC string holds a list
 * of per-channel records, each with brand, family, model, way and note strings. All strings start
 * empty and the list starts empty, never null.
 */
using System;
using System.Collections.Generic;

namespace 上位机控制程序1
{
    /// <summary>
    /// 一台设备的输出通道扬声器名称(FalseSpeaker.sfs 中保存的项)
    /// </summary>
    [Serializable]
    public class SaveSpeakerDevice_Info
    {
        /// <summary>
        /// 设备MAC
        /// </summary>
        public string MAC { get; set; } = "";

        /// <summary>
        /// 各输出通道的扬声器名称
        /// </summary>
        public List<SaveSpeakerCH_Info> Speaker_ls { get; set; } = new List<SaveSpeakerCH_Info>();
    }

    /// <summary>
    /// 一个输出通道的扬声器名称
    /// </summary>
    [Serializable]
    public class SaveSpeakerCH_Info
    {
        public string Brand { get; set; } = "";
        public string Family { get; set; } = "";
        public string Model { get; set; } = "";
        /// <summary>
        /// 通道名称(分频段名称)
        /// </summary>
        public string Ways { get; set; } = "";
        public string Notes { get; set; } = "";
    }
}
