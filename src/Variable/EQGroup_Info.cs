/*
 * Holds the live state of one device group for a bound view: online, sync and send flags, mute,
 * phase, volume, delay, scene number and input and output levels. Each setter compares the new
 * value with the stored one and, only when they differ, stores it and raises PropertyChanged with
 * the property's name through OnPropertyChanged, so bound controls refresh only on real changes.
 * The persistable settings sit in the separate SGInfo object, which both constructors fill.
 */
using System;


namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 展示在组件面板上的数据绑定类
    /// </summary>
    public class EQGroup_Info : System.ComponentModel.INotifyPropertyChanged   //自动显示在界面
    {

        #region 基础属性及方法

        /// <summary>
        /// Backing fields for the notifying properties below; writing them directly skips
        /// PropertyChanged, so code in this class that wants the view to update must go through the
        /// properties.
        /// </summary>
        private bool isSyn; private bool isSend;
        private bool isEnabled; private bool mute; private bool phase; private float vol; private float delay; private int state;
        private double inSignal; private double outSignal;

        /// <summary>
        /// 获取或设置是否在线
        /// </summary>
        public bool OnLine
        {
            // Backed by onLine, which is declared further down with an initial value of true, so a
            // new group counts as online until told otherwise.
            get { return onLine; }
            set
            {
                if (onLine != value)
                {
                    onLine = value;

                    OnPropertyChanged("OnLine");
                }
            }
        }
        /// <summary>
        /// 用于可保存的在线数据
        /// </summary>
        public SaveGroup_Info SGInfo { set; get; }
        /// <summary>
        /// 是否同步
        /// </summary>
        public bool IsSyn
        {
            get { return isSyn; }
            set
            {
                if (isSyn != value)
                {
                    isSyn = value;

                    OnPropertyChanged("IsSyn");
                }
            }
        }
        /// <summary>
        /// 是否是发送组
        /// </summary>
        public bool IsSend
        {
            get { return isSend; }
            set
            {
                if (isSend != value)
                {
                    isSend = value;

                    OnPropertyChanged("IsSend");
                }
            }
        }

        /// <summary>
        /// 模块是否可通过软件来控制大小声
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;

                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        /// <summary>
        /// 静音
        /// </summary>
        public bool Mute
        {
            get { return mute; }
            set
            {
                if (mute != value)
                {
                    mute = value;

                    OnPropertyChanged("Mute");
                }
            }
        }
        /// <summary>
        /// 相位
        /// </summary>
        public bool Phase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;

                    OnPropertyChanged("Phase");
                }
            }
        }
        /// <summary>
        /// 输出设备的音量
        /// </summary>
        public float Vol
        {
            get { return vol; }
            set
            {
                if (vol != value)
                {
                    // The check uses the unrounded input, but the stored value is rounded to one
                    // decimal. With vol at 3.1, setting 3.14 passes the check, stores 3.1 again
                    // and still raises Vol.
                    vol = (float)Math.Round(value, 1);

                    OnPropertyChanged("Vol");
                }
            }
        }
        /// <summary>
        /// 延时
        /// </summary>
        public float Delay
        {
            get { return delay; }
            set
            {
                if (delay != value)
                {
                    // Rounded to two decimals, so for example 1.237 is stored as 1.24. As with
                    // Vol, the check compares the raw input and not the rounded one.
                    delay = (float)Math.Round(value, 2);

                    OnPropertyChanged("Delay");
                }
            }
        }
        /// <summary>
        /// 调用的场景
        /// </summary>
        public int State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;

                    OnPropertyChanged("State");
                }
            }
        }
        /// <summary>
        /// 输入音量
        /// </summary>
        public double InSignal
        {
            get { return inSignal; }
            set
            {
                if (inSignal != value)
                {
                    inSignal = value;

                    OnPropertyChanged("InSignal");
                }
            }
        }
        /// <summary>
        /// 输出音量
        /// </summary>
        public double OutSignal
        {
            get { return outSignal; }
            set
            {
                if (outSignal != value)
                {
                    outSignal = value;

                    OnPropertyChanged("OutSignal");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged 接口 及其方法
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Starts true. The Group_Info constructor overwrites it through the OnLine setter.
        /// </summary>
        private bool onLine = true;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Writes made during construction
        /// therefore notify no one.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        }
        #endregion

        /// <summary>
        /// Gives every new group its own SaveGroup_Info, so SGInfo is not null after default
        /// construction.
        /// </summary>
        public EQGroup_Info() { SGInfo = new SaveGroup_Info(); }
        /// <summary>
        /// Takes gItem's SGInfo and online flag; all other live values keep their defaults (false
        /// or zero) until set. Passing null throws when gItem is dereferenced.
        /// </summary>
        public EQGroup_Info(Group_Info gItem)
        {
            SGInfo = gItem.SGInfo;
            OnLine = gItem.OnLine;
        }
    }
}
