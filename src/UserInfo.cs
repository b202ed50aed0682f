/*
 * Keeps the access rank, the two rank passwords and the customer ID as static state. The passwords
 * and rank are persisted to Configs through a reversible hex text encoding: read_PWD decodes them
 * with cracking_PWD, and Write_PWD encodes them with encryption_PWD. judgeRankPwd checks a typed
 * password against a rank. The remaining predicates read QuanJu.Basic1 (FlowNum, ModeNumber,
 * DVN_Number, Device_VN, BasicDevice) or compare UesrID with 专用型号 values, so their answers follow
 * whatever device data is loaded when they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using 上位机控制程序1.Udp;
using static 上位机控制程序1.Variable.MyEnumData;

namespace 上位机控制程序1
{
    class Uesr
    {
        /// <summary>
        /// 0 厂家,1 工程师,2 用户
        /// </summary>
        public static  int Rank = 0;

        /// <summary>
        /// 超级管理员权限密码,扩展时请不要使用此编码
        /// </summary>
        public const String PWD_ranks = "<SUPER_ADMIN_PASSWORD>";
        public const string Default1_pwd = "000000";
        public const string Default2_pwd = "111111";
        /// <summary>
        /// These hold the current passwords for ranks 1 and 2. read_PWD and setRankPwd replace
        /// them, and the Default constants are used when the config has no entry.
        /// </summary>
        public static string PWD_rank1 = "000000";
        public static string PWD_rank2 = "111111";

        /// <summary>
        /// Reached only through getDebugNum and setDebugNum.
        /// </summary>
        private static int debugNum = 0;

        /// <summary>
        /// 使用此设备的专用客户编号
        /// </summary>
        public static byte UesrID = 255;

        /// <summary>
        /// 出厂专用的标记只判断打开项,不判断初始化
        /// </summary>
        public static bool isOldRank = false;


        /// <summary>
        /// 数据自定义权限
        /// </summary>
        public static bool isCustomRank = false;
        /// <summary>
        /// 延时修正类型{0 正常,1 延时用户,2 延时厂家}
        /// </summary>
        public static int delayType = 0;

        /// <summary>
        /// 将权限密码从配置中读出的加密字符,解析还原成真正的字符
        /// </summary>
        /// <param name="pwd_code"></param>
        /// <returns></returns>
        public static string cracking_PWD(string pwd_code)
        {
            // Null or one-character input decodes to an empty string, which read_PWD then stores
            // as the password.
            if(pwd_code == null || pwd_code.Length < 2) return "";
            
            string original_PWD = "";

            List<byte> pwds = new List<byte>();

            // Reads the text in five-character hex chunks, each holding two bytes; a shorter final
            // chunk holds one byte multiplied by 123. Example: "0BBB1" is 48049, giving bytes 48
            // and 49, and a trailing "1710" is 5904, which divided by 123 is 48.
            for (int i = 0; i < pwd_code.Length; i+=5)
            {
                string part = "";
                if(i+4 < pwd_code.Length)
                {
                    part = pwd_code.Substring(i,5);

                    long val = Convert.ToInt64(part, 16);

                    // Dividing by 1000 splits the value back into the two three-digit decimal
                    // fields that encryption_PWD joins before converting to hex.
                    long part1 = val / 1000;
                    long part2 = val % 1000;
                    pwds.Add((byte)part1);
                    pwds.Add((byte)part2);
                }
                else
                {
                    part = pwd_code.Substring(i, pwd_code.Length - i);
                    long val = Convert.ToInt64(part,16)/123;
                    pwds.Add((byte)val);
                }
            }

            byte[] temp = pwds.ToArray();
            string src = Encoding.Default.GetString(temp);
            original_PWD = src.TrimEnd(new char[] { '\0' });  //去除右侧尾字符

            return original_PWD;
        }

        /// <summary>
        /// 加密字符串输出 
        /// </summary>
        /// <param name="pwd">最长16</param>
        /// <returns></returns>
        public static string encryption_PWD(string pwd)
        {
            // Passwords that are null, empty or longer than 16 characters encode to an empty
            // string, and cracking_PWD turns that back into an empty string.
            if(pwd == null || pwd.Length < 1 || pwd.Length > 16) return "";

            string code = "";

            byte[] pwds = Encoding.Default.GetBytes(pwd);
            // Bytes are taken two at a time: each pair is written as two three-digit decimal
            // numbers, parsed as one integer and printed in hex. Example: bytes 48 and 49 give
            // "048049", then 48049, then "BBB1", padded to "0BBB1". An odd last byte is written as
            // byte times 123 in hex, so 48 becomes "1710".
            for (int i = 0; i < pwds.Length; i+=2)
            {
                string part = "";
                if(i+1 < pwds.Length)
                {
                    part = pwds[i].ToString("D3") + pwds[i + 1].ToString("D3");
                    part = Convert.ToInt64(part).ToString("X");
                    // A single leading zero brings four-digit hex pairs up to the five characters
                    // cracking_PWD reads per chunk.
                    if(part.Length < 5) part = "0" + part;
                }
                else
                {
                    // The largest value is 255 * 123 = 31365, which is four hex digits. The final
                    // chunk therefore stays shorter than five, and cracking_PWD can tell it apart.
                    part = (pwds[i]*123).ToString("X");
                }
                code += part;
            }
            return code;
        }

        /// <summary>
        /// Loads both passwords and the rank from Configs. A missing key restores the default
        /// password, or rank 2 for the rank entry.
        /// </summary>
        public static void read_PWD()
        {
            Configs configs = new Configs();
            string pwd1s = configs.GetConfig("rank1");
            if (pwd1s == null)
            {
                PWD_rank1 = Default1_pwd;
            }
            else
            {
                PWD_rank1 = cracking_PWD(pwd1s);
            }

            string pwd2s = configs.GetConfig("rank2");
            if (pwd2s == null)
            {
                PWD_rank2 = Default2_pwd;
            }
            else
            {
                PWD_rank2 = cracking_PWD(pwd2s);
            }

            string rank = configs.GetConfig("rank");
            if (rank == null)
            {
                Rank = 2;
            }
            else
            {
                int rank_num = 0;
                rank = cracking_PWD(rank);
                // An entry that does not parse as an integer leaves rank_num at 0, so Rank becomes
                // 0.
                int.TryParse(rank, out rank_num);
                Rank = rank_num;
            }
        }

        /// <summary>
        /// Stores the current passwords and rank under the same keys read_PWD reads, each passed
        /// through encryption_PWD.
        /// </summary>
        public static void Write_PWD()
        {
            Configs configs = new Configs();
            string pwd1s = encryption_PWD(PWD_rank1);
            configs.UpdateConfig("rank1", pwd1s);

            string pwd2s = encryption_PWD(PWD_rank2);
            configs.UpdateConfig("rank2", pwd2s);

            // Rank is stored as its decimal text. Rank 2 becomes the single byte "2" (50), which
            // encodes as 50 * 123 = 6150, hex "1806".
            string ranks = encryption_PWD(string.Concat(Rank));
            configs.UpdateConfig("rank", ranks);
        }

        /// <summary>
        /// 获取对应权限的密码
        /// </summary>
        /// <param name="rank"></param>
        /// <returns></returns>
        public static string getRankPwd(int rank)
        {
            // Only ranks 1 and 2 have a password; any other rank returns null.
            switch (rank)
            {
                case 1:
                    return PWD_rank1;
                case 2:
                    return PWD_rank2;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Ranks other than 1 and 2 are ignored. The change stays in memory until Write_PWD stores
        /// it.
        /// </summary>
        public static void setRankPwd(int rank,string pwd)
        {
            switch (rank)
            {
                case 1:
                    PWD_rank1 = pwd;
                    break;
                case 2:
                    PWD_rank2 = pwd;
                    break;
                default:
                    break;
            }
        }

        public static bool judgeRankPwd(int rank, string pwd)
        {
            // The fixed super password is accepted for any rank, including 0 and unknown ranks.
            // Otherwise rank 0 and unknown ranks always fail.
            if (PWD_ranks.Equals(pwd)) //超级管理员
            {
                return true;
            }

            switch (rank)
            {
                case 1:
                    return PWD_rank1.Equals(pwd);
                case 2:
                    return PWD_rank2.Equals(pwd);
                default: 
                    return false;
            }
        }

        /// <summary>
        /// 是否为YW-2/3线,输出与输入通道的电源相同
        /// </summary>
        /// <returns></returns>
        public static bool IsYW2to3()
        {
            // Without a flow code the check uses the Model prefix and ModeNumber; with one, only
            // flow "d" matches.
            if(!IsHasFlow())
            {
                if (QuanJu.Basic1.Model.StartsWith("YW-") && QuanJu.Basic1.ModeNumber == 203) return true;
            }
            else
            {
                if (QuanJu.Basic1.FlowNum.Equals("d")) return true;
            }
            return false;
        }

        /// <summary>
        /// 是否为2Q1-3线,输出与输入通道的电源相同
        /// </summary>
        /// <returns></returns>
        public static bool IsHS1to3()
        {
            // True only for ModeNumber 103 combined with flow a, b or e.
            if (QuanJu.Basic1.ModeNumber == 103)
            {
                if (IsFlow("a") || IsFlow("b") || IsFlow("e")) return true;
            }
            return false;
        }

        /// <summary>
        /// 是否为2Q1-3线,带有数字处理
        /// </summary>
        /// <returns></returns>
        public static bool IsQ12D()
        {
            if (IsHS1to3())
            {
                if (!IsHasFlow())
                {
                    return isDVN_Number(0);
                }
                else
                {
                    return IsFlow("a");
                }
            }
            return false;
        }

        public static bool IsOld1to2()
        {
            if (IsFlow("0") && QuanJu.Basic1.ModeNumber == 102) return true;
            return false;
        }

        public static bool IsEQ24dB()
        {
            // Everything IsQ12D accepts, plus the listed flow codes, returns true.
            if (IsQ12D()) return true;
            switch (QuanJu.Basic1.FlowNum)
            {
                case "C":
                case "I":
                case "J":
                case "f":
                case "i":
                case "j":
                case "k":
                case "l":
                    return true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// 判断拨码开关
        /// </summary>
        /// <param name="dvn_n"></param>
        /// <returns></returns>
        public static bool isDVN_Number(int dvn_n)
        {
            if (QuanJu.Basic1.DVN_Number == dvn_n)
            {
                return true;
            }
            return false;
        }

        public static bool ISVN(int vn)
        {
            // True when the device version is at least vn; for example, Device_VN 12 with vn 10
            // gives true.
            if (QuanJu.Basic1.Device_VN >= vn)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 是否为全通版本
        /// </summary>
        /// <returns></returns>
        public static bool IsWhole()
        {
            // Without a flow code, ModeNumber 404 or 202 counts. With one, the first character
            // must be an uppercase ASCII letter (code 65 to 90), so "C" counts and "a" does not.
            if (!IsHasFlow())
            {
                if (QuanJu.Basic1.ModeNumber.Equals(404) || QuanJu.Basic1.ModeNumber.Equals(202)) return true;
            }
            else
            {
                // ConvertToUtf32 reads index 0, so FlowNum must be non-empty here.
                int asc = Char.ConvertToUtf32(QuanJu.Basic1.FlowNum, 0);
                if (asc >= 65 && asc <= 90) return true;
            }
            return false;
        }

        /// <summary>
        /// 对比判断固件类型
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public static bool IsFlow(String flow)
        {
            return QuanJu.Basic1.FlowNum.Equals(flow);
        }

        /// <summary>
        /// 是否为RS485半双工
        /// </summary>
        /// <returns></returns>
        public static bool IsRS485Duplex()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "i":
                case "f":
                case "j":
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsHasFlow()
        {
            // FlowNum "0" means no flow code; any other value, including the empty string, counts
            // as having one.
            return !QuanJu.Basic1.FlowNum.Equals("0");
        }

        /// <summary>
        /// 传入流代码,判断是否有FIR模块
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public static bool IsHasFIR(String flow)
        {
            // Lists the flows without FIR, so any code not listed, including "0", returns true.
            switch (flow)
            {
                case "C":
                case "I":
                case "J":
                case "a":
                case "f":
                case "g":
                case "i":
                case "j":
                case "k":
                case "l":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// 是否有情景模式
        /// </summary>
        /// <returns></returns>
        public static bool IsHasScenarioMode()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "C":
                case "d":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 是否含有扬声器设置
        /// </summary>
        /// <returns></returns>
        public static bool isHasSpeaker()
        {
            // RF software never shows speaker settings, whatever the flow.
            if (IsRF_Software()) return false;
            switch (QuanJu.Basic1.FlowNum)
            {
                case "B":
                case "D":
                case "E":
                case "G":
                case "H":
                case "J":
                case "b":
                case "e":
                case "h":
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// 是否含有镜像
        /// </summary>
        /// <returns></returns>
        public static bool isHasMirror()
        {
            // Mirror is hidden for RF and MIDARA software and for virtual devices; every other
            // case allows it.
            if (IsRF_Software()) return false;
            if (IsMIDARA_Software()) return false;
            if (IsVirtualDevice()) return false;
            return true;
        }

        public static bool IsVirtualDevice()
        {
            if (QuanJu.Basic1.BasicDevice == null) return false;
            // A device counts as virtual when its MAC text contains "MAC". With no BasicDevice
            // loaded, the result is false.
            return QuanJu.Basic1.BasicDevice.MAC.Contains("MAC");
        }

        /// <summary>
        /// 是否为EQ7无按键无指示灯型号
        /// </summary>
        /// <returns></returns>
        public static bool IsEQ7_NoHL()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "J":
                case "I":
                case "k":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 是否为旋钮数为8的
        /// </summary>
        /// <returns></returns>
        public static bool IsPreset16and8()
        {
            switch (QuanJu.Basic1.FlowNum)
            {
                case "I":
                case "J":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 根据设备名判断是否自动匹配IP
        /// </summary>
        /// <returns></returns>
        public static bool IsAutoMatchIP(String deviceName)
        {
            // Needs at least 16 characters. Character 5 must be "B" and characters 9 to 14 must
            // equal the fixed code checked below; otherwise the result is false.
            if (deviceName != null && deviceName.Length > 15)
            {
                String wgsbb = deviceName.Substring(5, 1);
                String time_uid = deviceName.Substring(9, 6);
                if (wgsbb.Equals("B"))
                {
                    return time_uid.Equals("005118");
                }
            }
            return false;
        }

        public static bool IsIntoCW()
        {
            return MainWindow.cw.IsVisible;
        }

        /// <summary>
        /// 判断虚拟设备号和本地是否相同
        /// </summary>
        /// <param name="vd"></param>
        /// <returns></returns>
        public static bool IsV_device(String vd)
        {
            // When BasicDevice is loaded, vd must not be null, since Equals is called on it.
            return QuanJu.Basic1.BasicDevice == null ? false : vd.Equals(QuanJu.Basic1.BasicDevice.V_devcie);
        }

        /// <summary>
        /// 获取权限,YW专用软件时最高为用户权限
        /// </summary>
        /// <returns></returns>
        public static int getRank()
        {
            // YW software caps every rank above 0 at 2: Rank 1 returns 2, while Rank 0 is returned
            // unchanged.
            if (Rank > 0 && IsYW_Software())
            {
                return 2;
            }
            return Rank;
        }

        public static int getDebugNum()
        {
            return debugNum;
        }

        public static void setDebugNum(int num)
        {
            debugNum = num;
        }

        public static bool IsSpecificDevice()
        {
            // Six of the 专用型号 values count as specific. SR, Elephant and TY are among those that
            // fall to default and return false.
            switch (UesrID)
            {
                case (int)专用型号.ORR:
                case (int)专用型号.LF:
                case (int)专用型号.Fentetro:
                case (int)专用型号.MIDARA:
                case (int)专用型号.YW:
                case (int)专用型号.RF:
                    return true;
                default:
                    return false;
            }
        }

        private static bool isEasyGroup = false;
        public static bool IsEasyGroup()
        {
            return isEasyGroup;
        }

        public static bool IsYW_Software()
        {
            return UesrID == (int)专用型号.YW;
        }

        public static bool IsORR_Software()
        {
            return UesrID == (int)专用型号.ORR;
        }

        public static bool IsRF_Software()
        {
            return UesrID == (int)专用型号.RF;
        }

        public static bool IsSR_Software()
        {
            return UesrID == (int)专用型号.SR;
        }

        public static bool IsLF_Software()
        {
            return UesrID == (int)专用型号.LF;
        }

        public static bool IsMIDARA_Software()
        {
            return UesrID == (int)专用型号.MIDARA;
        }
        public static bool IsFentetro_Software()
        {
            return UesrID == (int)专用型号.Fentetro;
        }

        public static bool IsElephant_Software()
        {
            return UesrID == (int)专用型号.Elephant;
        }

        public static bool IsTY_Software()
        {
            return UesrID == (int)专用型号.TY;
        }
    }
}
