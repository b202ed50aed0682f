/*
 * Keeps eight editable channel names as bindable string properties and maps channel numbers 0 to 7
 * onto them for reading, writing and resetting. getSourceNameBytes turns a name into a 16-byte
 * field by encoding it and then cutting or zero-padding the bytes.
 */
using System.Text;
using System.Windows;

namespace 上位机控制程序1.Variable
{
    internal class SourceNames : DependencyObject
    {
        /// <summary>
        /// Name1 to Name6 default to the empty string; Name7 and Name8 default to OutG and OutH.
        /// </summary>
        public static readonly DependencyProperty Name1Property =
            DependencyProperty.Register(nameof(Name1), typeof(string), typeof(SourceNames), new PropertyMetadata(""));
        public string Name1
        {
            get { return (string)GetValue(Name1Property); }
            set { SetValue(Name1Property, value); }
        }
        public static readonly DependencyProperty Name2Property =
            DependencyProperty.Register(nameof(Name2), typeof(string), typeof(SourceNames), new PropertyMetadata(""));
        public string Name2
        {
            get { return (string)GetValue(Name2Property); }
            set { SetValue(Name2Property, value); }
        }
        public static readonly DependencyProperty Name3Property =
            DependencyProperty.Register(nameof(Name3), typeof(string), typeof(SourceNames), new PropertyMetadata(""));
        public string Name3
        {
            get { return (string)GetValue(Name3Property); }
            set { SetValue(Name3Property, value); }
        }
        public static readonly DependencyProperty Name4Property =
            DependencyProperty.Register(nameof(Name4), typeof(string), typeof(SourceNames), new PropertyMetadata(""));
        public string Name4
        {
            get { return (string)GetValue(Name4Property); }
            set { SetValue(Name4Property, value); }
        }
        public static readonly DependencyProperty Name5Property =
            DependencyProperty.Register(nameof(Name5), typeof(string), typeof(SourceNames), new PropertyMetadata(""));
        public string Name5
        {
            get { return (string)GetValue(Name5Property); }
            set { SetValue(Name5Property, value); }
        }
        public static readonly DependencyProperty Name6Property =
            DependencyProperty.Register(nameof(Name6), typeof(string), typeof(SourceNames), new PropertyMetadata(""));
        public string Name6
        {
            get { return (string)GetValue(Name6Property); }
            set { SetValue(Name6Property, value); }
        }
        public static readonly DependencyProperty Name7Property =
            DependencyProperty.Register(nameof(Name7), typeof(string), typeof(SourceNames), new PropertyMetadata("OutG"));
        public string Name7
        {
            get { return (string)GetValue(Name7Property); }
            set { SetValue(Name7Property, value); }
        }
        public static readonly DependencyProperty Name8Property =
            DependencyProperty.Register(nameof(Name8), typeof(string), typeof(SourceNames), new PropertyMetadata("OutH"));
        public string Name8
        {
            get { return (string)GetValue(Name8Property); }
            set { SetValue(Name8Property, value); }
        }
        /// <summary>
        /// 根据通道编号获取名称
        /// </summary>
        /// <param name="td">通道编号</param>
        /// <returns></returns>
        public string getSourceName(int td)
        {
            // Channel 0 maps to Name1 and 7 to Name8. Negative numbers and numbers above 7 fall
            // through to the empty string.
            switch (td)
            {
                case 0: return Name1;
                case 1: return Name2;
                case 2: return Name3;
                case 3: return Name4;
                case 4: return Name5;
                case 5: return Name6;
                case 6: return Name7;
                case 7: return Name8;
            }
            return "";
        }
        /// <summary>
        /// 获取该sourceName的byte[]
        /// </summary>
        /// <param name="td">通道号(0-7)</param>
        /// <returns>ASCII格式sourcename的byte[]</returns>
        public byte[] getSourceNameBytes(int td)
        {
            // Encoding.Default decides the byte form, so a non-ASCII name may take more than one
            // byte per character and reach the 16-byte limit sooner.
            byte[] bs = Encoding.Default.GetBytes(getSourceName(td));
            // Results longer than 16 bytes are cut with byteCut at offset 0, length 16. Shorter
            // ones get 16 minus length zero bytes appended, so In1, at 3 bytes, gets 13 zeros. An
            // exactly 16-byte result gets an empty array appended.
            if (bs.Length > 16)
                return Udp.UDP_tool.byteCut(bs, 0, 16);
            else return Udp.UDP_tool.byteMerger(bs, new byte[16 - bs.Length]);
        }
        /// <summary>
        /// 根据通道编号设置名称
        /// </summary>
        /// <param name="td">通道编号</param>
        /// <param name="N_name">通道名称</param>
        public void setSourceName(int td, string N_name)
        {
            // Numbers outside 0 to 7 are ignored without error, and no name changes.
            switch (td)
            {
                case 0: Name1 = N_name; break;
                case 1: Name2 = N_name; break;
                case 2: Name3 = N_name; break;
                case 3: Name4 = N_name; break;
                case 4: Name5 = N_name; break;
                case 5: Name6 = N_name; break;
                case 6: Name7 = N_name; break;
                case 7: Name8 = N_name; break;
            }
        }
        /// <summary>
        /// 重置所有通道名称
        /// </summary>
        public void resetSourceName()
        {
            // Sets all eight names to In1 to In8, including Name7 and Name8, whose registered
            // defaults are OutG and OutH instead.
            Name1 = "In1";
            Name2 = "In2";
            Name3 = "In3";
            Name4 = "In4";
            Name5 = "In5";
            Name6 = "In6";
            Name7 = "In7";
            Name8 = "In8";
        }
    }
}
