/*
 * Checks how passwords, ranks, permissions, the exe configuration's device list, the speaker name
 * file and the self-update copy behave when written and read again. Most tests run in a temporary
 * current directory from TempCwd. Tests that touch Configs.CFU or the Uesr and RankConfig statics
 * also open a UserScope, which captures those statics when it is built and puts them back when
 * disposed, so no test leaks state into another. Configurations are opened through Open on a
 * temporary file, written from scratch or copied from ShippedConfig. The tests then save and
 * reopen them to see what a later program start would read.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Xunit;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Tests
{
    /// <summary>
    /// Passwords and ranks (Uesr, RankConfig → "PermissionConfig"), the exe .config (Configs, CItems device list),
    /// the speaker name file ("FalseSpeaker.sfs"). Clipboard.ReadConfig/WriteConfig set QuanJu / read MainWindow and
    /// cannot run without WPF: the tests open the config the same way, on a temp copy.
    /// </summary>
    public class StorageTests
    {
        /// <summary>
        /// Path of shipped.exe.config beside the test assembly. CodeBase is a URI, so it goes
        /// through Uri.LocalPath to become a file path. The tests copy this file before opening it,
        /// so Save never changes it.
        /// </summary>
        static string ShippedConfig
        {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(StorageTests).Assembly.CodeBase).LocalPath), "shipped.exe.config"); }
        }

        /// <summary>
        /// Maps the given file as the exe configuration at user level None. The result is assigned
        /// to Configs.CFU before the password and device-list code runs. Reopening after Save gives
        /// a fresh view of what is on disk.
        /// </summary>
        static Configuration Open(string path)
        {
            // as Clipboard.ReadConfig does, with the temp copy in place of "<exe>.Config"
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);
        }

        /// <summary>Restores the password/rank statics and Configs.CFU.</summary>
        sealed class UserScope : IDisposable
        {
            /// <summary>
            /// Field initializers run when the scope is constructed at the start of the using
            /// block, so they capture the values from before the test changes anything.
            /// </summary>
            readonly Configuration cfu = Configs.CFU;
            readonly string p1 = Uesr.PWD_rank1, p2 = Uesr.PWD_rank2;
            readonly int rank = Uesr.Rank;
            readonly RankConfigDatas rc = RankConfig.RCDatas;

            /// <summary>
            /// Writes back all five captured values, including a null RCDatas if it was null when
            /// the scope began.
            /// </summary>
            public void Dispose()
            {
                Configs.CFU = cfu;
                Uesr.PWD_rank1 = p1;
                Uesr.PWD_rank2 = p2;
                Uesr.Rank = rank;
                RankConfig.RCDatas = rc;
            }
        }

        [Fact]
        public void PasswordCode_MatchesTheConfigFileRoundTripsAndRefusesBadInput()
        {
            // Pins the exact encoded text of the two default passwords, so any change to
            // encryption_PWD shows up here before it meets existing config files.
            Assert.Equal("0BBB00BBB00BBB0", Uesr.encryption_PWD(Uesr.Default1_pwd));
            Assert.Equal("0BF990BF990BF99", Uesr.encryption_PWD(Uesr.Default2_pwd));
            // Single characters give four-character codes. The loop below requires every input up
            // to the 16-character limit to decode back to itself.
            Assert.Equal(new[] { "1710", "178B", "1806" }, new[] { "0", "1", "2" }.Select(Uesr.encryption_PWD));
            foreach (string pwd in new[] { "a", "Pass9", "1234567890abcdef" })
                Assert.Equal(pwd, Uesr.cracking_PWD(Uesr.encryption_PWD(pwd)));

            // empty or longer than 16: nothing to store / nothing read
            Assert.Equal("", Uesr.encryption_PWD(""));
            // null is handled like empty and gives empty text, not an exception.
            Assert.Equal("", Uesr.encryption_PWD(null));
            // Seventeen characters is one over the limit and gives empty.
            Assert.Equal("", Uesr.encryption_PWD("12345678901234567"));
            Assert.Equal("", Uesr.cracking_PWD(null));
            // Text that is not a valid code, here a single character, decodes to empty and does
            // not throw.
            Assert.Equal("", Uesr.cracking_PWD("7"));
        }

        [Fact]
        public void Passwords_AreWrittenToTheExeConfigAndReadBackAtStart()
        {
            using (var dir = new TempCwd())
            using (new UserScope())
            {
                string path = dir.File("app.exe.config");
                // A minimal configuration whose appSettings holds none of the password keys.
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n  </appSettings>\n</configuration>\n");

                // no keys yet: the defaults, and the top rank
                Configs.CFU = Open(path);
                // With the keys absent, read_PWD falls back to both default passwords and rank 2.
                Uesr.read_PWD();
                Assert.Equal(Uesr.Default1_pwd, Uesr.PWD_rank1);
                Assert.Equal(Uesr.Default2_pwd, Uesr.PWD_rank2);
                Assert.Equal(2, Uesr.Rank);

                Uesr.PWD_rank1 = "Stage1";
                Uesr.PWD_rank2 = "Admin22";
                Uesr.Rank = 1;
                Uesr.Write_PWD();                                    // adds the missing keys and saves
                // The plain password text must not appear anywhere in the saved file.
                Assert.DoesNotContain("Stage1", File.ReadAllText(path));

                Configs.CFU = Open(path);                            // next start
                // The statics are cleared so the asserts below can pass only if read_PWD reloads
                // them from the file.
                Uesr.PWD_rank1 = Uesr.PWD_rank2 = "";
                Uesr.Rank = 0;
                Uesr.read_PWD();
                Assert.Equal("Stage1", Uesr.PWD_rank1);
                Assert.Equal("Admin22", Uesr.PWD_rank2);
                Assert.Equal(1, Uesr.Rank);
            }
        }

        [Fact]
        public void ShippedConfig_HoldsTheDefaultPasswordsAndAnEmptyDeviceList()
        {
            using (var dir = new TempCwd())
            using (new UserScope())
            {
                string path = dir.File("app.exe.config");
                // Works on a copy, so the shipped file stays as built and each run starts from its
                // real contents.
                File.Copy(ShippedConfig, path);
                Configs.CFU = Open(path);

                Uesr.read_PWD();
                Assert.Equal(Uesr.Default1_pwd, Uesr.PWD_rank1);
                Assert.Equal(Uesr.Default2_pwd, Uesr.PWD_rank2);
                Assert.Equal(2, Uesr.Rank);

                // The as cast gives null if CItems is missing or of another type, which NotNull
                // then reports.
                var items = Configs.CFU.GetSection("CItems") as ConfingItems;
                Assert.NotNull(items);
                Assert.Empty(items.ConfingItems_EC1);
            }
        }

        [Fact]
        public void SavedDeviceList_IsReadBackAsDeviceRows()
        {
            using (var dir = new TempCwd())
            using (new UserScope())
            {
                string path = dir.File("app.exe.config");
                File.Copy(ShippedConfig, path);
                Configs.CFU = Open(path);

                // as Clipboard.WriteConfig saves the list at exit: one entry per MAC
                var c = (ConfingItems)Configs.CFU.GetSection("CItems");
                // Cleared first so only the entries added here are present.
                c.ConfingItems_EC1.Clear();
                var time = new DateTime(2026, 3, 4, 5, 6, 7);
                // Adding, removing by MAC and adding again mirrors how an entry is replaced. Only
                // the second name may survive.
                c.ConfingItems_EC1.Add(Entry("00:1A:2B:3C:4D:5E", "192.0.2.10", "Old name", time));
                c.ConfingItems_EC1.Remove("00:1A:2B:3C:4D:5E");
                c.ConfingItems_EC1.Add(Entry("00:1A:2B:3C:4D:5E", "192.0.2.10", "Hall left", time));
                // The IP field can hold text that is not an address, and it must come back
                // unchanged.
                c.ConfingItems_EC1.Add(Entry("00:1A:2B:3C:4D:5F", "RS485-003", "Foyer", time));
                // Writes the changed section to the temp file. Reopening below reads it from disk,
                // not from memory.
                Configs.CFU.Save();

                // as Clipboard.ReadConfig reads it at the next start
                Configs.CFU = Open(path);
                // Each saved entry becomes one Device_Info through its constructor, in saved
                // order.
                var rows = ((ConfingItems)Configs.CFU.GetSection("CItems")).ConfingItems_EC1.Cast<ConfingItems_E>()
                    .Select(ce => new Device_Info(ce)).ToList();

                // Rows follow insertion order, and the replaced entry carries its newer name.
                Assert.Equal(new[] { "Hall left", "Foyer" }, rows.Select(r => r.AutoName));
                Device_Info row = rows[0];
                Assert.Equal("00:1A:2B:3C:4D:5E", row.MAC);
                Assert.Equal("192.0.2.10", row.IP);
                Assert.Equal("AMP404", row.Model);
                Assert.Equal("004117", row.Version);
                // V_devcie is the leading part of the saved version, here 004 out of 004117.
                Assert.Equal("004", row.V_devcie);
                Assert.Equal(404, row.ModeNumber);
                Assert.Equal("B", row.FlowNum);
                Assert.Equal(32, row.MaxGain);
                Assert.Equal(time, row.FindTime);
                Assert.False(row.Online);                            // until the device answers
                Assert.Equal("RS485-003", rows[1].IP);
            }
        }

        /// <summary>
        /// Builds one saved entry with fixed model, version and channel data, so entries differ
        /// only in MAC, IP, name and time.
        /// </summary>
        static ConfingItems_E Entry(string mac, string ip, string name, DateTime time)
        {
            return new ConfingItems_E
            {
                C_mac = mac, C_IP = ip, C_V = "004117", C_name = name, C_mode = "AMP404", C_chNum = "4IN-4OUT",
                C_Time = time, C_Input = 4, C_Output = 4, C_V_Tag = 10, C_V_num = 117, C_Maxgain = 32, C_flowNum = "B", C_Linemode = 2
            };
        }

        [Fact]
        public void RankFile_KeepsPasswordsAndPermissions()
        {
            using (var dir = new TempCwd())
            using (new UserScope())
            {
                RankConfig.InitData();                              // first start: no file, built-in permissions
                Assert.True(RankConfig.RCDatas.RC_info1.input_EQ);
                // In the built-in permissions RC_info1 allows input_EQ and RC_info0 does not.
                Assert.False(RankConfig.RCDatas.RC_info0.input_EQ);

                Uesr.PWD_rank1 = "Stage1";
                Uesr.PWD_rank2 = "Admin22";
                // Differs from the built-in value, so reading it back as true proves the file was
                // used, not the defaults.
                RankConfig.RCDatas.RC_info0.out_FIR = true;
                RankConfig.SaveData();                              // at exit / in Rank_Window
                // The permission file also carries the passwords and must not hold them as plain
                // text.
                Assert.DoesNotContain("Stage1", File.ReadAllText(dir.File("PermissionConfig")));

                Uesr.PWD_rank1 = Uesr.PWD_rank2 = "";
                // A null RCDatas and empty passwords make InitData fill all three from the file.
                RankConfig.RCDatas = null;
                RankConfig.InitData();                              // next start
                Assert.Equal("Stage1", Uesr.PWD_rank1);
                Assert.Equal("Admin22", Uesr.PWD_rank2);
                Assert.True(RankConfig.RCDatas.RC_info0.out_FIR);
            }
        }

        [Fact]
        public void RankFile_Damaged_GivesTheBuiltInPermissions()
        {
            using (var dir = new TempCwd())
            using (new UserScope())
            {
                // Eight arbitrary bytes that cannot be read as a permission file.
                File.WriteAllBytes(dir.File("PermissionConfig"), new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });
                Uesr.PWD_rank1 = "Stage1";
                RankConfig.RCDatas = null;

                // InitData must recover from the unreadable file with the built-in permissions
                // instead of throwing.
                RankConfig.InitData();

                Assert.NotNull(RankConfig.RCDatas);
                Assert.True(RankConfig.RCDatas.RC_info0.basic_Lock);
                // basic_Lock true and out_FIR false are the built-in values for RC_info0, unlike
                // the value saved in the previous test.
                Assert.False(RankConfig.RCDatas.RC_info0.out_FIR);
                Assert.Equal("Stage1", Uesr.PWD_rank1);             // passwords stay as they were
            }
        }

        [Fact]
        public void SpeakerNameFile_KeepsEachDevicesChannelNames()
        {
            // FalseSpeaker.SaveDeviceFNames / ReadDeviceFNames store List<SaveSpeakerDevice_Info> in "FalseSpeaker.sfs"
            using (var dir = new TempCwd())
            {
                // A missing file reads as null and is created empty. Reading that empty file again
                // still gives null.
                Assert.Null(Clipboard.ReadData_DefaultPath("FalseSpeaker.sfs"));   // first start: no names ...
                Assert.True(File.Exists(dir.File("FalseSpeaker.sfs")));           // ... and an empty file
                Assert.Null(Clipboard.ReadData_DefaultPath("FalseSpeaker.sfs"));

                var names = new List<SaveSpeakerDevice_Info>
                {
                    new SaveSpeakerDevice_Info
                    {
                        MAC = "00:1A:2B:3C:4D:5E",
                        Speaker_ls = { new SaveSpeakerCH_Info { Brand = "B1", Ways = "high" }, new SaveSpeakerCH_Info { Ways = "bass" } }
                    }
                };
                // Written and read through the same default-path helpers, then decoded by
                // DeserializeWithByte into the list type.
                Clipboard.WriteData_DefaultPath("FalseSpeaker.sfs", names);
                var back = Clipboard.DeserializeWithByte<List<SaveSpeakerDevice_Info>>(Clipboard.ReadData_DefaultPath("FalseSpeaker.sfs"));

                SaveSpeakerDevice_Info dev = back.Single();
                Assert.Equal("00:1A:2B:3C:4D:5E", dev.MAC);
                // Channel order in Speaker_ls is kept, and the unset Brand of the second channel
                // leaves the first one's Brand alone.
                Assert.Equal(new[] { "high", "bass" }, dev.Speaker_ls.Select(s => s.Ways));
                Assert.Equal("B1", dev.Speaker_ls[0].Brand);

                // a damaged file gives no names rather than an error
                File.WriteAllBytes(dir.File("FalseSpeaker.sfs"), new byte[] { 1, 2, 3 });
                // Bytes that do not decode give null from DeserializeWithByte, not an exception.
                Assert.Null(Clipboard.DeserializeWithByte<List<SaveSpeakerDevice_Info>>(Clipboard.ReadData_DefaultPath("FalseSpeaker.sfs")));
            }
        }

        [Fact]
        public void SelfUpdate_TakesOnlyTheProgramOfTheSameNameFromTheShare()
        {
            // AboutWindow's update: SharedFolderTool.downloadFile copies the new exe from the vendor share
            using (var dir = new TempCwd())
            {
                // The share holds only a program whose name ends with, but differs from, the
                // wanted name.
                string share = Directory.CreateDirectory(Path.Combine(dir.Dir, "share")).FullName;
                File.WriteAllText(Path.Combine(share, "Beta_App.exe"), "another program");
                // downloadPath is read and replaced by reflection through T, and restored in
                // finally so other tests see the original value.
                object old = T.GetStatic(typeof(SharedFolderTool), "downloadPath");
                T.SetStatic(typeof(SharedFolderTool), "downloadPath", share);
                try
                {
                    // Beta_App.exe must not be taken for App.exe. With no exact match,
                    // downloadFile reports false.
                    Assert.False(SharedFolderTool.downloadFile("App.exe"));
                }
                finally
                {
                    T.SetStatic(typeof(SharedFolderTool), "downloadPath", old);
                }
            }
        }
    }
}
