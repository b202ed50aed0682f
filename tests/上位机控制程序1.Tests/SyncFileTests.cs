/*
 * Checks how .sd settings files are taken apart and how older B-device sync records are converted,
 * using byte arrays laid out the way the export writes them. SdFile builds a 32-byte name field,
 * zeros up to the sync record length, 2048 zero bytes per output and a 16-byte marker.
 * ParseFIR_lenth must split that back into the output count, sync length and FIR length.
 * Conversions pass records through StructToBytes and BytesToStuct, so each struct's marshalled
 * size decides where the record ends and the trailing FIR bytes begin.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using static 上位机控制程序1.Variable.MyEnumData;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// Device settings files (.sd: sync data, one FIR block per output, "FIR==n" marker) and the conversions between
    /// sync record versions (VersionData). UDP_tool.ImportSyn_FIR / ExportSyn_FIR start with QuanJu.TestFalge and cannot
    /// run without WPF: the tests build the file as ExportSyn_FIR writes it and call the parsers ImportSyn_FIR uses.
    /// </summary>
    public class SyncFileTests
    {
        /// <summary>
        /// A file name whose parts ParseSynName reads. The first InlineData row lists the values it
        /// must give.
        /// </summary>
        const string Name404 = "40424B0A-004117-AMP404";

        /// <summary>
        /// synLength counts the 32-byte name field, so only synLength - 32 zero bytes follow it. A
        /// synLength below 32 would throw on the negative array size.
        /// </summary>
        static byte[] SdFile(int synLength, int outputs, string marker)
        {
            return T.Concat(T.Field(Name404, 32), new byte[synLength - 32], new byte[outputs * 2048], T.Field(marker, 16));
        }

        [Theory]
        [InlineData(Name404, "B", 404, 117, 10, "004117", "004")]
        [InlineData("4004104-0002112-AT1800", "0", 404, 112, 0, "0002112", "0002")]
        public void SdFileName_TellsWhichDeviceItFits(string name, string flow, int modeNum, int vNum, int vTag, string version, string vDevice)
        {
            // Passes the name through a 32-byte field and strips the null padding, as a name read
            // from a file arrives.
            string fileName = Encoding.Default.GetString(T.Field(name, 32)).TrimEnd('\0');

            // The device part of the version is returned, and the other parts come through the out
            // parameters.
            string got = UDP_tool.ParseSynName(fileName, out string gotFlow, out int gotMode, out int gotVNum, out int gotVTag, out string gotVersion);

            Assert.Equal(flow, gotFlow);
            Assert.Equal(modeNum, gotMode);
            Assert.Equal(vNum, gotVNum);
            Assert.Equal(vTag, gotVTag);
            Assert.Equal(version, gotVersion);
            Assert.Equal(vDevice, got);
        }

        // RD_All.setSync / setBasc / setSave_Recall / setSyncCH and the RD_* they call pick a record by the reply's size:
        // two records of one chain with the same size would send a reply to the wrong decoder
        [Fact]
        public void DeviceReplies_AreToldApartByTheSizeOfTheirRecord()
        {
            Type[][] chains =
            {
                new[] { typeof(SynData_Active), typeof(SynData_LT110C_A), typeof(SynData_DK), typeof(SynData_RENTANIX), typeof(Syncdata_M_One),
                        typeof(Struct_test.Syncdata_44), typeof(Syncdata_44_114), typeof(Struct_test.Syncdata_44_MIDARA), typeof(Syncdata_44_115),
                        typeof(Syncdata_44_116), typeof(Syncdata_Ixratra), typeof(SynData_Ixratra117), typeof(SynData_Fentetro118), typeof(SynData_GALVEMEX) },
                new[] { typeof(SynData_Active), typeof(Syncdata_1To1_2), typeof(Syncdata_g), typeof(Struct_test.Synchronous_data),
                        typeof(Struct_test.Synchronous_data1), typeof(Struct_test.Synchronous_data_hs13) },
                new[] { typeof(SynData_Active), typeof(Struct_test.Syncdata_400_100), typeof(Struct_test.Synchronous_data_hs13), typeof(Syncdata_Q12D), typeof(SynData_AT1800D) },
                new[] { typeof(SynData_Active), typeof(Struct_test.Syncdata_44), typeof(Struct_test.Syncdata_YW23), typeof(Struct_test.YW_Syn23) },
                new[] { typeof(Heart_Inf_Active), typeof(Heart_Inf_Whole117), typeof(Heart_Inf_Whole118), typeof(Struct_test.T_V_I_C_F_information_44),
                        typeof(Heart_Inf_1To1_2), typeof(Heart_Inf_M_One) /* T_V_information_g */, typeof(Struct_test.T_V_I_C_F_information), typeof(Struct_test.T_Inf_400_100) },
                new[] { typeof(Struct_test.Save_Recall_NameS), typeof(Struct_test.Save_Recall_NameS_24), typeof(Save_Recall_NameS_40) },
                new[] { typeof(Struct_test.Syncdata_ch), typeof(Struct_test.Syncdata_ch_MIDARA) },
            };
            // The count of distinct marshalled sizes must equal the chain length, so no two
            // records in a chain share a size. A new record whose size matches another in its
            // chain fails here.
            foreach (Type[] chain in chains)
                Assert.Equal(chain.Length, chain.Select(t => Marshal.SizeOf(t)).Distinct().Count());

            // speaker files (VersionData, SpeakerPage): the channel records follow a 254-byte header
            Assert.Equal(254, Marshal.SizeOf(typeof(Speaker_data)));
        }

        [Fact]
        public void SdFile_SyncDataAndFirBlocksAreFound()
        {
            // With this record size, 4 outputs of 2048 bytes and marker FIR==2048, the parser must
            // recover 4, this size and 2048.
            int syn = Marshal.SizeOf(typeof(Syncdata_44_115));
            UDP_tool.ParseFIR_lenth(SdFile(syn, 4, "FIR==2048"), out int td, out int synLength, out int firLength);

            Assert.Equal(4, td);
            Assert.Equal(syn, synLength);
            Assert.Equal(2048, firLength);
        }

        [Fact]
        public void SdFile_BrandBuildsFirMarker_IsReadBack()
        {
            // UesrID is static and selects the brand marker format, so it is saved here and
            // restored in finally.
            byte old = Uesr.UesrID;
            try
            {
                Uesr.UesrID = (byte)专用型号.Fentetro;
                // UDP_tool.Export_AllFIR, brand builds: "FIR==" + (FIR bytes per output / 2 - 1000 + getFIRLen_flag())
                int marker = 2048 / 2 - 1000 + SoftwareTool.getFIRLen_flag();
                int syn = Marshal.SizeOf(typeof(Syncdata_44_115));

                // The marker carries the brand-encoded number, yet ParseFIR_lenth must still
                // report 2048 bytes per output and the same split.
                UDP_tool.ParseFIR_lenth(SdFile(syn, 4, "FIR==" + marker), out int td, out int synLength, out int firLength);

                Assert.Equal(2048, firLength);
                Assert.Equal(4, td);
                Assert.Equal(syn, synLength);
            }
            finally
            {
                Uesr.UesrID = old;
            }
        }

        static Device_Info BDevice(string version)
        {
            // Only FlowNum, Version and MaxGain are set. The version picks the record the
            // conversion aims at.
            return new Device_Info { FlowNum = "B", Version = version, MaxGain = 32 };
        }

        [Fact]
        public void OldBDeviceFile_IsConvertedToTheDevicesVersion()
        {
            // Four bytes placed after each record. Every conversion must carry them unchanged
            // after the new record.
            byte[] firTail = { 7, 7, 7, 7 };

            // v114 record for a "000" device: becomes v115 (output volume moves to the input volume)
            var s114 = (Syncdata_44_114)UDP_tool.BytesToStuct(new byte[Marshal.SizeOf(typeof(Syncdata_44_114))], typeof(Syncdata_44_114));
            // A name and a channel 2 output volume act as markers to trace through the conversion.
            s114.Machine_Dname = T.Field("Stage", 32);
            s114.Syncs[2].vol_out.vol = -6f;
            byte[] body114 = UDP_tool.StructToBytes(s114);
            // Version 000115 asks for a v115 record. The result holds the converted record
            // followed by the tail, and size115 gives the record length.
            byte[] out115 = VersionData.B_Device_Compatible(BDevice("000115"), body114.Length, out int size115, T.Concat(body114, firTail));

            Assert.Equal(Marshal.SizeOf(typeof(Syncdata_44_115)), size115);
            var s115 = (Syncdata_44_115)UDP_tool.BytesToStuct(out115, typeof(Syncdata_44_115));
            Assert.Equal(T.Field("Stage", 32), s115.Machine_Dname);
            Assert.Equal(-6f, s115.Syncs[2].vol_In.vol);
            // The volume moved to the input side, and the output volume reset to 0.
            Assert.Equal(0f, s115.Syncs[2].vol_out.vol);
            // byteCut takes a start and a count. Here it takes the 4 bytes at size115, which must
            // be the untouched tail.
            Assert.Equal(firTail, UDP_tool.byteCut(out115, size115, 4));

            // v115 record (MIDARA size, 32 bytes short) for a "002" device: becomes v116 with the default load
            byte[] body115m = UDP_tool.byteCut(UDP_tool.StructToBytes(s115), 0, Marshal.SizeOf(typeof(Struct_test.Syncdata_44_MIDARA)));
            // Version 002116 asks for v116, which starts from the shorter record and fills in a
            // default load.
            byte[] out116 = VersionData.B_Device_Compatible(BDevice("002116"), body115m.Length, out int size116, T.Concat(body115m, firTail));

            Assert.Equal(Marshal.SizeOf(typeof(Syncdata_44_116)), size116);
            var s116 = (Syncdata_44_116)UDP_tool.BytesToStuct(out116, typeof(Syncdata_44_116));
            Assert.Equal(T.Field("Stage", 32), s116.Machine_Dname);
            Assert.Equal(-6f, s116.Syncs[2].vol_In.vol);
            // Channel 0's load is filled with 8, and the earlier name and volume must still come
            // through.
            Assert.Equal(8f, s116.Syncs[0].load_data);
            Assert.Equal(firTail, UDP_tool.byteCut(out116, size116, 4));

            // a v117 record for a "004" device is taken as it is
            byte[] body117 = new byte[Marshal.SizeOf(typeof(SynData_Ixratra117))];
            // Already the size expected for 004117, so it is passed through and size117 equals the
            // input length.
            Assert.NotNull(VersionData.B_Device_Compatible(BDevice("004117"), body117.Length, out int size117, T.Concat(body117, firTail)));
            Assert.Equal(body117.Length, size117);
        }

        [Fact]
        public void BDeviceFile_ThatDoesNotFit_IsRefused()
        {
            byte[] body = new byte[Marshal.SizeOf(typeof(Syncdata_44_115))];

            // Each refusal returns null and sets size to -1, so a caller can check either one.
            Assert.Null(VersionData.B_Device_Compatible(new Device_Info { FlowNum = "C", Version = "000115" }, body.Length, out int size, body));
            Assert.Equal(-1, size);                                                         // not a B device
            Assert.Null(VersionData.B_Device_Compatible(BDevice("000115"), 100, out size, body));
            Assert.Equal(-1, size);                                                         // unknown record size
            Assert.Null(VersionData.B_Device_Compatible(BDevice("009115"), body.Length, out size, body));
            Assert.Equal(-1, size);                                                         // unknown device version
        }
    }
}
