/*
 * Holds one pending reply owed to a remote TCP client, matched to device replies by function code
 * (Order) and device IP. Each deviceInfo passed to setReceiveData is checked with IsMatch, decoded
 * per function code into a text line, prefixed with the IP and written to the client's stream. The
 * task flags itself processed after any non-empty reply unless it is forever. It is also flagged
 * when the client is gone, so its holder can drop it.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace 上位机控制程序1.Udp
{
    class TcpServerWaitingTask
    {
        public string IP = "";//用于匹配远程请求者IP
        public int Order = -1;//用于匹配请求指令编号

        public bool isProcessed = false;//是否已经处理
        public bool isForever=false;//是否持续发送数据

        public TcpClient Client;//服务器与远程客户端连接实例

        public TcpServerWaitingTask(int order, String ip, TcpClient client)
        {
            Init(order, ip, client, false);
        }

        public TcpServerWaitingTask(int order,String ip,TcpClient client,bool forever)
        {
            Init(order, ip, client, forever);
        }

        private void Init(int order, String ip, TcpClient client, bool forever)
        {
            this.Order = order;
            this.IP = ip;
            this.Client = client;
            this.isForever = forever;
        }

        //是否回复内容，查询功能码和IP
        public bool IsMatch(int Function_code, String ip)
        {
            return Order == Function_code && IP.Equals(ip);
        }

        //回复客户端
        public void setReceiveData(deviceInfo dinfo)
        {
            // Replies for another function code or device are ignored and leave the task
            // untouched.
            if(!IsMatch(dinfo.Order,dinfo.IP)) return;

            // A null or disconnected client can never be answered, so the task is flagged done
            // instead of waiting.
            if(Client == null || !Client.Connected)
            {
                isProcessed = true;
                return;
            }

            String str = "";

            // Each case decodes Data into the struct for that function code. Cases that yield no
            // text leave str empty, so nothing is sent and the task keeps waiting.
            switch (dinfo.Order)
            {
                case (int)Struct_test.Gongneng.STANDBY://待机查询
                    Struct_test.Standby_data standbydata = (Struct_test.Standby_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.Standby_data));
                    str = standbydata.Standby == 0 ? "已开机" : "已待机";
                    break;

                case (int)Struct_test.Gongneng.SOURCE://音源查询
                    Struct_test.Source_data sourcedata = (Struct_test.Source_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.Source_data));
                    // Only source values 0 to 2 are looked up in Source_strs; larger values
                    // produce no reply. CH is zero-based, so channel 0 prints as CH1.
                    if(sourcedata.Source < 3)
                    {
                        str = "CH"+(dinfo.CH+1)+"音源 "+VALLALOR_TCPServer.Source_strs[sourcedata.Source];
                    }
                    break;

                case (int)Struct_test.Gongneng.MUTE://静音查询
                    Struct_test.mute_data mutedata = (Struct_test.mute_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.mute_data));
                    str = "CH" + (dinfo.CH + 1);
                    str += mutedata.mute == 0 ? "已静音" : "已取消静音";
                    break;

                case (int)common_h.Receive_data.Device_online://设备是否在线
                    str = dinfo.Online ? "在线状态" : "离线状态";
                    break;

                case (int)Struct_test.Gongneng.VOL1://音量查询
                    Struct_test.vol_data voldata = (Struct_test.vol_data)UDP_tool.BytesToStuct(dinfo.Data, typeof(Struct_test.vol_data));
                    str = "CH" + (dinfo.CH + 1) + "音量 "+ voldata.vol;
                    break;

                case (int)Struct_test.Gongneng.Getall:// 获取上位机信息数据
                    str = getRunState(dinfo.Data);
                    break;

                default:
                    break;
            }
            if (str != "")
            {
                // With IP set to X, a standby value of 0 sends "X: 已开机" followed by CRLF.
                str = IP + ": " + str+"\r\n";
                SendData(str); 
                if(!isForever) isProcessed = true;
            }
        }

        //获取运行状态(电源温度,各通道电流、电压、温度和状态)
        private string getRunState(byte[] body)
        {
            // The payload must be exactly Marshal.SizeOf of T_V_I_C_F_information_44. Any other
            // length returns empty text, so no reply is sent.
            if (Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information_44)) != body.Length) //数据长度不符合
            {
                return "";
            }
            else
            {
                Struct_test.T_V_I_C_F_information_44 tvif = (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                // The last Ts entry is reported as the power temperature, while entries 0 to 3 in
                // the loop are per channel.
                string str = "电源温度" + Math.Round(tvif.Ts[tvif.Ts.Length - 1].temperature_all,0) + "℃ \n";
                for (int i = 0; i < 4; i++)
                {
                    // Current and voltage keep one decimal and temperatures none. Math.Round
                    // rounds to even by default, so 42.5 prints as 42. Each state byte is cast to
                    // Jiqizhuangtai and prints as its member name, or as the number when no member
                    // has that value.
                    str += "CH" + (i + 1) + " 电流 " + Math.Round(tvif.As[i].Current_all,1) + "A" +
                        " 电压 " + Math.Round(tvif.Vs[i].Voltage_all, 1) + "V" + " 温度 " + Math.Round(tvif.Ts[i].temperature_all,0) + "℃" +
                        " 状态 " + (Struct_test.Jiqizhuangtai)tvif.States[i];
                    if (i < 3) str += "\n";
                }
                return str;
            }
        }

        //发送数据
        private void SendData(string str)
        {
            var tstrs = System.Text.Encoding.Default.GetBytes(str);
            // Write errors are swallowed, so a failed send still counts as processed in
            // setReceiveData.
            try
            {
                Client.GetStream().Write(tstrs, 0,tstrs.Length);
            }
            catch(Exception)
            {
            }
        }

    }
}
