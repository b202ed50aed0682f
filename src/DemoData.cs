/*
 * Plays the part of the device when none is connected. It keeps one device-format sync byte image
 * (demo_Syn) plus per-channel FIR coefficients and names, and returns them wherever a real device
 * would reply. Factory data is built at type load as a 116-format image and, on demand, converted
 * to 117/118 or zero-filled for other formats, with the machine-name header written in. The open
 * windows hold the live values: getDemoSync captures every channel from them through reflection on
 * field names, so one path serves all formats with a Syncs array, and applyDemo loads an image
 * back into the UI through RD_All.setSync. The isDefult and isCapture flags decide whether EQ
 * getters read the UI or return defaults, and both are cleared in finally blocks.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Page;
using 上位机控制程序1.ReceiveDatas;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1
{
    /// <summary>
    /// 演示模式(QuanJu.TestFalge):没有设备时由本类充当设备,
    /// 保存演示设备的同步数据与滤波器,并在设备会回复的地方给出数据
    /// 数据都是协议层的同步结构(Syncdata_44_116 / SynData_Ixratra117 / SynData_Fentetro118 ...)
    /// </summary>
    static class DemoData
    {
        /// <summary>
        /// 出厂默认的同步数据(Syncdata_44_116 格式)
        /// </summary>
        public static byte[] defult_Data = createDefultData();

        /// <summary>
        /// 出厂默认的同步数据结构:每次由 defult_Data 新建,调用者改其中的数组(VersionData)不会改到默认数据
        /// </summary>
        public static Syncdata_44_116 defult_Syn
        {
            get { return (Syncdata_44_116)UDP_tool.BytesToStuct(defult_Data, typeof(Syncdata_44_116)); }
            // Setting serialises the struct into a new array, so images already produced by
            // getDefultSync keep the old defaults.
            set { defult_Data = UDP_tool.StructToBytes(value); }
        }

        /// <summary>
        /// FIR 系数个数
        /// </summary>
        private const int FIR_Len = 512;

        /// <summary>
        /// 当前演示设备的同步数据(设备格式)
        /// </summary>
        private static byte[] demo_Syn = null;

        /// <summary>
        /// 当前演示设备各通道的滤波器
        /// </summary>
        private static float[][] demo_FIR = new float[8][];
        /// <summary>
        /// Each array has eight slots indexed by output channel, and the names are 32-byte fields.
        /// Static initialisers run in text order, so createDefultData (run for defult_Data above)
        /// must not depend on these arrays.
        /// </summary>
        private static byte[][] demo_FIRName = new byte[8][];

        #region 默认数据
        /// <summary>
        /// 新建一个全零并且数组已分配的结构
        /// </summary>
        private static object newRecord(Type t)
        {
            // Going through BytesToStuct rather than a plain new gives array fields their
            // marshalled length. This is why eq.input in defultInput_eq can be filled without
            // allocating it.
            return UDP_tool.BytesToStuct(new byte[Marshal.SizeOf(t)], t);
        }

        /// <summary>
        /// 默认的EQ段频率:在20Hz~20kHz之间按对数均分
        /// </summary>
        private static float defultFreq(int duan, int duans)
        {
            // Bands are centred on equal log slices, since 20 * 1000 is 20000. For 10 bands, band
            // 0 is 20*1000^0.05, about 28 Hz, and band 9 is 20*1000^0.95, about 14159 Hz.
            double f = 20.0 * Math.Pow(1000.0, (duan + 0.5) / duans);
            return (float)Math.Round(f, 0);
        }

        private static void setDefultEQ(Struct_test.filter_data[] eqs)
        {
            // The elements live in the array, so indexing eqs[j] edits the caller's array
            // directly. Type, boost and reset start at 0 and Q starts at 1.41.
            for (int j = 0; j < eqs.Length; j++)
            {
                eqs[j].f_Type.type_datas = 0;
                eqs[j].f_boost.boost_datas = 0;
                eqs[j].f_freq.freq_datas = defultFreq(j, eqs.Length);
                eqs[j].f_Q.Q_datas = 1.41f;
                eqs[j].f_CH_reset.reset_datas = 0;
            }
        }

        /// <summary>
        /// 默认的10段EQ(输入EQ)
        /// </summary>
        private static Struct_test.input_filter_data defultInput_eq()
        {
            var eq = (Struct_test.input_filter_data)newRecord(typeof(Struct_test.input_filter_data));
            setDefultEQ(eq.input);
            eq.f_CH_bypass.bypass_datas = 0;
            return eq;
        }

        /// <summary>
        /// 默认的7段输出EQ
        /// </summary>
        private static Struct_test.out_filter_data defultOutput_eq()
        {
            var eq = (Struct_test.out_filter_data)newRecord(typeof(Struct_test.out_filter_data));
            setDefultEQ(eq.output);
            eq.f_CH_bypass.bypass_datas = 0;
            return eq;
        }

        /// <summary>
        /// 默认的输出DEQ(取 DEQ_Out 的默认值)
        /// </summary>
        public static SynDEQ_Data defultSynDEQ()
        {
            // Uses the same DEQ_Out-to-record mapping as UI capture, so factory and reset DEQ
            // images agree with captured ones.
            return getSynDEQ(new DEQ_Out(0));
        }

        /// <summary>
        /// 出厂默认数据:开机,不锁,不桥接,通道不联动,音量0dB,不静音,EQ平直,限幅器为通道默认值
        /// </summary>
        private static byte[] createDefultData()
        {
            var syn = (Syncdata_44_116)newRecord(typeof(Syncdata_44_116));
            syn.Standbys.Standby = 0;
            syn.encoder_to_lock.Rotary_lock = 0;
            // Bridge is set to 1 here, and captureUISync also writes 1 when bridgeOut is false, so
            // these defaults match an unbridged UI.
            for (int i = 0; i < syn.bridges.Length; i++)
            {
                syn.bridges[i].Bridge = 1;
            }
            Channels_out defultCH = new Channels_out(0);
            for (int i = 0; i < syn.Syncs.Length; i++)
            {
                // Syncdata_ch_116 is a struct, so ch is a copy and must be stored back at the end
                // of the loop or the scalar changes are lost. Array members such as matrixs are
                // shared and change either way.
                Syncdata_ch_116 ch = syn.Syncs[i];
                ch.Ana_gain_matching.vol_matching.vol = 0;
                ch.Dig_gain_matching.vol_matching.vol = 0;
                for (int j = 0; j < ch.routing_mixing.matrixs.Length; j++)
                {
                    ch.routing_mixing.matrixs[j].vol_matrix.vol = 0;
                    // Only entry j == i gets mute value 0 and all others get 1, so channel 2 of a
                    // four-entry matrix gets 1,1,0,1.
                    ch.routing_mixing.matrixs[j].mute_matrix.mute = (byte)(i == j ? 0 : 1);
                }
                ch.vol_out.vol = 0;
                ch.mute_out.mute = 1;
                ch.Source.Source = 0;
                ch.delay_out.delay = 0;
                ch.Inverted_data_out.Inverted = 0;
                // Limiter values come from a Channels_out(0) default through the same
                // getRMS/getPeak mapping used when capturing the UI.
                ch.RMS_Limiter_out = getRMS(defultCH);
                ch.peak_data_out = getPeak(defultCH);
                ch.filter_in = defultInput_eq();
                ch.filter_out = defultOutput_eq();
                ch.dzdy.CPCR = 0;
                ch.fir_bypass.fir_bypass = 1;
                ch.vol_In.vol = 0;
                ch.Noise_out.bypass_datas = 1;
                // Load also comes from the default channel, narrowed to float.
                ch.load_data = (float)defultCH.LoadData;
                syn.Syncs[i] = ch;
            }
            return UDP_tool.StructToBytes(syn);
        }

        /// <summary>
        /// 默认的滤波器:单位冲激(直通)
        /// </summary>
        private static float[] defultFIR()
        {
            // A unit impulse of FIR_Len taps: coefficient 0 is 1 and the other 511 are 0.
            float[] fir = new float[FIR_Len];
            fir[0] = 1f;
            return fir;
        }

        /// <summary>
        /// 按设备的命名规则生成演示设备的机器名(同步数据头部 32 字节)
        /// 2:输入数 3:线路模式 4:输出数 5:流程 6-7:V_Tag 9-14:版本 16-:型号
        /// </summary>
        private static byte[] getMachineName(Device_Info devi)
        {
            // V_devcie falls back to "000" and V_num is padded to three digits, so "005" and 7
            // give "005007".
            string version = (devi.V_devcie ?? "000") + devi.V_num.ToString("D3");
            // Each count adds only its last digit (% 10), and V_Tag adds its low byte in hex.
            // Inputs 4, line mode 0, outputs 4, flow "B", tag 0x1A and model "X" give
            // "DP404B1A-005007-X", matching the positions listed above.
            string name = "DP" + devi.InputTD % 10 + devi.Line_mode % 10 + devi.OutputTD % 10 + devi.FlowNum
                + (devi.V_Tag & 0xFF).ToString("X2") + "-" + version + "-" + devi.Model;
            return Clipboard.getBytes4Str(name, 32);
        }

        /// <summary>
        /// 设备的同步数据格式
        /// </summary>
        private static Type getSynType(Device_Info devi)
        {
            // Flow "B" is split by V_devcie, flow "D" has its own layout, and all other flows are
            // chosen by ModeNumber. Unmatched values fall back to the 116 format.
            if (devi.FlowNum != null && devi.FlowNum.Equals("B"))
            {
                switch (devi.V_devcie)
                {
                    case "005":
                        return typeof(SynData_Fentetro118);
                    case "004":
                        return typeof(SynData_Ixratra117);
                    default:
                        return typeof(Syncdata_44_116);
                }
            }
            if (devi.FlowNum != null && devi.FlowNum.Equals("D"))
                return typeof(Syncdata_Ixratra);
            switch (devi.ModeNumber)
            {
                case 101:
                case 102:
                    return typeof(Struct_test.Synchronous_data);
                case 103:
                    return typeof(Struct_test.Synchronous_data_hs13);
                case 203:
                    return typeof(Struct_test.Syncdata_44);
                default:
                    return typeof(Syncdata_44_116);
            }
        }

        /// <summary>
        /// 正在生成默认数据(版本转换中取EQ时用默认值,不取界面值)
        /// </summary>
        private static bool isDefult = false;

        /// <summary>
        /// 正在由界面生成同步数据
        /// </summary>
        private static bool isCapture = false;

        /// <summary>
        /// B系列某格式(Syncdata_44_116 / SynData_Ixratra117 / SynData_Fentetro118)的出厂默认数据
        /// </summary>
        public static byte[] getDefultSync(Type synType, int maxGain)
        {
            // While isDefult is set, any EQ getter reached from the version converters returns
            // factory EQ instead of reading the open windows. The finally block clears the flag
            // even if a conversion throws.
            isDefult = true;
            try
            {
                if (synType == typeof(SynData_Fentetro118))
                    return VersionData.oldSynDatatToFentetro(defult_Data, maxGain);
                if (synType == typeof(SynData_Ixratra117))
                    return VersionData.oldSynDatatTo117(defult_Data, maxGain);
                // The 116 image is cloned so callers can edit the result without changing
                // defult_Data.
                return (byte[])defult_Data.Clone();
            }
            finally
            {
                isDefult = false;
            }
        }

        /// <summary>
        /// 是否取界面上的值(演示设备或虚拟设备打开时)
        /// </summary>
        private static bool isUIData()
        {
            // isDefult overrides the rest. Otherwise the UI is read while capturing, in demo mode,
            // or for a virtual device.
            return !isDefult && (isCapture || QuanJu.TestFalge || Uesr.IsVirtualDevice());
        }

        /// <summary>
        /// 某设备出厂默认的同步数据(设备格式)
        /// </summary>
        public static byte[] getDefultSync(Device_Info devi)
        {
            Type t = getSynType(devi);
            byte[] bs;
            // Only the three B formats have factory content. Every other format starts as a zero
            // buffer of its marshalled size.
            if (t == typeof(SynData_Fentetro118) || t == typeof(SynData_Ixratra117) || t == typeof(Syncdata_44_116))
                bs = getDefultSync(t, devi.MaxGain);
            else
                bs = new byte[Marshal.SizeOf(t)];
            if (bs == null)
                return null;
            object syn = UDP_tool.BytesToStuct(bs, t);
            // The name is written by reflection, so formats without a Machine_Dname field come
            // back without a header.
            FieldInfo fname = t.GetField("Machine_Dname");
            if (fname != null)
            {
                fname.SetValue(syn, getMachineName(devi));
            }
            return UDP_tool.StructToBytes(syn);
        }
        #endregion

        #region 演示设备
        /// <summary>
        /// 进入演示设备:数据恢复为出厂默认并刷新界面
        /// </summary>
        public static void setDemo()
        {
            Device_Info devi = QuanJu.Basic1.BasicDevice;
            if (devi == null)
                return;
            // No FIR list is passed, so every channel's filter goes back to the impulse.
            setDemo(getDefultSync(devi), null);
        }

        /// <summary>
        /// 进入演示数据 syn(设备格式)并刷新界面;firs 为各通道保存的滤波器(虚拟设备),无则为直通
        /// </summary>
        public static void setDemo(byte[] syn, System.Collections.Generic.IList<byte[]> firs)
        {
            demo_Syn = syn;
            // All eight filters and names are reset first. An entry from firs then overrides
            // channel i, and a short list leaves the remaining channels at the impulse.
            for (int i = 0; i < demo_FIR.Length; i++)
            {
                demo_FIR[i] = defultFIR();
                demo_FIRName[i] = new byte[32];
                if (firs != null && i < firs.Count)
                    setFIR_bytes(i, firs[i]);
            }
            // Initial_Sync and Last_Sync are null while the UI loads. Afterwards both refer to the
            // same array as demo_Syn, as a shared reference rather than a copy.
            QuanJu.Initial_Sync = null;
            QuanJu.Last_Sync = null;
            applyDemo();
            QuanJu.Initial_Sync = demo_Syn;
            QuanJu.Last_Sync = demo_Syn;
        }

        /// <summary>
        /// 将演示数据显示到界面(等同于收到设备的同步数据)
        /// </summary>
        private static void applyDemo()
        {
            if (demo_Syn == null)
                return;
            // The UI load is bracketed by sendSwitch(false) and sendSwitch(true), the same pattern
            // as EQ_Reset and ResetDEQ118, so the changes setSync makes run with the switch off.
            LinkFunction.sendSwitch(false);
            RD_All.setSync(demo_Syn, (short)QuanJu.Basic1.ModeNumber);
            LinkFunction.sendSwitch(true);
        }

        /// <summary>
        /// 当前的演示数据(含界面上的修改)
        /// </summary>
        public static byte[] getDemoSync()
        {
            // The first call builds the factory image for the current device, and later calls
            // reuse demo_Syn.
            if (demo_Syn == null && QuanJu.Basic1.BasicDevice != null)
                demo_Syn = getDefultSync(QuanJu.Basic1.BasicDevice);
            // Every call overwrites the image with what the windows show, so UI edits are carried
            // into export, copy and speaker operations for formats with a Syncs array.
            demo_Syn = getUISync(demo_Syn);
            return demo_Syn;
        }
        #endregion

        #region 界面数据转为同步数据
        private static void setNum(object boxed, string name, double val)
        {
            // Fields are looked up by name, so one call works on every channel format. A missing
            // field or a NaN value is skipped without notice.
            FieldInfo f = boxed.GetType().GetField(name);
            if (f == null || double.IsNaN(val))
                return;
            try
            {
                // Convert.ChangeType rounds to the nearest even integer and throws
                // OverflowException when the value is out of range. For example, 2.5 into a byte
                // gives 2, and 300 is dropped by the catch below.
                setNumber(boxed, f, val);
            }
            catch (OverflowException)
            {
                //超出字段范围的界面值不写入
            }
        }

        private static void setNumber(object boxed, FieldInfo f, double val)
        {
            if (f.FieldType.IsPrimitive)
            {
                // boxed is a boxed struct, so SetValue changes that box, and the caller must keep
                // using the same object.
                f.SetValue(boxed, Convert.ChangeType(val, f.FieldType));
                return;
            }
            //单成员结构(vol_data,mute_data...)
            object inner = f.GetValue(boxed);
            FieldInfo[] fis = inner.GetType().GetFields();
            if (fis.Length == 1 && fis[0].FieldType.IsPrimitive)
            {
                fis[0].SetValue(inner, Convert.ChangeType(val, fis[0].FieldType));
                f.SetValue(boxed, inner);
            }
        }

        private static void setField(object boxed, string name, object val)
        {
            FieldInfo f = boxed.GetType().GetField(name);
            // Assigns only on an exact type match, so null or a value of another struct type
            // leaves the field as it was.
            if (f != null && val != null && f.FieldType == val.GetType())
                f.SetValue(boxed, val);
        }

        private static void setGainMatching(object boxed, string name, double vol, double delay)
        {
            FieldInfo f = boxed.GetType().GetField(name);
            if (f == null || f.FieldType != typeof(Struct_test.gain_matching_data))
                return;
            // Builds a new gain_matching_data, so only vol_matching.vol and delay_matching.delay
            // carry UI values.
            var gm = new Struct_test.gain_matching_data();
            gm.vol_matching.vol = (float)vol;
            gm.delay_matching.delay = (float)delay;
            f.SetValue(boxed, gm);
        }

        /// <summary>
        /// 输入通道的混音(与 RD_44 等由 routing_mixing 设置 sound_Mix 相反)
        /// </summary>
        private static void setRouting(object boxed, Sound_Mixing mix)
        {
            FieldInfo f = boxed.GetType().GetField("routing_mixing");
            if (f == null || f.FieldType != typeof(Struct_test.matrix_ch_data))
                return;
            var rm = (Struct_test.matrix_ch_data)f.GetValue(boxed);
            if (rm.matrixs == null)
                return;
            double[] vols = { mix.Vol_Mix1, mix.Vol_Mix2, mix.Vol_Mix3, mix.Vol_Mix4 };
            bool[] mutes = { mix.Mute_Mix1, mix.Mute_Mix2, mix.Mute_Mix3, mix.Mute_Mix4 };
            // At most four mix sends go to the first four matrix entries, and a UI mute of true is
            // stored as 1.
            for (int j = 0; j < rm.matrixs.Length && j < vols.Length; j++)
            {
                rm.matrixs[j].vol_matrix.vol = (float)vols[j];
                rm.matrixs[j].mute_matrix.mute = mutes[j] ? (byte)1 : (byte)0;
            }
            f.SetValue(boxed, rm);
        }

        /// <summary>
        /// 把界面上某通道的数据写入一个通道同步结构(Syncdata_ch_116/Synch_Ixratra117/Synch_Fentetro118)
        /// </summary>
        private static object getUIChannel(object ch, int td)
        {
            // If either clipboard channel is missing, the channel is returned with its image
            // values.
            Channels CH = Clipboard.getCHInput(td);
            Channels_out CO = Clipboard.getCHOutput(td);
            if (CH == null || CO == null)
                return ch;
            setNum(ch, "vol_In", CH.VolumeInput);
            setNum(ch, "delay_in", CH.DelayInput);
            setNum(ch, "Source", CH.SignalType);
            setNum(ch, "fir_bypass", CH.fir_Bypass ? 1 : 0);
            // Each format has only some of these fields, and names a format lacks are ignored. The
            // Dante and digital fields both take the UI digital gain and delay.
            setGainMatching(ch, "Ana_gain_matching", CH.Gain_Ana, CH.Delay_Ana);
            setGainMatching(ch, "Dante_gain_matching", CH.Gain_Dig, CH.Delay_Dig);
            setGainMatching(ch, "Dig_gain_matching", CH.Gain_Dig, CH.Delay_Dig);
            setGainMatching(ch, "AES_gain_matching", CH.Gain_AES, CH.Delay_AES);
            setRouting(ch, CH.sound_Mix);

            setNum(ch, "vol_out", CO.VolumeOut);
            // mute_out and Noise_out store the inverse of the UI boolean (muteOut true writes 0),
            // while Inverted_data_out and fir_bypass store it directly.
            setNum(ch, "mute_out", CO.muteOut ? 0 : 1);
            setNum(ch, "delay_out", CO.DelayOut);
            setNum(ch, "Inverted_data_out", CO.Polarity ? 1 : 0);
            setNum(ch, "dzdy", CO.CPCR);
            setNum(ch, "Noise_out", CO.NoiseSwitch ? 0 : 1);
            setNum(ch, "load_data", CO.LoadData);
            setField(ch, "RMS_Limiter_out", getRMS_Struct(td));
            setField(ch, "peak_data_out", getPeak_Struct(td));

            // Input EQ is read only while the input EQ window exists. Otherwise filter_in keeps
            // its image values.
            if (QuanJu.inputWindow != null)
                setField(ch, "filter_in", getInput_eq(td));
            FieldInfo fout = ch.GetType().GetField("filter_out");
            if (fout != null)
            {
                // The field's declared type picks the source: a 10-band filter_out reads
                // outputWindow10 and a 7-band one reads outputWindow. If that window is closed,
                // the image value stays.
                if (fout.FieldType == typeof(Struct_test.input_filter_data) && QuanJu.outputWindow10 != null)
                    fout.SetValue(ch, getOutput10_eq(td));
                else if (fout.FieldType == typeof(Struct_test.out_filter_data) && QuanJu.outputWindow != null)
                    fout.SetValue(ch, getOutput_eq(td));
            }
            // DEQ is written only for formats with a deqData field, and only when a device is
            // selected.
            if (ch.GetType().GetField("deqData") != null && QuanJu.Basic1.BasicDevice != null)
                setField(ch, "deqData", getSynDEQ_Data118(td));
            setField(ch, "Source_name", QuanJu.SourceNames.getSourceNameBytes(td));
            setField(ch, "speaker_name", QuanJu.OutNames.getOutNameBytes(td));
            // ch is the boxed array element, edited in place through reflection and returned so
            // the caller can store it back.
            return ch;
        }

        /// <summary>
        /// 把界面上的数据写入同步数据(只处理含 Syncs 通道数组的格式)
        /// </summary>
        public static byte[] getUISync(byte[] image)
        {
            if (image == null)
                return null;
            // isCapture makes the EQ getters read the UI even outside demo mode, and the finally
            // block resets it.
            isCapture = true;
            try
            {
                return captureUISync(image);
            }
            finally
            {
                isCapture = false;
            }
        }

        private static byte[] captureUISync(byte[] image)
        {
            // The format is chosen by byte length, and an image of any other size is returned
            // unchanged.
            Type t = getSyncType(image.Length);
            if (t == null)
                return image;
            object syn = UDP_tool.BytesToStuct(image, t);
            // Syncs is an array reference inside the boxed struct, so SetValue on it updates syn
            // without writing the field back.
            Array syncs = t.GetField("Syncs").GetValue(syn) as Array;
            // Channels at or beyond OutTDNum keep their image values. An eight-entry Syncs on a
            // four-output setup updates channels 0 to 3 only.
            int n = Math.Min(syncs.Length, QuanJu.Basic1.OutTDNum);
            for (int i = 0; i < n; i++)
            {
                syncs.SetValue(getUIChannel(syncs.GetValue(i), i), i);
            }
            FieldInfo fStandby = t.GetField("Standbys");
            if (fStandby != null)
            {
                var sd = new Struct_test.Standby_data();
                // Standby is written as 1 when RunState is true.
                sd.Standby = QuanJu.Basic1.RunState ? (byte)1 : (byte)0;
                fStandby.SetValue(syn, sd);
            }
            FieldInfo fLock = t.GetField("encoder_to_lock");
            if (fLock != null)
            {
                var rl = new Struct_test.Rotary_encoder_to_lock();
                rl.Rotary_lock = QuanJu.Basic1.RotaryLock ? (byte)1 : (byte)0;
                fLock.SetValue(syn, rl);
            }
            FieldInfo fBridges = t.GetField("bridges");
            if (fBridges != null)
            {
                var bridges = (Struct_test.Bridge_data[])fBridges.GetValue(syn);
                // The first flag follows CH_out1 and the second follows CH_out3, written 0 when
                // bridgeOut is true and 1 otherwise. The array lives inside the boxed struct, so
                // element edits need no SetValue.
                bridges[0].Bridge = QuanJu.CH_out1.bridgeOut ? (byte)0 : (byte)1;
                if (bridges.Length > 1)
                    bridges[1].Bridge = QuanJu.CH_out3.bridgeOut ? (byte)0 : (byte)1;
            }
            FieldInfo fin = t.GetField("link_input");
            FieldInfo fout = t.GetField("link_output");
            // Links are written only when the format has both fields.
            if (fin != null && fout != null)
            {
                fin.SetValue(syn, getLinks(true));
                fout.SetValue(syn, getLinks(false));
            }
            return UDP_tool.StructToBytes(syn);
        }

        /// <summary>
        /// 联动数据(与 RD_44.setLinks 的顺序相同)
        /// </summary>
        private static int[] getLinks(bool isInput)
        {
            // Both arrays must keep this order and hold exactly eight names, because the loop
            // indexes 0 to 7 and the image stores links by position.
            LinkFunction.LinkName[] ins = { LinkFunction.LinkName.link_source, LinkFunction.LinkName.link_Ingain, LinkFunction.LinkName.link_Inmute,
                LinkFunction.LinkName.link_Indelay, LinkFunction.LinkName.link_Involume, LinkFunction.LinkName.link_InEQ,
                LinkFunction.LinkName.link_DEQ, LinkFunction.LinkName.link_FIR };
            LinkFunction.LinkName[] outs = { LinkFunction.LinkName.link_OutEQ, LinkFunction.LinkName.link_Outgain, LinkFunction.LinkName.link_Outdelay,
                LinkFunction.LinkName.link_Outinvert, LinkFunction.LinkName.link_OutRMS, LinkFunction.LinkName.link_Outpeak,
                LinkFunction.LinkName.link_OutCPCR, LinkFunction.LinkName.link_Outmute };
            int[] links = new int[8];
            for (int i = 0; i < 8; i++)
            {
                links[i] = LinkFunction.getLinkNum(isInput ? ins[i] : outs[i], -1);
            }
            return links;
        }

        /// <summary>
        /// 由长度得到含 Syncs 通道数组的同步格式
        /// </summary>
        private static Type getSyncType(int length)
        {
            // Only formats with a Syncs array are tried. The first whose marshalled size equals
            // the length wins, so two formats of equal size would resolve to the earlier one.
            Type[] types = { typeof(SynData_Fentetro118), typeof(SynData_Ixratra117), typeof(Syncdata_44_116), typeof(Syncdata_Ixratra) };
            foreach (Type t in types)
            {
                if (Marshal.SizeOf(t) == length)
                    return t;
            }
            return null;
        }

        private static Struct_test.filter_data[] getPageEQ(MyTool.EQ_Math eq_math, int duans)
        {
            Struct_test.filter_data[] eqs = new Struct_test.filter_data[duans];
            // Stops at the shortest of the band count, the page EQ list and the band-type list.
            // Bands left unfilled stay all zero.
            for (int j = 0; j < duans && j < eq_math.My_EQs.Count && j < eq_math.EQ_duan_list.Count; j++)
            {
                float v;
                eqs[j].f_Type.type_datas = (sbyte)eq_math.EQ_duan_list[j].EQduan_type;
                // Unparsable text falls back per value: boost 0, frequency the log default for
                // that band, and Q 1.41. For example, an empty frequency box on band 0 of 10 gives
                // 28 Hz.
                eqs[j].f_boost.boost_datas = float.TryParse(eq_math.My_EQs[j].Boost.Text, out v) ? v : 0f;
                eqs[j].f_freq.freq_datas = float.TryParse(eq_math.My_EQs[j].Fre.Text, out v) ? v : defultFreq(j, duans);
                eqs[j].f_Q.Q_datas = float.TryParse(eq_math.My_EQs[j].Q.Text, out v) ? v : 1.41f;
            }
            return eqs;
        }
        #endregion

        #region EQ/限幅器/DEQ 复制(演示模式下从界面取得)
        /// <summary>
        /// EQWindow44 中某通道的EQ页
        /// </summary>
        private static Page_Input_Tongdao_one getInputPage(MyWindows.EQWindow44 window, int td)
        {
            if (window == null)
                return null;
            // Channel indexes 0 to 7 map to the eight pages. Any other index gives null and
            // therefore default EQ.
            switch (td)
            {
                case 0: return window.input_tongdao1;
                case 1: return window.input_tongdao2;
                case 2: return window.input_tongdao3;
                case 3: return window.input_tongdao4;
                case 4: return window.input_tongdao5;
                case 5: return window.input_tongdao6;
                case 6: return window.input_tongdao7;
                case 7: return window.input_tongdao8;
                default: return null;
            }
        }

        private static Struct_test.input_filter_data getInputPageEQ(Page_Input_Tongdao_one page)
        {
            // A missing window or page yields the factory 10-band EQ.
            if (page == null)
                return defultInput_eq();
            var eq = defultInput_eq();
            eq.input = getPageEQ(page.eq_math, 10);
            // IsChecked null counts as unchecked and gives bypass 0.
            eq.f_CH_bypass.bypass_datas = page.tongdaoBypass.IsChecked == true ? (byte)1 : (byte)0;
            return eq;
        }

        /// <summary>
        /// 输入通道EQ
        /// </summary>
        public static Struct_test.input_filter_data getInput_eq(int selectedIndex)
        {
            return getInputPageEQ(getInputPage(QuanJu.inputWindow, selectedIndex));
        }

        /// <summary>
        /// YW 2/3线输出EQ(输出使用输入EQ窗口)
        /// </summary>
        public static Struct_test.input_filter_data getOutput_EQ_YW(int selectedIndex)
        {
            return getInputPageEQ(getInputPage(QuanJu.outputWindow_YW, selectedIndex));
        }

        /// <summary>
        /// 7段输出EQ;非演示模式(版本转换)时为默认值
        /// </summary>
        public static Struct_test.out_filter_data getOutput_eq(int selectedIndex)
        {
            // Starts from defaults, so isUIData false, a closed window or an index outside 0 to 7
            // all return the factory 7-band EQ.
            var eq = defultOutput_eq();
            if (!isUIData())
                return eq;
            Page_Output_Tongdao_one page = null;
            if (QuanJu.outputWindow != null)
            {
                switch (selectedIndex)
                {
                    case 0: page = QuanJu.outputWindow.out_tongdao1; break;
                    case 1: page = QuanJu.outputWindow.out_tongdao2; break;
                    case 2: page = QuanJu.outputWindow.out_tongdao3; break;
                    case 3: page = QuanJu.outputWindow.out_tongdao4; break;
                    case 4: page = QuanJu.outputWindow.out_tongdao5; break;
                    case 5: page = QuanJu.outputWindow.out_tongdao6; break;
                    case 6: page = QuanJu.outputWindow.out_tongdao7; break;
                    case 7: page = QuanJu.outputWindow.out_tongdao8; break;
                }
            }
            if (page == null)
                return eq;
            // Seven bands come from the page's EqMath_H, and bypass comes from its H control.
            eq.output = getPageEQ(page.EqMath_H, 7);
            eq.f_CH_bypass.bypass_datas = page.H.tongdaoBypass.IsChecked == true ? (byte)1 : (byte)0;
            return eq;
        }

        /// <summary>
        /// 10段输出EQ;非演示模式(版本转换)时为默认值
        /// </summary>
        public static Struct_test.input_filter_data getOutput10_eq(int i)
        {
            // Follows the same rules as getOutput_eq, but for 10-band output pages and filter
            // records.
            var eq = defultInput_eq();
            if (!isUIData())
                return eq;
            Page_Output_Tongdao_one_10 page = null;
            if (QuanJu.outputWindow10 != null)
            {
                switch (i)
                {
                    case 0: page = QuanJu.outputWindow10.out_tongdao1; break;
                    case 1: page = QuanJu.outputWindow10.out_tongdao2; break;
                    case 2: page = QuanJu.outputWindow10.out_tongdao3; break;
                    case 3: page = QuanJu.outputWindow10.out_tongdao4; break;
                    case 4: page = QuanJu.outputWindow10.out_tongdao5; break;
                    case 5: page = QuanJu.outputWindow10.out_tongdao6; break;
                    case 6: page = QuanJu.outputWindow10.out_tongdao7; break;
                    case 7: page = QuanJu.outputWindow10.out_tongdao8; break;
                }
            }
            if (page == null)
                return eq;
            eq.input = getPageEQ(page.EqMath_H, 10);
            eq.f_CH_bypass.bypass_datas = page.H.tongdaoBypass.IsChecked == true ? (byte)1 : (byte)0;
            return eq;
        }

        /// <summary>
        /// EQ复位(设备收到复位命令后的动作)
        /// </summary>
        public static void EQ_Reset(byte chx, bool isInput)
        {
            // Loads factory EQ for one channel into the UI. The target depends on the model: input
            // EQ, the YW 2/3 output on model 203, 10-band output on version 117, and 7-band output
            // otherwise.
            LinkFunction.sendSwitch(false);
            if (isInput)
            {
                RD_All.Input_eq(defultInput_eq(), chx);
            }
            else if (QuanJu.Basic1.ModeNumber == 203 && Uesr.IsYW2to3())
            {
                RD_All.Output23_eq(defultInput_eq(), chx);
            }
            else if (Uesr.ISVN(117))
            {
                RD_All.Output10_eq(defultInput_eq(), chx);
            }
            else
            {
                RD_All.Output_eq(defultOutput_eq(), chx);
            }
            LinkFunction.sendSwitch(true);
        }

        /// <summary>
        /// 有效值限幅器数据(界面值)
        /// </summary>
        public static Struct_test.RMS_Limiter_data getRMS_Struct(int selectedIndex)
        {
            Channels_out CO = Clipboard.getCHOutput(selectedIndex);
            // Without a clipboard channel the result is an all-zero record.
            return CO == null ? new Struct_test.RMS_Limiter_data() : getRMS(CO);
        }

        private static Struct_test.RMS_Limiter_data getRMS(Channels_out CO)
        {
            var rms = new Struct_test.RMS_Limiter_data();
            rms.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = (float)CO.RMS_Value;
            // Release is narrowed to a byte and attack to a short. RMS_Auto true is stored as 0,
            // and bypass true is stored as 1.
            rms.f_RMS_Limiter_Release.RMS_Limiter_Releases = (byte)CO.RMS_endTime;
            rms.f_RMS_Limiter_Attack.RMS_Limiter_Attacks = (short)CO.RMS_StartTime;
            rms.f_RMS_Limiter_Bypass.RMS_Limiter_bypass = CO.RMS_Bypass ? (byte)1 : (byte)0;
            rms.f_RMS_Limiter_Auto.RMS_Limiter_auto = CO.RMS_Auto ? (byte)0 : (byte)1;
            rms.RMS_Limiter_max = CO.RMS_max;
            return rms;
        }

        /// <summary>
        /// 峰值限幅器数据(界面值)
        /// </summary>
        public static Struct_test.peak_Limiter_data getPeak_Struct(int selectedIndex)
        {
            Channels_out CO = Clipboard.getCHOutput(selectedIndex);
            return CO == null ? new Struct_test.peak_Limiter_data() : getPeak(CO);
        }

        private static Struct_test.peak_Limiter_data getPeak(Channels_out CO)
        {
            var peak = new Struct_test.peak_Limiter_data();
            // Decay and hold are narrowed to short, and Peak_Bypass true is stored as 1.
            peak.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = (float)CO.Peak_Value;
            peak.f_peak_Limiter_Decay.peak_Limiter_Decays = (short)CO.Peak_endTime;
            peak.f_peak_Limiter_hold.peak_Limiter_holds = (short)CO.Peak_KeepTime;
            peak.f_peak_Limiter_Bypass.peak_Limiter_bypass = CO.Peak_Bypass ? (byte)1 : (byte)0;
            peak.peak_Limiter_max = CO.peak_max;
            return peak;
        }

        /// <summary>
        /// 输出DEQ数据(界面值,与 RD_All.setDEQ 相反)
        /// </summary>
        public static SynDEQ_Data getSynDEQ_Data118(int p0)
        {
            Channels_out CO = Clipboard.getCHOutput(p0);
            // A missing channel or DEQ falls back to the DEQ_Out(0) defaults.
            return getSynDEQ(CO == null || CO.DEQData == null ? new DEQ_Out(0) : CO.DEQData);
        }

        private static SynDEQ_Data getSynDEQ(DEQ_Out D)
        {
            // newRecord allocates Frequencys, the time arrays and BandPoints so they can be
            // indexed here.
            var deq = (SynDEQ_Data)newRecord(typeof(SynDEQ_Data));
            deq.Frequencys[0] = (float)D.LowHz;
            deq.Frequencys[1] = (float)D.MidHz;
            deq.Frequencys[2] = (float)D.HighHz;
            // The three crossover frequencies come first. Bypass is then stored inverted, so
            // ByPass true writes 0.
            deq.bypass = D.ByPass ? (byte)0 : (byte)1;
            DEQ_OutBand[] bands = { D.DEQ_Band1, D.DEQ_Band2, D.DEQ_Band3, D.DEQ_Band4 };
            // There are four bands, each with times, a knee and four curve points in P1 to P4
            // order.
            for (int i = 0; i < 4; i++)
            {
                deq.Attack_Times[i] = (short)bands[i].AttackTime;
                deq.Hold_Times[i] = (short)bands[i].HoldTime;
                deq.Release_Times[i] = (short)bands[i].ReleaseTime;
                deq.Knees[i] = (byte)bands[i].Knee;
                deq.BandPoints[i].Points[0] = (float)bands[i].P1Value;
                deq.BandPoints[i].Points[1] = (float)bands[i].P2Value;
                deq.BandPoints[i].Points[2] = (float)bands[i].P3Value;
                deq.BandPoints[i].Points[3] = (float)bands[i].P4Value;
            }
            return deq;
        }

        /// <summary>
        /// DEQ复位
        /// </summary>
        public static void ResetDEQ118(byte p0)
        {
            LinkFunction.sendSwitch(false);
            // Loads the default DEQ for channel p0 into the UI with the switch off.
            RD_All.setDEQ(defultSynDEQ(), p0);
            LinkFunction.sendSwitch(true);
        }
        #endregion

        #region FIR
        public static float[] getDemo_FIR(int tD)
        {
            // An out-of-range channel gets a fresh impulse that is not stored. Otherwise the
            // stored array itself is returned, so writing into it changes the demo filter.
            if (tD < 0 || tD >= demo_FIR.Length)
                return defultFIR();
            if (demo_FIR[tD] == null)
                demo_FIR[tD] = defultFIR();
            return demo_FIR[tD];
        }

        public static byte[] getDemo_FIRName(int tD)
        {
            // The 32-byte name follows the same rules as getDemo_FIR.
            if (tD < 0 || tD >= demo_FIRName.Length)
                return new byte[32];
            if (demo_FIRName[tD] == null)
                demo_FIRName[tD] = new byte[32];
            return demo_FIRName[tD];
        }

        public static void setDemo_FIR(int tD, float[] new_fir, string filename)
        {
            if (tD < 0 || tD >= demo_FIR.Length || new_fir == null)
                return;
            // Always stored as FIR_Len taps: a 300-tap input keeps its 300 values with the last
            // 212 zero-filled, and a longer one is cut at 512. A null filename is passed as an
            // empty string.
            float[] fir = new float[FIR_Len];
            Array.Copy(new_fir, fir, Math.Min(FIR_Len, new_fir.Length));
            demo_FIR[tD] = fir;
            demo_FIRName[tD] = Clipboard.getBytes4Str(filename ?? "", 32);
        }

        /// <summary>
        /// 通道的滤波器数据 FIR_DATA(名称32字节+512个系数)
        /// </summary>
        private static FIR_DATA getFIR_DATA(int td)
        {
            FIR_DATA fd = new FIR_DATA();
            // Both arrays are cloned, so the record can be serialised or kept without sharing demo
            // state.
            fd.fir_name = (byte[])getDemo_FIRName(td).Clone();
            fd.fir_data = (float[])getDemo_FIR(td).Clone();
            return fd;
        }

        /// <summary>
        /// 由文件或虚拟设备保存的滤波器数据(FIR_DATA,或无名称的512个系数)设置通道滤波器
        /// </summary>
        private static void setFIR_bytes(int td, byte[] fir)
        {
            if (fir == null)
                return;
            // A bare 2048-byte coefficient block (512 x 4) gets 32 zero name bytes prepended to
            // match FIR_DATA. Any length other than the FIR_DATA size is then ignored.
            if (fir.Length == FIR_Len * 4)
            {
                fir = UDP_tool.byteMerger(new byte[32], fir);
            }
            if (fir.Length == Marshal.SizeOf(typeof(FIR_DATA)))
            {
                setFIR_DATA(td, (FIR_DATA)UDP_tool.BytesToStuct(fir, typeof(FIR_DATA)));
            }
        }

        /// <summary>
        /// 通道滤波器数据 FIR_DATA(虚拟设备保存用);仍为默认直通时为 null
        /// </summary>
        public static byte[] getDemo_FIRData(int td)
        {
            FIR_DATA fd = getFIR_DATA(td);
            float[] defult = defultFIR();
            // Returns null only when the name is all zero and the coefficients match the impulse
            // in length and value, so untouched channels store nothing.
            bool same = fd.fir_data.Length == defult.Length && Array.TrueForAll(fd.fir_name, b => b == 0);
            for (int i = 0; same && i < defult.Length; i++)
                same = fd.fir_data[i] == defult[i];
            return same ? null : UDP_tool.StructToBytes(fd);
        }

        private static void setFIR_DATA(int td, FIR_DATA fd)
        {
            // Clones both arrays so later edits to fd don't reach demo state. A null name becomes
            // 32 zero bytes.
            if (td < 0 || td >= demo_FIR.Length || fd.fir_data == null)
                return;
            demo_FIR[td] = (float[])fd.fir_data.Clone();
            demo_FIRName[td] = fd.fir_name == null ? new byte[32] : (byte[])fd.fir_name.Clone();
        }
        #endregion

        #region 导入导出
        /// <summary>
        /// 导出演示设备的数据(.sd:同步数据+各通道滤波器+"FIR=="长度)
        /// </summary>
        public static void ExportData(Device_Info devi)
        {
            // Captures the UI first. If no image can be built (no demo image and no device), the
            // failure tip is shown.
            byte[] syn = getDemoSync();
            if (syn == null)
            {
                UDP_tool.showTip(4, false);
                return;
            }
            byte[] bs = syn;
            int firLen = 0;
            if (Uesr.IsHasFIR(devi.FlowNum))
            {
                // Appends one FIR_DATA per output channel. All blocks are the same size, so firLen
                // ends up as one block's length.
                for (int i = 0; i < devi.OutputTD; i++)
                {
                    byte[] fir = UDP_tool.StructToBytes(getFIR_DATA(i));
                    firLen = fir.Length;
                    bs = UDP_tool.byteMerger(bs, fir);
                }
                //长度标记与 UDP_tool.Export_AllFIR 相同(专用型号另行编码)
                if (Uesr.IsSpecificDevice())
                    firLen = firLen / 2 - 1000 + MyTool.SoftwareTool.getFIRLen_flag();
                byte[] tag = Encoding.Default.GetBytes("FIR==" + firLen);
                // The text "FIR==" followed by the length is zero-padded to form a 16-byte
                // trailer.
                bs = UDP_tool.byteMerger(bs, UDP_tool.byteMerger(tag, new byte[16 - tag.Length]));
            }
            if (Clipboard.Savedata_Stream(bs, "sd", "(*.sd)|*.sd"))
            {
                UDP_tool.showTip(4, true);
            }
        }

        /// <summary>
        /// 导入数据到演示设备
        /// </summary>
        public static void Importdata(Device_Info bDevi)
        {
            byte[] syn_fir = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            // Files shorter than the 32-byte name header are ignored.
            if (syn_fir == null || syn_fir.Length < 32)
            {
                return;
            }
            int syn_lenth = 0, TD = 0, fir_lenth = 0;
            // ParseFIR_lenth gives the channel count, the sync length and the per-channel FIR
            // length. With a count of 0, no filters are loaded below.
            UDP_tool.ParseFIR_lenth(syn_fir, out TD, out syn_lenth, out fir_lenth);
            // A nonzero channel count must equal the device's output count.
            if (TD != 0 && TD != bDevi.OutputTD)
            {
                MyTool.TipTools.showFirmwareVersionTip();
                return;
            }
            string synName = Encoding.Default.GetString(UDP_tool.byteCut(syn_fir, 0, 32)).TrimEnd('\0');
            // The header name must have at least 16 characters, so every field before the model
            // position in getMachineName's layout is present.
            if (synName.Length < 16)
            {
                UDP_tool.showTip(4, false);
                return;
            }
            string flowNum, version;
            int modeNum, v_num, v_tag;
            string v_devcie = UDP_tool.ParseSynName(synName, out flowNum, out modeNum, out v_num, out v_tag, out version);
            byte[] syn1 = UDP_tool.byteCut(syn_fir, 0, syn_lenth);
            Type t = getSynType(bDevi);
            // The image is accepted as it is only when the flow matches and the sync block is
            // exactly the device format's size.
            bool yn = flowNum.Equals(bDevi.FlowNum) && syn1.Length == Marshal.SizeOf(t);
            // B-flow devices may convert other images after the user agrees. isDefult is set so
            // the conversion takes factory EQ instead of the open windows.
            if (!yn && bDevi.FlowNum.Equals("B"))
            {
                if (!MyTool.TipTools.showFirmwareVersionTip_ask())
                {
                    return;
                }
                isDefult = true;
                try
                {
                    syn_fir = VersionData.B_Device_Compatible(bDevi, syn_lenth, out syn_lenth, syn_fir);
                }
                finally
                {
                    isDefult = false;
                }
                // A conversion counts only if it returns data together with a positive length.
                yn = syn_lenth > 0 && syn_fir != null;
                if (yn)
                    syn1 = UDP_tool.byteCut(syn_fir, 0, syn_lenth);
            }
            if (!yn)
            {
                MyTool.TipTools.showFirmwareVersionTip();
                return;
            }
            for (int i = 0; i < TD; i++)
            {
                // Channel i's filter starts at syn_lenth + i * fir_lenth. For example, syn_lenth
                // 10000 and fir_lenth 2080 put channel 2 at byte 14160.
                setFIR_bytes(i, UDP_tool.byteCut(syn_fir, syn_lenth + i * fir_lenth, fir_lenth));
            }
            // Links are cleared before the new image is applied.
            LinkFunction.Clear_Link();
            demo_Syn = syn1;
            applyDemo();
            UDP_tool.showTip(4, true);
        }
        #endregion

        #region 通道数据(CH_DataWindow,116格式)
        private static Syncdata_44_116 getDemoSyn116()
        {
            byte[] syn = getDemoSync();
            // When the demo image is missing or another format, falls back to a 116 image built
            // from the defaults plus the current UI. The clone keeps defult_Data untouched.
            if (syn != null && syn.Length == Marshal.SizeOf(typeof(Syncdata_44_116)))
                return (Syncdata_44_116)UDP_tool.BytesToStuct(syn, typeof(Syncdata_44_116));
            return (Syncdata_44_116)UDP_tool.BytesToStuct(getUISync((byte[])defult_Data.Clone()), typeof(Syncdata_44_116));
        }

        /// <summary>
        /// 将一个通道的数据复制到其他通道(link 为目标通道位)
        /// </summary>
        public static void CopyCHData(int tD, int link)
        {
            byte[] syn = getDemoSync();
            if (syn == null)
                return;
            Type t = getSyncType(syn.Length);
            if (t == null)
                return;
            object s = UDP_tool.BytesToStuct(syn, t);
            Array syncs = t.GetField("Syncs").GetValue(s) as Array;
            if (tD < 0 || tD >= syncs.Length)
                return;
            object src = syncs.GetValue(tD);
            for (int i = 0; i < syncs.Length; i++)
            {
                // link is a channel bit mask. With tD 0 and link 0b0110, data goes to channels 1
                // and 2, and the source's own bit is ignored.
                if (i == tD || (link & (1 << i)) == 0)
                    continue;
                object dst = syncs.GetValue(i);
                // Copying through bytes gives each target its own arrays, whereas a plain struct
                // copy would share arrays such as matrixs with the source.
                object copy = UDP_tool.BytesToStuct(UDP_tool.StructToBytes(src), src.GetType());
                //名称保留目标通道的
                foreach (string name in new string[] { "Source_name", "speaker_name" })
                {
                    FieldInfo f = copy.GetType().GetField(name);
                    if (f != null)
                        f.SetValue(copy, f.GetValue(dst));
                }
                syncs.SetValue(copy, i);
                // The source filter and its name follow the channel data.
                setFIR_DATA(i, getFIR_DATA(tD));
            }
            // The edited image replaces demo_Syn and is loaded into the UI.
            demo_Syn = UDP_tool.StructToBytes(s);
            applyDemo();
        }

        /// <summary>
        /// 导出一个通道的数据(.sh:型号16字节+通道同步数据+滤波器系数)
        /// </summary>
        public static void ExportCHData(int tD, byte[] model_bs)
        {
            Syncdata_44_116 syn = getDemoSyn116();
            if (tD < 0 || tD >= syn.Syncs.Length)
                return;
            // Only the Syncdata_ch_MIDARA-sized prefix of the channel is saved, followed by 512
            // coefficients without a name. The file starts with the caller's model bytes.
            int size = Marshal.SizeOf(typeof(Struct_test.Syncdata_ch_MIDARA));
            byte[] ch = UDP_tool.byteCut(UDP_tool.StructToBytes(syn.Syncs[tD]), 0, size);
            byte[] fir = UDP_tool.StructToBytes(new Struct_test.FIR_DATA512() { fir_data = (float[])getDemo_FIR(tD).Clone() });
            byte[] bs = UDP_tool.byteMerger(model_bs, ch);
            bs = UDP_tool.byteMerger(bs, fir);
            if (Clipboard.Savedata_Stream(bs, "sh", "(*.sh)|*.sh"))
            {
                UDP_tool.showTip(3, true);
            }
        }

        /// <summary>
        /// 导入一个通道的数据(.sh),返回新的同步数据
        /// </summary>
        public static Syncdata_44_116 SetCHData(byte[] bs, int tD, int size)
        {
            Syncdata_44_116 syn = getDemoSyn116();
            // Invalid input returns the current image unchanged. bs needs 16 header bytes plus
            // size.
            if (tD < 0 || tD >= syn.Syncs.Length || bs == null || bs.Length < 16 + size)
                return syn;
            byte[] chOld = UDP_tool.StructToBytes(syn.Syncs[tD]);
            byte[] chNew = UDP_tool.byteCut(bs, 16, size);
            //Syncdata_ch_116 = Syncdata_ch_MIDARA + Noise_out + load_data
            chNew = UDP_tool.byteMerger(chNew, UDP_tool.byteCut(chOld, size, chOld.Length - size));
            syn.Syncs[tD] = (Syncdata_ch_116)UDP_tool.BytesToStuct(chNew, typeof(Syncdata_ch_116));
            // Coefficients are loaded only when a full 2048-byte block follows the channel.
            if (bs.Length >= 16 + size + FIR_Len * 4)
            {
                var fir = (Struct_test.FIR_DATA512)UDP_tool.BytesToStuct(UDP_tool.byteCut(bs, 16 + size, FIR_Len * 4), typeof(Struct_test.FIR_DATA512));
                setDemo_FIR(tD, fir.fir_data, null);
            }
            byte[] synbs = UDP_tool.StructToBytes(syn);
            // demo_Syn is replaced only when it is already a 116 image. Otherwise the result is
            // just returned.
            if (demo_Syn != null && demo_Syn.Length == synbs.Length)
                demo_Syn = synbs;
            return syn;
        }
        #endregion

        #region 扬声器数据
        /// <summary>
        /// 把同名字段从 src 复制到 dst(装箱的结构)
        /// </summary>
        private static void copySameFields(object src, object dst)
        {
            // Matches public fields by name and exact type, and dst must be boxed for the changes
            // to persist.
            foreach (FieldInfo fs in src.GetType().GetFields())
            {
                FieldInfo fd = dst.GetType().GetField(fs.Name);
                if (fd != null && fd.FieldType == fs.FieldType)
                    fd.SetValue(dst, fs.GetValue(src));
            }
        }

        /// <summary>
        /// 扬声器数据类型(与 SpeakerPage 相同的选择)
        /// </summary>
        private static Type getSpeakerType()
        {
            // The checks run in this order, so a 118 device takes the Fentetro layout even if
            // later tests would also hold.
            if (Uesr.ISVN(118)) return typeof(SpeakerData_Fentetro);
            if (Uesr.ISVN(117)) return typeof(SpeakerData_117);
            if (Uesr.IsFlow("D")) return typeof(SpeakerData_Ixratra);
            return typeof(SpeakerData_116);
        }

        /// <summary>
        /// 某输出通道的扬声器数据
        /// </summary>
        public static byte[] getAllChOut_bs(int i)
        {
            byte[] syn = getDemoSync();
            Type st = getSpeakerType();
            // Starts from a zero record, so a missing image or channel still gives a record
            // carrying only the FIR.
            object sp = newRecord(st);
            if (syn != null)
            {
                Type t = getSyncType(syn.Length);
                if (t != null)
                {
                    Array syncs = t.GetField("Syncs").GetValue(UDP_tool.BytesToStuct(syn, t)) as Array;
                    if (i >= 0 && i < syncs.Length)
                    {
                        object ch = syncs.GetValue(i);
                        copySameFields(ch, sp);
                        // The channel field speaker_name and the speaker field SpeakerName have
                        // different names, so copySameFields misses them and they are copied by
                        // hand.
                        FieldInfo fname = ch.GetType().GetField("speaker_name");
                        FieldInfo fsp = st.GetField("SpeakerName");
                        if (fname != null && fsp != null)
                            fsp.SetValue(sp, fname.GetValue(ch));
                    }
                }
                FieldInfo fm = st.GetField("Machine_Dname");
                // The first 32 bytes of the image are the machine-name header.
                if (fm != null && syn.Length >= 32)
                    fm.SetValue(sp, UDP_tool.byteCut(syn, 0, 32));
            }
            FieldInfo ffir = st.GetField("fir512_data");
            if (ffir != null)
                ffir.SetValue(sp, getFIR_DATA(i));
            return UDP_tool.StructToBytes(sp);
        }

        /// <summary>
        /// 把各通道的扬声器数据写入演示数据
        /// </summary>
        private static object setSpeakers(Type synType, Array datas)
        {
            byte[] syn = getDemoSync();
            // If the current image is not in synType's size, processing starts from a zero buffer
            // of that size with the UI captured into it.
            if (syn == null || syn.Length != Marshal.SizeOf(synType))
                syn = getUISync(new byte[Marshal.SizeOf(synType)]);
            object s = UDP_tool.BytesToStuct(syn, synType);
            Array syncs = synType.GetField("Syncs").GetValue(s) as Array;
            for (int i = 0; i < datas.Length && i < syncs.Length; i++)
            {
                object sp = datas.GetValue(i);
                object ch = syncs.GetValue(i);
                copySameFields(sp, ch);
                FieldInfo fsp = sp.GetType().GetField("SpeakerName");
                FieldInfo fname = ch.GetType().GetField("speaker_name");
                // A null SpeakerName keeps the channel's current name.
                if (fsp != null && fname != null && fsp.GetValue(sp) != null)
                    fname.SetValue(ch, fsp.GetValue(sp));
                syncs.SetValue(ch, i);
                FieldInfo ffir = sp.GetType().GetField("fir512_data");
                if (ffir != null)
                    setFIR_DATA(i, (FIR_DATA)ffir.GetValue(sp));
            }
            // The image is stored but not loaded into the UI here, and the boxed struct is
            // returned.
            demo_Syn = UDP_tool.StructToBytes(s);
            return s;
        }

        public static Syncdata_44_116 getSyns(SpeakerData_116[] datas)
        {
            // Each wrapper passes the sync format that matches its speaker array and casts the
            // result.
            return (Syncdata_44_116)setSpeakers(typeof(Syncdata_44_116), datas);
        }

        public static SynData_Ixratra117 getSyns_117(SpeakerData_117[] datas)
        {
            return (SynData_Ixratra117)setSpeakers(typeof(SynData_Ixratra117), datas);
        }

        public static SynData_Fentetro118 getSyns_005118(SpeakerData_Fentetro[] datas)
        {
            return (SynData_Fentetro118)setSpeakers(typeof(SynData_Fentetro118), datas);
        }

        public static Syncdata_Ixratra getSyns_Ixratra(SpeakerData_Ixratra[] datas)
        {
            return (Syncdata_Ixratra)setSpeakers(typeof(Syncdata_Ixratra), datas);
        }
        #endregion
    }
}
