using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// Group data ("GroupPageData.sg"): GroupTool.ReadGroupData turns the file's &lt;Data&gt; text (written by XamlServices.Save)
    /// back into a List&lt;SaveGroup_Table&gt; through Clipboard.getObject_XmlString.
    /// </summary>
    public class GroupTests
    {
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
            try
            {
                GroupTool.LoadgTable(tables);

                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:1A:2B:3C:4D:5E" });
                Assert.Equal(new[] { true, false, false, true, false, false, false, false },
                    new[] { 0, 1, 2, 3, 4, 5, 6, 7 }.Select(GroupTool.IsGrouped));
                Assert.False(GroupTool.IsGrouped(9));                 // no such channel
                Assert.False(GroupTool.IsGrouped(-1));

                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:1A:2B:3C:4D:5F" });
                Assert.True(GroupTool.IsGrouped(1));
                Assert.False(GroupTool.IsGrouped(0));

                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:00:00:00:00:09" });   // in no group
                Assert.False(GroupTool.IsGrouped(1));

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
        public void GroupFile_IsReadBackAndHoldsOnlyTheGroupDataTypes()
        {
            // Mono's System.Xaml looks up no type by name once WindowsBase, whose xmlns table repeats namespaces, is loaded
            // (as other tests load it): the file is read in a domain of its own
            AppDomain domain = AppDomain.CreateDomain("GroupFile", null, AppDomain.CurrentDomain.SetupInformation);
            try { domain.DoCallBack(ReadGroupFile); }
            finally { AppDomain.Unload(domain); }
        }

        static void ReadGroupFile()
        {
            const string ns = " xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:scg='clr-namespace:System.Collections.Generic;assembly=mscorlib'"
                + " xmlns:sc='clr-namespace:System.Collections;assembly=mscorlib' xmlns:v='clr-namespace:上位机控制程序1.Variable;assembly=上位机控制程序1'";
            // the text XamlServices.Save writes for one group (Mono's Save fails on the loaded assemblies' xmlns tables)
            string tables = "<scg:List x:TypeArguments='v:SaveGroup_Table' Capacity='4'" + ns + ">"
                + "<v:SaveGroup_Table Header='Stage' Type='0' group_Guid='00000000-0000-0000-0000-000000000000' xamlEqdata='{x:Null}' xamlVoldata='{x:Null}'>"
                + "<v:SaveGroup_Table.GroupData><scg:List x:TypeArguments='v:SaveGroup_Info' Capacity='4'>"
                + "<v:SaveGroup_Info CH='2' CHString='{x:Null}' IP='{x:Null}' MAC='00:1A:2B:3C:4D:5E' MaxDelay='0' MaxGain='0' Model='{x:Null}' Name='Amp' OutTD='4' VirtualMAC='{x:Null}' />"
                + "</scg:List></v:SaveGroup_Table.GroupData></v:SaveGroup_Table></scg:List>";
            using (var dir = new TempCwd())
            {
                GroupTool.defaultPath = dir.File("GroupPageData.sg");
                new XElement("Root", new XElement("Data", tables)).Save(GroupTool.defaultPath);   // as Group_Page saves it
                GroupTool.ReadGroupData();
                GroupTool.initDeviceGrouped(new Device_Info { MAC = "00:1A:2B:3C:4D:5E" });
                Assert.True(GroupTool.IsGrouped(2));
                Assert.False(GroupTool.IsGrouped(0));

                // text naming a type that the saved group and device data never hold is not loaded
                Assert.IsType<List<int>>(Clipboard.getObject_XmlString("<scg:List x:TypeArguments='x:Int32'" + ns + "><x:Int32>1</x:Int32></scg:List>"));
                Assert.Null(Clipboard.getObject_XmlString("<sc:ArrayList" + ns + "><x:Int32>1</x:Int32></sc:ArrayList>"));
            }
        }

        [Fact]
        public void GroupEQBypassRead_AsksWithTheCodeItsReplyIsDecodedUnder()
        {
            // Group_Table/EQGroup_Table.requestEQBypass send EQ_GET; UDP.cs (CH_bypass) and RS485.cs (case 36) set EQpass_CopyData
            Assert.Equal((byte)Struct_test.Gongneng.CH_bypass, (byte)Struct_test.Gongneng.EQ_GET);
            Assert.Equal(36, (byte)Struct_test.Gongneng.EQ_GET);
        }
    }
}
