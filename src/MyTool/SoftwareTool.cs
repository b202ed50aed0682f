/*
 * Maps the current user variant ID, Uesr.UesrID, to feature switches and limits. The byte
 * constants name the variant IDs. Each query switches on the ID and returns that variant's
 * setting, with a default for any ID it does not list.
 */
using Microsoft.Win32;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyTool;
using System.Windows;
using System.IO.Ports;
using System.Management;
using System.Windows.Controls;
using System.Windows.Forms;
using 上位机控制程序1.MyControls;
using System.Speech.Synthesis;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls1;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.MyTool
{
    #region //软件功能类
    public class SoftwareTool
    {
        public const byte ORR_DFlag = 0;
        public const byte LF_DFlag = 1;
        public const byte Fentetro_DFlag = 2;
        public const byte MIDARA_DFlag = 3;
        public const byte YW_DFlag = 4;
        public const byte RF_DFlag = 5;
        public const byte SR_DFlag = 6;
        public const byte Elephant_DFlag = 7;
        public const byte TY_DFlag = 0xFF;
        public static bool IsNoACK10 = false;

        #region//软件标记
        /// <summary>
        /// Checks the flag through the matching Uesr predicate instead of comparing it with UesrID;
        /// TY_DFlag and any other unlisted value give false.
        /// </summary>
        public static bool VerifyDFlag(int flag)
        {
            switch (flag)
            {
                case ORR_DFlag:
                    return Uesr.IsORR_Software();
                case LF_DFlag:
                    return Uesr.IsLF_Software();
                case Fentetro_DFlag:
                    return Uesr.IsFentetro_Software();
                case MIDARA_DFlag:
                    return Uesr.IsMIDARA_Software();
                case YW_DFlag:
                    return Uesr.IsYW_Software();
                case RF_DFlag:
                    return Uesr.IsRF_Software();
                case SR_DFlag:
                    return Uesr.IsSR_Software();
                case Elephant_DFlag:
                    return Uesr.IsElephant_Software();
                default:
                    return false;
            }
        }
        /// <summary>
        /// Goes up in steps of 100 per variant: ID 0 gives 0, ID 3 gives 300, ID 5 gives 500; SR,
        /// Elephant and any other ID give -1.
        /// </summary>
        public static int getFIRLen_flag()
        {
            int flag = 0;
            switch (Uesr.UesrID)
            {
                case ORR_DFlag: flag = 0; break;
                case LF_DFlag: flag = 100; break;
                case Fentetro_DFlag: flag = 200; break;
                case MIDARA_DFlag: flag = 300; break;
                case YW_DFlag: flag = 400; break;
                case RF_DFlag: flag = 500; break;
                default: flag = -1; break;
            }
            return flag;
        }
        /// <summary>
        /// Returns the raw variant ID, without the translation getFIRLen_flag applies.
        /// </summary>
        public static byte getDataFlag()
        {
            return Uesr.UesrID;
        }


        #endregion
        #region//上位机功能
        /// <summary>
        /// True only for variant IDs 0, 1 and 2.
        /// </summary>
        public static bool IsBanExportFIR()
        {
            switch (Uesr.UesrID)
            {
                case ORR_DFlag:
                case LF_DFlag:
                case Fentetro_DFlag:
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// True only for variant IDs 0 and 2.
        /// </summary>
        public static bool IsNoDisplayTY()
        {
            switch (Uesr.UesrID)
            {
                case ORR_DFlag:
                case Fentetro_DFlag:
                    return true;
                default: return false;
            }
        }



        /// <summary>
        /// 是否固定最小启动增益
        /// </summary>
        /// <returns></returns>
        public static bool IsFixedMinGain()
        {
            // True for exactly the two variants to which getMinGain gives a fixed value.
            switch (Uesr.UesrID)
            {
                case Fentetro_DFlag:
                case MIDARA_DFlag:
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// 增益下允许的最小值
        /// </summary>
        /// <returns></returns>
        public static double getMinGain()
        {
            switch (Uesr.UesrID)
            {
                case Fentetro_DFlag: return 32;
                case MIDARA_DFlag: return 35;
                // Every other variant gets a floor 18 below QuanJu.Basic1.MaxGain; for example, a
                // MaxGain of 12 gives -6.
                default: return QuanJu.Basic1.MaxGain - 18;
            }
        }


        #endregion
    }
    #endregion
}
