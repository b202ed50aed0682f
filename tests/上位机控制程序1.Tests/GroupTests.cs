using System.Collections.Generic;
using System.Linq;
using Xunit;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// Group data ("GroupPageData.sg"). GroupTool.ReadGroupData turns the file's &lt;Data&gt; text into objects with
    /// XamlReader (PresentationFramework) and cannot run here; the tests start from the loaded List&lt;SaveGroup_Table&gt;.
    /// </summary>
    public class GroupTests
    {
        /// <summary>
        /// The name and OutTD are fixed because these tests only look at which channels of which
        /// MAC are grouped.
        /// </summary>
        static SaveGroup_Info Member(string mac, int ch)
        {
            return new SaveGroup_Info { MAC = mac, CH = ch, Name = "Amp", OutTD = 4 };
        }

        [Fact]
        public void GroupedChannels_AreMarkedForTheirDeviceOnly()
        {
            var tables = new List<SaveGroup_Table>
            {
                new SaveGroup_Table { Header = "Stage", GroupData = { Member("00:1A:2B:3C:4D:5E", 0), Member("00:1A:2B:3C:4D:5F", 1) } },
                new SaveGroup_Table { Header = "Foyer", GroupData = { Member("00:1A:2B:3C:4D:5E", 3), Member("00:1A:2B:3C:4D:5E", 9) } },
            };
            // The loaded tables and the grouped flags are static, so the finally block empties
            // both and later tests start with no groups.
            try
            {
                GroupTool.LoadgTable(tables);

                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:1A:2B:3C:4D:5E" });
                // Only channels 0 and 3 belong to this MAC. Channel 1 is grouped under the other
                // MAC, and channel 9 lies beyond the eight flags checked here.
                Assert.Equal(new[] { true, false, false, true, false, false, false, false },
                    new[] { 0, 1, 2, 3, 4, 5, 6, 7 }.Select(GroupTool.IsGrouped));
                Assert.False(GroupTool.IsGrouped(9));                 // no such channel
                Assert.False(GroupTool.IsGrouped(-1));

                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:1A:2B:3C:4D:5F" });
                Assert.True(GroupTool.IsGrouped(1));
                Assert.False(GroupTool.IsGrouped(0));

                // A MAC found in no table clears every flag, including flags set by the previous
                // device.
                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:00:00:00:00:09" });   // in no group
                Assert.False(GroupTool.IsGrouped(1));

                // A null load keeps the tables from the previous load, so the earlier groups still
                // apply.
                GroupTool.LoadgTable(null);                           // nothing read: the last groups stay
                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:1A:2B:3C:4D:5F" });
                Assert.True(GroupTool.IsGrouped(1));
            }
            finally
            {
                GroupTool.LoadgTable(new List<SaveGroup_Table>());
                GroupTool.resetCH_Groupeds();
            }
        }

        [Fact]
        public void GroupEQBypassRead_AsksWithTheCodeItsReplyIsDecodedUnder()
        {
            // Group_Table/EQGroup_Table.requestEQBypass send EQ_GET; UDP.cs (CH_bypass) and RS485.cs (case 36) set EQpass_CopyData
            Assert.Equal((byte)Struct_test.Gongneng.CH_bypass, (byte)Struct_test.Gongneng.EQ_GET);
            // The EQ bypass request goes out as EQ_GET, and the reply is decoded under CH_bypass.
            // Both must stay at 36, or replies will no longer match their requests.
            Assert.Equal(36, (byte)Struct_test.Gongneng.EQ_GET);
        }
    }
}
