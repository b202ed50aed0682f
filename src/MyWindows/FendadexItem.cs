/*
 * Holds a name and an IP address string together with a selection flag; all three properties can
 * be set freely.
 */
namespace 上位机控制程序1.MyWindows
{
    class FendadexItem
    {
        public bool isSelect { get; set; }
        public string Name { get; set; }
        public string IP { get; set; }

        public FendadexItem() { }
        public FendadexItem(string Name, string IP)
        {
            this.Name = Name;
            this.IP = IP;
        }
    }
}
