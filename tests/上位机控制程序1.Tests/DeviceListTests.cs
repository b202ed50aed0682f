using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using static 上位机控制程序1.Variable.MyEnumData;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// Device discovery → device list (Main_Table / Device_Info), serial numbers, virtual devices.
    /// UDP.setBasicInformations and Main_Table.addDeives(basic, ...) name MainWindow and cannot run without WPF:
    /// the tests start from the decoded reply, as setBasicInformations hands it on.
    /// </summary>
    public class DeviceListTests
    {
        /// <summary>
        /// The expected MAC strings below are this array in upper-case hex joined with colons.
        /// </summary>
        static readonly byte[] Mac = { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };

        /// <summary>Body of a discovery reply (Basic_information, 75 bytes) as the device sends it.</summary>
        static byte[] Reply(string machineName, string autoName, byte[] mac, byte maxGain, byte ins, byte outs, byte state)
        {
            return T.Concat(T.Field(machineName, 32), T.Field(autoName, 32), mac, new byte[] { maxGain, ins, 0, outs, state });
        }

        [Theory]
        // new name form: flow letter at 5, version tag (hex) at 6-7, version at 9-14, model from 16
        [InlineData("40424B0A-004117-AMP404", 4, 4, "AMP404", "B", 2, "004117", 10, 117, 404, "4IN-4OUT")]
        // old name form: '-' at 7, version at 8-14
        [InlineData("40103b0-0002114-HQ1800", 1, 3, "HQ1800", "b", 0, "0002114", 0, 114, 103, "1IN-3OUT")]
        public void DiscoveryReply_BecomesADeviceRow(string name, byte ins, byte outs, string model, string flow, int lineMode,
            string version, int vTag, int vNum, int modeNumber, string tdString)
        {
            byte[] body = Reply(name, "Hall left", Mac, 32, ins, outs, 4);
            // If a field of Basic_information changes, this fails here before the decoding
            // asserts.
            Assert.Equal(Marshal.SizeOf(typeof(Struct_test.Basic_information)), body.Length);

            var basic = (Struct_test.Basic_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.Basic_information));
            var row = new Device_Info(basic, "127.0.0.1");

            Assert.Equal("00:1A:2B:3C:4D:5E", row.MAC);
            Assert.Equal("Hall left", row.AutoName);
            Assert.Equal(model, row.Model);
            Assert.Equal(flow, row.FlowNum);
            Assert.Equal(lineMode, row.Line_mode);
            Assert.Equal(version, row.Version);
            Assert.Equal(vTag, row.V_Tag);
            Assert.Equal(vNum, row.V_num);
            Assert.Equal(modeNumber, row.ModeNumber);
            Assert.Equal(tdString, row.TDString);
            Assert.Equal(32, row.MaxGain);
            Assert.Equal(3, row.State_num);            // state 4 (overload) is listed as 3
            Assert.Equal("Warning", row.State);
            Assert.True(row.Online);
            Assert.Equal("127.0.0.1", row.IP);
        }

        [Fact]
        public void DiscoveryReplyBrandFlag_IsAcceptedOnlyByItsOwnBuild()
        {
            // UDP.setBasicInformations keeps a 79-byte reply when byte 75 is this build's flag (SoftwareTool.VerifyDFlag),
            // and the FIR marker of .sd files uses the same flag (getFIRLen_flag): the build id and the flags must agree.
            var builds = new[]
            {
                (专用型号.ORR, SoftwareTool.ORR_DFlag), (专用型号.LF, SoftwareTool.LF_DFlag),
                (专用型号.Fentetro, SoftwareTool.Fentetro_DFlag), (专用型号.MIDARA, SoftwareTool.MIDARA_DFlag),
                (专用型号.YW, SoftwareTool.YW_DFlag), (专用型号.RF, SoftwareTool.RF_DFlag),
                (专用型号.SR, SoftwareTool.SR_DFlag), (专用型号.Elephant, SoftwareTool.Elephant_DFlag),
            };
            // UesrID is static and read by other code, so it is restored in finally even when an
            // assert fails.
            byte old = Uesr.UesrID;
            try
            {
                // For each build, VerifyDFlag accepts exactly the one flag value that belongs to
                // that build.
                foreach (var (build, flag) in builds)
                {
                    Uesr.UesrID = (byte)build;
                    Assert.Equal(flag, SoftwareTool.getDataFlag());
                    foreach (var (_, other) in builds)
                        Assert.Equal(other == flag, SoftwareTool.VerifyDFlag(other));
                }
                // the general build (UesrID 255) is the TY build, whose devices carry flag 0xFF
                Uesr.UesrID = 255;
                Assert.True(Uesr.IsTY_Software());
                Assert.Equal(SoftwareTool.TY_DFlag, SoftwareTool.getDataFlag());
            }
            finally
            {
                Uesr.UesrID = old;
            }
        }

        [Fact]
        public void DeviceList_PutsFaultsFirstAndStandbyLast()
        {
            var table = new Main_Table();
            foreach (var (mac, state) in new[] { ("A", 0), ("B", 1), ("C", 2), ("D", 3), ("E", -1) })
                table.Main_DeivesData.Add(new Device_Info { MAC = mac, State_num = state });

            // The expected order puts state 2 first, then 3, then 0, then 1, and -1 last.
            table.SortByState();

            Assert.Equal(new[] { "C", "D", "A", "B", "E" }, table.Main_DeivesData.Select(d => d.MAC));
            // IDs are renumbered 1..n in the new order.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, table.Main_DeivesData.Select(d => d.ID));
            // where addDeives puts a newly found device: a fault on top, a standby device before the other standby ones
            Assert.Equal(0, table.getSortIndex(7));
            Assert.Equal(3, table.getSortIndex(1));
        }

        [Fact]
        public void DeletingDevices_FreesTheRS485AddressOfOfflineDevicesOnly()
        {
            var table = new Main_Table();
            var online = new Device_Info { MAC = "00:00:00:00:00:01", IP = "RS485-001", Online = true };
            var offline = new Device_Info { MAC = "00:00:00:00:00:02", IP = "RS485-002" };
            table.Main_DeivesData.Add(online);
            table.Main_DeivesData.Add(offline);
            table.addDemoDeives("Demo", "D-404", 4, 4, 10, 117, 32);
            // RS485_Pdata is a static dictionary shared across tests, so both keys are removed
            // again in finally.
            UDP.Rs485.RS485_Pdata[online.MAC] = 1;
            UDP.Rs485.RS485_Pdata[offline.MAC] = 2;
            try
            {
                // Both real rows leave the list, but only the offline device gives up its RS485
                // address.
                table.deleteDeives(new[] { online, offline });

                Assert.True(UDP.Rs485.RS485_Pdata.ContainsKey(online.MAC));
                Assert.False(UDP.Rs485.RS485_Pdata.ContainsKey(offline.MAC));
                // Only the demo row remains, and its ID is renumbered to 1.
                Assert.Equal("mac2", table.Main_DeivesData.Single().MAC);
                Assert.Equal(1, table.Main_DeivesData.Single().ID);

                table.deleteDemoDeives();
                Assert.Empty(table.Main_DeivesData);
            }
            finally
            {
                UDP.Rs485.RS485_Pdata.Remove(online.MAC);
                UDP.Rs485.RS485_Pdata.Remove(offline.MAC);
            }
        }

        [Fact]
        public void SerialNumberReply_FillsTheListedDevicesRow()
        {
            var table = new SerialNumber_Table();
            var device = new Device_Info { MAC = "00:1A:2B:3C:4D:5E", IP = "127.0.0.1", Online = true, Model = "AMP404" };
            SerialNumber_Info row = table.InitData(device);
            // Until a reply arrives, the serial number shows "---".
            Assert.Equal("---", row.SerialNumber);

            // the reply to 请求序列号71 (Remote_server_struct) as the device sends it
            byte[] reply = T.Concat(new byte[] { 127, 0, 0, 1 }, Mac, T.Field("SN-0042", 32), T.Field("AMP404-B", 32),
                BitConverter.GetBytes(125u), new byte[] { 2, 61, 0 }, Enumerable.Range(1, 12).Select(i => (byte)i).ToArray());
            Assert.Equal(Marshal.SizeOf(typeof(Remote_server_struct)), reply.Length);
            table.setItemData((Remote_server_struct)UDP_tool.BytesToStuct(reply, typeof(Remote_server_struct)));

            Assert.Same(row, table.SN_group.Single());
            Assert.Equal("SN-0042", row.SerialNumber);
            Assert.Equal("AMP404-B", row.Machine_type);
            // The run time is in minutes: 125 min is 2 h 5 min.
            Assert.Equal("2h 5min", row.RunTimeString);
            // The 12 identifier bytes are shown as upper-case hex with no separators.
            Assert.Equal("0102030405060708090A0B0C", row.Identifier);
            Assert.Equal(61, row.Max_temp_data);

            // a reply from a device that is not listed gets its own row
            reply[9] = 0x5F;
            table.setItemData((Remote_server_struct)UDP_tool.BytesToStuct(reply, typeof(Remote_server_struct)));
            Assert.Equal(2, table.SN_group.Count);
            Assert.Equal("00:1A:2B:3C:4D:5F", table.SN_group[1].MAC);

            // an offline device is not listed
            Assert.Null(table.InitData(new Device_Info { MAC = "00:00:00:00:00:09" }));
        }

        [Fact]
        public void VirtualDevices_AreListedBoundAndRemoved()
        {
            var vt = new VirtualDevice_Table();
            VirtualDevice_Info a = vt.addVirtualDevice("Stage", "V-404", "B", 32, 4, 2);
            VirtualDevice_Info b = vt.addVirtualDevice("Foyer", "V-404", "B", 32, 4, 2);
            Assert.NotEqual(a.Virtual_Id, b.Virtual_Id);          // two made in the same second stay apart
            Assert.Equal("MAC" + a.Virtual_Id, a.VirtualMAC);
            Assert.Equal(4, a.FIRDatas.Count);

            var list = new Main_Table();
            var real = new Device_Info { MAC = "00:1A:2B:3C:4D:5E", IP = "127.0.0.1", Online = true };
            list.Main_DeivesData.Add(real);
            list.addVirtualDeives(a);
            list.addVirtualDeives(b);
            Device_Info row = list.getDeiveInfo_MAC(a.VirtualMAC);
            Assert.Equal("Virtual", row.State);
            Assert.False(row.Online);
            Assert.Equal(4, row.OutputTD);
            Assert.Equal("B", row.FlowNum);
            // The virtual rows are appended after the real device, so the first virtual row gets
            // ID 2.
            Assert.Equal(2, row.ID);

            // bind the virtual device to the real one
            a.DeviceMAC = real.MAC;
            Assert.Equal(real.MAC, vt.getDeviceMAC(a.VirtualMAC));
            Assert.Equal(a.VirtualMAC, vt.getVirtualMAC(real.MAC));
            Assert.Equal(b.VirtualMAC, vt.getDeviceMAC(b.VirtualMAC));   // unbound: itself
            // An unknown device gives an empty string, not null.
            Assert.Equal("", vt.getVirtualMAC("00:00:00:00:00:09"));

            // deleting the real device only unbinds; deleting a virtual device removes its row
            vt.DeleteVDInfo(new[] { real });
            Assert.Equal("", a.DeviceMAC);
            vt.DeleteVDInfo(new[] { b }, list);
            Assert.Equal(new[] { a.VirtualMAC }, vt.VDInfoS.Select(v => v.VirtualMAC));
            Assert.Null(list.getDeiveInfo_MAC(b.VirtualMAC));

            // leaving virtual mode removes the virtual rows, real ones stay
            list.deleteVirtualDeives();
            Assert.Same(real, list.Main_DeivesData.Single());
        }

        [Fact]
        public void VirtualDeviceFile_KeepsTheDevicesAndTheirData()
        {
            // VirtualTool.CloseSaveData / InitMaxV_Dictionary store MainWindow.VDevicesTable in "VirtualDevice.vd"
            using (new TempCwd())
            {
                var vt = new VirtualDevice_Table();
                VirtualDevice_Info a = vt.addVirtualDevice("Stage", "V-404", "B", 32, 2, 2);
                a.SynDatas = new byte[] { 1, 2, 3 };
                a.FIRDatas[1] = new byte[] { 9, 8 };
                a.DeviceMAC = "00:1A:2B:3C:4D:5E";

                Clipboard.WriteData_DefaultPath("VirtualDevice.vd", vt);
                var back = Clipboard.DeserializeWithByte<VirtualDevice_Table>(Clipboard.ReadData_DefaultPath("VirtualDevice.vd"));

                VirtualDevice_Info b = back.VDInfoS.Single();
                Assert.Equal(a.VirtualMAC, b.VirtualMAC);
                Assert.Equal("Stage", b.VirtualName);
                Assert.Equal(a.SynDatas, b.SynDatas);
                // A null FIR slot stays null through the file round trip.
                Assert.Null(b.FIRDatas[0]);
                Assert.Equal(new byte[] { 9, 8 }, b.FIRDatas[1]);
                Assert.Equal(a.VirtualMAC, back.getVirtualMAC("00:1A:2B:3C:4D:5E"));
            }
        }
    }
}
