/*
 * Loads, saves and applies per-rank permission settings. InitData reads the stored bytes named
 * PermissionConfig and deserializes them into RankConfigDatas, falling back to defaults. It then
 * pushes the stored rank passwords into Uesr, and setRanks copies the current rank's flags into
 * QuanJu.MyRankS. SaveData refreshes the stored passwords from Uesr before writing, so passwords
 * and flags are saved together in one object.
 */
using System;
using System.Collections.Concurrent;

namespace 上位机控制程序1.FileTools
{
    class RankConfig
    {
        const string FileName = "PermissionConfig";
        public static RankConfigDatas RCDatas;

        public static void InitData()
        {
            // Exceptions are discarded, so a failed load can leave RCDatas null or partly set up,
            // with setRanks skipped.
            try
            {
                byte[] data = Clipboard.ReadData_DefaultPath(FileName);
                // Reset first so that a missing file or failed deserialization falls through to a
                // fresh default object instead of keeping an earlier load.
                RCDatas = null;
                if (data != null)
                {
                    RCDatas = Clipboard.DeserializeWithByte<RankConfigDatas>(data);
                }
                if (RCDatas == null)
                {
                    RCDatas = new RankConfigDatas();
                }
                data = null;
                // Passwords from the file reach Uesr before setRanks applies the permission flags.
                RCDatas.SetRankPwd();
                setRanks();
            }
            catch (Exception)
            {
            }
        }
        public static void SaveData()
        {
            if (RCDatas != null)
            {
                // Overwrites the stored passwords with Uesr's current ones, so a save captures any
                // password changed since loading.
                RCDatas.InitRankPwd();
                Clipboard.WriteData_DefaultPath(FileName, RCDatas);
            }
        }

        #region 功能
        public static void setRanks()
        {
            if (RCDatas == null) return;
            // isOldRank bypasses the stored table and grants every permission.
            if (Uesr.isOldRank)
            {
                QuanJu.MyRankS.Allset(true);
                return;
            }
            // Ranks 0 and 1 use their stored flag sets, and rank 2 gets every permission. Any
            // other rank leaves MyRankS as it was.
            switch (Uesr.getRank())
            {
                case 0: QuanJu.MyRankS.InitData(RCDatas.RC_info0); break;
                case 1: QuanJu.MyRankS.InitData(RCDatas.RC_info1); break;
                case 2: QuanJu.MyRankS.Allset(true); break;
                default: break;
            }
        }
        #endregion
    }

    [Serializable]
    public class RankConfig_Info
    {
        #region 功能
        #region 基本功能
        public bool basic_Lock { set; get; }
        public bool basic_Standby { set; get; }
        #endregion
        #region 输入
        public bool input_Gain { set; get; }
        public bool input_Delay { set; get; }
        public bool input_source { set; get; }
        public bool input_Vol { set; get; }
        public bool input_EQ { set; get; }
        public bool input_Mute { set; get; }
        public bool input_Mixing { set; get; }
        public bool input_DEQ { set; get; }
        #endregion
        #region 输出
        public bool out_FIR { set; get; }
        public bool out_Vol { set; get; }
        public bool out_Delay { set; get; }
        public bool out_OEQ { set; get; }
        public bool out_Phase { set; get; }
        public bool out_limiter { set; get; }
        public bool out_CPCR { set; get; }
        public bool out_Noise { set; get; }
        public bool out_mute { set; get; }
        public bool out_filter { set; get; }
        public bool out_bridge { set; get; }
        #endregion
        #region 调试界面
        public bool pre_Preset { set; get; }
        public bool pre_Reset { set; get; }
        public bool pre_Clear { set; get; }
        public bool pre_Speaker { set; get; }
        public bool pre_Mirror { set; get; }
        #endregion
        #endregion
        public int rank_num { set; get; }
        /// <summary>
        /// Base defaults for every rank are lock, standby, input volume, input mute and output
        /// mute. Four preset-page flags are added only when Uesr.IsFentetro_Software() is true, and
        /// mirror stays off.
        /// </summary>
        public RankConfig_Info(int rankNum)
        {
            this.rank_num = rankNum;
            basic_Lock = true;
            basic_Standby = true;
            input_Vol = true;
            input_Mute = true;
            out_mute = true;
            if (Uesr.IsFentetro_Software())
            {
                pre_Preset = true;
                pre_Reset = true;
                pre_Clear = true;
                pre_Speaker = true;
            }
        }
    }

    [Serializable]
    public class RankConfigDatas
    {
        /// <summary>
        /// Default object used when nothing was loaded. Passwords come from Uesr, rank 0 gets the
        /// base flags and rank 1 gets the extended set.
        /// </summary>
        public RankConfigDatas()
        {
            InitRankPwd();
            RC_info0 = new RankConfig_Info(0);
            InitRC_info1();
        }
        /// <summary>
        /// Returns null for any number other than 0 or 1.
        /// </summary>
        public RankConfig_Info getRankInfo(int num)
        {
            switch (num)
            {
                case 0: return RC_info0;
                case 1: return RC_info1;
                default: return null;
            }
        }
        public string rank_pwd1 { set; get; }
        public string rank_pwd2 { set; get; }
        public RankConfig_Info RC_info0 { set; get; }
        public RankConfig_Info RC_info1 { set; get; }

        public void InitRankPwd()
        {
            rank_pwd1 = Uesr.encryption_PWD(Uesr.getRankPwd(1));
            rank_pwd2 = Uesr.encryption_PWD(Uesr.getRankPwd(2));
        }

        /// <summary>
        /// Rank 1 adds all input processing flags and all five preset-page flags to the base
        /// defaults, while the output processing flags stay off.
        /// </summary>
        private void InitRC_info1()
        {
            RC_info1 = new RankConfig_Info(1);
            RC_info1.input_Gain = true;
            RC_info1.input_Delay = true;
            RC_info1.input_source = true;
            RC_info1.input_EQ = true;
            RC_info1.input_Mixing = true;
            RC_info1.input_DEQ = true;
            RC_info1.pre_Preset = true;
            RC_info1.pre_Reset = true;
            RC_info1.pre_Clear = true;
            RC_info1.pre_Speaker = true;
            RC_info1.pre_Mirror = true;
        }

        /// <summary>
        /// Reverses InitRankPwd by decoding the stored strings with Uesr.cracking_PWD and
        /// installing them as the rank 1 and rank 2 passwords.
        /// </summary>
        public void SetRankPwd()
        {
            Uesr.setRankPwd(1, Uesr.cracking_PWD(rank_pwd1));
            Uesr.setRankPwd(2, Uesr.cracking_PWD(rank_pwd2));
        }
    }
}
