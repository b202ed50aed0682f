using 上位机控制程序1.Udp;

namespace 上位机控制程序1
{
    /// <summary>
    /// TCP 服务等待任务的公共编号
    /// </summary>
    public static class common_h
    {
        /// <summary>
        /// 非设备功能码的查询编号（与 Struct_test.Gongneng 的单字节功能码不重叠）
        /// </summary>
        public enum Receive_data : int
        {
            /// <summary>
            /// Tied to the server constant, so changing LineOrder renumbers this query as well.
            /// </summary>
            Device_online = VALLALOR_TCPServer.LineOrder//查询在线状态（4567）
        }
    }
}
