/*
 * Keeps a static record of which channels of which devices are in a group, built from saved group
 * data. ReadGroupData parses the XML file at defaultPath and hands the saved tables to LoadgTable,
 * which flattens every table's entries into gTable and merges them by MAC into one channel list
 * per device. initDeviceGrouped then copies one device's channels into the eight flags that
 * IsGrouped reads. IsGrouped reports only false until a table is loaded and a device is selected.
 * All of this state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Linq;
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
    #region//GroupTool
    public class GroupTool
    {
        /// <summary>
        /// Built from the process's current working directory, not the executable's folder.
        /// </summary>
        public static string defaultPath = Environment.CurrentDirectory + "/GroupPageData.sg";
        private static GroupedTable gTable = new GroupedTable();
        public static void LoadgTable(List<SaveGroup_Table> SGTables)
        {
            // A null list leaves the previous table untouched; any non-null list, even an empty
            // one, replaces it entirely because of the Clear below.
            if (SGTables == null) return;
            gTable.GroupedInfoS.Clear();
            foreach (SaveGroup_Table sgt in SGTables)
            {
                foreach (SaveGroup_Info sgi in sgt.GroupData)
                {
                    gTable.addInfo(sgi);
                }
            }
        }
        public static void ReadGroupData()
        {
            // With no file nothing is loaded, and any earlier table stays as it was.
            if (!File.Exists(defaultPath)) return;
            XElement hYDevice;
            using (FileStream fs = File.OpenRead(defaultPath))
            using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                hYDevice = XElement.Load(reader);
            }
            if (hYDevice == null) return;
            // The saved tables are stored as text in a Data child of the root element; that text
            // is turned back into an object, which is used only when it is a
            // List<SaveGroup_Table>.
            var value = hYDevice.Element("Data").Value;
            object data = Clipboard.getObject_XmlString(value);
            if (data != null && data is List<SaveGroup_Table>)
            {
                List<SaveGroup_Table> SGTables = data as List<SaveGroup_Table>;
                LoadgTable(SGTables);
            }
        }

        #region//已经被分组的CH
        private static bool[] CH_Groupeds = new bool[8];
        public static void initDeviceGrouped(Device_Info device)
        {
            //初始化所有的设备的被分组的通道
            List<int> cHs = gTable.getDeviceCHs(device);
            // Cleared before the lookup, so a device with no group entry ends with all eight flags
            // false instead of keeping the previous device's flags.
            resetCH_Groupeds(); 
            if (cHs == null) return;
            foreach (int cH in cHs)
            {
                // Channel numbers outside 0 to 7 are dropped without notice.
                if (cH < 8 && cH >= 0)
                {
                    CH_Groupeds[cH] = true;
                }
            }
        }
        public static void resetCH_Groupeds()
        {
            for(int i=0;i<8;i++)
            {
                CH_Groupeds[i] = false;
            }
        }
        public static bool IsGrouped(int ch)
        {
            if (ch >= 8 || ch < 0) return false;
            return CH_Groupeds[ch];
        }
        #endregion
        public class GroupedInfo
        {
            public string MAC;
            public List<int> CHs = new List<int>();
            public GroupedInfo(SaveGroup_Info sgi)
            {
                CHs.Add(sgi.CH);
                MAC = sgi.MAC;
            }
            public bool Contrast(string mac)
            {
                return MAC.Equals(mac);
            }
            public void AddCH(int CH)
            {
                if (!CHs.Contains(CH)) CHs.Add(CH);
            }
        }
        public class GroupedTable
        {
            public List<GroupedInfo> GroupedInfoS = new List<GroupedInfo>();
            /// <summary>
            /// Example: entries (A,1), (A,3), (A,1), (B,0) give two records, A with [1,3] and B
            /// with [0]; AddCH skips the repeated A,1.
            /// </summary>
            public void addInfo(SaveGroup_Info sgi)
            {
                foreach (GroupedInfo gi in GroupedInfoS)
                {
                    if (gi.Contrast(sgi.MAC))
                    {
                        gi.AddCH(sgi.CH);
                        return;
                    }
                }
                GroupedInfoS.Add(new GroupedInfo(sgi));
            }
            public List<int> getDeviceCHs(Device_Info device)
            {
                foreach (GroupedInfo gi in GroupedInfoS)
                {
                    if (gi.Contrast(device.MAC))
                    {
                        // Returns the stored list itself, so a caller that changes it changes the
                        // table.
                        return gi.CHs;
                    }
                }
                return null;
            }
        }
    }
    #endregion
}
