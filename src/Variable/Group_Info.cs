/*
 * Represents one output channel of a device as an entry that can be placed in a group. Its
 * SaveGroup_Info is either filled from a Device_Info by InitGroup_Info or supplied directly from
 * saved data. Each construction path then creates the BasicItem and EQItem that hold the channel's
 * group controls. UpdataGroup_Info refreshes the same fields when the device reports again and
 * passes the online flag to both items, clearing their sync state when the device goes offline.
 */
using 上位机控制程序1.Udp;
using System;
using System.Windows.Controls;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    public class Group_Info : INotifyPropertyChanged
    {
        private bool isNotGrouped = true;

        private bool isCheck = false;
        private bool onLine = true;
        public int ID { get; set; }
        public int IDX { get; set; }

        public SaveGroup_Info SGInfo { get; set; }

        public BasicGroup_Info BasicItem { get; set; }
        public EQGroup_Info EQItem { get; set; }
        public Boolean IsNotGrouped
        {
            get { return isNotGrouped; }
            set
            {
                if (isNotGrouped != value)
                {
                    isNotGrouped = value;
                    OnPropertyChanged("IsNotGrouped");
                }
            }
        }
        public bool OnLine
        {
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

        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                if (isCheck != value)
                {
                    isCheck = value;
                    OnPropertyChanged("IsCheck");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
   
        public Group_Info()
        {
        }

        public Group_Info(Device_Info devi, int td, int Id)
        {
            InitGroup_Info(devi, td);
            ID = Id;
            // IDX alternates with ID: ID 1 gives 0, ID 2 gives 1, and ID 3 gives 0 again.
            IDX = (ID - 1) % 2;
        }

        /// <summary>
        /// Rebuilds an entry from saved channel data. OnLine is assigned before the items are
        /// created because BasicGroup_Info copies OnLine in its constructor.
        /// </summary>
        public Group_Info(SaveGroup_Info sgi, int Id, bool online)
        {
            SGInfo = sgi;
            OnLine = online;
            BasicItem = new BasicGroup_Info(this);
            EQItem = new EQGroup_Info(this);
            ID = Id;
            IDX = (ID - 1) % 2;
        }

        /// <summary>
        /// td is the zero-based channel number, so td 0 is shown as "CH1". MaxDelay is set to 100
        /// only when the device's V_num exceeds 116; otherwise it keeps whatever value
        /// SaveGroup_Info starts with.
        /// </summary>
        public void InitGroup_Info(Device_Info devi, int td)
        {

            SGInfo = new SaveGroup_Info();
            SGInfo.Name = devi.AutoName;
            SGInfo.Model = devi.Model;
            SGInfo.CH = td;
            SGInfo.MAC = devi.MAC;
            SGInfo.CHString = "CH" + (td + 1);
            SGInfo.IP = devi.IP;
            SGInfo.MaxGain = devi.MaxGain;
            SGInfo.OutTD = devi.OutputTD;
            OnLine = devi.Online;
            // Created after OnLine and the SGInfo fields above are filled, since BasicGroup_Info
            // copies both at construction.
            BasicItem = new BasicGroup_Info(this);
            EQItem = new EQGroup_Info(this);
            SGInfo.VirtualMAC = MainWindow.VDevicesTable.getVirtualMAC(devi.MAC);
            if (devi.V_num > 116)
            {
                SGInfo.MaxDelay = 100f;
            }
        }

        public void UpdataGroup_Info(Device_Info devi, int td)
        {
            SGInfo.Name = devi.AutoName;
            SGInfo.Model = devi.Model;
            SGInfo.CH = td;
            SGInfo.MAC = devi.MAC;
            SGInfo.CHString = "CH" + (td + 1);
            SGInfo.IP = devi.IP;
            SGInfo.MaxGain = devi.MaxGain;
            SGInfo.OutTD = devi.OutputTD;
            OnLine = devi.Online;
            if (devi.V_num > 116)
            {
                SGInfo.MaxDelay = 100f;
            }
            else
            {
                // Unlike InitGroup_Info, this branch also resets MaxDelay to 0 when V_num is 116
                // or less.
                SGInfo.MaxDelay = 0f;
            }
            BasicItem.OnLine = OnLine;
            EQItem.OnLine = OnLine;
            // When the device goes offline, both items lose their IsSyn flag, because onLine is
            // false here. The next requestData therefore fetches fresh values once the device is
            // back online.
            if (!OnLine)
            {
                BasicItem.IsSyn = onLine;
                EQItem.IsSyn = onLine;
            }
            SGInfo.VirtualMAC = MainWindow.VDevicesTable.getVirtualMAC(devi.MAC);
        }
    }
}
