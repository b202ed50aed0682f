/*
 * Holds display names for eight output channels as WPF dependency properties, so controls bound to
 * them update when a name changes. In both getOutName and setOutName, channel indexes 0 to 7 map
 * in order onto Name1 to Name8. getOutNameBytes builds on getOutName and returns each name as a
 * fixed 16-byte block using the Udp.UDP_tool helpers. A new instance starts from the registered
 * defaults OutA to OutH, while resetOutName loads the out1 to out8 entries of the application's
 * first merged resource dictionary instead.
 */
using System.Text;
using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// As a DependencyObject, an instance is tied to the thread that created it, and SetValue calls
    /// from another thread throw InvalidOperationException.
    /// </summary>
    class OutNames : DependencyObject
    {
        /// <summary>
        /// Each wrapper only forwards to GetValue or SetValue; bindings call those directly, so
        /// logic added inside a setter would not run on binding updates.
        /// </summary>
        public string Name1
        {
            get
            {
                return (string)GetValue(Name1Property);
            }
            set
            {
                SetValue(Name1Property, value);
            }
        }
        public string Name2
        {
            get
            {
                return (string)GetValue(Name2Property);
            }
            set
            {
                SetValue(Name2Property, value);
            }
        }
        public string Name3
        {
            get
            {
                return (string)GetValue(Name3Property);
            }
            set
            {
                SetValue(Name3Property, value);
            }
        }
        public string Name4
        {
            get
            {
                return (string)GetValue(Name4Property);
            }
            set
            {
                SetValue(Name4Property, value);
            }
        }
        public string Name5
        {
            get
            {
                return (string)GetValue(Name5Property);
            }
            set
            {
                SetValue(Name5Property, value);
            }
        }
        public string Name6
        {
            get
            {
                return (string)GetValue(Name6Property);
            }
            set
            {
                SetValue(Name6Property, value);
            }
        }
        public string Name7
        {
            get
            {
                return (string)GetValue(Name7Property);
            }
            set
            {
                SetValue(Name7Property, value);
            }
        }
        public string Name8
        {
            get
            {
                return (string)GetValue(Name8Property);
            }
            set
            {
                SetValue(Name8Property, value);
            }
        }

        #region 依赖属性
        /// <summary>
        /// The registered name must stay equal to the wrapper property's name for bindings to
        /// resolve, and the metadata value is what a new instance reports before any set.
        /// </summary>
        public static readonly DependencyProperty Name1Property = DependencyProperty.Register("Name1", typeof(string), typeof(OutNames), new PropertyMetadata("OutA"));
        public static readonly DependencyProperty Name2Property = DependencyProperty.Register("Name2", typeof(string), typeof(OutNames), new PropertyMetadata("OutB"));
        public static readonly DependencyProperty Name3Property = DependencyProperty.Register("Name3", typeof(string), typeof(OutNames), new PropertyMetadata("OutC"));
        public static readonly DependencyProperty Name4Property = DependencyProperty.Register("Name4", typeof(string), typeof(OutNames), new PropertyMetadata("OutD"));
        public static readonly DependencyProperty Name5Property = DependencyProperty.Register("Name5", typeof(string), typeof(OutNames), new PropertyMetadata("OutE"));
        public static readonly DependencyProperty Name6Property = DependencyProperty.Register("Name6", typeof(string), typeof(OutNames), new PropertyMetadata("OutF"));
        public static readonly DependencyProperty Name7Property = DependencyProperty.Register("Name7", typeof(string), typeof(OutNames), new PropertyMetadata("OutG"));
        public static readonly DependencyProperty Name8Property = DependencyProperty.Register("Name8", typeof(string), typeof(OutNames), new PropertyMetadata("OutH"));
        #endregion
        /// <summary>
        /// 获取输出通道名字
        /// </summary>
        /// <param name="td">通道</param>
        /// <returns></returns>
        public string getOutName(int td)
        {
            // Indexes are zero-based: td 0 reads Name1 and td 7 reads Name8.
            switch ((int)td)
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
            // Any td outside 0 to 7, negatives included, falls through to an empty string rather
            // than throwing.
            return "";
        }
        /// <summary>
        /// 获取输出通道名字的16字节数据
        /// </summary>
        /// <param name="td">通道</param>
        /// <returns></returns>
        public byte[] getOutNameBytes(int td)
        {
            // Encoding.Default depends on the runtime and machine, so the byte count of non-ASCII
            // names can differ between systems; a null name stored through setOutName makes
            // GetBytes throw ArgumentNullException.
            byte[] nameB = Encoding.Default.GetBytes(getOutName(td));
            // Above 16 bytes, the encoded name is handed to byteCut with offset 0 and length 16.
            if (nameB.Length > 16)
            {
                return Udp.UDP_tool.byteCut(nameB, 0, 16);
            }
            else
            {
                // Shorter names get 16 minus their length in zero bytes appended: a 4-byte name
                // gets 12 zeros, a name of exactly 16 bytes gets an empty array, and the empty
                // string from an out-of-range td becomes 16 zeros.
                return Udp.UDP_tool.byteMerger(nameB, (new byte[16 - nameB.Length]));
            }
        }
        /// <summary>
        /// 设置输出通道名字
        /// </summary>
        /// <param name="td">通道</param>
        /// <param name="N_name">新名字</param>
        public void setOutName(int td, string N_name)
        {
            // Uses the same mapping as getOutName; a td outside 0 to 7 leaves every name unchanged
            // and raises no error.
            switch ((int)td)
            {
                case 0: this.Name1 = N_name; break;
                case 1: this.Name2 = N_name; break;
                case 2: this.Name3 = N_name; break;
                case 3: this.Name4 = N_name; break;
                case 4: this.Name5 = N_name; break;
                case 5: this.Name6 = N_name; break;
                case 6: this.Name7 = N_name; break;
                case 7: this.Name8 = N_name; break;
            }
        }

        /// <summary>
        /// 恢复出厂默认名字
        /// </summary>
        public void resetOutName()
        {
            // Requires Application.Current to exist and to hold at least one merged dictionary, or
            // this indexing throws; the names read here can differ from the registered OutA to
            // OutH defaults.
            ResourceDictionary dic = Application.Current.Resources.MergedDictionaries[0];
            // Each entry is cast to string, so a resource of another type under one of these keys
            // throws InvalidCastException.
            this.Name1 = (string)dic["out1"];
            this.Name2 = (string)dic["out2"];
            this.Name3 = (string)dic["out3"];
            this.Name4 = (string)dic["out4"];
            this.Name5 = (string)dic["out5"];
            this.Name6 = (string)dic["out6"];
            this.Name7 = (string)dic["out7"];
            this.Name8 = (string)dic["out8"];
        }
    }
}
