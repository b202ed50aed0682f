/*
 * Carries one device reply keyed by IP and function code (Order). The first constructor fills
 * channel and payload; the second sets only the online flag, leaving CH at -1 and Data null.
 */
namespace 上位机控制程序1.Udp
{
    class deviceInfo//遍历查询数据存储工具
    {
        public string IP = "";
        public int Order = -1;
        public int CH = -1;
        public byte[] Data = null;
        public bool isProcessed = false;
        public bool Online = true;

        public deviceInfo(int order,int ch,string ip,byte[] data)
        {
            this.IP = ip;
            this.CH = ch;
            this.Order = order;
            this.Data = data;
        }

        public deviceInfo(int order, string ip, bool online)
        {
            this.IP = ip;
            this.Order = order;
            this.Online = online;
        }
    }
}
